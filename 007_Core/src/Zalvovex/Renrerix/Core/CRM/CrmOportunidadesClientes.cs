/*
 * Links an account to one version of an opportunity, with a principal flag and a comment, as a
 * data-contract business object tracked through the inherited persistence state. The key is the
 * triple IdOportunidad, IdOportunidadVersion and IdCuenta: their setters set IsKeyChanged, and
 * Equals and GetHashCode use only them. Six further string properties carry account details; they
 * are serialized but bypass the change tracking entirely, and neither constructor nor Copy fills
 * them.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract]
	public class CrmOportunidadesClientes: Zalvovex.Renrerix.Core.BusinessObject
	{
        #region Attributes

        private Int64 idOportunidad;
		private Int64 idOportunidadVersion;
		private Int64 idCuenta;
		private Boolean principal;
		private String comentario;
        /// <summary>
        /// Initialized at declaration because neither constructor assigns these account detail
        /// fields; without it they would start as null rather than empty.
        /// </summary>
        private string nombreCuenta = String.Empty;
        private string idtipoCuenta = String.Empty;
        private string tipoCuenta = String.Empty;
        private string telCuenta = String.Empty;
        private string faxCuenta = String.Empty;
        private string webCuenta = String.Empty;
        #endregion

        #region Construction

        /// <summary>
        /// Principal defaults to false; the account details keep their declared empty strings.
        /// </summary>
        public CrmOportunidadesClientes() : base() {
			idOportunidad = 0;
			idOportunidadVersion = 0;
			idCuenta = 0;
			principal = false;
			comentario = String.Empty;
		}

		/// <summary>
		/// Assigns fields directly, so the new object reports no change, and comentario may arrive
		/// as null.
		/// </summary>
		public CrmOportunidadesClientes(Int64 idOportunidad, 
			Int64 idOportunidadVersion, 
			Int64 idCuenta, 
			Boolean principal, 
			String comentario) : base() {
			this.idOportunidad = idOportunidad;
			this.idOportunidadVersion = idOportunidadVersion;
			this.idCuenta = idCuenta;
			this.principal = principal;
			this.comentario = comentario;
		}

        #endregion

        #region Properties

		[EvilAttributes.ValidateRequired("el campo IdOportunidad es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidad no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 IdOportunidad {
			get { return idOportunidad; }
			set {
				if (idOportunidad != value) {
				    idOportunidad = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdOportunidad");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("el campo Oportunidad Version es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo Oportunidad Version no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 IdOportunidadVersion {
			get { return idOportunidadVersion; }
			set {
				// Changing only the version still counts as a key change, so the same opportunity
				// and account under version 2 instead of 1 is a different link for Equals.
				if (idOportunidadVersion != value) {
				    idOportunidadVersion = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdOportunidadVersion");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("El campo IdCuenta es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdCuenta no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 IdCuenta {
			get { return idCuenta; }
			set {
				if (idCuenta != value) {
				    idCuenta = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdCuenta");
				}
			}		    
		}


		[DataMember] 
		public Boolean Principal {
			get { return principal; }
			set {
				if (principal != value) {
				    principal = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Principal");
				}
			}		    
		}


		[EvilAttributes.ValidateMaxLength(1000, "El largo del campo Comentario no puede superar 1000 caracteres.")]
		[DataMember] 
		public String Comentario {
			get { return comentario; }
			set {
				// String inequality is ordinal and treats null and empty as different, so
				// replacing an empty comment with null still reports Modified.
				if (comentario != value) {
				    comentario = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Comentario");
				}
			}		    
		}

        [DataMember]
        public string NombreCuenta
        {
            get { return nombreCuenta; }
            // No ChangePersistenceState call in these setters: filling account details after a
            // load leaves the persistence state as it was.
            set { if (nombreCuenta != value) nombreCuenta = value;}
        }
        [DataMember]
        public string IdTipoCuenta
        {
            get { return idtipoCuenta; }
            set { if (idtipoCuenta != value) idtipoCuenta = value; }
        }
        [DataMember]
        public string TipoCuenta
        {
            get { return tipoCuenta; }
            set{ if (tipoCuenta != value) tipoCuenta = value; }
        }
        [DataMember]
        public string TelCuenta
        {
            get { return telCuenta; }
            set { if (telCuenta != value) telCuenta = value; }
        }
        [DataMember]
        public string FaxCuenta
        {
            get { return faxCuenta; }
            set{ if (faxCuenta != value)faxCuenta = value; }
        }
        [DataMember]
        public string WebCuenta
        {
            get { return webCuenta; }
            set { if (webCuenta != value) webCuenta = value; }
        }

        #endregion

        #region Methods

        public override bool Equals(object obj)
		{
			// Principal and Comentario do not affect equality, so two links to the same account in
			// the same opportunity version are equal even if only one is principal.
			return obj is CrmOportunidadesClientes && 
				idOportunidad.Equals(((CrmOportunidadesClientes)obj).IdOportunidad) && 
				idOportunidadVersion.Equals(((CrmOportunidadesClientes)obj).IdOportunidadVersion) && 
				idCuenta.Equals(((CrmOportunidadesClientes)obj).IdCuenta) ;
		}

		public override int GetHashCode()
		{
			// Three string hashes added together; keys (10, 1, 20) and (20, 1, 10) share a hash
			// but are not equal.
			return idOportunidad.ToString().GetHashCode() +
				idOportunidadVersion.ToString().GetHashCode() +
				idCuenta.ToString().GetHashCode() ;
		}

		public CrmOportunidadesClientes Clone() 
		{
			return (CrmOportunidadesClientes)GetClone();
		}

		public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
		{
			// Only the five persisted values are copied; NombreCuenta, IdTipoCuenta, TipoCuenta,
			// TelCuenta, FaxCuenta and WebCuenta keep the target's current values.
			CrmOportunidadesClientes copy = (CrmOportunidadesClientes)objBO;
			IdOportunidad = copy.IdOportunidad;
			IdOportunidadVersion = copy.IdOportunidadVersion;
			IdCuenta = copy.IdCuenta;
			Principal = copy.Principal;
			Comentario = copy.Comentario;
		}

        #endregion
	}

}
