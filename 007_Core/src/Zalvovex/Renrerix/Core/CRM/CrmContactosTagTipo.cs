/*
 * Holds a record keyed by Codigo, with an entity text, an IdTagTipo and a container of
 * CrmContactosTagTipoValor entries. Scalar setters only act on a changed value and report it to
 * ChangePersistenceState. Only Codigo raises IsKeyChanged, and equality and hashing use Codigo
 * alone.
 */
using System;
using System.Runtime.Serialization;
using NGenerics.DataStructures.General;
using EvilAttributes;

namespace Zalvovex.Renrerix.Core.CRM
{
	/// <summary>
	/// The contract name fixes the serialised type name, so renaming the class leaves the wire name
	/// CRMContactTagType unchanged.
	/// </summary>
	[DataContract(Name="CRMContactTagType")]
	public class CrmContactosTagTipo : BusinessObject
	{
		private long		codigo;
		private string		entidad;
		private long		idtagtipo;
		private BusinessContainer<CrmContactosTagTipoValor>  tags;
		 
		public CrmContactosTagTipo() : base()
		{
			codigo = 0;
			entidad = string.Empty;
			idtagtipo = 0;
			// Every instance gets its own empty container here, so Tags is not null until a caller
			// assigns something else.
			tags = new BusinessContainer<CrmContactosTagTipoValor>();
		}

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

		[DataMember]
		public BusinessContainer<CrmContactosTagTipoValor> Tags
		{
			get { return this.tags; }
			// Unlike the other properties, Tags is stored with no change check and no
			// ChangePersistenceState call, so this setter itself reports nothing.
			set { this.tags = value; }
		}

		public override bool Equals(object obj)
		{
			return obj is CrmContactosTagTipo && this.codigo.Equals(((CrmContactosTagTipo)obj).Codigo);
		}

		public override int GetHashCode()
		{
			return this.codigo.ToString().GetHashCode();
		}

		public CrmContactosTagTipo Clone()
		{
			return (CrmContactosTagTipo)GetClone();
		}
		public override void Copy(BusinessObject objBO)
		{
			CrmContactosTagTipo objClone = (CrmContactosTagTipo)objBO;
			this.Codigo = objClone.Codigo;
			this.Entidad = objClone.Entidad;
			this.IdTagTipo = objClone.IdTagTipo;
			// Tags takes the source's container through the plain setter, so this line adds no
			// persistence state change.
			this.Tags = objClone.Tags;
		}
		
		public override bool IsValid()
		{
			CleanExternalErrors();
			return base.IsValid();
		}
	}
}
