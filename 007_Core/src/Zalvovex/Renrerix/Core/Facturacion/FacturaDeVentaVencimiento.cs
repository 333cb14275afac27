/*
 * Holds one due-date installment of a sales invoice, with its amounts, dates and display text.
 * Each persisted property's setter compares the new value with the stored one and, only on a real
 * change, calls ChangePersistenceState(Modified, propertyName). The setters of Empresa, Serie,
 * NroFactura and CodLinea also set IsKeyChanged. The "ToString" and other display-only properties
 * are plain fields filled from outside, with no change tracking. Copy pulls the persisted fields
 * from another instance through the same setters, so it flags changes just as manual assignments
 * would.
 */
using System;



using System.Runtime.Serialization;

using EvilAttributes;


namespace Zalvovex.Renrerix.Core.Facturacion
{	
	/// <summary>
	/// DataContract serialization is opt-in, so only members with DataMember travel under the
	/// "SalesInvoiceDue" contract. TipoRecibo, ReciboRetencion and ImgTipoFactura are left out.
	/// </summary>
	[DataContract(Name = "SalesInvoiceDue", Namespace = "Core")]
	public class FacturaDeVentaVencimiento : BusinessObject
	{
		private string empresa;

		private string serie;

		private long nroFactura;

		private int codLinea;

		private DateTime fechaVencimiento;

		private decimal impMOrigen;

		private decimal impMConver;

		private string tipoRecibo;

		private string reciboRetencion;

		private long idTipoDocumento;

		private DateTime fechaCobro;



		/// <summary>
		/// Writes fields directly, so no persistence state change is raised. Dates start at
		/// DateUtil.NullValueGenexus, which the date-to-string properties render as empty.
		/// idTipoDocumento is not assigned and keeps the long default of 0.
		/// </summary>
		public FacturaDeVentaVencimiento()
		{
		    this.empresa = string.Empty;
			this.serie = string.Empty;
			this.nroFactura = 0;
			this.codLinea = 0;
			this.fechaVencimiento = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
			this.impMOrigen = 0;
			this.impMConver = 0;
			this.tipoRecibo = string.Empty;
			this.reciboRetencion = string.Empty;
			this.fechaCobro = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;
		}
		
