/*
 * Links a code and an entity name to a tag type id and a tag value id. Codigo alone is the key:
 * only its setter sets IsKeyChanged, and only it drives Equals and GetHashCode. Copy goes through
 * the setters, so copying from a different instance marks this object modified, and also
 * key-changed when Codigo differs. IsValid clears external errors before running the base
 * validation.
 */
namespace Zalvovex.Renrerix.Core.PresupuestosObra.Obras
{
    using System.Runtime.Serialization;
    using EvilAttributes;

    [DataContract(Name = "ProjectValueTagType")]
    public class ObraTagTipoValor : BusinessObject
    {
        private string codigo;
        private string entidad;
        private long idtagtipo;
        private long idtagvalor;

        public ObraTagTipoValor()
        {
            codigo = string.Empty;
            entidad = string.Empty;
            idtagtipo = 0;
            idtagvalor = 0;
        }
		
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember]
        public string Codigo
        {
            get
            {
                return codigo;
            }
            set
            {
                if (codigo != value)
                {
                    codigo = value;
                    IsKeyChanged = true;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
        [DataMember]
        public string Entidad
        {
            get
            {
                return entidad;
            }
            set
            {
                if (entidad != value)
                {
                    entidad = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdTagTipo
        {
            get
            {
                return idtagtipo;
            }
            set
            {
                if (idtagtipo != value)
                {
                    idtagtipo = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
                }
            }
        }

        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdTagValor
        {
            get
            {
                return idtagvalor;
            }
            set
            {
                if (idtagvalor != value)
                {
                    idtagvalor = value;
                    ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagValor");
                }
            }
        }
		
        public override bool Equals(object obj) 
        {
			// Compares only Codigo, so two objects with the same code but different tag ids are
			// equal.
			return obj is ObraTagTipoValor && codigo.Equals(((ObraTagTipoValor) obj).Codigo);
        }

		public override int GetHashCode()
        {
			// ToString on a string returns that same string, so this is codigo's own hash; it
			// throws when codigo is null.
			return codigo.ToString().GetHashCode();;
        }

		public ObraTagTipoValor Clone()
        {
			return (ObraTagTipoValor) GetClone();
        }

        /// <summary>
        /// Uses the properties rather than the fields, so each differing value raises
        /// ChangePersistenceState, and a new Codigo also sets IsKeyChanged.
        /// </summary>
        public override void Copy(BusinessObject objBO)
        {
            ObraTagTipoValor c = (ObraTagTipoValor)objBO;
			this.Codigo = c.Codigo; 
			this.Entidad = c.Entidad; 
			this.IdTagTipo = c.IdTagTipo; 
			this.IdTagValor = c.IdTagValor; 
        }

        /// <summary>
        /// Calls CleanExternalErrors first and then returns the result of the base validation.
        /// </summary>
        public override bool IsValid()
        {
            CleanExternalErrors();
            return base.IsValid();
        }
    }
}
