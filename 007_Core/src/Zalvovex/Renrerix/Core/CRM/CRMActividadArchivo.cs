/*
 * Holds one file attached to an activity: its metadata, its raw bytes and who added it and when,
 * identified by the pair of activity id and file id. Each property setter writes the field and
 * calls ChangePersistenceState only when the new value differs from the old one. The two id
 * setters also raise IsKeyChanged, because those ids are what Equals and GetHashCode compare. The
 * constructors assign fields directly and so leave the persistence state alone. Copy goes through
 * the setters, so only the values that actually differ mark the target as modified. The file bytes
 * carry no DataMember and are left out of data contract serialization.
 */
#region using
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;
#endregion

namespace Zalvovex.Renrerix.Core.CRM
{
	#region Clase CRMActividadArchivo
	[DataContract(Name= "CRMActivityFile")]
	public class CRMActividadArchivo : BusinessObject
	{
		#region Constructores
		/// <summary>
		/// Starts with zero ids, empty strings, no file content and DateUtil.MinValue as the
		/// creation date, set on the fields so the object is not marked modified.
		/// </summary>
		public CRMActividadArchivo()
		{
			this.idActividad = 0L;
			this.idArchivo = 0L;
			this.tipo = string.Empty;
			this.nombre = string.Empty;
			this.descripcion = string.Empty;
			this.idTipoArchivo = 0;
			this.porDefecto = false;
			this.size_KB = 0;
			this.archivo = null;
			this.usuario = string.Empty;
			this.fechaAlta = DateUtil.MinValue;
		}

