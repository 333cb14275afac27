/*
 * Changes the date of a work-budget certification header through asynchronous calls to the
 * BrickControl WCF service. load reads the Obra to get its Empresa, and that callback then asks
 * the service whether a sales invoice exists for that Empresa, Obra and Certificacion; if one
 * does, the date field is disabled and a message is shown. validarFecha checks the chosen date
 * against the previous certification's header and sets IsOK, and guadar sends the new date only
 * while the isOK field is true, so validation must finish before saving. Every callback switches
 * to the UI thread through UiThread.BeginInvoke and turns a service exception into a translated
 * MsgException.
 */
using Zalvovex.BrickControl.ViewModel;
using System;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    /// <summary>
    /// ViewModel para la pantalla de Ajuste de Fecha a la Certificación.
    /// </summary>
    public class AjusteFechaCertificacionViewModel : ViewModelBase
    {
        /// <summary>
        /// Not given by the caller: certificacionFacturadaCallBack copies it from the Obra read in
        /// load, and it is then passed to the invoice check.
        /// </summary>
        private string empresa;
        private string obra;
        private string presupuesto;
        /// <summary>
        /// Held as long, but cast to int wherever it is sent to the service as a certification
        /// code.
        /// </summary>
        private long certificacion;
        private DateTime fechaCertificacion;
        /// <summary>
        /// Starts true in the constructor and becomes false only when the invoice check returns
        /// true.
        /// </summary>
        private bool isDateEnabled;
        /// <summary>
        /// Stays null unless the certification turns out to be invoiced; nothing in this class
        /// clears it afterwards.
        /// </summary>
        private string estaFacturada;
        /// <summary>
        /// Set to "Error" when validation rejects the date, and cleared at the start of every
        /// validarFecha call together with ErrorMedicionCertificacion.
        /// </summary>
        private string errorMedicionType;
        private string errorMedicionCertificacion;
        /// <summary>
        /// Read directly by guadar. It is set by validarFecha (at once for codes of 1 or less,
        /// otherwise in its callback) and also by the update callback.
        /// </summary>
        private bool isOK;

        public AjusteFechaCertificacionViewModel()
        {
            IsDateEnabled = true;
        }

        /// <summary>
        /// Obtiene o establece el Valor de la Empresa de la Certificación.
        /// </summary>
        public string Empresa
        {
            get
            {
                return empresa;
            }
            set
            {
                empresa = value;
                OnPropertyChanged("Empresa");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor de la Obra.
        /// </summary>
        public string Obra
        {
            get
            {
                return obra;
            }
            set
            {
                obra = value;
                OnPropertyChanged("Obra");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor del Código de Presupuesto.
        /// </summary>
        public string Presupuesto
        {
            get
            {
                return presupuesto;
            }
            set
            {
                presupuesto = value;
                OnPropertyChanged("Presupuesto");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor del Código de la Certificación.
        /// </summary>
        public long Certificacion
        {
            get
            {
                return certificacion;
            }
            set
            {
                certificacion = value;
                OnPropertyChanged("Certificacion");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor de la Fecha de la Certificación.
        /// </summary>
        public DateTime FechaCertificacion
        {
            get
            {
                return fechaCertificacion;
            }
            set
            {
                fechaCertificacion = value;
                OnPropertyChanged("FechaCertificacion");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor del Control de edición del campo de la fecha de la Certificación.
        /// </summary>
        public bool IsDateEnabled
        {
            get
            {
                return isDateEnabled;
            }
            set
            {
                isDateEnabled = value;
                OnPropertyChanged("IsDateEnabled");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor de la Certificación está Facturada.
        /// </summary>
        public string EstaFacturada
        {
            get
            {
                return estaFacturada;
            }
            set
            {
                estaFacturada = value;
                OnPropertyChanged("EstaFacturada");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor del tipo de error.
        /// </summary>
        public string ErrorMedicionType
        {
            get
            {
                return errorMedicionType;
            }
            set
            {
                errorMedicionType = value;
                OnPropertyChanged("ErrorMedicionType");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor de error.
        /// </summary>
        public string ErrorMedicionCertificacion
        {
            get
            {
                return errorMedicionCertificacion;
            }
            set
            {
                errorMedicionCertificacion = value;
                OnPropertyChanged("ErrorMedicionCertificacion");
            }
        }

        /// <summary>
        /// Obtiene o establece el Valor del resultado de la operación.
        /// </summary>
        public bool IsOK
        {
            get
            {
                return isOK;
            }
            set
            {
                isOK = value;
                OnPropertyChanged("IsOK");
            }
        }

        /// <summary>
        /// Carga la Obra.
        /// </summary>
        public void load()
        {
            // IsBusy is raised on the UI thread before the read starts. It is lowered by the
            // second callback on success, or by either catch block.
            UiThread.BeginInvoke(delegate
            {
                IsBusy = true;

                // Obra is the only argument, so it must be set before load is called. The result
                // is handled in certificacionFacturadaCallBack, which then starts the second
                // request.
                BrickControlService.Begin("ReadObraBCtl", certificacionFacturadaCallBack, null, Obra);

            });
        }

        private void certificacionFacturadaCallBack(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    // ReturnValue holds either the result or an Exception. A fault is rethrown so
                    // that the one catch below handles every failure the same way.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var obra = clientEventArgs.LoadResult<ObraBCtl>();
                        if (obra != null)
                        {
                            // Empresa must be assigned before the invoice check starts, because
                            // that call takes it as its first argument.
                            Empresa = obra.Empresa;

                            // Certificación facturada
                            BrickControlService.Begin("ExistsFacturaDeVenta", certificacionFacturadaExisteCallBack, null, Empresa, Obra, Certificacion);
                        }
                    }
                    else
                    {
                        // Thrown inside the try block, so it is caught immediately below and ends
                        // as the translated MsgException.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    // Lowering IsBusy here unblocks the screen when the Obra read or its result
                    // handling fails.
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer la fecha de la certificación");
                }
            });
        }




        private void certificacionFacturadaExisteCallBack(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        var result = clientEventArgs.LoadResult<bool>();

                        // A true result means an invoice exists, so the date can no longer be
                        // edited.
                        IsDateEnabled = !result;

                        // The message is set only in the invoiced case. A false result leaves any
                        // earlier text in place.
                        if (!IsDateEnabled)
                        {
                            EstaFacturada = Utility.Translator.Translate("La Certificación ya está facturada.");
                        }

                        // This is where the load sequence ends successfully and the screen is
                        // released.
                        IsBusy = false;
                    }
                    else
                    {
                        IsBusy = false;
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al leer la fecha de la certificación");
                }
            });
        }

        /// <summary>
        /// Both error texts are cleared first so that a rejection from an earlier attempt is not
        /// still shown while the new check runs.
        /// </summary>
        public void validarFecha()
        {
            ErrorMedicionType = string.Empty;
            ErrorMedicionCertificacion = string.Empty;

            // Codes of 1 or less have no earlier certification to compare with, so the date is
            // accepted at once with no service call.
            if (certificacion > 1)
            {
                // The header read is the one just before this certification; for example,
                // Certificacion 4 reads header code 3.
                int codigoMedicion = (int)Certificacion - 1;
                BrickControlService.Begin("ReadMedicionCertificacionCabecera", medicionCertificacionAnteriorCallBack, null, Obra, Presupuesto, codigoMedicion);
            }
            else
            {
                IsOK = true;
            }
        }

        private void medicionCertificacionAnteriorCallBack(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        MedicionCertificacion medicion = clientEventArgs.LoadResult<MedicionCertificacion>();

                        // The test is greater-or-equal, so a date equal to the previous
                        // certification's date is rejected as well as an earlier one.
                        if (medicion.Fecha >= FechaCertificacion)
                        {
                            ErrorMedicionType = "Error";
                            ErrorMedicionCertificacion = Utility.Translator.Translate("La fecha introducida no es correcta, existen Certificaciones con fecha posterior.");

                            // IsOK false makes a later guadar call do nothing.
                            IsOK = false;
                        }
                        else
                        {
                            IsOK = true;
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    // Unlike the other catch blocks, this one leaves IsBusy alone; validarFecha
                    // never sets IsBusy.
                    MsgException = Utility.Translator.Translate("Error al leer la fecha de la certificación");
                }
            });
        }

        /// <summary>
        /// Guarda los cambios.
        /// </summary>
        public void guadar()
        {
            // Checks the field written by validation. When it is false nothing is sent and no
            // message is raised.
            if (isOK)
            {
                // Only the key fields (Obra, Presupuesto, Codigo) and the new Fecha are filled in;
                // the service operation updates the header's date from them.
                MedicionCertificacion medicionCertificacion = new MedicionCertificacion();
                medicionCertificacion.Obra = obra;
                medicionCertificacion.Presupuesto = presupuesto;
                medicionCertificacion.Codigo = (int)certificacion;
                medicionCertificacion.Fecha = fechaCertificacion;

                BrickControlService.Begin("UpdateMedicionCertificacionCabeceraFecha", updateMedicionCertificacionCabeceraFechaCallback, null, medicionCertificacion);
            }
        }

        private void updateMedicionCertificacionCabeceraFechaCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Writes the field directly, so no IsOK property-change notification is
                        // raised here.
                        isOK = true;
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception )
                {
                    // Resets IsBusy, though guadar itself does not set it; the user sees the
                    // translated update error.
                    IsBusy = false;
                    MsgException = Utility.Translator.Translate("Error al actualizar datos");
                }
            });
        }
    }
}
