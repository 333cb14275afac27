using System;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.ViewModel;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
    /// <summary>
    /// Alta básica de un contacto: se graba y se asocia a la entidad de la que se dio de alta
    /// (CRMCUENTA: la cuenta; CRMOPORTUNIDADES: la oportunidad).
    /// </summary>
    public class CRMContactosDatosBasicosViewModel : ViewModelBase {
        private CrmContacto objCRMContacto;
        private EventHandler ehAceptar;

        #region Properties

        public string Entidad { get; set; }

        public BusinessObject Objeto { get; set; }

        public string Nombre {
            get { return objCRMContacto.Nombre; }
            set {
                objCRMContacto.Nombre = value.Trim();
                OnPropertyChanged("Nombre");
            }
        }

        public string Apellido1 {
            get { return objCRMContacto.Apellido1; }
            set {
                objCRMContacto.Apellido1 = value;
                OnPropertyChanged("Apellido1");
            }
        }

        public string Apellido2 {
            get { return objCRMContacto.Apellido2; }
            set {
                objCRMContacto.Apellido2 = value;
                OnPropertyChanged("Apellido2");
            }
        }

        public string Telefono {
            get { return objCRMContacto.Telefono; }
            set {
                objCRMContacto.Telefono = value;
                OnPropertyChanged("Telefono");
            }
        }

        public string Mail {
            get { return objCRMContacto.Mail; }
            set {
                objCRMContacto.Mail = value;
                OnPropertyChanged("Mail");
            }
        }

        private string _ErrorNombre;
        public string ErrorNombre {
            get { return _ErrorNombre; }
            set {
                _ErrorNombre = value;
                OnPropertyChanged("ErrorNombre");
            }
        }
        #endregion

        public CRMContactosDatosBasicosViewModel() {
            objCRMContacto = new CrmContacto();
        }

        public bool ExistenDatosErroneos() {
            ErrorNombre = string.Empty;
            if (string.IsNullOrEmpty(Nombre.Trim())) {
                ErrorNombre = Translator.Translate("Campo obligatorio");
                return true;
            }
            return false;
        }

        public void aceptar(EventHandler Aceptar) {
            ehAceptar = Aceptar;
            GrabarContacto();
        }

        #region WCFCalls
        public void GrabarContacto() {
            try {
                IsBusy = true;
                objCRMContacto.PersistenceState = PersistenceStateEnum.New;
                objCRMContacto.Usuario = ((Usuario)Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser).Codigo;
                BrickControlService.Begin("WriteCrmContacto", writeCrmContactoCallback, null, objCRMContacto);
            } catch (Exception) {
                IsBusy = false;
                MsgException = Translator.Translate("Error al grabar Contacto");
            }
        }

        void writeCrmContactoCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs) {
            UiThread.BeginInvoke(() => {
                try {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is Exception)
                        throw clientEventArgs.ReturnValue as FaultException;

                    BusinessResult result = clientEventArgs.LoadResult<BusinessResult>();
                    if (!result.IsSuccess) {
                        MsgException = result.getMessageErrors();
                        return;
                    }
                    CrmContacto contacto = result.Other as CrmContacto ?? objCRMContacto;
                    switch (Entidad) {
                        case "CRMCUENTA":
                            CrmCuentas cuenta = Objeto as CrmCuentas;
                            cuenta.Contactos.Add(new CrmCuentasContactos {
                                IdCuenta = cuenta.Codigo,
                                IdContacto = contacto.Codigo,
                                NombreCompuesto = contacto.NombreCompuesto,
                                Telefono = contacto.Telefono,
                                Mail = contacto.Mail
                            });
                            break;
                        case "CRMOPORTUNIDADES":
                            CrmOportunidades oportunidad = Objeto as CrmOportunidades;
                            oportunidad.Contactos.Add(new CrmOportunidadesContactos {
                                IdOportunidad = oportunidad.IdOportunidad,
                                IdOportunidadVersion = oportunidad.IdOportunidadVersion,
                                IdContacto = contacto.Codigo,
                                NombreCompuesto = contacto.NombreCompuesto,
                                Telefono = contacto.Telefono,
                                Mail = contacto.Mail
                            });
                            break;
                    }
                    if (ehAceptar != null)
                        ehAceptar(contacto, new EventArgs());
                } catch (Exception) {
                    IsBusy = false;
                    MsgException = Translator.Translate("Error al grabar Contacto");
                }
            });
        }
        #endregion
    }
}
