/*
 * Carries the outcome of an estimate copy as an error text and the list of copied nodes, with no
 * change tracking. The constructor starts with an empty error and an empty list, and both setters
 * accept any value, null included.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos
{
    [DataContractAttribute]
    public class ResultadoCopia
    {

        #region " ATTRIBUTOS"

        private string sError;
        private List<NodoPresupuesto> listaNodos;

        #endregion

        #region "CONSTRUCTORS"

        public ResultadoCopia()
        {
            this.sError = string.Empty;
            this.listaNodos = new List<NodoPresupuesto>();

        }

        #endregion

        #region "PROPIEDADES"
        [DataMember]
        public string Error
        {
            get { return this.sError; }
            set { this.sError = value; }
        }


        /// <summary>
        /// The getter returns the live list, so callers that add nodes change this result directly.
        /// </summary>
        [DataMember]
        public List<NodoPresupuesto> NodosCopiados
        {
            get { return this.listaNodos; }
            set { this.listaNodos = value; }
        }

        #endregion


    }
}
