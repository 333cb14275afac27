/*
 * Loads one page at a time of planning projects into a grid, filtered by search text, a state
 * combo and tag parameters, and keeps the tag lists that drive the AND and OR tag filters.
 * initGrid must run first: it sets up GrdMgr's options and columns and then starts it.
 * loadProyectos asks the service for a count, and that callback sets the grid's total and then
 * asks for the page between GrdMgr.BeginCount and GrdMgr.EndCount with the same filters. The read
 * callback binds the result to the grid. Both requests share the same filter values, and every
 * service error ends up in InformException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public class PlanificacionGridViewModel : Zalvovex.BrickControl.ViewModel.ViewModelBase
    {
        #region CONSTANTES

        /// <summary>
        /// Grid column keys. The version and date keys match the ObraBCtl properties that
        /// actualizarListado writes, so changes made there appear in those columns.
        /// </summary>
        public const string COL_PROYECTO = "DescripcionObra_CodigoObra";
        private const string COL_EMPRESA = "DescripcionEmpresa_CodigoEmpresa";
        private const string COL_COSTO = "PresupuestoACosto";
        private const string COL_MONEDA = "DescripcionMoneda_CodigoMoneda";
        private const string COL_VERSION = "DescripcionVersion";
        private const string COL_FECHAINICIO = "FechaInicio";
        private const string COL_FECHAFIN = "FechaFin";
        /// <summary>
        /// Entity type sent to ReadTagTipo to get the tag values for projects.
        /// </summary>
        private const string ENTIDAD = "PROJECT";

        #endregion

        #region VARIABLES

        /// <summary>
        /// Holds the last page returned by the service. Each successful non-null read replaces it,
        /// and actualizarListado searches it. It is null until the first such read.
        /// </summary>
        public BusinessContainer<ObraBCtl> proyectosContainer;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Chooses which tag lists readTagTipoCallback rebuilds: 0 rebuilds both, 1 only the AND
        /// list, 2 only the OR list, and any other value leaves both unchanged.
        /// </summary>
        private int _loadTags;
        private string _textBoxSearchText;
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        private KeyValuePair<string, string> _sel;
        /// <summary>
        /// Starts as an empty list, so both service calls get an empty tag filter, not null, until
        /// the setter assigns another list.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();

        #endregion

        #region PROPIEDADES
        public string TextBoxSearchText
        {
            get
            {
                return _textBoxSearchText;
            }
            set
            {
                _textBoxSearchText = value;
                OnPropertyChanged("TextBoxSearchText");
            }
        }

        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get
            {
                return _itemsCombo;
            }
        }
        public KeyValuePair<string, string> SelectionCombo
        {
            get
            {
                return _sel;
            }
            set
            {
                _sel = value;
                OnPropertyChanged("SelectionCombo");
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get
            {
                return _itemsTagsValoresAND;
            }
            set
            {
                _itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get
            {
                return _itemsTagsValoresOR;
            }
            set
            {
                _itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
            }
        }
        public List<string> ListaParametrosTags
        {
            get
            {
                return _listaParametrosTags;
            }
            set
            {
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }
        public int LoadTags
        {
            get
            {
                return _loadTags;
            }
            set
            {
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }
        public Presentation.GridManager.GridManager GrdMgr { get; set; }
        #endregion

        #region INIT

        /// <summary>
        /// Fills the state combo with keys "1" to "8". The selected key is passed unchanged to both
        /// project service calls, and the labels are translated when the view model is built.
        /// </summary>
        public PlanificacionGridViewModel()
        {
            IsBusy = false;
            TextBoxSearchText = string.Empty;
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("1", Utility.Translator.Translate("Todos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("2", Utility.Translator.Translate("En estudio")));
            _itemsCombo.Add(new KeyValuePair<string, string>("3", Utility.Translator.Translate("Pendiente de adjudicación")));
            _itemsCombo.Add(new KeyValuePair<string, string>("4", Utility.Translator.Translate("Adjudicado pendiente de inicio")));
            _itemsCombo.Add(new KeyValuePair<string, string>("5", Utility.Translator.Translate("En ejecución")));
            _itemsCombo.Add(new KeyValuePair<string, string>("6", Utility.Translator.Translate("Finalizados")));
            _itemsCombo.Add(new KeyValuePair<string, string>("7", Utility.Translator.Translate("Finalizado y facturado totalmente")));
            _itemsCombo.Add(new KeyValuePair<string, string>("8", Utility.Translator.Translate("No adjudicados")));

            // Defaults the filter to the first entry, key "1", so a first load before any user
            // choice still sends a valid state key.
            SelectionCombo = ItemsCombo[0];
        }

        #endregion

        #region INIT GRIDS

        /// <summary>
        /// GrdMgr must be assigned before this call, because every line dereferences it.
        /// </summary>
        public void initGrid()
        {
            GrdMgr.Autosave = true;
            GrdMgr.AllowRecordFilter = true;
            GrdMgr.AllowSumary = false;
            GrdMgr.AllowSorting = true;
            GrdMgr.AllowGroupBy = true;
            GrdMgr.AllowDelete = true;
            GrdMgr.UseAddRowFeature = false;

            // The page size comes from the current user's settings, so BeginCount and EndCount in
            // later reads follow that size.
            GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosGrid;

            #region CAMPOS PREDEFINIDOS

            // The project column is the only hyperlink column. The other columns are plain, apart
            // from the two date columns.
            GrdMgr.addHyperLinkColumn(COL_PROYECTO, string.Empty, string.Empty, Utility.Translator.Translate("Proyecto"), "Entidad", false, true, 20, 200, true);
            GrdMgr.addColumn(COL_EMPRESA, string.Empty, string.Empty, Utility.Translator.Translate("Empresa"), false, true, 20, 200);
            GrdMgr.addColumn(COL_COSTO, string.Empty, string.Empty, Utility.Translator.Translate("Control de costes"), false, true, 20, 200);
            GrdMgr.addColumn(COL_MONEDA, string.Empty, string.Empty, Utility.Translator.Translate("Moneda coste"), false, true, 20, 200);
            GrdMgr.addColumn(COL_VERSION, string.Empty, string.Empty, Utility.Translator.Translate("Versión activa"), false, true, 20, 100, System.Windows.HorizontalAlignment.Right);
            GrdMgr.addDateColumn(COL_FECHAINICIO, string.Empty, string.Empty, Utility.Translator.Translate("Fecha inicio"), false, true, 100);
            GrdMgr.addDateColumn(COL_FECHAFIN, string.Empty, string.Empty, Utility.Translator.Translate("Fecha fin"), false, true, 100);
            #endregion

            // Start runs only after every column has been added, so the grid starts with the full
            // column set.
            GrdMgr.Start();
        }
        #endregion

        #region CARGA - BUSQUEDA
        /// <summary>
        /// Calls BeginPagination on the grid before loading, so the page window read later comes
        /// from the grid's state after that call. loadProyectos alone keeps the current window.
        /// </summary>
        public void reloadProyectos()
        {
            try
            {
                GrdMgr.BeginPagination();
                loadProyectos();
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Does nothing when GrdMgr is null. IsBusy is set here and cleared only by the callbacks,
        /// on success or on error.
        /// </summary>
        public void loadProyectos()
        {
            try
            {
                if (GrdMgr != null)
                {
                    IsBusy = true;
                    WCFClient.ServiceAccess.BrickControlService.Begin("CountObrasBCtlPlanificacion", countObrasBCtlCallback, null, TextBoxSearchText, SelectionCombo.Key, ListaParametrosTags, Presentation.Util.UserData.UserName, "");
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Service callbacks are marshalled to the UI thread before they touch grid or bound
        /// properties.
        /// </summary>
        private void countObrasBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The total must be set before the page request, so the grid can size its
                        // paging from the full count.
                        GrdMgr.TotalCount = Convert.ToInt32(clientEventArgs.ReturnValue);
                        // The filter values are read again when this callback runs, not copied
                        // from the count request.
                        WCFClient.ServiceAccess.BrickControlService.Begin("ReadObrasBCtlByFiltroEstadoAndPlanningAndExternalAttributesPagination", readObrasBCtlCallback, null, TextBoxSearchText, SelectionCombo.Key, ListaParametrosTags, Presentation.Util.UserData.UserName, "", GrdMgr.BeginCount, GrdMgr.EndCount);
                    }
                    else
                    {
                        // Rethrowing the returned exception sends it through the same catch, which
                        // clears IsBusy and reports the error.
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        private void readObrasBCtlCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        proyectosContainer = clientEventArgs.LoadResult<BusinessContainer<ObraBCtl>>();
                        // A null result leaves the grid's previous source in place, but the busy
                        // flag is still cleared below.
                        if (proyectosContainer != null)
                        {
                            foreach (ObraBCtl proy in proyectosContainer)
                            {
                                if (proy != null)
                                {
                                    // Stores the translated state text in AuxEstado and leaves
                                    // Estado itself unchanged.
                                    proy.AuxEstado = Utility.Translator.Translate(proy.Estado);
                                }
                            }

                            // The grid is bound to the whole container and then refreshed so the
                            // new page is shown.
                            GrdMgr.SetSource(typeof(ObraBCtl), proyectosContainer);
                            GrdMgr.Refresh();
                        }
                        IsBusy = false;
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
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
        /// Unlike loadProyectos, this never sets IsBusy, so tag loading does not block the view.
        /// </summary>
        public void loadTags()
        {
            try
            {
                WCFClient.ServiceAccess.BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo objTagTipo = clientEventArgs.LoadResult<TagTipo>();
                        // A null tag type or one with no values leaves both lists as they were.
                        if (objTagTipo != null && objTagTipo.Valores.Count > 0)
                        {
                            // Replaces the field with a new collection instead of clearing it.
                            // Example: LoadTags is 2 and there are three values, so only the OR
                            // list becomes three new pairs and the AND list keeps its old items.
                            if (_loadTags == 0 || _loadTags == 1)
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            if (_loadTags == 0 || _loadTags == 2)
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();

                            foreach (var tagValor in objTagTipo.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                    _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tagValor.IdTagValor, tagValor.Nombre));
                                if (_loadTags == 0 || _loadTags == 2)
                                    _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tagValor.IdTagValor, tagValor.Nombre));
                            }
                            // Reassigning through the properties raises change notifications, so
                            // bindings pick up the new collection objects.
                            if (_loadTags == 0 || _loadTags == 1)
                                ItemsTagsValoresAND = _itemsTagsValoresAND;
                            if (_loadTags == 0 || _loadTags == 2)
                                ItemsTagsValoresOR = _itemsTagsValoresOR;
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }

        #endregion

        #region ACTIONS


        /// <summary>
        /// Patches a loaded project in place after planning changes. It does nothing when
        /// objPlanning is null, and errors go to InformException.
        /// </summary>
        public void actualizarListado(PlanningVersiones objPlanning)
        {
            try
            {
                if (objPlanning != null)
                {
                    foreach (ObraBCtl objObra in proyectosContainer)
                    {
                        // Only the first project whose Codigo equals ObrCod is updated, because
                        // the loop breaks after it. If nothing matches, nothing changes.
                        if (objObra.Codigo.Equals(objPlanning.ObrCod))
                        {
                            // The version id is stored as text, for example 3 becomes "3". No grid
                            // refresh is called here.
                            objObra.DescripcionVersion = objPlanning.IdVersion.ToString();
                            objObra.FechaInicio = objPlanning.FechaInicio;
                            objObra.FechaFin = objPlanning.FechaFin;

                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected or the selected object is not an ObraBCtl.
        /// </summary>
        public ObraBCtl getProyectoSeleccionado()
        {
            return GrdMgr.GetSelectedObject() as ObraBCtl;
        }
        #endregion
    }
}
