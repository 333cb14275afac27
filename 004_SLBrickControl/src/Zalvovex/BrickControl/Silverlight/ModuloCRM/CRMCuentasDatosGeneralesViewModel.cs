/*
 * Wraps a single CrmCuentas instance for a CRM account's general-data form, exposing its fields as
 * properties that raise change notifications, alongside text/kind pairs that carry validation
 * messages. CargarCuenta and NuevaCuenta swap in a different account and re-announce every
 * property so bindings refresh. Tag values for entity "CRMACCOUNT" and tag type 1 are requested
 * asynchronously from the service, handled on the UI thread, stored in ItemsTagsValores and
 * announced through OnNotifyComplete. The ids of selected tags sit in the public
 * diccTagsValoresSeleccionados. StoreTagsSelectedValues is raised just before the tag list is
 * requested and just before that dictionary is read back into the account by
 * cargarTagsSeleccionadasEnObjeto.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using Zalvovex.Renrerix.Core.CRM;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Utility;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core;
using WCFBrickControlServices;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
    public class CRMCuentasDatosGeneralesViewModel : BrickControl.ViewModel.ViewModelBase {

        /// <summary>
        /// The account that every bound property reads and writes; CargarCuenta and NuevaCuenta
        /// replace it, so the properties below hold no copies and always go through this reference.
        /// </summary>
        Zalvovex.Renrerix.Core.CRM.CrmCuentas objCRMCuenta;
        
        /// <summary>
        /// Entity key passed to ReadTagTipo and stamped on the tag rows and on each TagTipo built
        /// here, so fetched and saved tags refer to the same entity.
        /// </summary>
        private const string ENTIDAD = "CRMACCOUNT";
        /// <summary>
        /// Pairs of tag value id and display name; stays null until a ReadTagTipo callback returns
        /// at least one value.
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;
        private KeyValuePair<long, string> _selectionComboTags;
        /// <summary>
        /// Keys are the ids of the selected tag values; this class only ever stores empty strings
        /// as values, and a repeated id while loading would make Dictionary.Add throw.
        /// </summary>
        public Dictionary<long, string> diccTagsValoresSeleccionados = new Dictionary<long, string>();
        /// <summary>
        /// Set to false by the constructor and NuevaCuenta through the field, so neither resets it
        /// with a change notification; only the TagsEditados setter notifies.
        /// </summary>
        private bool _tagsEditados;

        public long Codigo
        {
            get { return objCRMCuenta.Codigo; }
            set
            {
                objCRMCuenta.Codigo = value;
                OnPropertyChanged("Codigo");
            }
        }

        public string CodigoUsuario
        {
            get { return objCRMCuenta.CodigoUsuario; }
            set
            {
                objCRMCuenta.CodigoUsuario = value;
                OnPropertyChanged("CodigoUsuario");
            }
        }

        public string Nombre
        {
            get { return objCRMCuenta.Nombre; }
            set
            {
                // Trimming happens before the check, so "  " becomes "" and is flagged as
                // required. The trimmed value is stored even when empty, keeping the stored value
                // and the error state consistent.
                value = value.Trim();
                ErrorTypeNombre = "";
                ErrorNombre = string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Translator.Translate("Campo obligatorio");
                }
                else
                    ErrorNombre = string.Empty;

                objCRMCuenta.Nombre = value;
                OnPropertyChanged("Nombre");
            }
        }

        public string IdFiscal
        {
            get { return objCRMCuenta.IdFiscal; }
            set { objCRMCuenta.IdFiscal = value;
            OnPropertyChanged("IdFiscal");
            }
        }

        public int Empleados
        {
            get { return objCRMCuenta.Empleados; }
            set { objCRMCuenta.Empleados = value;
            OnPropertyChanged("Empleados");
            }

        }

        public decimal Ingresos
        {
            get { return objCRMCuenta.Ingresos; }
            set { objCRMCuenta.Ingresos = value;
            OnPropertyChanged("Ingresos");
            }
        }

        public string Moneda
        {
            get { return objCRMCuenta.Moneda; }
            set { objCRMCuenta.Moneda = value;
            OnPropertyChanged("Moneda");
            }
        }

        /// <summary>
        /// Read-only text form of the creation date; writes are discarded, and the value is only
        /// re-announced when CargarCuenta or NuevaCuenta swaps the account.
        /// </summary>
        public string FechaAlta
        {
            get { return objCRMCuenta.FechaAlta.ToString(); }
            set { }
        }

        public string Usuario
        {
            get { return objCRMCuenta.Usuario; }
            set { objCRMCuenta.Usuario = value;
            OnPropertyChanged("Usuario");
            }
        }

        public string Descripcion
        {
            get { return objCRMCuenta.Descripcion; }
            set
            {
                objCRMCuenta.Descripcion = value;
                OnPropertyChanged("Descripcion");
            }
        }

        public string IdIdioma
        {
            get { return objCRMCuenta.IdIdioma; }
            set
            {
                objCRMCuenta.IdIdioma = value;
                OnPropertyChanged("IdIdioma");
            }
        }

        public string Telefono
        {
            get { return objCRMCuenta.Telefono; }
            set
            {
                objCRMCuenta.Telefono = value;
                OnPropertyChanged("Telefono");
            }
        }

        public string Telefono2
        {
            get { return objCRMCuenta.Telefono2; }
            set
            {
                objCRMCuenta.Telefono2 = value;
                OnPropertyChanged("Telefono2");
            }
        }

        public string Mail
        {
            get { return objCRMCuenta.Mail; }
            set
            {
                objCRMCuenta.Mail = value;
                OnPropertyChanged("Mail");
            }
        }

        public string Mail2
        {
            get { return objCRMCuenta.Mail2; }
            set
            {
                objCRMCuenta.Mail2 = value;
                OnPropertyChanged("Mail2");
            }
        }

        public string Fax
        {
            get { return objCRMCuenta.Fax; }
            set
            {
                objCRMCuenta.Fax = value;
                OnPropertyChanged("Fax");
            }
        }

        public string Web
        {
            get { return objCRMCuenta.Web; }
            set
            {
                objCRMCuenta.Web = value;
                OnPropertyChanged("Web");
            }
        }

        public string DireccionFactura
        {
            get { return objCRMCuenta.DireccionFactura; }
            set
            {
                objCRMCuenta.DireccionFactura = value;
                OnPropertyChanged("DireccionFactura");
            }
        }

        public long CodPostalFactura
        {
            get { return objCRMCuenta.CodPostalFactura; }
            set
            {
                objCRMCuenta.CodPostalFactura = value;
                OnPropertyChanged("CodPostalFactura");
            }
        }

        public string DireccionEntrega
        {
            get { return objCRMCuenta.DireccionEntrega; }
            set{
                objCRMCuenta.DireccionEntrega = value;
                OnPropertyChanged("DireccionEntrega");
            }
        }

        public long CodPostalEntrega
        {
            get { return objCRMCuenta.CodPostalEntrega; }
            set
            {
                objCRMCuenta.CodPostalEntrega = value;
                OnPropertyChanged("CodPostalEntrega");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; ObtenerTitulo fills it, so a binding
        /// reads it only when it is queried again.
        /// </summary>
        public string NombreCompuesto{get; set;}

        public long TipoCuenta
        {
            get { return objCRMCuenta.TipoCuenta; }
            set
            {
                objCRMCuenta.TipoCuenta = value;
                OnPropertyChanged("TipoCuenta");
            }
        }

        public string OrigenDato
        {
            get { return objCRMCuenta.OrigenDato; }
            set
            {
                objCRMCuenta.OrigenDato = value;
                OnPropertyChanged("OrigenDato");
            }
        }

        public bool Activo
        {
            get { return objCRMCuenta.Activo; }
            set
            {
                objCRMCuenta.Activo = value;
                OnPropertyChanged("Activo");
            }
        }

        public string Clase1
        {
            get { return objCRMCuenta.Clase1; }
            set {
                // A change of class clears SubClase1, because the old subclass belongs to the
                // previous class. For example, with Clase1 "A" and SubClase1 "A1", setting "B"
                // makes SubClase1 "" and then notifies Clase1. Setting "A" again does nothing and
                // keeps "A1".
                if (!value.Equals(objCRMCuenta.Clase1))
                {
                    objCRMCuenta.Clase1 = value;
                    SubClase1 = string.Empty;
                    OnPropertyChanged("Clase1");
                }
            }
        }

        public string SubClase1
        {
            get { return objCRMCuenta.SubClase1; }
            set
            {                
                objCRMCuenta.SubClase1 = value;
                OnPropertyChanged("SubClase1");
            }
        }

        public string Clase2
        {
            get { return objCRMCuenta.Clase2; }
            set
            {
                // Same rule as Clase1: only a different value is stored, and SubClase2 is cleared
                // and announced before Clase2.
                if (!value.Equals(objCRMCuenta.Clase2))
                {
                    objCRMCuenta.Clase2 = value;
                    SubClase2 = string.Empty;
                    OnPropertyChanged("Clase2");
                }
            }
        }

        public string SubClase2
        {
            get { return objCRMCuenta.SubClase2; }
            set
            {
                objCRMCuenta.SubClase2 = value;
                OnPropertyChanged("SubClase2");
            }
        }

        /// <summary>
        /// Each field below pairs a message (ErrorX) with a kind (ErrorTypeX); validation sets the
        /// kind to "Error" and the message to translated text, and clearing sets both to empty.
        /// </summary>
        string _ErrorCodigo;
        public string ErrorCodigo
        {
            get { return _ErrorCodigo; }
            set
            {
                _ErrorCodigo = value;
                OnPropertyChanged("ErrorCodigo");
            }
        }

        string _ErrorTypeCodigo;
        public string ErrorTypeCodigo
        {
            get { return _ErrorTypeCodigo; }
            set
            {
                _ErrorTypeCodigo = value;
                OnPropertyChanged("ErrorTypeCodigo");
            }
        }

        string _ErrorNombre;
        public string ErrorNombre
        {
            get { return _ErrorNombre; }
            set
            {
                _ErrorNombre = value;
                OnPropertyChanged("ErrorNombre");
            }
        }

        string _ErrorTypeNombre;
        public string ErrorTypeNombre
        {
            get { return _ErrorTypeNombre; }
            set
            {
                _ErrorTypeNombre = value;
                OnPropertyChanged("ErrorTypeNombre");
            }
        }

        string _ErrorTipo;
        public string ErrorTipo
        {
            get { return _ErrorTipo; }
            set
            {
                _ErrorTipo = value;
                OnPropertyChanged("ErrorTipo");
            }
        }

        string _ErrorTypeTipo;
        public string ErrorTypeTipo
        {
            get { return _ErrorTypeTipo; }
            set
            {
                _ErrorTypeTipo = value;
                OnPropertyChanged("ErrorTypeTipo");
            }
        }

        string _ErrorMoneda;
        public string ErrorMoneda
        {
            get { return _ErrorMoneda; }
            set
            {
                _ErrorMoneda = value;
                OnPropertyChanged("ErrorMoneda");
            }
        }

        string _ErrorTypeMoneda;
        public string ErrorTypeMoneda
        {
            get { return _ErrorTypeMoneda; }
            set
            {
                _ErrorTypeMoneda = value;
                OnPropertyChanged("ErrorTypeMoneda");
            }
        }

        /// <summary>
        /// Holds the ComboBoxItem list built by loadEstados; it is null until that method runs.
        /// </summary>
        private IEnumerable estadoItemsSource;

        public event EventHandler ehRefrescarTitulo;
        /// <summary>
        /// Raised with ItemsTagsValores as the sender, both after a tag list arrives from the
        /// service and at the end of loading an account.
        /// </summary>
        public event EventHandler<EventArgs> OnNotifyComplete;
        /// <summary>
        /// Raised with the current tag list as the sender just before the list is reloaded and just
        /// before diccTagsValoresSeleccionados is read into the account.
        /// </summary>
        public event EventHandler<EventArgs> StoreTagsSelectedValues;

        public IEnumerable EstadoItemsSource
        {
            get { return estadoItemsSource; }
            set
            {
                estadoItemsSource = value;
                OnPropertyChanged("EstadoItemsSource");
            }
        }

        /// <summary>
        /// -1 means no selection; the constructor sets this through the field, so no notification
        /// is raised at that point.
        /// </summary>
        private long estadoSelectedIndex;

        public long EstadoSelectedIndex
        {
            get { return estadoSelectedIndex; }
            set
            {
                estadoSelectedIndex = value;
                OnPropertyChanged("EstadoSelectedIndex");
            }
        }

        private object estadoSelectedItem;

        public object EstadoSelectedItem
        {
            get { return estadoSelectedItem; }
            set
            {
                estadoSelectedItem = value;
                OnPropertyChanged("EstadoSelectedItem");

                // A null selection leaves Clasificacion untouched; otherwise the item's Tag
                // ("Cold", "Warm" or "Hot" from loadEstados) is copied into the account. Setting
                // EstadoSelectedIndex does not do this.
                if (estadoSelectedItem != null)
                    objCRMCuenta.Clasificacion = ((ComboBoxItem)value).Tag.ToString();
            }
        }

        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores
        {
            get
            {
                return _itemsTagsValores;
            }
            set
            {
                _itemsTagsValores = value;
                OnPropertyChanged("ItemsTagsValores");
            }
        }

        public KeyValuePair<long, string> SelectionComboTags
        {
            get
            {
                return _selectionComboTags;
            }
            set
            {
                _selectionComboTags = value;
                OnPropertyChanged("SelectionComboTags");
            }
        }

        public bool TagsEditados
        {
            get
            {
                return _tagsEditados;
            }
            set
            {
                _tagsEditados = value;
                OnPropertyChanged("TagsEditados");
            }
        }

        /// <summary>
        /// An empty account is created so the property getters work before any account is loaded.
        /// No handler can be subscribed yet, so cargarItemsTagsValores only issues the service
        /// request here.
        /// </summary>
        public CRMCuentasDatosGeneralesViewModel() {
            estadoSelectedIndex = -1;            
            objCRMCuenta = new CrmCuentas();
            cargarItemsTagsValores();
            _tagsEditados = false;            
        }

        /// <summary>
        /// Loads an existing account: stores its classes for searches, swaps the instance,
        /// refreshes every binding, rebuilds the selected-tag dictionary from the account, and
        /// notifies listeners with the current tag list.
        /// </summary>
        public void CargarCuenta(CrmCuentas cuenta)
        {
            LimpiarErrores();                       

            // The session is a shared dictionary and Add throws on an existing key, so each entry
            // is added the first time and overwritten afterwards.
            if (!Busquedas.UcCodeDescription.Session.ContainsKey("CrmCuentaClase1"))
                Busquedas.UcCodeDescription.Session.Add("CrmCuentaClase1", cuenta.Clase1.ToString());
            else
                Busquedas.UcCodeDescription.Session["CrmCuentaClase1"] = cuenta.Clase1.ToString();

            if (!Busquedas.UcCodeDescription.Session.ContainsKey("CrmCuentaClase2"))
                Busquedas.UcCodeDescription.Session.Add("CrmCuentaClase2", cuenta.Clase2.ToString());
            else
                Busquedas.UcCodeDescription.Session["CrmCuentaClase2"] = cuenta.Clase2.ToString();

            // From here on every getter reads the new account; the notifications below make bound
            // controls fetch the new values.
            objCRMCuenta = cuenta;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodigoUsuario");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("TipoCuenta");
            OnPropertyChanged("IdFiscal");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("Telefono2");
            OnPropertyChanged("Mail");
            OnPropertyChanged("Mail2");
            OnPropertyChanged("IdIdioma");
            OnPropertyChanged("Web");
            OnPropertyChanged("Fax");
            OnPropertyChanged("DireccionFactura");
            OnPropertyChanged("CodPostalFactura");
            OnPropertyChanged("DireccionEntrega");
            OnPropertyChanged("CodPostalEntrega");
            OnPropertyChanged("Ingresos");
            OnPropertyChanged("Moneda");
            OnPropertyChanged("Empleados");
            OnPropertyChanged("Clasificacion");
            OnPropertyChanged("FechaAlta");
            OnPropertyChanged("Clase1");
            OnPropertyChanged("SubClase1");
            OnPropertyChanged("Clase2");
            OnPropertyChanged("SubClase2");
            OnPropertyChanged("OrigenDato");
            OnPropertyChanged("Activo");
            OnPropertyChanged("Usuario");
            OnPropertyChanged("Descripcion");

            // Reads the account passed in, whose TagsTipos must contain at least one tag type,
            // since element 0 is read directly.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(cuenta);

            if (OnNotifyComplete != null)
            {
                // The sender is whatever tag list is currently held, which is null if the
                // ReadTagTipo reply has not arrived yet or brought no values.
                OnNotifyComplete(ItemsTagsValores, new EventArgs());
            }

            objCRMCuenta.Copy(cuenta);
            // Set after all notifications and the copy, so the loaded account starts as Unchanged.
            objCRMCuenta.PersistenceState = PersistenceStateEnum.Unchanged;
        }// CargarCuenta()        

        /// <summary>
        /// Requests the tag values for this entity, unless a request is already running. While
        /// IsBusy is true the call does nothing beyond raising StoreTagsSelectedValues.
        /// </summary>
        public void cargarItemsTagsValores()
        {
            try
            {
               
                if (StoreTagsSelectedValues != null)
                {
                    StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                }
                                

                if (!IsBusy)
                {
                    IsBusy = true;
                    // The arguments are the entity key and tag type 1. The reply arrives through
                    // readTagTipoCallback, which is what clears IsBusy.
                    BrickControlService.Begin(
                        "ReadTagTipo",
                        readTagTipoCallback,
                        null,
                        new object[] { ENTIDAD, 1});
                }
            }
            catch (Exception ex)
            {
                // A failure to start the request clears the busy flag so a later call can retry,
                // and reports the error through InformException.
                IsBusy = false;
                InformException = ex;
                    
            }
        }

        private void readTagTipoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // Runs the handling through UiThread.BeginInvoke, so the bound collection and the
            // events change only there.
            UiThread.BeginInvoke((Action)delegate
            {
                try
                {

                    // A service error comes back as an Exception in ReturnValue; it is rethrown so
                    // it ends up in the same catch that clears IsBusy and reports the error.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();
                        if (tagTipo != null)
                        {
                            // A null result or one with no values keeps the previous list and
                            // raises no OnNotifyComplete.
                            if (tagTipo.Valores.Count > 0)
                            {
                                // A new collection is built and then assigned through the
                                // property. That setter raises the change notification even though
                                // it is handed the same reference as the field.
                                _itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();

                                foreach (TagTipoValor val in tagTipo.Valores)
                                {
                                    _itemsTagsValores.Add(new KeyValuePair<long, string>(val.IdTagValor, val.Nombre));
                                }

                                ItemsTagsValores = _itemsTagsValores;

                                if (OnNotifyComplete != null)
                                {
                                    OnNotifyComplete(ItemsTagsValores, new EventArgs());
                                }
                            }
                        }
                    }
                    else
                    {
                        throw (clientEventArgs.ReturnValue as Exception);
                    }
                    // Reached only on success; each failure path clears the flag in the catch
                    // instead.
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    InformException = ex;
                }
            });
        }

        /// <summary>
        /// Replaces the dictionary contents with the tag value ids stored in the account's first
        /// tag type, each with an empty name.
        /// </summary>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(CrmCuentas crmCuentas)
        {
            diccTagsValoresSeleccionados.Clear();
            CrmCuentasTagTipo cuentaTagTipo = crmCuentas.TagsTipos[0];

            if (cuentaTagTipo.Tags.Count > 0)
            {
                foreach (CrmCuentasTagTipoValor crmCuentasTagTipoValor in cuentaTagTipo.Tags)
                {
                    diccTagsValoresSeleccionados.Add(crmCuentasTagTipoValor.IdTagValor, string.Empty);
                }
            }
        }

        /// <summary>
        /// Rebuilds the account's tags from diccTagsValoresSeleccionados: one tag type (this
        /// entity, type 1, the account's Codigo) holding one row per selected id. If no handler is
        /// subscribed to StoreTagsSelectedValues, the tag type is added with no rows. For example,
        /// with ids {5, 9} and Codigo 42, this produces rows (42, "CRMACCOUNT", 1, 5) and (42,
        /// "CRMACCOUNT", 1, 9), in dictionary order.
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto()
        {
            objCRMCuenta.TagsTipos = new BusinessContainer<CrmCuentasTagTipo>();

            CrmCuentasTagTipo cuentaTagTipo = new CrmCuentasTagTipo();
            cuentaTagTipo.Codigo = objCRMCuenta.Codigo;
            cuentaTagTipo.Entidad = ENTIDAD;
            cuentaTagTipo.IdTagTipo = 1;
            cuentaTagTipo.Tags = new BusinessContainer<CrmCuentasTagTipoValor>();            
            
            objCRMCuenta.TagsTipos.Add(cuentaTagTipo);

            if (StoreTagsSelectedValues != null)
            {
                // Raised before the dictionary is read, so a subscriber can update the public
                // dictionary first.
                StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());

                if (diccTagsValoresSeleccionados.Count > 0)
                {
                    foreach (long keyIdTagValor in diccTagsValoresSeleccionados.Keys)
                    {
                        CrmCuentasTagTipoValor ctagTipoValor = new CrmCuentasTagTipoValor();
                        ctagTipoValor.Codigo = objCRMCuenta.Codigo;
                        ctagTipoValor.Entidad = objCRMCuenta.TagsTipos[0].Entidad;
                        ctagTipoValor.IdTagTipo = objCRMCuenta.TagsTipos[0].IdTagTipo;
                        ctagTipoValor.IdTagValor = keyIdTagValor;
                        cuentaTagTipo.Tags.Add(ctagTipoValor);

                    }
                }
            }
        }

        /// <summary>
        /// Builds the title from the name and internal code; for example, Nombre "Alfa" with Codigo
        /// 42 gives "Alfa [42]".
        /// </summary>
        public void ObtenerTitulo()
        {
            this.NombreCompuesto = this.Nombre + " [" + this.Codigo + "]";
        }

        /// <summary>
        /// Prepares a new account. Unlike CargarCuenta, it writes no session entries, leaves
        /// diccTagsValoresSeleccionados as it is, and requests the tag values from the service
        /// again.
        /// </summary>
        public void NuevaCuenta(CrmCuentas cuenta)
        {
            LimpiarErrores();
            
            objCRMCuenta = cuenta;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodigoUsuario");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("TipoCuenta");
            OnPropertyChanged("IdFiscal");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("Telefono2");
            OnPropertyChanged("Mail");
            OnPropertyChanged("Mail2");
            OnPropertyChanged("IdIdioma");
            OnPropertyChanged("Web");
            OnPropertyChanged("Fax");
            OnPropertyChanged("DireccionFactura");
            OnPropertyChanged("CodPostalFactura");
            OnPropertyChanged("DireccionEntrega");
            OnPropertyChanged("CodPostalEntrega");
            OnPropertyChanged("Ingresos");
            OnPropertyChanged("Moneda");
            OnPropertyChanged("Empleados");
            OnPropertyChanged("Clasificacion");
            OnPropertyChanged("FechaAlta");
            OnPropertyChanged("Clase1");
            OnPropertyChanged("SubClase1");
            OnPropertyChanged("Clase2");
            OnPropertyChanged("SubClase2");
            OnPropertyChanged("OrigenDato");
            OnPropertyChanged("Activo");
            OnPropertyChanged("Usuario");
            OnPropertyChanged("Descripcion");

            // Reloading goes through the IsBusy guard, so if a request is still running no new one
            // is issued.
            cargarItemsTagsValores();

            _tagsEditados = false;

            objCRMCuenta.PersistenceState = PersistenceStateEnum.Unchanged;
                        
        }// NuevaCuenta()

        /// <summary>
        /// Runs every check rather than stopping at the first failure, so all failing fields get
        /// their message in one pass; returns true if any check failed.
        /// </summary>
        public bool ExistenDatosErroneos()
        {
            bool existenDatosErroneos = false;            

            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            // Unlike the Nombre setter, this path does not store the trimmed value; it only trims
            // to check it, so "  " counts as empty.
            if (string.IsNullOrEmpty(Nombre.Trim()))
            {
                ErrorTypeNombre = "Error";
                ErrorNombre = Translator.Translate("Campo obligatorio");
                existenDatosErroneos = true;
            }
            ErrorTypeTipo = string.Empty;
            ErrorTipo = string.Empty;
            // 0 is treated as "no account type chosen".
            if (TipoCuenta == 0)
            {
                ErrorTypeTipo = "Error";
                ErrorTipo = Translator.Translate("Campo obligatorio");
                existenDatosErroneos = true;
                
            }

            _ErrorTypeMoneda = string.Empty;
            ErrorMoneda = string.Empty;
            // Currency is required only when there is revenue. For example, Ingresos 1500 with
            // Moneda " " is an error, while Ingresos 0 with an empty Moneda passes.
            if (Ingresos > 0 && Moneda.Trim().Equals(string.Empty))
            {
                ErrorTypeMoneda = "Error";
                ErrorMoneda = Translator.Translate("Campo obligatorio");
                existenDatosErroneos = true;
                
            }
            return existenDatosErroneos;
        }

        /// <summary>
        /// Clears the code, name and type message pairs; the currency pair is left as is and only
        /// reset at the start of ExistenDatosErroneos.
        /// </summary>
        public void LimpiarErrores()
        {
            ErrorTypeCodigo = string.Empty;
            ErrorCodigo = string.Empty;
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            ErrorTypeTipo = string.Empty;
            ErrorTipo = string.Empty;
            
        }

        /// <summary>
        /// Fills the status combo with three items whose position matches the index switch below: 0
        /// Cold, 1 Warm, 2 Hot. An empty Clasificacion selects 0. An unknown value leaves the
        /// current index unchanged, and setting the index does not write Clasificacion back.
        /// </summary>
        public void loadEstados()
        {
            var estados = new List<ComboBoxItem>();

            ComboBoxItem item = new ComboBoxItem();
            item.Tag = "Cold";
            item.Content = Translator.Translate("Fría");
            estados.Add(item);

            item = new ComboBoxItem();
            item.Tag = "Warm";
            item.Content = Translator.Translate("Templada");
            estados.Add(item);

            item = new ComboBoxItem();
            item.Tag = "Hot";
            item.Content = Translator.Translate("Caliente");
            estados.Add(item);

            EstadoItemsSource = estados;

            if (!objCRMCuenta.Clasificacion.Equals(string.Empty))
            {
                switch (objCRMCuenta.Clasificacion)
                {
                    case "Cold": EstadoSelectedIndex = 0; break;
                    case "Warm": EstadoSelectedIndex = 1; break;
                    case "Hot": EstadoSelectedIndex = 2; break;
                    default: break;
                }
            }
            else
            {
                EstadoSelectedIndex = 0;
            }

        }

        /// <summary>
        /// Builds a TagTipo bound to this view model's entity key, so callers supply only the type
        /// id, name and editable flag.
        /// </summary>
        public TagTipo crearTagTipo(long idtagtipo, string nombre, bool editable)
        {
            return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }

        /// <summary>
        /// Marks the account as Modified, so a change limited to tags still counts as an edit even
        /// though no field setter ran.
        /// </summary>
        public void etiquetasCambiadas()
        {
            objCRMCuenta.PersistenceState = PersistenceStateEnum.Modified;
        }

        /// <summary>
        /// Shows a repeated-code error on the user code field. A non-empty code is copied into
        /// CodigoUsuario first, while null or "" keeps the current value.
        /// </summary>
        internal void NotificaExisteCodigo(string codigo)
        {
            if (!string.IsNullOrEmpty(codigo))
            {
                CodigoUsuario = codigo;
            }

            ErrorTypeCodigo = string.Empty;
            ErrorCodigo = string.Empty;
            ErrorTypeCodigo = "Error";
            ErrorCodigo = Translator.Translate("Código de cuenta repetido");
        }
    }// ViewModel
}
//ModuloCRM
