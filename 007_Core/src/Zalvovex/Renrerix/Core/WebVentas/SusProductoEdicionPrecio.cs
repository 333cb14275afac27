/*
 * Holds one price for a product edition, keyed by product code, edition code, billing period,
 * currency and start date, with an end date and two decimal amounts. Every key setter raises
 * IsKeyChanged as well as reporting the change to the BusinessObject base, while the end date and
 * the amounts only report the change. Equals and GetHashCode use the same five key fields, and
 * Copy moves all eight values through the setters. The public constants pair the one-character
 * period codes with their descriptions.
 */
using System;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.WebVentas
{
	[DataContract]
	public class SusProductoEdicionPrecio: BusinessObject
	{
		/// <summary>
		/// "M" and "A" fit the one-character limit on PrecioPeriodo, and the _DESC constants hold
		/// the matching labels.
		/// </summary>
		public const string PERIODO_MENSUAL = "M";
		public const string PERIODO_MENSUAL_DESC = "Mensual";
		public const string PERIODO_ANUAL = "A";
		public const string PERIODO_ANUAL_DESC = "Anual";
		private string productoCodigo;
		private string edicionCodigo;
		private string precioPeriodo;
		private string precioMoneda;
		private DateTime precioFechaDesde;
		private DateTime precioFechaHasta;
		private decimal precio;
		private decimal precio2;
	
		// Constructors	
		public SusProductoEdicionPrecio()
		{
			productoCodigo = string.Empty;
			edicionCodigo = string.Empty;
			precioPeriodo = string.Empty;
			precioMoneda = string.Empty;
			// Both dates begin at DateUtil.MinValue and the strings at empty. Since the start date
			// is in the key, two prices built this way with the same codes compare equal.
			precioFechaDesde = DateUtil.MinValue;
			precioFechaHasta = DateUtil.MinValue;
			precio = default(decimal);
			precio2 = default(decimal);
		}

		/// <summary>
		/// Assigns straight to the fields, so no modification or key change is recorded.
		/// </summary>
		public SusProductoEdicionPrecio(string productoCodigo, string edicionCodigo, string precioPeriodo, string precioMoneda, DateTime precioFechaDesde, DateTime precioFechaHasta, decimal precio, decimal precio2)
		{
			this.productoCodigo = productoCodigo;
			this.edicionCodigo = edicionCodigo;
			this.precioPeriodo = precioPeriodo;
			this.precioMoneda = precioMoneda;
			this.precioFechaDesde = precioFechaDesde;
			this.precioFechaHasta = precioFechaHasta;
			this.precio = precio;
			this.precio2 = precio2;
		}
		
		// Properties
		
		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string ProductoCodigo {
			get { return productoCodigo; }
			set {
				if (productoCodigo != value) {
					productoCodigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "ProductoCodigo");
				}
			}
		}

		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(5, "El largo no puede superar 5 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string EdicionCodigo {
			get { return edicionCodigo; }
			set {
				if (edicionCodigo != value) {
					edicionCodigo = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "EdicionCodigo");
				}
			}
		}

		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(1, "El largo no puede superar 1 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string PrecioPeriodo {
			get { return precioPeriodo; }
			set {
				if (precioPeriodo != value) {
					precioPeriodo = value;
					// The period is part of the key, so changing it from "M" to "A" raises
					// IsKeyChanged as well as marking the field modified.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioPeriodo");
				}
			}
		}

		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[EvilAttributes.ValidateMaxLength(3, "El largo no puede superar 3 caracteres.")]
		[EvilAttributes.ValidateNotBlankString("El Código no puede quedar en blanco.")]
		[DataMember]
		public string PrecioMoneda {
			get { return precioMoneda; }
			set {
				if (precioMoneda != value) {
					precioMoneda = value;
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioMoneda");
				}
			}
		}

		[EvilAttributes.ValidateRequired("Campo obligatorio.")]
		[DataMember]
		public DateTime PrecioFechaDesde {
			get { return precioFechaDesde; }
			set {
				if (precioFechaDesde != value) {
					precioFechaDesde = value;
					// DateTime != compares ticks only, so a value that differs just in Kind is not
					// treated as a change.
					IsKeyChanged = true;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioFechaDesde");
				}
			}
		}

		[DataMember]
		public DateTime PrecioFechaHasta {
			get { return precioFechaHasta; }
			set {
				if (precioFechaHasta != value) {
					// The end date is not part of the key: it does not raise IsKeyChanged and
					// Equals ignores it.
					precioFechaHasta = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "PrecioFechaHasta");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public decimal Precio {
			get { return precio; }
			set {
				// Decimal != compares numeric value, so assigning 1.00m over 1.0m is not a change
				// and the earlier scale is kept.
				if (precio != value) {
					precio = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Precio");
				}
			}
		}

		[EvilAttributes.ValidateMaxLength(18, "El largo no puede superar 18 dígitos.")]
		[DataMember]
		public decimal Precio2 {
			get { return precio2; }
			set {
				if (precio2 != value) {
					precio2 = value;
					ChangePersistenceState(PersistenceStateEnum.Modified, "Precio2");
				}
			}
		}

		// Extensions
		public override bool Equals(object obj) 
		{
			//Will not equal if obj not the same type or key fields are not equal.
			return obj is SusProductoEdicionPrecio && (productoCodigo.Equals(((SusProductoEdicionPrecio)obj).ProductoCodigo) && edicionCodigo.Equals(((SusProductoEdicionPrecio)obj).EdicionCodigo) && precioPeriodo.Equals(((SusProductoEdicionPrecio)obj).PrecioPeriodo) && precioMoneda.Equals(((SusProductoEdicionPrecio)obj).PrecioMoneda) && precioFechaDesde.Equals(((SusProductoEdicionPrecio)obj).PrecioFechaDesde));
		}		

		public override int GetHashCode() 
		{
			// Adds the hashes of the five key fields, wrapping on overflow. The start date is
			// hashed through its ToString text, so dates that are equal under Equals give equal
			// text and equal hashes.
			return productoCodigo.GetHashCode() + edicionCodigo.GetHashCode() + precioPeriodo.GetHashCode() + precioMoneda.GetHashCode() + precioFechaDesde.ToString().GetHashCode();
		}

		public override void Copy(BusinessObject objBO) 
		{
			SusProductoEdicionPrecio aux = (SusProductoEdicionPrecio)objBO;
			// The key fields are copied first, then the end date and the amounts, each through its
			// setter so only differing values get marked.
			ProductoCodigo = aux.ProductoCodigo;
			EdicionCodigo = aux.EdicionCodigo;
			PrecioPeriodo = aux.PrecioPeriodo;
			PrecioMoneda = aux.PrecioMoneda;
			PrecioFechaDesde = aux.PrecioFechaDesde;
			PrecioFechaHasta = aux.PrecioFechaHasta;
			Precio = aux.Precio;
			Precio2 = aux.Precio2;
		}
	}
}
