/*
 * Binds a supplier's general-data tab to a ProveedorBCtl business object. Most properties read and
 * write that object's fields and raise change notifications, and a few setters also trim input and
 * fill warning or error texts. Two mode flags switch the form between company and natural-person
 * entry by flipping visibility strings and read-only flags. The owner loads a supplier with
 * CargarProveedor or NuevoProveedor, which swap the bound object, re-announce its properties and
 * end by marking it Unchanged; ExistenDatosErroneos validates the mandatory name before saving.
 * Tag values arrive asynchronously from the "ReadTagTipo" service call, and
 * cargarTagsSeleccionadasEnObjeto writes the selected tag ids held in diccTagsValoresSeleccionados
 * back into the object, with the StoreTagsSelectedValues and OnNotifyComplete events passing the
 * tag list to subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Browser;
using System.Collections.ObjectModel;

using Utility;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.WCFClientCommons;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
	/// <summary>
	/// Holds one ProveedorBCtl at a time in objProveedorBCtl, and nearly every data property is a
	/// pass-through to it. Replacing the object therefore changes what all those properties return,
	/// but it does not touch the view-state fields here (mode flags, visibility, errors). That is
	/// why the load methods raise change notifications by name and then reset the view state
	/// themselves.
	/// </summary>
	public class ProveedoresDatosGeneralesViewModel : ViewModelBase
	{
        #region Atributos
        /// <summary>
        /// El objeto proveedor con el que se enlaza
        /// </summary>
        private ProveedorBCtl objProveedorBCtl;

        /// <summary>
        /// Constante de la entidad con la que se trabaja en las etiquetas
        /// </summary>
        private const string ENTIDAD = "ENTITYSUPPLIER";

        /// <summary>
        /// Collection con los tipos de etiqueta
        /// </summary>
        private ObservableCollection<KeyValuePair<long, string>> _itemsTagsValores;

        /// <summary>
        /// Cadena que contiene el elemento seleccionado del ComboBox
        /// </summary>
        private KeyValuePair<long, string> _selectionComboTags;

        /// <summary>
        /// Se guarda si se ha modificado una etiqueta
        /// </summary>
        private bool _tagsEditados;

        /// <summary>
        /// Ver empresa
        /// </summary>
        private bool _EmpresaIsChecked;

        /// <summary>
        /// Ver persona jurídica
        /// </summary>
        private bool _PersonaJuridicaIsChecked;

        /// <summary>
        /// Campo empresa
        /// </summary>
        private bool _EmpresaReadOnly;

        /// <summary>
        /// Campo nombre
        /// </summary>
        private bool _NombreReadOnly;

        /// <summary>
        /// Campo apellido 1
        /// </summary>
        private bool _Apellido1ReadOnly;

        /// <summary>
        /// Campo apellido 2
        /// </summary>
        private bool _Apellido2ReadOnly;

        /// <summary>
        /// Titulo Razón social
        /// </summary>
        private string _lblRazonSocialVisibility;

        /// <summary>
        /// Campo Razón social
        /// </summary>
        private string _EmpresaVisibility;

        /// <summary>
        /// Titulo Nombre persona jurídica
        /// </summary>
        private string _lblNombrePFVisibility;

        /// <summary>
        /// Campo nombre persona jurídica
        /// </summary>
        private string _NombreVisibility;

        /// <summary>
        /// Titulo Apellido 1 persona física
        /// </summary>
        private string _lblApellido1PFVisibility;

        /// <summary>
        /// Campo Apellido 1 persona física
        /// </summary>
        private string _Apellido1Visibility;

        /// <summary>
        /// Titulo Apellido 2 persona física
        /// </summary>
        private string _lblApellido2PFVisibility;

        /// <summary>
        /// Campo Apellido 2 persona física
        /// </summary>
        private string _Apellido2Visibility;

        /// <summary>
        /// ProveedorGenerico
        /// </summary>
        private bool _GenericoIsChecked;

        /// <summary>
        /// ProveedorGenericoEnabled
        /// </summary>
        private bool _GenericoIsEnabled;

        /// <summary>
        /// Visible del ProveedorGenerico
        /// </summary>
        private string _GenericoIsVisible;
        #endregion

        #region Campos propiedades errores

        /// <summary>
        /// Message text for each checked field. The matching ErrorType fields hold "Warning",
        /// "Error" or an empty string, and each message and its type are cleared together before a
        /// field is rechecked.
        /// </summary>
        private string _ErrorCodProveedorText;
        private string _ErrorTypeCodProveedorText;
        private string _ErrorCIF;
        private string _ErrorEmpresa;
        private string _ErrorNombre;
        private string _ErrorTypeCIF;
        private string _ErrorTypeEmpresa;
        private string _ErrorTypeNombre;

        #endregion

        #region Constructores
        /// <summary>
        /// El constructor
        /// </summary>
        public ProveedoresDatosGeneralesViewModel()
        {
            // Starts with an empty business object so the pass-through getters have something to
            // read before any supplier is loaded.
            objProveedorBCtl = new ProveedorBCtl();
            // Screen access is checked once, at construction. ColorFacturas and ColorPagos read
            // the stored result and raise no change notification of their own.
            AccesoAFacturas = UserInfo.HasAccessToScreen("B07060101");
            AccesoAPagos = UserInfo.HasAccessToScreen("B070702");
            // Starts the asynchronous tag-list load. The list arrives later through
            // readTagTipoCallback, so ItemsTagsValores is still null right after construction.
            cargarItemsTagsValores();
            
            // Written to the field directly, so no TagsEditados notification is raised.
            _tagsEditados = false;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Refrescar el título de la página
        /// </summary>
        public event EventHandler ehRefrescarTitulo;

        /// <summary>
        /// Evento que indicará que se ha terminado el proceso asíncrono
        /// </summary>
        public event EventHandler<EventArgs> OnNotifyComplete;

        /// <summary>
        /// Evento que indicará que se han de almacenar las etiquetas seleccionadas
        /// </summary>
        public event EventHandler<EventArgs> StoreTagsSelectedValues;
        #endregion

        #region Propiedades
        /// <summary>
        /// El objeto que se enlaza
        /// </summary>
        public ProveedorBCtl Proveedor
        {
            get { return objProveedorBCtl; }
        }

        /// <summary>
        /// Código interno del proveedor
        /// </summary>
        public String CodProveedorText
        {
            get { return objProveedorBCtl.PrrCodM; }
            set 
            {
                objProveedorBCtl.PrrCodM = value;
                OnPropertyChanged("CodProveedorText");

                // Both error fields are reset on every assignment. An empty or null code then gets
                // only a translated warning, never a blocking error, and the code is stored
                // untrimmed.
                ErrorTypeCodProveedorText = string.Empty;
                ErrorCodProveedorText = string.Empty;
                if (string.IsNullOrEmpty(value))
                {
                    ErrorTypeCodProveedorText = "Warning";
                    ErrorCodProveedorText = Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        /// <summary>
        /// Codigo de la BBDD
        /// </summary>
        public int Codigo
        {
            get { return objProveedorBCtl.Codigo; }
            set
            {
                objProveedorBCtl.Codigo = value;
                OnPropertyChanged("Codigo");
            }
        }

        /// <summary>
        /// Documento de identidad
        /// </summary>
        public String CIF
        {
            get { return objProveedorBCtl.Dni; }
            set
            {
                // The value is trimmed before it is stored, so " B1 " is saved as "B1". An
                // all-blank entry is stored as an empty string and receives the warning below.
                string cifValue = value.Trim();
                objProveedorBCtl.Dni = cifValue;
                OnPropertyChanged("CIF");

                ErrorTypeCIF = string.Empty;
                ErrorCIF = string.Empty;
                if (string.IsNullOrEmpty(cifValue.Trim()))
                {
                    ErrorTypeCIF = "Warning";
                    ErrorCIF = Translator.Translate("Es recomendable llenar este campo");
                }
            }
        }

        /// <summary>
        /// Nombre de la empresa
        /// </summary>
        public String Empresa
        {
            get { return objProveedorBCtl.Empresa; }
            set
            {
                // Trimmed as with CIF. Whether an empty name counts as an error depends on the
                // mode flag at the moment of assignment, so setting EmpresaIsChecked after Empresa
                // does not recheck the name.
                string empresaValue = value.Trim();

                ErrorTypeEmpresa = string.Empty;
                ErrorEmpresa = string.Empty;
                // Only company mode makes the company name mandatory. For example, "   " in
                // company mode yields type "Error" and "Campo obligatorio", while the same input
                // in person mode leaves both error fields empty.
                if (EmpresaIsChecked)
                {
                    if (string.IsNullOrEmpty(empresaValue))
                    {
                        ErrorTypeEmpresa = "Error";
                        ErrorEmpresa = Translator.Translate("Campo obligatorio");
                    }
                    else
                    {
                        ErrorEmpresa = string.Empty;
                    }
                }

                // Stored after the check, so the error fields are already updated when the Empresa
                // notification goes out.
                objProveedorBCtl.Empresa = empresaValue;
                OnPropertyChanged("Empresa");
            }
        }

        /// <summary>
        /// Nombre del proveedor
        /// </summary>
        public String Nombre
        {
            get { return objProveedorBCtl.Nombre; }
            set
            {
                string nombreValue = value.Trim();

                ErrorTypeNombre = string.Empty;
                ErrorNombre = string.Empty;
                // Same pattern as Empresa, but keyed to PersonaJuridicaIsChecked instead of
                // EmpresaIsChecked.
                if (PersonaJuridicaIsChecked)
                {
                    if (string.IsNullOrEmpty(nombreValue))
                    {
                        ErrorTypeNombre = "Error";
                        ErrorNombre = Translator.Translate("Campo obligatorio");
                    }
                    else
                    {
                        ErrorNombre = string.Empty;
                    }
                }

                objProveedorBCtl.Nombre = nombreValue;
                OnPropertyChanged("Nombre");
            }
        }

        /// <summary>
        /// Apellido 1 del proveedor persona física
        /// </summary>
        public String Apellido1
        {
            get { return objProveedorBCtl.Apellido1; }
            set
            {
                // The surnames are stored as given, with no trimming or checking here.
                // CargarProveedor trims them only when a supplier is loaded.
                objProveedorBCtl.Apellido1 = value;
                OnPropertyChanged("Apellido1");
            }
        }

        /// <summary>
        /// Apellido 2 del proveedor persona física
        /// </summary>
        public String Apellido2
        {
            get { return objProveedorBCtl.Apellido2; }
            set
            {
                objProveedorBCtl.Apellido2 = value;
                OnPropertyChanged("Apellido2");
            }
        }

        /// <summary>
        /// Nombre comercial del proveedor
        /// </summary>
        public String NombreComercial
        {
            get { return objProveedorBCtl.NombreComercial; }
            set
            {
                objProveedorBCtl.NombreComercial = value;
                OnPropertyChanged("NombreComercial");
            }
        }

        /// <summary>
        /// Atributo para ver si un proveedor es o no es genérico.
        /// </summary>
        public String Generico
        {
            get { return objProveedorBCtl.Generico; }
            set
            {
                // Holds the flag as a string. GenericoIsChecked writes "S" or "N" here, and
                // CargarProveedor treats only "S" as generic.
                objProveedorBCtl.Generico = value;
                OnPropertyChanged("Generico");
            }
        }

        /// <summary>
        /// Dirección del proveedor
        /// </summary>
        public String Direccion
        {
            get { return objProveedorBCtl.Direccion; }
            set
            {
                objProveedorBCtl.Direccion = value;
                OnPropertyChanged("Direccion");
            }
        }

        /// <summary>
        /// Teléfono 
        /// </summary>
        public String Telefono
        {
            get { return objProveedorBCtl.Telefono; }
            set
            {
                objProveedorBCtl.Telefono = value;
                OnPropertyChanged("Telefono");
            }
        }

        /// <summary>
        /// E-mail
        /// </summary>
        public String Email
        {
            get { return objProveedorBCtl.Email; }
            set
            {
                objProveedorBCtl.Email = value;
                OnPropertyChanged("Email");
            }
        }

        /// <summary>
        /// Página WEB
        /// </summary>
        public String WWW
        {
            // The web address is kept in the object's Telex field, which is also the field
            // CargarProveedor trims.
            get { return objProveedorBCtl.Telex; }
            set
            {
                objProveedorBCtl.Telex = value;
                OnPropertyChanged("WWW");
            }
        }

        /// <summary>
        /// Fax
        /// </summary>
        public String Fax
        {
            get { return objProveedorBCtl.Fax; }
            set
            {
                objProveedorBCtl.Fax = value;
                OnPropertyChanged("Fax");
            }
        }

        /// <summary>
        /// IVA por defecto de un proveedor
        /// </summary>
        public String IVA
        {
            get { return objProveedorBCtl.IvaDefecto; }
            set { objProveedorBCtl.IvaDefecto = value;OnPropertyChanged("IVA"); }
        }

        /// <summary>
        /// Propiedad para ver la FPago por defecto de un proveedor
        /// </summary>
        public String FormaPago
        {
            get { return objProveedorBCtl.FpDefecto; }
            set
            {
                objProveedorBCtl.FpDefecto = value;
                OnPropertyChanged("FormaPago");
            }
        }

        /// <summary>
        /// Propiedad para ver la moneda legal de un proveedor
        /// </summary>
        public String Moneda
        {
            get { return objProveedorBCtl.MonedaLegal; }
            set { objProveedorBCtl.MonedaLegal = value;OnPropertyChanged("Moneda"); }
        }

        /// <summary>
        /// Propiedad para ver la poblacion de un proveedor
        /// </summary>
        public Int64 SelectedCPostal
        {
            // The postal code is a 64-bit number, unlike the other address fields here, which are
            // strings.
            get { return objProveedorBCtl.CodPostal; }
            set
            {
                objProveedorBCtl.CodPostal = value;
                OnPropertyChanged("SelectedCPostal");
            }
        }

        /// <summary>
        /// Texto que se muestra en el checkbox de Activo/Inactivo
        /// </summary>
        public Boolean Activo
        {
            get { return objProveedorBCtl.Activo; }
            set { objProveedorBCtl.Activo = value;OnPropertyChanged("Activo"); }
        }

        /// <summary>
        /// Result of the screen access check. Only its Value is read, and a null Value counts the
        /// same as false.
        /// </summary>
        public KeyValuePair<string, bool?> AccesoAFacturas { get; set; }
        public string ColorFacturas
        {
            get
            {
                // The enabled link colour is returned only when access is known and granted; null
                // and false both give the disabled colour.
                if (AccesoAFacturas.Value.HasValue && AccesoAFacturas.Value.Value)
                {
                    return Constants.COLOR_LINK_ENABLED;
                }
                else
                {
                    return Constants.COLOR_LINK_DISABLED;
                }
            }
        }

        public KeyValuePair<string, bool?> AccesoAPagos { get; set; }
        public string ColorPagos
        {
            get
            {
                // Same rule as ColorFacturas, applied to the payments access result.
                if (AccesoAPagos.Value.HasValue && AccesoAPagos.Value.Value)
                {
                    return Constants.COLOR_LINK_ENABLED;
                }
                else
                {
                    return Constants.COLOR_LINK_DISABLED;
                }
            }
        }

        /// <summary>
        /// Collection con todos los tipos de etiqueta
        /// </summary>
        public ObservableCollection<KeyValuePair<long, string>> ItemsTagsValores
        {
            get
            {
                return _itemsTagsValores;
            }
            set
            {
                // Readers receive the collection instance itself. readTagTipoCallback replaces it
                // with a new instance rather than editing the existing one.
                _itemsTagsValores = value;
                OnPropertyChanged("ItemsTagsValores");
            }
        }

        /// <summary>
        /// Cadena que contiene el elemento seleccionado del ComboBox
        /// </summary>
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

        /// <summary>
        /// Se guarda si se ha modificado una etiqueta
        /// </summary>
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
        /// Ver empresa
        /// </summary>
        public bool EmpresaIsChecked
        {
            get
            {
                return _EmpresaIsChecked;
            }
            set
            {
                // The flag is stored before the dependent fields change, and its own notification
                // is raised only at the end, after all visibility and read-only updates.
                _EmpresaIsChecked = value;

                // Only the message texts are cleared here, not ErrorTypeEmpresa or
                // ErrorTypeNombre.
                ErrorNombre = string.Empty;
                ErrorEmpresa = string.Empty;

                // Company mode makes the company name editable and visible and collapses the
                // personal-name fields and their labels; the other branch does the opposite.
                // PersonaJuridicaIsChecked is not changed here, so the two flags can both be true
                // or both false, and whichever setter ran last decides visibility.
                if (value)
                {
                    EmpresaReadOnly = false;
                    lblRazonSocialVisibility = "Visible";
                    EmpresaVisibility = "Visible";

                    lblNombrePFVisibility = "Collapsed";
                    NombreVisibility = "Collapsed";
                    lblApellido1PFVisibility = "Collapsed";
                    Apellido1Visibility = "Collapsed";
                    lblApellido2PFVisibility = "Collapsed";
                    Apellido2Visibility = "Collapsed";
                }
                else
                {
                    EmpresaReadOnly = true;
                    // The title-refresh event is raised only when leaving company mode, with null
                    // sender and arguments, before the visibility strings change.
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
        /// Ver persona jurídica
        /// </summary>
        public bool PersonaJuridicaIsChecked
        {
            get
            {
                return _PersonaJuridicaIsChecked;
            }
            set
            {
                _PersonaJuridicaIsChecked = value;

                ErrorEmpresa = string.Empty;
                ErrorNombre = string.Empty;

                // Mirror of EmpresaIsChecked. Person mode unlocks Nombre and both surnames and
                // shows them, and switching it off locks them and shows the company field. It
                // never alters EmpresaReadOnly or EmpresaIsChecked.
                if (value)
                {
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
                }
                else
                {
                    NombreReadOnly = true;
                    Apellido1ReadOnly = true;
                    Apellido2ReadOnly = true;
                    // As in EmpresaIsChecked, the title event fires only on the switch-off branch.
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

        /// <summary>
        /// Campo Empresa
        /// </summary>
        public bool EmpresaReadOnly
        {
            get
            {
                return _EmpresaReadOnly;
            }
            set
            {
                _EmpresaReadOnly = value;
                OnPropertyChanged("EmpresaReadOnly");
            }
        }


        /// <summary>
        /// Campo Nombre
        /// </summary>
        public bool NombreReadOnly
        {
            get
            {
                return _NombreReadOnly;
            }
            set
            {
                _NombreReadOnly = value;
                OnPropertyChanged("NombreReadOnly");
            }
        }

        /// <summary>
        /// Campo Apellido 1
        /// </summary>
        public bool Apellido1ReadOnly
        {
            get
            {
                return _Apellido1ReadOnly;
            }
            set
            {
                _Apellido1ReadOnly = value;
                OnPropertyChanged("Apellido1ReadOnly");
            }
        }

        /// <summary>
        /// Campo Apellido 2
        /// </summary>
        public bool Apellido2ReadOnly
        {
            get
            {
                return _Apellido2ReadOnly;
            }
            set
            {
                _Apellido2ReadOnly = value;
                OnPropertyChanged("Apellido2ReadOnly");
            }
        }

        /// <summary>
        /// Titulo Razón Social
        /// </summary>
        public string lblRazonSocialVisibility
        {
            get
            {
                return _lblRazonSocialVisibility;
            }
            set
            {
                // Like the other Visibility properties below, it only ever receives "Visible" or
                // "Collapsed" from this class.
                _lblRazonSocialVisibility = value;
                OnPropertyChanged("lblRazonSocialVisibility");
            }
        }

        /// <summary>
        /// Campo Razón social
        /// </summary>
        public string EmpresaVisibility
        {
            get
            {
                return _EmpresaVisibility;
            }
            set
            {
                _EmpresaVisibility = value;
                OnPropertyChanged("EmpresaVisibility");
            }
        }

        /// <summary>
        /// Titulo Nombre persona jurídica
        /// </summary>
        public string lblNombrePFVisibility
        {
            get
            {
                return _lblNombrePFVisibility;
            }
            set
            {
                _lblNombrePFVisibility = value;
                OnPropertyChanged("lblNombrePFVisibility");
            }
        }

        /// <summary>
        /// Campo nombre persona jurídica
        /// </summary>
        public string NombreVisibility
        {
            get
            {
                return _NombreVisibility;
            }
            set
            {
                _NombreVisibility = value;
                OnPropertyChanged("NombreVisibility");
            }
        }

        /// <summary>
        /// Titulo Apellido 1 persona física
        /// </summary>
        public string lblApellido1PFVisibility
        {
            get
            {
                return _lblApellido1PFVisibility;
            }
            set
            {
                _lblApellido1PFVisibility = value;
                OnPropertyChanged("lblApellido1PFVisibility");
            }
        }

        /// <summary>
        /// Campo Apellido 1 persona física
        /// </summary>
        public string Apellido1Visibility
        {
            get
            {
                return _Apellido1Visibility;
            }
            set
            {
                _Apellido1Visibility = value;
                OnPropertyChanged("Apellido1Visibility");
            }
        }

        /// <summary>
        /// Titulo Apellido 2 persona física
        /// </summary>
        public string lblApellido2PFVisibility
        {
            get
            {
                return _lblApellido2PFVisibility;
            }
            set
            {
                _lblApellido2PFVisibility = value;
                OnPropertyChanged("lblApellido2PFVisibility");
            }
        }

        /// <summary>
        /// Campo Apellido 2 persona física
        /// </summary>
        public string Apellido2Visibility
        {
            get
            {
                return _Apellido2Visibility;
            }
            set
            {
                _Apellido2Visibility = value;
                OnPropertyChanged("Apellido2Visibility");
            }
        }

        /// <summary>
        /// Propiedad para ver si el proveedor es o no genérico
        /// </summary>
        public bool GenericoIsChecked
        {
            get
            {
                return _GenericoIsChecked;
            }
            set
            {
                // The bool is kept in its own field and also mirrored into the object as "S" or
                // "N" through Generico. Setting it therefore always writes the supplier's Generico
                // field, even during loading.
                _GenericoIsChecked = value;
                if (value)
                {
                    Generico = "S";
                }
                else
                {
                    Generico = "N";
                }
                OnPropertyChanged("GenericoIsChecked");
            }
        }

        /// <summary>
        /// El campo ProveedorGenerico se habilitará en función del BC
        /// que indica si el proveedor ya existe o bien está en modo Alta
        /// </summary>
        public bool GenericoIsEnabled
        {
            get
            {
                return _GenericoIsEnabled;
            }
            set
            {
                // Enabling also makes the control visible, and disabling collapses it.
                // GenericoIsEnabled notifies before GenericoIsVisible changes.
                _GenericoIsEnabled = value;
                OnPropertyChanged("GenericoIsEnabled");
                if (value)
                {
                    GenericoIsVisible = "Visible";
                }
                else
                {
                    GenericoIsVisible = "Collapsed";
                }
            }
        }

        /// <summary>
        /// Visible del ProveedorGenerico
        /// </summary>
        public string GenericoIsVisible
        {
            get
            {
                return _GenericoIsVisible;
            }
            set
            {
                _GenericoIsVisible = value;
                OnPropertyChanged("GenericoIsVisible");
            }
        }


        #region Propiedades de errores
        /// <summary>
        /// Each error property is a plain field that notifies on every set, even when the value
        /// does not change. The type values written by this class are "Warning", "Error" and the
        /// empty string.
        /// </summary>
        public string ErrorCodProveedorText
        {
            get
            {
                return _ErrorCodProveedorText;
            }
            set
            {
                _ErrorCodProveedorText = value;
                OnPropertyChanged("ErrorCodProveedorText");
            }
        }
        public string ErrorTypeCodProveedorText
        {
            get
            {
                return _ErrorTypeCodProveedorText;
            }
            set
            {
                _ErrorTypeCodProveedorText = value;
                OnPropertyChanged("ErrorTypeCodProveedorText");
            }
        }
        public string ErrorCIF
        {
            get
            {
                return _ErrorCIF;
            }
            set
            {
                _ErrorCIF = value;
                OnPropertyChanged("ErrorCIF");
            }
        }
        public string ErrorEmpresa
        {
            get
            {
                return _ErrorEmpresa;
            }
            set
            {
                _ErrorEmpresa = value;
                OnPropertyChanged("ErrorEmpresa");
            }
        }
        public string ErrorNombre
        {
            get
            {
                return _ErrorNombre;
            }
            set
            {
                _ErrorNombre = value;
                OnPropertyChanged("ErrorNombre");
            }
        }
        public string ErrorTypeCIF
        {
            get
            {
                return _ErrorTypeCIF;
            }
            set
            {
                _ErrorTypeCIF = value;
                OnPropertyChanged("ErrorTypeCIF");
            }
        }
        public string ErrorTypeEmpresa
        {
            get
            {
                return _ErrorTypeEmpresa;
            }
            set
            {
                _ErrorTypeEmpresa = value;
                OnPropertyChanged("ErrorTypeEmpresa");
            }
        }
        public string ErrorTypeNombre
        {
            get
            {
                return _ErrorTypeNombre;
            }
            set
            {
                _ErrorTypeNombre = value;
                OnPropertyChanged("ErrorTypeNombre");
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Para cargar los datos de un objeto proveedor
        /// </summary>
        /// <param name="objProveedorBCtl"></param>
        public void CargarProveedor(ProveedorBCtl objProveedorBCtl)
        {
            // Errors are cleared before the object is swapped, so messages about the previous
            // supplier don't remain.
            LimpiarErrores();
            //Cargar los datos en los controles de la pestaña de Datos Generales
            this.objProveedorBCtl = objProveedorBCtl;
            // The data properties read straight from objProveedorBCtl, so after the swap each
            // bound name is announced and its binding can read the new object.
            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodProveedorText");
            OnPropertyChanged("CIF");
            OnPropertyChanged("Empresa");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("Apellido1");
            OnPropertyChanged("Apellido2");
            OnPropertyChanged("Direccion");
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

            #region Cargar tipos Empresa o persona jurídica
            // A company name that is blank after trimming selects person mode; anything else
            // selects company mode. For example, Empresa " " gives person mode, with Nombre and
            // the surnames visible and Empresa read-only. Only the chosen mode's flag is set, and
            // the visibility assignments that follow repeat what that flag's setter already did.
            if (Empresa.Trim() == string.Empty)
            {
                //Persona física
                EmpresaReadOnly = true;
                PersonaJuridicaIsChecked = true;

                //Cargar tipos Empresa o persona jurídica
                lblRazonSocialVisibility = "Collapsed";
                EmpresaVisibility = "Collapsed";

                lblNombrePFVisibility = "Visible";
                NombreVisibility = "Visible";
                lblApellido1PFVisibility = "Visible";
                Apellido1Visibility = "Visible";
                lblApellido2PFVisibility = "Visible";
                Apellido2Visibility = "Visible";
            }
            else
            {
                //Empresa
                EmpresaIsChecked = true;
                // These read-only flags are set explicitly because the EmpresaIsChecked setter
                // does not touch the personal-name fields.
                NombreReadOnly = true;
                Apellido1ReadOnly = true;
                Apellido2ReadOnly = true;

                //Cargar tipos Empresa o persona jurídica
                lblRazonSocialVisibility = "Visible";
                EmpresaVisibility = "Visible";

                lblNombrePFVisibility = "Collapsed";
                NombreVisibility = "Collapsed";
                lblApellido1PFVisibility = "Collapsed";
                Apellido1Visibility = "Collapsed";
                lblApellido2PFVisibility = "Collapsed";
                Apellido2Visibility = "Collapsed";
            }
            #endregion 

            #region Cargar Proveedor Genérico
            // Only the exact string "S" checks the box; any other value, including "s" or null,
            // unchecks it. Either way the setter writes "S" or "N" back into the object.
            if (objProveedorBCtl.Generico == "S")
            {
                GenericoIsChecked = true;
            }
            else
            {
                GenericoIsChecked = false;
            }

            // Editability comes from the business object, and through GenericoIsEnabled it also
            // decides visibility.
            if (this.objProveedorBCtl.GenericoEditable)
            {
                GenericoIsEnabled = true;
            }
            else
            {
                GenericoIsEnabled = false;
            }
            #endregion 


            // The trims are written straight to the object's fields, bypassing the property
            // setters, so they raise no notifications and run no field checks.
            objProveedorBCtl.Dni = objProveedorBCtl.Dni.Trim();
            objProveedorBCtl.Empresa = objProveedorBCtl.Empresa.Trim();
            objProveedorBCtl.Nombre = objProveedorBCtl.Nombre.Trim();
            objProveedorBCtl.Apellido1 = objProveedorBCtl.Apellido1.Trim();
            objProveedorBCtl.Apellido2 = objProveedorBCtl.Apellido2.Trim();
            objProveedorBCtl.NombreComercial = objProveedorBCtl.NombreComercial.Trim();
            objProveedorBCtl.Direccion = objProveedorBCtl.Direccion.Trim();
            objProveedorBCtl.Telefono = objProveedorBCtl.Telefono.Trim();
            objProveedorBCtl.Email = objProveedorBCtl.Email.Trim();
            objProveedorBCtl.Telex = objProveedorBCtl.Telex.Trim();
            objProveedorBCtl.Fax = objProveedorBCtl.Fax.Trim();

            // Only an exactly empty code gets the warning here; a null code is not equal to
            // string.Empty.
            if (CodProveedorText == string.Empty)
            {
                ErrorTypeCodProveedorText = "Warning";
                ErrorCodProveedorText = Translator.Translate("Es recomendable llenar este campo");
            }
            // The CIF was trimmed just above, so a blank identifier reaches this warning.
            if (CIF == string.Empty)
            {
                ErrorTypeCIF = "Warning";
                ErrorCIF = Translator.Translate("Es recomendable llenar este campo");
            }

            // Loads the ids of the tags already assigned to this supplier, then announces the
            // current tag list to subscribers, with the list itself as sender.
            cargaDiccionarioTagsSeleccionadosObjetoInicial(objProveedorBCtl);
            if (OnNotifyComplete != null)
            {
                OnNotifyComplete(ItemsTagsValores, new EventArgs());
            }

            // Set after every write made during loading, including the Generico write and the
            // trims, so a freshly loaded supplier leaves here in the Unchanged state.
            objProveedorBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Binds a new supplier the same way CargarProveedor does, but leaves the company/person
        /// mode as it is and unchecks Generico, which writes "N" into the new object. It also
        /// requests the tag list again and resets the edited-tags flag. It neither trims fields nor
        /// sets missing-value warnings.
        /// </summary>
        public void NuevoProveedor(ProveedorBCtl objProveedorBCtl)
        {
            LimpiarErrores();
            //Cargar los datos en los controles de la pestaña de Datos Generales
            this.objProveedorBCtl = objProveedorBCtl;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("CodProveedorText");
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

            #region Cargar Proveedor Genérico
            GenericoIsChecked = false;
            if (this.objProveedorBCtl.GenericoEditable)
            {
                GenericoIsEnabled = true;
            }
            else
            {
                GenericoIsEnabled = false;
            }
            #endregion 

            // Unlike CargarProveedor, this does not rebuild the selected-tag dictionary; the full
            // tag list is requested from the service instead.
            cargarItemsTagsValores();

            // Written to the field directly, so no TagsEditados notification is raised.
            _tagsEditados = false;

            // Set last for the same reason as in CargarProveedor: the Generico write above happens
            // before this point.
            objProveedorBCtl.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// Para cargar las etiquetas
        /// </summary>
        public void cargarItemsTagsValores()
        {
            try
            {
                // Subscribers are handed the current list before any reload is started, while that
                // list is still in place.
                if (StoreTagsSelectedValues != null)
                {
                    StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                }

                // Guarded by IsBusy: if another service call is already running, the tag list is
                // not requested and no retry is scheduled. The callback clears IsBusy when the
                // reply arrives.
                if (!IsBusy)
                {
                    IsBusy = true;
                    
                    // Asks the service for this entity's tag type with id 1, the same id
                    // cargarTagsSeleccionadasEnObjeto writes. The reply is handled by
                    // readTagTipoCallback.
                    BrickControlService.Begin("ReadTagTipo", new EventHandler<Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readTagTipoCallback)
                                                , null, new object[] { ENTIDAD, 1 });
                }

            }
            catch (Exception ex)
            {
                // A failure while starting the call releases the busy flag and reports the
                // exception through InformException.
                IsBusy = false;
                InformException = ex;
            }

        }

        /// <summary>
        /// El callback de la lectura de las TagTipo
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="clientEventArgs"></param>
        private void readTagTipoCallback(object sender, Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is handled on the UI thread, because the code below replaces a bound
            // collection and raises change notifications.
            UiThread.BeginInvoke(() =>
            {
                // Update UI
                try
                {

                    // An exception returned by the service is rethrown, so the catch below handles
                    // it the same way as a local failure.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        TagTipo tagTipo = clientEventArgs.LoadResult<TagTipo>();
                        if (tagTipo != null)
                        {
                            // A missing tag type, or one with no values, leaves the previous list
                            // untouched. Otherwise a new collection of (IdTagValor, Nombre) pairs
                            // is built; for example, values 3 "A" and 7 "B" become two pairs keyed
                            // 3 and 7.
                            if (tagTipo.Valores.Count > 0)
                            {
                                _itemsTagsValores = new ObservableCollection<KeyValuePair<long, string>>();
                                foreach (TagTipoValor tagTipoValor in tagTipo.Valores)
                                {
                                    _itemsTagsValores.Add(new KeyValuePair<long, string>(tagTipoValor.IdTagValor, tagTipoValor.Nombre));
                                }
                                // Assigned through the property so ItemsTagsValores raises its
                                // change notification; the field already holds this same
                                // collection.
                                ItemsTagsValores = _itemsTagsValores;

                                if (OnNotifyComplete != null)
                                {
                                    // Subscribers receive the new list as the sender, as they also
                                    // do at the end of CargarProveedor.
                                    OnNotifyComplete(ItemsTagsValores, new EventArgs());
                                }
                            }
                        }
                    }
                    else
                    {
                        throw clientEventArgs.ReturnValue as Exception;
                    }

                    // The busy flag is cleared on every non-exception path, including an empty
                    // reply.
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
        /// carga el diccionario con las etiquetas del objeto proveedor inicial seleccionado.
        /// </summary>
        /// <param name="objProveedorBCtlActual"></param>
        private void cargaDiccionarioTagsSeleccionadosObjetoInicial(ProveedorBCtl objProveedorBCtlActual)
        {
            //transformamos todos los elementos del objeto en un diccionario para poder operar mejor con ellos
            diccTagsValoresSeleccionados.Clear(); // primero nos cargamos todo lo que hubiera registrado.
            // Expects at least one entry in TagsTipos and reads only the first. Each tag id in it
            // becomes a key with an empty value, and a repeated id would make Dictionary.Add
            // throw. The dictionary is cleared first, so ids from a previously loaded supplier
            // don't carry over.
            ProveedorTagTipo proveedorTagTipo = objProveedorBCtlActual.TagsTipos[0];
            if (proveedorTagTipo.Tags.Count > 0)
            {
                foreach (ProveedorTagTipoValor proveedorTagTipoValor in proveedorTagTipo.Tags)
                {
                    diccTagsValoresSeleccionados.Add(proveedorTagTipoValor.IdTagValor, string.Empty);
                }
            }
        }

        /// <summary>
        /// Public, so other code can read and change the selected tag ids. The keys are the ids,
        /// and this class only stores empty strings as values.
        /// </summary>
        public Dictionary<long, string> diccTagsValoresSeleccionados = new Dictionary<long, string>();

        /// <summary>
        /// carga en el BC todas las etiquetas seleccionadas. con independiencia de que se haya
        /// modificado algo o no.
        /// </summary>
        public void cargarTagsSeleccionadasEnObjeto()
        {
            //creamos en el objeto las etiquetas tipo del mismo
            objProveedorBCtl.TagsTipos = new BusinessContainer<ProveedorTagTipo>();
            // The object's TagsTipos is replaced wholesale with one tag type (this entity, id 1,
            // the supplier's Codigo). Any tags it held before are dropped and rebuilt from the
            // dictionary below.
            ProveedorTagTipo proveedorTagTipo = new ProveedorTagTipo();
            proveedorTagTipo.Codigo = objProveedorBCtl.Codigo;
            proveedorTagTipo.Entidad = ENTIDAD;
            proveedorTagTipo.IdTagTipo = 1; // sabemos que solo tendremos la tag tipo 1 que es la etiqueta
                                            // principal de los proveedores
            proveedorTagTipo.Tags = new BusinessContainer<ProveedorTagTipoValor>();
            objProveedorBCtl.TagsTipos.Add(proveedorTagTipo);


            //cargamoS todas las etiquetas que estan en ItemsTagsValores en el TagsTipos pasado como 
            // parámetro a menos que tengamos un desplegable marcado con null.
            if (StoreTagsSelectedValues != null)
            {
                // Raised just before the dictionary is read, so changes a handler makes to
                // diccTagsValoresSeleccionados are included. With no subscriber the whole block is
                // skipped, and the supplier is left with an empty tag list.
                StoreTagsSelectedValues(ItemsTagsValores, new EventArgs());
                 
                if (diccTagsValoresSeleccionados.Count > 0)
                {
                    // Adds one tag value per key, copying the code, entity and tag type from the
                    // container just built. For example, keys 4 and 9 give two values with
                    // IdTagValor 4 and 9, both under tag type 1.
                    foreach (long idtag in diccTagsValoresSeleccionados.Keys)
                    {
                        ProveedorTagTipoValor proveedorTagTipoValor = new ProveedorTagTipoValor();
                        proveedorTagTipoValor.Codigo = objProveedorBCtl.Codigo;
                        proveedorTagTipoValor.Entidad = objProveedorBCtl.TagsTipos[0].Entidad;
                        proveedorTagTipoValor.IdTagTipo = objProveedorBCtl.TagsTipos[0].IdTagTipo;
                        proveedorTagTipoValor.IdTagValor = idtag;
                        proveedorTagTipo.Tags.Add(proveedorTagTipoValor);
                    }
                }
            }
        }

        /// <summary>
        /// Crear un tag tipo de la entidad
        /// </summary>
        /// <param name="idtagtipo"></param>
        /// <param name="nombre"></param>
        /// <param name="editable"></param>
        /// <returns></returns>
        public TagTipo crearTagTipo(long idtagtipo, string nombre, bool editable)
        {
            // The entity is always this class's constant, so the new tag type belongs to suppliers
            // whatever the caller passes.
            return new TagTipo(ENTIDAD, idtagtipo, nombre, editable);
        }

        /// <summary>
        /// hacemos el lanzamiento del indicador de etiquetas cambiadas.
        /// </summary>
        public void etiquetasCambiadas()
        {
            // Only the persistence state changes here; TagsEditados is not touched.
            this.objProveedorBCtl.PersistenceState = PersistenceStateEnum.Modified;
        }

        /// <summary>
        /// Resets every message and type pair, raising a change notification for each of the eight
        /// properties.
        /// </summary>
        public void LimpiarErrores()
        {
            ErrorTypeCodProveedorText = string.Empty;
            ErrorCodProveedorText = string.Empty;
            ErrorTypeCIF = string.Empty;
            ErrorCIF = string.Empty;
            ErrorTypeEmpresa = string.Empty;
            ErrorEmpresa = string.Empty;
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
        }

        /// <summary>
        /// Checks the mandatory name for the current mode and returns true at the first missing
        /// one, leaving its error set. When the check passes, it empties the other mode's fields
        /// through their setters, so calling it changes the data. For example, company mode with
        /// Empresa "ACME" empties Nombre, Apellido1 and Apellido2 and returns false.
        /// </summary>
        public bool ExistenDatosErroneos()
        {
            
            // Only the Empresa and Nombre errors are reset; the CIF and code messages keep their
            // current state and don't affect the result.
            ErrorTypeEmpresa = string.Empty;
            ErrorEmpresa = string.Empty;
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;

            if (EmpresaIsChecked)
            {
                if (string.IsNullOrEmpty(Empresa.Trim()))
                {
                    ErrorTypeEmpresa = "Error";
                    ErrorEmpresa = Translator.Translate("Campo obligatorio");
                    return true;
                }
                // Clearing goes through the setters, so each raises a notification and Nombre is
                // rechecked against PersonaJuridicaIsChecked.
                this.Nombre = string.Empty;
                this.Apellido1 = string.Empty;
                this.Apellido2 = string.Empty;
            }

            if (PersonaJuridicaIsChecked)
            {
                if (string.IsNullOrEmpty(Nombre.Trim()))
                {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Translator.Translate("Campo obligatorio");
                    return true;
                }
                // Person mode keeps Nombre and the surnames and blanks the company name. The
                // Empresa setter adds no error unless EmpresaIsChecked is also set.
                this.Empresa = string.Empty;
            }
            return false;
        }

        internal void NotificaExisteIdentificadorFiscal()
        {
            // Clearing first means listeners see the message go from empty to the new text. The
            // type is "Error", not the "Warning" used for a blank CIF.
            ErrorTypeCIF = string.Empty;
            ErrorCIF = string.Empty;
            ErrorTypeCIF = "Error";
            ErrorCIF = Translator.Translate("Identificador fiscal repetido");
        }

        internal void NotificaExisteProveedor(string codigo)
        {
            // The code is written through its setter, which raises its notification and may set a
            // warning. The error fields are then overwritten with the duplicate-code error.
            this.CodProveedorText = codigo;
            ErrorTypeCodProveedorText = string.Empty;
            ErrorCodProveedorText = string.Empty;
            ErrorTypeCodProveedorText = "Error";
            ErrorCodProveedorText = Translator.Translate("Código de proveedor repetido");
        }
    }
}
