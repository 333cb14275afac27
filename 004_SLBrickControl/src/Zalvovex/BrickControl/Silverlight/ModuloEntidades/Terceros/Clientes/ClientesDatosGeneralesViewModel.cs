/*
 * Wraps one ClienteTercerosBCtl client object as a bindable view model for a client's general-data
 * form, passing each edit straight through to the object and raising a change notification for it.
 * Some setters also fill paired error-text and error-type properties, which show warnings or
 * errors next to the fields. Two check flags switch the layout between company fields and
 * person-name fields using visibility strings and read-only flags. Tag values are fetched
 * asynchronously from the BrickControl WCF service and handed to subscribers through events.
 * CargarCliente or NuevoCliente swaps in the object being edited, and
 * cargarTagsSeleccionadasEnObjeto later rebuilds the object's tag collection from
 * diccTagsValoresSeleccionados.
 */
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Utils;
using Zalvovex.WCFClientCommons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Clientes {
    public class ClientesDatosGeneralesViewModel : ViewModelBase {

        #region PROPIEDADES

        /// <summary>
        /// The object being edited. Nearly every data property reads and writes it directly, so
        /// replacing it (CargarCliente, NuevoCliente) changes what all bindings show once their
        /// notifications are raised.
        /// </summary>
        private ClienteTercerosBCtl objClienteTercerosBCtl;
        public ClienteTercerosBCtl Cliente {
            get { return objClienteTercerosBCtl; }
        }

        /// <summary>
        /// Selected tag value ids, used as keys. The string values are always String.Empty in this
        /// file, so only the keys carry meaning. It is filled from a loaded client and read when
        /// tags are copied back into the object.
        /// </summary>
        public Dictionary<Int64, String> diccTagsValoresSeleccionados = new Dictionary<long, string>();
        /// <summary>
        /// Entity key sent to the tag service and stamped on every tag type and tag value built
        /// here.
        /// </summary>
        private const string ENTIDAD = "ENTITYCLIENT";

        /// <summary>
        /// Raised with null sender and args whenever either layout check flag is turned off. It is
        /// invoked without a null check, so it needs a subscriber before those setters run with
        /// false.
        /// </summary>
        public event EventHandler ehRefrescarTitulo;
        /// <summary>
        /// Raised with the current tag item collection as sender once tag items are ready: after
        /// the service reply is processed and at the end of CargarCliente.
        /// </summary>
        public event EventHandler<EventArgs> OnNotifyComplete;
        /// <summary>
        /// Raised with the current tag item collection as sender just before the items are reloaded
        /// and before the selected tags are copied into the object. Subscribers get a chance to act
        /// on the current selection at those two points.
        /// </summary>
        public event EventHandler<EventArgs> StoreTagsSelectedValues;

        private ObservableCollection<KeyValuePair<Int64, string>> _itemsTagsValores;
        private KeyValuePair<Int64, string> _selectionComboTags;
        private bool _tagsEditados;

        /// <summary>
        /// Backing state for the two layout modes. The setters below keep the visibility and
        /// read-only fields in step with these flags.
        /// </summary>
        private bool _EmpresaIsChecked;
        private bool _PersonaJuridicaIsChecked;
        private bool _EmpresaReadOnly;
        private bool _NombreReadOnly;
        private bool _Apellido1ReadOnly;
        private bool _Apellido2ReadOnly;
        /// <summary>
        /// Visibility values are held as strings ("Visible" or "Collapsed"), matching the member
        /// names of the Silverlight Visibility enum.
        /// </summary>
        private string _lblRazonSocialVisibility;
        private string _EmpresaVisibility;
        private string _lblNombrePFVisibility;
        private string _NombreVisibility;
        private string _lblApellido1PFVisibility;
        private string _Apellido1Visibility;
        private string _lblApellido2PFVisibility;
        private string _Apellido2Visibility;
        private bool _GenericoIsChecked;
        private bool _GenericoIsEnabled;
        private string _GenericoIsVisible;

        #region Errores
        /// <summary>
        /// Each error field has a matching type field. The type is "Warning", "Error" or empty, and
        /// the text is the translated message shown for it.
        /// </summary>
        private String _ErrorCodClienteText;
        private String _ErrorTypeCodClienteText;
        private String _ErrorCIF;
        private String _ErrorEmpresa;
        private String _ErrorNombre;
        private String _ErrorTypeCIF;
        private String _ErrorTypeEmpresa;
        private String _ErrorTypeNombre;
        private String _ErrorCP;
        private String _ErrorTypeCP;
        #endregion

        public Int32 Codigo {
            get { return objClienteTercerosBCtl.Codigo; }
            set {
                objClienteTercerosBCtl.Codigo = value;
                OnPropertyChanged("Codigo");
            }
        }

        /// <summary>
        /// Edits the object's CltCodM. An empty or null code is accepted but flagged with a
        /// "Warning" rather than an "Error", so it does not block anything here. Whitespace is not
        /// trimmed, so a code of spaces passes without a warning.
        /// </summary>
        public String CodClienteText {
            get { return objClienteTercerosBCtl.CltCodM; }
            set {
                objClienteTercerosBCtl.CltCodM = value;
                OnPropertyChanged("CodClienteText");
                ErrorTypeCodClienteText = String.Empty;
                ErrorCodClienteText = String.Empty;
                // Both error fields are reset first, so a non-empty value clears any earlier
                // warning or duplicate-code error.
                if (String.IsNullOrEmpty(value)) {
                    ErrorTypeCodClienteText = "Warning";
                    ErrorCodClienteText = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        /// <summary>
        /// Edits the object's DNI. The value is trimmed before storing, so "  B123 " is kept as
        /// "B123", and a value of only spaces becomes "" and gets the warning.
        /// </summary>
        public String CIF {
            get { return objClienteTercerosBCtl.DNI; }
            set {
                value = value.Trim();
                objClienteTercerosBCtl.DNI = value;
                OnPropertyChanged("CIF");
                ErrorTypeCIF = "";
                ErrorCIF = String.Empty;
                if (value.Trim() == "") {
                    ErrorTypeCIF = "Warning";
                    ErrorCIF = Utility.Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        /// <summary>
        /// Edits the company name. The value is trimmed and stored even when invalid. It is
        /// validated only while EmpresaIsChecked is true; an empty value then sets a
        /// mandatory-field "Error". In person mode, any value is accepted without a message.
        /// </summary>
        public String Empresa {
            get { return objClienteTercerosBCtl.Empresa; }
            set {
                value = value.Trim();
                ErrorTypeEmpresa = "";
                ErrorEmpresa = String.Empty;
                if (EmpresaIsChecked) {
                    if (String.IsNullOrEmpty(value)) {
                        ErrorTypeEmpresa = "Error";
                        ErrorEmpresa = Utility.Translator.Translate("Campo obligatorio");
                    } else {
                        ErrorEmpresa = String.Empty;
                    }
                }
                objClienteTercerosBCtl.Empresa = value;
                OnPropertyChanged("Empresa");
            }
        }

        /// <summary>
        /// Edits the first name. It follows the same pattern as Empresa, but validation applies
        /// only while PersonaJuridicaIsChecked is true. Apellido1 and Apellido2 are not validated
        /// or trimmed in their setters.
        /// </summary>
        public String Nombre {
            get { return objClienteTercerosBCtl.Nombre; }
            set {
                value = value.Trim();
                ErrorTypeNombre = "";
                ErrorNombre = String.Empty;
                if (PersonaJuridicaIsChecked) {
                    if (String.IsNullOrEmpty(value)) {
                        ErrorTypeNombre = "Error";
                        ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                    } else {
                        ErrorNombre = String.Empty;
                    }
                }
                objClienteTercerosBCtl.Nombre = value;
                OnPropertyChanged("Nombre");
            }
        }

        public String Apellido1 {
            get { return objClienteTercerosBCtl.Apellido1; }
            set {
                objClienteTercerosBCtl.Apellido1 = value;
                OnPropertyChanged("Apellido1");
            }
        }

        public String Apellido2 {
            get { return objClienteTercerosBCtl.Apellido2; }
            set {
                objClienteTercerosBCtl.Apellido2 = value;
                OnPropertyChanged("Apellido2");
            }
        }

        public String NombreComercial {
            get { return objClienteTercerosBCtl.NombreComercial; }
            set {
                objClienteTercerosBCtl.NombreComercial = value;
                OnPropertyChanged("NombreComercial");
            }
        }

        public String Generico {
            get { return objClienteTercerosBCtl.Generico; }
            set {
                objClienteTercerosBCtl.Generico = value;
                OnPropertyChanged("Generico");
            }
        }

        public String Direccion {
            get { return objClienteTercerosBCtl.Direccion; }
            set {
                objClienteTercerosBCtl.Direccion = value;
                OnPropertyChanged("Direccion");
            }
        }

        public String Telefono {
            get { return objClienteTercerosBCtl.Telefono; }
            set {
                objClienteTercerosBCtl.Telefono = value;
                OnPropertyChanged("Telefono");
            }
        }

        public String Email {
            get { return objClienteTercerosBCtl.Mail; }
            set {
                objClienteTercerosBCtl.Mail = value;
                OnPropertyChanged("Email");
            }
        }

        /// <summary>
        /// Maps to the object's Telex field, not to a field named after the property.
        /// </summary>
        public String WWW {
            get { return objClienteTercerosBCtl.Telex; }
            set {
                objClienteTercerosBCtl.Telex = value;
                OnPropertyChanged("WWW");
            }
        }

        public String Fax {
            get { return objClienteTercerosBCtl.Fax; }
            set {
                objClienteTercerosBCtl.Fax = value;
                OnPropertyChanged("Fax");
            }
        }

        public String IVA {
            get { return objClienteTercerosBCtl.IVA; }
            set {
                objClienteTercerosBCtl.IVA = value;
                OnPropertyChanged("IVA");
            }
        }

        public String FormaPago {
            get { return objClienteTercerosBCtl.CodFP; }
            set {
                objClienteTercerosBCtl.CodFP = value;
                OnPropertyChanged("FormaPago");
            }
        }

        public String Moneda {
            get { return objClienteTercerosBCtl.MonedaLegal; }
            set {
                objClienteTercerosBCtl.MonedaLegal = value;
                OnPropertyChanged("Moneda");
            }
        }

        /// <summary>
        /// Access results read once in the constructor. The color properties below treat a Value of
        /// true as enabled; false and null both give the disabled color.
        /// </summary>
        public KeyValuePair<String, Boolean?> AccesoAFacturas { get; set; }
        /// <summary>
        /// Computed only; it raises no notification of its own. It reflects AccessoAFacturas as
        /// read when the view model was built.
        /// </summary>
        public String ColorFacturas {
            get {
                if (AccesoAFacturas.Value == true) {
                    return Constants.COLOR_LINK_ENABLED;
                } else {
                    return Constants.COLOR_LINK_DISABLED;
                }
            }
        }

        public KeyValuePair<String, Boolean?> AccesoACobros { get; set; }
        public String ColorCobros {
            get {
                if (AccesoACobros.Value == true) {
                    return Constants.COLOR_LINK_ENABLED;
                } else {
                    return Constants.COLOR_LINK_DISABLED;
                }
            }
        }

        public KeyValuePair<String, Boolean?> AccesoAProyectos { get; set; }
        public String ColorProyectos {
            get {
                if (AccesoAProyectos.Value == true) {
                    return Constants.COLOR_LINK_ENABLED;
                } else {
                    return Constants.COLOR_LINK_DISABLED;
                }
            }
        }

        /// <summary>
        /// The postal code is an Int64 code on the object, not text. Unlike CIF, it has no
        /// validation, even though ErrorCP and ErrorTypeCP exist below.
        /// </summary>
        public Int64 SelectedCPostal {
            get { return objClienteTercerosBCtl.CodPostal; }
            set {
                objClienteTercerosBCtl.CodPostal = value;
                OnPropertyChanged("SelectedCPostal");
            }
        }

        public Boolean Activo {
            get { return objClienteTercerosBCtl.Activo; }
            set {
                objClienteTercerosBCtl.Activo = value;
                OnPropertyChanged("Activo");
            }
        }

        /// <summary>
        /// Selects company mode. True shows the company-name field and label, hides the three
        /// person-name fields, and makes the company name editable. False makes it read-only,
        /// raises ehRefrescarTitulo and shows the person fields instead. Setting this does not
        /// change PersonaJuridicaIsChecked, so callers must keep the two flags consistent.
        /// </summary>
        public Boolean EmpresaIsChecked {
            get { return _EmpresaIsChecked; }
            set {
                _EmpresaIsChecked = value;
                // Only the error texts are cleared here. ErrorTypeEmpresa and ErrorTypeNombre keep
                // their previous values.
                ErrorNombre = String.Empty;
                ErrorEmpresa = String.Empty;
                if (value == true) {
                    EmpresaReadOnly = false;
                    lblRazonSocialVisibility = "Visible";
                    EmpresaVisibility = "Visible";
                    lblNombrePFVisibility = "Collapsed";
                    NombreVisibility = "Collapsed";
                    lblApellido1PFVisibility = "Collapsed";
                    Apellido1Visibility = "Collapsed";
                    lblApellido2PFVisibility = "Collapsed";
                    Apellido2Visibility = "Collapsed";
                } else {
                    EmpresaReadOnly = true;
                    ehRefrescarTitulo(null, null);
                    lblRazonSocialVisibility = "Collapsed";
                    EmpresaVisibility = "Collapsed";
                    lblNombrePFVisibility = "Visible";
                    NombreVisibility = "Visible";
                    lblApellido1PFVisibility = "Visible";
                    Apellido1Visibility = "Visible";
                    lblApellido2PFVisibility = "Visible";
                    Apellido2Visibility = "Visible";
                }
                OnPropertyChanged("EmpresaIsChecked");
            }
        }

        /// <summary>
        /// Selects person mode, mirroring EmpresaIsChecked. True makes the three name fields
        /// editable and visible and hides the company field. False makes them read-only, raises
        /// ehRefrescarTitulo and shows the company field. Nombre is validated only while this flag
        /// is true.
        /// </summary>
        public Boolean PersonaJuridicaIsChecked {
            get { return _PersonaJuridicaIsChecked; }
            set {
                _PersonaJuridicaIsChecked = value;
                ErrorEmpresa = String.Empty;
                ErrorNombre = String.Empty;
                if (value == true) {
                    NombreReadOnly = false;
                    Apellido1ReadOnly = false;
                    Apellido2ReadOnly = false;
                    lblRazonSocialVisibility = "Collapsed";
                    EmpresaVisibility = "Collapsed";
                    lblNombrePFVisibility = "Visible";
                    NombreVisibility = "Visible";
                    lblApellido1PFVisibility = "Visible";
                    Apellido1Visibility = "Visible";
                    lblApellido2PFVisibility = "Visible";
                    Apellido2Visibility = "Visible";
                } else {
                    NombreReadOnly = true;
                    Apellido1ReadOnly = true;
                    Apellido2ReadOnly = true;
                    ehRefrescarTitulo(null, null);
                    lblRazonSocialVisibility = "Visible";
                    EmpresaVisibility = "Visible";
                    lblNombrePFVisibility = "Collapsed";
                    NombreVisibility = "Collapsed";
                    lblApellido1PFVisibility = "Collapsed";
                    Apellido1Visibility = "Collapsed";
                    lblApellido2PFVisibility = "Collapsed";
                    Apellido2Visibility = "Collapsed";
                }
                OnPropertyChanged("PersonaJuridicaIsChecked");
            }
        }

        public Boolean EmpresaReadOnly {
            get { return _EmpresaReadOnly; }
            set {
                _EmpresaReadOnly = value;
                OnPropertyChanged("EmpresaReadOnly");
            }
        }

        public Boolean NombreReadOnly {
            get { return _NombreReadOnly; }
            set {
                _NombreReadOnly = value;
                OnPropertyChanged("NombreReadOnly");
            }
        }

        public Boolean Apellido1ReadOnly {
            get { return _Apellido1ReadOnly; }
            set {
                _Apellido1ReadOnly = value;
                OnPropertyChanged("Apellido1ReadOnly");
            }
        }

        public Boolean Apellido2ReadOnly {
            get { return _Apellido2ReadOnly; }
            set {
                _Apellido2ReadOnly = value;
                OnPropertyChanged("Apellido2ReadOnly");
            }
        }

        public String lblRazonSocialVisibility {
            get { return _lblRazonSocialVisibility; }
            set {
                _lblRazonSocialVisibility = value;
                OnPropertyChanged("lblRazonSocialVisibility");
            }
        }

        public String EmpresaVisibility {
            get { return _EmpresaVisibility; }
            set {
                _EmpresaVisibility = value;
                OnPropertyChanged("EmpresaVisibility");
            }
        }

        public String lblNombrePFVisibility {
            get { return _lblNombrePFVisibility; }
            set {
                _lblNombrePFVisibility = value;
                OnPropertyChanged("lblNombrePFVisibility");
            }
        }

        public String NombreVisibility {
            get { return _NombreVisibility; }
            set {
                _NombreVisibility = value;
                OnPropertyChanged("NombreVisibility");
            }
        }

        public String lblApellido1PFVisibility {
            get { return _lblApellido1PFVisibility; }
            set {
                _lblApellido1PFVisibility = value;
                OnPropertyChanged("lblApellido1PFVisibility");
            }
        }

        public String Apellido1Visibility {
            get { return _Apellido1Visibility; }
            set {
                _Apellido1Visibility = value;
                OnPropertyChanged("Apellido1Visibility");
            }
        }

        public String lblApellido2PFVisibility {
            get { return _lblApellido2PFVisibility; }
            set {
                _lblApellido2PFVisibility = value;
                OnPropertyChanged("lblApellido2PFVisibility");
            }
        }

        public String Apellido2Visibility {
            get { return _Apellido2Visibility; }
            set {
                _Apellido2Visibility = value;
                OnPropertyChanged("Apellido2Visibility");
            }
        }

        /// <summary>
        /// Maps the check box onto the object's Generico text: true stores "S" and false stores
        /// "N". Setting this therefore writes to the object, not only to view state.
        /// </summary>
        public Boolean GenericoIsChecked {
            get { return _GenericoIsChecked; }
            set {
                _GenericoIsChecked = value;
                if (value) {
                    Generico = "S";
                } else {
                    Generico = "N";
                }
                OnPropertyChanged("GenericoIsChecked");
            }
        }

        /// <summary>
        /// Also drives GenericoIsVisible, so a non-editable Generico flag is collapsed rather than
        /// shown disabled.
        /// </summary>
        public Boolean GenericoIsEnabled {
            get { return _GenericoIsEnabled; }
            set {
                _GenericoIsEnabled = value;
                OnPropertyChanged("GenericoIsEnabled");
                if (value) {
                    GenericoIsVisible = "Visible";
                } else {
                    GenericoIsVisible = "Collapsed";
                }
            }
        }

        public String GenericoIsVisible {
            get { return _GenericoIsVisible; }
            set {
                _GenericoIsVisible = value;
                OnPropertyChanged("GenericoIsVisible");
            }
        }

        /// <summary>
        /// Tag values offered to the user as (tag value id, name) pairs. The service callback
        /// replaces it; it is not cleared when the reply has no values.
        /// </summary>
        public ObservableCollection<KeyValuePair<Int64, String>> ItemsTagsValores {
            get { return _itemsTagsValores; }
            set {
                _itemsTagsValores = value;
                OnPropertyChanged("ItemsTagsValores");
            }
        }

        /// <summary>
        /// Bound combo selection. Nothing in this file reads it.
        /// </summary>
        public KeyValuePair<Int64, String> SelectionComboTags {
            get { return _selectionComboTags; }
            set {
                _selectionComboTags = value;
                OnPropertyChanged("SelectionComboTags");
            }
        }

        /// <summary>
        /// Nothing in this file sets this to true; it is reset to false on construction and in
        /// NuevoCliente.
        /// </summary>
        public Boolean TagsEditados {
            get { return _tagsEditados; }
            set { _tagsEditados = value; OnPropertyChanged("TagsEditados"); }
        }

        #region ERRORES DE CAMPOS
        public String ErrorCodClienteText {
            get { return _ErrorCodClienteText; }
            set { _ErrorCodClienteText = value; OnPropertyChanged("ErrorCodClienteText"); }
        }

        public String ErrorTypeCodClienteText {
            get { return _ErrorTypeCodClienteText; }
            set { _ErrorTypeCodClienteText = value; OnPropertyChanged("ErrorTypeCodClienteText"); }
        }

        public String ErrorCIF {
            get { return _ErrorCIF; }
            set { _ErrorCIF = value; OnPropertyChanged("ErrorCIF"); }
        }

        public String ErrorEmpresa {
            get { return _ErrorEmpresa; }
            set { _ErrorEmpresa = value; OnPropertyChanged("ErrorEmpresa"); }
        }

        public String ErrorNombre {
            get { return _ErrorNombre; }
            set { _ErrorNombre = value; OnPropertyChanged("ErrorNombre"); }
        }

        public String ErrorTypeCIF {
            get { return _ErrorTypeCIF; }
            set { _ErrorTypeCIF = value; OnPropertyChanged("ErrorTypeCIF"); }
        }

        public String ErrorTypeEmpresa {
            get { return _ErrorTypeEmpresa; }
            set { _ErrorTypeEmpresa = value; OnPropertyChanged("ErrorTypeEmpresa"); }
        }

        public String ErrorTypeNombre {
            get { return _ErrorTypeNombre; }
            set { _ErrorTypeNombre = value; OnPropertyChanged("ErrorTypeNombre"); }
        }

        public String ErrorCP {
            get { return _ErrorCP; }
            set { _ErrorCP = value; OnPropertyChanged("ErrorCP"); }
        }

        public String ErrorTypeCP {
            get { return _ErrorTypeCP; }
            set { _ErrorTypeCP = value; OnPropertyChanged("ErrorTypeCP"); }
        }
        #endregion
        #endregion

        /// <summary>
        /// Starts with an empty client object so bindings have a non-null source. Screen access is
        /// read once, and the asynchronous tag load starts immediately, so IsBusy may be true as
        /// soon as construction ends.
        /// </summary>
        public ClientesDatosGeneralesViewModel() {
            objClienteTercerosBCtl = new ClienteTercerosBCtl();
            AccesoAFacturas = UserInfo.HasAccessToScreen("B07060201");
            AccesoACobros = UserInfo.HasAccessToScreen("B070701");
            AccesoAProyectos = UserInfo.HasAccessToScreen("B070401");
            cargarItemsTagsValores();
            _tagsEditados = false;
        }

        /// <summary>
        /// Shows an existing client. Errors are cleared and the object swapped, then notifications
        /// are raised for each bound data property, so the view rereads everything from the new
        /// object. The layout mode is chosen from the company name, Generico and its editability
        /// are copied into the check flags, text fields are trimmed, warnings are set for empty
        /// code or tax id, and the selected-tag dictionary is rebuilt. Empresa must be non-null,
        /// and so must the trimmed text fields.
        /// </summary>
        public void CargarCliente(ClienteTercerosBCtl objClienteTercerosBCtl) {
            LimpiarErrores();
            this.objClienteTercerosBCtl = objClienteTercerosBCtl;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodClienteText");
            OnPropertyChanged("CIF");
            OnPropertyChanged("Empresa");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("Apellido1");
            OnPropertyChanged("Apellido2");
            OnPropertyChanged("Direccion");
            // Poblacion, Provincia and Pais are not properties of this class.
            OnPropertyChanged("Poblacion");
            OnPropertyChanged("Provincia");
            OnPropertyChanged("Pais");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("Email");
            OnPropertyChanged("WWW");
            OnPropertyChanged("Fax");
            OnPropertyChanged("IVA");
            OnPropertyChanged("FormaPago");
            OnPropertyChanged("Moneda");
            OnPropertyChanged("SelectedCPostal");
            OnPropertyChanged("NombreComercial");
            OnPropertyChanged("Activo");
            // A company name that is empty after trimming means person mode. For example, "   "
            // selects person mode, and "ACME" selects company mode. This test runs before the trim
            // block below, so it trims for itself.
            if (Empresa.Trim() == String.Empty) {
                EmpresaReadOnly = true;
                // Only the flag for the chosen mode is set to true. The other flag keeps its
                // previous value from an earlier client, since neither branch sets it to false.
                PersonaJuridicaIsChecked = true;
                lblRazonSocialVisibility = "Collapsed";
                EmpresaVisibility = "Collapsed";
                lblNombrePFVisibility = "Visible";
                NombreVisibility = "Visible";
                lblApellido1PFVisibility = "Visible";
                Apellido1Visibility = "Visible";
                lblApellido2PFVisibility = "Visible";
                Apellido2Visibility = "Visible";
            } else {
                EmpresaIsChecked = true;
                NombreReadOnly = true;
                Apellido1ReadOnly = true;
                Apellido2ReadOnly = true;
                lblRazonSocialVisibility = "Visible";
                EmpresaVisibility = "Visible";
                lblNombrePFVisibility = "Collapsed";
                NombreVisibility = "Collapsed";
                lblApellido1PFVisibility = "Collapsed";
                Apellido1Visibility = "Collapsed";
                lblApellido2PFVisibility = "Collapsed";
                Apellido2Visibility = "Collapsed";
            }

            // Only the exact text "S" checks the box. Any other value, including "s", leaves it
            // unchecked, and the unchecked setter then writes "N" back into the object.
            if (this.objClienteTercerosBCtl.Generico == "S") {
                GenericoIsChecked = true;
            } else {
                GenericoIsChecked = false;
            }
            if (this.objClienteTercerosBCtl.GenericoEditable)
                GenericoIsEnabled = true;
            else
                GenericoIsEnabled = false;
            //quitando espacios en blanco
            objClienteTercerosBCtl.DNI = objClienteTercerosBCtl.DNI.Trim();
            // These trims are assigned straight on the object rather than through the view model
            // setters. No validation runs and no change notification is raised, so bound controls
            // keep showing the untrimmed text they just read.
            objClienteTercerosBCtl.Empresa = objClienteTercerosBCtl.Empresa.Trim();
            objClienteTercerosBCtl.Nombre = objClienteTercerosBCtl.Nombre.Trim();
            objClienteTercerosBCtl.Apellido1 = objClienteTercerosBCtl.Apellido1.Trim();
            objClienteTercerosBCtl.Apellido2 = objClienteTercerosBCtl.Apellido2.Trim();
            objClienteTercerosBCtl.NombreComercial = objClienteTercerosBCtl.NombreComercial.Trim();
            objClienteTercerosBCtl.Direccion = objClienteTercerosBCtl.Direccion.Trim();
            objClienteTercerosBCtl.Telefono = objClienteTercerosBCtl.Telefono.Trim();
            objClienteTercerosBCtl.Mail = objClienteTercerosBCtl.Mail.Trim();
            objClienteTercerosBCtl.Telex = objClienteTercerosBCtl.Telex.Trim();
            objClienteTercerosBCtl.Fax = objClienteTercerosBCtl.Fax.Trim();

            // Compared with String.Empty, so only an empty code gets the warning; a null code does
            // not.
            if (CodClienteText == String.Empty) {
                ErrorTypeCodClienteText = "Warning";
                ErrorCodClienteText = Utility.Translator.Translate("Es recomendable llenar este campo");
            }
            if (CIF == String.Empty) {
                ErrorTypeCIF = "Warning";
                ErrorCIF = Utility.Translator.Translate("Es recomendable llenar este campo");
            }

            // Reads TagsTipos[0], so the loaded object must carry at least one tag type. Each tag
            // value id must appear once, because Dictionary.Add throws on a duplicate key.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(objClienteTercerosBCtl);

            if (OnNotifyComplete != null) OnNotifyComplete(ItemsTagsValores, new EventArgs());

            // Set last, after every assignment made during loading (including the Generico write
            // and the trims), so the freshly loaded object is reported as Unchanged.
            this.objClienteTercerosBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Prepares a blank client for entry. It swaps in the object and raises notifications like
        /// CargarCliente, forces Generico to unchecked (writing "N"), and reloads the tag items
        /// from the service. It does not set either layout flag or rebuild the selected-tag
        /// dictionary, and it leaves no warnings on the empty code or tax id.
        /// </summary>
        public void NuevoCliente(ClienteTercerosBCtl objClienteTercerosBCtl) {
            LimpiarErrores();
            this.objClienteTercerosBCtl = objClienteTercerosBCtl;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodClienteText");
            OnPropertyChanged("CIF");
            OnPropertyChanged("Empresa");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("Apellido1");
            OnPropertyChanged("Apellido2");
            OnPropertyChanged("Direccion");
            OnPropertyChanged("SelectedCPostal");
            OnPropertyChanged("Poblacion");
            OnPropertyChanged("Provincia");
            OnPropertyChanged("Pais");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("Email");
            OnPropertyChanged("WWW");
            OnPropertyChanged("Fax");
            OnPropertyChanged("IVA");
            OnPropertyChanged("FormaPago");
            OnPropertyChanged("Moneda");
            OnPropertyChanged("SelectedCPostal");
            OnPropertyChanged("NombreComercial");
            OnPropertyChanged("Activo");
            GenericoIsChecked = false;
            if (this.objClienteTercerosBCtl.GenericoEditable)
                GenericoIsEnabled = true;
            else
                GenericoIsEnabled = false;

            // Raises StoreTagsSelectedValues first, then starts a new service read unless one is
            // already in progress.
            cargarItemsTagsValores();
            _tagsEditados = false;

            this.objClienteTercerosBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Clears the code, tax id, company and name messages. The postal-code error fields are
        /// left as they are.
        /// </summary>
        public void LimpiarErrores() {
            ErrorTypeCodClienteText = String.Empty;
            ErrorCodClienteText = String.Empty;
            ErrorTypeCIF = String.Empty;
            ErrorCIF = String.Empty;
            ErrorTypeEmpresa = String.Empty;
            ErrorEmpresa = String.Empty;
            ErrorTypeNombre = String.Empty;
            ErrorNombre = String.Empty;
        }

        /// <summary>
        /// Returns true at the first missing mandatory name and sets its "Error" message. When a
        /// name passes, the fields of the other mode are blanked on the object, so the saved data
        /// holds either a company name or a person name. If both flags are true, the Empresa branch
        /// blanks Nombre first, so the person check then reports Nombre as missing.
        /// </summary>
        public Boolean ExistenDatosErroneos() {
            ErrorTypeEmpresa = String.Empty;
            ErrorEmpresa = String.Empty;
            ErrorTypeNombre = String.Empty;
            ErrorNombre = String.Empty;
            if (EmpresaIsChecked) {
                if (String.IsNullOrEmpty(Empresa.Trim())) {
                    ErrorTypeEmpresa = "Error";
                    ErrorEmpresa = Utility.Translator.Translate("Campo obligatorio");
                    return true;
                } else {
                    // Assigned through the Nombre setter. With PersonaJuridicaIsChecked false, the
                    // empty value raises no error.
                    this.Nombre = String.Empty;
                    this.Apellido1 = String.Empty;
                    this.Apellido2 = String.Empty;
                }
            }
            if (PersonaJuridicaIsChecked) {
                if (String.IsNullOrEmpty(Nombre.Trim())) {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Utility.Translator.Translate("Campo obligatorio");
                    return true;
                } else {
                    this.Empresa = String.Empty;
                }
            }
            return false;
        }

        /// <summary>
        /// Marks the tax id as a duplicate with an "Error" type. Nothing in this class clears it
        /// except a later CIF edit, LimpiarErrores or another load.
        /// </summary>
        internal void NotificaExisteIdentificadorFiscal() {
            ErrorTypeCIF = String.Empty;
            ErrorCIF = String.Empty;
            ErrorTypeCIF = "Error";
            ErrorCIF = Utility.Translator.Translate("Identificador fiscal repetido");
        }

        #region Tags - Etiquetas

        /// <summary>
        /// obtiene las etiquetas disponibles del tipo 1 para la entidad ENTITYCLIENT
        /// </summary>
        public void cargarItemsTagsValores() {
            // The service call is asynchronous: this method only starts it, and the reply arrives
            // in readTagTipoCallback. If a request is already running (IsBusy), nothing new is
            // started, but StoreTagsSelectedValues has already been raised.
            try {
                if (StoreTagsSelectedValues != null) StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                if (!base.IsBusy) {
                    base.IsBusy = true;
                    // Requests tag type 1 for ENTIDAD. IsBusy stays true until the callback clears
                    // it.
                    WCFClient.ServiceAccess.BrickControlService.Begin("ReadTagTipo", new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readTagTipoCallback), null, ENTIDAD, 1);
                }
            } catch (Exception ex) {
                // A failure while starting the call releases the busy flag and reports the
                // exception through InformException instead of throwing to the caller.
                base.IsBusy = false;
                InformException = ex;
            }
        }

        /// <summary>
        /// Runs the result handling on the UI thread, because it replaces a bound collection and
        /// raises events that touch the view.
        /// </summary>
        private void readTagTipoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
             UiThread.BeginInvoke(() => {
                try {
                    // A returned exception is rethrown into the local catch, which releases IsBusy
                    // and reports it, so service errors and local errors take the same path.
                    if (!(clientEventArgs.ReturnValue is Exception)) {
                    TagTipo tagResultado = clientEventArgs.LoadResult<TagTipo>();
                    // Items are replaced only when the reply has at least one value. For example,
                    // values (5, "A") and (7, "B") give a two-item list and raise
                    // OnNotifyComplete. An empty or null reply keeps the old list and raises
                    // nothing.
                    if (tagResultado != null && tagResultado.Valores.Count > 0) {
                        _itemsTagsValores = new ObservableCollection<KeyValuePair<Int64, String>>();
                        foreach (TagTipoValor valor in tagResultado.Valores)
                            _itemsTagsValores.Add(new KeyValuePair<Int64, String>(valor.IdTagValor, valor.Nombre));
                        // Filled through the backing field, then assigned through the property so
                        // the change notification fires once for the complete list.
                        ItemsTagsValores = _itemsTagsValores;
                        if (OnNotifyComplete != null) OnNotifyComplete(ItemsTagsValores, new EventArgs());
                    }
                } else {
                    throw clientEventArgs.ReturnValue as Exception;
                }
                base.IsBusy = false;
            } catch (Exception ex) {
                base.IsBusy = false;
                InformException = ex;
            }
             });
        }

        /// <summary>
        /// arma diccionario con las etiquetas seleccionadas del tipo 1 a partir del cliente existente
        /// </summary>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(ClienteTercerosBCtl objClienteTercerosBCtl) {
            // Cleared first, so the dictionary holds only the tags of the client now loaded.
            diccTagsValoresSeleccionados.Clear();
            ClienteTagTipo clientetagsaux = objClienteTercerosBCtl.TagsTipos[0] as ClienteTagTipo;
            if (clientetagsaux.Tags.Count > 0) {
                foreach (ClienteTagTipoValor valores in clientetagsaux.Tags)
                    diccTagsValoresSeleccionados.Add(valores.IdTagValor, String.Empty);
            }
        }

        /// <summary>
        /// rellena las colecciones de tags con valores del combo para el envio
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto() {
            // Replaces any tag types the object had with a single tag type 1 for ENTIDAD. Tags
            // present on the object but absent from the dictionary are therefore dropped.
            objClienteTercerosBCtl.TagsTipos = new BusinessContainer<ClienteTagTipo>();
            ClienteTagTipo clientetagtipo = new ClienteTagTipo();
            clientetagtipo.Codigo = objClienteTercerosBCtl.Codigo;
            clientetagtipo.Entidad = ENTIDAD;
            clientetagtipo.IdTagTipo = 1;
            clientetagtipo.Tags = new BusinessContainer<ClienteTagTipoValor>();
            objClienteTercerosBCtl.TagsTipos.Add(clientetagtipo);

            // Tag values are copied only when a StoreTagsSelectedValues subscriber exists. Without
            // one, the object keeps just the empty tag type. The event is raised before the
            // dictionary is read.
            if (StoreTagsSelectedValues != null) {
                StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                if (diccTagsValoresSeleccionados.Count > 0) {
                    // One value per dictionary key. For example, keys 5 and 9 on client 12 give
                    // two entries with Codigo 12, Entidad ENTIDAD, IdTagTipo 1 and IdTagValor 5
                    // and 9. Entidad and IdTagTipo are read back from TagsTipos[0], the tag type
                    // added just above.
                    foreach (Int64 key in diccTagsValoresSeleccionados.Keys) {
                        ClienteTagTipoValor clientetagtipovalor = new ClienteTagTipoValor();
                        clientetagtipovalor.Codigo = objClienteTercerosBCtl.Codigo;
                        clientetagtipovalor.Entidad = (objClienteTercerosBCtl.TagsTipos[0] as ClienteTagTipo).Entidad;
                        clientetagtipovalor.IdTagTipo = (objClienteTercerosBCtl.TagsTipos[0] as ClienteTagTipo).IdTagTipo;
                        clientetagtipovalor.IdTagValor = key;
                        clientetagtipo.Tags.Add(clientetagtipovalor);
                    }
                }
            }
        }

        /// <summary>
        /// crea TagTipo para carga posterior
        /// </summary>
        public TagTipo crearTagTipo(Int64 idtagtipo, String nombre, Boolean editable) {
            // Builds a tag type for ENTIDAD only. The caller chooses the type id, name and
            // editable flag.
            return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }

        /// <summary>
        /// hay cambios en etiquetas, estado empresa editado
        /// </summary>
        public void etiquetasCambiadas() {
            // Tag changes do not go through any setter that touches the object, so this marks the
            // object Modified explicitly.
            objClienteTercerosBCtl.PersistenceState = PersistenceStateEnum.Modified;
        }

        internal void NotificaExisteCliente(String codigo) {
            // The code is set through its setter first, which clears the error fields. The
            // duplicate "Error" is assigned afterwards so that it is what remains shown.
            CodClienteText = codigo;
            ErrorTypeCodClienteText = String.Empty;
            ErrorCodClienteText = String.Empty;
            ErrorTypeCodClienteText = "Error";
            ErrorCodClienteText = Utility.Translator.Translate("Código de cliente repetido");
        }
        #endregion
    }
}
