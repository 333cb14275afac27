/*
 * Holds one Clase4/SubClase4 entry with a name and an active flag, as a data-contract business
 * object whose setters report changes to the inherited persistence tracking. Identity rests on the
 * pair Clase4 and SubClase4: Equals and GetHashCode read only those two, and only their setters
 * set IsKeyChanged. Copy routes every value through the setters, so copying marks the target
 * Modified for each field that differs, while both constructors write fields directly and mark
 * nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract]
	public class CrmOportunidadesClase4Sub: Zalvovex.Renrerix.Core.BusinessObject
	{
        #region Attributes

        private Int64 clase4;
		private Int64 subClase4;
		private String nombre;
		private Boolean activo;

        #endregion

        #region Construction

		public CrmOportunidadesClase4Sub() : base() {
			clase4 = 0;
			subClase4 = 0;
			nombre = String.Empty;
			activo = true;
		}

		public CrmOportunidadesClase4Sub(Int64 clase4, 
			Int64 subClase4, 
			String nombre, 
			Boolean activo) : base() {
			this.clase4 = clase4;
			this.subClase4 = subClase4;
			this.nombre = nombre;
			this.activo = activo;
		}

        #endregion

        #region Properties
        
		[EvilAttributes.ValidateRequired("El campo Clase4 es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo Clase4 no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 Clase4 { 
			get { return clase4; }
			set {
				// Equal values leave the object untouched, so assigning 5 over 5 neither sets
				// IsKeyChanged nor reports Modified.
				if (clase4 != value) {
				    clase4 = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "Clase4");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("El campo SubClase4 es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo SubClase4 no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 SubClase4 { 
			get { return subClase4; }
			set {
				if (subClase4 != value) {
				    subClase4 = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "SubClase4");
				}
			}		    
		}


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
			// Nombre and Activo are ignored, so two entries with Clase4 3 and SubClase4 7 are
			// equal whatever their names or active flags.
			return obj is CrmOportunidadesClase4Sub && 
				clase4.Equals(((CrmOportunidadesClase4Sub)obj).Clase4) && 
				subClase4.Equals(((CrmOportunidadesClase4Sub)obj).SubClase4) ;
		}

		public override int GetHashCode()
		{
			// Adds the hash codes of the two ids' strings, so (3, 7) and (7, 3) get the same hash
			// even though Equals tells them apart.
			return clase4.ToString().GetHashCode() +
				subClase4.ToString().GetHashCode() ;
		}

		public CrmOportunidadesClase4Sub Clone() 
		{
			return (CrmOportunidadesClase4Sub)GetClone();
		}

		public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
		{
			// A null objBO passes this cast and then fails on the first property read; an object
			// of another type throws InvalidCastException here.
			CrmOportunidadesClase4Sub copy = (CrmOportunidadesClase4Sub)objBO;
			Clase4 = copy.Clase4;
			SubClase4 = copy.SubClase4;
			Nombre = copy.Nombre;
			Activo = copy.Activo;
		}

        #endregion
	}

}
