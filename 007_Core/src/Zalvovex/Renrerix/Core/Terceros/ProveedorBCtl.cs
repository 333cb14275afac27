/*
 * Extends the base supplier with a code, an active flag and an editable-generic flag, and builds a
 * display label from the company name or the person's name plus that code. It also writes the
 * supplier's Codigo onto each child contact and address, and works out the next free key for a new
 * child from the existing ones. PrrCodM and Activo report a change only when the new value
 * differs, and Copy copies the base fields before these three.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures;

namespace Zalvovex.Renrerix.Core.Terceros
{
	[DataContract(Name = "Supplier", Namespace = "Core")]
	public class ProveedorBCtl : Proveedor
	{
		/// <summary>
		/// Unlike PrrCodM and Activo, the GenericoEditable setter makes no ChangePersistenceState
		/// call.
		/// </summary>
		public bool _GenericoEditable;
		[DataMember]
		public bool GenericoEditable
		{
			get { return this._GenericoEditable; }
			set { this._GenericoEditable = value; }
		}

		private string prrCodM;
		[
			ValidateMaxLength(50, "El largo no puede superar 50 caracteres."),
			DataMember(Name = "code", Order = 20)
		]
		public string PrrCodM
		{
			get { return prrCodM; }
			set
			{
				// Assigning the value the property already holds reports nothing, so only a real
				// change marks the property by name.
				if (prrCodM != value)
				{
					prrCodM = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "PrrCodM");
				}
			}
		}

		private string proveedorToString = string.Empty;
		[DataMember(Name = "readonly_fullNameAndCode", Order = 73)]
		public string ProveedorToString
		{
			get
			{
				// The label is rebuilt on every read and overwrites the stored field. TrimEnd with
				// an empty array removes trailing white space only. For example, company "ACME  "
				// with code "P01" gives "ACME [P01]".
				string prrCodM = this.prrCodM;

				// A company made only of white space counts as empty, so the personal name is used
				// instead.
				if (!this.empresa.Trim().Equals(""))
				{
					this.proveedorToString = this.empresa.TrimEnd(new char[0]) + " [" + prrCodM + "]";
				}
				else
				{
					// Surnames come before the first name, and a blank surname is skipped. For
					// example, "Pérez", "Gil" and "Ana" with code "7" give "Pérez Gil Ana [7]",
					// while only "Gil" and "Ana" give "Gil Ana [7]".
					string nombre = this.nombre.TrimEnd(new char[0]);
					string apellido1 = this.apellido1.TrimEnd(new char[0]);
					string apellido2 = this.apellido2.TrimEnd(new char[0]);
					if (!apellido1.Trim().Equals(string.Empty))
					{
						if (!apellido2.Trim().Equals(string.Empty))
							this.proveedorToString = apellido1 + " " + apellido2 + " " + nombre + " [" + prrCodM + "]";
						else
							this.proveedorToString = apellido1 + " " + nombre + " [" + prrCodM + "]";
					}
					else
						if (!apellido2.Trim().Equals(string.Empty))
						this.proveedorToString = apellido2 + " " + nombre + " [" + prrCodM + "]";
					else
						this.proveedorToString = nombre + " [" + prrCodM + "]";
				}
				return this.proveedorToString;
			}
			// A value set here lasts only until the next read, which rebuilds the label.
			set { this.proveedorToString = value; }
		}

		/// <summary>
		/// New suppliers start out active.
		/// </summary>
		private bool activo = true;
		[DataMember(Name = "active", Order = 240)]
		public bool Activo
		{
			get { return activo; }
			set
			{
				if (activo != value)
				{
					activo = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Activo");
				}
			}
		}

		public ProveedorBCtl() : base() { }
		/// <summary>
		/// Constructor para el reader
		/// </summary>
		public ProveedorBCtl(Int32 codigo, DateTime fecha, string dni, string nombre, string apellido1, string apellido2, string empresa, string direccion, long codPostal, string telefono, string fax, string email, string telex, int nroContactos, string apoderadoNom, string apoderadoApe1, string apoderadoApe2, string apoderadoDir, long apoderadoCodPostal, string apoderadoCargo, string apoderadoNotario, DateTime apoderadoFechaPoder, string apoderadoNroEscritura, string ivaDefecto, Decimal ptjeRetencionDefecto, string fpDefecto, Int32 codTablaContadores, string codActividad, string descrActividad, DateTime fechaAlta, string monedaLegal, string nombrecomercial, string generico, string codigoExterno, string cuentaProveedor, string cuentaGastos, string cuentaExistencias, string cuentaBancaria, string codigoBanco)
			: base(codigo, fecha, dni, nombre, apellido1, apellido2, empresa, direccion, codPostal, telefono, fax, email, telex, nroContactos, apoderadoNom, apoderadoApe1, apoderadoApe2, apoderadoDir, apoderadoCodPostal, apoderadoCargo, apoderadoNotario, apoderadoFechaPoder, apoderadoNroEscritura, ivaDefecto, ptjeRetencionDefecto, fpDefecto, codTablaContadores, codActividad, descrActividad, fechaAlta, monedaLegal, nombrecomercial, generico, codigoExterno, cuentaProveedor, cuentaGastos, cuentaExistencias, cuentaBancaria, codigoBanco)
		{

		}

		/// <summary>
		/// Each child's CodProveedor setter gets the parent's Codigo, so a child whose code differs
		/// gets IsKeyChanged and is marked modified. A null collection is skipped.
		/// </summary>
		protected override void ActualizarColeccionesHijas()
		{
			if (this.ProveedorContactos != null)
			{
				foreach (ProveedorContacto bo in this.ProveedorContactos)
				{
					bo.CodProveedor = this.Codigo;
				}
			}
			if (this.ProveedorDirecciones != null)
			{
				foreach (ProveedorDireccion bo in this.ProveedorDirecciones)
				{
					bo.CodProveedor = this.Codigo;
				}
			}
		}

		public override bool Equals(object obj)
		{
			// Type and base equality must both match, and the hash comes from the base, so objects
			// that are equal also hash the same.
			return obj is ProveedorBCtl && base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public ProveedorBCtl Clone()
		{
			return (ProveedorBCtl)this.GetClone();
		}

		/// <summary>
		/// The cast throws if objBO is not a ProveedorBCtl. PrrCodM and Activo go through their
		/// setters, so differing values mark this object modified.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			base.Copy(objBO);
			ProveedorBCtl aux = (ProveedorBCtl)objBO;
			this.PrrCodM = aux.PrrCodM;
			this.Activo = aux.Activo;
			this.GenericoEditable = aux.GenericoEditable;
		}

		/// <summary>
		/// Raises change notices for the composed name and the address-related names so that bound
		/// views refresh. It changes no value.
		/// </summary>
		public void notifyChanges()
		{
			this.OnPropertyChanged("NombreCompuesto");
			//Direccion
			this.OnPropertyChanged("Pais");
			this.OnPropertyChanged("CodigoPais");
			this.OnPropertyChanged("Pais_CodigoPais");
			this.OnPropertyChanged("Provincia");
			this.OnPropertyChanged("CodigoProvincia");
			this.OnPropertyChanged("Provincia_CodigoProvincia");
			this.OnPropertyChanged("Poblacion");
			this.OnPropertyChanged("CodigoPostal");
			this.OnPropertyChanged("Poblacion_CodigoPostal");
		}

		/// <summary>
		/// Returns one more than the largest numeric CodDireccion, or "1" when there are none. For
		/// example, codes "1" and "3" give "4". A non-numeric code makes int.Parse throw a
		/// FormatException.
		/// </summary>
		public string getNextDelegacCod()
		{
			int res = 1;

			if (this.ProveedorDirecciones != null)
			{
				foreach (ProveedorDireccion loc in this.ProveedorDirecciones)
				{
					if (int.Parse(loc.CodDireccion) >= res)
						res = int.Parse(loc.CodDireccion) + 1;
				}
			}
			return res.ToString();
		}

		public int getNextContactCod()
		{
			int res = 1;

			if (this.ProveedorContactos != null)
			{
				foreach (ProveedorContacto cont in this.ProveedorContactos)
				{
					if (cont.Linea >= res)
						res = cont.Linea + 1;
				}
			}
			return res;
		}
	}
}
