/*
 * Drives a paged, filtered list of stock items shown in a grid. The constructor fills two option
 * lists, active/inactive and all/product/service. GrdMgr must be assigned before initGrid builds
 * the columns. A load is a two-step service exchange: a count request whose callback stores
 * TotalCount and then requests the current page between GrdMgr.BeginCount and EndCount. IsBusy is
 * set before the count, stays set across both calls and is cleared on failure or when the page
 * arrives. The received page is kept in almArticuloContainer, which the update,
 * delete-confirmation and removal methods edit in place before refreshing the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    /// <summary>
    /// View model for the stock-item list screen; every load and list method dereferences GrdMgr,
    /// so it needs the grid manager assigned first.
    /// </summary>
    public class ArticulosListViewModel : ViewModelBase
    {
        #region Propiedades

        /// <summary>
        /// Free-text filter sent as the first argument of both service calls; starts empty rather
        /// than null.
        /// </summary>
        private string searchText;

        // Combo Activo/Inactivo
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        /// <summary>
        /// Selected active/inactive option; only the key "A" turns into activo = true, any other
        /// key sends false.
        /// </summary>
        private KeyValuePair<string, string> _sel;

        // Combo Articulo/Servicio
        private ObservableCollection<KeyValuePair<string, string>> tipoArticulo;
        /// <summary>
        /// Selected item type; its key ("", "S" or "N") is sent unchanged as the last argument of
        /// both service calls.
        /// </summary>
        private KeyValuePair<string, string> tipoArticuloSel;

        /// <summary>
        /// Family and class filters are held as text; null or empty is sent as 0, any other value
        /// goes through long.Parse when a load starts.
        /// </summary>
        private string idArticuloFamilia;
        private string idArticuloFamiliaSub;
        private string idClaseGeneral;
        private string idClaseGeneralSub;

        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }

        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _sel; }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> TipoArticulo
        {
            get { return tipoArticulo; }
            set
            {
                tipoArticulo = value;
                OnPropertyChanged("TipoArticulo");
            }
        }
        public KeyValuePair<string, string> TipoArticuloSel
        {
            get { return tipoArticuloSel; }
            set
            {
                tipoArticuloSel = value;
                OnPropertyChanged("TipoArticuloSel");
            }
        }
               

        public string IdArticuloFamilia
        {
            get
            {
                return idArticuloFamilia;
            }
            set
            {
                // Only a different value is stored; it clears the subfamily through its property
                // so a subfamily from the previous family is never sent with the new one. Setting
                // the same value raises no notification.
                if (!value.Equals(idArticuloFamilia))
                {
                    idArticuloFamilia = value;
                    IdArticuloFamiliaSub = string.Empty;
                    OnPropertyChanged("IdArticuloFamilia");
                }
            }
        }

        public string IdArticuloFamiliaSub
        {
            get
            {
                return idArticuloFamiliaSub;
            }
            set
            {
                idArticuloFamiliaSub = value;
                OnPropertyChanged("IdArticuloFamiliaSub");
            }
        }

        public string IdClaseGeneral
        {
            get
            {
                return idClaseGeneral;
            }
            set
            {
                // Same rule as the family: a new general class empties IdClaseGeneralSub, which
                // raises its own change notification.
                if (!value.Equals(idClaseGeneral))
                {
                    idClaseGeneral = value;
                    IdClaseGeneralSub = string.Empty;
                    OnPropertyChanged("IdClaseGeneral");
                }
            }
        }

        public string IdClaseGeneralSub
        {
            get
            {
                return idClaseGeneralSub;
            }
            set
            {
                idClaseGeneralSub = value;
                OnPropertyChanged("IdClaseGeneralSub");
            }
        }

        /// <summary>
        /// Grid manager for the list; it must be set before initGrid, the loads, loadEmpty or any
        /// list edit.
        /// </summary>
        public GridManager GrdMgr { get; set; }

        #endregion

        #region Constantes

        public const string COLUMN1 = "DescArticulo";
        public const string COLUMN2 = "UmCod";
        private const string COLUMN3 = "TipoImagen";
        private const string COLUMN4 = "DescFamilia";
        private const string COLUMN5 = "DescFamiliaSub";
        private const string COLUMN6 = "DescClaseGeneral";
        private const string COLUMN7 = "DescClaseGeneralSub";
        /// <summary>
        /// Key of the first entry in the active/inactive option list; comparing SelectionCombo.Key
        /// with it yields the activo flag sent to the service.
        /// </summary>
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";

        #endregion

        #region Constructores

        /// <summary>
        /// Builds both option lists with translated labels and picks the first entry of each, so a
        /// new screen filters on active items of every type. SelectionCombo is set through its
        /// property and raises a notification; the type selection is written straight to its field.
        /// </summary>
        public ArticulosListViewModel()
        {
            IsBusy = false;
            searchText = string.Empty;

            // Inicialización del combo Activo/Inactivo
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Utility.Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Utility.Translator.Translate("Inactivos")));
            SelectionCombo = ItemsCombo[0];

            // Inicialización del combo de Articulo/Servicio
            tipoArticulo = new ObservableCollection<KeyValuePair<string, string>>();
            // The empty key stands for all types and is passed to the service as an empty string.
            tipoArticulo.Add(new KeyValuePair<string, string>("", Utility.Translator.Translate("Todos")));
            tipoArticulo.Add(new KeyValuePair<string, string>("S", Utility.Translator.Translate("Producto")));
            tipoArticulo.Add(new KeyValuePair<string, string>("N", Utility.Translator.Translate("Servicio")));
            tipoArticuloSel = TipoArticulo[0];
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Sets the grid options before adding columns and calls Start last. Page size comes from
        /// the current user's setting. Column keys are item property names, for example
        /// "TipoImagen" for the image column filled by setTipoImagen.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.Autosave = false;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.UseAddRowFeature = false;
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;
            GrdMgr.addHyperLinkColumn(COLUMN1, string.Empty, string.Empty, Utility.Translator.Translate("Artículo"), "Entidad", false, true, 250, 250, true);
            GrdMgr.addColumn(COLUMN2, string.Empty, string.Empty, Utility.Translator.Translate("U.M."), false, true, 250, 150);
            GrdMgr.addImageColumn(COLUMN3, string.Empty, string.Empty, Utility.Translator.Translate("Tipo"), 60);
            GrdMgr.addColumn(COLUMN4, string.Empty, string.Empty, Utility.Translator.Translate("Familia"), false, true, 250, 250);
            GrdMgr.addColumn(COLUMN5, string.Empty, string.Empty, Utility.Translator.Translate("Sub Familia"), false, true, 250, 250);
            GrdMgr.addColumn(COLUMN6, string.Empty, string.Empty, Utility.Translator.Translate("Clase General"), false, true, 250, 250);
            GrdMgr.addColumn(COLUMN7, string.Empty, string.Empty, Utility.Translator.Translate("Sub Clase General"), false, true, 250, 250);
            GrdMgr.Start();
        }

        /// <summary>
        /// Recarga los artículos
        /// </summary>
        public void reloadArticulos()
        {
            try
            {
                // Same busy guard as loadArticulos. BeginPagination is called only when a load can
                // actually start, so a reload asked for during a pending load changes nothing.
                if (!IsBusy)
                {
                    GrdMgr.BeginPagination();
                    loadArticulos();
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        public void loadArticulos()
        {
            try
            {
                if (!IsBusy)
                {
                    // Marks the view model busy before sending, so further load or reload calls
                    // are ignored until a callback or a failure clears the flag.
                    IsBusy = true;
                    bool activo = SelectionCombo.Key.Equals(ESTADO_ACTIVO);
                // Argument order: text, family, subfamily, general class, general subclass,
                // activo, type. Example: family "12" with an empty subfamily is sent as 12 and 0.
                BrickControlService.Begin
                    ("CountAlmArticuloByFilter"
                    , countAlmArticuloCallback
                    , null
                    , searchText
                    , string.IsNullOrEmpty(idArticuloFamilia) ? 0 : long.Parse(idArticuloFamilia)
                    , string.IsNullOrEmpty(idArticuloFamiliaSub) ? 0 : long.Parse(idArticuloFamiliaSub)
                    , string.IsNullOrEmpty(IdClaseGeneral) ? 0 : long.Parse(IdClaseGeneral)
                    , string.IsNullOrEmpty(IdClaseGeneralSub) ? 0 : long.Parse(IdClaseGeneralSub)
                    , activo
                    , TipoArticuloSel.Key);
            }
            }
            catch (Exception ex)
            {
                // Failures before the request leaves, such as long.Parse on non-numeric text,
                // clear IsBusy here; otherwise later loads would stay blocked.
                IsBusy = false;
                InformException = ex;
            }
        }

        private void countAlmArticuloCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service answers off the UI thread, so the handling is marshalled back through
            // UiThread.BeginInvoke before it touches the grid or bound properties.
            UiThread.BeginInvoke
                (
                () =>
                {
                    try
                    {
                        // An exception returned by the service is rethrown so it takes the same
                        // catch path as local failures, which clears IsBusy.
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessReadResult<AlmArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();
                            if (result.IsSuccess)
                            {
                                // The total is stored before the page request so the grid's paging
                                // values are read after it has the count.
                                GrdMgr.TotalCount = result.Count;

                                // Filters are read again here, so the page request uses the field
                                // values at callback time, not necessarily those sent with the
                                // count.
                                bool activo = SelectionCombo.Key.Equals(ESTADO_ACTIVO);

                            BrickControlService.Begin
                                ("ReadAlmArticuloByFilterPagination"
                                , readAlmArticuloByFilterPaginationCallback
                                , null
                                , searchText
                                , string.IsNullOrEmpty(idArticuloFamilia) ? 0 : long.Parse(idArticuloFamilia)
                                , string.IsNullOrEmpty(idArticuloFamiliaSub) ? 0 : long.Parse(idArticuloFamiliaSub)
                                , string.IsNullOrEmpty(IdClaseGeneral) ? 0 : long.Parse(IdClaseGeneral)
                                , string.IsNullOrEmpty(IdClaseGeneralSub) ? 0 : long.Parse(IdClaseGeneralSub)
                                , GrdMgr.BeginCount
                                , GrdMgr.EndCount
                                , activo
                                , TipoArticuloSel.Key);
                            }
                            else
                            {
                                // A failed count ends the exchange here: busy is cleared and the
                                // service's messages are shown instead of requesting a page.
                                IsBusy = false;
                                MsgException = result.getMessageErrors();
                            }
                        }
                        else
                            throw clientEventArgs.ReturnValue as Exception;
                    }
                    catch (Exception ex)
                    {
                    IsBusy = false;
                        InformException = ex;
                    }
                });
        }

        /// <summary>
        /// Items of the page currently bound to the grid. Null until a page arrives or loadEmpty
        /// runs.
        /// </summary>
        private BusinessContainer<AlmArticulo> almArticuloContainer;

        private void readAlmArticuloByFilterPaginationCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke
                (
                () =>
                {
                    // Busy is cleared first, so the load ends whether the page call succeeds,
                    // reports errors or throws.
                    IsBusy = false;
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessReadResult<AlmArticulo> result = clientEventArgs.LoadResult<BusinessReadResult<AlmArticulo>>();
                            if (result.IsSuccess)
                            {
                                // Replaces the whole container, discarding items that
                                // actualizarListado added or changed in the previous one.
                                almArticuloContainer = result.Objects;
                                GrdMgr.SetSource(typeof(AlmArticulo), almArticuloContainer);
                                GrdMgr.Refresh();
                            }
                            else
                            {
                                MsgException = result.getMessageErrors();
                            }
                        }
                        else
                            throw clientEventArgs.ReturnValue as Exception;
                    }
                    catch (Exception ex)
                    {
                        InformException = ex;
                    }
                });
        }

        public void loadEmpty()
        {
            // Binds a fresh empty container so the grid shows no rows and later list edits have a
            // collection to work on.
            almArticuloContainer = new BusinessContainer<AlmArticulo>();
            GrdMgr.SetSource(typeof(AlmArticulo), almArticuloContainer);
            GrdMgr.Refresh();
        }

        /// <summary>
        /// Actualiza el listado con un artículo pasado por parámetro
        /// </summary>
        /// <param name="almArticulo">Artículo a refrescar</param>
        public void actualizarListado(AlmArticulo almArticulo)
        {
            try
            {
                // A null item is ignored.
                if (null != almArticulo)
                {
                    // Looks for an item equal to the given one. On a match it copies the edited
                    // fields into the existing instance and marks it Modified, with no grid
                    // refresh in that branch; otherwise the item is appended and the grid
                    // refreshed.
                    bool nuevo = true;
                    foreach (AlmArticulo a in almArticuloContainer)
                    {
                        if (a.Equals(almArticulo))
                        {
                            a.Codigo = almArticulo.Codigo;
                            a.Nombre = almArticulo.Nombre;
                            a.UmCod = almArticulo.UmCod;
                            a.IvasCod = almArticulo.IvasCod;
                            a.Stockeable = almArticulo.Stockeable;
                            a.ControlaStock = almArticulo.ControlaStock;
                            a.Descripcion = almArticulo.Descripcion;
                            a.Activo = almArticulo.Activo;
                            a.IdArticuloFamilia = almArticulo.IdArticuloFamilia;
                            a.IdArticuloFamiliaSub = almArticulo.IdArticuloFamiliaSub;
                            a.IdArticuloClase1 = almArticulo.IdArticuloClase1;
                            a.IdArticuloClase1Sub = almArticulo.IdArticuloClase1Sub;
                            a.IdClaseGeneral = almArticulo.IdClaseGeneral;
                            a.IdClaseGeneralSub = almArticulo.IdClaseGeneralSub;
                            a.FamiliaNom = almArticulo.FamiliaNom;
                            a.FamiliaSubNom = almArticulo.FamiliaSubNom;
                            // The copied instance is flagged as changed whatever state it had
                            // before.
                            a.PersistenceState = PersistenceStateEnum.Modified;
                            nuevo = false;
                            break;
                        }
                    }
                    if (nuevo)
                    {
                        almArticuloContainer.Add(almArticulo);
                        GrdMgr.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Borra los artículos seleccionados
        /// </summary>
        public void borrarArticulos()
        {
            try
            {
                // Deletion is left to the grid manager; any exception it throws is reported
                // through InformException.
                GrdMgr.Delete();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        public void confirmarBorradoArticulos()
        {
            try
            {
                // Inalterables pasan a modificados, borrados se quedan como están.
                foreach (AlmArticulo AlmArticulo in almArticuloContainer)
                {
                    // Every item not already Deleted becomes Modified before GrdMgr.Confirm runs.
                    if (AlmArticulo.PersistenceState != PersistenceStateEnum.Deleted)
                        AlmArticulo.PersistenceState = PersistenceStateEnum.Modified;
                }
                GrdMgr.Confirm();
                // Busy is set only after Confirm returns; if Confirm throws, the flag keeps its
                // previous value.
                IsBusy = true;
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Borra un artículo de la lista, sea o no sea "Deleted".
        /// </summary>
        /// <param name="almArticulo">Artículo a borrar</param>
        public void borrarArticuloDeListado(AlmArticulo almArticulo)
        {
            if (null != almArticulo)
            {
                // Removes the item from the bound container whatever its persistence state, then
                // refreshes; a null item does nothing.
                almArticuloContainer.Remove(almArticulo);
                GrdMgr.Refresh();
            }
        }

        /// <summary>
        /// Ajusta el tipo de imagen del artículo para aplicarle un icono distintivo para mostrarse en el listado.
        /// </summary>
        /// <param name="almArticulo">Artículo</param>
        public void setTipoImagen(AlmArticulo almArticulo)
        {
            if (null != almArticulo)
            {
                // Stockeable items get the product icon, all others the service icon; the path is
                // what the TipoImagen image column shows.
                almArticulo.TipoImagen = "/SolnoRen;component/Imagenes/" + (almArticulo.Stockeable ? "Almacenes/Product.png" : "Almacenes/Service.png");
            }
        }

        #endregion
    }
}
