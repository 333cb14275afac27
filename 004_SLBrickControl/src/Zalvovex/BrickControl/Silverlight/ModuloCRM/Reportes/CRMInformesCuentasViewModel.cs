/*
 * Drives a filterable, paged report of CRM accounts. Bound setters write each filter value into a
 * fixed-position string array or a two-slot date array. load then sends both arrays, the tag
 * parameter list and the grid's page bounds to the ReadCRMInformesCuentas service call. Each
 * service call is started with BrickControlService.Begin and finished in a private callback whose
 * work runs through UiThread.BeginInvoke; that callback either updates bound data and the grid or
 * reports the error. The account-type and tag combos are filled the same way from their own reads,
 * and two methods reread the selected row's account and hand it to ehCargarCuenta or
 * ehCargarContacto. GrdMgr must be set and initGrid run before load, because load reads the page
 * bounds from GrdMgr.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Utility;
using WCFBrickControlServices;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    /// <summary>
    /// Talks to its view only through bound properties, PropertyChanged notifications, the two
    /// EventHandler fields, OnMessageError and the GridManager it is given.
    /// </summary>
    public class CRMInformesCuentasViewModel : ViewModelBase
    {

        /// <summary>
        /// Holds the account types from the last successful ReadCrmCuentasTipoActivos reply;
        /// readEstadosCallback replaces it and builds ItemsComboTipoCuenta from its entries.
        /// </summary>
        BusinessContainer<CrmCuentasTipos> _tiposContainer = new BusinessContainer<CrmCuentasTipos>();
        #region properties

        /// <summary>
        /// Holds the current page of accounts: the constructor gives it an empty container, and
        /// readCallback replaces it with each successful reply before passing it to the grid.
        /// </summary>
        BusinessContainer<CrmCuentas> _container;

        /// <summary>
        /// Gestor que rellena el grid
        /// Con esta propiedad especificamos como de describe y funciona el grid
        /// </summary>
        public GridManager GrdMgr { get; set; }

        /// <summary>
        /// Devuelve el objeto seleccionado en el grid
        /// </summary>
        /// <returns>una entidad</returns>
        public CrmCuentas SelectedObject
        {
            get
            {
                // The cast throws InvalidCastException if the grid's selection is another type; a
                // null selection passes through as null.
                return (CrmCuentas)GrdMgr.GetSelectedObject();
            }
        }

        /// <summary>
        /// Propiedad para la seleccion del combobox.
        /// En este combo se selecciona si queremos cargar los estados activos
        /// inactivos o ambos
        /// </summary>
        KeyValuePair<string, string> _selectionCombo;
        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _selectionCombo; }
            set
            {
                _selectionCombo = value;
                // Slot 0 of filtros carries the status key: "" for all, "A" for active, "I" for
                // inactive, as listed in ItemsCombo. This setter raises no change notification.
                filtros[0] = value.Key;
            }
        }

        KeyValuePair<string, string> _selClasif;
        public KeyValuePair<string, string> SelectionComboClasif
        {
            get { return _selClasif; }
            set
            {
                _selClasif = value;
                // Slot 1 carries the classification key, which is "" or one of the Hot, Warm and
                // Cold strings held in the ESTADO constants.
                filtros[1] = value.Key;
            }
        }

        KeyValuePair<string, string> _selTipoCuenta;
        public KeyValuePair<string, string> SelectionComboTipoCuenta
        {
            get { return _selTipoCuenta; }
            set
            {
                _selTipoCuenta = value;
                filtros[2] = value.Key;
                OnPropertyChanged("SelectionComboTipoCuenta");
            }
        }

        /// <summary>
        /// Propiedad para el filtro OrigenDato
        /// </summary>
        public string OrigenDato
        {
            // The getter always returns an empty string, so the view reads nothing back and the
            // value lives only in filtros[3].
            get { return ""; }
            set { filtros[3] = value; }
        }

        /// <summary>
        /// Propiedad para el filtro Clase
        /// </summary>
        string clase;
        public string Clase
        {
            get
            {
                return clase;
            }
            set
            {
                clase = value;
                filtros[4] = value;
                // Changing the class clears the subclass through its setter, so filtros[5] becomes
                // "" and the view is notified; after picking a new Clase, the next load sends the
                // new class with an empty SubClase.
                SubClase = "";
                OnPropertyChanged("Clase");
            }
        }

        /// <summary>
        /// Propiedad para el filtro SubClase
        /// </summary>
        string subclase;
        public string SubClase
        {
            get
            {
                return subclase;
            }
            set
            {
                subclase = value;
                filtros[5] = value;
                OnPropertyChanged("SubClase");
            }
        }

        /// <summary>
        /// Propiedad para el filtro Clase2
        /// </summary>
        string clase2;
        public string Clase2
        {
            get
            {
                return clase2;
            }
            set
            {
                clase2 = value;
                filtros[6] = value;
                // Same pairing as Clase and SubClase, on slots 6 and 7: a new Clase2 always clears
                // SubClase2.
                SubClase2 = "";
                OnPropertyChanged("Clase2");
            }
        }

        /// <summary>
        /// Propiedad para el filtro SubClase2
        /// </summary>
        string subclase2;
        public string SubClase2
        {
            get
            {
                return subclase2;
            }
            set
            {
                subclase2 = value;
                filtros[7] = value;
                OnPropertyChanged("SubClase2");
            }
        }

        /// <summary>
        /// Propiedad para el filtro IDIOMA
        /// </summary>
        public string IdIdioma
        {
            // Language and currency filters use slots 8 and 9; like the other write-only filters,
            // their getters return "".
            get { return ""; }
            set { filtros[8] = value; }
        }

        /// <summary>
        /// Propiedad para el filtro MONEDA
        /// </summary>
        public string IdMoneda
        {
            get { return ""; }
            set { filtros[9] = value; }
        }

        /// <summary>
        /// The income bounds travel as strings in slots 10 and 11; no parsing or range check
        /// happens here.
        /// </summary>
        public string IngresosDesde
        {
            get { return ""; }
            set { filtros[10] = value; }
        }

        public string IngresosHasta
        {
            get { return ""; }
            set { filtros[11] = value; }
        }

        /// <summary>
        /// The first address group fills slots 12 to 15 and the second fills slots 16 to 19, each
        /// in country, province, town, postal code order.
        /// </summary>
        public string Pais1
        {
            get { return ""; }
            set { filtros[12] = value; }
        }

        public string Provincia1
        {
            get { return ""; }
            set { filtros[13] = value; }
        }

        public string Poblacion1
        {
            get { return ""; }
            set { filtros[14] = value; }
        }

        public string CodigoPostal1
        {
            get { return ""; }
            set { filtros[15] = value; }
        }

        public string Pais2
        {
            get { return ""; }
            set { filtros[16] = value; }
        }

        public string Provincia2
        {
            get { return ""; }
            set { filtros[17] = value; }
        }

        public string Poblacion2
        {
            get { return ""; }
            set { filtros[18] = value; }
        }

        public string CodigoPostal2
        {
            get { return ""; }
            set { filtros[19] = value; }
        }

        /// <summary>
        /// Slots 20 to 23 hold, in order, the account, opportunity, associated opportunities and
        /// activity filters.
        /// </summary>
        public string IdCuenta
        {
            get { return ""; }
            set { filtros[20] = value; }
        }

        public string IdOportunidad
        {
            get { return ""; }
            set { filtros[21] = value; }
        }

        public string OportunidadesAsociadas
        {
            get { return ""; }
            set { filtros[22] = value; }
        }

        public string IdActividad
        {
            get { return ""; }
            set { filtros[23] = value; }
        }

        DateTime _FechaAltaDesde;
        /// <summary>
        /// Dates go into filtrosFecha rather than filtros; this one is slot 0. A date that is never
        /// set stays at default(DateTime), which is DateTime.MinValue, and is sent as that.
        /// </summary>
        public DateTime FechaAltaDesde
        {
            get { return _FechaAltaDesde; }
            set
            {
                _FechaAltaDesde = value;
                filtrosFecha[0] = value;
            }
        }
        DateTime _FechaAltaHasta;
        /// <summary>
        /// Slot 1 of filtrosFecha; nothing here checks that it is not earlier than FechaAltaDesde.
        /// </summary>
        public DateTime FechaAltaHasta
        {
            get { return _FechaAltaHasta; }
            set
            {
                _FechaAltaHasta = value;
                filtrosFecha[1] = value;
            }
        }

        /// <summary>
        /// Slot 26. No setter in this class writes slots 24 and 25, so they reach the service as
        /// null.
        /// </summary>
        public string IdUsuario
        {
            get { return ""; }
            set { filtros[26] = value; }
        }


        //Aqui se guarda el text de la busqueda
        public string TextBoxSearchText
        {
            get
            {
                return "";
            }
            set
            {
                // Slot 27, the last of the 28; the constructor sets it to an empty string.
                filtros[27] = value;
            }
        }

        /// <summary>
        /// Positional filter array. load copies it in index order, so a value's slot is the only
        /// thing that identifies which filter it is. Every index used by the setters must stay
        /// below the length of 28 given in the constructor.
        /// </summary>
        string[] filtros;
        /// <summary>
        /// Two creation-date bounds, which load copies into a separate list sent after the filtros
        /// list.
        /// </summary>
        private DateTime[] filtrosFecha;
        /// <summary>
        /// Raised by readCrmCuentasCallback with the reread account as sender; when null, the reply
        /// is discarded.
        /// </summary>
        public EventHandler ehCargarContacto;
        /// <summary>
        /// Raised by readCrmCuentaCallback with the reread account as sender; when null, the reply
        /// is discarded.
        /// </summary>
        public EventHandler ehCargarCuenta;

        /// <summary>
        /// Passed to ReadTagTipo together with the literal 1 to choose the tag type whose values
        /// fill the tag combos.
        /// </summary>
        private const string ENTIDAD = "CRMACCOUNT";
        /// <summary>
        /// Propiedad del combo de tags
        /// </summary>
        ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;
        /// <summary>
        /// Replaced by readTagTipoCallback when LoadTags is 0 or 1; the setter raises the
        /// notification the combo needs in order to rebind.
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get { return _itemsTagsValoresAND; }
            set
            {
                _itemsTagsValoresAND = value;
                OnPropertyChanged("ItemsTagsValoresAND");
            }
        }
        /// <summary>
        /// Propiedad del combo de tags
        /// </summary>
        ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;
        /// <summary>
        /// Replaced by readTagTipoCallback when LoadTags is 0 or 2, in the same way as the AND
        /// list.
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresOR
        {
            get { return _itemsTagsValoresOR; }
            set
            {
                _itemsTagsValoresOR = value;
                OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        /// <summary>
        /// Propiedad para la lista de parametros de los tags
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();
        /// <summary>
        /// Sent as-is to ReadCRMInformesCuentas by load. Nothing in this class adds to it, so
        /// whatever is assigned through this property is what the report is filtered by.
        /// </summary>
        public List<string> ListaParametrosTags
        {
            get { return _listaParametrosTags; }
            set
            {
                _listaParametrosTags = value;
                OnPropertyChanged("ListaParametrosTags");
            }
        }


        int _loadTags;
        /// <summary>
        /// Selects which tag combos the next ReadTagTipo reply rebuilds: 0 for both, 1 for only
        /// AND, 2 for only OR; any other value rebuilds neither. The callback reads the field when
        /// the reply arrives, not when loadTags is called.
        /// </summary>
        public int LoadTags
        {
            get { return _loadTags; }
            set
            {
                _loadTags = value;
                OnPropertyChanged("LoadTags");
            }
        }

        #endregion

        #region propiedades Combos

        //Propiedades y variables de los ComboBoxes
        /// <summary>
        /// Combo para los estados
        /// </summary>
        ObservableCollection<KeyValuePair<string, string>> _itemsCombo;
        /// <summary>
        /// Status choices built once in the constructor. Their keys "", "A" and "I" are literals
        /// with the same values as the ESTADO_TODOS, ESTADO_ACTIVO and ESTADO_INACTIVO constants.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get
            {
                return _itemsCombo;
            }
        }

        /// <summary>
        /// Combo para las clasificaciones
        /// </summary>
        ObservableCollection<KeyValuePair<string, string>> _itemsComboClasif;
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboClasif
        {
            get
            {
                return _itemsComboClasif;
            }
        }

        /// <summary>
        /// Combo para los tipos de cuenta
        /// </summary>
        ObservableCollection<KeyValuePair<string, string>> _itemsTipoCuenta;
        /// <summary>
        /// Null until readEstadosCallback builds it, so a combo bound before loadTiposCuenta
        /// completes has no items.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsComboTipoCuenta
        {
            get
            {
                return _itemsTipoCuenta;
            }
        }
        #endregion

        /// <summary>
        /// Este delegado construye el mensaje que luego se envia
        /// a quien se encargue de mostrarlo
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;
        /// <summary>
        /// Signature for OnMessageError, which is raised only through procesarMensaje with a title,
        /// text, window kind and originating button.
        /// </summary>
        public delegate void OnMessageErrorHandler(string titulo, string mensaje,
            Constantes.InformMessageType ventana,
            Constantes.InformMessageButton button);

        #region Methods

        /// <summary>
        /// Constructor de la clase
        /// Se encarga de instaciar los objetos que serán utilizados y generar la 
        /// lista para el combo box
        /// </summary>
        public CRMInformesCuentasViewModel()
            : base()
        {
            //# Inicializar los componentes de la clase
            IsBusy = false;
            // Both arrays must exist before any filter setter runs, because each setter writes
            // straight into them; setting TextBoxSearchText or a combo selection first would throw
            // NullReferenceException.
            filtros = new string[28];
            filtrosFecha = new DateTime[2];
            TextBoxSearchText = string.Empty;
            _itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsCombo.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("A", Translator.Translate("Activos")));
            _itemsCombo.Add(new KeyValuePair<string, string>("I", Translator.Translate("Inactivos")));
            SelectionCombo = ItemsCombo[1];

            _itemsComboClasif = new ObservableCollection<KeyValuePair<string, string>>();
            _itemsComboClasif.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_HOT, Translator.Translate("Caliente")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_WARM, Translator.Translate("Templada")));
            _itemsComboClasif.Add(new KeyValuePair<string, string>(ESTADO_COLD, Translator.Translate("Fría")));
            SelectionComboClasif = ItemsComboClasif[0];

            // Empty until the first successful load, so the container is never null before then.
            _container = new BusinessContainer<CrmCuentas>();
        }

        #region LoadCombo

        /// <summary>
        /// Metodo para cargar el combo de los tipos de cuentas
        /// </summary>
        public void loadTiposCuenta()
        {
            try
            {
                // IsBusy is set here and cleared in readEstadosCallback. This catch covers only a
                // failure to start the call; errors in the reply are handled in the callback.
                this.IsBusy = true;

                BrickControlService.Begin("ReadCrmCuentasTipoActivos", readEstadosCallback, null);
            }
            catch (System.Exception)
            {
                this.IsBusy = false;
                this.MsgException = Translator.Translate("Error al cargar los Estados");
            }
        }

        /// <summary>
        /// CallBack del método loadTiposCuenta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readEstadosCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    // A reply that holds an exception goes to the else branch; any other reply is
                    // read as the types container.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        _tiposContainer = clientEventArgs.LoadResult<BusinessContainer<CrmCuentasTipos>>();

                        // A null container leaves the combo and filtros[2] as they were.
                        if (_tiposContainer != null)
                        {
                            _itemsTipoCuenta = new ObservableCollection<KeyValuePair<string, string>>();
                            _itemsTipoCuenta.Add(new KeyValuePair<string, string>("", Translator.Translate("Todos")));
                            foreach (CrmCuentasTipos obj in _tiposContainer)
                            {
                                _itemsTipoCuenta.Add(new KeyValuePair<string, string>(obj.IdCuentaTipo.ToString(),
                                                                                      obj.Nombre));
                            }
                            OnPropertyChanged("ItemsComboTipoCuenta");
                            // Notifying before selecting lets the combo hold the new list when the
                            // selection is set. Choosing entry 0 resets filtros[2] to "", so
                            // reloading the types drops any type chosen earlier.
                            SelectionComboTipoCuenta = ItemsComboTipoCuenta[0];
                        }
                    }
                    else
                    {
                        // The exception is cast to FaultException; any other exception type makes
                        // the cast itself throw. Either way, the catch below shows the same
                        // translated message.
                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (System.Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Translator.Translate("Error al cargar los Estados");
                }
            });
        }
        #endregion

        #region Util Methods

        public void initGrid(Zalvovex.BrickControl.Presentation.GridManager.Pagination.XamWebGridPager xamWebGridPager)
        {
            try
            {
                // GrdMgr must already be assigned by the caller. The page size is taken from the
                // current user's NumeroRegistrosInforme setting.
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                GrdMgr.Autosave = false;
                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;
                GrdMgr.UseAddRowFeature = false;
                GrdMgr.AllowDelete = false;
                GrdMgr.AllowSumary = true;
                GrdMgr.ClearColumns();

                // The image column further down reads ImagenSituacion, the value getImageSource
                // sets from the account's classification.
                GrdMgr.addHyperLinkColumn("Nombre_CodigoNombre", string.Empty, string.Empty, Translator.Translate("Nombre"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addColumn("TipoCuenta_Desc", "", "", Translator.Translate("Tipo"), false, true, 350, 200);
                GrdMgr.addImageColumn("ImagenSituacion", string.Empty, string.Empty, Translator.Translate("Situación"), 100, 16, 16);
                GrdMgr.addColumn("IdFiscal", "", "", Translator.Translate("Identificador fiscal"), false, true, 350, 200);
                GrdMgr.addColumn("Telefono", "", "", Translator.Translate("Teléfono (1)"), false, true, 350, 200);
                GrdMgr.addColumn("Telefono2", "", "", Translator.Translate("Teléfono (2)"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Mail", "", "", Translator.Translate("Mail (1)"), "Mail", false, true, 350, 200, true);
                GrdMgr.addHyperLinkColumn("Mail2", "", "", Translator.Translate("Mail (2)"), "Mail", false, true, 350, 200, true);
                GrdMgr.addColumn("Fax", "", "", Translator.Translate("Fax"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Web", "", "", Translator.Translate("Web"), "Url", false, true, 350, 200, true);
                GrdMgr.addColumn("NombreIdioma", "", "", Translator.Translate("Idioma"), false, true, 350, 200);
                GrdMgr.addDecimalColumn("Ingresos", "", "", Translator.Translate("Importe de Ingresos"), false, true, false, 10, 2, 200);
                GrdMgr.addTextSearchColumn("Moneda", "", "", Translator.Translate("Moneda"), "Moneda", false, true, 200);
                GrdMgr.addNumericColumn("Empleados", "", "", Translator.Translate("Cantidad Empleados"), false, true, 5, 200);
                GrdMgr.addColumn("Pais_CodigoPais", "", "", Translator.Translate("Dirección Facturación País"), false, true, 350, 200);
                GrdMgr.addColumn("Provincia_CodigoProvincia", "", "", Translator.Translate("Dirección Facturación Estado/Provincia"), false, true, 350, 200);
                GrdMgr.addColumn("FacturaPoblacion", "", "", Translator.Translate("Dirección Facturación Población"), false, true, 350, 200);
                GrdMgr.addColumn("FacturaCodigoPostalReal", "", "", Translator.Translate("Dirección Facturación Código Postal"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("DireccionFactura", "", "", Translator.Translate("Dirección Facturación Dirección"), "Text", false, true, 350, 200, true);
                GrdMgr.addColumn("Pais_CodigoPaisEntrega", "", "", Translator.Translate("Dirección Entrega País"), false, true, 350, 200);
                GrdMgr.addColumn("Provincia_CodigoProvinciaEntrega", "", "", Translator.Translate("Dirección Entrega Estado/Provincia"), false, true, 350, 200);
                GrdMgr.addColumn("EntregaPoblacion", "", "", Translator.Translate("Dirección Entrega Población"), false, true, 350, 200);
                GrdMgr.addColumn("EntregaCodigoPostalReal", "", "", Translator.Translate("Dirección Entrega Código Postal"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("DireccionEntrega", "", "", Translator.Translate("Dirección Entrega Dirección"), "Text", false, true, 350, 200, true);
                GrdMgr.addColumn("Descripcion", "", "", Translator.Translate("Descripción"), false, true, 350, 200);
                GrdMgr.addTextSearchColumn("OrigenDato", "", "", Translator.Translate("Origen"), "CrmOrigenDato", false, true, 200);
                GrdMgr.addTextSearchColumn("Clase1", "", "", Translator.Translate("Clasificación 1"), "CrmCuentaClase1", false, true, 200);
                GrdMgr.addTextSearchColumn("SubClase1", "", "", Translator.Translate("Clasificación 1.1"), "CrmCuentaSubClase1", false, true, 200);
                GrdMgr.addTextSearchColumn("Clase2", "", "", Translator.Translate("Clasificación 2"), "CrmCuentaClase2", false, true, 200);
                GrdMgr.addTextSearchColumn("SubClase2", "", "", Translator.Translate("Clasificación 2.1"), "CrmCuentaSubClase2", false, true, 200);
                GrdMgr.addCheckColumn("Activo", "", "", Translator.Translate("Activo"), true, 200);
                GrdMgr.addColumn("FechaAlta", "", "", Translator.Translate("Fecha alta"), false, true, 350, 200);
                GrdMgr.addColumn("Usuario", "", "", Translator.Translate("Creado por"), false, true, 350, 200);
                // Start is called only after every column has been added.
                GrdMgr.Start();
            }
            catch (Exception ex)
            {

                throw ex;
            }
        }
        #endregion

        #region Load Methods

        /// <summary>
        /// Metodo encargado de realizar las llamadas al servicio necesarias
        /// para recibir los datos del grid
        /// </summary>
        public void load(bool reset)
        {
            try
            {
                // IsBusy stays true until readCallback runs, or until this catch clears it when
                // the call cannot be started.
                this.IsBusy = true;

                List<string> filtrosColecc = new List<string>();
                // Both arrays are copied in index order, so the service receives slot 0 first;
                // unset slots are copied as null.
                for (int i = 0; i < filtros.Length; i++)
                {
                    filtrosColecc.Add(filtros[i]);
                }

                List<DateTime> filtrosFechaColecc = new List<DateTime>();
                for (int i = 0; i < filtrosFecha.Length; i++)
                {
                    filtrosFechaColecc.Add(filtrosFecha[i]);
                }

                // With reset, BeginPagination runs before BeginCount and EndCount are read as call
                // arguments, so the call uses the bounds as they are after it. Without reset, the
                // current bounds are sent unchanged.
                if (reset)
                {
                    GrdMgr.BeginPagination();
                }

                BrickControlService.Begin("ReadCRMInformesCuentas", readCallback, null,
                                                                filtrosColecc,
                                                                filtrosFechaColecc,
                                                                this.ListaParametrosTags, GrdMgr.BeginCount, GrdMgr.EndCount);
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// CallBack del método load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // IsBusy is cleared before the result is checked, so it is cleared on success,
                    // on a failed read and on an exception reply alike.
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<CrmCuentas> readResult = clientEventArgs.LoadResult<BusinessReadResult<CrmCuentas>>();
                        // A reply can carry no exception and still report failure. In that case
                        // the grid keeps its previous page and the error text goes to
                        // MsgException.
                        if (readResult.IsSuccess)
                        {
                            _container = readResult.Objects;
                            // TotalCount is the full row count reported by the service, not the
                            // size of this page; it is set before SetSource and Refresh redraw the
                            // grid.
                            GrdMgr.TotalCount = readResult.Total;
                            GrdMgr.SetSource(typeof(CrmCuentas), _container);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            IsBusy = false;
                            MsgException = readResult.getMessageErrors();
                        }
                    }
                    else
                    {
                        // The exception is rethrown so that the catch below passes it to
                        // InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }
        #endregion

        #region TAGS

        /// <summary>
        /// Metodo para cargar los valores existentes del tag
        /// </summary>
        public void loadTags()
        {
            try
            {
                // Unlike the other loads, neither this method nor its callback changes IsBusy.
                BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception ex)
            {
                InformException = ex;
            }
        }

        /// <summary>
        /// CallBack del método loadTags
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readTagTipoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tagTiPo = clientEventArgs.LoadResult<TagTipo>();
                        // A null reply, or one with no values, leaves both tag combos unchanged.
                        if (tagTiPo != null && tagTiPo.Valores.Count > 0)
                        {
                            // With LoadTags 1 and three tag values, only a new AND collection is
                            // built and filled with three entries; the OR collection and its
                            // binding are left as they were.
                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            }
                            if (_loadTags == 0 || _loadTags == 2)
                            {
                                _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                            }
                            foreach (TagTipoValor tag in tagTiPo.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1)
                                {
                                    _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tag.IdTagValor, tag.Nombre));
                                }
                                if (_loadTags == 0 || _loadTags == 2)
                                {
                                    _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tag.IdTagValor, tag.Nombre));
                                }
                            }

                            if (_loadTags == 0 || _loadTags == 1)
                            {
                                // The fields already point to the filled collections; assigning
                                // them through the properties raises the change notifications once
                                // the lists are complete.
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
                        // The exception is rethrown so that the catch below passes it to
                        // InformException.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception ex)
                {
                    InformException = ex;
                }
            });
        }
        #endregion

        #region Formulario

        /// <summary>
        /// Este metodo se encarga de llamar al evento que trata el mensaje.
        /// </summary>
        /// <param name="titulo">Título de la ventana</param>
        /// <param name="mensaje">Mensaje</param>
        /// <param name="ventana">El mensaje de error puede ser mostrador por una ventana de tipo Warning o Error</param>
        /// <param name="button">Si el mensaje tiene que llamar algun manejador de eventos apartir de que boton la ha llamado</param>
        public void procesarMensaje(string titulo, string mensaje, Constantes.InformMessageType ventana,
            Constantes.InformMessageButton button)
        {
            // With no subscriber, the message goes nowhere.
            if (OnMessageError != null)
            {
                OnMessageError(titulo, mensaje, ventana, button);
            }
        }

        /// <summary>
        /// Metodo que carga la cuenta seleccionada del grid, cargando al mismo tiempo
        /// su imagen
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                this.IsBusy = true;
                // Takes the selected row's Codigo and asks the service for that account again,
                // together with its default image. Any exception while reading the selection or
                // starting the call ends in the fixed error message.
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, ((CrmCuentas)GrdMgr.GetSelectedObject()).Codigo);
            }
            catch (System.Exception)
            {
                this.IsBusy = false;
                this.MsgException = Translator.Translate("Error al leer Cuenta");
            }
        }

        /// <summary>
        /// CallBack del método CargarCuenta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readCrmCuentaCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The reread account, not the grid row, is what reaches ehCargarCuenta.
                        CrmCuentas cr = clientEventArgs.LoadResult<CrmCuentas>();
                        if (ehCargarCuenta != null)
                        {
                            ehCargarCuenta(cr, clientEventArgs);
                        }
                    }
                    else
                    {
                        // Whatever is thrown here, the catch below replaces it with the same
                        // translated message, so the exception itself is not shown.
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Translator.Translate("Error al leer Cuenta");
                }
            });
        }

        /// <summary>
        /// Metodo que carga la cuenta seleccionada del grid para cargar su contactos
        /// </summary>
        public void CargarContacto()
        {
            try
            {
                this.IsBusy = true;
                // Uses the same service operation and argument as CargarCuenta. Only the callback
                // differs: it raises ehCargarContacto and sends failures to InformException
                // instead of a fixed message.
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentasCallback, null, ((CrmCuentas)GrdMgr.GetSelectedObject()).Codigo);
            }
            catch (System.Exception ex)
            {
                this.IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// CallBack del método CargarContacto
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readCrmCuentasCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // The reread account is passed as sender, together with the client event
                        // args, to ehCargarContacto.
                        CrmCuentas cr = clientEventArgs.LoadResult<CrmCuentas>();
                        if (ehCargarContacto != null)
                        {
                            ehCargarContacto(cr, clientEventArgs);
                        }
                    }
                    else
                    {
                        // The exception is cast to FaultException and thrown; the catch below
                        // passes whatever results to InformException.
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    InformException = ex;
                }
            });
        }


        #endregion

        #endregion
        /// <summary>
        /// Metodo que asigna a la cuenta la imagen correspondiente a su
        /// clasificacion (cold, warm o hot), tomada de los recursos
        /// donde se encuentran estas imagenes
        /// </summary>
        /// <param name="crmCuentas">Recibimos una cuenta</param>
        public void getImageSource(CrmCuentas crmCuentas)
        {
            // A null account is ignored. The switch compares Clasificacion with the exact,
            // case-sensitive strings Hot, Warm and Cold; any other value, including null, leaves
            // ImagenSituacion unchanged.
            if (crmCuentas != null)
            {
                //#Recoger unicamente la clasificación y buscar la imagen
                switch (crmCuentas.Clasificacion)
                {
                    case ESTADO_COLD:
                        // A component path inside the SolnoRen assembly's resources, assigned as a
                        // string for the grid's image column.
                        crmCuentas.ImagenSituacion = "/SolnoRen;component/Imagenes/" +
                            "CRM/Cuentas/Cold.png";
                        break;
                    case ESTADO_WARM:
                        crmCuentas.ImagenSituacion = "/SolnoRen;component/Imagenes/" +
                            "CRM/Cuentas/Warm.png";
                        break;
                    case ESTADO_HOT:
                        crmCuentas.ImagenSituacion = "/SolnoRen;component/Imagenes/" +
                            "CRM/Cuentas/Hot.png";
                        break;
                }
            }
        }


        #region Constantes String
        //Estados
        private const string ESTADO_ACTIVO = "A";
        private const string ESTADO_INACTIVO = "I";
        private const string ESTADO_TODOS = "";

        //Clasificacion
        private const string ESTADO_HOT = "Hot";
        /// <summary>
        /// These classification strings are both the combo keys sent in filtros[1] and the values
        /// getImageSource matches, so changing one changes both.
        /// </summary>
        private const string ESTADO_WARM = "Warm";
        private const string ESTADO_COLD = "Cold";

        #endregion

    }
}