		/// <summary>
		/// Sets the four key fields directly, bypassing the setters, so neither IsKeyChanged nor
		/// ChangePersistenceState fires. fechaVencimiento and fechaCobro keep default(DateTime)
		/// instead of NullValueGenexus. tipoRecibo and reciboRetencion stay null. Fields with
		/// declaration initializers, such as fechaFactura and the display strings, are still
		/// initialized.
		/// </summary>
		public FacturaDeVentaVencimiento (string empresa,string serie,long numero,int nroLinea)
		{

		this.empresa = empresa;
		this.serie = serie;
		this.nroFactura = numero;
		this.codLinea = nroLinea;
		}
		
		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(10, "El largo no puede superar 10 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember(Name = "Company", Order = 10)]
		public string Empresa
		{
			get { return empresa; }
			set
			{
				// String != compares contents, so assigning an equal string leaves both the key
				// flag and the persistence state untouched.
				if (empresa != value)
				{
					empresa = value;
					// IsKeyChanged is only ever set to true here and in the other key setters;
					// nothing in this class clears it.
					this.IsKeyChanged = true; this.ChangePersistenceState(PersistenceStateEnum.Modified, "Empresa");
				}
			}
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember(Name = "Series", Order = 20)]
		public string Serie
		{
			get { return serie; }
			set
			{
				if (serie != value)
				{
					serie = value;
					this.IsKeyChanged = true; this.ChangePersistenceState(PersistenceStateEnum.Modified, "Serie");
				}
			}
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(15, "El largo no puede superar 15 dígitos.")]
		[DataMember(Name = "InvoiceNumber", Order = 30)]
		public long NroFactura
		{
			get { return nroFactura; }
			set
			{
				if (nroFactura != value)
				{
					nroFactura = value;
					this.IsKeyChanged = true; this.ChangePersistenceState(PersistenceStateEnum.Modified, "NroFactura");
				}
			}
		}

		[ValidateRequired("Campo obligatorio.")]
		[ValidateMaxLength(5, "El largo no puede superar 5 dígitos.")]
		[DataMember(Name = "LineId", Order = 40)]
		public int CodLinea
		{
			get { return codLinea; }
			set
			{
				if (codLinea != value)
				{
					codLinea = value;
					this.IsKeyChanged = true; this.ChangePersistenceState(PersistenceStateEnum.Modified, "CodLinea");
				}
			}
		}

		[DataMember(Name = "ExpirationDate", Order = 50)]
		public DateTime FechaVencimiento
		{
			get { return fechaVencimiento ; }
			set
			{
				// Non-key properties only raise ChangePersistenceState and never touch
				// IsKeyChanged.
				if (fechaVencimiento != value)
				{
					fechaVencimiento = value;
					 this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaVencimiento");
				}
			}
		}

		[ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember(Name = "OriginCurrencyAmount", Order = 60)]
		public decimal ImpMOrigen
		{
			get { return impMOrigen; }
			set
			{
				if (impMOrigen != value)
				{
					impMOrigen = value;
					 this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImpMOrigen");
				}
			}
		}

		[ValidateMaxLength(17, "El largo no puede superar 17 dígitos.")]
		[DataMember(Name = "ConvertCurrencyAmount", Order = 70)]
		public decimal ImpMConver
		{
			get { return impMConver; }
			set
			{
				if (impMConver != value)
				{
					impMConver = value;
					 this.ChangePersistenceState(PersistenceStateEnum.Modified, "ImpMConver");
				}
			}
		}

		/// <summary>
		/// Has no DataMember, so it is not serialized, yet Copy still copies it and its setter
		/// still tracks changes.
		/// </summary>
		[ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
		public string TipoRecibo
		{
			get { return tipoRecibo; }
			set
			{
				if (tipoRecibo != value)
				{
					tipoRecibo = value;
					 this.ChangePersistenceState(PersistenceStateEnum.Modified, "TipoRecibo");
				}
			}
		}

		[ValidateMaxLength(1, "El largo no puede superar 1 caracter.")]
		public string ReciboRetencion
		{
			get { return reciboRetencion; }
			set
			{
				if (reciboRetencion != value)
				{
					reciboRetencion = value;
					 this.ChangePersistenceState(PersistenceStateEnum.Modified, "ReciboRetencion");
				}
			}
		}

		[ValidateMaxLength(10, "El largo no puede superar 10 dígitos.")]
		[DataMember(Name = "DocumentTypeId", Order = 80)]
		public long IdTipoDocumento
		{
			get { return idTipoDocumento; }
			set
			{
				if (idTipoDocumento != value)
				{
					idTipoDocumento = value;
					 this.ChangePersistenceState(PersistenceStateEnum.Modified, "IdTipoDocumento");
				}
			}
		}

		[DataMember(Name = "CollectionDate", Order = 90)]
		public DateTime FechaCobro
		{
			get { return fechaCobro ; }
			set
			{
				if (fechaCobro != value)
				{
					fechaCobro = value;
					 this.ChangePersistenceState(PersistenceStateEnum.Modified, "FechaCobro");
				}
			}
		}

		/// <summary>
		/// An auto-property with no change tracking; Copy does not copy it and it is not
		/// serialized.
		/// </summary>
		public string ImgTipoFactura { get; set; }

		[DataMember(Name = "readonly_ExpirationDate", Order = 51)]
		public string FechaVencimientoToString
		{
		    get
		    {
		        // Treats both DateUtil.MinValue and NullValueGenexus as "no date" and returns an
		        // empty string. Any other date is formatted with ToShortDateString, so the text
		        // follows the current thread culture.
		        if (fechaVencimiento.Equals(Zalvovex.Renrerix.Utils.DateUtil.MinValue) || fechaVencimiento == Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus)
		        {
		            return string.Empty; 
		        }
		        else
		        {
		            return fechaVencimiento.ToShortDateString();
		        }
		    }
		    // The empty setter lets deserialization assign this member without error; the incoming
		    // value is discarded.
		    set { }
		}

		[DataMember(Name = "readonly_CollectionDate", Order = 91)]
		public string FechaCobroToString
		{
		    get
		    {
		        // Uses <= against DateUtil.MinValue, unlike FechaVencimientoToString's equality
		        // test, so any date at or before that bound also yields an empty string.
		        if (fechaCobro <= Zalvovex.Renrerix.Utils.DateUtil.MinValue || fechaCobro == Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus)
		        {
		            return string.Empty; 
		        }
		        else
		        {
		            return fechaCobro.ToShortDateString();
		        }
		    }
		    set { }
		}

		/// <summary>
		/// This and the following display fields have plain setters. Changing them never marks the
		/// object Modified, and Copy does not transfer them.
		/// </summary>
		private DateTime fechaFactura = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;

		[DataMember(Name = "readonly_InvoiceDate", Order = 52)]
		public DateTime FechaFactura
		{
			get { return fechaFactura; }
			set { this.fechaFactura = value; }
		}

		string empresaToString = string.Empty;

		[DataMember(Name = "readonly_CompanyName", Order = 11)]
		public string EmpresaToString
		{
			get { return empresaToString; }
			set { this.empresaToString = value; }
		}

		string delegacionToString = string.Empty;

		[DataMember(Name = "readonly_LocationName", Order = 100)]
		public string DelegacionToString
		{
			get { return delegacionToString; }
			set { this.delegacionToString = value; }
		}

		string clienteToString = string.Empty;

		[DataMember(Name = "readonly_ClientName", Order = 120)]
		public string ClienteToString
		{
			get { return clienteToString; }
			set { this.clienteToString = value; }
		}

		string formaDePagoToString = string.Empty;

		[DataMember(Name = "readonly_PaymentMethodDescripcion", Order = 130)]
		public string FormaDePagoToString
		{
			get { return formaDePagoToString; }
			set { this.formaDePagoToString = value; }
		}

		string estado = string.Empty;

		[DataMember(Name = "Status", Order = 140)]
		public string Estado
		{
			get { return estado; }
			set { this.estado = value; }
		}

		string monedaOriToString = string.Empty;

		[DataMember(Name = "readonly_OriginCurrencyDescription", Order = 150)]
		public string MonedaOriToString
		{
			get { return monedaOriToString; }
			set { this.monedaOriToString = value; }
		}

		string monedaBaseToString = string.Empty;

		[DataMember(Name = "readonly_BaseCurrencyDescription", Order = 160)]
		public string MonedaBaseToString
		{
			get { return monedaBaseToString; }
			set { this.monedaBaseToString = value; }
		}

		DateTime fechaTipoCambio = Zalvovex.Renrerix.Utils.DateUtil.NullValueGenexus;

		[DataMember(Name = "readonly_ DateExchangeRate", Order = 170)]
		public DateTime FechaTipoCambio
		{
			get { return fechaTipoCambio; }
			set { this.fechaTipoCambio = value; }
		}

		/// <summary>
		/// Defaults to 0; it is not tracked and not copied.
		/// </summary>
		private decimal tipoCambio;

		[DataMember(Name = "ExchangeRateAmount", Order = 180)]
		public decimal TipoCambio
		{
			get { return tipoCambio; }
			set { this.tipoCambio = value; }
		}

		/// <summary>
		/// Throws InvalidCastException if objBO is a different type, and NullReferenceException at
		/// the first read if objBO is null. Values go through the setters, key fields first. For
		/// example, copying an object whose Serie differs sets IsKeyChanged and reports "Serie" as
		/// Modified, while fields that already match report nothing.
		/// </summary>
		public override void Copy(BusinessObject objBO)
		{
			var objFacturaDeVentaVencimiento = (FacturaDeVentaVencimiento)objBO;
			this.Empresa = objFacturaDeVentaVencimiento.Empresa;
			this.Serie = objFacturaDeVentaVencimiento.Serie;
			this.NroFactura = objFacturaDeVentaVencimiento.NroFactura;
			this.CodLinea = objFacturaDeVentaVencimiento.CodLinea;
			this.FechaVencimiento = objFacturaDeVentaVencimiento.FechaVencimiento;
			this.ImpMOrigen = objFacturaDeVentaVencimiento.ImpMOrigen;
			this.ImpMConver = objFacturaDeVentaVencimiento.ImpMConver;
			this.TipoRecibo = objFacturaDeVentaVencimiento.TipoRecibo;
			this.ReciboRetencion = objFacturaDeVentaVencimiento.ReciboRetencion;
			this.IdTipoDocumento = objFacturaDeVentaVencimiento.IdTipoDocumento;
			this.FechaCobro = objFacturaDeVentaVencimiento.FechaCobro;
				}
	}
}
