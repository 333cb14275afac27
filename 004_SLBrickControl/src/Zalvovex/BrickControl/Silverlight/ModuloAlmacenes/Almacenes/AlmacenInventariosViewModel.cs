/*
 * Lists a selected warehouse's inventories in a paged grid, filtered by date range, inventory
 * type, a free-text filter and a flag for movements not included, and deletes inventories from
 * that list. Each load runs as a chain: loadInventarios asks the service for a count,
 * countCallback stores it and requests the current page, and readCallback fills the grid. IsBusy
 * is set at the start of the chain, is cleared only at its end or on error, and makes new loads or
 * deletes be ignored while it is set. GrdMgr and AlmacenSeleccionado must be assigned before
 * initGridInventarios or loadInventarios are called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Collections.ObjectModel;

using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.Presentation.GridManager;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public class AlmacenInventariosViewModel : ViewModel.ViewModelBase
    {
        #region Constantes        
        /// <summary>
        /// Column keys for the grid; INV_VALOR and INV_MONEDA also serve as the text passed to the
        /// translator for their headers.
        /// </summary>
        public const string INV_FECHA = "FechaToStr";
        const string INV_IDINVENTARIO = "IdInventario";
        const string INV_TIPO = "TipoDescr";
        const string INV_VALOR = "Valor";
        const string INV_MONEDA = "Moneda";
        const string INV_MOVNOINCLUIDOS = "MovimientosNoIncluidos";
        const string INV_DESCRIPCION = "Descripcion";

        #endregion

        #region Variables

        /// <summary>
        /// Holds the page returned by the last successful read, so a delete can remove the row
        /// locally instead of reloading.
        /// </summary>
        private BusinessContainer<Inventario> inventarioContainer;
        private DateTime fechaHasta, fechaDesde;
        private ObservableCollection<KeyValuePair<string, string>> tiposInventario;
        private KeyValuePair<string, string> tiposInventarioSel;
        private bool movimientosNoIncluidos;

        #endregion

        #region Propiedades

        public string Filtro { get; set; }
        public AlmacenInfo AlmacenSeleccionado { get; set; }
        public GridManager GrdMgr { get; set; }
        public Inventario InventarioNuevo { get; set; }

        public DateTime FechaHasta
        {
            get { return fechaHasta; }
            set { fechaHasta = value; OnPropertyChanged("FechaHasta"); }
        }

        public DateTime FechaDesde
        {
            get { return fechaDesde; }
            set { fechaDesde = value; OnPropertyChanged("FechaDesde"); }
        }

        public ObservableCollection<KeyValuePair<string, string>> TiposInventario
        {
            get { return tiposInventario; }
            set { tiposInventario = value; OnPropertyChanged("TiposInventario"); }
        }

        public KeyValuePair<string, string> TiposInventarioSel
        {
            get { return tiposInventarioSel; }
            set { tiposInventarioSel = value; OnPropertyChanged("TiposInventarioSel"); }
        }

        public bool MovimientosNoIncluidos
        {
            get { return movimientosNoIncluidos; }
            // INV_MOVNOINCLUIDOS holds the same text as this property's name, so bindings receive
            // the correct name.
            set { movimientosNoIncluidos = value; OnPropertyChanged(INV_MOVNOINCLUIDOS); }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Raised with the first field of the first business error as sender and null event args,
        /// so the view can react to a failed delete.
        /// </summary>
        public event System.EventHandler<System.EventArgs> ErrorAlBorrar;

        #endregion

        #region Ctor

        public AlmacenInventariosViewModel():base()
        {
            // Both dates start at DateUtil.NullValueGenexus and are sent as they are until the
            // view sets them.
            fechaDesde = DateUtil.NullValueGenexus;
            fechaHasta = DateUtil.NullValueGenexus;
            movimientosNoIncluidos = false;
            tiposInventario = new ObservableCollection<KeyValuePair<string, string>>();
            tiposInventario.Add(new KeyValuePair<string, string>("TODOS", Utility.Translator.Translate("Todos")));
            tiposInventario.Add(new KeyValuePair<string, string>("TOT", Utility.Translator.Translate("Inventario Total")));
            tiposInventario.Add(new KeyValuePair<string, string>("PAR", Utility.Translator.Translate("Inventario Parcial")));
            tiposInventarioSel = tiposInventario[0];
        }

        #endregion

        #region Inicialización control

        /// <summary>
        /// The columns must be added before GrdMgr.Start is called, and GrdMgr must already be
        /// assigned.
        /// </summary>
        public void initGridInventarios()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            // The page size comes from the current user's settings, and BeginCount and EndCount of
            // the page request depend on it.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            GrdMgr.addHyperLinkColumn(INV_FECHA, string.Empty, string.Empty, Utility.Translator.Translate("Fecha"), "Text", false, true, 15, 150, true);
            GrdMgr.addColumn(INV_IDINVENTARIO, string.Empty, string.Empty, Utility.Translator.Translate("Inventario"), false, true, 150, 150);
            GrdMgr.addColumn(INV_TIPO, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), false, true, 150, 150);            
            GrdMgr.addDecimalColumn(INV_VALOR, string.Empty, string.Empty, Utility.Translator.Translate(INV_VALOR), false, true, false, 10, 2, 150);
            GrdMgr.addColumn(INV_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate(INV_MONEDA), false, true, 150, 150);
            GrdMgr.addColumn(INV_DESCRIPCION, string.Empty, string.Empty, Utility.Translator.Translate("Descripción"), false, true, 250, 250);

            GrdMgr.Start();
        }

        #endregion

        #region Métodos

        /// <summary>
        /// A call made while IsBusy is true is dropped without any message. resetPagination asks
        /// GrdMgr to begin pagination again before the count is requested.
        /// </summary>
        public void loadInventarios(bool resetPagination)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (resetPagination)
                    {
                        GrdMgr.BeginPagination();
                    }
                    // Builds new dates from the same ticks with Kind set to Utc, so no time-zone
                    // conversion happens and the clock value the user entered is sent unchanged.
                    DateTime fechaDesde = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                    DateTime fechaHasta = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);
                    // IsBusy stays true after this returns, and countCallback continues the chain
                    // when the reply arrives.
                    BrickControlService.Begin("CountInventarioByFilters", countCallback, null, AlmacenSeleccionado.Tipo, AlmacenSeleccionado.CodAlmacen, AlmacenSeleccionado.CodEmpresa, Filtro, fechaDesde, fechaHasta, TiposInventarioSel.Key, MovimientosNoIncluidos);
                }
            }
            catch (Exception ex)
            {
                // A failure while starting the call would otherwise leave IsBusy stuck at true and
                // block every later load.
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread through UiThread.BeginInvoke because it touches bound properties
        /// and the grid. On success it does not clear IsBusy, because readCallback does that.
        /// </summary>
        private void countCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<Inventario> result = clientEventArgs.LoadResult<BusinessReadResult<Inventario>>();
                        if (result.IsSuccess)
                        {
                            // Sets the total before the page request so the grid can work out
                            // BeginCount and EndCount from it.
                            GrdMgr.TotalCount = result.Count;
                            // The filters are read again from the properties at this point, not
                            // carried over from the count request.
                            DateTime fechaDesde = new DateTime(FechaDesde.Ticks, DateTimeKind.Utc);
                            DateTime fechaHasta = new DateTime(FechaHasta.Ticks, DateTimeKind.Utc);

                            BrickControlService.Begin("ReadInventarioByFilters", readCallback, null, AlmacenSeleccionado.Tipo, AlmacenSeleccionado.CodAlmacen, AlmacenSeleccionado.CodEmpresa, Filtro, fechaDesde, fechaHasta, TiposInventarioSel.Key, MovimientosNoIncluidos, GrdMgr.BeginCount, GrdMgr.EndCount);
                        }
                        else
                        {
                            // No read follows on this path, so the busy state has to end here.
                            IsBusy = false;
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        // Rethrowing the returned exception sends it through the same catch path
                        // as local errors.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Clears IsBusy first, whatever the result, which ends the busy period started in
        /// loadInventarios.
        /// </summary>
        private void readCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is System.Exception))
                    {
                        BusinessReadResult<Inventario> result = clientEventArgs.LoadResult<BusinessReadResult<Inventario>>();
                        if (result.IsSuccess)
                        {
                            // Replaces the stored page with the new one; later deletes remove rows
                            // from this container.
                            inventarioContainer = result.Objects;
                            GrdMgr.SetSource(typeof(Inventario), inventarioContainer);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.Exception;
                    }
                }
                catch (System.Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Ignored while a load or delete is running. The callback removes whichever grid row is
        /// selected when the reply arrives, so callers pass the selected inventory.
        /// </summary>
        public void borrarInventario(Zalvovex.Renrerix.Core.Almacenes.Almacenes.Inventario inventario)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    BrickControlService.Begin("DeleteInventario", deleteInventarioCallback, null, inventario);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void deleteInventarioCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is System.Exception))
                    {
                        BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            // On success the row is removed from the local container and the grid
                            // is given the source again, with no new server read.
                            inventarioContainer.Remove(GrdMgr.GetSelectedObject() as Inventario);
                            GrdMgr.SetSource(typeof(Inventario), inventarioContainer);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            // If the first business error has at least one field, that first field
                            // goes to ErrorAlBorrar listeners. If not, the combined error message
                            // is shown through MsgException.
                            if (result.BusinessErrors != null && result.BusinessErrors.Count > 0 && result.BusinessErrors[0].Fields != null && result.BusinessErrors[0].Fields.Count > 0)
                            {
                                // With no subscriber, this branch shows nothing to the user.
                                if (ErrorAlBorrar != null)
                                {
                                    ErrorAlBorrar(result.BusinessErrors[0].Fields[0], null);
                                }
                            }
                            else
                            {
                                MsgException = result.getMessageErrors();
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.Exception;
                    }
                }
                catch (System.Exception ex)
                {
                    InformException = ex;
                }
            });
        }
        #endregion
    }
}
