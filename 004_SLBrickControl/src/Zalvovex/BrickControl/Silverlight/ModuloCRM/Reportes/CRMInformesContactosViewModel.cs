/*
 * Backs a contacts report screen in which bound setters write the user's filter choices into two
 * fixed positional arrays, 27 strings and 4 dates. load copies those arrays into lists and sends
 * them, with the tag parameters and the grid's current page bounds, to the
 * "ReadCRMInformesContactos" service. The answer comes back through readCallback on the UI thread
 * and becomes the GridManager's source and total count. GrdMgr is never created here, so it must
 * be assigned before initGrid, load, CargarCuenta or CargarContacto run. loadTags fills the AND
 * and OR tag pickers, and LoadTags chooses which of the two is rebuilt. CargarCuenta and
 * CargarContacto fetch the full record behind the selected row and pass it to the ehCargarCuenta
 * and ehCargarContacto handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.GridManager;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using Utility;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Reportes
{
    public class CRMInformesContactosViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the rows of the last page read; starts empty in the constructor and is replaced by
        /// each successful readCallback.
        /// </summary>
        private BusinessContainer<CrmContacto> _container;
        private GridManager _grdMgr;
        /// <summary>
        /// Positional filter slots sent to the report service; each index belongs to the one setter
        /// that writes it. Slots 3, 6, 23 and 24 have no setter here, so they are sent as null.
        /// </summary>
        private String[] filtros;
        /// <summary>
        /// Date filter slots: 0 and 1 are the birth-date range, 2 and 3 the creation-date range.
        /// Unset slots keep the DateTime default of MinValue.
        /// </summary>
        private DateTime[] filtrosFecha;
        
        /// <summary>
        /// Raised by readCrmContactoCallback with the loaded CrmContacto as sender and the service
        /// event args as the second argument.
        /// </summary>
        public EventHandler ehCargarContacto;
        public EventHandler ehCargarCuenta;
        /// <summary>
        /// Entity key passed to ReadTagTipo, so only tag types for contacts are read.
        /// </summary>
        private const string ENTIDAD = "CRMCONTACT";

        public GridManager GrdMgr
        {
            get { return _grdMgr; }
            set { _grdMgr = value; }
        }

        /// <summary>
        /// Casts whatever the grid reports as selected; a selection that is not a CrmContacto makes
        /// this getter throw InvalidCastException.
        /// </summary>
        public CrmContacto SelectedObject
        {
            get
            {
                return (CrmContacto)GrdMgr.GetSelectedObject();
            }
        }

        /// <summary>
        /// Backing list for the AND tag picker; it is rebuilt in readTagTipoCallback when LoadTags
        /// is 0 or 1.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresAND;

        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValoresOR;

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValoresAND
        {
            get
            {
                return _itemsTagsValoresAND;
            }
            set
            {
                _itemsTagsValoresAND = value;
                this.OnPropertyChanged("ItemsTagsValoresAND");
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
                this.OnPropertyChanged("ItemsTagsValoresOR");
            }
        }

        /// <summary>
        /// Sent unchanged as the tag argument of every load call. Only replacing the whole list
        /// raises a change notification, not adding to it.
        /// </summary>
        private List<string> _listaParametrosTags = new List<string>();

        public List<string> ListaParametrosTags
        {
            get
            {
                return _listaParametrosTags;
            }
            set
            {
                _listaParametrosTags = value;
                this.OnPropertyChanged("ListaParametrosTags");
            }
        }

        private int _loadTags;
        /// <summary>
        /// Chooses which picker readTagTipoCallback rebuilds: 0 rebuilds both, 1 only AND, 2 only
        /// OR, and any other value rebuilds neither.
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
                this.OnPropertyChanged("LoadTags");
            }
        }


        /// <summary>
        /// Combo estado activo/inactivo
        /// </summary>

        private KeyValuePair<string, string> _selectionCombo;
        private ObservableCollection<KeyValuePair<string, string>> _itemsCombo;

        public KeyValuePair<string, string> SelectionCombo
        {
            get { return _selectionCombo; }
            set
            {
                _selectionCombo = value;
                filtros[0] = value.Key;
            }
        }

        /// <summary>
        /// Read-only; the three entries are added once in the constructor.
        /// </summary>
        public ObservableCollection<KeyValuePair<string, string>> ItemsCombo
        {
            get { return _itemsCombo; }
        }


        /// <summary>
        /// Filtros de la aplicación
        /// </summary>

        public String OrigenDato
        {
            // Like the other string filters below, the getter always returns an empty string, so a
            // binding never reads the value back; the setter only fills its slot in filtros.
            get { return ""; }
            set { filtros[1] = value; }
        }

        public String IdIdioma
        {
            get { return ""; }
            set { filtros[2] = value; }
        }
        private System.DateTime _FechaNacDesde;

        /// <summary>
        /// Kept both in the backing field, so the binding can read it back, and in filtrosFecha[0]
        /// for the request.
        /// </summary>
        public System.DateTime FechaNacDesde
        {
            get { return this._FechaNacDesde; }
            set
            {
                this._FechaNacDesde = value;
                filtrosFecha[0] = value;
            }
        }
        private string clase;
        /// <summary>
        /// Setting a class also resets SubClase to an empty string, which clears filtros[7] and
        /// notifies the view, so a subclass picked under an earlier class is never sent with the
        /// new one.
        /// </summary>
        public String Clase
        {
            get {
                return clase;
            }
            set {
                clase = value;
                filtros[4] = value;
                SubClase = "";
                this.OnPropertyChanged("Clase");
            }
        }
      
        public String Cargo
        {
            get { return ""; }
            set { filtros[5] = value; }
        }
        private System.DateTime _FechaNacHasta;

        public System.DateTime FechaNacHasta
        {
            get { return this._FechaNacHasta; }
            set
            {
                this._FechaNacHasta = value;
                filtrosFecha[1] = value;
            }
        }
         private String subclase;
        /// <summary>
        /// Writes filtros[7] and notifies the view; Clase's setter also drives this property when
        /// the class changes.
        /// </summary>
        public String SubClase
        {
            get 
            { 
                return subclase; 
            }
            set 
            { 
                subclase = value;
                filtros[7] = value;
                this.OnPropertyChanged("SubClase");
            }
        }
        public String Departamento
        {
            get { return ""; }
            set { filtros[8] = value; }
        }

        public String Pais1
        {
            get { return ""; }
            set { filtros[9] = value; }
        }

        public String Provincia1
        {
            get { return ""; }
            set { filtros[10] = value; }
        }

        public String Poblacion1
        {
            get { return ""; }
            set { filtros[11] = value; }
        }

        public String CodigoPostal1
        {
            get { return ""; }
            set { filtros[12] = value; }
        }

        public String Pais2
        {
            get { return ""; }
            set { filtros[13] = value; }
        }

        public String Provincia2
        {
            get { return ""; }
            set { filtros[14] = value; }
        }

        public String Poblacion2
        {
            get { return ""; }
            set { filtros[15] = value; }
        }

        public String CodigoPostal2
        {
            get { return ""; }
            set { filtros[16] = value; }
        }

        public String IdCuenta
        {
            get { return ""; }
            set { filtros[17] = value; }
        }

        public String CuentasAsociadas
        {
            get { return ""; }
            set { filtros[18] = value; }
        }

        public String IdOportunidad
        {
            get { return ""; }
            set { filtros[19] = value; }
        }

        public String OportunidadesAsociadas
        {
            get { return ""; }
            set { filtros[20] = value; }
        }

        public String IdActividad
        {
            get { return ""; }
            set { filtros[21] = value; }
        }

        public String TipoActividad
        {
            get { return ""; }
            set { filtros[22] = value; }
        }
        private System.DateTime _FechaAltaDesde;

        public System.DateTime FechaAltaDesde
        {
            get { return this._FechaAltaDesde; }
            set
            {
                this._FechaAltaDesde = value;
                filtrosFecha[2] = value;
            }
        }

        private System.DateTime _FechaAltaHasta;

        /// <summary>
        /// Upper bound of the creation-date range, stored in filtrosFecha[3], the last of the four
        /// date slots.
        /// </summary>
        public System.DateTime FechaAltaHasta
        {
            get { return this._FechaAltaHasta; }
            set
            {
                this._FechaAltaHasta = value;
                filtrosFecha[3] = value;
            }
        }

        public String IdUsuario
        {
            get { return ""; }
            set { filtros[25] = value; }
        }

        /// <summary>
        /// Free-text search goes to filtros[26], the last of the 27 slots allocated in the
        /// constructor.
        /// </summary>
        public String TextBoxSearchText
        {
            get { return ""; }
            set { filtros[26] = value; }
        }

        /// <summary>
        /// Raised only by procesarMensaje; nothing else in this class raises it.
        /// </summary>
        public event OnMessageErrorHandler OnMessageError;

        public delegate void OnMessageErrorHandler(String titulo, String mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button);

        /// <summary>
        /// Leaves IsBusy false, allocates both filter arrays, builds the active-state combo with
        /// translated captions and preselects "Activos".
        /// </summary>
        public CRMInformesContactosViewModel()
        {
            IsBusy = false;

            // Must be allocated before SelectionCombo is set below, because that setter writes
            // filtros[0]; in the other order the constructor would throw NullReferenceException.
            filtros = new String[27];
            filtrosFecha = new System.DateTime[4];
            this._itemsCombo = new ObservableCollection<KeyValuePair<string, string>>();
            this._itemsCombo.Add(new KeyValuePair<string, string>("Todos", Translator.Translate("Todos")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("Activos", Translator.Translate("Activos")));
            this._itemsCombo.Add(new KeyValuePair<string, string>("Inactivos", Translator.Translate("Inactivos")));

            // Index 1 is "Activos", so a fresh screen filters to active contacts with no user
            // action.
            this.SelectionCombo = this.ItemsCombo[1];

            _container = new BusinessContainer<CrmContacto>();
        }


        /// <summary>
        /// Wires the pager, sets the paging, filtering, sorting, grouping and summary options, then
        /// defines every column and starts the grid. Exceptions raised here go back to the caller.
        /// </summary>
        public void initGrid(XamWebGridPager xamWebGridPager)
        {
            try
            {
                GrdMgr.PagerXamWebGrid = xamWebGridPager;
                // Page size is the current user's report-row setting, which is what BeginCount and
                // EndCount later use in load.
                GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;

                GrdMgr.Autosave = false;

                GrdMgr.AllowPagination = true;
                GrdMgr.AllowRecordFilter = true;
                GrdMgr.AllowSorting = true;
                GrdMgr.AllowGroupBy = true;

                GrdMgr.UseAddRowFeature = false;

                GrdMgr.AllowDelete = false;

                GrdMgr.AllowSumary = true;
                // Columns are cleared first, so calling initGrid again rebuilds the column set
                // instead of appending duplicates.
                GrdMgr.ClearColumns();
                GrdMgr.addHyperLinkColumn("NombreCompuesto", string.Empty, string.Empty, Translator.Translate("Contacto"), "Entidad", false, true, 110, 300, true);
                GrdMgr.addHyperLinkColumn("NombreCuentaUnica", string.Empty, string.Empty, Translator.Translate("Cuenta"), "Entidad", false, true, 50, 230, true);
                GrdMgr.addColumn("Cargo", "", "", Translator.Translate("Cargo"), false, true, 350, 200);
                GrdMgr.addColumn("Departamento", "", "", Translator.Translate("Departamento"), false, true, 350, 200);
                GrdMgr.addColumn("Telefono", "", "", Translator.Translate("Teléfono fijo"), false, true, 350, 200);
                GrdMgr.addColumn("TelMovil", "", "", Translator.Translate("Teléfono móvil"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Mail", "", "", Translator.Translate("Mail"), "Mail", false, true, 350, 200, true);
                GrdMgr.addColumn("Fax", "", "", Translator.Translate("Fax"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Web", "", "", Translator.Translate("Web"), "Url", false, true, 350, 200, true);
                GrdMgr.addColumn("NombreIdioma", "", "", Translator.Translate("Idioma"), false, true, 350, 200);
                GrdMgr.addColumn("FechaNacimiento", "", "", Translator.Translate("Fecha nacimiento"), false, true, 350, 200);
                GrdMgr.addColumn("Asistente_NombreCompleto", "", "", Translator.Translate("Asistente-Nombre"), false, true, 350, 200);
                GrdMgr.addColumn("TelAsistente", "", "", Translator.Translate("Asistente-Teléfono"), false, true, 350, 200);
                GrdMgr.addColumn("MailAsistente", "", "", Translator.Translate("Asistente-Mail"), false, true, 350, 200);
                GrdMgr.addColumn("Pais_CodigoPais", "", "", Translator.Translate("Dirección 1 País"), false, true, 350, 200);
                GrdMgr.addColumn("Provincia_CodigoProvincia", "", "", Translator.Translate("Dirección 1 Estado/Provincia"), false, true, 350, 200);
                GrdMgr.addColumn("Poblacion", "", "", Translator.Translate("Dirección 1 Población"), false, true, 350, 200);
                GrdMgr.addColumn("CodigoPostal", "", "", Translator.Translate("Dirección 1 Código Postal"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Direccion1", "", "", Translator.Translate("Dirección 1 Dirección"), "Text", false, true, 350, 200, true);
                GrdMgr.addColumn("Pais_CodigoPais2", "", "", Translator.Translate("Dirección 2 País"), false, true, 350, 200);
                GrdMgr.addColumn("Provincia_CodigoProvincia2", "", "", Translator.Translate("Dirección 2 Estado/Provincia"), false, true, 350, 200);
                GrdMgr.addColumn("Poblacion2", "", "", Translator.Translate("Dirección 2 Población"), false, true, 350, 200);
                GrdMgr.addColumn("CodigoPostal2", "", "", Translator.Translate("Dirección 2 Código Postal"), false, true, 350, 200);
                GrdMgr.addHyperLinkColumn("Direccion2", "", "", Translator.Translate("Dirección 2 Dirección"), "Text", false, true, 350, 200, true);
                
                //Origen Dato
                GrdMgr.addTextSearchColumn("OrigenDato", string.Empty, string.Empty, Translator.Translate("Origen"), "CrmOrigenDato", false, true, 200, null);
                
                GrdMgr.addColumn("NombreClase", "", "", Translator.Translate("Clasificación 1"), false, true, 350, 200);
                GrdMgr.addColumn("NombreSubClase", "", "", Translator.Translate("Clasificación 1.1"), false, true, 350, 200);                
                GrdMgr.addCheckColumn("Activo", "", "", Translator.Translate("Activo"), true, 200);
                GrdMgr.addColumn("FechaAlta", "", "", Translator.Translate("Fecha alta"), false, true, 350, 200);
                GrdMgr.addColumn("Usuario", "", "", Translator.Translate("Creado por"), false, true, 350, 200);

                // Called after all options and columns are in place.
                GrdMgr.Start();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sends the report query asynchronously; its result is handled in readCallback. With reset
        /// true, pagination restarts before the page bounds are read, so a new search starts from
        /// the first page. IsBusy is set here and cleared either in readCallback or in the catch
        /// below.
        /// </summary>
        public void load(bool reset)
        {
            try
            {
                IsBusy = true;
                //Convertir Filtros a List
                List<String> filtros = new List<string>();
                // Copying into new lists means a filter setter that runs after the call does not
                // change the lists already passed to the service.
                for (int i = 0; i < this.filtros.Length; i++)
                {
                    filtros.Add(this.filtros[i]);
                }

                //Convertir FiltrosFecha a List
                List<DateTime> filtrosFecha = new List<DateTime>();
                for (int i = 0; i < this.filtrosFecha.Length; i++)
                {
                    filtrosFecha.Add(this.filtrosFecha[i]);
                }

                if (reset)
                {
                    GrdMgr.BeginPagination();
                }
                // BeginCount and EndCount come from GrdMgr's pagination state, so the server
                // returns only the rows of the current page.
                BrickControlService.Begin("ReadCRMInformesContactos", readCallback, null, filtros, filtrosFecha, ListaParametrosTags, GrdMgr.BeginCount, GrdMgr.EndCount);
            }
            catch (Exception ee)
            {
                IsBusy = false;
                this.InformException = ee;
            }
        }

        /// <summary>
        /// Runs its work on the UI thread because it touches bound properties and the grid. IsBusy
        /// is cleared first, so it ends false on success and on every error path.
        /// </summary>
        private void readCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                IsBusy = false;
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        BusinessReadResult<CrmContacto> resultado = clientEventArgs.LoadResult<BusinessReadResult<CrmContacto>>();
                        // On a failed read, the grid keeps its previous rows and only the server's
                        // error messages are shown through MsgException.
                        if (resultado.IsSuccess)
                        {
                            _container = resultado.Objects;
                            // The server total, not the number of rows in this page, so the pager
                            // can show every page.
                            GrdMgr.TotalCount = resultado.Total;
                            GrdMgr.SetSource(typeof(CrmContacto), _container);
                            GrdMgr.Refresh();
                        }
                        else
                        {
                            this.MsgException = resultado.getMessageErrors();
                        }
                    }
                    else
                    {
                        // Rethrown so that service failures reach the same catch, and the same
                        // InformException report, as other errors.
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            });
        }

        /// <summary>
        /// Reads the contact tag type; the result is handled in readTagTipoCallback, which fills
        /// the pickers chosen by LoadTags. Set LoadTags before calling this.
        /// </summary>
        public void loadTags()
        {
            try
            {
                BrickControlService.Begin("ReadTagTipo", readTagTipoCallback, null, ENTIDAD, 1);
            }
            catch (Exception e)
            {
                IsBusy = false;
                this.InformException = e;
            }
        }

        /// <summary>
        /// Builds fresh collections instead of clearing the old ones and then assigns them through
        /// the properties to notify the view. For example, with LoadTags at 2 only the OR list is
        /// replaced and the AND list keeps its items. A null tag type, or one with no values,
        /// leaves both lists as they were.
        /// </summary>
        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();
                        if (tagTipo != null && tagTipo.Valores.Count > 0)
                        {
                            if (_loadTags == 0 || _loadTags == 1) _itemsTagsValoresAND = new ObservableCollection<KeyValuePair<long, string>>();
                            if (_loadTags == 0 || _loadTags == 2) _itemsTagsValoresOR = new ObservableCollection<KeyValuePair<long, string>>();
                            foreach (TagTipoValor tagValor in tagTipo.Valores)
                            {
                                if (_loadTags == 0 || _loadTags == 1) _itemsTagsValoresAND.Add(new KeyValuePair<long, string>(tagValor.IdTagValor, tagValor.Nombre));
                                if (_loadTags == 0 || _loadTags == 2) _itemsTagsValoresOR.Add(new KeyValuePair<long, string>(tagValor.IdTagValor, tagValor.Nombre));
                            }
                            // The property is assigned its own backing field, so its only effect
                            // is raising PropertyChanged for the new collection.
                            if (_loadTags == 0 || _loadTags == 1) ItemsTagsValoresAND = _itemsTagsValoresAND;
                            if (_loadTags == 0 || _loadTags == 2) ItemsTagsValoresOR = _itemsTagsValoresOR;
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }
                }
                catch (Exception e)
                {
                    this.InformException = e;
                }
            });
        }

        /// <summary>
        /// Forwards a message to OnMessageError listeners; with no subscriber the call does
        /// nothing.
        /// </summary>
        public void procesarMensaje(String titulo, String mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button)
        {
            if (OnMessageError != null)
                OnMessageError(titulo, mensaje, ventana, button);
        }

        #region Cuentas

        /// <summary>
        /// Loads the account whose id is IdCuentaActiva on the selected row. If there is no
        /// selection, or it is not a CrmContacto, the exception is caught here and shown as the
        /// translated "Error al leer Cuenta" message.
        /// </summary>
        public void CargarCuenta()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadCrmCuentasConImagenPorDefecto", readCrmCuentaCallback, null, ((CrmContacto)GrdMgr.GetSelectedObject()).IdCuentaActiva);
            }
            catch (Exception)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al leer Cuenta");
            }
        }


        /// <summary>
        /// Passes the loaded CrmCuentas as the sender of ehCargarCuenta. Any failure, including a
        /// service exception, ends in the same fixed translated message, with no exception details.
        /// </summary>
        private void readCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmCuentas cuenta = clientEventArgs.LoadResult<CrmCuentas>();
                        if (ehCargarCuenta != null)
                            ehCargarCuenta(cuenta, clientEventArgs);
                    }
                    else
                    {
                        // If the returned exception is not a FaultException, the cast yields null
                        // and throwing it raises NullReferenceException; either way the catch
                        // below shows the same message.
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Translator.Translate("Error al leer Cuenta");
                }
            });
        }
        #endregion

        #region Contactos

        /// <summary>
        /// Loads the full contact for the selected row by its Codigo. Unlike CargarCuenta, failures
        /// are reported with the exception itself through InformException.
        /// </summary>
        public void CargarContacto()
        {
            try
            {
                this.IsBusy = true;
                BrickControlService.Begin("ReadCrmContactoConImagenPorDefecto", readCrmContactoCallback, null, ((CrmContacto)GrdMgr.GetSelectedObject()).Codigo);
            }
            catch (Exception e)
            {
                this.IsBusy = false;
                this.InformException = e;
            }
        }


        /// <summary>
        /// Passes the loaded CrmContacto as the sender of ehCargarContacto; errors are reported
        /// through InformException and IsBusy is cleared on every path.
        /// </summary>
        private void readCrmContactoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    this.IsBusy = false;

                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        CrmContacto contacto = clientEventArgs.LoadResult<CrmContacto>();
                        if (ehCargarContacto != null)
                            ehCargarContacto(contacto, clientEventArgs);
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as System.ServiceModel.FaultException;
                    }
                }
                catch (Exception e)
                {
                    this.IsBusy = false;
                    this.InformException = e;
                }
            });
        }
        #endregion
    }
}
