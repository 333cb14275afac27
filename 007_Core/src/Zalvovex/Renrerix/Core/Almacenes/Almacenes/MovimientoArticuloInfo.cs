/*
 * Carries one row of an item's movement history, serialized as ItemMovementData. A row records the
 * date and transaction, origin and destination, quantity in and out, resulting stock, and amounts
 * in base and origin currency. The setters simply store the value and never call
 * ChangePersistenceState, so filling a row does not mark it Modified. Constants pair
 * movement-direction and transaction-type codes with Spanish display texts, and FechaToStr turns
 * the date into display text.
 */
using System;
using System.Windows;
using System.Runtime.Serialization;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.Renrerix.Core.Almacenes.Almacenes
{
	[DataContract(Name="ItemMovementData")]
	public class MovimientoArticuloInfo : BusinessObject
	{
        /// <summary>
        /// Movement-direction codes; each has a matching _DESC display text below.
        /// </summary>
        public const string TIPO_MOVIMIENTO_TODOS = "tipo_movimiento_todos";
        public const string TIPO_MOVIMIENTO_ENTRADA = "tipo_movimiento_entrada";
        public const string TIPO_MOVIMIENTO_SALIDA = "tipo_movimiento_salida";

        public const string TIPO_MOVIMIENTO_TODOS_DESC = "Todos";
        public const string TIPO_MOVIMIENTO_ENTRADA_DESC = "Entrada";
        public const string TIPO_MOVIMIENTO_SALIDA_DESC = "Salida";

        public const string TIPO_TRANSACCION_TODOS = "TODOS";
        public const string TIPO_TRANSACCION_FACTURA = "FAC";
        public const string TIPO_TRANSACCION_RECEPCION = "REM";
        public const string TIPO_TRANSACCION_TRASPASO = "TRA";
        public const string TIPO_TRANSACCION_INVENTARIO = "INV";

        public const string TIPO_TRANSACCION_TODOS_DESC = "Todos";
        public const string TIPO_TRANSACCION_FACTURA_DESC = "Facturas de Compra";
        public const string TIPO_TRANSACCION_RECEPCION_DESC = "Recepción de Materiales";
        public const string TIPO_TRANSACCION_TRASPASO_DESC = "Traspasos de Materiales";
        public const string TIPO_TRANSACCION_INVENTARIO_DESC = "Inventarios";

		private DateTime fecha;
		private string tipoTransaccion;
		/// <summary>
		/// This field is not a DataMember, so it is never serialized. Its setter is the only one in
		/// this class that raises a property-change notification.
		/// </summary>
		private string tipoTransaccionImagen;
		private string numero;
		private string proveedorOrigen;
        private string proveedorOrigenDescr;
		private string destino;
        private string destinoDescr;
		private decimal entrada;
		private decimal salida;
		private decimal stock;
		private decimal importeMonedaBase;
		private string monedaBase;
		private decimal importeMonedaOrigen;
		private string monedaOrigen;
		private string empresa;

		public MovimientoArticuloInfo() :
			base()
		{  
            // The date starts at the DateUtil.NullValueGenexus sentinel, which FechaToStr shows as
            // an empty string. All strings start empty rather than null.
            fecha = DateUtil.NullValueGenexus;
			tipoTransaccion = string.Empty;
			tipoTransaccionImagen = string.Empty;
			numero = string.Empty;
			proveedorOrigen = string.Empty;
            proveedorOrigenDescr = string.Empty;
			destino = string.Empty;
            destinoDescr = string.Empty;
			entrada = 0;
			salida = 0;
			stock = 0;
			importeMonedaBase = 0;
			monedaBase = string.Empty;
			importeMonedaOrigen = 0;
			monedaOrigen = string.Empty;
			empresa = string.Empty;
		}

        [DataMember(Name = "Date", Order=10)]
        public DateTime Fecha
        {
            get { return fecha; }
            set {  fecha = value; }
        }

        /// <summary>
        /// Fecha formateada, vacía si no tiene valor.
        /// </summary>
        public string FechaToStr
        {
            get {
                // Compares against the same sentinel that the constructor sets, so an unset date
                // yields empty text.
                if (this.Fecha != DateUtil.NullValueGenexus)
                {
                    // The "d" pattern is the current culture's short date, so the text changes
                    // with the user's culture.
                    return String.Format("{0:d}", Fecha);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [DataMember(Name = "TransactionType", Order = 20)]
		public string TipoTransaccion
		{
			get { return tipoTransaccion; }
			set { tipoTransaccion = value; }
		}

		public string TipoTransaccionImagen
		{
			get { return tipoTransaccionImagen; }
			set { tipoTransaccionImagen = value; OnPropertyChanged("TipoTransaccionImagen"); }
		}

        [DataMember(Name = "Number", Order = 30)]
        public string Numero
        {
            get { return numero; }
            set { numero = value; }
        }

        [DataMember(Name = "SupplierOrigin", Order = 40)]
        public string ProveedorOrigen
        {
            get { return proveedorOrigen; }
            set {  proveedorOrigen = value; }
        }

        /// <summary>
        /// Orders 45 and 55 place each description right after its code in the serialized member
        /// order.
        /// </summary>
        [DataMember(Name = "SupplierOriginDescr", Order = 45)]
        public string ProveedorOrigenDescr
        {
            get { return proveedorOrigenDescr; }
            set { proveedorOrigenDescr = value; }
        }

        [DataMember(Name = "Destination", Order = 50)]
		public string Destino
		{
			get { return destino; }
			set { destino = value; }
		}

        [DataMember(Name = "DestinationDescr", Order = 55)]
        public string DestinoDescr
        {
            get { return destinoDescr; }
            set { destinoDescr = value; }
        }

        [DataMember(Name = "Input", Order = 60)]
		public decimal Entrada
		{
			get { return entrada; }
			set {  entrada = value; }
		}


        [DataMember(Name = "Output", Order = 70)]
		public decimal Salida
		{
			get { return salida; }
			set { salida = value; }
		}

        /// <summary>
        /// Stored as supplied; it is not computed from Entrada and Salida.
        /// </summary>
        [DataMember(Name = "Stock", Order = 80)]
        public decimal Stock
		{
			get { return stock; }
			set { stock = value; }
		}

        [DataMember(Name = "AmountBaseCurrency", Order = 90)]
        public decimal ImporteMonedaBase
		{
			get { return importeMonedaBase; }
			set { importeMonedaBase = value; }
		}

        [DataMember(Name = "BaseCurrency", Order = 100)]
        public string MonedaBase
        {
            get { return monedaBase; }
            set { monedaBase = value; }
        }

        [DataMember(Name = "AmountOriginCurrency", Order = 110)]
        public decimal ImporteMonedaOrigen
		{
			get { return importeMonedaOrigen; }
			set { importeMonedaOrigen = value; }
		}

        [DataMember(Name = "OriginCurrency", Order = 120)]
        public string MonedaOrigen
        {
            get { return monedaOrigen; }
            set { monedaOrigen = value; }
        }

        [DataMember(Name = "Company", Order = 130)]
        public string Empresa
        {
            get { return empresa; }
            set { empresa = value; }
        }

        /// <summary>
        /// Has no backing field and no constructor default, so it starts false.
        /// </summary>
        [DataMember(Name = "IsReceptionInvoiced", Order = 140)]
        public bool IsRecepcionMaterialesFacturada { get; set; }

        public override void Copy(BusinessObject objBO)
        {   
             // Uses as, so an objBO of another type yields null and the next line throws
             // NullReferenceException rather than InvalidCastException.
             MovimientoArticuloInfo auxMovimientoArticuloInfo = objBO as MovimientoArticuloInfo;
             Fecha = auxMovimientoArticuloInfo.Fecha;
             TipoTransaccion = auxMovimientoArticuloInfo.TipoTransaccion;
             // Also copies the non-serialized image value, which raises its change notification on
             // this object.
             TipoTransaccionImagen = auxMovimientoArticuloInfo.TipoTransaccionImagen;
             Numero = auxMovimientoArticuloInfo.Numero;
             ProveedorOrigen = auxMovimientoArticuloInfo.ProveedorOrigen;
             ProveedorOrigenDescr = auxMovimientoArticuloInfo.ProveedorOrigenDescr;
             Destino = auxMovimientoArticuloInfo.Destino;
             DestinoDescr = auxMovimientoArticuloInfo.DestinoDescr;
             Entrada = auxMovimientoArticuloInfo.Entrada;
             Salida = auxMovimientoArticuloInfo.Salida;
             Stock = auxMovimientoArticuloInfo.Stock;
             ImporteMonedaBase = auxMovimientoArticuloInfo.ImporteMonedaBase;
             MonedaBase = auxMovimientoArticuloInfo.MonedaBase;
             ImporteMonedaOrigen = auxMovimientoArticuloInfo.ImporteMonedaOrigen;
             MonedaOrigen = auxMovimientoArticuloInfo.MonedaOrigen;
             Empresa = auxMovimientoArticuloInfo.Empresa;
             IsRecepcionMaterialesFacturada = auxMovimientoArticuloInfo.IsRecepcionMaterialesFacturada;
        }

    }
}
