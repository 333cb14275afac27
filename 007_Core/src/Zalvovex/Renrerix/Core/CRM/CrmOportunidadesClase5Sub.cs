/*
 * Holds one Clase5/SubClase5 entry with an optional name and an active flag, as a data-contract
 * business object wired to the inherited persistence tracking. The two ids form the key: only
 * their setters set IsKeyChanged, and only they feed Equals and GetHashCode, while Nombre and
 * Activo just report Modified. Construction writes fields directly; Copy goes through the setters
 * so the target records every value that differs.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract]
	public class CrmOportunidadesClase5Sub: Zalvovex.Renrerix.Core.BusinessObject
	{
        #region Attributes

        private Int64 clase5;
		private Int64 subClase5;
		private String nombre;
		private Boolean activo;

        #endregion

        #region Construction

		/// <summary>
		/// Default state is a zero key pair, an empty name and an active entry.
		/// </summary>
		public CrmOportunidadesClase5Sub() : base() {
			clase5 = 0;
			subClase5 = 0;
			nombre = String.Empty;
			activo = true;
		}

		public CrmOportunidadesClase5Sub(Int64 clase5, 
			Int64 subClase5, 
			String nombre, 
			Boolean activo) : base() {
			this.clase5 = clase5;
			this.subClase5 = subClase5;
			this.nombre = nombre;
			this.activo = activo;
		}

        #endregion

        #region Properties
        
		[EvilAttributes.ValidateRequired("El campo Clase5 es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo Clase5 no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 Clase5 { 
			get { return clase5; }
			set {
				if (clase5 != value) {
				    clase5 = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Clase5");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("El campo SubClase5 es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo SubClase5 no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 SubClase5 { 
			get { return subClase5; }
			set {
				// Skips equal values, so copying an entry onto an identical one leaves
				// IsKeyChanged and the persistence state untouched.
				if (subClase5 != value) {
				    subClase5 = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "SubClase5");
				}
			}		    
		}


		/// <summary>
		/// Nombre here has only a length limit, without the required and not-blank rules that
		/// CrmOportunidadesClase5.Nombre carries.
		/// </summary>
		[EvilAttributes.ValidateMaxLength(100, "El largo del campo Nombre no puede superar 100 caracteres.")]
		[DataMember] 
		public String Nombre { 
			get { return nombre; }
			set {
				if (nombre != value) {
				    nombre = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Nombre");
				}
			}		    
		}


		[DataMember] 
		public Boolean Activo { 
			get { return activo; }
			set {
				if (activo != value) {
				    activo = value;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Activo");
				}
			}		    
		}
        #endregion

        #region Methods

		public override bool Equals(object obj)
		{
			// Ignores Nombre and Activo, so an entry with Clase5 2 and SubClase5 4 equals any
			// other entry with those ids.
			return obj is CrmOportunidadesClase5Sub && 
				clase5.Equals(((CrmOportunidadesClase5Sub)obj).Clase5) && 
				subClase5.Equals(((CrmOportunidadesClase5Sub)obj).SubClase5) ;
		}

		public override int GetHashCode()
		{
			// Summed string hashes of both ids; equal keys always give equal hashes, though
			// swapped ids such as (2, 4) and (4, 2) collide.
			return clase5.ToString().GetHashCode() +
				subClase5.ToString().GetHashCode() ;
		}

		public CrmOportunidadesClase5Sub Clone() 
		{
			return (CrmOportunidadesClase5Sub)GetClone();
		}

		public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
		{
			// Throws InvalidCastException for any other BusinessObject type; a null objBO fails on
			// the first property read.
			CrmOportunidadesClase5Sub copy = (CrmOportunidadesClase5Sub)objBO;
			Clase5 = copy.Clase5;
			SubClase5 = copy.SubClase5;
			Nombre = copy.Nombre;
			Activo = copy.Activo;
		}

        #endregion
	}

}
