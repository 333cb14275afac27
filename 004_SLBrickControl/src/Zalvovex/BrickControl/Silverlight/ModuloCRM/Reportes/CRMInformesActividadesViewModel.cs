/*
 * Backs a filtered, paged report of CRM activities: bound properties write each filter choice into
 * fixed slots of two arrays, and load sends copies of those arrays, the selected tag parameters
 * and the grid's current row range to the ReadCRMActividadByFiltersPagination service. Replies
 * arrive through callbacks that switch to the UI thread, clear IsBusy and either feed the
 * GridManager or report the error through MsgException or InformException. GrdMgr must be assigned
 * and initGrid called before load, CargarCuenta or CargarContacto, since all of them use the grid
 * manager. Tag lists, account and contact lookups follow the same begin-call then callback
 * pattern, and their results go to bound properties or to the ehCargarCuenta and ehCargarContacto
 * handlers.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;

#endregion

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    /// <summary>
    /// View model for the activities report screen; it inherits IsBusy, InformException,
    /// MsgException and OnPropertyChanged from ViewModelBase.
    /// </summary>
    public class CRMInformesActividadesViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the last page of activities returned by the server; readCallback replaces it on
        /// each successful read and hands it to the grid as its source.
        /// </summary>
        private BusinessContainer<CRMActividad> _container;

        /// <summary>
        /// Grid manager supplied by the view; every grid, paging and selection operation here goes
        /// through it, so it must be set before use.
        /// </summary>
        private GridManager _grdMgr;

        /// <summary>
        /// Handlers the view subscribes to; CargarCuenta and CargarContacto invoke the account and
        /// contact ones with the loaded entity as sender.
        /// </summary>
        public EventHandler ehCargarOportunidad;
        public EventHandler ehCargarCuenta;
        public EventHandler ehCargarContacto;
        /// <summary>
        /// Positional string filters sent to the server, 22 slots; each bound property setter owns
        /// one index, for example SearchText writes slot 0 and IdMotivoCompletado slot 21.
        /// </summary>
        private string[] filtros;
        /// <summary>
        /// Date filters in four slots: 0 and 1 are the due-date range, 2 and 3 the creation-date
        /// range.
        /// </summary>
        private DateTime[] filtrosFecha;
        /// <summary>
        /// Signature of the message event that procesarMensaje raises, carrying title, text, window
        /// type and button set.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje, Util.Constantes.InformMessageType ventana, Util.Constantes.InformMessageButton button);
        public event OnMessageErrorHandler OnMessageError;
        /// <summary>
        /// Entity code passed to ReadTagTipo so the server returns the tag type defined for
        /// activities.
        /// </summary>
        private const string ENTIDAD = "CRMACTIVITY";

        /// <summary>
        /// Tag values offered for the AND and OR tag filters; readTagTipoCallback rebuilds one or
        /// both depending on _loadTags.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Tag parameters sent unchanged with every load call as the third service argument.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        /// <summary>
        /// Selects which tag lists readTagTipoCallback refills: 0 both, 1 only the AND list, 2 only
        /// the OR list; any other value refills neither.
        /// </summary>
        private Int32 _loadTags;

        #region Propiedades

        public GridManager GrdMgr
        {
            get
            {
                return _grdMgr;
            }
            set
            {
                _grdMgr = value;
            }
        }

        /// <summary>
        /// Casts the grid's current selection to an activity; a selection of another type makes the
        /// cast throw.
        /// </summary>
        public CRMActividad SelectedObject
        {
            get
            {
                return (CRMActividad)GrdMgr.GetSelectedObject();
            }
        }
        private string searchText;

        /// <summary>
        /// Free-text search; the setter also copies the text into filtros[0] so the next load sends
        /// it.
        /// </summary>
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                searchText = value;
                filtros[0] = value;
                OnPropertyChanged("SearchText");
            }
        }
        private KeyValuePair<string, string> selectedTipoListado;
        /// <summary>
        /// Stores only the key of the chosen pair in filtros[1], for example "Pendientes", while
        /// the display text stays in the view.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoListado
        {
            get { return selectedTipoListado; }
            set
            {
                selectedTipoListado = value;
                filtros[1] = value.Key;
                OnPropertyChanged("SelectedTipoListado");
            }
        }

        private KeyValuePair<string, string> selectedListaDetalle;
        /// <summary>
        /// Key of the chosen period goes to filtros[2]; CargaListaDetalle resets it to the first
        /// entry of the rebuilt list.
        /// </summary>
        public KeyValuePair<string, string> SelectedListaDetalle
        {
            get { return selectedListaDetalle; }
            set
            {
                selectedListaDetalle = value;
                filtros[2] = value.Key;
                OnPropertyChanged("SelectedListaDetalle");
            }
        }

        private DateTime _FechaDesde;
        /// <summary>
        /// Due-date lower bound, kept in filtrosFecha[0]; until set it is DateTime's default value,
        /// which load sends as is.
        /// </summary>
        public DateTime FechaDesde
        {
            get {
                return _FechaDesde;
            }
            set {
                _FechaDesde = value;
                filtrosFecha[0] = value;
            }
        }

        private DateTime _FechaHasta;
        public DateTime FechaHasta
        {
            get
            {
                return _FechaHasta;
            }
            set
            {
                _FechaHasta = value;
                filtrosFecha[1] = value;
            }
        }

        private KeyValuePair<string, string> selectedTipoEstado;
        /// <summary>
        /// Key of the chosen state goes to filtros[5]; it stays null until CargaListaDetalle builds
        /// TiposEstados and selects its first entry.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoEstado
        {
            get { return selectedTipoEstado; }
            set
            {
                selectedTipoEstado = value;
                filtros[5] = value.Key;
                OnPropertyChanged("SelectedTipoEstado");
            }
        }

        private KeyValuePair<string, string> selectedTipoActividad;
        /// <summary>
        /// Key of the chosen activity type goes to filtros[6]; "Todas" is the constructor's default
        /// choice.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoActividad
        {
            get { return selectedTipoActividad; }
            set
            {
                selectedTipoActividad = value;
                filtros[6] = value.Key;
                OnPropertyChanged("SelectedTipoActividad");
            }
        }

        private KeyValuePair<string, string> selectedTipoPrioridad;
        /// <summary>
        /// Priority key goes to filtros[7]; the keys "00", "30" and "60" match the codes
        /// getImageSource maps to priority icons.
        /// </summary>
        public KeyValuePair<string, string> SelectedTipoPrioridad
        {
            get { return selectedTipoPrioridad; }
            set
            {
                selectedTipoPrioridad = value;
                filtros[7] = value.Key;
                OnPropertyChanged("SelectedTipoPrioridad");
            }
        }

        /// <summary>
        /// Write-only filter in practice: the getter returns an empty string and the value lives
        /// only in filtros[8]. IdIdioma, IdContacto, IdOportunidad, OportunidadesAsociadas,
        /// IdCuenta, CuentasAsociadas and IdUsuario follow the same pattern with their own slots.
        /// </summary>
        public string Pais1
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[8] = value;
            }
        }

        public string IdIdioma
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[9] = value;
            }
        }

        string codigoUsuario;
        /// <summary>
        /// User code filter in filtros[10]; the constructor fills it with the current user's code,
        /// so the report starts limited to that user.
        /// </summary>
        public string CodigoUsuario
        {
            get { return codigoUsuario; }
            set
            {
                codigoUsuario = value;
                filtros[10] = value;
                OnPropertyChanged("CodigoUsuario");
            }
        }

        private KeyValuePair<string, string> selectedRelacionadaCon;
        public KeyValuePair<string, string> SelectedRelacionadaCon
        {
            get { return selectedRelacionadaCon; }
            set
            {
                selectedRelacionadaCon = value;
                filtros[11] = value.Key;
                OnPropertyChanged("SelectedRelacionadaCon");
            }
        }

        public string IdContacto
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[12] = value;
            }
        }

        public string IdOportunidad
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[13] = value;
            }
        }

        public string OportunidadesAsociadas
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[14] = value;
            }
        }

        public string IdCuenta
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[15] = value;
            }
        }

        public string CuentasAsociadas
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[16] = value;
            }
        }
        private DateTime _FechaAltaDesde;
        /// <summary>
        /// Creation-date range occupies filtrosFecha[2] and [3], independent of the due-date range
        /// in slots 0 and 1.
        /// </summary>
        public DateTime FechaAltaDesde
        {
            get
            {
                return _FechaAltaDesde;
            }
            set
            {
                _FechaAltaDesde = value;
                filtrosFecha[2] = value;
            }
        }

        private DateTime _FechaAltaHasta;
        public DateTime FechaAltaHasta
        {
            get
            {
                return _FechaAltaHasta;
            }
            set
            {
                _FechaAltaHasta = value;
                filtrosFecha[3] = value;
            }
        }


        /// <summary>
        /// Like the other write-only filters, reads back as empty; the value is kept in
        /// filtros[19].
        /// </summary>
        public string IdUsuario
        {
            get
            {
                return string.Empty;
            }
            set
            {
                filtros[19] = value;
            }
        }

        #region ListaTipoListado

        private ObservableCollection<KeyValuePair<string, string>> tipoListado;
        public ObservableCollection<KeyValuePair<string, string>> TipoListado
        {
            get { return tipoListado; }
            set
            {
                tipoListado = value;
                OnPropertyChanged("TipoListado");
            }
        }
        #endregion

        #region ListaDetalle

        private ObservableCollection<KeyValuePair<string, string>> listaDetalle;
        public ObservableCollection<KeyValuePair<string, string>> ListaDetalle
        {
            get { return listaDetalle; }
            set
            {
                listaDetalle = value;
                OnPropertyChanged("ListaDetalle");
            }
        }
        #endregion

        #region TiposActividades

        private ObservableCollection<KeyValuePair<string, string>> tiposActividades;
        public ObservableCollection<KeyValuePair<string, string>> TiposActividades
        {
            get { return tiposActividades; }
            set
            {
                tiposActividades = value;
                OnPropertyChanged("TiposActividades");
            }
        }
        #endregion


        #region TiposEstados

        private ObservableCollection<KeyValuePair<string, string>> tiposEstados;
        public ObservableCollection<KeyValuePair<string, string>> TiposEstados
        {
            get { return tiposEstados; }
            set
            {
                tiposEstados = value;
                OnPropertyChanged("TiposEstados");
            }
        }
        #endregion

        #region TiposActividades1

        /// <summary>
        /// Object-typed key/value lists filled once in the constructor with the raw activity-type
        /// and state codes, the same codes getImageSource recognises.
        /// </summary>
        private ObservableCollection<KeyValuePair<object, object>> tiposActividades1;
        public ObservableCollection<KeyValuePair<object, object>> TiposActividades1
        {
            get { return tiposActividades1; }
            set
            {
                tiposActividades1 = value;
                OnPropertyChanged("TiposActividades1");
            }
        }
        #endregion

        #region TiposEstados1

        private ObservableCollection<KeyValuePair<object, object>> tiposEstados1;
        public ObservableCollection<KeyValuePair<object, object>> TiposEstados1
        {
            get { return tiposEstados1; }
            set
            {
                tiposEstados1 = value;
                OnPropertyChanged("TiposEstados1");
            }
        }
        #endregion

        #region TiposPrioridades

        private ObservableCollection<KeyValuePair<string, string>> tiposPrioridades;
        public ObservableCollection<KeyValuePair<string, string>> TiposPrioridades
        {
            get { return tiposPrioridades; }
            set
            {
                tiposPrioridades = value;
                OnPropertyChanged("TiposPrioridades");
            }
        }
        #endregion

        #region RelacionadaCon

        private ObservableCollection<KeyValuePair<string, string>> relacionadaCon;
        public ObservableCollection<KeyValuePair<string, string>> RelacionadaCon
        {
            get { return relacionadaCon; }
            set
            {
                relacionadaCon = value;
                OnPropertyChanged("RelacionadaCon");
            }
        }
        #endregion

        #region ItemsTagsValoresAND

        /// <summary>
        /// Setter raises the change notification; readTagTipoCallback assigns through it after
        /// filling the backing field so the view picks up the new list.
        /// </summary>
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
        #endregion

        #region ItemsTagsValoresOR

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
        #endregion


        #region ListaParametrosTags

        /// <summary>
        /// Replacing the list raises a notification, but adding to the existing list does not; load
        /// reads whichever list is current at call time.
        /// </summary>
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
        #endregion

        private long idActividadTipo;

        /// <summary>
        /// Zero means no type filter: the setter stores null in filtros[20]; any other value is
        /// stored as text, for example 42 becomes "42".
        /// </summary>
        public long IdActividadTipo
        {
            get { return idActividadTipo; }
            set
            {
                idActividadTipo = value;
                filtros[20] = (value != 0) ? value.ToString() : null;
                OnPropertyChanged("IdActividadTipo");
            }
        }

        private long idMotivoCompletado;

        /// <summary>
        /// Same zero-to-null rule as IdActividadTipo, written to filtros[21].
        /// </summary>
        public long IdMotivoCompletado
        {
            get { return idMotivoCompletado; }
            set
            {
                idMotivoCompletado = value;
                filtros[21] = (value != 0) ? value.ToString() : null;
                OnPropertyChanged("IdMotivoCompletado");
            }
        }

        /// <summary>
        /// Setting this only records the choice; the mode takes effect when the next ReadTagTipo
        /// reply is handled.
        /// </summary>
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

        #endregion

        /// <summary>
        /// Builds the fixed option lists with translated captions and selects a default in each, so
        /// filtros already carries a usable set of keys before the first load.
        /// </summary>
        public CRMInformesActividadesViewModel()
        {
            IsBusy = false;
            // Both arrays must exist before any property setter below runs, since every setter
            // writes into them.
            filtros = new string[22];
            filtrosFecha = new DateTime[4];
            //Lista tipos listado
            tipoListado = new ObservableCollection<KeyValuePair<string, string>>();
            tipoListado.Add(new KeyValuePair<string, string>("Pendientes", Utility.Translator.Translate("Pendientes")));
            tipoListado.Add(new KeyValuePair<string, string>("Futuras", Utility.Translator.Translate("Futuras")));
            tipoListado.Add(new KeyValuePair<string, string>("Completadas", Utility.Translator.Translate("Completadas")));
            tipoListado.Add(new KeyValuePair<string, string>("Todas", Utility.Translator.Translate("Todas")));
            // Goes through the property, so filtros[1] becomes "Pendientes"; the same holds for
            // the defaults of activity type, priority and relation below.
            SelectedTipoListado = TipoListado[0];

            // Lista Tipos Actividades
            tiposActividades = new ObservableCollection<KeyValuePair<string, string>>();
            tiposActividades.Add(new KeyValuePair<string, string>("Todas", Utility.Translator.Translate("Todas")));
            tiposActividades.Add(new KeyValuePair<string, string>("TAR", Utility.Translator.Translate("Tarea")));
            tiposActividades.Add(new KeyValuePair<string, string>("LLA", Utility.Translator.Translate("Llamado")));
            tiposActividades.Add(new KeyValuePair<string, string>("EVE", Utility.Translator.Translate("Evento")));
            SelectedTipoActividad = TiposActividades[0];

            // Lista Tipos Prioridades
            tiposPrioridades = new ObservableCollection<KeyValuePair<string, string>>();
            tiposPrioridades.Add(new KeyValuePair<string, string>("Todas", Utility.Translator.Translate("Todas")));
            tiposPrioridades.Add(new KeyValuePair<string, string>("00", Utility.Translator.Translate("Prioridad Alta")));
            tiposPrioridades.Add(new KeyValuePair<string, string>("30", Utility.Translator.Translate("Prioridad Media")));
            tiposPrioridades.Add(new KeyValuePair<string, string>("60", Utility.Translator.Translate("Prioridad Baja")));
            SelectedTipoPrioridad = TiposPrioridades[0];

            //Lista Tipos Actividades para el detalle
            tiposActividades1 = new ObservableCollection<KeyValuePair<object, object>>();
            tiposActividades1.Add(new KeyValuePair<object, object>("TAR", Utility.Translator.Translate("Tarea")));
            tiposActividades1.Add(new KeyValuePair<object, object>("LLA", Utility.Translator.Translate("Llamado")));
            tiposActividades1.Add(new KeyValuePair<object, object>("EVE", Utility.Translator.Translate("Evento")));

            //Lista Tipos Estados para el detalle
            tiposEstados1 = new ObservableCollection<KeyValuePair<object, object>>();
            tiposEstados1.Add(new KeyValuePair<object, object>("NOIN", Utility.Translator.Translate("No iniciada")));
            tiposEstados1.Add(new KeyValuePair<object, object>("PROC", Utility.Translator.Translate("En proceso")));
            tiposEstados1.Add(new KeyValuePair<object, object>("COMP", Utility.Translator.Translate("Completada con éxito")));
            tiposEstados1.Add(new KeyValuePair<object, object>("COMS", Utility.Translator.Translate("Completada sin éxito")));

            //Lista Relacionada con
            relacionadaCon = new ObservableCollection<KeyValuePair<string, string>>();
            relacionadaCon.Add(new KeyValuePair<string, string>("Todos", Utility.Translator.Translate("Todos")));
            relacionadaCon.Add(new KeyValuePair<string, string>("OPO", Utility.Translator.Translate("Oportunidad")));
            relacionadaCon.Add(new KeyValuePair<string, string>("CUE", Utility.Translator.Translate("Cuenta")));

            SelectedRelacionadaCon = RelacionadaCon[0];

            // Assigned to the field, bypassing the setter, so filtros[0] stays null until the view
            // sets SearchText.
            searchText = string.Empty;

            // Requires UserInfo.CurrentUser to be set when the view model is created; through the
            // setter it also fills filtros[10].
            CodigoUsuario = UserInfo.CurrentUser.Codigo;

            // Starts with an empty container; it is replaced by the first successful read.
            _container = new BusinessContainer<CRMActividad>();
        }

        /// <summary>
        /// Rebuilds the period and state lists to match the listing type; indice follows
        /// TipoListado's order (0 pending, 1 future, 2 completed, 3 all).
        /// </summary>
        public void CargaListaDetalle(int indice)
        {
            // A new collection is created for every index, but only cases 0 and 1 fill it and
            // notify; for 2, 3 or an unknown index the view keeps showing the previous list and
            // SelectedListaDetalle, with filtros[2], keeps its last key.
            listaDetalle = new ObservableCollection<KeyValuePair<string, string>>();

            // Only cases 2 and 3 trigger a reload here; after cases 0 and 1 the caller decides
            // when to call load.
            switch (indice)
            {
                case 0:
                    listaDetalle.Add(new KeyValuePair<string, string>("Todos", Utility.Translator.Translate("Todos")));
                    listaDetalle.Add(new KeyValuePair<string, string>("Hoy", Utility.Translator.Translate("Hoy")));
                    listaDetalle.Add(new KeyValuePair<string, string>("UltimaSemana", Utility.Translator.Translate("Última semana")));
                    listaDetalle.Add(new KeyValuePair<string, string>("UltimoMes", Utility.Translator.Translate("Último mes")));
                    listaDetalle.Add(new KeyValuePair<string, string>("UltimoSemestre", Utility.Translator.Translate("Último semestre")));
                    listaDetalle.Add(new KeyValuePair<string, string>("UltimoAño", Utility.Translator.Translate("Último año")));

                    // Lista Tipos Estados
                    tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                    tiposEstados.Add(new KeyValuePair<string, string>("Todos", Utility.Translator.Translate("Todos")));
                    tiposEstados.Add(new KeyValuePair<string, string>("NoIniciada", Utility.Translator.Translate("No iniciada")));
                    tiposEstados.Add(new KeyValuePair<string, string>("EnProceso", Utility.Translator.Translate("En proceso")));


                    OnPropertyChanged("ListaDetalle");
                    SelectedListaDetalle = ListaDetalle[0];
                    OnPropertyChanged("TiposEstados");
                    SelectedTipoEstado = TiposEstados[0];
                    break;

                // Future activities get forward-looking periods in place of the past ones from
                // case 0, with the same states.
                case 1:
                    listaDetalle.Add(new KeyValuePair<string, string>("Todos", Utility.Translator.Translate("Todos")));
                    listaDetalle.Add(new KeyValuePair<string, string>("ProximaSemana", Utility.Translator.Translate("Próxima semana")));
                    listaDetalle.Add(new KeyValuePair<string, string>("ProximoMes", Utility.Translator.Translate("Próximo mes")));
                    listaDetalle.Add(new KeyValuePair<string, string>("ProximoSemestre", Utility.Translator.Translate("Próximo semestre")));
                    listaDetalle.Add(new KeyValuePair<string, string>("ProximoAño", Utility.Translator.Translate("Próximo año")));

                    // Lista Tipos Estados
                    tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                    tiposEstados.Add(new KeyValuePair<string, string>("Todos", Utility.Translator.Translate("Todos")));
                    tiposEstados.Add(new KeyValuePair<string, string>("NoIniciada", Utility.Translator.Translate("No iniciada")));
                    tiposEstados.Add(new KeyValuePair<string, string>("EnProceso", Utility.Translator.Translate("En proceso")));

                    OnPropertyChanged("ListaDetalle");
                    SelectedListaDetalle = ListaDetalle[0];
                    OnPropertyChanged("TiposEstados");
                    SelectedTipoEstado = TiposEstados[0];
                    break;

                // Completed listing offers only completion states; its default key "Completadas"
                // goes to filtros[5].
                case 2:
                    //Lista Tipos Estados
                    tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                    tiposEstados.Add(new KeyValuePair<string, string>("Completadas", Utility.Translator.Translate("Completadas")));
                    tiposEstados.Add(new KeyValuePair<string, string>("CompletadasConExito", Utility.Translator.Translate("Completadas con éxito")));
                    tiposEstados.Add(new KeyValuePair<string, string>("CompletadasSinExito", Utility.Translator.Translate("Completadas sin éxito")));

                    OnPropertyChanged("TiposEstados");
                    SelectedTipoEstado = TiposEstados[0];
                    // Reloads from the first page, since reset is true, with the new state filter.
                    load(true);
                    break;

                case 3:
                    // Lista Tipos Estados
                    tiposEstados = new ObservableCollection<KeyValuePair<string, string>>();
                    tiposEstados.Add(new KeyValuePair<string, string>("Todos", Utility.Translator.Translate("Todos")));
                    tiposEstados.Add(new KeyValuePair<string, string>("NoIniciada", Utility.Translator.Translate("No iniciada")));
                    tiposEstados.Add(new KeyValuePair<string, string>("EnProceso", Utility.Translator.Translate("En proceso")));
                    tiposEstados.Add(new KeyValuePair<string, string>("CompletadasConExito", Utility.Translator.Translate("Completadas con éxito")));
                    tiposEstados.Add(new KeyValuePair<string, string>("CompletadasSinExito", Utility.Translator.Translate("Completadas sin éxito")));

                    OnPropertyChanged("TiposEstados");
                    SelectedTipoEstado = TiposEstados[0];
                    load(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Permite iniciar el control del grid
        /// </summary>
        /// <param name="xamWebGridPager"></param>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            // Configures the grid in a fixed order: options first, then columns, then Start; Start
            // runs after every column is added.
            try
            {
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // Page size comes from the current user's report setting, so each load asks for at
                // most that many rows.
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.AllowSumary = true;
                // Clearing first keeps columns from doubling if initGrid runs again on the same
                // grid manager.
                GrdMgr.ClearColumns();
                // Column keys are CRMActividad property names; the image columns show the paths
                // getImageSource writes into ImagenTipoActividad, ImagenEstado and
                // ImagenPrioridad.
                GrdMgr.addHyperLinkColumn("Asunto", string.Empty, string.Empty, Utility.Translator.Translate("Asunto"), "Entidad", false, true, 250, 250, true);
                GrdMgr.addImageColumn("ImagenTipoActividad", string.Empty, string.Empty, "Tipo", 25);
                GrdMgr.addHyperLinkColumn("NombreCompuestoRelacion", string.Empty, string.Empty, Utility.Translator.Translate("Relacionada con"), "Entidad", false, true, 250, 250, true);
                GrdMgr.addColumn("Vencimiento", string.Empty, string.Empty, Utility.Translator.Translate("Vencimiento"), false, true, 120, 120);
                GrdMgr.addColumn("TipoActividadCompleto", "", "", Utility.Translator.Translate("Tipo"), false, true, 350, 200);
                GrdMgr.addImageColumn("ImagenEstado", string.Empty, string.Empty, "Estado", 100, 16, 16);
                GrdMgr.addColumn("MotivoCompletadoCompleto", "", "", Utility.Translator.Translate("Motivo"), false, true, 350, 200);
                GrdMgr.addImageColumn("ImagenPrioridad", string.Empty, string.Empty, Utility.Translator.Translate("Prioridad"), 100, 16, 16);
                GrdMgr.addHyperLinkColumn("NombreCompuestoContacto", string.Empty, string.Empty, Utility.Translator.Translate("Contacto"), "Entidad", false, true, 250, 250, true);
                GrdMgr.addColumn("TelefonoFijoContacto", "", "", Utility.Translator.Translate("Teléfono fijo"), false, true, 350, 200);
                GrdMgr.addColumn("TelefonoMovilContacto", "", "", Utility.Translator.Translate("Teléfono móvil"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("MailContacto", "", "", Utility.Translator.Translate("Mail"), "Mail", false, true, 350, 200, true);
                GrdMgr.addTextSearchColumn("IdIdioma", "", "", Utility.Translator.Translate("Idioma"), "Idiomas", false, true, 200);
                GrdMgr.addColumn("NombrePais", "", "", Utility.Translator.Translate("País"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Asignada", "", "", Utility.Translator.Translate("Asignada a"), "Mail", false, true, 350, 200, true);
                GrdMgr.addHyperLinkColumn("Usuario", "", "", Utility.Translator.Translate("Creada por"), "Mail", false, true, 350, 200, true);
                GrdMgr.addColumn("FechaAlta", "", "", Utility.Translator.Translate("Fecha alta"), false, true, 350, 200);


                GrdMgr.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }


        /// <summary>
        /// Sends the current filters and the grid's row range to the server; the reply is handled
        /// in readCallback.
        /// </summary>
        public void load(bool reset)
        {
            try
            {
                // Set before the call and cleared either in readCallback or in the catch below, if
                // starting the call throws.
                IsBusy = true;
                // Copies the arrays into lists, so later filter edits do not change the values
                // already sent.
                List<string> list = new List<string>();
                for (Int32 i = 0; i < filtros.Length; i++)
                {
                    list.Add(filtros[i]);
                }
                List<DateTime> dateList = new List<DateTime>();
                for (Int32 i = 0; i < filtrosFecha.Length; i++)
                {
                    dateList.Add(filtrosFecha[i]);
                }
                // With reset true the grid restarts pagination before BeginCount and EndCount are
                // read, so the range sent reflects the restart; with false the grid's current
                // range is sent.
                if (reset)
                {
                    GrdMgr.BeginPagination();
                }
                // Arguments are passed by position: filter strings, dates, tag parameters, first
                // and last row index.
                BrickControlService.Begin("ReadCRMActividadByFiltersPagination", new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readCallback), null, list, dateList, ListaParametrosTags, GrdMgr.BeginCount, GrdMgr.EndCount);
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                InformException = ex;
            }
        }
        /// <summary>
        /// Permite obtener el listado de objetos del tipo CRMActividad desde el servidor
        /// </summary>
        private void readCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service callback runs off the UI thread; everything touching bound properties
            // and the grid is marshalled back to it.
            UiThread.BeginInvoke(() =>
                {

                    // Cleared before any check so the busy indicator stops on success, server
                    // error and exception alike.
                    IsBusy = false;
                    try
                    {
                        // A service failure comes back as an exception in ReturnValue; rethrowing
                        // it routes it to the same catch as deserialisation errors.
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            BusinessReadResult<CRMActividad> actividades = clientEventArgs.LoadResult<BusinessReadResult<CRMActividad>>();
                            if (actividades.IsSuccess)
                            {
                                // Success replaces the container, sets the total row count the
                                // pager uses, then rebinds and refreshes the grid.
                                _container = actividades.Objects;

                                GrdMgr.TotalCount = actividades.Total;
                                GrdMgr.SetSource(typeof(CRMActividad), _container);
                                GrdMgr.Refresh();
                            }
                            else
                            {
                                // A read the server reports as unsuccessful shows its messages
                                // instead of touching the grid, so the previous page stays
                                // visible.
                                MsgException = actividades.getMessageErrors();
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as Exception;
                        }
                    }
                    catch (Exception e)
                    {
                        InformException = e;
                    }
                });
        }

        /// <summary>
        /// Requests the activity tag type and its values; the reply is handled by
        /// readTagTipoCallback. IsBusy is not changed by this call.
        /// </summary>
        public void loadTags()
        {
            try
            {
                // OnlyObject is passed through to the server as the instance entity type for the
                // lookup.
                BrickControlService.Begin("ReadTagTipo", new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readTagTipoCallback), null,
                                            ENTIDAD, InstanceEntityType.OnlyObject);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
                {
                    try
                    {
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();
                            // A null tag type or one with no values leaves both lists as they
                            // were.
                            if (tagTipo != null && tagTipo.Valores.Count > 0)
                            {
                                // Fresh collections are created only for the lists selected by
                                // _loadTags; for example with mode 1 only the AND list is rebuilt
                                // and the OR list keeps its items.
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                                }
                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                                }
                                // Each value becomes an (IdTagValor, Nombre) pair; with mode 0 and
                                // three values, both lists end with the same three pairs.
                                foreach (TagTipoValor tagTipoValor in tagTipo.Valores)
                                {
                                    if (_loadTags == 0 || _loadTags == 1)
                                    {
                                        _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tagTipoValor.IdTagValor, tagTipoValor.Nombre));
                                    }
                                    if (_loadTags == 0 || _loadTags == 2)
                                    {
                                        _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tagTipoValor.IdTagValor, tagTipoValor.Nombre));
                                    }
                                   
                                }
                                // Assigning through the properties raises the change notifications
                                // the view needs, which filling the backing fields did not.
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    ItemsTagsValoresAND = _itemsTagsValoresAND;
                                }
                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    ItemsTagsValoresOR = _itemsTagsValoresOR;
                                }
                            }
                        }
                        else
                        {
                            throw clientEventArgs.ReturnValue as Exception;
                        }
                    }
                    catch (Exception e)
                    {
                        InformException = e;
                    }
                });
        }

        /// <summary>
        /// Forwards a message to the OnMessageError subscribers; with none attached it does
        /// nothing.
        /// </summary>
        public void procesarMensaje(string titulo, string mensaje, Util.Constantes.InformMessageType ventana, Util.Constantes.InformMessageButton button)
        {
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }


        /// <summary>
        /// Metodo para cargar la cuenta de la actividad
        /// </summary>
        public void CargarCuenta()
        {
            // Loads the account of the selected activity; the reply is passed to ehCargarCuenta by
            // readCrmCuentaCallback.
            try
            {
                IsBusy = true;
                // Reads IdCuenta from the grid selection; a null selection makes this member
                // access throw, which lands in the catch below.
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto",
                                          new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                              readCrmCuentaCallback), null, ((CRMActividad)GrdMgr.GetSelectedObject()).IdCuenta);
            }
            catch (Exception)
            {
                // Any failure before the call starts clears the busy flag and shows a fixed
                // translated message, not the exception details.
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }

        }

        private void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Marshalled to the UI thread because the handler and the bound properties belong to
            // it.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmCuentas crmCuenta = clientEventArgs.LoadResult<CrmCuentas>();

                        // The loaded account is passed as the sender argument; without a
                        // subscriber the result is discarded.
                        if (ehCargarCuenta != null)
                        {
                            ehCargarCuenta(crmCuenta, clientEventArgs);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception)
                {
                    // Any error in the reply is reduced to the same fixed message used when the
                    // request fails to start.
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer Cuenta");
                }
            });
        }

        /// <summary>
        /// Metodo para cargar el contacto
        /// </summary>
        public void CargarContacto()
        {
            try
            {
                IsBusy = true;
                // Same pattern as CargarCuenta but keyed on IdContacto of the selected activity;
                // start-up failures go to InformException.
                BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto",
                                          new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(
                                              readCrmContactoCallback), null, ((CRMActividad)GrdMgr.GetSelectedObject()).IdContacto);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void readCrmContactoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Reply is handled on the UI thread; the contact goes to ehCargarContacto, and errors
            // go to InformException.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmContacto crmContacto = clientEventArgs.LoadResult<CrmContacto>();

                        if (ehCargarContacto != null)
                        {
                            ehCargarContacto(crmContacto, clientEventArgs);
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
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
        /// Fills the three image path properties of one activity from its type, state and priority
        /// codes; a null activity is ignored.
        /// </summary>
        public void getImageSource(CRMActividad cRMActividad)
        {
            if (cRMActividad != null)
            {
                // Type codes match those in TiposActividades: TAR task, LLA call, EVE event.
                switch (cRMActividad.TipoActividad)
                {
                    case "TAR":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Task.png";
                        break;
                    case "LLA":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Call.png";
                        break;
                    case "EVE":
                        cRMActividad.ImagenTipoActividad = "/SolnoRen;component/Imagenes/CRM/Actividades/Event.png";
                        break;
                    // An unknown code leaves the existing image path untouched instead of clearing
                    // it.
                    default:
                        break;
                }

                // State codes are the ones listed in TiposEstados1: PROC, NOIN, COMP and COMS.
                switch (cRMActividad.Estado)
                {
                    case "PROC":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/InProcess.png";
                        break;
                    case "NOIN":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/NoStart.png";
                        break;
                    case "COMP":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/CompletedWithSuccess.png";
                        break;
                    case "COMS":
                        cRMActividad.ImagenEstado = "/SolnoRen;component/Imagenes/CRM/Actividades/CompletedWithNoSuccess.png";
                        break;
                    default:
                        break;
                }

                // Priority codes match the TiposPrioridades keys, for example "30" selects the
                // medium icon.
                switch (cRMActividad.Prioridad)
                {
                    case "00":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/High.png";
                        break;
                    case "30":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/Medium.png";
                        break;
                    case "60":
                        cRMActividad.ImagenPrioridad = "/SolnoRen;component/Imagenes/CRM/Actividades/Low.png";
                        break;
                    default:
                        break;
                }
            }
        }

    }
}
