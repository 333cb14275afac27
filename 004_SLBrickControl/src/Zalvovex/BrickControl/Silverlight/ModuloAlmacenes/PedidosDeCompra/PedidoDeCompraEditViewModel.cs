/*
 * Holds the edit state for one purchase order and runs its read, save and delete as asynchronous
 * service calls. Each public method starts a call through BrickControlService and sets IsBusy; the
 * matching callback moves onto the UI thread, clears the busy state and reports the result through
 * an event, or reports errors through InformException or MsgException. Saving takes two round
 * trips: an existence check, then the save itself. A successful save then starts a fresh read, so
 * the chain ends in readPedidoDeCompraCallback. PedidoDeCompraInicial holds whichever order the
 * last successful read or save produced.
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
    public class PedidoDeCompraEditViewModel : ViewModelBase
    {
        #region Events

            /// <summary>
            /// Raised with the loaded order as sender and null arguments. If nobody subscribes, a
            /// successful read is reported as an error instead.
            /// </summary>
            public event EventHandler<EventArgs> OnReadPedidoDeCompra;

            /// <summary>
            /// Raised in two cases: the existence check answers true (sender is null), or the save
            /// is rejected on the "Number" field (sender is that field's error text).
            /// </summary>
            public event EventHandler<EventArgs> OnExistPedidoDeCompra;

            /// <summary>
            /// Raised after a successful save, with the order as sender once its correlative,
            /// number and delivery address have been filled from the service reply.
            /// </summary>
            public event EventHandler<EventArgs> OnSavePedidoDeCompra;

            /// <summary>
            /// Raised after a successful delete, with the same order object that was passed to
            /// eliminarPedidoDeCompra.
            /// </summary>
            public event EventHandler<EventArgs> OnDeletePedidoDeCompra;

        #endregion

        #region Atributes

            private string pedidosHeader;

        #endregion

        #region Public Atributes

            /// <summary>
            /// Starts true in the constructor and becomes false only after a successful save.
            /// Nothing in this class sets it back to true.
            /// </summary>
            public bool IsNuevoPedido { get; set; }

            /// <summary>
            /// Replaced by each successful read and by the saved order after a save, so it can
            /// change while a save-then-reload chain is still running.
            /// </summary>
            public PedidoDeCompra PedidoDeCompraInicial { get; set; }

            public BusinessContainer<TipoIva> TiposIva { get; set; }

            /// <summary>
            /// This selection property and its neighbours are plain storage: no method in this
            /// class reads or writes them.
            /// </summary>
            public EmpresaBCtl EmpresaSeleccionada { get; set; }

            public int DelegacionSeleccionada { get; set; }
            
            public ProveedorBCtl ProveedorSeleccionado { get; set; }

            public string MonedaSeleccionada { get; set; }

            public decimal ImporteSeleccionado { get; set; }

            public DateTime FechaSeleccionada { get; set; }

            public string NroPedidoSeleccionado { get; set; }

            public string ProyectoSeleccionado { get; set; }

            public string ProyectoUsr { get; set; }

            public string Presupuesto { get; set; }

            public string FormaPagoSeleccionado { get; set; }

            public int PedidoDeCompraTipoSeleccionado { get; set; }

            public int PedidoDeCompraEmbalajeTipoSeleccionado { get; set; }

        #endregion
 
        #region Constructor

            public PedidoDeCompraEditViewModel()
            {
                this.IsNuevoPedido = true;
            }

        #endregion
 
        #region Properties

            public string PedidosHeader
            {
                get { return pedidosHeader; }
                set { pedidosHeader = value; this.OnPropertyChanged("PedidosHeader"); }
            }

        #endregion
      
        #region Methods

            /// <summary>
            /// Reads an order by the three values the read operation takes: company, document type
            /// and order number.
            /// </summary>
            public void editPedidoDeCompra(PedidoDeCompra pedidoDeCompra)
            {
                this.editPedidoDeCompra(pedidoDeCompra.CodEmpresa,pedidoDeCompra.TipoDocumento, pedidoDeCompra.Numero);
            }

            public void editPedidoDeCompra(string codEmpresa, string tipoDocumento, string nroPedido)
            {
                // The user state is null because the read callback needs nothing besides the
                // reply. IsBusy is set after the call is started and is cleared only in
                // readPedidoDeCompraCallback.
                BrickControlService.Begin("ReadPedidoDeCompra", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readPedidoDeCompraCallback), null,
                    codEmpresa, tipoDocumento, nroPedido);
                
                this.IsBusy = true;
            }

            private void readPedidoDeCompraCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                // The reply can arrive off the UI thread, so all handling is queued onto it before
                // any bound property or event is touched.
                this.UiThread.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Clearing the flag first ends the busy state on every outcome, including
                        // the exceptions caught below.
                        this.IsBusy = false;

                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessReadResult<PedidoDeCompra> result = clientEventArgs.LoadResult<BusinessReadResult<PedidoDeCompra>>();

                            if (result.IsSuccess)
                            {
                                // Only the first returned object is used. An empty Objects
                                // collection makes this indexing throw, and the as-cast yields
                                // null for any other type; both cases end in InformException.
                                this.PedidoDeCompraInicial = result.Objects[0] as PedidoDeCompra;
                                if (this.PedidoDeCompraInicial != null && this.OnReadPedidoDeCompra != null)
                                {
                                    this.OnReadPedidoDeCompra(this.PedidoDeCompraInicial, null);
                                }
                                else
                                {
                                    // Thrown inside the try block, so the catch below turns it
                                    // into InformException like every other failure.
                                    throw new Exception(Translator.Translate("Error en la carga de datos del pedido."));
                                }
                            }
                            else
                            {
                                this.IsBusy = false;
                                this.MsgException = result.getMessageErrors();
                            }
                        }
                        else
                        {
                            // A service-side exception arrives as the return value; rethrowing it
                            // sends it through the same catch as local errors.
                            throw (clientEventArgs.ReturnValue as Exception);
                        }
                    }
                    catch (Exception e)
                    {
                        this.InformException = e;
                    }
                }));
            }
        
            public void guardarPedidoDeCompra(PedidoDeCompra pedidoDeCompra)
            {
                try
                {
                    // The order travels as user state so the callback can save it. The existence
                    // check is keyed by company, document type, correlative and number.
                    BrickControlService.Begin("ExistsPedidoDeCompra", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(existsPedidoDeCompraCallback), pedidoDeCompra, pedidoDeCompra.CodEmpresa, pedidoDeCompra.TipoDocumento, pedidoDeCompra.NroCorrelativo, pedidoDeCompra.Numero);
                    this.IsBusy = true;
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

            private void existsPedidoDeCompraCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                this.UiThread.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            // A null reply is treated as a failed save rather than as "does not
                            // exist".
                            if (clientEventArgs.ReturnValue != null)
                            {
                                // Si no existe el pedido --> Guardar
                                if ((bool)clientEventArgs.ReturnValue == false)
                                {
                                    // The order is passed both as user state and as the save
                                    // argument. IsBusy stays true, because the chain continues in
                                    // confirmPedidoDeCompraCallback.
                                    BrickControlService.Begin("SavePedidoDeCompra", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(confirmPedidoDeCompraCallback),
                                        clientEventArgs.UserState as PedidoDeCompra, clientEventArgs.UserState as PedidoDeCompra);
                                }
                                else
                                {
                                    // Si ya existía --> Avisar
                                    this.IsBusy = false;

                                    if (this.OnExistPedidoDeCompra != null)
                                    {
                                        this.OnExistPedidoDeCompra(null, null);
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception(Translator.Translate("Error al guardar el Pedido"));
                            }
                        }
                        else
                        {
                            throw (clientEventArgs.ReturnValue as Exception);
                        }
                    }
                    catch (Exception e)
                    {
                        // Unlike the read callback, this one clears the busy flag only on the
                        // paths that end the chain: "already exists" and errors.
                        this.IsBusy = false;
                        this.InformException = e;
                    }
                }));
            }

            private void confirmPedidoDeCompraCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                this.UiThread.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            // The save reply is a BusinessResult whose PrimaryKey and Other carry
                            // server-assigned values.
                            BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                            if (result.IsSuccess)
                            {
                                // From here on, the view model treats the order as already stored.
                                this.IsNuevoPedido = false;

                                this.PedidoDeCompraInicial = (clientEventArgs.UserState as PedidoDeCompra);

                                // PrimaryKey positions 2 and 3 hold the correlative and the
                                // number. For example, if position 2 holds "57", the header gets
                                // 57 and every line still at 0 also gets 57.
                                this.PedidoDeCompraInicial.NroCorrelativo = Convert.ToInt64(result.PrimaryKey[2].Value);
                                this.PedidoDeCompraInicial.Numero = result.PrimaryKey[3].Value;
                                this.PedidoDeCompraInicial.DireccionDeEntrega = Convert.ToString(result.Other);
                                // The header is marked unchanged after the server values are
                                // copied in. Lines are not marked here; only images and documents
                                // are, below.
                                PedidoDeCompraInicial.setUnchanged();

                                foreach (PedidoDeCompraLin linea in this.PedidoDeCompraInicial.Lineas)
                                {
                                    // Only lines whose correlative is 0 take the new one; lines
                                    // with a non-zero correlative keep theirs.
                                    if (linea.NroCorrelativo == 0)
                                        linea.NroCorrelativo = Convert.ToInt64(result.PrimaryKey[2].Value); 
                                }

                                foreach (PedidoDeCompraArchivo imagen in this.PedidoDeCompraInicial.Imagenes)
                                {
                                    imagen.setUnchanged();
                                }

                                foreach (PedidoDeCompraArchivo documento in this.PedidoDeCompraInicial.Documentos)
                                {
                                    documento.setUnchanged();
                                }

                                if (this.OnSavePedidoDeCompra != null)
                                {
                                    this.OnSavePedidoDeCompra(this.PedidoDeCompraInicial, null);
                                }
                                else
                                {
                                    // With no subscriber, this throw skips the reload below,
                                    // although the order has already been updated in memory.
                                    throw new Exception(Translator.Translate("Error al guardar el Pedido"));
                                }

                                // Reloads the saved order from the service. This sets IsBusy
                                // again, and readPedidoDeCompraCallback clears it and raises
                                // OnReadPedidoDeCompra.
                                this.editPedidoDeCompra(PedidoDeCompraInicial);
                            }
                            else
                            {
                                this.IsBusy = false;

                                // The inner try guards the indexing below. If BusinessErrors or
                                // Fields is empty, the catch falls back to showing all messages.
                                try
                                {
                                    // Only the first field of the first error is checked. A
                                    // duplicate "Number" is routed to OnExistPedidoDeCompra
                                    // instead of the generic message.
                                    if (result.BusinessErrors[0].Fields[0].Name == "Number")
                                    {
                                        if (this.OnExistPedidoDeCompra != null)
                                        {
                                            this.OnExistPedidoDeCompra(result.BusinessErrors[0].Fields[0].Error, null);
                                        }
                                    }
                                    else
                                    {
                                        this.MsgException = result.getMessageErrors();
                                    }
                                }
                                catch
                                {
                                    this.MsgException = result.getMessageErrors();
                                }
                            }
                        }
                        else
                        {
                            throw (clientEventArgs.ReturnValue as Exception);
                        }
                    }
                    catch (Exception e)
                    {
                        this.IsBusy = false;
                        this.InformException = e;
                    }
                }));
            }

            public void eliminarPedidoDeCompra(PedidoDeCompra pedidoDeCompra)
            {
                try
                {
                    // The delete is keyed by company, document type and correlative, without the
                    // number. The order rides along as user state so the callback can hand it
                    // back.
                    BrickControlService.Begin("DeletePedidoDeCompra", new EventHandler<WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(deletePedidoDeCompraCallback), pedidoDeCompra,
                        pedidoDeCompra.CodEmpresa, pedidoDeCompra.TipoDocumento, pedidoDeCompra.NroCorrelativo);
                    this.IsBusy = true;
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            }

            private void deletePedidoDeCompraCallback(object sender, WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
            {
                this.UiThread.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Cleared before any check, so the busy state ends on success, business
                        // errors and exceptions alike.
                        this.IsBusy = false;

                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();

                            if (result.IsSuccess)
                            {
                                if (this.OnDeletePedidoDeCompra != null)
                                {
                                    // Passes back the order given to eliminarPedidoDeCompra, so
                                    // the listing can remove that same object.
                                    this.OnDeletePedidoDeCompra(clientEventArgs.UserState as PedidoDeCompra, null);
                                }
                                else
                                {
                                    throw new Exception(Translator.Translate("Error al eliminar el pedido. Operación: DeletePedidoDeCompra"));
                                }
                            }
                            else
                            {
                                this.MsgException = result.getMessageErrors();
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

        #endregion
    }
}
