/*
 * Edits one invoice record (FacturaDeCompra) through asynchronous BrickControlService calls. It
 * loads the record, checks for duplicates, writes or updates it, deletes it, generates payment due
 * dates and fetches approval ranges and signature settings. Each public method starts a request
 * with BrickControlService.Begin, naming the operation. The paired callback hops to the UI thread
 * through UiThread.BeginInvoke and then either raises an event for the view or reports through
 * MsgException or InformException. IsNuevaFactura decides between the duplicate check plus Write
 * and a direct Update, semaforo makes loading wait for two lookup lists, and saving without
 * generated due dates first generates them and then saves.
 */
using Utility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Telerik.Windows.Controls;

using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Utils;

using WCFBrickControlServices;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    /// <summary>
    /// View model whose results reach the view through the On* events, each raised with its payload
    /// as the sender argument and null as the EventArgs, so handlers must cast the sender.
    /// </summary>
    public class FacturasCompraEditViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for EmpresaSeleccionada. For a new invoice, the setter refetches approval
        /// ranges whenever the company changes.
        /// </summary>
        private EmpresaBCtl empresaSeleccionada;
        /// <summary>
        /// Raised by readFacturaDeCompraCallback with the loaded FacturaDeCompra as sender. Having
        /// no subscriber is reported as a load error.
        /// </summary>
        public event EventHandler<EventArgs> OnReadFacturaDeCompra;
        /// <summary>
        /// Raised by both duplicate-check callbacks with the translated duplicate message string as
        /// sender, and the save stops there.
        /// </summary>
        public event EventHandler<EventArgs> OnExistFacturaDeCompra;
        /// <summary>
        /// Raised after a successful Write or Update, with the server's result.Other as sender when
        /// present, otherwise the saved invoice. Having no subscriber is reported as a save error.
        /// </summary>
        public event EventHandler<EventArgs> OnSaveFacturaDeCompra;
        /// <summary>
        /// Raised after a successful delete with the deleted invoice, taken from UserState, as
        /// sender.
        /// </summary>
        public event EventHandler<EventArgs> OnDeleteFacturaDeCompra;
        /// <summary>
        /// Raised with the invoice that carries the generated due dates. When
        /// generarVencimientosDePago's preconditions fail, it is raised synchronously with an
        /// emptied Vencimientos container instead.
        /// </summary>
        public event EventHandler<EventArgs> OnGenerarVencimientosDePago;
        /// <summary>
        /// Raised with a null sender when the service reports due-date payments on an invoice being
        /// deleted, in which case the delete is not sent.
        /// </summary>
        public event EventHandler OnExisteVencimientosDePago;
        /// <summary>
        /// Raised with the loaded approval-range result as sender, whether or not that result
        /// reports success.
        /// </summary>
        public event EventHandler OnObtenerRangosDeAprobaciones;
        /// <summary>
        /// Raised with the first signature configuration found, or with null when the read failed
        /// or returned no objects.
        /// </summary>
        public event EventHandler OnObtenerConfiguracionFirmasAprobacion;

        /// <summary>
        /// Replaced on every approval-range response. It holds the whole read result, not only its
        /// objects.
        /// </summary>
        public BusinessReadResult<AprobacionTransaccionCompraTipoRango> aprobacionTransaccionCompraTipoRangos { get; set; }
        /// <summary>
        /// Reset to null at the start of each signature-configuration response, so it never keeps a
        /// value from an earlier amount or company.
        /// </summary>
        public AprobacionTransaccionCompraTipoRango configuracionFirmasAprobacion { get; set; }

        /// <summary>
        /// Countdown of lookups still pending before the invoice read starts. editFacturaCompra
        /// sets it to 2 and each lookup callback decrements it. Example: the document-type reply
        /// brings it to 1 and nothing happens, then the VAT reply brings it to 0 and
        /// readFacturaDeCompra runs. A lookup that fails reports its exception without
        /// decrementing, so the invoice read does not start.
        /// </summary>
        private int semaforo;
        /// <summary>
        /// Key of the invoice to load, stored by editFacturaCompra so that readFacturaDeCompra can
        /// run later from whichever lookup callback finishes last.
        /// </summary>
        private string codEmpresa;
        private string tipoDocumento;
        private int codProveedor;
        private string nroFactura;
        private DateTime fechaFactura;

        /// <summary>
        /// Starts true in the constructor and becomes false after a successful Write or Update.
        /// While true, saves go through the Exists check and a Write, and company changes refetch
        /// approval ranges. Once false, saves go straight to Update.
        /// </summary>
        public bool IsNuevaFactura { get; set; }
        /// <summary>
        /// Holds the invoice last loaded by readFacturaDeCompraCallback or last saved by a confirm
        /// callback. Either way it is replaced, not merged.
        /// </summary>
        public FacturaDeCompra FacturaDeCompraInicial { get; set; }
        /// <summary>
        /// Replaced by readTiposIvaCallback during editFacturaCompra. It has no change
        /// notification, so bindings do not see the swap on their own.
        /// </summary>
        public BusinessContainer<TipoIva> TiposIva { get; set; }
        /// <summary>
        /// The setter acts only when the new value differs under the != operator, so assigning the
        /// same company again triggers neither a range fetch nor PropertyChanged.
        /// </summary>
        public EmpresaBCtl EmpresaSeleccionada
        {
            get { return empresaSeleccionada; }
            set
            {
                if (empresaSeleccionada != value)
                {
                    empresaSeleccionada = value;
                    if(IsNuevaFactura)
                    {
                        // The field is assigned above before this call because
                        // obtenerRangosDeAprobaciones reads EmpresaSeleccionada.CodEmpresa. A null
                        // company or code sends no request.
                        obtenerRangosDeAprobaciones();
                    }
                    OnPropertyChanged("EmpresaSeleccionada");
                }
            }
        }
        /// <summary>
        /// These selection properties are plain auto-properties that raise no PropertyChanged, so
        /// changes made from code are not pushed to bindings.
        /// </summary>
        public ProveedorBCtl ProveedorSeleccionado { get; set; }
        public string FormaDePagoSeleccionada { get; set; }
        public string MonedaSeleccionada { get; set; }
        public decimal ImporteSeleccionado { get; set; }
        public DateTime FechaSeleccionada { get; set; }
        public string NroFacturaSeleccionada { get; set; }
        public int TrabajadorRecibeSeleccionado { get; set; }
        /// <summary>
        /// Rebuilt as a new collection of (Id, Descripcion) pairs on each document-type response.
        /// The property itself raises no change notification.
        /// </summary>
        public ObservableCollection<KeyValuePair<object, object>> TiposDocumentos { get; set; }

        private string facturasHeader;
        /// <summary>
        /// Raises PropertyChanged on every assignment, including when the value is the same.
        /// </summary>
        public string FacturasHeader { get{ return facturasHeader; } set { facturasHeader = value; OnPropertyChanged("FacturasHeader"); } }

        /// <summary>
        /// A fresh instance starts in new-invoice mode, so its first save runs the duplicate check
        /// before writing.
        /// </summary>
        public FacturasCompraEditViewModel()
        {
            this.IsNuevaFactura = true;
        }

        /// <summary>
        /// Loads an invoice straight from a header record without the document-type and VAT lookups
        /// that editFacturaCompra waits for. The TipoFactura code picks the read operation and
        /// readFacturaDeCompraCallback handles the reply.
        /// </summary>
        public void editFacturaCompraSeleccionada(FacturaDeCompra facturaDeCompraCabezal)
        {
            // Example: TipoFactura "AO" uses ReadFacturaDeCompra, while any other value, including
            // null, uses ReadFacturaDeRecepcion. The same key fields are passed in both cases.
            if (facturaDeCompraCabezal.TipoFactura == "O" || facturaDeCompraCabezal.TipoFactura == "AO")
            {
                BrickControlService.Begin("ReadFacturaDeCompra", readFacturaDeCompraCallback, null
                        , facturaDeCompraCabezal.Empresa
                        , facturaDeCompraCabezal.TipoDocumento
                        , facturaDeCompraCabezal.CodProveedor
                        , facturaDeCompraCabezal.NroFactura
                        , facturaDeCompraCabezal.FechaFactura
                    );
            }
            else
            {
                BrickControlService.Begin("ReadFacturaDeRecepcion", readFacturaDeCompraCallback, null
                        , facturaDeCompraCabezal.Empresa
                        , facturaDeCompraCabezal.TipoDocumento
                        , facturaDeCompraCabezal.CodProveedor
                        , facturaDeCompraCabezal.NroFactura
                        , facturaDeCompraCabezal.FechaFactura
                    );
            }
            // Cleared by readFacturaDeCompraCallback before it branches, so it is cleared on
            // success, on a service failure and on an exception alike.
            this.IsBusy = true;
        }

        /// <summary>
        /// Starts a two-stage load. It saves the key, arms the semaforo countdown and requests
        /// document types and VAT types in parallel. The last of the two callbacks to arrive then
        /// reads the invoice, picking the read operation from isFacturaDeRecepcion rather than from
        /// a TipoFactura code.
        /// </summary>
        public void editFacturaCompra(string codEmpresa, string tipoDocumento, int codProveedor, string nroFactura, DateTime fechaFactura, bool isFacturaDeRecepcion)
        {
            this.codEmpresa = codEmpresa;
            this.tipoDocumento = tipoDocumento;
            this.codProveedor = codProveedor;
            this.nroFactura = nroFactura;
            this.fechaFactura = fechaFactura;

            // Set before either Begin so that a callback cannot decrement the counter before it is
            // armed.
            semaforo = 2;
            // isFacturaDeRecepcion travels as UserState on both lookups, so whichever callback
            // finishes last can pass it on to readFacturaDeCompra.
            BrickControlService.Begin("ReadTiposDocumentosCartera", readTiposDocumentosCallback, isFacturaDeRecepcion, string.Empty, 0);
            BrickControlService.Begin("ReadTiposIva", readTiposIvaCallback, isFacturaDeRecepcion, string.Empty, 0);
            // Stays set through both lookups and the invoice read. Only
            // readFacturaDeCompraCallback clears it on this path.
            this.IsBusy = true;
        }

        /// <summary>
        /// Turns the document-type container into key/value pairs for the view, then takes part in
        /// the semaforo countdown.
        /// </summary>
        private void readTiposDocumentosCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The work is marshalled to the UI thread, so the collection that the view binds to
            // and the countdown are updated there.
            this.UiThread.BeginInvoke(() =>
                                          {
                                              try
                                              {
                                                  // The service client delivers failures as an
                                                  // Exception in ReturnValue. They are rethrown so the
                                                  // catch below reports them through InformException.
                                                  if (!(clientEventArgs.ReturnValue is Exception))
                                                  {
                                                      // The as-cast yields null for any other return type,
                                                      // and the foreach then throws, which ends up in
                                                      // InformException.
                                                      var tiposDocs = clientEventArgs.ReturnValue as BusinessContainer<TiposDocumentosCartera>;
                                                      TiposDocumentos = new ObservableCollection<KeyValuePair<object, object>>();
                                                      foreach (var tipoDoc in tiposDocs)
                                                      {
                                                          TiposDocumentos.Add(new KeyValuePair<object, object>(tipoDoc.Id, tipoDoc.Descripcion));
                                                      }

                                                      // Decrementing and testing under one lock means
                                                      // exactly one of the two lookup callbacks sees zero
                                                      // and starts the invoice read.
                                                      lock (this)
                                                      {
                                                          semaforo--;
                                                          if (semaforo == 0)
                                                          {
                                                              // UserState is the bool that editFacturaCompra
                                                              // passed to both lookups.
                                                              readFacturaDeCompra((bool)clientEventArgs.UserState);
                                                          }
                                                      }
                                                  }
                                                  else throw clientEventArgs.ReturnValue as Exception;
                                              }
                                              catch (Exception ex)
                                              {
                                                  InformException = ex;
                                              }
                                          });
        }

        /// <summary>
        /// Stores the VAT type container and takes part in the same countdown as
        /// readTiposDocumentosCallback. Whichever of the two callbacks reaches zero triggers the
        /// invoice read.
        /// </summary>
        private void readTiposIvaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(()=>
                                          {
                                              try
                                              {
                                                  if (!(clientEventArgs.ReturnValue is Exception))
                                                  {
                                                      TiposIva = clientEventArgs.ReturnValue as BusinessContainer<TipoIva>;

                                                      lock (this)
                                                      {
                                                          semaforo--;
                                                          if (semaforo == 0)
                                                          {
                                                              readFacturaDeCompra((bool)clientEventArgs.UserState);
                                                          }
                                                      }
                                                  }
                                                  else throw clientEventArgs.ReturnValue as Exception;

                                              }
                                              catch (Exception ex) { InformException = ex; }
                                          });
        }

        /// <summary>
        /// Issues the deferred read with the key stored by editFacturaCompra. A false flag reads
        /// through ReadFacturaDeCompra and true reads through ReadFacturaDeRecepcion. IsBusy is not
        /// set here because editFacturaCompra already set it.
        /// </summary>
        private void readFacturaDeCompra(bool isFacturaDeRecepcion)
        {
            if (!isFacturaDeRecepcion)
            {
                BrickControlService.Begin("ReadFacturaDeCompra", readFacturaDeCompraCallback, null, this.codEmpresa, this.tipoDocumento, this.codProveedor, this.nroFactura, this.fechaFactura);
            }
            else
            {
                BrickControlService.Begin("ReadFacturaDeRecepcion", readFacturaDeCompraCallback, null, this.codEmpresa, this.tipoDocumento, this.codProveedor, this.nroFactura, this.fechaFactura);
            }
        }

        /// <summary>
        /// Handles both read operations. A successful result supplies the invoice as the first
        /// element of Objects, which becomes FacturaDeCompraInicial and is passed to
        /// OnReadFacturaDeCompra. A result that is not a success shows its message errors through
        /// MsgException.
        /// </summary>
        private void readFacturaDeCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                                          {
                                              try
                                              {
                                                  this.IsBusy = false;
                                                  if (!(clientEventArgs.ReturnValue is Exception))
                                                  {
                                                      var result = clientEventArgs.LoadResult<BusinessReadResult<FacturaDeCompra>>();
                                                      if (result.IsSuccess)
                                                      {
                                                          this.FacturaDeCompraInicial = result.Objects[0];
                                                          // A null invoice and a missing subscriber both end
                                                          // in the same translated load-error exception.
                                                          if (FacturaDeCompraInicial != null && this.OnReadFacturaDeCompra != null)
                                                          {
                                                              this.OnReadFacturaDeCompra(this.FacturaDeCompraInicial, null);
                                                          }
                                                          else throw new Exception(Translator.Translate("Error en la carga de datos de la factura."));
                                                      }
                                                      else
                                                      {
                                                          this.IsBusy = false;
                                                          MsgException = result.getMessageErrors();
                                                      }
                                                  }
                                                  else throw clientEventArgs.ReturnValue as Exception;
                                              }
                                              catch (Exception ex) { InformException = ex; }
                                          });
        }

        /// <summary>
        /// Public save entry point. If due dates were already generated, it saves at once.
        /// Otherwise it generates them first, and generarVencimientosFacturaCompraCallback2 copies
        /// them onto the invoice and calls the private overload. The catch only covers errors
        /// raised while starting the calls, because callback errors are handled inside the
        /// callbacks.
        /// </summary>
        public void guardarFacturaDeCompra(FacturaDeCompra facturaDeCompra, bool isVencimientosGenerados)
        {
            try
            {
                if (isVencimientosGenerados) guardarFacturaDeCompra(facturaDeCompra);
                else generarVencimientosDePagoAlConfirmar(facturaDeCompra);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        /// <summary>
        /// Sends the invoice itself as UserState so that the later callbacks can write it, record
        /// it as FacturaDeCompraInicial and pass it to OnSaveFacturaDeCompra.
        /// </summary>
        private void guardarFacturaDeCompra(FacturaDeCompra facturaDeCompra)
        {
            try
            {
                // Cleared on the caller's own object before sending, so the caller's invoice also
                // loses this value.
                facturaDeCompra.ImagenPorDefecto = null;
                // A new invoice is first checked for another record with the same company,
                // document type, supplier, number and date. The date is rebuilt from its Ticks
                // with DateTimeKind.Local, keeping the same clock time but marking it Local
                // whatever kind it had. An existing invoice goes straight to
                // UpdateFacturaDeCompra.
                if (this.IsNuevaFactura)
                    BrickControlService.Begin("ExistsFacturaDeCompra", existsFacturaDeCompraCallback, facturaDeCompra
                                                    ,facturaDeCompra.Empresa
                                                    ,facturaDeCompra.TipoDocumento
                                                    ,facturaDeCompra.CodProveedor
                                                    ,facturaDeCompra.NroFactura
                                                    ,new DateTime(facturaDeCompra.FechaFactura.Ticks, DateTimeKind.Local)
                                                    );
                else
                    BrickControlService.Begin("UpdateFacturaDeCompra", confirmFacturaDeCompraCallback, facturaDeCompra, facturaDeCompra);

                // Cleared by the callbacks on the duplicate, failure and exception paths. A
                // successful Write or Update leaves it as it is.
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Continues a new-invoice save. A false reply chains WriteFacturaDeCompra with the invoice
        /// from UserState, a true reply reports the duplicate through OnExistFacturaDeCompra, and a
        /// null reply becomes an error.
        /// </summary>
        private void existsFacturaDeCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                                          {
                                              try
                                              {
                                                  if (!(clientEventArgs.ReturnValue is Exception))
                                                  {
                                                      // Checked before the unboxing cast below, which
                                                      // would throw on null. This way a missing reply gets
                                                      // an error message that names the operation.
                                                      if (clientEventArgs.ReturnValue != null)
                                                      {
                                                          if (!(bool)clientEventArgs.ReturnValue)
                                                          {
                                                              // Chained from inside the callback, so IsBusy stays
                                                              // set from the Exists request through to the confirm
                                                              // callback.
                                                              BrickControlService.Begin("WriteFacturaDeCompra", confirmFacturaDeCompraCallback,
                                                                                                        clientEventArgs.UserState as FacturaDeCompra, clientEventArgs.UserState as FacturaDeCompra);
                                                          }
                                                          else  
                                                          {
                                                              this.IsBusy = false;
                                                              if (this.OnExistFacturaDeCompra != null) OnExistFacturaDeCompra(Translator.Translate("Ya existe otra Factura de Compra en la misma Empresa del mismo Proveedor con el mismo número y la misma fecha"), null);
                                                          }
                                                      }
                                                      else throw new Exception(Translator.Translate("Error al guardar la factura. Operación: ExistsFacturaDeCompra"));
                                                  }
                                                  else throw clientEventArgs.ReturnValue as Exception;
                                              }
                                              catch (Exception ex) 
                                              {
                                                  // Every exception path also clears IsBusy so the
                                                  // view does not stay blocked.
                                                  this.IsBusy = false;
                                                  InformException = ex;
                                              }
                                          });
        }

        /// <summary>
        /// Finishes a successful Write or Update. It switches to edit mode, keeps the saved object,
        /// calls verificarExisteVencimientoPago on it, marks every image and attached file
        /// unchanged and notifies the view.
        /// </summary>
        private void confirmFacturaDeCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            // Set to false so that the next guardarFacturaDeCompra on the same
                            // invoice takes the UpdateFacturaDeCompra path instead of repeating
                            // the Exists check and the Write.
                            this.IsNuevaFactura = false;
                            this.FacturaDeCompraInicial = clientEventArgs.UserState as FacturaDeCompra;
							this.FacturaDeCompraInicial.verificarExisteVencimientoPago();
							
							// Done after the save succeeds and before the event is raised, so
							// handlers already see the attachments in their unchanged state.
							foreach (ArchivoFacturas imagen in FacturaDeCompraInicial.Imagenes)
								imagen.setUnchanged();
							
							foreach (ArchivoFacturas archivo in FacturaDeCompraInicial.Archivos)
								archivo.setUnchanged();
							
                            // The final else belongs to this outer if, because the inner if has
                            // its own else. A missing subscriber therefore throws, while a null
                            // result.Other only switches the sender to the local invoice.
                            if (this.OnSaveFacturaDeCompra != null)
                                if (result.Other != null)
                                    this.OnSaveFacturaDeCompra(result.Other, null);
                                else
                                    this.OnSaveFacturaDeCompra(this.FacturaDeCompraInicial, null);
                            else
                                throw new Exception(Translator.Translate("Error al guardar la factura"));
                        }
                        else
                        {
                            // The server refused the save. Its message errors go to MsgException
                            // and the edit mode stays as it was.
                            this.IsBusy = false;
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Reception counterpart of guardarFacturaDeCompra with the same order: generate the due
        /// dates if needed, then save through the private overload.
        /// </summary>
        public void guardarFacturaDeRecepcion(FacturaDeCompra facturaDeRecepcion, bool isVencimientosGenerados)
        {
            try
            {
                if (isVencimientosGenerados) guardarFacturaDeRecepcion(facturaDeRecepcion);
                else generarVencimientosDePagoAlConfirmar(facturaDeRecepcion);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }
        /// <summary>
        /// Same sequence as the purchase save, but with the ExistsFacturaDeRecepcion and
        /// UpdateFacturaDeRecepcion operations and their own callbacks. The date is rebuilt as
        /// Local in the same way.
        /// </summary>
        private void guardarFacturaDeRecepcion(FacturaDeCompra facturaDeRecepcion)
        {
            try
            {
                facturaDeRecepcion.ImagenPorDefecto = null;
                if (this.IsNuevaFactura)
                    BrickControlService.Begin("ExistsFacturaDeRecepcion", existsFacturaDeRecepcionCallback, facturaDeRecepcion
                                                    ,facturaDeRecepcion.Empresa
                                                    ,facturaDeRecepcion.TipoDocumento
                                                    ,facturaDeRecepcion.CodProveedor
                                                    ,facturaDeRecepcion.NroFactura
                                                    ,new DateTime(facturaDeRecepcion.FechaFactura.Ticks, DateTimeKind.Local)
                                                    );
                else
                    BrickControlService.Begin("UpdateFacturaDeRecepcion", confirmFacturaDeRecepcionCallback, facturaDeRecepcion, facturaDeRecepcion);

                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Mirrors existsFacturaDeCompraCallback but writes through WriteFacturaDeRecepcion. A
        /// duplicate is still reported through OnExistFacturaDeCompra with the same message.
        /// </summary>
        private void existsFacturaDeRecepcionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        if (clientEventArgs.ReturnValue != null)
                        {
                            if (!(bool)clientEventArgs.ReturnValue)
                            {
                                BrickControlService.Begin("WriteFacturaDeRecepcion", confirmFacturaDeRecepcionCallback,
                                                                          clientEventArgs.UserState as FacturaDeCompra, clientEventArgs.UserState as FacturaDeCompra);
                            }
                            else
                            {
                                this.IsBusy = false;
                                if (this.OnExistFacturaDeCompra != null) OnExistFacturaDeCompra(Translator.Translate("Ya existe otra Factura de Compra en la misma Empresa del mismo Proveedor con el mismo número y la misma fecha"), null);
                            }
                        }
                        else throw new Exception(Translator.Translate("Error al guardar la factura. Operación: ExistsFacturaDeRecepcion"));
                    }
                    else throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Same steps as confirmFacturaDeCompraCallback for reception saves. Only the text of the
        /// missing-subscriber error differs.
        /// </summary>
        private void confirmFacturaDeRecepcionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            this.IsNuevaFactura = false;
                            this.FacturaDeCompraInicial = clientEventArgs.UserState as FacturaDeCompra;
							this.FacturaDeCompraInicial.verificarExisteVencimientoPago();
							
							foreach (ArchivoFacturas imagen in FacturaDeCompraInicial.Imagenes)
								imagen.setUnchanged();
							
							foreach (ArchivoFacturas archivo in FacturaDeCompraInicial.Archivos)
								archivo.setUnchanged();
							
                            if (this.OnSaveFacturaDeCompra != null)
                                if (result.Other != null)
                                    this.OnSaveFacturaDeCompra(result.Other, null);
                                else
                                    this.OnSaveFacturaDeCompra(this.FacturaDeCompraInicial, null);
                            else
                                throw new Exception(Translator.Translate("Error al guardar la factura: OnSaveFacturaDeCompra"));
                        }
                        else
                        {
                            this.IsBusy = false;
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// A delete takes two calls. First it asks the service whether due-date payments exist for
        /// this key plus TipoFactura, and the callback deletes only when none are found. The
        /// invoice rides along as UserState for that second call.
        /// </summary>
        public void eliminarFacturaDeCompra(FacturaDeCompra facturaDeCompra)
        {
            try
            {
                BrickControlService.Begin("ExistsFacturaDeCompraVencimientoPago", existenVencimientoPagoCallBack, facturaDeCompra,
                                               facturaDeCompra.Empresa, facturaDeCompra.TipoDocumento, facturaDeCompra.CodProveedor, facturaDeCompra.NroFactura,
                                               facturaDeCompra.FechaFactura, facturaDeCompra.TipoFactura
                                               );
                this.IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// A true reply stops the delete and raises OnExisteVencimientosDePago. A false reply
        /// chains DeleteFacturaDeCompra with the same key, leaving IsBusy set for it. An Exception
        /// reply clears IsBusy and is reported directly.
        /// </summary>
        private void existenVencimientoPagoCallBack(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                                          {
                                              if (!(clientEventArgs.ReturnValue is Exception))
                                              {
                                                  if (clientEventArgs.LoadResult<bool>())
                                                  {
                                                      this.IsBusy = false;
                                                      if (this.OnExisteVencimientosDePago != null) this.OnExisteVencimientosDePago(null, null);
                                                  }
                                                  else
                                                  {
                                                      var facturaDeCompra = clientEventArgs.UserState as FacturaDeCompra;
                                                      BrickControlService.Begin("DeleteFacturaDeCompra", deleteFacturaDeCompraCallback,
                                                                                               facturaDeCompra, facturaDeCompra.Empresa, facturaDeCompra.TipoDocumento, facturaDeCompra.CodProveedor
                                                                                               , facturaDeCompra.NroFactura, facturaDeCompra.FechaFactura, facturaDeCompra.TipoFactura
                                                                                               );
                                                  }
                                              }
                                              else
                                              {
                                                  this.IsBusy = false;
                                                  InformException = clientEventArgs.ReturnValue as Exception;
                                              }
                                          });
        }

        /// <summary>
        /// IsBusy is cleared before any branch. A successful result raises OnDeleteFacturaDeCompra
        /// with the deleted invoice, and a failed result shows its message errors.
        /// </summary>
        private void deleteFacturaDeCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                                          {
                                              try
                                              {
                                                  this.IsBusy = false;
                                                  if (!(clientEventArgs.ReturnValue is Exception))
                                                  {
                                                      var result = clientEventArgs.LoadResult<BusinessResult>();
                                                      if (result.IsSuccess)
                                                      {
                                                          if (this.OnDeleteFacturaDeCompra != null) this.OnDeleteFacturaDeCompra(clientEventArgs.UserState as FacturaDeCompra, null);
                                                      }
                                                      else
                                                          MsgException = result.getMessageErrors();
                                                  }
                                                  else throw clientEventArgs.ReturnValue as Exception;
                                              }
                                              catch (Exception ex) { InformException = ex; }
                                          });
        }

        /// <summary>
        /// Generates due dates only for a non-null invoice that has a FormaPago and a positive
        /// ImporteOrigen and TipoCambio. Example: ImporteOrigen 0 makes no service call. Instead
        /// Vencimientos is replaced with an empty container and OnGenerarVencimientosDePago is
        /// raised at once. This path does not save.
        /// </summary>
        public void generarVencimientosDePago(FacturaDeCompra facturaDeCompra)
        {
            if (facturaDeCompra != null
                && !string.IsNullOrEmpty(facturaDeCompra.FormaPago)
                && facturaDeCompra.ImporteOrigen > 0
                && facturaDeCompra.TipoCambio > 0)
            {
                // The same "O"/"AO" routing as the read decides which generation operation runs,
                // and one callback handles both replies.
                if (facturaDeCompra.TipoFactura == "O" || facturaDeCompra.TipoFactura == "AO")
                {
                    BrickControlService.Begin("GenerarVencimientosFacturaCompra", generarVencimientosFacturaCompraCallback, null, 
                                                              facturaDeCompra);
                }
                else
                {
                    BrickControlService.Begin("GenerarVencimientosFacturaRecepcion", generarVencimientosFacturaCompraCallback, null, 
                                                              facturaDeCompra);
                }
                this.IsBusy = true;
            }
            else
            {
                this.IsBusy = false;
                facturaDeCompra.Vencimientos = new BusinessContainer<FacturaDeCompraVencimiento>();
                if (this.OnGenerarVencimientosDePago != null) this.OnGenerarVencimientosDePago(facturaDeCompra, null);
            }
        }

        /// <summary>
        /// The service returns the invoice with its due dates filled in. An exactly empty error
        /// text for "Vencimientos" counts as success and is passed on to the view. Any other text
        /// is translated into MsgException. Nothing is saved here.
        /// </summary>
        private void generarVencimientosFacturaCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                                          {
                                              try
                                              {
                                                  this.IsBusy = false;
                                                  if (!(clientEventArgs.ReturnValue is Exception))
                                                  {
                                                      var facturaDeCompra = clientEventArgs.ReturnValue as FacturaDeCompra;
                                                      if (facturaDeCompra.GetError("Vencimientos") == string.Empty)
                                                      {
                                                          if (this.OnGenerarVencimientosDePago != null) this.OnGenerarVencimientosDePago(facturaDeCompra, null);
                                                          else throw new Exception(Translator.Translate("Error en la generación de vencimientos de pago."));
                                                      }
                                                      else
                                                          MsgException = Translator.Translate(facturaDeCompra.GetError("Vencimientos"));
                                                  }
                                                  else throw clientEventArgs.ReturnValue as Exception;
                                              }
                                              catch (Exception ex) { InformException = ex; }
                                          });
        }

        /// <summary>
        /// Variant used by the save entry points. It skips the preconditions of
        /// generarVencimientosDePago and passes the original invoice as UserState, so
        /// generarVencimientosFacturaCompraCallback2 can save it once the due dates arrive.
        /// </summary>
        private void generarVencimientosDePagoAlConfirmar(FacturaDeCompra facturaDeCompra)
        {
            if (facturaDeCompra.TipoFactura == "O" || facturaDeCompra.TipoFactura == "AO")
            {
                BrickControlService.Begin("GenerarVencimientosFacturaCompra", generarVencimientosFacturaCompraCallback2, facturaDeCompra,
                                                          facturaDeCompra);
            } 
            else
            {
                BrickControlService.Begin("GenerarVencimientosFacturaRecepcion", generarVencimientosFacturaCompraCallback2, facturaDeCompra,
                                                          facturaDeCompra);
            }
            // Stays set through generation and the chained save. It is cleared on the error paths
            // or by the save's own callbacks.
            this.IsBusy = true;
        }

        /// <summary>
        /// On success it notifies the view, copies the generated due dates onto the original
        /// invoice from UserState and saves that invoice. Example: a "AO" invoice gets Vencimientos
        /// copied and goes to guardarFacturaDeCompra, while any other type gets
        /// VencimientosRecepcion and goes to guardarFacturaDeRecepcion.
        /// </summary>
        private void generarVencimientosFacturaCompraCallback2(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
                                          {
                                              try
                                              {
                                                  if (!(clientEventArgs.ReturnValue is Exception))
                                                  {
                                                      var facturaDeCompra = clientEventArgs.ReturnValue as FacturaDeCompra;
                                                      if (facturaDeCompra.GetError("Vencimientos") == string.Empty)
                                                      {
                                                          if (this.OnGenerarVencimientosDePago != null)
                                                          {
                                                              // Raised before the save starts, so the view shows
                                                              // the generated due dates even if the save is later
                                                              // rejected.
                                                              this.OnGenerarVencimientosDePago(facturaDeCompra, null);
                                                              var factura = clientEventArgs.UserState as FacturaDeCompra;
                                                              if (factura.TipoFactura == "O" || factura.TipoFactura == "AO")
                                                              {
                                                                  // Only the due-date collection is copied. The saved
                                                                  // object is the caller's invoice, not the one the
                                                                  // service returned.
                                                                  factura.Vencimientos = facturaDeCompra.Vencimientos;
                                                                  this.guardarFacturaDeCompra(factura);
                                                              }
                                                              else
                                                              {
                                                                  factura.VencimientosRecepcion = facturaDeCompra.VencimientosRecepcion;
                                                                  this.guardarFacturaDeRecepcion(factura);
                                                              }
                                                          }
                                                          else throw new Exception(Translator.Translate("Error en la generación de vencimientos de pago."));
                                                      }
                                                      else
                                                      {
                                                          this.IsBusy = false;
                                                          MsgException = Translator.Translate(facturaDeCompra.GetError("Vencimientos"));
                                                      }
                                                  }
                                                  else throw clientEventArgs.ReturnValue as Exception;
                                              }
                                              catch (Exception ex) 
                                              {
                                                  this.IsBusy = false;
                                                  InformException = ex; 
                                              }
                                          });
        }
		
		/// <summary>
		/// Also called from the EmpresaSeleccionada setter for new invoices. It does nothing when
		/// no company or company code is set, and then leaves IsBusy untouched.
		/// </summary>
		public void obtenerRangosDeAprobaciones()
        {
            if (EmpresaSeleccionada != null && EmpresaSeleccionada.CodEmpresa != null)
            {
                BrickControlService.Begin("ReadAprobacionTransaccionCompraTipoRangosByCompany", obtenerRangosDeAprobacionesCompraCallback, null, EmpresaSeleccionada.CodEmpresa);

                this.IsBusy = true;
            }
        }

        /// <summary>
        /// Stores whatever result comes back, successful or not, and hands it to
        /// OnObtenerRangosDeAprobaciones. IsBusy is cleared before any branch.
        /// </summary>
        private void obtenerRangosDeAprobacionesCompraCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        aprobacionTransaccionCompraTipoRangos = new BusinessReadResult<AprobacionTransaccionCompraTipoRango>();
                        // Replaces the empty container created on the line above, so the field
                        // ends up holding the loaded result.
                        aprobacionTransaccionCompraTipoRangos = clientEventArgs.LoadResult<BusinessReadResult<AprobacionTransaccionCompraTipoRango>>();

                        if (this.OnObtenerRangosDeAprobaciones != null)
                        {
                            this.OnObtenerRangosDeAprobaciones(aprobacionTransaccionCompraTipoRangos, null);
                        }
                    }
                    else throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception ex) { InformException = ex; }
            });
        }
		
		/// <summary>
		/// Requests the signature configuration for the selected company, the fixed "FACCOM"
		/// literal, CompraTipoSeleccionado and the given amount. It does nothing without a company
		/// code.
		/// </summary>
		public void obtenerConfiguracionFirmasAprobacion(decimal value)
        {
            if (EmpresaSeleccionada != null && EmpresaSeleccionada.CodEmpresa != null)
            {
				BrickControlService.Begin("ReadConfiguracionFirmasAprobacion", obtenerConfiguracionFirmasAprobacionCallback, null
					, EmpresaSeleccionada.CodEmpresa, "FACCOM", this.CompraTipoSeleccionado, value);

                this.IsBusy = true;
            }
        }

        /// <summary>
        /// Resets the stored configuration first, then keeps the first object only when the read
        /// succeeded with at least one result. Example: a successful read with zero objects raises
        /// OnObtenerConfiguracionFirmasAprobacion with null. An Exception reply leaves the field
        /// null and raises no event.
        /// </summary>
        private void obtenerConfiguracionFirmasAprobacionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    configuracionFirmasAprobacion = null;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = new BusinessReadResult<AprobacionTransaccionCompraTipoRango>();
                        result = clientEventArgs.LoadResult<BusinessReadResult<AprobacionTransaccionCompraTipoRango>>();
                        
                        if(result.IsSuccess && result.Objects.Count > 0)
                        {
                            configuracionFirmasAprobacion = result.Objects.FirstOrDefault();
                        }
                        
                        if (this.OnObtenerConfiguracionFirmasAprobacion != null)
                        {
                            this.OnObtenerConfiguracionFirmasAprobacion(configuracionFirmasAprobacion, null);
                        }
                    }
                    else throw clientEventArgs.ReturnValue as Exception;
                }
                catch (Exception ex) { InformException = ex; }
            });
        }
		
		/// <summary>
		/// Defaults to true. The property raises PropertyChanged on every assignment, even when the
		/// value is unchanged.
		/// </summary>
		private bool modificarFacturaContabilizada = true;
        public bool ModificarFacturaContabilizada { get { return modificarFacturaContabilizada; } set { modificarFacturaContabilizada = value; OnPropertyChanged("ModificarFacturaContabilizada"); } }

    }
}
