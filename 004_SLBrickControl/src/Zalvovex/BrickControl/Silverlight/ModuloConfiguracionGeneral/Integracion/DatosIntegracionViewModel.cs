/*
 * View model for the integration credentials screen: a user, validated as an e-mail address, and a
 * password, each with bindable error texts and error types. start reads the stored pair through
 * the asynchronous ReadDatosIntegracion call and fills the properties. confirmar sends the pair
 * through WriteDatosIntegracion when no field is flagged, and a false reply marks both fields as
 * wrong. Both setters copy the value into UserInfo.AdminGoogleMail and AdminGooglePass, so that
 * shared state follows every change, including values loaded from the server. Validation stays off
 * until validar is called.
 */
using System;
using System.Collections.Generic;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Utility;
using System.Windows.Controls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils;
using System.ServiceModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using System.ServiceModel.Channels;
using WCFBrickControlServices;
using System.Text.RegularExpressions;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.Integracion
{
    public class DatosIntegracionViewModel : ViewModelBase
    {
        string _usuario = string.Empty;
        string _passw = string.Empty;
        /// <summary>
        /// Off until validar runs. While it is off, the setters clear errors but flag nothing, so
        /// filling the fields from the server never shows errors.
        /// </summary>
        private bool validate;
        private bool _isPasswVisible;
        private string _errorTypeUsuario;
        private string _errorUsuario;
        private string _errTypePass;
        private string _errPass;
        private string _errTypePassAct;
        private string _errPassAct;
        private string _errTypeNewPass;
        private string _errNewPass;

        #region Properties

        public string Usuario
        {
            get
            {
                return _usuario;
            }
            set
            {
                this._usuario = value;
                this.ErrorUsuario = string.Empty;
                this.ErrorTypeUsuario = string.Empty;

                // An empty value sets both the message and the error type, and the error type is
                // what hayErrores checks.
                if (string.IsNullOrEmpty(value) && this.validate)
                {
                    this.ErrorTypeUsuario = "Error";
                    ErrorUsuario = Mensajes.get("B098");
                }

                if (validate && !Regex.IsMatch(value, @"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$"))
                {
                    ErrorUsuario = Mensajes.get("B100");
                }
                Zalvovex.BrickControl.Auxiliares.UserInfo.AdminGoogleMail = value;
                this.OnPropertyChanged("Usuario");
            }
        }

        public string Password
        {
            get
            {
                return _passw;
            }
            set
            {
                
                // Errors are reset before the new value is checked, so each assignment shows only
                // the result for that value; unlike Usuario, no format check is made.
                this.ErrorPass = string.Empty;
                this.ErrorTypePass = string.Empty;

                if (string.IsNullOrEmpty(value) && this.validate)
                {
                    this.ErrorTypePass = "Error";
                    ErrorPass = Mensajes.get("B098");
                }
                this._passw = value;
                Zalvovex.BrickControl.Auxiliares.UserInfo.AdminGooglePass = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// Toggled by the change-password check box in UcDatosIntegracion.
        /// </summary>
        public bool IsPasswVisible
        {
            get
            {
                return this._isPasswVisible;
            }
            set
            {
                this._isPasswVisible = value;
                this.OnPropertyChanged("IsPasswVisible");
            }
        }

        /// <summary>
        /// Set to the literal Error to mark the user field invalid; hayErrores compares against
        /// that exact text.
        /// </summary>
        public string ErrorTypeUsuario
        {
            get
            {
                return this._errorTypeUsuario;
            }
            set
            {
                this._errorTypeUsuario = value;
                this.OnPropertyChanged("ErrorTypeUsuario");
            }
        }

        public string ErrorUsuario
        {
            get
            {
                return this._errorUsuario;
            }
            set
            {
                this._errorUsuario = value;
                this.OnPropertyChanged("ErrorUsuario");
            }
        }

        public string ErrorPass
        {
            get
            {
                return this._errPass;
            }
            set
            {
                this._errPass = value;
                this.OnPropertyChanged("ErrorPass");
            }
        }

        public string ErrorTypePass
        {
            get
            {
                return this._errTypePass;
            }
            set
            {
                this._errTypePass = value;
                this.OnPropertyChanged("ErrorTypePass");
            }
        }

        public string ErrorPassAct
        {
            get
            {
                return this._errPassAct;
            }
            set
            {
                this._errPassAct = value;
                this.OnPropertyChanged("ErrorPassAct");
            }
        }

        public string ErrorTypePassAct
        {
            get
            {
                return this._errTypePassAct;
            }
            set
            {
                this._errTypePassAct = value;
                this.OnPropertyChanged("ErrorTypePassAct");
            }
        }

        public string ErrorNewPass
        {
            get
            {
                return this._errNewPass;
            }
            set
            {
                this._errNewPass = value;
                this.OnPropertyChanged("ErrorNewPass");
            }
        }

        public string ErrorTypeNewPass
        {
            get
            {
                return this._errTypeNewPass;
            }
            set
            {
                this._errTypeNewPass = value;
                this.OnPropertyChanged("ErrorTypeNewPass");
            }
        }

        #endregion

        #region Methods

        public DatosIntegracionViewModel()
        {
            validate = false;

            this._isPasswVisible = false;
        }

        /// <summary>
        /// Turns validation on for every later assignment; nothing in this class turns it off
        /// again.
        /// </summary>
        public void validar()
        {
            validate = true;
        }

        /// <summary>
        /// Clears the error messages and starts the asynchronous read. IsBusy is raised after
        /// Begin, and ReadDatosIntegracionCallback lowers it.
        /// </summary>
        public void start()
        {
            try
            {
                limpiarErrores();
                // Llamada asincrona
                BrickControlService.Begin(
                    "ReadDatosIntegracion",
                    ReadDatosIntegracionCallback,
                    null);

                IsBusy = true;
            }
            catch (Exception ex)
            {
                this.MsgException = Utility.Translator.Translate("Error obtener Datos.");
            }
        }
        private void ReadDatosIntegracionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The service callback may arrive off the UI thread, so the work is marshalled through
            // UiThread before any bound property is touched.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;

                    if (clientEventArgs.ReturnValue is System.Exception)
                    {
                        // A service exception is rethrown as a FaultException, so it lands in the
                        // catch below and shows the generic read error.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                    else
                    {

                        List<string> loggenGoogleData = clientEventArgs.LoadResult<List<string>>();
                        // The list holds the user at index 0 and the password at index 1. Both are
                        // trimmed and set through the properties, which also update UserInfo. An
                        // empty list leaves the fields unchanged.
                        if (loggenGoogleData.Count > 0)
                        {
                            Usuario = loggenGoogleData[0].Trim();
                            Password = loggenGoogleData[1].Trim();
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error obtener Datos.");
                }
            });
        }

        private void WriteDatosIntegracionCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    IsBusy = false;
                    if (clientEventArgs.ReturnValue is System.Exception)
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                    else
                    {
                        // The service replies with a bool: true means the credentials were
                        // accepted, and nothing changes here.
                        bool isValid = (bool)clientEventArgs.ReturnValue;

                        string msg = Utility.Translator.Translate("Credenciales incorrectas");

                        // Rejected credentials give both fields the same message and the type
                        // Error. hayErrores then turns true, and further confirmar calls send
                        // nothing until a setter clears the types.
                        if (isValid == false)
                        {
                            this.ErrorTypeUsuario = "Error";
                            ErrorUsuario = msg;
                            this.ErrorTypePass = this.ErrorTypeUsuario;
                            ErrorPass = msg;
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.MsgException = Utility.Translator.Translate("Error al guardar Datos.");
                }
            });
        }

        /// <summary>
        /// Sends the current pair only when hayErrores is false; IsBusy stays raised until
        /// WriteDatosIntegracionCallback runs.
        /// </summary>
        public void confirmar()
        {
            try
            {
                if (!hayErrores())
                {
                    BrickControlService.Begin(
                   "WriteDatosIntegracion",
                   WriteDatosIntegracionCallback,
                   null,
                   Usuario,
                   Password);

                    IsBusy = true;
                }

            }
            catch (Exception ex)
            {
                this.MsgException = Utility.Translator.Translate("Error al guardar datos.");
            }
        }

        /// <summary>
        /// Resets only the messages; the error types, which drive hayErrores, keep their previous
        /// values.
        /// </summary>
        private void limpiarErrores()
        {
            this.ErrorUsuario = string.Empty;
            this.ErrorPass = string.Empty;
        }

        /// <summary>
        /// True when either field's error type is the literal Error; messages alone do not count.
        /// </summary>
        public bool hayErrores()
        {
            return this.ErrorTypeUsuario == "Error" || this.ErrorTypePass == "Error";
        }

        #endregion
    }
}
