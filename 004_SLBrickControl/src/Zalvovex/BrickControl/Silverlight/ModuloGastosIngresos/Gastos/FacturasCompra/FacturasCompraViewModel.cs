/*
 * Loads two global lookup lists for the purchase invoice screen, document types and VAT types,
 * through two asynchronous service calls that cargarDatosGlobales starts together. Each callback
 * runs on the UI thread, stores its result and decrements the shared semaforo counter; whichever
 * brings it to zero raises OnEndCargaDatosGlobales. A failed call is sent to InformException
 * without decrementing, so the event is then not raised. Subscribers should attach to the event
 * before cargarDatosGlobales is called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Utility;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public class FacturasCompraViewModel : ViewModelBase
    {
        /// <summary>
        /// Indica el titulo de la ventana.
        /// </summary>
        private string facturasHeader;

        /// <summary>
        /// Contador para saber cuando se ha cargado todos los datos globales
        /// </summary>
        private int semaforo;

        /// <summary>
        /// Notifica que los datos globales han cargado
        /// </summary>
        public event EventHandler<EventArgs> OnEndCargaDatosGlobales;

        /// <summary>
        /// Titulo de la ventana
        /// </summary>
        public string FacturasHeader
        {
            get { return facturasHeader; }
            set
            {
                facturasHeader = value;
                OnPropertyChanged("FacturasHeader");
            }
        }

        /// <summary>
        /// Built by readTiposDocumentosCallback as pairs of each type's Id and Descripcion; every
        /// load replaces it with a new collection and raises no property change.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposDocumentos { get; set; }

        /// <summary>
        /// Assigned with an "as" cast from the service result, so it ends up null if the result has
        /// another type.
        /// </summary>
        public BusinessContainer<TipoIva> TiposIva { get; set; }
        public FacturasCompraViewModel()
        {
            semaforo = 0;
        }

        public void cargarDatosGlobales()
        {
            // One count per pending call, set before either Begin so an early callback cannot
            // reach zero too soon; calling this again while loads are pending resets the count to
            // 2.
            semaforo = 2;
            BrickControlService.Begin("ReadTiposDocumentosCartera", readTiposDocumentosCallback, null, string.Empty, 0);
            BrickControlService.Begin("ReadTiposIva", readTiposIvaCallback, null, string.Empty, 0);
        } 
        private void readTiposDocumentosCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is System.Exception))
                    {
                        // If the cast yields null, the foreach below throws and the catch reports
                        // it, leaving the counter unchanged.
                        BusinessContainer<TiposDocumentosCartera> tiposDocCont = clientEventArgs.ReturnValue as BusinessContainer<TiposDocumentosCartera>;

                        this.TiposDocumentos = new ObservableCollection<KeyValuePair<object, object>>();
                        foreach (TiposDocumentosCartera tipoDoc in tiposDocCont)
                        {
                            this.TiposDocumentos.Add(new KeyValuePair<object, object>(tipoDoc.Id, tipoDoc.Descripcion));
                        }

                        // The lock keeps the decrement and the zero check together as one step.
                        lock (this)
                        {
                            semaforo--;
                            // Example: the counter starts at 2, the first callback to finish
                            // leaves 1 and the second leaves 0 and raises the event with null
                            // arguments.
                            if (semaforo == 0 && OnEndCargaDatosGlobales != null)
                                OnEndCargaDatosGlobales(this, null);
                        }
                    }
                    else
                    {
                        // Rethrown so the catch below reports it through InformException; semaforo
                        // then never reaches zero for this load.
                        throw clientEventArgs.ReturnValue as System.Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
        }

        private void readTiposIvaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke((Action)delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is System.Exception))
                    {
                        //Guarda los tipos de Iva leidos
                        TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;

                        lock (this)
                        {
                            semaforo--;
                            // Same countdown as the document types callback, so the event fires
                            // after both lists arrive regardless of their order.
                            if (semaforo == 0 && OnEndCargaDatosGlobales != null)
                                OnEndCargaDatosGlobales(this, null);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.Exception;
                    }
                }
                catch (Exception ex)
                {
                    this.InformException = ex;
                }
            });
         }
    }
}
