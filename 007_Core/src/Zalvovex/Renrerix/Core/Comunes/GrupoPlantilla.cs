using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.Comunes
{
    /// <summary>
    /// The wire names TemplateGroup, TemplateGroupId and TemplateGroupDesc are fixed by these
    /// attributes. Renaming the C# members does not change the contract, but changing a Name does.
    /// </summary>
    [DataContract(Name = "TemplateGroup", Namespace = "Core")]
    public class GrupoPlantilla : BusinessObject
    {
        private string sCodigo, sDescripcion;

        /// <summary>
        /// Inicializar una instancia de la clase GrupoPlantilla, pasándole
        /// por parámetros las propiedades que conforman la clase.
        /// </summary>
        /// <param name="codigo">Código</param>
        /// <param name="descripcion">Descripción</param>
        public GrupoPlantilla(string codigo, string descripcion)
        {
            // The setters here never call ChangePersistenceState, so neither construction nor Copy
            // marks the object as modified.
            this.sCodigo = codigo;
            this.sDescripcion = descripcion;
        }

        [DataMember(Name = "TemplateGroupId", Order = 10)]
        public string Codigo
        {
            get
            {
                return sCodigo;
            }
            set
            {
                this.sCodigo = value;
            }
        }

        [DataMember(Name = "TemplateGroupDesc", Order = 20)]
        public string Descripcion
        {
            get
            {
                return sDescripcion;
            }
            set
            {
                this.sDescripcion = value;
            }
        }

        /// <summary>
        /// Copia los valores de un objeto al otro
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            // The argument must be a GrupoPlantilla. Any other type throws InvalidCastException
            // here, and null throws on the next line.
            GrupoPlantilla grupoPlantilla = (GrupoPlantilla)objBO;
            this.Codigo = grupoPlantilla.Codigo;
            this.Descripcion = grupoPlantilla.Descripcion;
        }
    }
}
