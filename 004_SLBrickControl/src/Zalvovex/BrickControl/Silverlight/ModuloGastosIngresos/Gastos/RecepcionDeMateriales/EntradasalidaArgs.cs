/*
 * Event data for UcGenerarLineasEntradaSalida's OnAceptar, carrying the view model's selected
 * lines as an ordered sequence of FacturaDeCompraLinea.
 */
using System;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public class EntradasalidaArgs : EventArgs
    {
		public EntradasalidaArgs ()
		{
		}
        public System.Linq.IOrderedEnumerable<FacturaDeCompraLinea> LineasEntradaSalidaSeleccionadas
        {
            get;
            set;
        }
    }
}
