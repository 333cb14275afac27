/*
 * Holds one contact line of a supplier, keyed by CodProveedor and Linea, with the name, position,
 * phones, email, fax and assistant details. Every setter reports a modification only when the
 * value really changes, and the two key setters also set IsKeyChanged. Equality and hashing use
 * only the two keys, so two contacts with the same supplier and line count as the same contact
 * whatever their other fields hold. Copy assigns through the setters, and IsValid clears external
 * errors before the base validation runs.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures;

namespace Zalvovex.Renrerix.Core.Terceros
{
	[DataContract(Name = "SupplierContacts", Namespace = "Core")]
	public class ProveedorContacto : BusinessObject
	{
		private int codProveedor;
		private int linea;
		private string nombre;
		private string cargo;
		private string telefono;
		private string mail;
		private string telMovil;
		private string fax;
		private string secretaria;
		private string telSecretaria;
		private string emailSecretaria;

		/// <summary>
		/// Strings start as empty instead of null, so the comparisons in the setters and the length
		/// checks begin from "".
		/// </summary>
		public ProveedorContacto()
		{
			this.codProveedor = 0;
			this.linea = 0;
			this.nombre = string.Empty;
			this.cargo = string.Empty;
			this.telefono = string.Empty;
			this.mail = string.Empty;
			this.telMovil = string.Empty;
			this.fax = string.Empty;
			this.secretaria = string.Empty;
			this.telSecretaria = string.Empty;
			this.emailSecretaria = string.Empty;
		}

		/// <summary>
		/// The first six values go straight into fields and report nothing. The rest go through
		/// setters, which report a modification whenever the value passed is not null, because
		/// those fields start null. Mail is set both ways, and the setter call finds nothing
		/// different.
		/// </summary>
		public ProveedorContacto(Int32 codProveedor, Int32 linea, string nombre, string cargo, string telefono, string mail, string telmovil, string fax, string secretaria, string telsecretaria, string emailsecretaria)
		{
			this.codProveedor = codProveedor;
			this.linea = linea;
			this.nombre = nombre;
			this.cargo = cargo;
			this.telefono = telefono;
			this.mail = mail;
			this.Mail = mail;
			this.TelMovil = telmovil;
			this.Fax = fax;
			this.Secretaria = secretaria;
			this.TelSecretaria = telsecretaria;
			this.EMailSecretaria = emailsecretaria;
		}

		/// <summary>
		/// First part of the key. ProveedorBCtl.ActualizarColeccionesHijas sets it from the
		/// parent's Codigo, and a change sets IsKeyChanged.
		/// </summary>
		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(5, "El largo no puede superar 5 dígitos."),
		DataMember(Name = "supplierId", Order = 10)
		]
		public Int32 CodProveedor
		{
			get { return codProveedor; }
			set
			{
				if (codProveedor != value)
				{

					codProveedor = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
				}
			}
		}

		/// <summary>
		/// Second part of the key. ProveedorBCtl.getNextContactCod proposes one more than the
		/// highest line already in use.
		/// </summary>
		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(2, "El largo no puede superar 2 dígitos."),
		DataMember(Name = "contactId", Order = 20)
		]
		public Int32 Linea
		{
			get { return linea; }
			set
			{
				if (linea != value)
				{

					linea = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Linea");
				}
			}
		}

		/// <summary>
		/// Must be present and not blank, up to 100 characters.
		/// </summary>
		[
		ValidateRequired("Campo obligatorio."),
		ValidateNotBlankString("El nombre no puede quedar en blanco."),
		ValidateMaxLength(100, "El largo no puede superar 100 caracteres."),
		DataMember(Name = "contactName", Order = 30)
		]
		public string Nombre
		{
			get { return nombre; }
			set
			{
				if (nombre != value)
				{

					nombre = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Nombre");
				}
			}
		}

		[
		ValidateMaxLength(20, "El largo no puede superar 20 caracteres."),
		DataMember(Name = "position", Order = 40)
		]
		public string Cargo
		{
			get { return cargo; }
			set
			{
				if (cargo != value)
				{

					cargo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Cargo");
				}
			}
		}

		[
		ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
		DataMember(Name = "telephone", Order = 50)
		]
		public string Telefono
		{
			get { return telefono; }
			set
			{
				if (telefono != value)
				{

					telefono = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Telefono");
				}
			}
		}

		[
		ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
		DataMember(Name = "email", Order = 60)
		]
		public string Mail
		{
			get { return mail; }
			set
			{
				if (mail != value)
				{

					mail = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Mail");
				}
			}
		}

		[
		ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
		DataMember(Name = "mobile", Order = 70)
		]
		public string TelMovil
		{
			get { return telMovil; }
			set
			{
				if (telMovil != value)
				{

					telMovil = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "TelMovil");
				}
			}
		}

		[
		ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
		DataMember(Name = "fax", Order = 80)
		]
		public string Fax
		{
			get { return fax; }
			set
			{
				if (fax != value)
				{

					fax = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Fax");
				}
			}
		}

		[
		ValidateMaxLength(100, "El largo no puede superar 100 caracteres."),
		DataMember(Name = "assistantName", Order = 90)
		]
		public string Secretaria
		{
			get { return secretaria; }
			set
			{
				if (secretaria != value)
				{

					secretaria = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Secretaria");
				}
			}
		}

		[
		ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
		DataMember(Name = "assistantTelephone", Order = 100)
		]
		public string TelSecretaria
		{
			get { return telSecretaria; }
			set
			{
				if (telSecretaria != value)
				{

					telSecretaria = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "TelSecretaria");
				}
			}
		}

		[
		ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
		DataMember(Name = "assistantEmail", Order = 110)
		]
		public string EMailSecretaria
		{
			get { return emailSecretaria; }
			set
			{
				if (emailSecretaria != value)
				{

					emailSecretaria = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "MailSecretaria");
				}
			}
		}

		/// <summary>
		/// Only CodProveedor and Linea are compared. Name, phones and the other fields are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is ProveedorContacto && this.codProveedor.Equals(((ProveedorContacto)obj).CodProveedor) && this.linea.Equals(((ProveedorContacto)obj).Linea);
		}

		public override int GetHashCode()
		{
			// Adds the string hashes of the two keys, so contacts that are equal under Equals
			// always get the same hash.
			return this.codProveedor.ToString().GetHashCode() + this.linea.ToString().GetHashCode();
		}

		public ProveedorContacto Clone()
		{
			return (ProveedorContacto)this.GetClone();
		}

		/// <summary>
		/// The cast throws if objBO is a different type. Keys are copied first through the setters,
		/// so differing keys set IsKeyChanged. Unlike ProveedorBCtl.Copy, this does not call
		/// base.Copy.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			ProveedorContacto aux = (ProveedorContacto)objBO;
			this.CodProveedor = aux.CodProveedor;
			this.Linea = aux.Linea;
			this.Nombre = aux.Nombre;
			this.Cargo = aux.Cargo;
			this.Telefono = aux.Telefono;
			this.Mail = aux.Mail;
			this.TelMovil = aux.TelMovil;
			this.Fax = aux.Fax;
			this.Secretaria = aux.Secretaria;
			this.TelSecretaria = aux.TelSecretaria;
			this.EMailSecretaria = aux.EMailSecretaria;
		}

		/// <summary>
		/// Clears external errors left by earlier checks so that they don't affect this result,
		/// then defers to the base validation.
		/// </summary>
		public override bool IsValid()
		{
			this.CleanExternalErrors();
			return base.IsValid();
		}
	}
}
