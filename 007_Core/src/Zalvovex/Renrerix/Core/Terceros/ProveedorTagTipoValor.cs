/*
 * Holds one supplier tag value, identified by Codigo, Entidad, IdTagTipo and IdTagValor. Each
 * setter reports a modification only on a real change, and only Codigo also sets IsKeyChanged. The
 * DataMember attributes give no names, so each property is serialized under its own name.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures;

namespace Zalvovex.Renrerix.Core.Terceros
{
	[DataContract(Name = "SupplierValueTagType")]
	public class ProveedorTagTipoValor : BusinessObject
	{
		private int codigo;
		private string entidad;
		private long idtagtipo;
		private long idtagvalor;
		public ProveedorTagTipoValor()
		{
			// Zero and empty defaults; Entidad is required, so it fails validation until it is
			// set.
			this.codigo = 0;
			this.entidad = string.Empty;
			this.idtagtipo = 0;
			this.idtagvalor = 0;
		}

		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(5, "El largo no puede superar 5 dígitos."),
		DataMember
		]
		public Int32 Codigo
		{
			get { return codigo; }
			set
			{
				if (codigo != value)
				{

					// Codigo is the only property that sets IsKeyChanged, which matches the key
					// used by Equals.
					codigo = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Codigo");
				}
			}
		}

		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(100, "El largo no puede superar 100 caracteres."),
		DataMember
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
		DataMember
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

		/// <summary>
		/// Required and limited to 10 digits. A change reports a modification but does not set
		/// IsKeyChanged.
		/// </summary>
		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(10, "El largo no puede superar 10 dígitos."),
		DataMember
		]
		public long IdTagValor
		{
			get { return idtagvalor; }
			set
			{
				if (idtagvalor != value)
				{

					idtagvalor = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTagValor");
				}
			}
		}

		public override bool Equals(object obj)
		{
			// Equality and the hash use Codigo alone. IdTagTipo and IdTagValor are not compared.
			return obj is ProveedorTagTipoValor && this.codigo.Equals(((ProveedorTagTipoValor)obj).Codigo);
		}

		public override int GetHashCode()
		{
			return this.codigo.ToString().GetHashCode();
		}

		public ProveedorTagTipoValor Clone()
		{
			return (ProveedorTagTipoValor)this.GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			// The cast throws if objBO is not a ProveedorTagTipoValor. All four values are copied
			// through the setters, so differing values are reported.
			ProveedorTagTipoValor aux = (ProveedorTagTipoValor)objBO;
			this.Codigo = aux.Codigo;
			this.Entidad = aux.Entidad;
			this.IdTagTipo = aux.IdTagTipo;
			this.IdTagValor = aux.IdTagValor;
		}

		public override bool IsValid()
		{
			// Clears earlier external errors before the base validation.
			this.CleanExternalErrors();
			return base.IsValid();
		}
	}
}
