using System;
using System.Runtime.Serialization;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    /// <summary>
    /// Entidad Renrerix TAG TIPO OBRA.
    /// </summary>
    /// 
    [DataContract(Name = "ProjectTagType")]
    public class ObraTagTipo : BusinessObject
    {
        // Privates.
        private string codigo;
        private string entidad;
        private long idtagtipo;
        private BusinessContainer<ObraTagTipoValor> tags;

        #region "Campos y Propiedades"

        //Inicio Código Generado Evil.
        // Public.
        // CODIGO: Código de Tipo de Tag.	
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember]
        public string Codigo
        {
            get { return this.codigo; }
            set
            {
                if (this.codigo != value)
                {
                    this.codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }
        // ENTIDAD:  Entidad asociada	
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Entidad
        {
            get { return this.entidad; }
            set
            {
                if (this.entidad != value)
                {
                    this.entidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
                }
            }
        }
        // IDTAGTIPO: Tipo de Tag
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdTagTipo
        {
            get { return this.idtagtipo; }
            set
            {
                if (this.idtagtipo != value)
                {
                    this.idtagtipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ObraTagTipo()
            : base()
        {
            this.codigo = string.Empty;
            this.entidad = string.Empty;
            this.idtagtipo = 0;
            this.tags = new BusinessContainer<ObraTagTipoValor>();
        }

        #endregion

        #region Properties Relaciones 1-N

        // TAGS: Lista 1-N con Obras Tag Tipo Valores  Tags.
        [DataMember]
        public BusinessContainer<ObraTagTipoValor> Tags
        {
            get { return this.tags; }
            set
            {
                this.tags = value;
            }
        }
        #endregion

        #region Overriden BO Methods

        /// <summary>
        /// Igualación a un Objeto.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return (obj is ObraTagTipo && this.codigo.Equals(((ObraTagTipo)obj).Codigo));
        }

        /// <summary>
        /// Hash Code.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return (this.codigo.ToString()).GetHashCode();
        }

        /// <summary>
        /// Llama al método clone basado en Reflection que sólo hace flat copy.
        /// </summary>
        /// <returns></returns>
        public ObraTagTipo Clone()
        {
            return (ObraTagTipo)this.GetClone();
        }

        /// <summary>
        /// Copia las propiedades de un objeto a otro
        /// </summary>
        /// <param name="objbo"></param>
        public override void Copy(BusinessObject objBO)
        {
            ObraTagTipo objCopiar = (ObraTagTipo)objBO;

            this.Codigo = objCopiar.Codigo;
            this.Entidad = objCopiar.Entidad;
            this.IdTagTipo = objCopiar.IdTagTipo;
            this.Tags = objCopiar.Tags;
        }

        /// <summary>
        /// Validación del tipo de tag entero.
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            this.CleanExternalErrors();
            return base.IsValid();
        }
        //Fin Código Generado Evil
        #endregion

    }
}
