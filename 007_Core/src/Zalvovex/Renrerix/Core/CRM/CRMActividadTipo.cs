/*
 * Defines one entry in a list of activity types, with the same shape as the completion reason
 * class: a code that identifies it, a name, a scope of up to three characters and an active flag.
 * Setters record a modification only when the value actually changes. The code setter also raises
 * IsKeyChanged because equality and hashing depend on the code alone. IsValid clears external
 * errors before delegating to the base validation.
 */
#region using
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using EvilAttributes;
using System.Security.Cryptography;
using Zalvovex.Renrerix.Utils;

#endregion

namespace Zalvovex.Renrerix.Core.CRM
{
	#region Clase CRMActividadTipo
	[DataContract]
	public class CRMActividadTipo : BusinessObject 
	{ 

		#region Constructores
		public CRMActividadTipo() 
		{
			this.codigo= 0L;
			this.nombre= string.Empty;
			// New types start active with scope "*"; the values go into the fields directly, so
			// the persistence state is untouched.
			this.alcance= "*";
			this.activo= true;
		}
		#endregion
		
		#region Atributos Privados 
		private long codigo; 
		private string nombre; 
		private string alcance; 
		private bool activo; 
		#endregion
		
		#region Atributos Públicos 
		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")] 
		[DataMember]
		public long Codigo 
		{ 
			get { 
				return this.codigo; 
			}
			set {
				if(this.codigo != value) {
					this.codigo = value;
					// Flags a key change because Equals and GetHashCode depend only on this code.
					this.IsKeyChanged = true; 
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}	

		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")] 
		[DataMember]
		public string Nombre 
		{ 
			get { 
				return this.nombre; 
			}
			set {
				if(this.nombre != value) {
					this.nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}	

		[ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")] 
		[DataMember]
		public string Alcance 
		{ 
			get { 
				return this.alcance; 
			}
			set {
				if(this.alcance != value) {
					this.alcance = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Alcance");
				}
			}
		}	

		[DataMember]
		public bool Activo 
		{ 
			get { 
				return this.activo; 
			}
			set {
				if(this.activo != value) {
					this.activo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
				}
			}
		}	

		#endregion
		
		#region Otros 
		#region Equals 
		public override bool Equals(object obj) 
		{ 
			// Two types with the same code are equal even if their names, scopes or active flags
			// differ.
			return ( obj is CRMActividadTipo 
				&& this.codigo.Equals(((CRMActividadTipo)obj).Codigo));
		} 
		#endregion		

		#region GetHashCode 
		public override int GetHashCode() 
		{ 
			// Hashes the code's string form, in line with code-only equality.
			return this.codigo.ToString().GetHashCode(); 
		} 
		#endregion	

		#region Clone
		
		public new CRMActividadTipo Clone() 
		{ 
			return (CRMActividadTipo)this.GetClone();
		} 
	
		#endregion
		#region Copy 
		public override void Copy(BusinessObject objBO) 
		{ 
			// Each assignment goes through its setter, so a field counts as modified only if its
			// value differs from the source.
			CRMActividadTipo c = (CRMActividadTipo) objBO; 
			this.Codigo = c.Codigo; 
			this.Nombre = c.Nombre; 
			this.Alcance = c.Alcance; 
			this.Activo = c.Activo; 
		}
		#endregion

		/// <summary>
		/// External errors are cleared first, so only the checks made in this call decide the
		/// result.
		/// </summary>
		public override bool IsValid()
		{
			this.CleanExternalErrors();
			return base.IsValid();
		}

		#endregion
	} 
	#endregion
} 
