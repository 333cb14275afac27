/*
 * Holds the basic data of one CRM account for an edit form. Most bound properties read and write
 * straight through to objCRMCuenta and raise change notifications; Nombre also sets its own error
 * state. CargarCuenta and NuevaCuenta swap in another account object and re-notify every bound
 * field, and ExistenDatosErroneos sets the error properties the view shows. aceptar stores a
 * completion handler and calls GrabarCuenta, which sends the account to the WriteCrmCuentas
 * service. writeCrmCuentaCallback replaces objCRMCuenta with the saved account and, by Entidad,
 * links it to the object in Objeto. It then runs the stored handler once.
 */
using System;
using System.Windows;
using System.Windows.Resources;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Globales;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
    public class CRMCuentasDatosBasicosViewModel : ViewModelBase {
        /// <summary>
        /// Every bound property reads or writes this object, so it must be non-null whenever the
        /// view binds.
        /// </summary>
        private CrmCuentas objCRMCuenta;
        /// <summary>
        /// Owner that the saved account gets attached to in writeCrmCuentaCallback; its expected
        /// type depends on Entidad.
        /// </summary>
        private BusinessObject _objeto;
        /// <summary>
        /// Selects the branch in writeCrmCuentaCallback, such as "CRMCONTACTO" or one of the
        /// opportunity values.
        /// </summary>
        private string entidad;
        /// <summary>
        /// Handler passed to aceptar and held until the save completes; the callback clears it
        /// before running it.
        /// </summary>
        private EventHandler aceptarPendiente;

        #region Properties

        public string Entidad {
            get { return entidad; }
            set {
                entidad = value;
                OnPropertyChanged("Entidad");
            }
        }

        public Int64 Codigo {
            get { return objCRMCuenta.Codigo; }
            set {
                objCRMCuenta.Codigo = value;
                OnPropertyChanged("Codigo");
            }
        }

        public string Nombre {
            get {
                return objCRMCuenta.Nombre;
            }
            // value must not be null because it is trimmed first. A blank entry such as "   "
            // becomes "", sets the "Campo obligatorio" error and is still stored.
            set {
                value = value.Trim();
                ErrorTypeNombre = "";
                ErrorNombre = string.Empty;
                if (string.IsNullOrEmpty(value)) {
                    ErrorTypeNombre = "Error";
                    ErrorNombre = Translator.Translate("Campo obligatorio");
                } else {
                    ErrorNombre = string.Empty;
                }
                objCRMCuenta.Nombre = value;
                OnPropertyChanged("Nombre");
            }
        }

        public string IdFiscal {
            get { return objCRMCuenta.IdFiscal; }
            set {
                objCRMCuenta.IdFiscal = value;
                OnPropertyChanged("IdFiscal");
            }
        }

        public decimal Ingresos {
            get { return objCRMCuenta.Ingresos; }
            set {
                objCRMCuenta.Ingresos = value;
                OnPropertyChanged("Ingresos");
            }

        }

        public string Moneda {
            get { return objCRMCuenta.Moneda; }
            set {
                objCRMCuenta.Moneda = value;
                OnPropertyChanged("Moneda");
            }
        }

        public string Telefono {
            get { return objCRMCuenta.Telefono; }
            set {
                objCRMCuenta.Telefono = value;
                OnPropertyChanged("Telefono");
            }
        }

        public string DireccionFactura {
            get {
                return objCRMCuenta.DireccionFactura;
            }
            set {
                objCRMCuenta.DireccionFactura = value;
                OnPropertyChanged("DireccionFactura");
            }
        }

        public Int64 CodPostalFactura {
            get {
                return objCRMCuenta.CodPostalFactura;
            }
            set {
                objCRMCuenta.CodPostalFactura = value;
                OnPropertyChanged("CodPostalFactura");
            }
        }

        public string DireccionEntrega {
            get {
                return objCRMCuenta.DireccionEntrega;
            }
            set {
                objCRMCuenta.DireccionEntrega = value;
                OnPropertyChanged("DireccionEntrega");
            }
        }

        public Int64 CodPostalEntrega {
            get {
                return objCRMCuenta.CodPostalEntrega;
            }
            set {
                objCRMCuenta.CodPostalEntrega = value;
                OnPropertyChanged("CodPostalEntrega");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification; ObtenerTitulo fills it.
        /// </summary>
        public string NombreCompuesto { get; set; }

        public long TipoCuenta {
            get {
                return objCRMCuenta.TipoCuenta;
            }
            set {
                objCRMCuenta.TipoCuenta = value;
                OnPropertyChanged("TipoCuenta");
            }
        }

        public BusinessObject Objeto {
            get { return _objeto; }
            set { _objeto = value; }
        }

        private string _ErrorNombre;
        public string ErrorNombre {
            get { return _ErrorNombre; }
            set {
                _ErrorNombre = value;
                OnPropertyChanged("ErrorNombre");
            }
        }

        private string _ErrorTypeNombre;
        public string ErrorTypeNombre {
            get { return _ErrorTypeNombre; }
            set {
                _ErrorTypeNombre = value;
                OnPropertyChanged("ErrorTypeNombre");
            }
        }

        private string _ErrorTipo;
        public string ErrorTipo {
            get {
                return _ErrorTipo;
            }
            set {
                _ErrorTipo = value;
                OnPropertyChanged("ErrorTipo");
            }
        }

        private string _ErrorTypeTipo;
        public string ErrorTypeTipo {
            get { return _ErrorTypeTipo; }
            set {
                _ErrorTypeTipo = value;
                OnPropertyChanged("ErrorTypeTipo");
            }
        }

        private string _ErrorMoneda;
        public string ErrorMoneda {
            get {
                return _ErrorMoneda;
            }
            set {
                _ErrorMoneda = value;
                OnPropertyChanged("ErrorMoneda");
            }
        }

        private string _ErrorTypeMoneda;
        public string ErrorTypeMoneda {
            get { return _ErrorTypeMoneda; }
            set {
                _ErrorTypeMoneda = value;
                OnPropertyChanged("ErrorTypeMoneda");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Starts with an empty account classified "Cold"; CargarCuenta or NuevaCuenta replace it
        /// with the caller's object.
        /// </summary>
        public CRMCuentasDatosBasicosViewModel() {
            objCRMCuenta = new CrmCuentas();
            objCRMCuenta.Clasificacion = "Cold";
        }
        #endregion

        #region Metodos

        /// <summary>
        /// Errors are cleared before the swap so messages from the previous account do not stay on
        /// screen. The notifications make the view reread every field from the new object, and the
        /// Unchanged state marks it as freshly loaded.
        /// </summary>
        public void CargarCuenta(CrmCuentas cuenta) {
            LimpiarErrores();
            objCRMCuenta = cuenta;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("TipoCuenta");
            OnPropertyChanged("IdFiscal");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("DireccionFactura");
            OnPropertyChanged("CodPostalFactura");
            OnPropertyChanged("DireccionEntrega");
            OnPropertyChanged("CodPostalEntrega");
            OnPropertyChanged("Ingresos");
            OnPropertyChanged("Moneda");
            objCRMCuenta.Copy(cuenta);
            objCRMCuenta.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// With Nombre "Norte" and Codigo 42 this gives "Norte [42]".
        /// </summary>
        public void ObtenerTitulo() {
            NombreCompuesto = Nombre + " [" + Codigo + "]";
        }

        /// <summary>
        /// Same as CargarCuenta except that no Copy is made from the passed account.
        /// </summary>
        public void NuevaCuenta(CrmCuentas cuenta) {
            LimpiarErrores();
            objCRMCuenta = cuenta;
            OnPropertyChanged("Codigo");
            OnPropertyChanged("Nombre");
            OnPropertyChanged("TipoCuenta");
            OnPropertyChanged("IdFiscal");
            OnPropertyChanged("Telefono");
            OnPropertyChanged("DireccionFactura");
            OnPropertyChanged("CodPostalFactura");
            OnPropertyChanged("DireccionEntrega");
            OnPropertyChanged("CodPostalEntrega");
            OnPropertyChanged("Ingresos");
            OnPropertyChanged("Moneda");
            objCRMCuenta.PersistenceState = PersistenceStateEnum.Unchanged;
        }

        /// <summary>
        /// All three rules run even after one fails, so every invalid field shows its error at
        /// once. Nombre must be non-null, and so must Moneda when Ingresos is positive, because
        /// both are trimmed. For example, Nombre "", TipoCuenta 0, Ingresos 100 and Moneda "" flag
        /// all three fields and return true.
        /// </summary>
        public bool ExistenDatosErroneos() {
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            Boolean lexisteError = false;
            if (string.IsNullOrEmpty(Nombre.Trim())) {
                ErrorTypeNombre = "Error";
                ErrorNombre = Translator.Translate("Campo obligatorio");
                lexisteError = true;
            }
            ErrorTypeTipo = string.Empty;
            ErrorTipo = string.Empty;
            // A TipoCuenta of 0 counts as no account type chosen.
            if (TipoCuenta == 0) {
                    ErrorTypeTipo = "Error";
                    ErrorTipo = Translator.Translate("Campo obligatorio");
                    lexisteError = true;
            }
            _ErrorTypeMoneda = string.Empty;
            ErrorMoneda = string.Empty;
            // Currency is required only when Ingresos is above zero; with Ingresos 0, an empty
            // Moneda passes.
            if(Ingresos > 0 && Moneda.Trim().Equals(string.Empty)) {
                ErrorTypeMoneda = "Error";
                ErrorMoneda = Translator.Translate("Campo obligatorio");
                lexisteError = true;
            }
            return lexisteError;
        }

        /// <summary>
        /// Resets the name and type errors only; the currency error properties keep their values.
        /// </summary>
        public void LimpiarErrores() {
            ErrorTypeNombre = string.Empty;
            ErrorNombre = string.Empty;
            ErrorTypeTipo = string.Empty;
            ErrorTipo = string.Empty;
        }

        /// <summary>
        /// A null handler starts no save. Otherwise the handler is stored before GrabarCuenta so
        /// the callback can run it after the service replies.
        /// </summary>
        public void aceptar
            (EventHandler Aceptar) {
            if (Aceptar != null) {
                aceptarPendiente = Aceptar;
                GrabarCuenta();
            }
        }

        #region WCFCalls
        /// <summary>
        /// Always marks the account Modified and stamps it with the current user's Codigo, which
        /// requires UserInfo.CurrentUser to be a Usuario. The call is asynchronous, so IsBusy stays
        /// true until writeCrmCuentaCallback clears it.
        /// </summary>
        public void GrabarCuenta() {
            try {
                IsBusy = true;
                objCRMCuenta.PersistenceState = PersistenceStateEnum.Modified;
                objCRMCuenta.Usuario = ((Usuario)Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo;
                BrickControlService.Begin("WriteCrmCuentas",
                    new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(writeCrmCuentaCallback),
                    null, objCRMCuenta);
                
            } catch (Exception ex) {
                IsBusy = false;
                MsgException = Translator.Translate("Error al grabar Cuenta");
            }
        }

        void writeCrmCuentaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(() => {
                try {
                    IsBusy = false;
                    // The handler is taken and cleared before the result is examined, so it fires
                    // at most once per save and is dropped when the save fails.
                    EventHandler handler = aceptarPendiente;
                    aceptarPendiente = null;
                    if (!(clientEventArgs.ReturnValue is Exception)) {
                        // The service returns a BusinessResult whose Other holds the saved
                        // account. Its Codigo is the one the link rows below use.
                        objCRMCuenta = clientEventArgs.LoadResult<Zalvovex.Renrerix.Utils.BusinessResult>().Other as CrmCuentas;
                        // Each case builds a link row carrying the saved account's Codigo and adds
                        // it to the collection of the object held in Objeto. An Entidad matching
                        // no case adds nothing.
                        switch (Entidad)
                        {
                            // Objeto must be a CrmContacto here; the new link row also copies the
                            // account's name, phone, fax, type description and web.
                            case "CRMCONTACTO":
                                CrmContacto contacto = Objeto as CrmContacto;
                                CrmCuentasContactos cuentaContacto = new CrmCuentasContactos();
                                cuentaContacto.IdCuenta = objCRMCuenta.Codigo;
                                cuentaContacto.IdContacto = contacto.Codigo;
                                cuentaContacto.NombreCuenta = objCRMCuenta.Nombre;
                                cuentaContacto.TelCuenta = objCRMCuenta.Telefono;
                                cuentaContacto.FaxCuenta = objCRMCuenta.Fax;
                                cuentaContacto.TipoCuenta = objCRMCuenta.TipoCuenta_Desc;
                                cuentaContacto.WebCuenta = objCRMCuenta.Web;
                                contacto.Cuentas.Add(cuentaContacto);
                                break;
                            // Objeto must be a CrmOportunidades; the new client row takes that
                            // opportunity's id and version.
                            case "CRMOPORTUNIDADESCLIENTES":
                                CrmOportunidades oportunidad = Objeto as CrmOportunidades;
                                CrmOportunidadesClientes cliente = new CrmOportunidadesClientes();
                                cliente.IdOportunidad = oportunidad.IdOportunidad;
                                cliente.IdOportunidadVersion = oportunidad.IdOportunidadVersion;
                                cliente.IdCuenta = objCRMCuenta.Codigo;
                                oportunidad.Clientes.Add(cliente);
                                break;
                            // Same as the client case but adds the account to the opportunity's
                            // competitors.
                            case "CRMOPORTUNIDADESCOMPETIDORES":
                                CrmOportunidades oportunidadC = Objeto as CrmOportunidades;
                                CrmOportunidadesCompetidores competidor = new CrmOportunidadesCompetidores();
                                competidor.IdOportunidad = oportunidadC.IdOportunidad;
                                competidor.IdOportunidadVersion = oportunidadC.IdOportunidadVersion;
                                competidor.IdCuenta = objCRMCuenta.Codigo;
                                oportunidadC.Competidores.Add(competidor);
                                break;
                            // Same as the client case but adds the account to the opportunity's
                            // partners.
                            case "CRMOPORTUNIDADESSOCIOS":
                                CrmOportunidades oportunidadS = Objeto as CrmOportunidades;
                                CrmOportunidadesSocios socios = new CrmOportunidadesSocios();
                                socios.IdOportunidad = oportunidadS.IdOportunidad;
                                socios.IdOportunidadVersion = oportunidadS.IdOportunidadVersion;
                                socios.IdCuenta = objCRMCuenta.Codigo;
                                oportunidadS.Socios.Add(socios);
                                break;
                        }
                        // Runs only after a successful save, with a null sender.
                        if (handler != null) {
                            handler(null, new EventArgs());
                        }
                    } else {
                        // Any error result ends in the catch below, which shows the save-error
                        // message without running the handler.
                        throw clientEventArgs.ReturnValue as FaultException;
                    }
                } catch (Exception ex) {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al grabar Cuenta");
                }
            });
        }
        #endregion
        #endregion

    }
}
