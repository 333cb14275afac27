/*
 * Backs an article search grid: it counts and then reads matching AlmArticulo records through
 * remote BrickControlService calls, and shows each page in a GridManager. TipoBusquedaArticulos
 * picks which count and read operations run, and Tag carries the extra parameters that mode needs.
 * GrdMgr must be assigned and initGrid called before loadArticulos, because every step reads
 * paging values from the grid manager. Service replies reach the two callbacks, which switch to
 * the UI thread, update TotalCount and the container, and report failures through OnException.
 * aceptar turns the selected row into a CodeDescription for the caller.
 */
using System;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes.Almacenes;

using WCFBrickControlServices;

using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core.Almacenes;
using System.Collections.Generic;
using Zalvovex.Renrerix.Utils;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.ViewModel;

namespace SolnoRen.CustomControls.Busquedas.Almacenes
{
    public class SearchArticulosViewModel : ViewModelBase
    {
        /// <summary>
        /// Column keys passed to addColumn in initGrid; the grid is bound to the AlmArticulo type
        /// through SetSource, so each key should match a property of that type.
        /// </summary>
        private const String COLUMN1 = "DescArticulo";
        private const String COLUMN2 = "DescFamilia";
        private const String COLUMN3 = "DescFamiliaSub";
        private const String COLUMN4 = "DescClaseGeneral";
        private const String COLUMN5 = "DescClaseGeneralSub";

        
        /// <summary>
        /// Replaced by the result of every successful read and handed again to SetSource, so
        /// outside code holding the old instance will not see new pages.
        /// </summary>
        public BusinessContainer<AlmArticulo> articulosContainer;

        /// <summary>
        /// Values parsed from the ConStockEnOrigen count result; the current page's first and last
        /// entries become the range sent to the stock read.
        /// </summary>
        private List<int> posiciones;

        /// <summary>
        /// The constructor does not create it, so it must be set through GrdMgr before initGrid or
        /// any load, or those calls fail with a null reference.
        /// </summary>
        private GridManager gridManager;

        /// <summary>
        /// Raised with the exception as sender and null arguments, so handlers must read the error
        /// from the sender parameter.
        /// </summary>
        public event EventHandler<EventArgs> OnException;

        #region Tipos busqueda
        /// <summary>
        /// Each value selects a different count and read operation pair in loadArticulos and
        /// countAlmArticuloCallback, and decides what Tag must hold.
        /// </summary>
        public enum TipoBusqueda { Normal, ConStockEnOrigen, ConEntradaEnOrigen, FueraDeInventario };
        #endregion

        #region Propiedades
        /// <summary>
        /// Propiedad del GridManager, la cual permite tener disponible el GridManager desde la View
        /// </summary>
        public GridManager GrdMgr
        {
            get { return gridManager; }
            set { gridManager = value; }
        }

        private String idArticuloFamilia;
        
        public String IdArticuloFamilia
        {
            get { return idArticuloFamilia; }
            set
            {
                // The new value must not be null, because Equals is called on it; assigning the
                // current value again does nothing and raises no notification.
                if (!value.Equals(idArticuloFamilia))
                {
                    idArticuloFamilia = value;
                    // Clearing the subfamily goes through its setter, so a subfamily picked under
                    // the previous family is dropped and its own change notification is raised.
                    IdArticuloFamiliaSub = String.Empty;
                    OnPropertyChanged("IdArticuloFamilia");
                }
            }
        }

        private String idArticuloFamiliaSub;
        public String IdArticuloFamiliaSub
        {
            get { return idArticuloFamiliaSub; }
            set
            {
                // No equality check here, so every assignment raises the notification, including
                // the clearing done by IdArticuloFamilia.
                idArticuloFamiliaSub = value;
                OnPropertyChanged("IdArticuloFamiliaSub");
            }
        }

        private String idClaseGeneral;
        public String IdClaseGeneral
        {
            get { return idClaseGeneral; }
            set
            {
                // Same rule as the family setter: a non-null value is required, and a real change
                // clears IdClaseGeneralSub through its setter.
                if (!value.Equals(idClaseGeneral))
                {
                    idClaseGeneral = value;
                    IdClaseGeneralSub = String.Empty;
                    OnPropertyChanged("IdClaseGeneral");
                }
            }
        }

        private String idClaseGeneralSub;
        public String IdClaseGeneralSub
        {
            get { return idClaseGeneralSub; }
            set
            {
                idClaseGeneralSub = value;
                OnPropertyChanged("IdClaseGeneralSub");
            }
        }

