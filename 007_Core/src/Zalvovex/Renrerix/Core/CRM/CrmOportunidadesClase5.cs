/*
 * Holds one Clase5 entry, with an id, a name and an active flag, as a data-contract business
 * object whose setters feed the inherited change tracking. Unlike the sub-entry classes, Nombre
 * counts as part of the key: its setter sets IsKeyChanged, and Equals and GetHashCode read it
 * together with the id. Copy reassigns all three values through the setters.
 */
using System;
using System.Runtime.Serialization;

namespace Zalvovex.Renrerix.Core.CRM
{
    [DataContract]
	public class CrmOportunidadesClase5: Zalvovex.Renrerix.Core.BusinessObject
	{
        #region Attributes

        private Int64 idOportunidadClase5;
		private String nombre;
		private Boolean activo;

        #endregion

        #region Construction

		public CrmOportunidadesClase5() : base() {
			idOportunidadClase5 = 0;
			nombre = String.Empty;
			activo = true;
		}

		public CrmOportunidadesClase5(Int64 idOportunidadClase5, 
			String nombre, 
			Boolean activo) : base() {
			// Writes fields directly, so a freshly built object carries no IsKeyChanged or
			// Modified mark, and a null name is accepted here.
			this.idOportunidadClase5 = idOportunidadClase5;
			this.nombre = nombre;
			this.activo = activo;
		}

        #endregion

        #region Properties
        
		[EvilAttributes.ValidateRequired("El campo IdOportunidadClase5 es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(10, "El largo del campo IdOportunidadClase5 no puede superar 10 dígitos.")]
		[DataMember] 
		public Int64 IdOportunidadClase5 { 
			get { return idOportunidadClase5; }
			set {
				if (idOportunidadClase5 != value) {
				    idOportunidadClase5 = value;
					IsKeyChanged = true;
					ChangePersistenceState(Zalvovex.Renrerix.Core.PersistenceStateEnum.Modified, "IdOportunidadClase5");
				}
			}		    
		}


		[EvilAttributes.ValidateRequired("El campo Nombre es obligatorio.")]
		[EvilAttributes.ValidateMaxLength(100, "El largo del campo Nombre no puede superar 100 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Nombre no puede quedar en blanco.")]
		[DataMember] 
		public String Nombre { 
			get { return nombre; }
			set {
				if (nombre != value) {
				    nombre = value;
					IsKeyChanged = true;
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
			// The name comparison is ordinal and case-sensitive, so "Norte" and "norte" with the
			// same id are different entries; a null nombre makes this call throw
			// NullReferenceException.
			return obj is CrmOportunidadesClase5 && 
				idOportunidadClase5.Equals(((CrmOportunidadesClase5)obj).IdOportunidadClase5) && 
				nombre.Equals(((CrmOportunidadesClase5)obj).Nombre) ;
		}

		public override int GetHashCode()
		{
			// Adds the id's string hash to the name's hash; a null nombre throws here too.
			return idOportunidadClase5.ToString().GetHashCode() +
				nombre.GetHashCode() ;
		}

		public CrmOportunidadesClase5 Clone() 
		{
			return (CrmOportunidadesClase5)GetClone();
		}

		public override void Copy(Zalvovex.Renrerix.Core.BusinessObject objBO)
		{
			// Each assignment runs through a setter, so a differing id or name sets IsKeyChanged
			// on the target.
			CrmOportunidadesClase5 copy = (CrmOportunidadesClase5)objBO;
			IdOportunidadClase5 = copy.IdOportunidadClase5;
			Nombre = copy.Nombre;
			Activo = copy.Activo;
		}

        #endregion
	}

}
