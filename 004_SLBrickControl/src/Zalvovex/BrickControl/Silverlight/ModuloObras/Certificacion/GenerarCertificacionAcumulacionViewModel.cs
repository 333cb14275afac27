/*
 * Holds the inputs for generating a project certification by accumulation and sends them to the
 * service in a single call. crearCertificacionDeProyecto passes the project code, both budget
 * codes, the certification number truncated to int, both dates and two false flags to
 * GenerarCertificacionDeProyectoPorAcumulacion. Its callback receives a list of "code|type"
 * strings. An empty list sets IsOk; otherwise the list is turned into a readable ListaErrores.
 * Either way EndGenerarCertificacionDeProyecto is then raised. aceptar later hands IsOk to a
 * handler supplied by the caller, and setting EstadoBoton also sets the translated
 * TextoEstadoBoton caption.
 */
using System;
using System.Collections.Generic;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    /// <summary>
    /// Modelo de vista que contendrá los datos de la pantalla "Generar Certificación de Proyecto".
    /// </summary>
    public class GenerarCertificacionAcumulacionViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised with the boxed value true as sender after any successful service reply, even one
        /// that lists errors. It is not raised when the call fails.
        /// </summary>
        public event EventHandler EndGenerarCertificacionDeProyecto;

        #region Variables
        /// <summary>
        /// False from the constructor; it becomes true only when the service returns an empty error
        /// list.
        /// </summary>
        private bool isOk;
        private string codProyecto;
        private string codProyectoM;
        private string descProyecto;
        /// <summary>
        /// Stored as double but truncated when sent; for example, 3.7 is sent as certification 3.
        /// </summary>
        private double numeroCertificacion;        
        private DateTime fechaAvanceProyecto;
        private DateTime fechaCertificacionProyecto;
        private string presupuestoCosto;
        private string presupuestoCertificacion;
        private string estadoBoton;
        private string textoEstadoBoton;
        /// <summary>
        /// Rebuilt from its header line on each run that returns errors. A run that returns no
        /// errors leaves its previous text unchanged.
        /// </summary>
        private string listaErrores;
        #endregion

        #region Propiedades
        public bool IsOk
        {
            get
            {
                return isOk;
            }
            set
            {
                isOk = value;
                OnPropertyChanged("IsOk");
            }
        }

        public string CodProyecto
        {
            get
            {
                return codProyecto;
            }
            set
            {
                codProyecto = value;
                OnPropertyChanged("CodProyecto");
            }
        }

        public string CodProyectoM
        {
            get
            {
                return codProyectoM;
            }
            set
            {
                codProyectoM = value;
                OnPropertyChanged("CodProyectoM");
            }
        }
      
        public string DescProyecto
        {
            get
            {
                return descProyecto;
            }
            set
            {
                descProyecto = value;
                OnPropertyChanged("DescProyecto");
            }
        }

        public double NumeroCertificacion
        {
            get
            {
                return numeroCertificacion;
            }
            set
            {
                numeroCertificacion = value;
                OnPropertyChanged("NumeroCertificacion");
            }
        }

        public DateTime FechaAvanceProyecto
        {
            get
            {
                return fechaAvanceProyecto;
            }
            set
            {
                fechaAvanceProyecto = value;
                OnPropertyChanged("FechaAvanceProyecto");
            }
        }

        public DateTime FechaCertificacionProyecto
        {
            get
            {
                return fechaCertificacionProyecto;
            }
            set
            {
                fechaCertificacionProyecto = value;
                OnPropertyChanged("FechaCertificacionProyecto");
            }
        }

        public string PresupuestoCosto
        {
            get
            {
                return presupuestoCosto;
            }
            set
            {
                presupuestoCosto = value;
                OnPropertyChanged("PresupuestoCosto");
            }
        }

        public string PresupuestoCertificacion
        {
            get
            {
                return presupuestoCertificacion;
            }
            set
            {
                presupuestoCertificacion = value;
                OnPropertyChanged("PresupuestoCertificacion");
            }
        }

        public string EstadoBoton
        {
            get
            {
                return estadoBoton;
            }
            set
            {
                estadoBoton = value;

                // This is an exact, case-sensitive match. Any other value, including null, gets
                // the "Copiar" caption.
                if (estadoBoton == "GENERAR")
                {
                    TextoEstadoBoton = Utility.Translator.Translate("Generar Certificación de Proyecto");
                }
                else
                {
                    TextoEstadoBoton = Utility.Translator.Translate("Copiar");
                }

                // TextoEstadoBoton raises its own notification inside its setter, so the caption
                // changes before EstadoBoton is announced.
                OnPropertyChanged("EstadoBoton");
            }
        }

        public string TextoEstadoBoton
        {
            get
            {
                return textoEstadoBoton;
            }
            set
            {
                textoEstadoBoton = value;
                OnPropertyChanged("TextoEstadoBoton");
            }
        }


        public string ListaErrores
        {
            get
            {
                return listaErrores;
            }

            set
            {
                listaErrores = value;
                OnPropertyChanged("ListaErrores");
            }
        }
        #endregion

        #region Constructor

        public GenerarCertificacionAcumulacionViewModel()
        {
            // Assigning through the property, rather than the field, is what gives
            // TextoEstadoBoton its initial caption.
            EstadoBoton = "GENERAR";
            IsOk = false;
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Carga los datos de la certificación del proyecto
        /// </summary>
        public void load()
        {
            
        }

        /// <summary>
        /// Llama a la función que crear la certificacion del proyecto
        /// </summary>
        public void crearCertificacionDeProyecto()
        {
            // IsBusy is set on the UI thread before the request is started. It is lowered in every
            // branch of the callback.
            UiThread.BeginInvoke(delegate
            {
                IsBusy = true;

                int numCert = (int)NumeroCertificacion;

                // The arguments are positional, so their order must match the service operation;
                // the two trailing flags are always false from this screen.
                BrickControlService.Begin("GenerarCertificacionDeProyectoPorAcumulacion", generarCertificacionDeProyectoPorAcumulacionCallBack, null, CodProyecto, PresupuestoCertificacion, numCert, FechaCertificacionProyecto, PresupuestoCosto, FechaAvanceProyecto, false, false);
            });

        }

        private void generarCertificacionDeProyectoPorAcumulacionCallBack(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // Each entry is expected to have the form "unit code|error type".
                        var codigos = clientEventArgs.LoadResult<List<string>>();

                        if (codigos.Count == 0)
                        {
                            this.IsOk = true;
                        }
                        else
                        {
                            // Header line; for example, 2 entries give "2 errores > Se deben
                            // corregir y ejecutar nuevamente el proceso" in translated form. It is
                            // followed by a newline, a dashed rule and another newline.
                            this.ListaErrores = codigos.Count.ToString() + " " + Utility.Translator.Translate("errores") + " > " + Utility.Translator.Translate("Se deben corregir y ejecutar nuevamente el proceso");
                            this.ListaErrores = this.ListaErrores + Environment.NewLine;
                            this.ListaErrores = this.ListaErrores + "----------------------------------------------------------------------------------";
                            this.ListaErrores = this.ListaErrores + Environment.NewLine;

                            // The three messages are translated once, before the loop, rather than
                            // once per entry.
                            string PersupuestoCertificacionDuplicado = Utility.Translator.Translate("La Unidad de Obra está repetida en el Presupuesto de Certificación");
                            string PresupuestoCostesNoExiste = Utility.Translator.Translate("La Unidad de Obra no existe en el Presupuesto de Control de Costos");
                            string PresupuestoCertificacionNoExiste = Utility.Translator.Translate("La Unidad de Obra no existe en el Presupuesto de Certificación");

                            foreach (string e in codigos)
                            { 
                                // Split on '|': index 0 is the unit code and index 1 is the error
                                // type. An entry without '|' throws when index 1 is read, which
                                // the outer catch turns into MsgException.
                                string codUO = ((e.Split(new char[] { '|' })[0])).ToString();
                                string tipoError = ((e.Split(new char[] { '|' })[1])).ToString();
                                this.ListaErrores = this.ListaErrores + codUO;
                                this.ListaErrores = this.ListaErrores + " - ";

                                // For example, "UO7|TASK_NOT_EXISTS_IN_PROJECT_PROGRESS" becomes
                                // "UO7 - La Unidad de Obra no existe en el Presupuesto de Control
                                // de Costos". A type not listed here leaves just "UO7 - " on that
                                // line.
                                switch (tipoError)
                                {
                                    case "TASK_DUPLICATE_IN_PROJECT_CERTIFICATION":
                                        this.ListaErrores = this.ListaErrores + PersupuestoCertificacionDuplicado;
                                        break;
                                    case "TASK_NOT_EXISTS_IN_PROJECT_PROGRESS":
                                        this.ListaErrores = this.ListaErrores + PresupuestoCostesNoExiste;
                                        break;
                                    case "TASK_NOT_EXISTS_IN_PROJECT_CERTIFICATION":
                                        this.ListaErrores = this.ListaErrores + PresupuestoCertificacionNoExiste;
                                        break;                                                                            
                                }

                                this.ListaErrores = this.ListaErrores + Environment.NewLine;
                            }
                        }


                        IsBusy = false;
                        // Subscribers are notified only after IsBusy is cleared and IsOk or
                        // ListaErrores has been filled in.
                        if (EndGenerarCertificacionDeProyecto != null)
                        {
                            EndGenerarCertificacionDeProyecto(true, new EventArgs());
                        }
                    }
                    else
                    {
                        IsBusy = false;
                        // Thrown inside the try block, so it is caught immediately below.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    IsBusy = false;
                    // Any failure during the request or while building the list shows this
                    // translated message.
                    MsgException = Utility.Translator.Translate("Error al leer la fecha de la certificación");
                }
            });
        }

        /// <summary>
        /// Establece Guarda el Resultado de la operación.
        /// </summary>
        public void aceptar(EventHandler Aceptar)
        {
            // The handler receives the boxed IsOk value as its sender, so the caller learns
            // whether generation succeeded. A null handler is ignored.
            if(Aceptar != null)
            {
                    Aceptar(IsOk,new EventArgs());
            }
        }

        #endregion
    }
}
