/*
 * Holds one record keyed by Codigo, carrying an entity text, a tag type id and a tag value id,
 * serialised by data contract. Each setter stores only a differing value and reports its property
 * name to ChangePersistenceState. Only Codigo raises IsKeyChanged, even though IdTagTipo and
 * IdTagValor are also required. Equality and hashing rest on Codigo.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
	/// <summary>
	/// Serialisation uses the contract name CRMContactValueTagType, independent of the class name.
	/// </summary>
	[DataContract(Name="CRMContactValueTagType")]
	public class CrmContactosTagTipoValor : BusinessObject
	{
		private long		codigo;
		private string		entidad;
		private long		idtagtipo;
		private long		idtagvalor;
		 
		public CrmContactosTagTipoValor() : base()
		{
			codigo = 0;
			entidad = string.Empty;
			idtagtipo = 0;
			idtagvalor = 0;
		}

		/// <summary>
		/// Codigo, Entidad, IdTagTipo and IdTagValor all carry ValidateRequired; the long fields
		/// also carry a 10 limit whose message speaks of digits.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long Codigo
		{
	    	get { return this.codigo; }
	    	set
	    	{ 
				if (this.codigo != value) 
				{
	        		this.codigo = value;
	        		IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
	    	}
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember]
		public string Entidad
		{
	    	get { return this.entidad; }
	    	set
	    	{ 
				if (this.entidad != value) 
				{
	        		this.entidad = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
				}
	    	}
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdTagTipo
		{
	    	get { return this.idtagtipo; }
	    	set
	    	{ 
				if (this.idtagtipo != value) 
				{
	        		this.idtagtipo = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
				}
	    	}
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember]
		public long IdTagValor
		{
	    	get { return this.idtagvalor; }
	    	set
	    	{ 
				if (this.idtagvalor != value) 
				{
	        		this.idtagvalor = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagValor");
				}
	    	}
		}

		public override bool Equals(object obj)
		{
			// Two instances with the same Codigo are equal even if their type or value ids differ.
			return obj is CrmContactosTagTipoValor && this.codigo.Equals(((CrmContactosTagTipoValor)obj).Codigo);
		}

		public override int GetHashCode()
		{
			return this.codigo.ToString().GetHashCode();
		}

		public CrmContactosTagTipoValor Clone()
		{
			return (CrmContactosTagTipoValor)GetClone();
		}
		/// <summary>
		/// Assigning through the setters reports each differing field, and a changed Codigo also
		/// sets IsKeyChanged on this object.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			CrmContactosTagTipoValor objClone = (CrmContactosTagTipoValor)objBO;
			this.Codigo = objClone.Codigo;
			this.Entidad = objClone.Entidad;
			this.IdTagTipo = objClone.IdTagTipo;
			this.IdTagValor = objClone.IdTagValor;
		}
		
		public override bool IsValid()
		{
			CleanExternalErrors();
			return base.IsValid();
		}
	}
}
