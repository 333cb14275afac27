/*
 * Holds one link between an opportunity version and a contact. The link is keyed by IdOportunidad,
 * IdOportunidadVersion and IdContacto, and also carries a Principal flag and a set of contact
 * display fields. The key setters and the flag setter report real changes to the BusinessObject
 * base through ChangePersistenceState. The display setters only store the value, so filling them
 * in never marks the object modified. Equals and GetHashCode rest on the three ids alone, Copy
 * moves the four persisted values through their setters, and IsValid clears external errors before
 * handing over to the base check.
 */
namespace Zalvovex.Renrerix.Core.CRM
{        
    using System;
    using Zalvovex.Renrerix.Core.CRM;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    
        
    [DataContract]   
    public class CrmOportunidadesContactos : BusinessObject
    {
        #region Atributos
        /// <summary>
        /// These three ids form the composite identity that Equals and GetHashCode use, and each of
        /// their setters also raises IsKeyChanged.
        /// </summary>
        private long idOportunidad;
        private long idOportunidadVersion;
        private long idContacto;
        private bool principal;
        //CAMPOS CALCULADOS
        private string nombreContacto = string.Empty;
        /// <summary>
        /// These display fields start as empty strings rather than null. They take part in neither
        /// Equals nor Copy, and none of their setters touches the persistence state.
        /// </summary>
        private string telFijoContacto = string.Empty;
        private string telMovilContacto = string.Empty;
        private string mailContacto = string.Empty;
        private string dptoContacto = string.Empty;
        private string cargoContacto = string.Empty;
        private string idiomaContacto = string.Empty;
        #endregion        
        #region Constructores

        public CrmOportunidadesContactos()
        { 
            this.idOportunidad = 0;
            this.idOportunidadVersion = 0;
            this.idContacto = 0;
            this.principal = false;
        }

        /// <summary>
        /// Assigns the fields directly, so building an object here neither raises IsKeyChanged nor
        /// calls ChangePersistenceState, unlike setting the same values through the properties.
        /// </summary>
        public CrmOportunidadesContactos(long idOportunidad, long idOportunidadVersion, long idContacto, bool principal)
        {
            this.idOportunidad = idOportunidad;
            this.idOportunidadVersion = idOportunidadVersion;
            this.idContacto = idContacto;
            this.principal = principal;
        }
        #endregion
        #region Properties 

