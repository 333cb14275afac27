/*
 * Loads VAT types for the reception screens and signals when they're ready. cargarDatosGlobales
 * starts the read, and readTiposIvaCallback, run on the UI thread, stores the container in
 * TiposIva and raises OnEndCargaDatosGlobales. A service error goes to InformException and the
 * event is not raised. RecepcionHeader raises a change notification so the view can bind to it.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using System;
using System.Windows.Controls;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public class RecepcionViewModel : ViewModelBase
    {

        /// <summary>
        /// Raised with this view model as sender and null args, only after TiposIva has been set,
        /// so handlers can read it.
        /// </summary>
        public event EventHandler<EventArgs> OnEndCargaDatosGlobales;

        public BusinessContainer<TipoIva> TiposIva { get; set; }

        private string recepcionHeader;
        public string RecepcionHeader
        {
            get { return recepcionHeader; }
            set { recepcionHeader = value; OnPropertyChanged("RecepcionHeader"); }
        }


      
        public RecepcionViewModel()
        {

        }

        public void cargarDatosGlobales()
        {
            // Unlike the edit view model, this read doesn't set IsBusy.
            BrickControlService.Begin("ReadTiposIva", readTiposIvaCallback, null,
               string.Empty,
               0);

        }

        private void readTiposIvaCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;

                        if (OnEndCargaDatosGlobales != null)
                        {
                            this.OnEndCargaDatosGlobales(this, null);
                        }

                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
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