        private String _filtro;
        public String Filtro
        {
            get { return _filtro; }
            set
            {
                _filtro = value;
                OnPropertyChanged("Filtro");
            }
        }

        /// <summary>
        /// Propiedad para establecer con que tipo de operacion se quiere obtener los articulos que se buscan
        /// </summary>
        public TipoBusqueda TipoBusquedaArticulos { get; set; }

        /// <summary>
        /// Sent unchanged as the last argument of the Normal count and Normal paged read calls; no
        /// other mode uses it.
        /// </summary>
        public String Stockeable { get; set; }

        /// <summary>
        /// Mode parameters: for ConStockEnOrigen an object[4] of date, tipoAlmacen, idAlmacen and
        /// codEmpresa; for ConEntradaEnOrigen an object[2] of idCentroCoste and codEmpresa; for
        /// FueraDeInventario an Inventario. Normal ignores it.
        /// </summary>
        public Object Tag { get; set; }
        #endregion Propiedades

        public SearchArticulosViewModel()
            : base()
        {
            IsBusy = false;
            // Starting with an empty string means the first search sends an empty filter rather
            // than null.
            _filtro = String.Empty;
            // An empty container gives initGrid a source to bind before any data has been read.
            articulosContainer = new BusinessContainer<AlmArticulo>();
        }

        /// <summary>
        /// ClearColumns first means calling this again rebuilds the five columns rather than adding
        /// duplicates. Page size comes from UserData.RegistrosGrid, and BeginCount, EndCount and
        /// PageIndex used by the loads follow from it.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            //Configuracion de GridManager
            GrdMgr.ClearColumns();

            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = true;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = false;
            GrdMgr.UseAddRowFeature = false;

            GrdMgr.PagerXamWebGrid = xamWebGridPager;
            GrdMgr.PageSize = UserData.RegistrosGrid;

            #region Definicion de columnas para el grid
            GrdMgr.addColumn(COLUMN1, String.Empty, String.Empty, Utility.Translator.Translate("Artículo"), false, true, 250, 250);
            GrdMgr.addColumn(COLUMN2, String.Empty, String.Empty, Utility.Translator.Translate("Familia"), false, true, 250, 250);
            GrdMgr.addColumn(COLUMN3, String.Empty, String.Empty, Utility.Translator.Translate("Sub Familia"), false, true, 250, 250);
            GrdMgr.addColumn(COLUMN4, String.Empty, String.Empty, Utility.Translator.Translate("Clase General"), false, true, 250, 250);
            GrdMgr.addColumn(COLUMN5, String.Empty, String.Empty, Utility.Translator.Translate("Sub Clase General"), false, true, 250, 250);
            #endregion Definicion de columnas para el grid

            // Pagination and Start run before the source is set, then the empty container is bound
            // and shown; real data arrives only after loadArticulos.
            GrdMgr.BeginPagination();
            GrdMgr.Start();

            GrdMgr.SetSource(typeof(AlmArticulo), articulosContainer);
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Any exception from BeginPagination is passed to OnException instead of reaching the
        /// caller.
        /// </summary>
        public void resetPagination()
        {
            try
            {
                GrdMgr.BeginPagination();
            }
            catch (Exception ex)
            {
                if (OnException != null)
                {
                    OnException(ex, null);
                }
            }  
        }

