/*
 * Links a contact to an activity and carries that contact's name, phones, mail, department, job
 * and language. The object is identified by the activity id and contact id. Setters change the
 * persistence state only when a value really changes, and the two id setters also raise
 * IsKeyChanged. Equals compares the two ids. GetHashCode hashes a SHA1 computed by the base class
 * over the ids joined as text. Copy transfers only the two ids.
 */
#region using
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Core;
using System.Security.Cryptography;
using EvilAttributes;
using Zalvovex.Renrerix.Utils;
#endregion

namespace Zalvovex.Renrerix.Core.CRM
{
	#region Clase CRMActividadContacto
	[DataContract(Name= "CRMActivityContact")]
	public class CRMActividadContacto : BusinessObject
	{
		#region Constructores
		/// <summary>
		/// Leaves nombreContacto null while every other string starts empty.
		/// </summary>
		public CRMActividadContacto()
		{
			this.idActividad = 0L;
			this.idContacto = 0L;
			this.telefono = string.Empty;
			this.telMovil = string.Empty;
			this.mail = string.Empty;
			this.departamento = string.Empty;
			this.cargo = string.Empty;
			this.idioma = string.Empty;
		}

		/// <summary>
		/// Sets only the two ids; all contact text fields, including those the default constructor
		/// would empty, stay null.
		/// </summary>
		public CRMActividadContacto(long idActividad, long idContacto)
		{
			this.idActividad = idActividad;
			this.idContacto = idContacto;

		}
		#endregion
		#region Atributos Privados
		private long idActividad;
		private long idContacto;
		private string nombreContacto;
		private string telefono;
		private string telMovil;
		private string mail;
		private string departamento;
		private string cargo;
		private string idioma;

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
				if (this.idActividad != value)
				{
					this.idActividad = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdActividad");
				}
			}
		}

		[ValidateRequired("Campo obligatorio."), ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember (Name= "ContactId", Order= 20)]
		public long IdContacto
		{
			get
			{
				return this.idContacto;
			}
			set
			{
				if (this.idContacto != value)
				{
					this.idContacto = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdContacto");
				}
			}
		}

		/// <summary>
		/// Reads and writes the nombreContacto field under the serialized name ContactName.
		/// </summary>
		[DataMember (Name= "ContactName", Order= 50)]
		public string NombreCompuesto
		{
			get
			{
				return this.nombreContacto;
			}
			set
			{
				if (this.nombreContacto != value)
				{
					this.nombreContacto = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "NombreCompuesto");
				}
			}
		}

		[DataMember (Name= "Telephone", Order= 30)]
		public string Telefono
		{
			get
			{
				return this.telefono;
			}
			set
			{
				if (this.telefono != value)
				{
					this.telefono = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
				}
			}
		}

		[DataMember (Name= "Mobile", Order= 40)]
		public string TelMovil
		{
			get
			{
				return this.telMovil;
			}
			set
			{
				if (this.telMovil != value)
				{
					this.telMovil = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "TelMovil");
				}
			}
		}

		[DataMember (Name= "Email", Order= 50)]
		public string Mail
		{
			get
			{
				return this.mail;
			}
			set
			{
				if (this.mail != value)
				{
					this.mail = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Mail");
				}
			}
		}


		[DataMember (Name= "Department", Order= 60)]
		public string Departamento
		{
			get
			{
				return this.departamento;
			}
			set
			{
				if (this.departamento != value)
				{
					this.departamento = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Departamento");
				}
			}
		}

		[DataMember (Name= "Job", Order= 70)]
		public string Cargo
		{
			get
			{
				return this.cargo;
			}
			set
			{
				if (this.cargo != value)
				{
					this.cargo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Cargo");
				}
			}
		}

		[DataMember (Name= "Language", Order= 80)]
		public string Idioma
		{
			get
			{
				return this.idioma;
			}
			set
			{
				if (this.idioma != value)
				{
					this.idioma = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Idioma");
				}
			}
		}

		#endregion

		#region Otros
		#region Equals
		public override bool Equals(object obj)
		{
			// Equality depends only on the activity and contact ids, so two links with different
			// contact details but the same ids compare equal.
			return ( obj is CRMActividadContacto && this.idActividad.Equals(((CRMActividadContacto)obj).IdActividad) && this.idContacto.Equals(((CRMActividadContacto)obj).IdContacto));
		}
		#endregion

		#region GetHashCode
		public override int GetHashCode()
		{
			// Joins the ids as text with no separator before hashing, so (1, 23) and (12, 3) both
			// hash the string "123" and give the same code.
			return this.getSHA1(this.idActividad.ToString() + this.idContacto.ToString()).GetHashCode();
		}
		#endregion

		#region Clone

		public new CRMActividadContacto Clone()
		{
			return (CRMActividadContacto)this.GetClone();
		}

		#endregion

		#region Copy
		public override void Copy(BusinessObject objBO)
		{
			// Only the key ids are copied; the target keeps its own name, phones, mail,
			// department, job and language.
			CRMActividadContacto c = (CRMActividadContacto) objBO;
			this.IdActividad = c.IdActividad;
			this.IdContacto = c.IdContacto;
		}
		#endregion


		#endregion
	}
	#endregion
}
