/*
 * Loads the two lookup lists that the sales invoice screen needs: document types and VAT types. It
 * requests both from the BrickControl service at once, and each reply is handled on the UI thread.
 * A shared counter tracks the replies still pending, and OnEndCargaDatosGlobales is raised once
 * both lists have arrived. When the service returns an exception, it is reported through
 * InformException and the counter is left unchanged.
 */
using System;
using System.Collections.Generic;
using Zalvovex.BrickControl.ViewModel;
using System.Collections.ObjectModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util;
using ClientEventArgs = Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public class FacturasVentaViewModel : ViewModelBase
    {
        /// <summary>
        /// Number of global-data requests still pending. cargarDatosGlobales sets it to 2, each
        /// successful callback decrements it, and reaching 0 raises OnEndCargaDatosGlobales.
        /// </summary>
        private int semaforo;
        private String facturasHeader;
        public event EventHandler<EventArgs> OnEndCargaDatosGlobales;

        /// <summary>
        /// Stays null until readTiposDocumentosCallback succeeds. After that it holds one pair per
        /// document type, keyed by Id with Descripcion as the value.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposDocumentos { get; set; }
        public BusinessContainer<TipoIva> TiposIva { get; set; }
        public FacturasVentaViewModel()
        {
            this.semaforo = 0;
            this.TiposDocumentos = null;
        }
        public String FacturasHeader
        {
            get { return this.facturasHeader; }
            set
            {
                this.facturasHeader = value;
                OnPropertyChanged("FacturasHeader");
            }
        }
        /// <summary>
        /// The view calls init before this. Calling it again resets the counter and starts both
        /// requests over.
        /// </summary>
        public void cargarDatosGlobales()
        {
            // Must match the number of requests started below. For example, the document types
            // reply brings it to 1 and the VAT reply brings it to 0, which raises the event.
            this.semaforo = 2;

            BrickControlService.Begin("ReadTiposDocumentosCartera", new EventHandler<ClientEventArgs>(this.readTiposDocumentosCallback), null, string.Empty, 0);
            BrickControlService.Begin("ReadTiposIva", new EventHandler<ClientEventArgs>(this.readTiposIvaCallback), null, string.Empty, 0);
        }

        private void readTiposDocumentosCallback(object sender, ClientEventArgs clientEventArgs)
        {
            // Runs the handling on the UI thread, so the collection that the edit form binds to is
            // replaced there.
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // The service passes failures back as the return value. Rethrowing sends them
                    // to the catch, which reports them. The counter is not decremented, so a
                    // failed load never raises OnEndCargaDatosGlobales.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessContainer<TiposDocumentosCartera> tiposDocumentosCarteraBContainer = clientEventArgs.ReturnValue as BusinessContainer<TiposDocumentosCartera>;
                        // A new collection is built on every reply instead of clearing the old
                        // one. The edit forms receive whichever instance is current when they are
                        // created.
                        this.TiposDocumentos = new ObservableCollection<KeyValuePair<object, object>>();

                        foreach (TiposDocumentosCartera tipoDocCartera in tiposDocumentosCarteraBContainer)
                        {
                            this.TiposDocumentos.Add(new KeyValuePair<object, object>(tipoDocCartera.Id, tipoDocCartera.Descripcion));
                        }

                        // The counter is shared with readTiposIvaCallback. Whichever reply arrives
                        // second raises the event, so the two requests may finish in either order.
                        lock (this)
                        {
                            this.semaforo--;
                            if (this.semaforo == 0 && this.OnEndCargaDatosGlobales != null)
                                this.OnEndCargaDatosGlobales(this, null);
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }

            });
        }
        private void readTiposIvaCallback(object sender, ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Stored as returned. The as cast gives null if the reply is of another
                        // type.
                        this.TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;

                        lock (this)
                        {
                            this.semaforo--;
                            if (this.semaforo == 0 && this.OnEndCargaDatosGlobales != null)
                                this.OnEndCargaDatosGlobales(this, null);
                        }
                    }
                    else
                        throw (clientEventArgs.ReturnValue as Exception);
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }
    }
}