		/// <summary>
		/// Every argument goes straight into its field, skipping the setters, so IsKeyChanged and
		/// the persistence state stay as they were; null strings or a null array are stored as
		/// given.
		/// </summary>
		public CRMActividadArchivo(long idActividad, long idArchivo, string tipo, string nombre, string descripcion, int idTipoArchivo, bool porDefecto, int size_KB, Byte[] archivo, string usuario, DateTime fechaAlta)
		{
			this.idActividad = idActividad;
			this.idArchivo = idArchivo;
			this.tipo = tipo;
			this.nombre = nombre;
			this.descripcion = descripcion;
			this.idTipoArchivo = idTipoArchivo;
			this.porDefecto = porDefecto;
			this.size_KB = size_KB;
			this.archivo = archivo;
			this.usuario = usuario;
			this.fechaAlta = fechaAlta;
		}
		#endregion
		#region Atributos Privados
		private long idActividad;
		private long idArchivo;
		private string tipo;
		private string nombre;
		private string descripcion;
		private int idTipoArchivo;
		private bool porDefecto;
		private int size_KB;
		private Byte[] archivo;
		private string usuario;
		private DateTime fechaAlta;
		#endregion
		#region Atributos Públicos
		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember (Name= "ActivityId", Order= 10)]
		public long IdActividad
		{
			get
			{
				return this.idActividad;
			}
			set
			{
				// Assigning the current value is a no-op, so neither the key flag nor the
				// persistence state changes.
				if (this.idActividad != value)
				{
					this.idActividad = value;
					// Flags a key change because this id is half of the identity used by Equals
					// and GetHashCode.
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdActividad");
				}
			}
		}

		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember (Name= "FileId", Order= 20)]
		public long IdArchivo
		{
			get
			{
				return this.idArchivo;
			}
			set
			{
				if (this.idArchivo != value)
				{
					this.idArchivo = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdArchivo");
				}
			}
		}

		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[DataMember (Name= "Type", Order= 30)]
		public string Tipo
		{
			get
			{
				return this.tipo;
			}
			set
			{
				if (this.tipo != value)
				{
					this.tipo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Tipo");
				}
			}
		}

		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember (Name= "Name", Order= 40)]
		public string Nombre
		{
			get
			{
				return this.nombre;
			}
			set
			{
				if (this.nombre != value)
				{
					this.nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}

		[ValidateMaxLength(100, "El largo no puede superar 100 caracteres.")]
		[DataMember (Name= "Description", Order= 50)]
		public string Descripcion
		{
			get
			{
				return this.descripcion;
			}
			set
			{
				if (this.descripcion != value)
				{
					this.descripcion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}

		[ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
		[DataMember (Name= "FileTypeId", Order= 60)]
		public int IdTipoArchivo
		{
			get
			{
				return this.idTipoArchivo;
			}
			set
			{
				if (this.idTipoArchivo != value)
				{
					this.idTipoArchivo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoArchivo");
				}
			}
		}

		[DataMember (Name= "ByDefault", Order= 70)]
		public bool PorDefecto
		{
			get
			{
				return this.porDefecto;
			}
			set
			{
				if (this.porDefecto != value)
				{
					this.porDefecto = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "PorDefecto");
				}
			}
		}

		[ValidateMaxLength(9, "El largo no puede superar 9 dígitos.")]
		[DataMember (Name= "Size_KB", Order= 80)]
		public int Size_KB
		{
			get
			{
				return this.size_KB;
			}
			set
			{
				if (this.size_KB != value)
				{
					this.size_KB = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Size_KB");
				}
			}
		}

		/// <summary>
		/// Has no DataMember, so the content is dropped when the object goes through the data
		/// contract; Size_KB is a separate value and is not derived from this array.
		/// </summary>
		public Byte[] Archivo
		{
			get
			{
				return this.archivo;
			}
			set
			{
				// Compares array references, not bytes. A new array with the same content still
				// marks the object modified, while bytes changed inside the same array do not.
				if (this.archivo != value)
				{
					this.archivo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Archivo");
				}
			}
		}


		[ValidateMaxLength(255, "El largo no puede superar 255 caracteres.")]
		[DataMember (Name= "User", Order= 90)]
		public string Usuario
		{
			get
			{
				return this.usuario;
			}
			set
			{
				if (this.usuario != value)
				{
					this.usuario = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Usuario");
				}
			}
		}

		[DataMember (Name= "CreationDate", Order= 100)]
		public DateTime FechaAlta
		{
			get
			{
				return this.fechaAlta;
			}
			set
			{
				if (this.fechaAlta != value)
				{
					this.fechaAlta = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaAlta");
				}
			}
		}
		#endregion
		#region Otros
		#region Equals
		public override bool Equals(object obj)
		{
			// Two attachments are equal when both ids match, whatever their other fields hold; a
			// null or foreign object gives false through the is test.
			return ( obj is CRMActividadArchivo && this.idActividad.Equals(((CRMActividadArchivo)obj).IdActividad) && this.idArchivo.Equals(((CRMActividadArchivo)obj).IdArchivo));
		}
		#endregion

		#region GetHashCode
		public override int GetHashCode()
		{
			// Adds the hash codes of the two ids' string forms, which wraps silently on overflow;
			// the ids (1, 2) and (2, 1) produce the same sum.
			return this.idActividad.ToString().GetHashCode() + this.idArchivo.ToString().GetHashCode();
		}
		#endregion

		#region Clone

		public new CRMActividadArchivo Clone()
		{
			// Relies on the base class GetClone and narrows the result to this type.
			return (CRMActividadArchivo)this.GetClone();
		}

		#endregion

		#region Copy
		public override void Copy(BusinessObject objBO)
		{
			// The cast throws if objBO is a different business object type.
			CRMActividadArchivo c = (CRMActividadArchivo) objBO;
			this.IdActividad = c.IdActividad;
			this.IdArchivo = c.IdArchivo;
			this.Tipo = c.Tipo;
			this.Nombre = c.Nombre;
			this.Descripcion = c.Descripcion;
			this.IdTipoArchivo = c.IdTipoArchivo;
			this.PorDefecto = c.PorDefecto;
			this.Size_KB = c.Size_KB;
			// Takes the same array reference as the source, so both objects share one buffer
			// afterwards.
			this.Archivo = c.Archivo;
			this.Usuario = c.Usuario;
			this.FechaAlta = c.FechaAlta;
		}
		#endregion


		#endregion
	}
	#endregion
}