        [EvilAttributes.ValidateRequired("Identificador de Oportunidad: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Oportunidad: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidad
        { 
            get
            { 
                return this.idOportunidad; 
            }
            set
            {
                // Assigning the current value again does nothing, so the state moves to Modified
                // only on a real change; the same guard appears on every setter in this class.
                if (this.idOportunidad != value)
                { 
                    this.idOportunidad = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidad");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Version de Oportunidad: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Version de Oportunidad: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdOportunidadVersion
        { 
            get
            { 
                return this.idOportunidadVersion; 
            }
            set
            {
                if (this.idOportunidadVersion != value)
                { 
                    this.idOportunidadVersion = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdOportunidadVersion");
                }
            }
        }
        
        [EvilAttributes.ValidateRequired("Identificador de Contacto: Campo obligatorio.")]
        [EvilAttributes.ValidateMaxLength(10, "Identificador de Contacto: El largo no puede superar 10 dígitos.")]
        [DataMember]
        public long IdContacto
        { 
            get
            { 
                return this.idContacto; 
            }
            set
            {
                if (this.idContacto != value)
                { 
                    this.idContacto = value;
                    this.IsKeyChanged = true;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdContacto");
                }
            }
        }
        
        [DataMember]
        public bool Principal
        { 
            get
            { 
                return this.principal; 
            }
            set
            {
                // Principal is marked Modified on change, but it is not part of the key, so
                // IsKeyChanged is left as it is.
                if (this.principal != value)
                { 
                    this.principal = value;
                    this.ChangePersistenceState(PersistenceStateEnum.Modified, "Principal");
                }
            }
        }

        /// <summary>
        /// Exposes nombreContacto under another name. The guard in this setter only skips a
        /// redundant store and has no other effect.
        /// </summary>
        [DataMember]
        public string NombreCompuesto
        {
            get
            {
                return this.nombreContacto;
            }
            set
            {
                if (this.nombreContacto != value)
                {
                    this.nombreContacto = value;
                }
            }

        }
        
        [DataMember]
        public string Telefono
        {
            get
            {
                return this.telFijoContacto;
            }
            set
            {
                if (this.telFijoContacto != value)
                {
                    this.telFijoContacto = value;
                }
            }

        }        
        
        [DataMember]
        public string TelMovil
        {
            get
            {
                return this.telMovilContacto;
            }
            set
            {
                if (this.telMovilContacto != value)
                {
                    this.telMovilContacto = value;
                }
            }

        }        
        
        [DataMember]
        public string Mail
        {
            get
            {
                return this.mailContacto;
            }
            set
            {
                if (this.mailContacto != value)
                {
                    this.mailContacto = value;
                }
            }
        }
        
        [DataMember]
        public string Departamento
        {
            get
            {
                return this.dptoContacto;
            }
            set
            {
                if (this.dptoContacto != value)
                {
                    this.dptoContacto = value;
                }
            }

        }        
        
        [DataMember]
        public string Cargo
        {
            get
            {
                return this.cargoContacto;
            }
            set
            {
                if (this.cargoContacto != value)
                {
                    this.cargoContacto = value;
                }
            }

        }        
        
        [DataMember]
        public string Idioma
        {
            get
            {
                return this.idiomaContacto;
            }
            set
            {
                if (this.idiomaContacto != value)
                {
                    this.idiomaContacto = value;
                }
            }

        }

        #endregion
        #region Metodos

        public override bool Equals(object obj)
        {
            if (!(obj is CrmOportunidadesContactos))
            { 
                return false;
            }

            // Compares the three ids only, so two links to the same contact in the same
            // opportunity version are equal even when Principal or a display field differs. A null
            // or any other type gives false because the is test fails.
            return ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesContactos)obj).IdOportunidad.Equals(this.IdOportunidad) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesContactos)obj).IdOportunidadVersion.Equals(this.IdOportunidadVersion) && ((Zalvovex.Renrerix.Core.CRM.CrmOportunidadesContactos)obj).IdContacto.Equals(this.IdContacto);
        }

        public override int GetHashCode()
        {
            // Adds the hash codes of the three ids' decimal strings, and the sum wraps on overflow
            // because C# arithmetic is unchecked by default. Addition ignores order, so ids (5, 1,
            // 7) and (7, 1, 5) give the same hash, and Equals then tells them apart.
            return (this.idOportunidad).ToString().GetHashCode() + (this.idOportunidadVersion).ToString().GetHashCode() + (this.idContacto).ToString().GetHashCode();
        }

        public CrmOportunidadesContactos Clone()
        {
            // The cast throws InvalidCastException if GetClone returns an object of another type.
            return ((CrmOportunidadesContactos)(this.GetClone()));
        }

        public override void Copy(BusinessObject objBO)
        {
            // A different BusinessObject type makes this cast throw. A null argument passes the
            // cast and then fails on the next line with a NullReferenceException.
            CrmOportunidadesContactos tmp = ((CrmOportunidadesContactos)(objBO));
            // Goes through the setters, so only differing values are marked Modified and a changed
            // id raises IsKeyChanged. The display fields are not copied and keep their current
            // values.
            this.IdOportunidad = tmp.IdOportunidad;
            this.IdOportunidadVersion = tmp.IdOportunidadVersion;
            this.IdContacto = tmp.IdContacto;
            this.Principal = tmp.Principal;
        }

        public override bool IsValid()
        {
            // Runs before the base check, so whatever CleanExternalErrors removes is already gone
            // when base.IsValid produces the result.
            this.CleanExternalErrors();
            return base.IsValid();
        }
        #endregion
    }
}
