/*
 * Two business objects model a client's tags. ClienteTagTipo holds a client's tag type together
 * with a container of ClienteTagTipoValor entries, and each entry names a tag type and a tag
 * value. Both use tracked setters that report Modified only on a real change, with Codigo also
 * raising IsKeyChanged. Equality and hashing in both types rest on Codigo alone. The outer type
 * serializes under explicit member names and order, while the value type uses the default member
 * names.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Terceros
{
    /// <summary>
    /// CLIENTETAGTIPO
    /// </summary>
    [DataContract(Name = "ClientTagType")]
    public class ClienteTagTipo : BusinessObject
    {
        #region Variables de miembro

        private Int32 codigo;
        private string entidad;
        private Int64 idtagtipo;
        /// <summary>
        /// The constructor creates this container empty, so Tags is non-null on a new object; the
        /// setter can still replace it with any reference, including null.
        /// </summary>
        private BusinessContainer<ClienteTagTipoValor> tags;

        #endregion

        #region Propiedades

        /// <summary>
        /// The only field used by Equals and GetHashCode. Its setter raises IsKeyChanged on a real
        /// change.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember(Name = "clientId", Order = 10)] //Código
        public Int32 Codigo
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
        [DataMember(Name = "entity", Order = 20)] //Entidad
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

        /// <summary>
        /// Tracked but not part of equality, so changing it reports Modified without raising
        /// IsKeyChanged.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember(Name = "tagTypeId", Order = 30)] //Código
        public Int64 IdTagTipo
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

            /// <summary>
        /// Atributo para guardar los tags.
        /// </summary>
        [DataMember(Name = "tags", Order = 40)]
        public BusinessContainer<ClienteTagTipoValor> Tags
        {
            get
            {
                return tags;
            }
            // Replaces the container reference without reporting any persistence change. Additions
            // or removals inside the container never pass through this object's setters.
            set
            {
                tags = value;
            }
        }

        #endregion

         #region Constructor o Constructores

        /// <summary>
        /// Permite crear un objeto ClienteTagTipo con todas sus propiedades con valores por defecto
        /// </summary>
        public ClienteTagTipo()
            :
            base()
        {
            codigo = 0;
            entidad = string.Empty;
            idtagtipo = 0;
            // Each new object gets its own empty container.
            tags = new BusinessContainer<ClienteTagTipoValor>();
        }

        #endregion

        #region Métodos o Funciones

        public override bool Equals(object obj)
        {
            // Equality looks only at Codigo, so two tag types with the same client code compare
            // equal even when Entidad or IdTagTipo differ.
            return ((obj is ClienteTagTipo) && (this.codigo.Equals(((ClienteTagTipo)obj).Codigo)));
        }
        public override int GetHashCode()
        {
            // Hash of Codigo's decimal text, consistent with Equals.
            return this.codigo.ToString().GetHashCode();
        }
        public ClienteTagTipo Clone()
        {
            return (ClienteTagTipo)this.GetClone();
        }
        public override void Copy(BusinessObject objBO)
        {
            ClienteTagTipo _itemTemp = (ClienteTagTipo)objBO;

            this.Codigo = _itemTemp.Codigo;
            this.Entidad = _itemTemp.Entidad;
            this.IdTagTipo = _itemTemp.IdTagTipo;
            // Assigns the reference, so after Copy both objects share one container, and changes
            // made through either object are visible from the other.
            this.Tags = _itemTemp.Tags;
        }        
        public override bool IsValid()
        {
            CleanExternalErrors();
            return base.IsValid();
        }

        #endregion
    }

    /// <summary>
    /// CLIENTETAGTIPOVALOR
    /// </summary>
    [DataContract(Name = "ClientValueTagType")]
    public class ClienteTagTipoValor : BusinessObject
    {
        #region Variables de miembro

        private Int32 codigo;
        private string entidad;
        private Int64 idtagtipo;
        private Int64 idtagvalor;

        #endregion

        #region Propiedades

        /// <summary>
        /// With no Name on DataMember, this is serialized under the property name Codigo. It is
        /// also the only field behind this entry's equality.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
        [DataMember] //Código
        public Int32 Codigo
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
        [DataMember] //Entidad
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
        [DataMember] //Código
        public Int64 IdTagTipo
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

        /// <summary>
        /// Tracked but outside equality: entries (7, 10) and (7, 11) for Codigo and IdTagValor
        /// still compare equal.
        /// </summary>
        [ValidateRequired("Campo obligatorio.")]
        [ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
        [DataMember] //Código
        public Int64 IdTagValor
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

        #endregion

        #region Constructor o Constructores

        /// <summary>
        /// Permite crear un objeto ClienteTagTipoValor con todas sus propiedades con valores por defecto
        /// </summary>
        public ClienteTagTipoValor()
            :
            base()
        {
            codigo = 0;
            entidad = string.Empty;
            idtagtipo = 0;
            // Every numeric field starts at zero and Entidad starts as an empty string.
            idtagvalor = 0;
        }
        #endregion

        #region Métodos o Funciones

        public override bool Equals(object obj)
        {
            return ((obj is ClienteTagTipoValor) && (this.codigo.Equals(((ClienteTagTipoValor)obj).Codigo)));
        }
        public override int GetHashCode()
        {
            return this.codigo.ToString().GetHashCode();
        }
        public ClienteTagTipoValor Clone()
        {
            return (ClienteTagTipoValor)this.GetClone();
        }
        public override void Copy(BusinessObject objBO)
        {
            // Throws InvalidCastException if objBO is not a ClienteTagTipoValor.
            ClienteTagTipoValor _itemTemp = (ClienteTagTipoValor)objBO;

            // Copied through the setters, so differing values report Modified and a new Codigo
            // raises IsKeyChanged.
            this.Codigo = _itemTemp.Codigo;
            this.Entidad = _itemTemp.Entidad;
            this.IdTagTipo = _itemTemp.IdTagTipo;
            this.IdTagValor = _itemTemp.IdTagValor;
        }
        public override bool IsValid()
        {
            CleanExternalErrors();
            return base.IsValid();
        }

        #endregion
    }
}
