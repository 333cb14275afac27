using System.Collections.Generic;
using System.Runtime.Serialization;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PlanificacionObra.Gantt
{
    /// <summary>
    /// A node in a tree of nodes: Hijos holds child nodes and Recursos holds resource nodes, both
    /// of the same type, so either list can nest further.
    /// </summary>
    [DataContract]
    public class GanttTree : BusinessObject
    {
        #region Campos
        private string codigo;
        private int contrato;
        private string descripcion;
        private decimal unidades;
        private string medida;
        private long duracion;
        private int decimales;
        private decimal completado;
        private List<GanttTree> hijos;
        private List<GanttTree> recursos;
        #endregion Campos

        #region Propiedades
        /// <summary>
        /// Devuelve/establece el código del nodo
        /// </summary>
        [DataMember]
        public string Codigo
        {
            get { return this.codigo; }
            set { this.codigo = value; }
        }

        /// <summary>
        /// Devuelve/establece el número del contrato
        /// </summary>
        [DataMember]
        public int Contrato
        {
            get { return this.contrato; }
            set { this.contrato = value; }
        }

        /// <summary>
        /// Devuelve/establece la descripción del nodo
        /// </summary>
        [DataMember]
        public string Descripcion
        {
            get { return this.descripcion; }
            set { this.descripcion = value; }
        }

        /// <summary>
        /// Devuelve/establece las unidades
        /// </summary>
        [DataMember]
        public decimal Unidades
        {
            get { return this.unidades; }
            set { this.unidades = value; }
        }

        /// <summary>
        /// Devuelva/establece la unidad de medida
        /// </summary>
        [DataMember]
        public string Medida
        {
            get { return this.medida; }
            set { this.medida = value; }
        }

        /// <summary>
        /// Devuelve/establece la duración
        /// </summary>
        [DataMember]
        public long Duracion
        {
            get { return this.duracion; }
            set { this.duracion = value; }
        }

        /// <summary>
        /// Devuelve/establece los decimales
        /// </summary>
        [DataMember]
        public int Decimales
        {
            get { return this.decimales; }
            set { this.decimales = value; }
        }

        /// <summary>
        /// Devuelve/establece la realización
        /// </summary>
        [DataMember]
        public decimal Completado
        {
            get { return this.completado; }
            set { this.completado = value; }
        }

        /// <summary>
        /// Devuelve/establece la lista de nodos hijos
        /// </summary>
        [DataMember]
        public List<GanttTree> Hijos
        {
            get { return this.hijos; }
            set { this.hijos = value; }
        }

        /// <summary>
        /// Devuelve/establece la lista de nodos correspondientes a recursos
        /// </summary>
        [DataMember]
        public List<GanttTree> Recursos
        {
            get { return this.recursos; }
            set { this.recursos = value; }
        }
        #endregion Propiedades

        #region Constructor
        /// <summary>
        /// Constructor de la clase GanttTree
        /// </summary>
        public GanttTree()
        {
            this.codigo = string.Empty;
            this.contrato = 0;
            this.descripcion = string.Empty;
            this.unidades = 0;
            this.medida = string.Empty;
            this.duracion = 0;
            this.decimales = 0;
            this.completado = 0;
            // Both lists start empty rather than null, so a new node can take children or
            // resources at once; the setters still accept null.
            this.hijos = new List<GanttTree>();
            this.recursos = new List<GanttTree>();
        }
        #endregion Constructor

        #region Métodos
        /// <summary>
        /// Copia las propiedades de un objeto de la misma clase en este
        /// </summary>
        /// <param name="objBO">
        /// Objeto que se copiará en este
        /// </param>
        public override void Copy(BusinessObject objBO)
        {
            // A BusinessObject of another type throws InvalidCastException here; a null objBO
            // passes the cast and throws on the next line.
            GanttTree gantt = (GanttTree)objBO;
            this.Codigo = gantt.Codigo;
            this.Contrato = gantt.Contrato;
            this.Descripcion = gantt.Descripcion;
            this.Unidades = gantt.Unidades;
            this.Medida = gantt.Medida;
            this.Duracion = gantt.Duracion;
            this.Decimales = gantt.Decimales;
            this.Completado = gantt.Completado;
            // The list references are shared, not duplicated: adding or removing nodes in either
            // object's Hijos or Recursos afterwards shows up in both.
            this.Hijos = gantt.Hijos;
            this.Recursos = gantt.Recursos;
        }
        #endregion Métodos
    }
}
