/*
 * Drives the edit form for one sales invoice by chaining asynchronous calls on
 * BrickControlService: read, save, generate payment due dates and delete. Each call is started
 * with Begin and finished in a callback that moves back to the UI thread through
 * UiThread.BeginInvoke, then reports through one of the On… events. Server exceptions and missing
 * event subscribers end in InformException, while business messages go to MsgException. Saving can
 * run due-date generation, then an existence check for new invoices, then write or update, and
 * finally the confirm callback. Deleting first asks whether payment due dates exist. The private
 * facturaDeVenta field carries the invoice across these steps, FacturaDeVentaInicial keeps the
 * last one read or saved, and IsBusy marks a request in flight.
 */
using System;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using Utility;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core.Terceros;
using Orathor = Zalvovex.Renrerix;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Ingresos.FacturasVenta
{
    public class FacturasVentaEditViewModel : ViewModelBase
    {
        /// <summary>
        /// Invoice in flight between a request and its callback. It is set by the save,
        /// generate-on-confirm and delete entry points and read back by their callbacks.
        /// </summary>
        private Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta;
        private string facturasHeader;

        public event EventHandler<EventArgs> OnReadFacturaDeVenta;
        public event EventHandler<EventArgs> OnSaveFacturaDeVenta;
        public event EventHandler<EventArgs> OnDeleteFacturaDeVenta;
        public event EventHandler<EventArgs> OnGenerarVencimientosDePago;
        public event EventHandler<EventArgs> OnExisteVencimientosDePago;

        /// <summary>
        /// Starts as true and becomes false after a successful write or update. It chooses between
        /// the existence check followed by WriteFacturaDeVenta and a direct UpdateFacturaDeVenta.
        /// </summary>
        public bool IsNuevaFactura { get; set; }
        public EmpresaBCtl EmpresaSeleccionada { get; set; }
        public ClienteTercerosBCtl ClienteSeleccionado { get; set; }
        public string SerieSeleccionada { get; set; }
        public string FormaDePagoSeleccionada { get; set; }
        public string MonedaSeleccionada { get; set; }
        public decimal ImporteSeleccionado { get; set; }
        public DateTime FechaSeleccionada { get; set; }

        /// <summary>
        /// Invoice as last returned by ReadFacturaDeVenta or as last saved. The delete step sends
        /// this object, not the one given to eliminarFacturaDeVenta, to DeleteFacturaDeVenta.
        /// </summary>
        public Orathor.Core.Facturacion.FacturaDeVenta FacturaDeVentaInicial { get; set; }


        public FacturasVentaEditViewModel()
        {
            facturaDeVenta = null;
            IsNuevaFactura = true;

            FacturaDeVentaInicial = null;
            EmpresaSeleccionada = null;
            ClienteSeleccionado = null;
        }
        public string FacturasHeader 
        {
            get { return facturasHeader; }
            set { facturasHeader = value; OnPropertyChanged("FacturasHeader"); }
        }
        /// <summary>
        /// Starts a server read keyed by the header's company, series and number. A null header
        /// does nothing and leaves IsBusy unchanged. The full invoice arrives in
        /// readFacturaDeVentaCallback.
        /// </summary>
        public void editFacturaVentaSeleccionada(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVentaCabezal)
        {
            if (facturaDeVentaCabezal != null)
            {
                BrickControlService.Begin("ReadFacturaDeVenta", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(readFacturaDeVentaCallback), null,
                                          new object[] { facturaDeVentaCabezal.Empresa, facturaDeVentaCabezal.Serie, facturaDeVentaCabezal.NroFactura });
                IsBusy = true;
            }
        }

        /// <summary>
        /// Clears IsBusy first, so the form is released on every outcome. A successful result
        /// becomes FacturaDeVentaInicial and is passed as sender of OnReadFacturaDeVenta. With no
        /// subscriber, or with a server exception, the error lands in InformException instead.
        /// </summary>
        private void readFacturaDeVentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The "as" cast yields null when the result is not a FacturaDeVenta, and
                        // that null is still stored and raised.
                        FacturaDeVentaInicial = clientEventArgs.ReturnValue as Orathor.Core.Facturacion.FacturaDeVenta;
                        if (OnReadFacturaDeVenta != null)
                        {
                            OnReadFacturaDeVenta(FacturaDeVentaInicial, null);
                        }
                        else
                        {
                            throw new Exception(Translator.Translate("Error en la carga de datos de la factura."));
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch(Exception ex)
                {
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Public save entry. When the caller reports the due dates as already generated, it goes
        /// straight to the private save. Otherwise it regenerates them on the server first, and the
        /// save continues from generarVencimientosFacturaVentaCallback2.
        /// </summary>
        public void guardarFacturaDeVenta(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta, bool isVencimientosGenerados)
        {
            try
            {
                if (isVencimientosGenerados)
                {
                    guardarFacturaDeVenta(facturaDeVenta);
                }
                else
                {
                    generarVencimientosDePagoAlConfirmar(facturaDeVenta);
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Backing field for ModificarFacturaContabilizada; it starts as true.
        /// </summary>
        private bool modificarFacturaContabilizada = true;

        /// <summary>
        /// New invoices first go through ExistsFacturaDeVenta, so a duplicate company, series and
        /// number is caught before writing. Existing ones go to UpdateFacturaDeVenta. Both paths
        /// end in confirmFacturaDeVentaCallback.
        /// </summary>
        private void guardarFacturaDeVenta(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            try
            {
                if (IsNuevaFactura)
                {
                    BrickControlService.Begin("ExistsFacturaDeVenta", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(existsFacturaDeVentaCallback),
                                          null, new object[] { facturaDeVenta.Empresa, facturaDeVenta.Serie, facturaDeVenta.NroFactura });
                }
                else
                {
                    BrickControlService.Begin("UpdateFacturaDeVenta", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(confirmFacturaDeVentaCallback), 
                                              null, new object[] { facturaDeVenta });
                }

                // The field is only assigned when no request was pending. On the confirm path,
                // generarVencimientosDePagoAlConfirmar has already set IsBusy and stored the same
                // invoice, so this step leaves both as they are.
                if (!IsBusy)
                {
                    IsBusy = true;
                    this.facturaDeVenta = facturaDeVenta;
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Expects a boolean from the server. False starts WriteFacturaDeVenta with the stored
        /// invoice; true stops with a duplicate message in MsgException. A null result is turned
        /// into an error, as is a server exception, and both clear IsBusy.
        /// </summary>
        private void existsFacturaDeVentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (clientEventArgs.ReturnValue != null)
                        {
                            if (!(bool)clientEventArgs.ReturnValue)
                            {
                                BrickControlService.Begin("WriteFacturaDeVenta", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                                          confirmFacturaDeVentaCallback), null, new object[] { facturaDeVenta });
                            }
                            else
                            {
                                IsBusy = false;
                                MsgException = Translator.Translate("Ya existe una factura con igual empresa, proveedor, número y fecha.");
                            }
                        }
                        else
                        {
                            throw new Exception(Translator.Translate("Error al guardar la factura. Operación: ExistsFacturaDeVenta"));
                        }
                    }
                    else 
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                    
                }
                catch(Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Shared completion for write and update. A long result is the number assigned by the
        /// server: for example, 1045 is written to the header and to each line and due date, so
        /// they keep pointing to their header. Any other result keeps the existing number.
        /// Afterwards the invoice counts as saved, becomes FacturaDeVentaInicial and is raised
        /// through OnSaveFacturaDeVenta.
        /// </summary>
        private void confirmFacturaDeVentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (clientEventArgs.ReturnValue is long)
                        {
                            facturaDeVenta.NroFactura = Convert.ToInt64(clientEventArgs.ReturnValue);

                            foreach (FacturaDeVentaLinea linea in facturaDeVenta.Lineas)
                            {
                                linea.NroFactura = facturaDeVenta.NroFactura;
                            }

                            foreach (FacturaDeVentaVencimiento vencimiento in facturaDeVenta.Vencimientos)
                            {
                                vencimiento.NroFactura = facturaDeVenta.NroFactura;
                            }
                        }

                        // From here on, saves from this form go to UpdateFacturaDeVenta.
                        IsNuevaFactura = false;
                        facturaDeVenta.verificarExisteVencimientoPago();
                        FacturaDeVentaInicial = facturaDeVenta;
                        if (OnSaveFacturaDeVenta != null)
                        {
                            OnSaveFacturaDeVenta(facturaDeVenta, null);
                        }
                        else
                        {
                            throw new Exception(Translator.Translate("Error al guardar la factura. Operación: WriteFacturaDeVenta"));
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            } ));
        }

        /// <summary>
        /// Asks the server for due dates only when the invoice has a payment method and a positive
        /// total in its original currency. Otherwise, for example with a total of 0, the list is
        /// replaced by an empty container and OnGenerarVencimientosDePago is raised at once, so the
        /// form shows no due dates.
        /// </summary>
        public void generarVencimientosDePago(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            if (facturaDeVenta != null && !String.IsNullOrEmpty(facturaDeVenta.FormaPago) && facturaDeVenta.ImpTotalMOrigen > 0)
            {
                BrickControlService.Begin("GenerarVencimientosFacturaVenta", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                          generarVencimientosFacturaVentaCallback), null, new object[] { facturaDeVenta });
                IsBusy = true;
            }
            else
            {
                IsBusy = false;
                facturaDeVenta.Vencimientos = new BusinessContainer<Orathor.Core.Facturacion.FacturaDeVentaVencimiento>();
                if (OnGenerarVencimientosDePago != null)
                {
                    OnGenerarVencimientosDePago(facturaDeVenta, null);
                }
            }
        }

        /// <summary>
        /// Completes the stand-alone generation. An empty error text for "Vencimientos" means the
        /// returned invoice is passed to OnGenerarVencimientosDePago. Any other text is translated
        /// into MsgException and no event is raised. Nothing is saved here.
        /// </summary>
        private void generarVencimientosFacturaVentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Orathor.Core.Facturacion.FacturaDeVenta facturaDeVentaVencimientos = clientEventArgs.ReturnValue as Orathor.Core.Facturacion.FacturaDeVenta;
                        if (facturaDeVentaVencimientos.GetError("Vencimientos") == string.Empty)
                        {
                            if (OnGenerarVencimientosDePago != null)
                            {
                                OnGenerarVencimientosDePago(facturaDeVentaVencimientos, null);
                            }
                            else
                            {
                                throw new Exception(Translator.Translate("Error en la generación de vencimientos de pago."));
                            }
                        }
                        else
                        {
                            MsgException = Translator.Translate(facturaDeVentaVencimientos.GetError("Vencimientos"));
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Stores the invoice in the shared field because generarVencimientosFacturaVentaCallback2
        /// copies the new due dates onto it and then saves it.
        /// </summary>
        private void generarVencimientosDePagoAlConfirmar(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            BrickControlService.Begin("GenerarVencimientosFacturaVenta", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                      generarVencimientosFacturaVentaCallback2), null, new object[] { facturaDeVenta });
            IsBusy = true;
            this.facturaDeVenta = facturaDeVenta;
        }

        /// <summary>
        /// Unlike the stand-alone callback, it keeps IsBusy set on success because the save
        /// continues. The form is shown the new due dates first; then they are copied onto the
        /// stored invoice and the private save runs. A due-date error or an exception clears IsBusy
        /// and stops before saving.
        /// </summary>
        private void generarVencimientosFacturaVentaCallback2(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        Orathor.Core.Facturacion.FacturaDeVenta facturaDeVentaVencimientos = clientEventArgs.ReturnValue as Orathor.Core.Facturacion.FacturaDeVenta;

                        if (facturaDeVentaVencimientos.GetError("Vencimientos") == string.Empty)
                        {
                            if (OnGenerarVencimientosDePago != null)
                            {
                                OnGenerarVencimientosDePago(facturaDeVentaVencimientos, null);
                                // Copies only the due dates; the rest of the stored invoice stays
                                // as the form sent it.
                                facturaDeVenta.Vencimientos = facturaDeVentaVencimientos.Vencimientos;

                                guardarFacturaDeVenta(facturaDeVenta);
                            }
                            else
                            {
                                throw new Exception(Translator.Translate("Error en la generación de vencimientos de pago."));
                            }
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = Translator.Translate(facturaDeVentaVencimientos.GetError("Vencimientos"));
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Deleting begins with ExistsFacturaDeVentaVencimientoPago. The invoice is kept in the
        /// shared field so the final delete event can report it.
        /// </summary>
        public void eliminarFacturaDeVenta(Orathor.Core.Facturacion.FacturaDeVenta facturaDeVenta)
        {
            try
            {
                BrickControlService.Begin("ExistsFacturaDeVentaVencimientoPago", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                          existenVencimientoPagoCallBack), null, new object[]{facturaDeVenta});
                this.facturaDeVenta = facturaDeVenta;
                IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// When payment due dates exist, the delete stops and OnExisteVencimientosDePago is raised
        /// with true. Otherwise DeleteFacturaDeVenta is sent with FacturaDeVentaInicial. The result
        /// must be a boolean; a null fails the cast and ends in InformException.
        /// </summary>
        private void existenVencimientoPagoCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
              try
              {
                if (!(clientEventArgs.ReturnValue is Exception))
                {
                    bool existenVencimientosPagoFVentaBorrar = (bool)clientEventArgs.ReturnValue;

                    if (existenVencimientosPagoFVentaBorrar)
                    {
                        IsBusy = false;
                        if (OnExisteVencimientosDePago != null)
                        {
                            OnExisteVencimientosDePago(existenVencimientosPagoFVentaBorrar, null);
                        }
                        else
                        {
                            throw new Exception(Translator.Translate("Error al eliminar la factura. Operación: DeleteFacturaDeVenta"));
                        }
                    }
                    else
                    {
                        BrickControlService.Begin("DeleteFacturaDeVenta", new EventHandler<ServiceClient<IBrickControlServices>.ClientEventArgs>(
                                                  deleteFacturaDeVentaCallback), null, new object[]{FacturaDeVentaInicial});
                    }
                }
                else
                {
                    IsBusy = false;
                    throw clientEventArgs.ReturnValue as Exception;
                }
              }
              catch (Exception ex)
              {
                  IsBusy = false;
                  InformException = ex;
              }
            }));
        }

        /// <summary>
        /// Releases the form first. On success it raises OnDeleteFacturaDeVenta with the invoice
        /// given to eliminarFacturaDeVenta.
        /// </summary>
        private void deleteFacturaDeVentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (OnDeleteFacturaDeVenta != null)
                        {
                            OnDeleteFacturaDeVenta(facturaDeVenta, null);
                        }
                        else
                        {
                            throw new Exception(Translator.Translate("Error al eliminar la factura. Operación: DeleteFacturaDeVenta"));
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Bindable flag that raises a change notification by name; its starting value comes from
        /// the backing field.
        /// </summary>
        public bool ModificarFacturaContabilizada
        {
            get { return modificarFacturaContabilizada; }
            set { modificarFacturaContabilizada = value; OnPropertyChanged("ModificarFacturaContabilizada"); }
        }
    }
}
