/*
 * Holds one tag value entry, the element type of the Tags container on CRMActividadTagTipo. It
 * carries an entity name, a tag type id and a tag value id, and its code identifies it. Each
 * setter records a modification only when the value differs. Only the code raises IsKeyChanged,
 * and equality and hashing use only the code. IsValid clears external errors before the base
 * validation.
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
	#region Clase CRMActividadTagTipoValor
	[DataContract(Name= "CRMActivityValueTagType")]
	public class CRMActividadTagTipoValor : BusinessObject 
	{ 

		#region Constructores
		public CRMActividadTagTipoValor() 
		{
			this.codigo= 0L;
			this.entidad= string.Empty;
			this.idtagtipo= 0L;
			// Sets zeros and an empty string directly, so the new entry is not marked modified.
			this.idtagvalor= 0L;
		}
		#endregion
		
		#region Atributos Privados 
		private long codigo; 
		private string entidad; 
		private long idtagtipo; 
		private long idtagvalor; 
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
					// Codigo is the sole identity used by Equals and GetHashCode, hence the key
					// flag.
					this.IsKeyChanged = true; 
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}	

		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")] 
		[DataMember]
		public string Entidad 
		{ 
			get { 
				return this.entidad; 
			}
			set {
				if(this.entidad != value) {
					this.entidad = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
				}
			}
		}	

		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")] 
		[DataMember]
		public long IdTagTipo 
		{ 
			get { 
				return this.idtagtipo; 
			}
			set {
				if(this.idtagtipo != value) {
					this.idtagtipo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
				}
			}
		}	

		/// <summary>
		/// Required and limited to 10 digits, yet changing it does not raise IsKeyChanged.
		/// </summary>
		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")] 
		[DataMember]
		public long IdTagValor 
		{ 
			get { 
				return this.idtagvalor; 
			}
			set {
				if(this.idtagvalor != value) {
					this.idtagvalor = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagValor");
				}
			}
		}	

		#endregion
		
		#region Otros 
		#region Equals 
		public override bool Equals(object obj) 
		{ 
			// Entries with the same Codigo compare equal even when their tag type or tag value ids
			// differ.
			return ( obj is CRMActividadTagTipoValor 
				&& this.codigo.Equals(((CRMActividadTagTipoValor)obj).Codigo));
		} 
		#endregion		

		#region GetHashCode 
		public override int GetHashCode() 
		{ 
			return this.codigo.ToString().GetHashCode(); 
		} 
		#endregion	

		#region Clone
		
		public new CRMActividadTagTipoValor Clone() 
		{ 
			return (CRMActividadTagTipoValor)this.GetClone();
		} 
	
		#endregion
		#region Copy 
		public override void Copy(BusinessObject objBO) 
		{ 
			CRMActividadTagTipoValor c = (CRMActividadTagTipoValor) objBO; 
			// Goes through the setters, so only values that differ from the source mark this entry
			// modified.
			this.Codigo = c.Codigo; 
			this.Entidad = c.Entidad; 
			this.IdTagTipo = c.IdTagTipo; 
			this.IdTagValor = c.IdTagValor; 
		}
		#endregion

		
		/// <summary>
		/// Clears external errors before the base validation, so only the current checks count.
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