        /// <summary>
        /// Starts an asynchronous search and returns at once. Normal, ConStockEnOrigen and
        /// ConEntradaEnOrigen ask for a count first and get their page in countAlmArticuloCallback;
        /// FueraDeInventario reads the page directly. Empty ids are sent as 0, and a non-numeric id
        /// makes Int64.Parse throw, which the catch below reports.
        /// </summary>
        public void loadArticulos()
        {
            try
            {
                IsBusy = true;

                if (TipoBusquedaArticulos == TipoBusqueda.Normal)
                {
                    BrickControlService.Begin("CountAlmArticuloByFilter", countAlmArticuloCallback, null,
                        Filtro,
                        String.IsNullOrEmpty(idArticuloFamilia) ? 0 : Int64.Parse(idArticuloFamilia),
                        String.IsNullOrEmpty(idArticuloFamiliaSub) ? 0 : Int64.Parse(idArticuloFamiliaSub),
                        String.IsNullOrEmpty(IdClaseGeneral) ? 0 : Int64.Parse(IdClaseGeneral),
                        String.IsNullOrEmpty(IdClaseGeneralSub) ? 0 : Int64.Parse(IdClaseGeneralSub),
                        true,
                        Stockeable
                        );    
                }
                else if(TipoBusquedaArticulos == TipoBusqueda.ConStockEnOrigen){
                    object[] param = Tag as object[];
                    // Tag must be an object[] of exactly four items; any other shape starts no
                    // request.
                    if (param != null && param.Length == 4){
                        // Keeps the same ticks but marks the value as UTC, so the clock time is
                        // not shifted; 10:00 local is sent as 10:00 UTC.
                        DateTime fecha = new DateTime(Convert.ToDateTime(param[0]).Ticks, DateTimeKind.Utc);
                        String tipoAlmacen = param[1] as String;
                        String idAlmacen = param[2] as String;
                        String codEmpresa = param[3] as String;
                        BrickControlService.Begin("CountAlmArticuloByAlmacenStock", countAlmArticuloCallback, null, Filtro, fecha, tipoAlmacen, idAlmacen, codEmpresa);
                    }
                }
                else if(TipoBusquedaArticulos == TipoBusqueda.ConEntradaEnOrigen){
                    object[] param = Tag as object[];
                    if (param != null && param.Length == 2)
                    {
                        String idCentroCoste = param[0] as String;
                        String codEmpresa = param[1] as String;
                        BrickControlService.Begin("CountAlmArticuloByCentroCosto", countAlmArticuloCallback, null, Filtro, idCentroCoste, codEmpresa);
                    }
                }
                else if (TipoBusquedaArticulos == TipoBusqueda.FueraDeInventario)
                {
                    Inventario invent = Tag as Inventario;

                    if (invent != null)
                    {
                        // No count step for this mode, so the read goes straight to
                        // readAlmArticuloCallback, which takes the total from result.Total
                        // instead.
                        BrickControlService.Begin("ReadAlmArticuloFueraDeInventario", readAlmArticuloCallback, null,
                        Filtro,
                        String.IsNullOrEmpty(idArticuloFamilia) ? 0 : Int64.Parse(idArticuloFamilia),
                        String.IsNullOrEmpty(idArticuloFamiliaSub) ? 0 : Int64.Parse(idArticuloFamiliaSub),
                        String.IsNullOrEmpty(IdClaseGeneral) ? 0 : Int64.Parse(IdClaseGeneral),
                        String.IsNullOrEmpty(IdClaseGeneralSub) ? 0 : Int64.Parse(IdClaseGeneralSub),
                        GrdMgr.BeginCount,
                        GrdMgr.EndCount,
                        invent.CodEmpresa,
                        invent.TipoAlmacen,
                        invent.IdAlmacen,
                        invent.Fecha,
                        invent.IdInventario
                        );
                    }
                }
            }
            catch (Exception ex)
            {
                // Only failures thrown before a request starts land here, so IsBusy is cleared at
                // once rather than by a callback.
                IsBusy = false;

                if (OnException != null)
                {
                    OnException(ex, null);
                }
            }
        }

        /// <summary>
        /// Runs the body on the UI thread because it changes grid and busy state. On a successful
        /// count it sets TotalCount and then starts the read for the current page in the same mode,
        /// so the page bounds reflect the new total.
        /// </summary>
        private void countAlmArticuloCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<AlmArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();

