/*
 * Holds one supplier address, keyed by CodProveedor and a string CodDireccion, with a description,
 * a street address and a numeric postal code. Postal code text, city, province and country are
 * extra display values. Their setters raise PropertyChanged on every assignment but record no
 * modification, and neither the constructors nor Copy fill them.
 */
using System;
using System.Runtime.Serialization;
using EvilAttributes;
using NGenerics.DataStructures;

namespace Zalvovex.Renrerix.Core.Terceros
{
	[DataContract(Name = "SupplierLocations", Namespace = "Core")]
	public class ProveedorDireccion : BusinessObject
	{
		private int codProveedor;
		private string codDireccion;
		private string descripcion;
		private string direccion;
		private long codPostal;
		/// <summary>
		/// These display fields start empty, except cPostal, which starts null.
		/// </summary>
		private string codAPostal = string.Empty;
		private string cPostal;
		private string poblacion = string.Empty;
		private string provincia = string.Empty;
		private string pais = string.Empty;
		public ProveedorDireccion()
		{
			this.codProveedor = 0;
			this.codDireccion = string.Empty;
			this.descripcion = string.Empty;
			this.direccion = string.Empty;
			this.codPostal = 0;
		}

		/// <summary>
		/// Writes the fields directly, so building an address reports no modification and leaves
		/// the display fields at their defaults.
		/// </summary>
		public ProveedorDireccion(Int32 codProveedor, string codDireccion, string descripcion, string direccion, long codPostal)
		{
			this.codProveedor = codProveedor;
			this.codDireccion = codDireccion;
			this.descripcion = descripcion;
			this.direccion = direccion;
			this.codPostal = codPostal;
		}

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
		/// Second part of the key. ProveedorBCtl.getNextDelegacCod parses it as an integer, so a
		/// non-numeric code makes that method throw.
		/// </summary>
		[
		ValidateRequired("Campo obligatorio."),
		ValidateMaxLength(10, "El largo no puede superar 10 caracteres."),
		ValidateNotBlankString("El Código no puede quedar en blanco."),
		DataMember(Name = "locationId", Order = 20)
		]
		public string CodDireccion
		{
			get { return codDireccion; }
			set
			{
				if (codDireccion != value)
				{

					codDireccion = value;
					this.IsKeyChanged = true;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodDireccion");
				}
			}
		}

		[
		ValidateMaxLength(40, "El largo no puede superar 40 caracteres."),
		DataMember(Name = "description", Order = 30)
		]
		public string Descripcion
		{
			get { return descripcion; }
			set
			{
				if (descripcion != value)
				{

					descripcion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Descripcion");
				}
			}
		}

		[
		ValidateMaxLength(255, "El largo no puede superar 255 caracteres."),
		DataMember(Name = "address", Order = 40)
		]
		public string Direccion
		{
			get { return direccion; }
			set
			{
				if (direccion != value)
				{

					direccion = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "Direccion");
				}
			}
		}

		[
		ValidateMaxLength(10, "El largo no puede superar 10 dígitos."),
		DataMember(Name = "postalCodeId", Order = 50)
		]
		public long CodPostal
		{
			get { return codPostal; }
			set
			{
				if (codPostal != value)
				{

					codPostal = value;
					this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodPostal");
				}
			}
		}

		/// <summary>
		/// Has no DataMember and no notification or change tracking; the comparison only guards the
		/// assignment.
		/// </summary>
		public string CodAPostal
		{
			get { return codAPostal; }
			set { if (codAPostal != value) codAPostal = value; }
		}

		/// <summary>
		/// Every assignment raises PropertyChanged, even for an equal value, but editing it does
		/// not mark the address modified.
		/// </summary>
		[DataMember(Name = "postalCode", Order = 51)]
		public string CPostal
		{
			get { return cPostal; }
			set
			{
				this.cPostal = value;
				this.OnPropertyChanged("CPostal");
			}
		}

		[DataMember(Name = "city", Order = 52)]
		public string Poblacion
		{
			get { return poblacion; }
			set
			{
				this.poblacion = value;
				this.OnPropertyChanged("Poblacion");
			}
		}

		[DataMember(Name = "stateDescription", Order = 54)]
		public string Provincia
		{
			get { return provincia; }
			set
			{
				this.provincia = value;
				this.OnPropertyChanged("Provincia");
			}
		}

		[DataMember(Name = "countryDescription", Order = 57)]
		public string Pais
		{
			get { return pais; }
			set
			{
				this.pais = value;
				this.OnPropertyChanged("Pais");
			}
		}

		public override bool Equals(object obj)
		{
			// CodDireccion is compared with ordinal, case-sensitive string equality, so "a1" and
			// "A1" are different addresses.
			return obj is ProveedorDireccion && this.codProveedor.Equals(((ProveedorDireccion)obj).CodProveedor) && this.codDireccion.Equals(((ProveedorDireccion)obj).CodDireccion);
		}


		public override int GetHashCode()
		{
			// Adds the hash of the supplier code's text to the hash of CodDireccion, so equal keys
			// always hash the same.
			return this.codProveedor.ToString().GetHashCode() + this.codDireccion.GetHashCode();
		}


		public ProveedorDireccion Clone()
		{
			return (ProveedorDireccion)this.GetClone();
		}

		public override void Copy(BusinessObject objBO)
		{
			// Only the five tracked properties are copied. Postal code text, city, province and
			// country keep their current values.
			ProveedorDireccion aux = (ProveedorDireccion)objBO;
			this.CodProveedor = aux.CodProveedor;
			this.CodDireccion = aux.CodDireccion;
			this.Descripcion = aux.Descripcion;
			this.Direccion = aux.Direccion;
			this.CodPostal = aux.CodPostal;
		}

		public override bool IsValid()
		{
			this.CleanExternalErrors();
			return base.IsValid();
		}
	}
}
