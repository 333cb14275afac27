/*
 * Groups a supplier's tag values under one tag type, identified by Codigo, Entidad and IdTagTipo,
 * and holds a container of ProveedorTagTipoValor. Equality and hashing use Codigo alone, and
 * replacing the container is not change-tracked.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures;

namespace Zalvovex.Renrerix.Core.Terceros
{
	[DataContract(Name = "SupplierTagType")]
	public class ProveedorTagTipo : BusinessObject
	{
		private int codigo;
		private string entidad;
		private long idtagtipo;
		private BusinessContainer<ProveedorTagTipoValor> tags;
		public ProveedorTagTipo()
		{
			this.codigo = 0;
			this.entidad = string.Empty;
			this.idtagtipo = 0;
			// The constructor creates an empty container, so Tags starts non-null on a new object.
			this.tags = new BusinessContainer<ProveedorTagTipoValor>();
		}

		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(5, "El largo no puede superar 5 dígitos."),
		DataMember(Name = "supplierId", Order = 10)
		]
		public Int32 Codigo
		{
			get { return codigo; }
			set
			{
				if (codigo != value)
				{

					codigo = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(100, "El largo no puede superar 100 caracteres."),
		DataMember(Name = "entity", Order = 20)
		]
		public string Entidad
		{
			get { return entidad; }
			set
			{
				if (entidad != value)
				{

					entidad = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Entidad");
				}
			}
		}

		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(10, "El largo no puede superar 10 dígitos."),
		DataMember(Name = "tagTypeId", Order = 30)
		]
		public long IdTagTipo
		{
			get { return idtagtipo; }
			set
			{
				if (idtagtipo != value)
				{

					idtagtipo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagTipo");
				}
			}
		}

		[DataMember(Name = "tags", Order = 40)]
		public BusinessContainer<ProveedorTagTipoValor> Tags
		{
			get { return tags; }
			// Replacing the container reports no modification and raises no notification.
			set
			{
				tags = value;
			}
		}

		public override bool Equals(object obj)
		{
			// IdTagTipo and Entidad are not compared, so two entries with the same Codigo are
			// equal whatever their tag type.
			return obj is ProveedorTagTipo && this.codigo.Equals(((ProveedorTagTipo)obj).Codigo);
		}

		public override int GetHashCode()
		{
			return this.codigo.ToString().GetHashCode();
		}

		public ProveedorTagTipo Clone()
		{
			return (ProveedorTagTipo)this.GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			ProveedorTagTipo aux = (ProveedorTagTipo)objBO;
			this.Codigo = aux.Codigo;
			this.Entidad = aux.Entidad;
			this.IdTagTipo = aux.IdTagTipo;
			// Tags is assigned as is, with no copy of each element.
			this.Tags = aux.Tags;
		}

		public override bool IsValid()
		{
			// Clears earlier external errors, then runs the attribute-based base validation.
			this.CleanExternalErrors();
			return base.IsValid();
		}
	}
}
