/*
 * Describes a tag type for an entity, identified by its code, along with the related tag type id
 * and a container of tag value entries. Scalar setters record a modification only when the value
 * changes, and only the code setter raises IsKeyChanged. The Tags container is replaced without
 * any change tracking. Equality uses the code alone, and IsValid clears external errors before the
 * base validation.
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
	#region Clase CRMActividadTagTipo
	[DataContract(Name= "CRMActivityTagType")]
	public class CRMActividadTagTipo : BusinessObject 
	{ 

		#region Constructores
		public CRMActividadTagTipo() 
		{
			this.codigo= 0L;
			this.entidad= string.Empty;
			this.idtagtipo= 0L;
			// Starts with an empty container, so Tags is not null on a new object.
			this.tags= new BusinessContainer<CRMActividadTagTipoValor>();
		}
		#endregion
		
		#region Atributos Privados 
		private long codigo; 
		private string entidad; 
		private long idtagtipo; 
		private BusinessContainer<CRMActividadTagTipoValor> tags; 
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
					// IdTagTipo does not raise IsKeyChanged, because Equals and GetHashCode do not
					// use it.
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
				}
			}
		}	

		[DataMember]
		public BusinessContainer<CRMActividadTagTipoValor> Tags
		{ 
			get { 
				return this.tags; 
			}
			// Swaps the container reference with no comparison and no ChangePersistenceState call,
			// so replacing the list does not mark this object modified.
			set {
				this.tags = value;
			}
		}	

		#endregion
		
		#region Otros 
		#region Equals 
		public override bool Equals(object obj) 
		{ 
			// Only Codigo decides equality; entity, tag type id and tags are ignored.
			return ( obj is CRMActividadTagTipo 
				&& this.codigo.Equals(((CRMActividadTagTipo)obj).Codigo));
		} 
		#endregion		

		#region GetHashCode 
		public override int GetHashCode() 
		{ 
			return this.codigo.ToString().GetHashCode(); 
		} 
		#endregion	

		#region Clone
		
		public new CRMActividadTagTipo Clone() 
		{ 
			return (CRMActividadTagTipo)this.GetClone();
		} 
	
		#endregion
		#region Copy 
		public override void Copy(BusinessObject objBO) 
		{ 
			CRMActividadTagTipo c = (CRMActividadTagTipo) objBO; 
			this.Codigo = c.Codigo; 
			this.Entidad = c.Entidad; 
			this.IdTagTipo = c.IdTagTipo; 
			// Shares the source's container instance instead of copying its entries, and this
			// assignment does not mark the object modified.
			this.Tags = c.Tags; 
		}
		#endregion

		/// <summary>
		/// Clears external errors first so they do not affect the validation result.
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
