/*
 * Loads the VAT types the purchase-order screens need once, asynchronously. cargarDatosGlobales
 * starts the service read, and readTiposIvaCallback stores the result in TiposIva on the UI thread
 * and then raises OnEndCargaDatosGlobales. Errors go to InformException, and IsBusy is never
 * touched.
 */
using System;
using System.Windows;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Auxiliares;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Presentation;
using Utility;
using Zalvovex.BrickControl.ViewModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public class PedidoDeCompraViewModel : ViewModelBase
    {
        private string pedidosHeader;

        public string PedidosHeader
        {
            get { return pedidosHeader; }
            set { pedidosHeader = value; this.OnPropertyChanged("PedidosHeader"); }
        }

        public BusinessContainer<TipoIva> TiposIva { get; set; }

        /// <summary>
        /// Raised with this view model as sender once TiposIva is set, so listeners can read it.
        /// </summary>
        public event EventHandler<EventArgs> OnEndCargaDatosGlobales;

        public PedidoDeCompraViewModel()
        {
        }

        public void cargarDatosGlobales()
        {
            // The empty string and 0 are passed to the read as its two arguments.
            BrickControlService.Begin("ReadTiposIva", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readTiposIvaCallback), null,
               string.Empty, 0);
        }

        private void readTiposIvaCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The as-cast leaves TiposIva null if the reply is not a BusinessContainer
                        // of TipoIva, and the event below is raised anyway.
                        this.TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;
                        if (this.OnEndCargaDatosGlobales != null)
                        {
                            this.OnEndCargaDatosGlobales(this, null);
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }));
        }
    }
}
