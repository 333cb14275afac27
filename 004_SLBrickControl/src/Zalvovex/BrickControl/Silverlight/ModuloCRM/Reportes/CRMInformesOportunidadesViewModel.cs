/*
 * Backs a filterable, paged opportunity listing. The filter properties write their values into two
 * positional arrays. load copies those arrays, together with ListaParametrosTags and the grid's
 * page bounds, into an asynchronous ReadCRMInformesOportunidades call, and readCallback places the
 * returned rows into the grid. The column set depends on SelectionInformacionDe and is rebuilt by
 * EstablecerColumnasGrid before every load. Side loads fill the state combo, the two tag lists
 * and, for the selected row, an opportunity handed to ehCargarCuenta or ehCargarContacto. GrdMgr
 * must be assigned before initGrid or load, and every service callback is marshalled to the UI
 * thread before it touches bound state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Zalvovex.BrickControl.ViewModel;
using Utility;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.WCFClientCommons;
using System.Windows.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.GridManager;
using System.Windows;
namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    /// <summary>
    /// Filter state lives in filtros and filtrosfecha. Each setter's main job is to copy its value
    /// into a fixed slot, so the slot index, not the property name, is what the request carries.
    /// Most setters raise no PropertyChanged, so changing them from code does not refresh bound
    /// controls.
    /// </summary>
    public class CRMInformesOportunidadesViewModel : ViewModelBase
    {
        #region Variables
        /// <summary>
        /// Holds the rows of the last successful report read. readCallback replaces it and hands it
        /// to GrdMgr.SetSource.
        /// </summary>
        private BusinessContainer<CrmOportunidades> _container;
        /// <summary>
        /// Grid helper supplied from outside through GrdMgr. Nothing in this class creates it, so
        /// initGrid, load, SelectedObject and the two row loads all need it assigned first.
        /// </summary>
        private GridManager _grdMgr;

        #region Filtros
        /// <summary>
        /// Text filters sent positionally to the report service: 49 slots, created in the
        /// constructor and indexed 0 to 48 by the setters below. A slot no setter has written stays
        /// null and travels as null. Two properties sharing an index would overwrite each other, so
        /// a new filter needs a free index.
        /// </summary>
        private String[] filtros;

        /// <summary>
        /// Date filters sent alongside filtros, in 10 slots: 0-1 FechaCierre, 2-3 FechaEntrega, 4-5
        /// FechaAlta, 6-7 WFechaEntrega, 8-9 WFechaDevolucion, each pair Desde then Hasta. Slots
        /// never assigned hold default(DateTime), and that value is what the request carries.
        /// </summary>
        private DateTime[] filtrosfecha;
        #endregion
        #endregion
        #region Propiedades
        /// <summary>
        /// Gestiona el grid del Módulo CRM
        /// </summary>
        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            // Plain assignment with no PropertyChanged. The owner must set this before initGrid or
            // load, which dereference it without a null check.
            set
            {
                _grdMgr = value;
            }
        }
        /// <summary>
        /// Obtiene el objeto seleccionado en el grid
        /// </summary>
        public CrmOportunidades SelectedObject
        {
            get
            {
                // Casts whatever GrdMgr reports as selected. A selected object of any other type
                // throws InvalidCastException here.
                return (CrmOportunidades)GrdMgr.GetSelectedObject();
            }
        }

        #region Filtros
        private KeyValuePair<String, String> _selectionCombo;
        public KeyValuePair<String, String> SelectionCombo
        {
            get
            {
                return _selectionCombo;
            }
            set
            {
                // Slot 0 gets the entry's key, not its display text. The constructor starts it at
                // the Activos entry, so a fresh request sends ESTADO_ACTIVO in slot 0.
                _selectionCombo = value;
                filtros[0] = value.Key;
            }
        }
        private KeyValuePair<String, String> _selClasif;
        public KeyValuePair<String, String> SelectionComboClasif
        {
            get
            {
                return _selClasif;
            }
            set
            {
                _selClasif = value;
                filtros[1] = value.Key;
            }
        }
        private KeyValuePair<String, String> _selEstado;
        public KeyValuePair<String, String> SelectionComboEstado
        {
            get
            {
                return _selEstado;
            }
            set
            {
                _selEstado = value;
                filtros[2] = value.Key;
                OnPropertyChanged("SelectionComboEstado");
            }
        }
        private int _SelectionStart;
        public int SelectionStart
        {
            get
            {
                return _SelectionStart;
            }
            set
            {
                _SelectionStart = value;
                // Stored as text in slot 3, e.g. 0 becomes "0". The constructor never sets this,
                // so slot 3 stays null until the view assigns it.
                filtros[3] = value.ToString();
            }
        }
        private int _SelectionEnd;
        public int SelectionEnd
        {
            get
            {
                return _SelectionEnd;
            }
            set
            {
                _SelectionEnd = value;
                // Slot 4 as text. The constructor sets 100, so a fresh request carries "100" here.
                filtros[4] = value.ToString();
            }
        }
        public String IdUsuarioAsig
        {
            get
            {
                // The getter returns an empty string whatever was set. The value is kept only in
                // slot 5 and cannot be read back through this property; the other string filters
                // below that return "" follow the same pattern.
                return "";
            }
            set
            {
                filtros[5] = value;
            }
        }
        public String OrigenDato
        {
            get
            {
                return "";
            }
            set
            {
                filtros[6] = value;
            }
        }
        private DateTime _FechaCierreDesde;
        public DateTime FechaCierreDesde
        {
            get
            {
                return _FechaCierreDesde;
            }
            set
            {
                // FechaCierreDesde and FechaCierreHasta fill date slots 0 and 1. Nothing checks
                // that Desde precedes Hasta, so a reversed range is sent as entered.
                _FechaCierreDesde = value;
                filtrosfecha[0] = value;
            }
        }
        private DateTime _FechaCierreHasta;
        public DateTime FechaCierreHasta
        {
            get
            {
                return _FechaCierreHasta;
            }
            set
            {
                _FechaCierreHasta = value;
                filtrosfecha[1] = value;
            }
        }
        /// <summary>
        /// IdMoneda, ImporteDesde and ImporteHasta fill slots 9 to 11 as raw text. Nothing here
        /// parses the amounts, so whatever string the control binds is what the service receives.
        /// </summary>
        public String IdMoneda
        {
            get
            {
                return "";
            }
            set
            {
                filtros[9] = value;
            }
        }
        public String ImporteDesde
        {
            get
            {
                return "";
            }
            set
            {
                filtros[10] = value;
            }
        }
        public String ImporteHasta
        {
            get
            {
                return "";
            }
            set
            {
                filtros[11] = value;
            }
        }
        private DateTime _FechaEntregaDesde;
        public DateTime FechaEntregaDesde
        {
            get
            {
                return _FechaEntregaDesde;
            }
            set
            {
                // FechaEntregaDesde and FechaEntregaHasta use date slots 2 and 3, with the same
                // unchecked pairing as the close dates.
                _FechaEntregaDesde = value;
                filtrosfecha[2] = value;
            }
        }
        private DateTime _FechaEntregaHasta;
        public DateTime FechaEntregaHasta
        {
            get
            {
                return _FechaEntregaHasta;
            }
            set
            {
                _FechaEntregaHasta = value;
                filtrosfecha[3] = value;
            }
        }
        private string clase1;
        public string Clase1
        {
            get { return clase1; }
            set
            {
                clase1 = value;
                filtros[14] = value;
                // Resetting SubClase1 through its property, not its field, also clears slot 15 and
                // raises its notification, so a subclass chosen under the old class is not sent
                // with the new one. Example: with SubClase1 = "A1", setting Clase1 = "B" leaves
                // slot 14 = "B" and slot 15 = "". The SubClase1 notification fires before the
                // Clase1 one.
                SubClase1 = "";
                OnPropertyChanged("Clase1");
            }
        }
        private string subclase1;
        public string SubClase1
        {
            get { return subclase1; }
            // Changes only its own slot, so it can be set after Clase1 without being cleared
            // again.
            set { subclase1 = value; filtros[15] = value; OnPropertyChanged("SubClase1"); }
        }
        private string clase2;
        public string Clase2
        {
            get { return clase2; }
            // Levels 2 to 5 repeat the Clase1/SubClase1 pattern on slot pairs 16-17, 18-19, 20-21
            // and 22-23. Each class setter clears its own subclass before notifying.
            set { clase2 = value; filtros[16] = value; SubClase2 = ""; OnPropertyChanged("Clase2"); }
        }
        private string subclase2;
        public string SubClase2
        {
            get { return subclase2; }
            set { subclase2 = value; filtros[17] = value; OnPropertyChanged("SubClase2"); }
        }
        private string clase3;
        public string Clase3
        {
            get { return clase3; }
            set { clase3 = value; filtros[18] = value; SubClase3 = ""; OnPropertyChanged("Clase3"); }
        }
        private string subclase3;
        public string SubClase3
        {
            get { return subclase3; }
            set { subclase3 = value; filtros[19] = value; OnPropertyChanged("SubClase3"); }
        }
        private string clase4;
        public string Clase4
        {
            get { return clase4; }
            set { clase4 = value; filtros[20] = value; SubClase4 = ""; OnPropertyChanged("Clase4"); }
        }
        private string subclase4;
        public string SubClase4
        {
            get { return subclase4; }
            set { subclase4 = value; filtros[21] = value; OnPropertyChanged("SubClase4"); }
        }
        private string clase5;
        public string Clase5
        {
            get { return clase5; }
            set { clase5 = value; filtros[22] = value; SubClase5 = ""; OnPropertyChanged("Clase5"); }
        }
        private string subclase5;
        public string SubClase5
        {
            get { return subclase5; }
            set { subclase5 = value; filtros[23] = value; OnPropertyChanged("SubClase5"); }
        }
        /// <summary>
        /// Pais1, Provincia1, Poblacion1 and CodigoPostal1 fill slots 24 to 27. Their getters
        /// return an empty string, so in effect they are write-only.
        /// </summary>
        public String Pais1
        {
            get
            {
                return "";
            }
            set
            {
                filtros[24] = value;
            }
        }
        public String Provincia1
        {
            get
            {
                return "";
            }
            set
            {
                filtros[25] = value;
            }
        }
        public String Poblacion1
        {
            get
            {
                return "";
            }
            set
            {
                filtros[26] = value;
            }
        }
        public String CodigoPostal1
        {
            get
            {
                return "";
            }
            set
            {
                filtros[27] = value;
            }
        }
        public String IdCuenta
        {
            get
            {
                return "";
            }
            set
            {
                // IdCuenta is carried as plain text in slot 28; no conversion to a number happens
                // here.
                filtros[28] = value;
            }
        }
        private KeyValuePair<String, String> _selectionComboTipoRelacion;
        public KeyValuePair<String, String> SelectionComboTipoRelacion
        {
            get
            {
                return _selectionComboTipoRelacion;
            }
            set
            {
                _selectionComboTipoRelacion = value;
                filtros[29] = value.Key;
            }
        }
        public String OportunidadesAsociadas
        {
            get
            {
                return "";
            }
            set
            {
                // OportunidadesAsociadas, IdContacto and IdActividad fill slots 30 to 32 as
                // write-through text.
                filtros[30] = value;
            }
        }
        public String IdContacto
        {
            get
            {
                return "";
            }
            set
            {
                filtros[31] = value;
            }
        }
        public String IdActividad
        {
            get
            {
                return "";
            }
            set
            {
                filtros[32] = value;
            }
        }
        private DateTime _FechaAltaDesde;
        public DateTime FechaAltaDesde
        {
            get
            {
                return _FechaAltaDesde;
            }
            set
            {
                // FechaAltaDesde and FechaAltaHasta fill date slots 4 and 5.
                _FechaAltaDesde = value;
                filtrosfecha[4] = value;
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
                filtrosfecha[5] = value;
            }
        }
        public String IdUsuario
        {
            get
            {
                return "";
            }
            set
            {
                // IdUsuario, IdCompetidor and AdjudicadaCompetidor fill slots 35 to 37. A flag
                // such as AdjudicadaCompetidor travels as whatever string the control provides.
                filtros[35] = value;
            }
        }
        public String IdCompetidor
        {
            get
            {
                return "";
            }
            set
            {
                filtros[36] = value;
            }
        }
        public String AdjudicadaCompetidor
        {
            get
            {
                return "";
            }
            set
            {
                filtros[37] = value;
            }
        }
        public String TextBoxSearchText
        {
            get
            {
                return "";
            }
            set
            {
                // Free-text search goes to slot 47. The constructor sets it to String.Empty, so
                // this slot is non-null from the start unless the view later assigns null.
                filtros[47] = value;
            }
        }

        private DateTime _WFechaEntregaDesde;
        public DateTime WFechaEntregaDesde
        {
            get
            {
                return _WFechaEntregaDesde;
            }
            set
            {
                _WFechaEntregaDesde = value;
                // The four W dates fill slots 6 to 9, which uses every slot of filtrosfecha. A
                // further date filter needs the constructor's array size raised; otherwise its
                // setter throws IndexOutOfRangeException.
                filtrosfecha[6] = value;
            }
        }

        private DateTime _WFechaEntregaHasta;
        public DateTime WFechaEntregaHasta
        {
            get
            {
                return _WFechaEntregaHasta;
            }
            set
            {
                _WFechaEntregaHasta = value;
                filtrosfecha[7] = value;
            }
        }

        private DateTime _WFechaDevolucionDesde;
        public DateTime WFechaDevolucionDesde
        {
            get
            {
                return _WFechaDevolucionDesde;
            }
            set
            {
                _WFechaDevolucionDesde = value;
                filtrosfecha[8] = value;
            }
        }

        private DateTime _WFechaDevolucionHasta;
        public DateTime WFechaDevolucionHasta
        {
            get
            {
                return _WFechaDevolucionHasta;
            }
            set
            {
                _WFechaDevolucionHasta = value;
                filtrosfecha[9] = value;
            }
        }
        private KeyValuePair<String, String> _selectionComboGarantia;
        public KeyValuePair<String, String> SelectionComboGarantia
        {
            get
            {
                return _selectionComboGarantia;
            }
            set
            {
                _selectionComboGarantia = value;
                // Slot 38 gets the guarantee combo key, and the constructor selects TODAS. Slots
                // 39 to 41 below carry the guarantee currency and amount range.
                filtros[38] = value.Key;
            }
        }
        public string IdMonedaGarantia
        {
            get
            {
                return "";
            }
            set
            {
                filtros[39] = value;
            }
        }
        public string ImporteDesdeGarantia
        {
            get
            {
                return "";
            }
            set
            {
                // The guarantee amounts are passed as raw text, like ImporteDesde and
                // ImporteHasta.
                filtros[40] = value;
            }
        }
        public string ImporteHastaGarantia
        {
            get
            {
                return "";
            }
            set
            {
                filtros[41] = value;
            }
        }
        #region Tags base
        /// <summary>
        /// AND tag values offered to the view. readTagTipoCallback rebuilds this when LoadTags is 0
        /// or 1 and reassigns it through this setter so the binding moves to the new collection.
        /// </summary>
        private ObservableCollection<KeyValuePair<Int64, String>> _itemsTagsValoresAND;
        public ObservableCollection<KeyValuePair<Int64, String>> ItemsTagsValoresAND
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
        /// <summary>
        /// OR tag values. They are rebuilt only when LoadTags is 0 or 2, and reassigned the same
        /// way.
        /// </summary>
        private ObservableCollection<KeyValuePair<Int64, String>> _itemsTagsValoresOR;
        public ObservableCollection<KeyValuePair<Int64, String>> ItemsTagsValoresOR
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

        /// <summary>
        /// Sent unchanged with the filter lists in load. It starts as an empty list, so a request
        /// without tag parameters still carries a list rather than null.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        public List<string> ListaParametrosTags
        {
            get { return _listaParametrosTags; }
            set
            {
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }

        /// <summary>
        /// Selects which tag lists readTagTipoCallback rebuilds: 0 both, 1 only AND, 2 only OR. Any
        /// other value leaves both lists as they were. The callback reads it when the reply
        /// arrives, so it must hold the wanted mode until then, not just when loadTags is called.
        /// </summary>
        private int _loadTags;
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
        /// State list from the last successful readEstadosCallback.
        /// </summary>
        private BusinessContainer<CrmOportunidadesEstados> _estadosContainer = new BusinessContainer<CrmOportunidadesEstados>();

        /// <summary>
        /// Entity key passed to ReadTagTipo in loadTags.
        /// </summary>
        private const String ENTIDAD = "CRMOPPORTUNITY";
        /// <summary>
        /// Public handlers raised by the row-load callbacks. The sender is the loaded
        /// CrmOportunidades and the arguments are the raw ClientEventArgs. If left null, the reply
        /// is read and dropped.
        /// </summary>
        public EventHandler ehCargarContacto;
        public EventHandler ehCargarCuenta;
        private KeyValuePair<String, String> _selectionInformacionDe;
        public KeyValuePair<String, String> SelectionInformacionDe
        {
            get
            {
                return _selectionInformacionDe;
            }
            set
            {
                _selectionInformacionDe = value;
                // Slot 48 records the chosen view (OPO, COM or GAR) for the service. The grid
                // columns change only when EstablecerColumnasGrid next runs, which load does
                // before each request.
                filtros[48] = value.Key;
            }
        }
        private ObservableCollection<KeyValuePair<String, String>> _itemsInformacionDe;
        public ObservableCollection<KeyValuePair<String, String>> ItemsInformacionDe
        {
            get
            {
                return _itemsInformacionDe;
            }
        }
        private ObservableCollection<KeyValuePair<String, String>> _itemsCombo;
        public ObservableCollection<KeyValuePair<String, String>> ItemsCombo
        {
            get
            {
                return _itemsCombo;
            }
        }
        private ObservableCollection<KeyValuePair<String, String>> _itemsComboClasif;
        public ObservableCollection<KeyValuePair<String, String>> ItemsComboClasif
        {
            get
            {
                return _itemsComboClasif;
            }
        }
        private ObservableCollection<KeyValuePair<String, String>> _itemsEstado;
        /// <summary>
        /// Null until readEstadosCallback builds it, so a combo bound before loadEstados completes
        /// has no entries.
        /// </summary>
        public ObservableCollection<KeyValuePair<String, String>> ItemsComboEstado
        {
            get
            {
                return _itemsEstado;
            }
        }

        private ObservableCollection<KeyValuePair<String, String>> _itemsTipoRelacion;
        public ObservableCollection<KeyValuePair<String, String>> ItemsComboTipoRelacion
        {
            get
            {
                return _itemsTipoRelacion;
            }
        }
        private ObservableCollection<KeyValuePair<String, String>> _itemsComboGarantia;
        public ObservableCollection<KeyValuePair<String, String>> ItemsComboGarantia
        {
            get
            {
                return _itemsComboGarantia;
            }
        }
        /// <summary>
        /// Keys of the Activos and Inactivos combo entries, sent in slot 0.
        /// </summary>
        private const String ESTADO_ACTIVO = "A";
        private const String ESTADO_INACTIVO = "I";
        private const String ESTADO_TODOS = "";

        /// <summary>
        /// These three strings are both the clasificación combo keys and the values readCallback
        /// matches against CrmOportunidades.Clasificacion. Changing one changes both the filter
        /// sent and the image chosen.
        /// </summary>
        private const String ESTADO_HOT = "Hot";
        private const String ESTADO_WARM = "Warm";
        private const String ESTADO_COLD = "Cold";
        #endregion
        #endregion

        /// <summary>
        /// Delegado que proporciona el método que informa de
        /// si se ha producido algún error en el proceso de inserción, actualización o borrado
        /// </summary>
        /// <param name="titulo"></param>
        /// <param name="mensaje"></param>
        /// <param name="ventana"></param>
        /// <param name="button"></param>
        public delegate void OnMessageErrorHandler(String titulo, String mensaje, InformMessageType ventana, InformMessageButton button);
        /// <summary>
        /// Evento que informa al presentador si se ha producido algún error en los procesos 
        /// de inserción, actualización o borrado.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;

        public CRMInformesOportunidadesViewModel()
        {
            IsBusy = false;
            #region Inicializar filtros
            // The arrays are created before any filter property is assigned, because every setter
            // indexes into them. Moving a property assignment above these lines would throw
            // NullReferenceException.
            filtros = new String[49];
            filtrosfecha = new DateTime[10];
            TextBoxSearchText = String.Empty;
            #endregion
            #region Combo Informacion de...
            _itemsInformacionDe = new ObservableCollection<KeyValuePair<String, String>>();
            _itemsInformacionDe.Add(new KeyValuePair<string, string>("OPO", Translator.Translate("Oportunidades")));
            _itemsInformacionDe.Add(new KeyValuePair<string, string>("COM", Translator.Translate("Competidores")));
            _itemsInformacionDe.Add(new KeyValuePair<string, string>("GAR", Translator.Translate("Garantías")));
            // Assigning through the property, not the field, also writes slot 48, so the first
            // EstablecerColumnasGrid builds the OPO columns.
            SelectionInformacionDe = ItemsInformacionDe[0];
            #endregion
            #region Combo Oportunidades
            _itemsCombo = new ObservableCollection<KeyValuePair<String, String>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_ACTIVO, Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>(ESTADO_INACTIVO, Translator.Translate("Inactivos")));
            SelectionCombo = ItemsCombo[1];
            _itemsTipoRelacion = new ObservableCollection<KeyValuePair<String, String>>();
            _itemsTipoRelacion.Add(new KeyValuePair<string, string>("TODOS", Translator.Translate("Todos")));
            _itemsTipoRelacion.Add(new KeyValuePair<string, string>("CLI", Translator.Translate("Cliente")));
            _itemsTipoRelacion.Add(new KeyValuePair<string, string>("COM", Translator.Translate("Competidor")));
            _itemsTipoRelacion.Add(new KeyValuePair<string, string>("SOC", Translator.Translate("Socio")));
            SelectionComboTipoRelacion = ItemsComboTipoRelacion[0];
            #region Grado de seguimiento
            _itemsComboClasif = new ObservableCollection<KeyValuePair<String, String>>();
            _itemsComboClasif.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_HOT, Translator.Translate("Caliente")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_WARM, Translator.Translate("Templada")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_COLD, Translator.Translate("Fría")));
            SelectionComboClasif = ItemsComboClasif[0];
            #endregion
            #region Garantia
            _itemsComboGarantia = new ObservableCollection<KeyValuePair<String, String>>();
            _itemsComboGarantia.Add(new KeyValuePair<string, string>("TODAS", Translator.Translate("Todas")));
            _itemsComboGarantia.Add(new KeyValuePair<string, string>("RECUPERADA", Translator.Translate("Recuperadas")));
            _itemsComboGarantia.Add(new KeyValuePair<string, string>("NORECUPERADA", Translator.Translate("No recuperadas")));
            SelectionComboGarantia = ItemsComboGarantia[0];
            #endregion
            SelectionEnd = 100;
            #endregion

            // Gives _container a non-null value before the first read returns.
            _container = new BusinessContainer<CrmOportunidades>();
        }

        /// <summary>
        /// Starts an asynchronous read of opportunity states, whose reply arrives in
        /// readEstadosCallback; that callback clears IsBusy. The catch here only covers a failure
        /// to start the call.
        /// </summary>
        public void loadEstados()
        {
            try
            {

                IsBusy = true;
                BrickControlService.Begin(
                    "ReadCrmOportunidadesEstadosByFilterAndEstadoPagination",
                    readEstadosCallback,
                    null,
                    "",
                    true,
                    -1,
                    -1
                );
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al cargar los Estados");
            }
        }

        private void readEstadosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(
                () =>
                {
                    try
                    {
                        // IsBusy is cleared before parsing, and the catch clears it again, so a
                        // parse failure still ends the busy state.
                        IsBusy = false;
                        if (!(clientEventArgs.ReturnValue is Exception))
                        {
                            _estadosContainer = clientEventArgs.LoadResult<BusinessContainer<CrmOportunidadesEstados>>();
                            // A null container leaves the previous list and selection untouched.
                            if (_estadosContainer != null)
                            {
                                _itemsEstado = new ObservableCollection<KeyValuePair<String, String>>();
                                _itemsEstado.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
                                foreach (CrmOportunidadesEstados o in _estadosContainer)
                                {
                                    _itemsEstado.Add(new KeyValuePair<string, string>(o.IdOportunidadEstado.ToString(), o.Nombre));
                                }
                                // ItemsComboEstado has no setter, so the change must be announced
                                // by name after the backing field is replaced.
                                OnPropertyChanged("ItemsComboEstado");
                                SelectionComboEstado = ItemsComboEstado[0];
                            }
                        }
                        else
                        {
                            // A failed reply is rethrown into the catch below, which shows the
                            // fixed translated message. If ReturnValue is not a FaultException,
                            // the cast itself throws InvalidCastException, and the same catch
                            // handles that.
                            throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                        }
                    }
                    catch (Exception)
                    {
                        IsBusy = false;
                        MsgException = Translator.Translate("Error al cargar los Estados");
                    }
                }));

        }

        /// <summary>
        /// Configura el paginador y las opciones del grid
        /// </summary>
        /// <param name="xamWebGridPager"></param>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            try
            {
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // Page size comes from the current user's NumeroRegistrosInforme, so different
                // users can get different page lengths. With pagination on, load asks GrdMgr for
                // BeginCount and EndCount on every request.
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.AllowSumary = true;
                // Builds the columns for the current SelectionInformacionDe and starts the grid.
                // load repeats this step, so initGrid is only needed once per grid.
                EstablecerColumnasGrid();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Rebuilds the grid columns from scratch for SelectionInformacionDe.Key. OPO, COM and GAR
        /// each get their own list, and any other key leaves the grid with no columns. GrdMgr.Start
        /// runs in every case.
        /// </summary>
        public void EstablecerColumnasGrid()
        {
            // Clearing first matters because load calls this before every request, so the column
            // set must start empty each time.
            GrdMgr.ClearColumns();
            #region OPORTUNIDADES
            // The three blocks repeat most leading columns (name, account, amount, state, dates,
            // classifications). A change to a shared column has to be made in each block.
            if (SelectionInformacionDe.Key == "OPO")
            {
                GrdMgr.addHyperLinkColumn("Nombre_CodigoNombre", String.Empty, String.Empty, Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addHyperLinkColumn("Cliente_DescCuenta", String.Empty, String.Empty, Translator.Translate("Cuenta principal"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addTextSearchColumn("IdCuentaTipo", "", "", Translator.Translate("Tipo cuenta principal"), "CrmTipoCuenta", false, true, 200, null);
                GrdMgr.addDecimalColumn("ImporteOferta", "", "", Translator.Translate("Importe"), false, true, false, 10, 2, 200);
                GrdMgr.addColumn("IdMonedaOferta", "", "", Translator.Translate("Moneda"), false, true, 200, 200, System.Windows.HorizontalAlignment.Left);
                // readCallback sets ImagenSituacion from Clasificacion for Hot, Warm and Cold rows
                // before the source is handed to the grid.
                GrdMgr.addImageColumn("ImagenSituacion", String.Empty, String.Empty, Translator.Translate("Situación"), 100, 16, 16);
                GrdMgr.addHorizontalBulletGraph("Probabilidad", String.Empty, String.Empty, Translator.Translate("Probabilidad"), 100);
                GrdMgr.addTextSearchColumn("Estado", "", "", Translator.Translate("Estado oportunidad"), "CrmOportunidadEstado", false, true, 200, null);
                GrdMgr.addDateColumn("FechaEstimadaCierre", String.Empty, String.Empty, Translator.Translate("Fecha estimada de cierre"), false, true, 100);
                GrdMgr.addNumericColumn("CantidadCuentas", "", "", Translator.Translate("Cantidad cuentas"), false, true, 350, 200);
                GrdMgr.addNumericColumn("CantidadCompetidores", "", "", Translator.Translate("Cantidad competidores"), false, true, 350, 200);
                GrdMgr.addNumericColumn("CantidadSocios", "", "", Translator.Translate("Cantidad socios"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Asignada", "", "", Translator.Translate("Asignada"), "Mail", false, true, 350, 200, true);

                GrdMgr.addDateColumn("FechaCreacion", String.Empty, String.Empty, Translator.Translate("Fecha de creación"), false, true, 100);
                GrdMgr.addDateColumn("FechaEntrega", String.Empty, String.Empty, Translator.Translate("Fecha de entrega"), false, true, 100);
                GrdMgr.addDecimalColumn("CostoReferencia", "", "", Translator.Translate("Costo referencia"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("CalculoBaja", "", "", Translator.Translate("Cálculo de baja"), false, true, false, 10, 2, 200);
                GrdMgr.addColumn("Producto", "", "", Translator.Translate("Producto"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia1", "", "", Translator.Translate("Referencia 1"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia2", "", "", Translator.Translate("Referencia 2"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia3", "", "", Translator.Translate("Referencia 3"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia4", "", "", Translator.Translate("Referencia 4"), false, true, 350, 200);

                GrdMgr.addColumn("Descripcion", "", "", Translator.Translate("Descripción"), false, true, 350, 200);
                GrdMgr.addColumn("PaisCuentaPrincipal", "", "", Translator.Translate("País"), false, true, 350, 200);
                GrdMgr.addColumn("ProvinciaCuentaPrincipal", "", "", Translator.Translate("Provincia"), false, true, 350, 200);
                GrdMgr.addColumn("PoblacionCuentaPrincipal", "", "", Translator.Translate("Población"), false, true, 350, 200);
                GrdMgr.addColumn("CodigoPostalCuentaPrincipal", "", "", Translator.Translate("Código postal"), false, true, 350, 200);
                GrdMgr.addTextSearchColumn("IdOrigenDato", "", "", Translator.Translate("Origen"), "CrmOrigenDato", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase1", "", "", Translator.Translate("Clasificación 1"), "CRMOPORTUNIDADCLASE1", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase1Sub", "", "", Translator.Translate("Clasificación 1.1"), "CRMOPORTUNIDADSUBCLASE1", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase2", "", "", Translator.Translate("Clasificación 2"), "CRMOPORTUNIDADCLASE2", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase2Sub", "", "", Translator.Translate("Clasificación 2.1"), "CRMOPORTUNIDADSUBCLASE2", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase3", "", "", Translator.Translate("Clasificación 3"), "CRMOPORTUNIDADCLASE3", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase3Sub", "", "", Translator.Translate("Clasificación 3.1"), "CRMOPORTUNIDADSUBCLASE3", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase4", "", "", Translator.Translate("Clasificación 4"), "CRMOPORTUNIDADCLASE4", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase4Sub", "", "", Translator.Translate("Clasificación 4.1"), "CRMOPORTUNIDADSUBCLASE4", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase5", "", "", Translator.Translate("Clasificación 5"), "CRMOPORTUNIDADCLASE5", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase5Sub", "", "", Translator.Translate("Clasificación 5.1"), "CRMOPORTUNIDADSUBCLASE5", false, true, 200, null);
                GrdMgr.addColumn("IdOportunidadVersion", "", "", Translator.Translate("Versión"), false, true, 350, 200);
                GrdMgr.addCheckColumn("Activo", "", "", Translator.Translate("Activo"), true, 200);
                GrdMgr.addColumn("FechaAlta", "", "", Translator.Translate("Fecha alta"), false, true, 350, 200);
                GrdMgr.addColumn("Usuario", "", "", Translator.Translate("Creado por"), false, true, 350, 200);
            }
            #endregion
            #region COMPETIDORES
            // Competitor view: the opportunity columns plus the fields suffixed _Competidor,
            // inserted after CalculoBaja.
            if (SelectionInformacionDe.Key == "COM")
            {
                GrdMgr.addHyperLinkColumn("Nombre_CodigoNombre", String.Empty, String.Empty, Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addHyperLinkColumn("Cliente_DescCuenta", String.Empty, String.Empty, Translator.Translate("Cuenta principal"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addTextSearchColumn("IdCuentaTipo", "", "", Translator.Translate("Tipo cuenta principal"), "CrmTipoCuenta", false, true, 200, null);
                GrdMgr.addDecimalColumn("ImporteOferta", "", "", Translator.Translate("Importe"), false, true, false, 10, 2, 200);
                GrdMgr.addColumn("IdMonedaOferta", "", "", Translator.Translate("Moneda"), false, true, 200, 200, System.Windows.HorizontalAlignment.Left);
                GrdMgr.addImageColumn("ImagenSituacion", String.Empty, String.Empty, Translator.Translate("Situación"), 100, 16, 16);
                GrdMgr.addHorizontalBulletGraph("Probabilidad", String.Empty, String.Empty, Translator.Translate("Probabilidad"), 100);
                GrdMgr.addTextSearchColumn("Estado", "", "", Translator.Translate("Estado oportunidad"), "CrmOportunidadEstado", false, true, 200, null);
                GrdMgr.addDateColumn("FechaEstimadaCierre", String.Empty, String.Empty, Translator.Translate("Fecha estimada de cierre"), false, true, 100);
                GrdMgr.addDecimalColumn("CostoReferencia", "", "", Translator.Translate("Costo referencia"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("CalculoBaja", "", "", Translator.Translate("Cálculo de baja"), false, true, false, 10, 2, 200);
                GrdMgr.addHyperLinkColumn("Nombre_Competidor", String.Empty, String.Empty, Translator.Translate("Competidor"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addCheckColumn("Adjudicado_Competidor", "", "", Translator.Translate("Adjudicado"), true, 200);
                GrdMgr.addTextSearchColumn("Moneda_Competidor", "", "", Translator.Translate("Moneda"), "Moneda", false, true, 200, null);
                GrdMgr.addDecimalColumn("Importe_Competidor", "", "", Translator.Translate("Importe"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("ImporteReal_Competidor", "", "", Translator.Translate("Importe real"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("MargenTeorico_Competidor", "", "", Translator.Translate("Margen teórico"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("CalculoBaja_Competidor", "", "", Translator.Translate("Cálculo baja"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("BajaTemeraria_Competidor", "", "", Translator.Translate("Baja temeraria"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("Puntuacion1_Competidor", "", "", Translator.Translate("Puntuación 1"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("Puntuacion2_Competidor", "", "", Translator.Translate("Puntuación 2"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("Puntuacion3_Competidor", "", "", Translator.Translate("Puntuación 3"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("PuntuacionTotal_Competidor", "", "", Translator.Translate("Puntuación total"), false, true, false, 10, 2, 200);
                GrdMgr.addColumn("Comentario_Competidor", "", "", Translator.Translate("Comentario competidor"), false, true, 350, 200);
                GrdMgr.addNumericColumn("CantidadCuentas", "", "", Translator.Translate("Cantidad cuentas"), false, true, 350, 200);
                GrdMgr.addNumericColumn("CantidadCompetidores", "", "", Translator.Translate("Cantidad competidores"), false, true, 350, 200);
                GrdMgr.addNumericColumn("CantidadSocios", "", "", Translator.Translate("Cantidad socios"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Asignada", "", "", Translator.Translate("Asignada"), "Mail", false, true, 350, 200, true);
                GrdMgr.addDateColumn("FechaCreacion", String.Empty, String.Empty, Translator.Translate("Fecha de creación"), false, true, 100);
                GrdMgr.addDateColumn("FechaEntrega", String.Empty, String.Empty, Translator.Translate("Fecha de entrega"), false, true, 100);
                GrdMgr.addColumn("Producto", "", "", Translator.Translate("Producto"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia1", "", "", Translator.Translate("Referencia 1"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia2", "", "", Translator.Translate("Referencia 2"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia3", "", "", Translator.Translate("Referencia 3"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia4", "", "", Translator.Translate("Referencia 4"), false, true, 350, 200);
                GrdMgr.addColumn("Descripcion", "", "", Translator.Translate("Descripción"), false, true, 350, 200);
                GrdMgr.addColumn("PaisCuentaPrincipal", "", "", Translator.Translate("País"), false, true, 350, 200);
                GrdMgr.addColumn("ProvinciaCuentaPrincipal", "", "", Translator.Translate("Provinicia"), false, true, 350, 200);
                GrdMgr.addColumn("PoblacionCuentaPrincipal", "", "", Translator.Translate("Población"), false, true, 350, 200);
                GrdMgr.addColumn("CodigoPostalCuentaPrincipal", "", "", Translator.Translate("Código postal"), false, true, 350, 200);
                GrdMgr.addTextSearchColumn("IdOrigenDato", "", "", Translator.Translate("Origen"), "CrmOrigenDato", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase1", "", "", Translator.Translate("Clasificación 1"), "CRMOPORTUNIDADCLASE1", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase1Sub", "", "", Translator.Translate("Clasificación 1.1"), "CRMOPORTUNIDADSUBCLASE1", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase2", "", "", Translator.Translate("Clasificación 2"), "CRMOPORTUNIDADCLASE2", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase2Sub", "", "", Translator.Translate("Clasificación 2.1"), "CRMOPORTUNIDADSUBCLASE2", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase3", "", "", Translator.Translate("Clasificación 3"), "CRMOPORTUNIDADCLASE3", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase3Sub", "", "", Translator.Translate("Clasificación 3.1"), "CRMOPORTUNIDADSUBCLASE3", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase4", "", "", Translator.Translate("Clasificación 4"), "CRMOPORTUNIDADCLASE4", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase4Sub", "", "", Translator.Translate("Clasificación 4.1"), "CRMOPORTUNIDADSUBCLASE4", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase5", "", "", Translator.Translate("Clasificación 5"), "CRMOPORTUNIDADCLASE5", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase5Sub", "", "", Translator.Translate("Clasificación 5.1"), "CRMOPORTUNIDADSUBCLASE5", false, true, 200, null);
                GrdMgr.addColumn("IdOportunidadVersion", "", "", Translator.Translate("Versión"), false, true, 350, 200);
                GrdMgr.addCheckColumn("Activo", "", "", Translator.Translate("Activo"), true, 200);
                GrdMgr.addColumn("FechaAlta", "", "", Translator.Translate("Fecha alta"), false, true, 350, 200);
                GrdMgr.addColumn("Usuario", "", "", Translator.Translate("Creado por"), false, true, 350, 200);
            }
            #endregion
            #region GARANTIA
            // Guarantee view: the opportunity columns plus the fields suffixed _Garantia, inserted
            // after CalculoBaja.
            if (SelectionInformacionDe.Key == "GAR")
            {
                GrdMgr.addHyperLinkColumn("Nombre_CodigoNombre", String.Empty, String.Empty, Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addHyperLinkColumn("Cliente_DescCuenta", String.Empty, String.Empty, Translator.Translate("Cuenta principal"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addTextSearchColumn("IdCuentaTipo", "", "", Translator.Translate("Tipo cuenta principal"), "CrmTipoCuenta", false, true, 200, null);
                GrdMgr.addDecimalColumn("ImporteOferta", "", "", Translator.Translate("Importe"), false, true, false, 10, 2, 200);
                GrdMgr.addColumn("IdMonedaOferta", "", "", Translator.Translate("Moneda"), false, true, 200, 200, System.Windows.HorizontalAlignment.Left);
                GrdMgr.addImageColumn("ImagenSituacion", String.Empty, String.Empty, Translator.Translate("Situación"), 100, 16, 16);
                GrdMgr.addHorizontalBulletGraph("Probabilidad", String.Empty, String.Empty, Translator.Translate("Probabilidad"), 100);
                GrdMgr.addTextSearchColumn("Estado", "", "", Translator.Translate("Estado Oportunidad"), "CrmOportunidadEstado", false, true, 200, null);
                GrdMgr.addDateColumn("FechaEstimadaCierre", String.Empty, String.Empty, Translator.Translate("Fecha estimada de cierre"), false, true, 100);
                GrdMgr.addNumericColumn("CantidadCuentas", "", "", Translator.Translate("Cantidad cuentas"), false, true, 350, 200);
                GrdMgr.addNumericColumn("CantidadCompetidores", "", "", Translator.Translate("Cantidad competidores"), false, true, 350, 200);
                GrdMgr.addNumericColumn("CantidadSocios", "", "", Translator.Translate("Cantidad socios"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Asignada", "", "", Translator.Translate("Asignada"), "Mail", false, true, 350, 200, true);

                GrdMgr.addDateColumn("FechaCreacion", String.Empty, String.Empty, Translator.Translate("Fecha de creación"), false, true, 100);
                GrdMgr.addDateColumn("FechaEntrega", String.Empty, String.Empty, Translator.Translate("Fecha de entrega"), false, true, 100);
                GrdMgr.addDecimalColumn("CostoReferencia", "", "", Translator.Translate("Costo referencia"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("CalculoBaja", "", "", Translator.Translate("Cálculo de baja"), false, true, false, 10, 2, 200);
                GrdMgr.addDecimalColumn("Importe_Garantia", "", "", Translator.Translate("Importe"), false, true, false, 10, 2, 200);
                GrdMgr.addTextSearchColumn("Moneda_Garantia", "", "", Translator.Translate("Moneda"), "Moneda", false, true, 200, null);
                GrdMgr.addDateColumn("FehaInicio_Garantia", String.Empty, String.Empty, Translator.Translate("Fecha inicio"), false, true, 100);
                GrdMgr.addDateColumn("FechaFin_Garantia", String.Empty, String.Empty, Translator.Translate("Fecha fin"), false, true, 100);
                GrdMgr.addCheckColumn("Recuperada_Garantia", "", "", Translator.Translate("Recuperada"), true, 200);
                GrdMgr.addColumn("Referencia_Garantia", "", "", Translator.Translate("Referencia"), false, true, 350, 200);
                GrdMgr.addColumn("Comentario_Garantia", "", "", Translator.Translate("Comentario"), false, true, 350, 200);
                GrdMgr.addColumn("Producto", "", "", Translator.Translate("Producto"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia1", "", "", Translator.Translate("Referencia 1"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia2", "", "", Translator.Translate("Referencia 2"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia3", "", "", Translator.Translate("Referencia 3"), false, true, 350, 200);
                GrdMgr.addColumn("Referencia4", "", "", Translator.Translate("Referencia 4"), false, true, 350, 200);
                GrdMgr.addColumn("Descripcion", "", "", Translator.Translate("Descripción"), false, true, 350, 200);
                GrdMgr.addColumn("PaisCuentaPrincipal", "", "", Translator.Translate("País"), false, true, 350, 200);
                GrdMgr.addColumn("ProvinciaCuentaPrincipal", "", "", Translator.Translate("Provinicia"), false, true, 350, 200);
                GrdMgr.addColumn("PoblacionCuentaPrincipal", "", "", Translator.Translate("Población"), false, true, 350, 200);
                GrdMgr.addColumn("CodigoPostalCuentaPrincipal", "", "", Translator.Translate("Código postal"), false, true, 350, 200);
                GrdMgr.addTextSearchColumn("IdOrigenDato", "", "", Translator.Translate("Origen"), "CrmOrigenDato", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase1", "", "", Translator.Translate("Clasificación 1"), "CRMOPORTUNIDADCLASE1", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase1Sub", "", "", Translator.Translate("Clasificación 1.1"), "CRMOPORTUNIDADSUBCLASE1", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase2", "", "", Translator.Translate("Clasificación 2"), "CRMOPORTUNIDADCLASE2", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase2Sub", "", "", Translator.Translate("Clasificación 2.1"), "CRMOPORTUNIDADSUBCLASE2", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase3", "", "", Translator.Translate("Clasificación 3"), "CRMOPORTUNIDADCLASE3", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase3Sub", "", "", Translator.Translate("Clasificación 3.1"), "CRMOPORTUNIDADSUBCLASE3", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase4", "", "", Translator.Translate("Clasificación 4"), "CRMOPORTUNIDADCLASE4", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase4Sub", "", "", Translator.Translate("Clasificación 4.1"), "CRMOPORTUNIDADSUBCLASE4", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase5", "", "", Translator.Translate("Clasificación 5"), "CRMOPORTUNIDADCLASE5", false, true, 200, null);
                GrdMgr.addTextSearchColumn("IdOportunidadClase5Sub", "", "", Translator.Translate("Clasificación 5.1"), "CRMOPORTUNIDADSUBCLASE5", false, true, 200, null);
                GrdMgr.addColumn("IdOportunidadVersion", "", "", Translator.Translate("Versión"), false, true, 350, 200);
                GrdMgr.addCheckColumn("Activo", "", "", Translator.Translate("Activo"), true, 200);
                GrdMgr.addColumn("FechaAlta", "", "", Translator.Translate("Fecha alta"), false, true, 350, 200);
                GrdMgr.addColumn("Usuario", "", "", Translator.Translate("Creado por"), false, true, 350, 200);
            }
            #endregion
            // Start runs after the columns are added, whichever branch ran.
            GrdMgr.Start();
        }

        /// <summary>
        /// Reads one page of the report with the current filters. With reset true, BeginPagination
        /// runs before BeginCount and EndCount are read, so those bounds reflect the reset. With
        /// reset false, the pager's current bounds are reused.
        /// </summary>
        public void load(Boolean reset)
        {
            try
            {
                // Columns are rebuilt first so that a changed SelectionInformacionDe already has
                // matching columns when the rows arrive.
                EstablecerColumnasGrid();
                IsBusy = true;
                List<string> ff = new List<string>();
                // Copies slot by slot into a fresh list, keeping positions and nulls. The request
                // therefore does not share the array the setters keep writing to.
                for (int i = 0; i < filtros.Length; i++)
                {
                    ff.Add(filtros[i]);
                }

                // Date filters are copied the same way; unassigned slots go as default(DateTime).
                List<DateTime> dtff = new List<DateTime>();
                for (int i = 0; i < filtrosfecha.Length; i++)
                {
                    dtff.Add(filtrosfecha[i]);
                }

                if (reset)
                {
                    GrdMgr.BeginPagination();
                }
                // The service receives the text filters, date filters, tag parameters and page
                // bounds in that order. The result comes back in readCallback.
                BrickControlService.Begin(
                    "ReadCRMInformesOportunidades",
                    readCallback,
                    null, ff, dtff, ListaParametrosTags,
                    GrdMgr.BeginCount, GrdMgr.EndCount
               );
            }
            catch (Exception ex)
            {
                // Only a failure to build or start the request lands here. Service errors are
                // reported from readCallback.
                IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread. On success it replaces the rows and sets each row's
        /// ImagenSituacion from Clasificacion. It then gives the grid the total before the new
        /// source and refreshes. When IsSuccess is false it shows the service's messages, and
        /// exceptions go to InformException.
        /// </summary>
        private void readCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                // Cleared outside the try so the busy state ends even if reading the reply throws.
                IsBusy = false;
                try
                {

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The reply is read as a BusinessReadResult, whose IsSuccess, Objects and
                        // Total drive the rest of the callback.
                        BusinessReadResult<CrmOportunidades> resultado = clientEventArgs.LoadResult<BusinessReadResult<CrmOportunidades>>();
                        if (resultado.IsSuccess)
                        {
                            _container = new BusinessContainer<CrmOportunidades>();
                            // The container from the reply becomes the grid's source, and its rows
                            // are changed in place below.
                            _container = resultado.Objects;
                            foreach (CrmOportunidades o in _container)
                            {
                                // Clasificacion values other than the three constants, null
                                // included, match no case and keep whatever ImagenSituacion the
                                // row already had.
                                switch (o.Clasificacion)
                                {
                                    case ESTADO_COLD:
                                        o.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Cold.png";
                                        break;
                                    case ESTADO_WARM:
                                        o.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Warm.png";
                                        break;
                                    case ESTADO_HOT:
                                        o.ImagenSituacion = "/SolnoRen;component/Imagenes/CRM/Oportunidades/Hot.png";
                                        break;
                                }
                            }
                            GrdMgr.TotalCount = resultado.Total;
                            GrdMgr.SetSource(typeof(CrmOportunidades), _container);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            // This failure raises no exception: the grid keeps its previous rows
                            // and the combined error text is shown.
                            MsgException = resultado.getMessageErrors();
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            }));
        }
        /// <summary>
        /// Llama al método que informa al presentador que se ha producido un mensaje
        /// </summary>
        /// <param name="titulo">Título del mensage</param>
        /// <param name="mensaje">Mensage</param>
        /// <param name="ventana">Tipo de ventana</param>
        /// <param name="button">Tipo de botón</param>
        public void procesarMensaje(String titulo, String mensaje, InformMessageType ventana, InformMessageButton button)
        {
            // Forwards to the presenter only when a handler is subscribed. With no handler, the
            // message is dropped.
            if (OnMessageError != null) OnMessageError(titulo, mensaje, ventana, button);
        }

        /// <summary>
        /// Fetches the tag type for ENTIDAD; unlike the other loads, it does not set IsBusy.
        /// LoadTags decides which lists are rebuilt when the reply arrives.
        /// </summary>
        public void loadTags()
        {
            try
            {
                BrickControlService.Begin(
                    "ReadTagTipo",
                    readTagTipoCallback,
                    null, ENTIDAD, VISUALIZACION.CODIGO
               );
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        private void readTagTipoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo res = clientEventArgs.LoadResult<TagTipo>();
                        // A null reply, or one with no values, changes nothing, so previously
                        // loaded tag lists stay as they are.
                        if (res != null && res.Valores.Count > 0)
                        {
                            // Example: with LoadTags = 2 and tag values 5 and 9, only a new OR
                            // list of two pairs is built. The AND list keeps its old instance and
                            // contents.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<Int64, String>>();
                            }
                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<Int64, String>>();
                            }
                            foreach (TagTipoValor proveedor in res.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    _itemsTagsValoresAND.Add(new KeyValuePair<Int64, String>(proveedor.IdTagValor, proveedor.Nombre));
                                }
                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    _itemsTagsValoresOR.Add(new KeyValuePair<Int64, String>(proveedor.IdTagValor, proveedor.Nombre));
                                }
                            }
                            // The new collections were stored in the fields, so bindings still
                            // point at the old instances until these setters raise
                            // PropertyChanged.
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
                catch (Exception ex)
                {
                    InformException = ex;
                }
            }));
        }

        /// <summary>
        /// Loads the full opportunity for the selected grid row and hands it to ehCargarCuenta. If
        /// GetSelectedObject returns null, the IdOportunidad access throws, and the catch turns
        /// that into the translated message.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                IsBusy = true;
                // Uses the same service operation as CargarContacto. Only the callback, and so the
                // handler raised, differs.
                BrickControlService.Begin(
                    "ReadCrmOportunidadesConImagenPorDefecto",
                    readCrmCuentaCallback,
                    null, ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidad
               );
            }
            catch (Exception)
            {
                IsBusy = false;
                MsgException = Translator.Translate("Error al leer Cuenta");
            }
        }
        /// <summary>
        /// Passes the loaded opportunity to ehCargarCuenta. Failures show a fixed translated
        /// message rather than the exception.
        /// </summary>
        private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmOportunidades resultado = clientEventArgs.LoadResult<CrmOportunidades>();
                        if (ehCargarCuenta != null) ehCargarCuenta(resultado, clientEventArgs);
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al leer Cuenta");
                }
            }));
        }
        /// <summary>
        /// Counterpart of CargarCuenta that ends in ehCargarContacto. Its errors go to
        /// InformException, so the exception itself is reported instead of a fixed text.
        /// </summary>
        public void CargarContacto()
        {
            try
            {
                IsBusy = true;
                BrickControlService.Begin(
                    "ReadCrmOportunidadesConImagenPorDefecto",
                    readCrmOportunidadesCallback,
                    null, ((CrmOportunidades)GrdMgr.GetSelectedObject()).IdOportunidad
               );
            }
            catch (Exception ex)
            {
                IsBusy = false;
                InformException = ex;
            }
        }

        private void readCrmOportunidadesCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(new Action(() =>
            {
                try
                {
                    IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmOportunidades res = clientEventArgs.LoadResult<CrmOportunidades>();
                        // The handler receives the opportunity as sender and has to cast it back
                        // to CrmOportunidades to use it.
                        if (ehCargarContacto != null) ehCargarContacto(res, clientEventArgs);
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
            }));

        }

        public void getImageSource(CrmOportunidades crmOportunidades)
        {
        }
    }
}