                        if (result.IsSuccess)
                        {
                            // Set before the page read so the pager knows the full size while the
                            // page is being fetched.
                            GrdMgr.TotalCount = result.Count;

                            if (TipoBusquedaArticulos == TipoBusqueda.Normal)
                            {
                                BrickControlService.Begin("ReadAlmArticuloByFilterPagination", readAlmArticuloCallback, null,
                                    Filtro,
                                    String.IsNullOrEmpty(idArticuloFamilia) ? 0 : Int64.Parse(idArticuloFamilia),
                                    String.IsNullOrEmpty(idArticuloFamiliaSub) ? 0 : Int64.Parse(idArticuloFamiliaSub),
                                    String.IsNullOrEmpty(IdClaseGeneral) ? 0 : Int64.Parse(IdClaseGeneral),
                                    String.IsNullOrEmpty(IdClaseGeneralSub) ? 0 : Int64.Parse(IdClaseGeneralSub),
                                    GrdMgr.BeginCount,
                                    GrdMgr.EndCount,
                                    true,
                                    Stockeable
                                    );
                            }
                            else if (TipoBusquedaArticulos == TipoBusqueda.ConStockEnOrigen)
                            {
                                // Other holds integers separated by '|'; a missing or blank value
                                // means nothing to show, so the search ends without a read.
                                if (result.Other != null && result.Other is String && !String.IsNullOrWhiteSpace(result.Other as String))
                                {
                                    String[] itemsPosiciones = (result.Other as String).Split('|');
                                    posiciones = new List<int>();
                                    foreach (var item in itemsPosiciones)
	                                {
		                                posiciones.Add(Int32.Parse(item));
	                                }

                                    // Picks the current page's slice of posiciones. With PageIndex
                                    // 1, PageSize 20 and 50 entries, the start is posiciones[20]
                                    // and the end posiciones[39]; with only 30 entries the end
                                    // falls back to posiciones[29]. A page start past the end of
                                    // the list throws and goes to OnException.
                                    int posicionini = posiciones[GrdMgr.PageIndex * GrdMgr.PageSize];
                                    int posicionfin = GrdMgr.PageIndex * GrdMgr.PageSize + GrdMgr.PageSize - 1 < posiciones.Count ? posiciones[(GrdMgr.PageIndex * GrdMgr.PageSize + GrdMgr.PageSize) - 1] : posiciones[posiciones.Count - 1];

                                    object[] param = Tag as object[];
                                    if (param != null && param.Length == 4)
                                    {
                                        DateTime fecha = new DateTime(Convert.ToDateTime(param[0]).Ticks, DateTimeKind.Utc);
                                        String tipoAlmacen = param[1] as String;
                                        String idAlmacen = param[2] as String;
                                        String codEmpresa = param[3] as String;

                                        BrickControlService.Begin("ReadAlmArticuloByAlmacenStock", readAlmArticuloCallback, null, Filtro, fecha, tipoAlmacen, idAlmacen, codEmpresa, posicionini, posicionfin);
                                    }
                                }
                                else
                                {
                                    IsBusy = false;
                                }                                
                            }
                            else if (TipoBusquedaArticulos == TipoBusqueda.ConEntradaEnOrigen)
                            {
                                object[] param = Tag as object[];
                                if (param != null && param.Length == 2)
                                {
                                    String idCentroCoste = param[0] as String;
                                    String codEmpresa = param[1] as String;
                                    BrickControlService.Begin("ReadAlmArticuloByCentroCosto", readAlmArticuloCallback, null, Filtro, idCentroCoste, codEmpresa, GrdMgr.BeginCount, GrdMgr.EndCount);
                                }
                                else
                                {
                                    IsBusy = false;
                                }
                            }
                            else
                            {
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            IsBusy = false;

                            // A failed count is reported through MsgException, not OnException as
                            // in the read callback.
                            MsgException = result.getMessageErrors();
                        }
                        
                    }
                    else
                    {
                        // Rethrowing sends service faults into the catch below, so they are
                        // reported the same way as local errors.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;

                    if (OnException != null)
                    {
                        OnException(ex, null);
                    }
                }

            });
        }

        /// <summary>
        /// Clears IsBusy first, so the busy state ends whether the read succeeds or fails. On
        /// success the returned objects replace articulosContainer and the grid is rebound and
        /// refreshed.
        /// </summary>
        private void readAlmArticuloCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<AlmArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();

                        if (result.IsSuccess)
                        {
                            if (TipoBusquedaArticulos == TipoBusqueda.FueraDeInventario)
                            {
                                // Only this mode skipped the count call, so its total must come
                                // from the read result.
                                GrdMgr.TotalCount = result.Total;
                            }

                            articulosContainer = result.Objects;

                            GrdMgr.SetSource(typeof(AlmArticulo), articulosContainer);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            // A failed read result is turned into an exception so its messages
                            // reach OnException.
                            throw new Exception(result.getMessageErrors());
                        }

                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    if (OnException != null)
                    {
                        OnException(ex, null);
                    }
                }
            });
        }

        /// <summary>
        /// Does nothing when no row is selected or no handler is given. Otherwise the handler is
        /// called with a CodeDescription as sender: Code from IdArticulo, CodeAlter from Codigo,
        /// Description from Nombre, plus the article itself.
        /// </summary>
        public void aceptar(EventHandler ConfirmDone)
        {
            var article = (AlmArticulo)GrdMgr.GetSelectedObject();

            if (article != null && ConfirmDone != null)
            {
                var code = new CodeDescription
                {
                    Code = article.IdArticulo.ToString(),
                    CodeAlter = article.Codigo,
                    Description = article.Nombre,
                    SelectedObject = article
                };

                ConfirmDone(code, new EventArgs());
            }
        }
        
    }
}
