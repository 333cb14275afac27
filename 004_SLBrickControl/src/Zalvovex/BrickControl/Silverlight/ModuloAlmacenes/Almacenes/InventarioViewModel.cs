/*
 * Drives an inventory-count screen: it configures a grid of article lines, pages them in from the
 * BrickControl service, lets the user add articles, saves the whole inventory, and asks the
 * service for an article's adjustment difference. Loading is a chain. loadArticulos asks for a
 * count, countCallback then requests one page, and readCallback binds that page to the grid.
 * Saving sends InventarioSeleccionado with the current container, and its callback starts a fresh
 * load. GrdMgr and InventarioSeleccionado must be set before any of this runs. IsBusy is shared
 * across the chains and stays true from a load or save request until its last callback finishes or
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ServiceModel;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.Seguridad;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.GridManager;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core;
using Zalvovex.WCFClientCommons;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Almacenes
{
    public class InventarioViewModel: ViewModelBase
    {
        /// <summary>
        /// Holds the rows from the last successful read. agregarArticulos appends to it and
        /// screenToObject attaches it for saving, so both expect a read to have completed first.
        /// </summary>
        private BusinessContainer<InventarioArticulo> inventarioArticuloContainer;
        private String descripcion;
        private bool conAjusteDeStock;
        private bool movimientosNoIncluidos;
        private long familia;
        private long familiaSub;
        private long claseGeneral;
        private long claseGeneralSub;
        private long clasificacion;
        private long clasificacionSub;
        /// <summary>
        /// Each column key is both a grid column name and the name of the InventarioArticulo
        /// property it shows.
        /// </summary>
        public const String INVART_DESCRIPCION = "ArticuloDescr";
        private const String INVART_UMCOD = "ArticuloUm";
        private const String INVART_STOCKCALCULADO = "StockCalculado";
        public const String INVART_STOCKREAL = "StockReal";
        public const String INVART_AJUSTE = "AjusteInventario";
        public const String INVART_VALOR_UNITARIO = "ValorUnitario";
        public const String INVART_VALOR = "Valor";
        public const String INVART_MONEDA = "Moneda";
        private const String INVART_MOVNOINCL = "MovimientosNoIncluidos";

        /// <summary>
        /// Sent unchanged to both the count and the read calls.
        /// </summary>
        public String Filtro { get; set; }
        /// <summary>
        /// Supplies the key fields (empresa, tipo de almacén, almacén, fecha, inventario) for every
        /// service call and for each added row.
        /// </summary>
        public Inventario InventarioSeleccionado { get; set; }
        public GridManager GrdMgr { get; set; }
        public String Descripcion
        {
            get { return descripcion; }
            set { descripcion = value; OnPropertyChanged("Descripcion"); }
        }
        public bool ConAjusteDeStock
        {
            get { return conAjusteDeStock; }
            set { conAjusteDeStock = value; OnPropertyChanged("ConAjusteDeStock"); }
        }
        public bool MovimientosNoIncluidos
        {
            get { return movimientosNoIncluidos; }
            // The constant's value equals the property name, so the change notification still
            // matches the binding.
            set { movimientosNoIncluidos = value; OnPropertyChanged(INVART_MOVNOINCL); }
        }
        /// <summary>
        /// The six classification filters are sent in the same order to both the count and the read
        /// operations, so the count and the page it bounds use identical criteria.
        /// </summary>
        public long Familia
        {
            get { return familia; }
            set { familia = value; OnPropertyChanged("Familia"); }
        }
        public long FamiliaSub
        {
            get { return familiaSub; }
            set { familiaSub = value; OnPropertyChanged("FamiliaSub"); }
        }
        public long ClaseGeneral
        {
            get { return claseGeneral; }
            set { claseGeneral = value; OnPropertyChanged("ClaseGeneral"); }
        }
        public long ClaseGeneralSub
        {
            get { return claseGeneralSub; }
            set { claseGeneralSub = value; OnPropertyChanged("ClaseGeneralSub"); }
        }
        public long Clasificacion
        {
            get { return clasificacion; }
            set { clasificacion = value; OnPropertyChanged("Clasificacion"); }
        }
        public long ClasificacionSub
        {
            get { return clasificacionSub; }
            set { clasificacionSub = value; OnPropertyChanged("ClasificacionSub"); }
        }
        /// <summary>
        /// Raised by getAjusteDiferenciaCallback with the returned decimal passed as the sender and
        /// null event args.
        /// </summary>
        public event EventHandler<EventArgs> OnVerificarAjustes;
        public decimal AjusteDiferencia { get; set; }
        public decimal StockRealPrevio { get; set; }

        /// <summary>
        /// Starts with an empty string so the bound description is never null before the user
        /// types.
        /// </summary>
        public InventarioViewModel()
        {
            descripcion = string.Empty;
        }

        /// <summary>
        /// Columns must all be added before Start. The page size comes from the current user's
        /// record-count setting.
        /// </summary>
        public void initGridArticulos()
        {
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = false;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.addHyperLinkColumn(INVART_DESCRIPCION, string.Empty, string.Empty, Translator.Translate("Artículo"), "Text", false, true, 15, 150, true);
            GrdMgr.addColumn(INVART_UMCOD, string.Empty, string.Empty, Translator.Translate("U.M."), false, true, 150, 150);
            GrdMgr.addDecimalColumn(INVART_STOCKCALCULADO, string.Empty, string.Empty, Translator.Translate("Stock Calculado"), false, true, false, 10, 3, 150);
            GrdMgr.addDecimalColumn(INVART_STOCKREAL, string.Empty, string.Empty, Translator.Translate("Stock Real"), false, false, false, 10, 3, 150);
            GrdMgr.addHyperLinkColumn(INVART_AJUSTE, string.Empty, string.Empty, Translator.Translate("Ajuste Inventario"), "Number", false, true, 15, 150, true);
            GrdMgr.addDecimalColumn(INVART_VALOR_UNITARIO, string.Empty, string.Empty, Translator.Translate("Valor Unitario"), false, true, false, 10, 6, 150);
            GrdMgr.addDecimalColumn(INVART_VALOR, string.Empty, string.Empty, Translator.Translate("Valor Total"), false, false, false, 10, 2, 150);
            GrdMgr.addColumn(INVART_MONEDA, string.Empty, string.Empty, Translator.Translate(INVART_MONEDA), false, true, 150, 150);
            GrdMgr.Start();
        }
        /// <summary>
        /// If a load or save is already pending the call is ignored. A true resetPagination calls
        /// BeginPagination before counting, as the save callback does after a successful save.
        /// </summary>
        public void loadArticulos(bool resetPagination)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (resetPagination)
                        GrdMgr.BeginPagination();
                    // The argument order must match the service operation. IsBusy stays true until
                    // readCallback runs or a step fails.
                    BrickControlService.Begin("CountInventarioArticuloByFilters", countCallback, null,
                        InventarioSeleccionado.CodEmpresa, InventarioSeleccionado.TipoAlmacen, InventarioSeleccionado.IdAlmacen, InventarioSeleccionado.Fecha, InventarioSeleccionado.IdInventario, Filtro,
                        ConAjusteDeStock, MovimientosNoIncluidos, Familia, FamiliaSub, ClaseGeneral, ClaseGeneralSub, Clasificacion, ClasificacionSub);
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                InformException = e;
            }
        }

        private void countCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service reply is marshalled to the UI thread because the code below touches
            // bound properties and the grid.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A service fault arrives as the ReturnValue. Rethrowing it routes it into the
                    // same catch that clears IsBusy.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<InventarioArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<InventarioArticulo>>();
                        if (result.IsSuccess)
                        {
                            // The total is stored before the page request, which asks only for
                            // rows from GrdMgr.BeginCount to GrdMgr.EndCount.
                            GrdMgr.TotalCount = result.Count;
                            BrickControlService.Begin("ReadInventarioArticuloByFilters", readCallback, null,
                                InventarioSeleccionado.CodEmpresa, InventarioSeleccionado.TipoAlmacen, InventarioSeleccionado.IdAlmacen, InventarioSeleccionado.Fecha, InventarioSeleccionado.IdInventario, Filtro,
                                GrdMgr.BeginCount, GrdMgr.EndCount, ConAjusteDeStock, MovimientosNoIncluidos, Familia, FamiliaSub, ClaseGeneral, ClaseGeneralSub, Clasificacion, ClasificacionSub);
                        }
                        else
                        {
                            // No read follows on this path, so the busy flag has to be released
                            // here.
                            IsBusy = false;
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                        throw (Exception)clientEventArgs.ReturnValue;
                }
                catch (Exception e)
                {
                    IsBusy = false;
                    InformException = e;
                }
                return;
            });
        }

        private void readCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                // Cleared before any checks, so every outcome of the read ends the busy state.
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<InventarioArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<InventarioArticulo>>();
                        if (result.IsSuccess)
                        {
                            // The whole container is replaced. Rows added through agregarArticulos
                            // but not yet saved are dropped on reload.
                            this.inventarioArticuloContainer = result.Objects;
                            GrdMgr.SetSource(typeof(InventarioArticulo), inventarioArticuloContainer as System.Collections.IEnumerable);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                        throw (Exception)clientEventArgs.ReturnValue;
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }

        /// <summary>
        /// Blocked while another load or save is pending. The payload comes from screenToObject.
        /// </summary>
        public void guardarInventario()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    BrickControlService.Begin("UpdateInventario", updateInventarioCallback, null, screenToObject());
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                InformException = e;
            }
        }

        /// <summary>
        /// On success every row is marked Unchanged and the first page is reloaded. IsBusy is
        /// cleared first so that loadArticulos' busy guard lets the reload through.
        /// </summary>
        private void updateInventarioCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                        if (result.IsSuccess)
                        {
                            // Marks every row Unchanged on the client so their states reflect the
                            // successful save.
                            inventarioArticuloContainer.ToList().ForEach(ia => ia.PersistenceState = PersistenceStateEnum.Unchanged);
                            loadArticulos(true);
                        }
                        else
                        {
                            MsgException = result.getMessageErrors();
                        }
                    }
                    else
                        throw (Exception)clientEventArgs.ReturnValue;
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }

        /// <summary>
        /// Copies the edited description, the current user's code and a modification timestamp onto
        /// the selected inventory, then attaches the current rows.
        /// </summary>
        private Inventario screenToObject()
        {
            Inventario inventario = InventarioSeleccionado;
            inventario.Descripcion = this.Descripcion;
            inventario.UsuarioModificacion = UserInfo.CurrentUser.Codigo;
            inventario.FechaModificacion = new DateTime(DateTime.Now.Ticks, DateTimeKind.Utc);
            inventario.InventarioArticuloContainer = inventarioArticuloContainer;
            return inventario;
        }

        /// <summary>
        /// Duplicates are skipped by IdArticulo against the container, which holds only the loaded
        /// page plus earlier additions. Each new row is added before the next is checked. For ids
        /// 5, 7, 5 with 7 already present, only one row for 5 is added.
        /// </summary>
        public void agregarArticulos(List<AlmArticulo> almArticuloList)
        {
            almArticuloList.ForEach(a1 =>
            {
                if (inventarioArticuloContainer.FirstOrDefault(a2 => a1.IdArticulo == a2.IdArticulo) == null)
                {
                    InventarioArticulo invArt = new InventarioArticulo();
                    invArt.CodEmpresa = InventarioSeleccionado.CodEmpresa;
                    invArt.TipoAlmacen = InventarioSeleccionado.TipoAlmacen;
                    invArt.IdAlmacen = InventarioSeleccionado.IdAlmacen;
                    invArt.Fecha = InventarioSeleccionado.Fecha;
                    invArt.IdInventario = InventarioSeleccionado.IdInventario;
                    invArt.IdArticulo = a1.IdArticulo;
                    invArt.StockCalculado = a1.StockCalculado;
                    // Real stock starts equal to calculated stock, so a new line begins with no
                    // difference until the user edits StockReal.
                    invArt.StockReal = a1.StockCalculado;
                    invArt.Valor = a1.Valor;
                    invArt.Moneda = InventarioSeleccionado.Moneda;
                    invArt.MovimientosNoIncluidos = false;
                    invArt.ArticuloDescr = a1.DescArticulo;
                    invArt.ArticuloUm = a1.UmCod;
                    inventarioArticuloContainer.Add(invArt);
                }
            });
            // Redraws the row selectors so the grid shows the appended rows.
            this.GrdMgr.refreshAllRowSelectors();
        }

        /// <summary>
        /// A null article is ignored. Unlike the load and save methods this does not check IsBusy,
        /// and it sets the flag only after the request has been started.
        /// </summary>
        public void getAjusteDiferencia(InventarioArticulo inventarioArticulo)
        {
            try
            {
                if (inventarioArticulo != null)
                {
                    BrickControlService.Begin("GetAjusteDiferencia", getAjusteDiferenciaCallback, null, inventarioArticulo);
                    IsBusy = true;
                }
            }
            catch (Exception e)
            {
                InformException = e;
            }
        }

        private void getAjusteDiferenciaCallback(Object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The value is handed to subscribers. With no handler attached the result
                        // is discarded.
                        decimal diferencia = clientEventArgs.LoadResult<decimal>();
                        if (OnVerificarAjustes != null)
                            OnVerificarAjustes(diferencia, null);
                    }
                    else
                        throw (Exception)clientEventArgs.ReturnValue;
                }
                catch (Exception e)
                {
                    InformException = e;
                }
            });
        }

    }
}
