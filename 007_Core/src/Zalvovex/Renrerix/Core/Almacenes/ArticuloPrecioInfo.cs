/*
 * Carries one price entry for an item: item id, date, price, currency code and discount,
 * serialized under English data-contract names. Its setters store values directly, with no change
 * check and no persistence-state reporting, so edits never mark the object Modified. Copy moves
 * all five values across by plain assignment.
 */
using System;
using System.Runtime.Serialization;

using Zalvovex.Renrerix.Utils;

using EvilAttributes;

namespace Zalvovex.Renrerix.Core.Almacenes
{
	/// <summary>
	/// Precios de Artículos - Módulo de Almacenes	
	/// </summary>
    [DataContract(Name = "ItemPriceData")]
    public class ArticuloPrecioInfo : BusinessObject
    {
		#region Attributes
		private long idArticulo;
        private DateTime fecha;
        private decimal precio;
        private string moneda;
        private decimal descuento;
		#endregion

		#region Constructors
		public ArticuloPrecioInfo() : base ()
		{
			idArticulo = 0;
            // The date starts at the DateUtil null-date sentinel, which PedidoDeCompra also treats
            // as "no date" when it formats a date.
            fecha = DateUtil.NullValueGenexus;
            precio = 0;
            moneda = string.Empty;
            descuento = 0;
		}
		#endregion

		#region Properties
        [DataMember(Name = "ItemId", Order = 10)]
        public long IdArticulo
        {
            get { return idArticulo; }
            set { idArticulo = value; }
        }

        [DataMember(Name = "Date", Order = 20)]
        public DateTime Fecha
        {
            get { return fecha; }
            set { fecha = value; }
        }

        [DataMember(Name = "Price", Order = 30)]
        public decimal Precio
        {
            get { return precio; }
            set { precio = value; }
        }

        [DataMember(Name = "Currency", Order = 40)]
        public string Moneda
        {
            get { return moneda; }
            set { moneda = value; }
        }

        [DataMember(Name = "Discount", Order = 50)]
        public decimal Descuento
        {
            get { return descuento; }
            set { descuento = value; }
        }
        #endregion

		#region Interface
		public override void Copy(BusinessObject objBO)
		{
			// Throws InvalidCastException when objBO is not an ArticuloPrecioInfo.
			ArticuloPrecioInfo info = (ArticuloPrecioInfo)objBO;
			IdArticulo = info.IdArticulo;
            Fecha = info.Fecha;
            Precio = info.Precio;
            Moneda = info.Moneda;
            Descuento = info.Descuento;
		}
		#endregion
	}
}
