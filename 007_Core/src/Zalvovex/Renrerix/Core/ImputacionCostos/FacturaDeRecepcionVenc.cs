/*
 * Holds one due-date line of a goods-reception invoice as a change-tracked business object,
 * exposed under the "ReceptionInvoiceDue" data contract. Six fields form its identity: company,
 * invoice type, supplier, invoice number, invoice date and line number. Equals, GetHashCode and
 * the setters that raise IsKeyChanged all use that same set. Each setter writes only when the
 * value really changes and then reports the property name to ChangePersistenceState. Copy goes
 * through those setters, so copying another line into this one records exactly the fields that
 * differ.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;

using EvilAttributes;
using Zalvovex.Renrerix.Core.ImputacionCostos;

namespace Zalvovex.Renrerix.Core.ImputacionCostos
{
    [DataContractAttribute(Name = "ReceptionInvoiceDue", Namespace = "Core")]
	public class FacturaDeRecepcionVenc : BusinessObject
    {
		/// <summary>
		/// The fields codEmpresa through nroLinea are the key; fechaVencimiento, the two amounts,
		/// idTipoDocumento and fechaPago are plain data about the line.
		/// </summary>
		private string codEmpresa;
		private string tipoFactura;
		private int codProveedor;
		private string nroFactura;
		private DateTime fechaFactura;
		private int nroLinea;
		private DateTime fechaVencimiento;
		private decimal importeMonedaBase;
		private decimal importeMonedaOrigen;
		private long idTipoDocumento;
		private DateTime fechaPago;

		/// <summary>
		/// Key strings start empty rather than null because Equals and GetHashCode call methods on
		/// them. Dates start at DateUtil.NullValueGenexus, which FechaVencimientoToString treats as
		/// "no date".
		/// </summary>
		public FacturaDeRecepcionVenc()
		{
			this.codEmpresa = string.Empty;
			this.tipoFactura = string.Empty;
			this.codProveedor = 0;
			this.nroFactura = string.Empty;
			this.fechaFactura = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
			this.nroLinea = 0;
			this.fechaVencimiento = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
			this.importeMonedaBase = 0;
			this.importeMonedaOrigen = 0;
			this.idTipoDocumento = 0;
			this.fechaPago = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
		}

		/// <summary>
		/// Fills the fields directly, bypassing the setters, so a freshly built line records no
		/// Modified state and no IsKeyChanged.
		/// </summary>
		public FacturaDeRecepcionVenc(string codEmpresa, string tipoFactura, int codProveedor, string nroFactura, DateTime fechaFactura, int nroLinea, DateTime fechaVencimiento, decimal importeMonedaBase, decimal importeMonedaOrigen, long idTipoDocumento, DateTime fechaPago)
		{
			this.codEmpresa = codEmpresa;
			this.tipoFactura = tipoFactura;
			this.codProveedor = codProveedor;
			this.nroFactura = nroFactura;
			this.fechaFactura = fechaFactura;
			this.nroLinea = nroLinea;
			this.fechaVencimiento = fechaVencimiento;
			this.importeMonedaBase = importeMonedaBase;
			this.importeMonedaOrigen = importeMonedaOrigen;
			this.idTipoDocumento = idTipoDocumento;
			this.fechaPago = fechaPago;
		}

		/// <summary>
		/// Código de la empresa.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMemberAttribute(Name = "CompanyId", Order = 10)]
		public string CodEmpresa
		{
			get { return codEmpresa; }
			set
			{
				// Comparing first means that assigning the current value again leaves both the
				// persistence state and IsKeyChanged untouched.
				if (codEmpresa != value)
				{
					codEmpresa = value;
					// IsKeyChanged is raised only by the six key setters. FechaVencimiento, the
					// amounts, IdTipoDocumento and FechaPago report Modified without touching it.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodEmpresa");
				}
			}
		}

		/// <summary>
		/// Tipo de Factura de Recepción de mercancías.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMemberAttribute(Name = "InvoiceType", Order = 20)]
		public string TipoFactura
		{
			get { return tipoFactura; }
			set
			{
				if (tipoFactura != value)
				{
					tipoFactura = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "TipoFactura");
				}
			}
		}

		/// <summary>
		/// Código de proveedor.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
		[DataMemberAttribute(Name = "SupplierId", Order = 30)]
		public int CodProveedor
		{
			get { return codProveedor; }
			set
			{
				if (codProveedor != value)
				{
					codProveedor = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "CodProveedor");
				}
			}
		}

		/// <summary>
		/// Nro de factura de recepcion.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(50, "El largo no puede superar 50 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMemberAttribute(Name = "InvoiceNumber", Order = 40)]
		public string NroFactura
		{
			get { return nroFactura; }
			set
			{
				if (nroFactura != value)
				{
					nroFactura = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
				}
			}
		}

		/// <summary>
		/// Fecha de la factura.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[DataMemberAttribute(Name = "InvoiceDate", Order = 50)]
		public DateTime FechaFactura
		{
			get { return fechaFactura; }
			set
			{
				if (fechaFactura != value)
				{
					fechaFactura = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "FechaFactura");
				}
			}
		}

		/// <summary>
		/// Número de linea de la factura.
		/// </summary>
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
		[DataMemberAttribute(Name = "LineId", Order = 60)]
		public int NroLinea
		{
			get { return nroLinea; }
			set
			{
				if (nroLinea != value)
				{
					nroLinea = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "NroLinea");
				}
			}
		}

		/// <summary>
		/// Fecha de vencimiento.
		/// </summary>
		[DataMemberAttribute(Name = "DueDate", Order = 70)]
		public DateTime FechaVencimiento
		{
			get { return fechaVencimiento; }
			set
			{
				if (fechaVencimiento != value)
				{
					fechaVencimiento = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimiento");
				}
			}
		}

		/// <summary>
		/// This is a display helper with no DataMember. It returns an empty string while the due
		/// date holds the NullValueGenexus marker, and otherwise the date in the current culture's
		/// short format, so a line without a due date shows blank instead of the marker date.
		/// </summary>
		public string FechaVencimientoToString
		{
			get
			{
				if (fechaVencimiento == Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus)
					return string.Empty;
				else
					return fechaVencimiento.ToShortDateString();
			}
		}

		/// <summary>
		/// Importe convertido a moneda base.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute(Name = "LegalCurrencyAmount", Order = 10)]
		public decimal ImporteMonedaBase
		{
			get { return importeMonedaBase; }
			set
			{
				if (importeMonedaBase != value)
				{
					importeMonedaBase = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaBase");
				}
			}
		}

		/// <summary>
		/// Importe expresado en la moneda original.
		/// </summary>
		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMemberAttribute(Name = "OriginCurrencyAmount", Order = 10)]
		public decimal ImporteMonedaOrigen
		{
			get { return importeMonedaOrigen; }
			set
			{
				if (importeMonedaOrigen != value)
				{
					importeMonedaOrigen = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ImporteMonedaOrigen");
				}
			}
		}

		/// <summary>
		/// Identificador de tipos de documentos.
		/// </summary>
		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMemberAttribute(Name = "DocumentTypeId", Order = 10)]
		public long IdTipoDocumento
		{
			get { return idTipoDocumento; }
			set
			{
				if (idTipoDocumento != value)
				{
					idTipoDocumento = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoDocumento");
				}
			}
		}

		/// <summary>
		/// Fecha de pago.
		/// </summary>
		[DataMemberAttribute(Name = "PaymentDate", Order = 10)]
		public DateTime FechaPago
		{
			get { return fechaPago; }
			set
			{
				if (fechaPago != value)
				{
					fechaPago = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "FechaPago");
				}
			}
		}

		/// <summary>
		/// Two lines with the same six key values compare equal even if their due dates or amounts
		/// differ. Null or an object of another type gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is FacturaDeRecepcionVenc)
			{
				// The string comparisons are ordinal and case-sensitive, so "A1" and "a1" are
				// different companies.
				return codEmpresa.Equals(((FacturaDeRecepcionVenc)obj).CodEmpresa)
					&& tipoFactura.Equals(((FacturaDeRecepcionVenc)obj).TipoFactura)
					&& codProveedor.Equals(((FacturaDeRecepcionVenc)obj).CodProveedor)
					&& nroFactura.Equals(((FacturaDeRecepcionVenc)obj).NroFactura)
					&& fechaFactura.Equals(((FacturaDeRecepcionVenc)obj).FechaFactura)
					&& nroLinea.Equals(((FacturaDeRecepcionVenc)obj).NroLinea);
			}
			return false;
		}

		/// <summary>
		/// Adds the hashes of the six key fields, turning the non-string ones into their ToString
		/// text first, so lines that Equals calls equal get equal hashes. The sum may exceed the
		/// int range and wraps around in an unchecked context.
		/// </summary>
		public override int GetHashCode()
		{
			return
				codEmpresa.GetHashCode()
				+ tipoFactura.GetHashCode()
				+ codProveedor.ToString().GetHashCode()
				+ nroFactura.GetHashCode()
				+ fechaFactura.ToString().GetHashCode()
				+ nroLinea.ToString().GetHashCode();
		}

		/// <summary>
		/// Casts whatever the base GetClone returns to this type.
		/// </summary>
		public FacturaDeRecepcionVenc Clone()
		{
			return (FacturaDeRecepcionVenc)GetClone();
		}

		/// <summary>
		/// objBO must be a FacturaDeRecepcionVenc, otherwise the cast throws InvalidCastException.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			FacturaDeRecepcionVenc objCopyMe = (FacturaDeRecepcionVenc)objBO;
			// Assigning through the properties rather than the fields means only differing values
			// are marked Modified. A change in any of the first six values also sets IsKeyChanged.
			this.CodEmpresa = objCopyMe.CodEmpresa;
			this.TipoFactura = objCopyMe.TipoFactura;
			this.CodProveedor = objCopyMe.CodProveedor;
			this.NroFactura = objCopyMe.NroFactura;
			this.FechaFactura = objCopyMe.FechaFactura;
			this.NroLinea = objCopyMe.NroLinea;
			this.FechaVencimiento = objCopyMe.FechaVencimiento;
			this.ImporteMonedaBase = objCopyMe.ImporteMonedaBase;
			this.ImporteMonedaOrigen = objCopyMe.ImporteMonedaOrigen;
			this.IdTipoDocumento = objCopyMe.IdTipoDocumento;
			this.FechaPago = objCopyMe.FechaPago;
		}
	}
}
