/*
 * Holds one web user registration as a serializable BusinessObject, keyed by e-mail, with a
 * numeric registration id, an API key and a last-login time. The setters of the first three
 * properties store a new value only when it differs, then report it to ChangePersistenceState as
 * Modified. UsuarioEMail and ApiKey also set IsKeyChanged. UsrLastLogin has a plain setter and no
 * DataMember attribute, so its changes are not reported and it is outside the data contract.
 * Equality and hashing use only UsuarioEMail.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.WebVentas
{
    /// <summary>
    /// Business Object class for WEBREGISTROUSUARIOS
    /// </summary>
    [DataContract]
    public class WebRegistroUsuarios : BusinessObject
    {
		#region Constructors
		
        /// <summary>
        /// BO Default Constructor.
        /// </summary>
        public WebRegistroUsuarios()
        {
			usuarioEMail = string.Empty;
			regId = 0;
			apiKey = string.Empty;
			// The last-login time starts at DateTime.MinValue, the earliest representable
			// DateTime.
			usrLastLogin = DateTime.MinValue;
        }

        
        /// <summary>
        /// BO Constructor with all WebRegistroUsuarios's properties.
        /// </summary>
        public WebRegistroUsuarios(string usuarioEMail, long regId, string apiKey, DateTime usrLastLogin)
        {
			// Values are stored as given, with no validation. A null usuarioEMail makes Equals and
			// GetHashCode throw a NullReferenceException.
			this.usuarioEMail = usuarioEMail;
			this.regId = regId;
			this.apiKey = apiKey;
			this.usrLastLogin = usrLastLogin;
        }
		#endregion
		
		#region Business methods
        /// <summary>
        /// This method copy all properties from objBO to this instance.
        /// </summary>
        /// <param name="objBO"></param>
        public override void Copy(BusinessObject objBO)
        {
			// The cast throws InvalidCastException for other subtypes. The copy covers e-mail,
			// registration id and API key through their setters, so each value that differs is
			// flagged Modified.
			WebRegistroUsuarios myParam= (WebRegistroUsuarios)objBO;
			this.UsuarioEMail = myParam.UsuarioEMail;
			this.RegId = myParam.RegId;
			this.ApiKey = myParam.ApiKey;
        }
		#endregion
		
		#region Overridden methods
		
        /// <summary>
        /// This method overrides default Object's Equals method.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The comparison is ordinal and case-sensitive, so e-mails differing only in letter
            // case, such as "A" and "a", are not equal. The other fields are ignored.
            return obj is WebRegistroUsuarios && this.UsuarioEMail.Equals( ((WebRegistroUsuarios)obj).UsuarioEMail);
        }

        /// <summary>
        /// This method overrides default Object's GetHashCode method.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, keeping equal objects in the same hash
            // bucket.
            return UsuarioEMail.GetHashCode();
        }
		#endregion

	    #region Public Members
		
		private string usuarioEMail;
		
		private long regId;
		
		private string apiKey;

		private DateTime usrLastLogin;
		
		#endregion
		
		#region Public Properties
		
        [ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[ValidateNotBlankString("El Email no puede quedar en blanco.")]
		[DataMember]
		public string UsuarioEMail
		{
			get { return this.usuarioEMail; }
			set 
			{ 
				if (this.usuarioEMail != value) 
				{ 
					this.usuarioEMail = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"UsuarioEMail"); 
				} 
			}
		}
		
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long RegId
		{
			get { return this.regId; }
			set 
			{ 
				// Assigning the same id, such as 7 over 7, leaves the persistence state untouched.
				if (this.regId != value) 
				{ 
					this.regId = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"RegId"); 
				} 
			}
		}
		
		[ValidateMaxLength(32, "El largo no puede superar 32 caracteres.")]
		[DataMember]
		public string ApiKey
		{
			get { return this.apiKey; }
			set 
			{ 
				if (this.apiKey != value) 
				{ 
					this.apiKey = value;
					// Unlike RegId, a differing ApiKey also sets IsKeyChanged, just as
					// UsuarioEMail does.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified,"ApiKey"); 
				} 
			}
		}

        public DateTime UsrLastLogin
        {
            get { return this.usrLastLogin; }
            // This assignment skips the equality check and ChangePersistenceState, so updating the
            // login time never marks the object Modified.
            set { this.usrLastLogin = value; }
        }
		#endregion
    }
} 
