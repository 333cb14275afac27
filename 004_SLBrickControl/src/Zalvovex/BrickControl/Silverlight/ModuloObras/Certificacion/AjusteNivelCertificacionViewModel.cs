/*
 * Drives a dialog that applies a percentage adjustment to certification measurements through a
 * remote service. The caller sets Resultado, Ajuste, Porcentaje and, for the level modes,
 * NodoPadre before calling ajustar. ajustar marks the view model busy and starts one of three
 * named service operations, each with its own callback. Every callback moves to UiThread, clears
 * IsBusy, and then either raises EndAjustar on success or sets MsgException when the service
 * returned an exception.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Certificacion
{
    using System;
    using System.ServiceModel;
    using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
    using Zalvovex.BrickControl.ViewModel;
    using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
    using ClientEventArgs = Zalvovex.WCFClientCommons.ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs;

    /// <summary>
    /// clase viewmodel de la ventana de ajuste de mediciones de certificacion
    /// </summary>
    public class AjusteNivelCertificacionViewModel : ViewModelBase
    {
        /// <summary>
        /// porcentaje a aplicar en el calculo
        /// </summary>
        private decimal porcentaje;

        /// <summary>
        /// Constructor
        /// </summary>
        public AjusteNivelCertificacionViewModel()
        {
            // Starts at zero, so the dialog sends a zero percentage unless the binding changes it.
            this.porcentaje = 0;
        }

        /// <summary>
        /// evento para cerrar ventana
        /// </summary>
        public event EventHandler EndAjustar;

        #region Propiedades

        /// <summary>
        /// Obtiene o establece el porcentaje
        /// </summary>
        public decimal Porcentaje
        {
            get
            {
                return this.porcentaje;
            }

            set
            {
                this.porcentaje = value;
                // Notifies bound controls of the change; the value is later sent to the service as
                // it stands.
                this.OnPropertyChanged("Porcentaje");
            }
        }

        /// <summary>
        /// Obtiene o establece el nodo padre del nivel a ajustar
        /// </summary>
        public NodoMedicionCertificacion NodoPadre
        {
            get;
            set;
        }


        /// <summary>
        /// Obtiene o establece el listado de mediciones a ajustar
        /// </summary>
        public ResultadoAbrirCertificacion Resultado
        {
            // Supplies Obra, Presupuesto and MedicionCertificacion in every mode, so it must be
            // set before ajustar runs.
            get;
            set;
        }

        /// <summary>
        /// Obtiene o establece el tipo de Ajuste Realizar
        /// </summary>
        public TipoAjuste Ajuste
        {
            // Chooses which service operation ajustar starts and whether the node code is sent.
            get;
            set;
        }

        #endregion

        #region comandos

        /// <summary>
        /// Proceso que realiza el ajuste de las mediciones del nivel seleccionado
        /// </summary>
        public void ajustar()
        {
            // Set before the call so the UI shows work in progress; it is cleared in the catch
            // below or in the matching callback.
            this.IsBusy = true;

            try
            {
                // All three cases send the same first four arguments; the level modes add
                // NodoPadre.Codigo as a fifth.
                switch (this.Ajuste)
                {
                    case TipoAjuste.Todo:
                        // MedicionCertificacion is held as text and parsed here: "3" becomes 3,
                        // while "3a" throws FormatException, which the catch below turns into the
                        // error message.
                        BrickControlService.Begin("AjusteMedicionesCertificacionByPorcentaje", this.ajusteMedicionesCertificacionByPorcentajeCallback, null, Resultado.Obra, Resultado.Presupuesto, int.Parse(Resultado.MedicionCertificacion), this.Porcentaje);
                        break;
                    case TipoAjuste.NivelActual:
                        // A null NodoPadre throws NullReferenceException here, which the same
                        // catch handles.
                        BrickControlService.Begin("AjusteMedicionesCertificacionByPorcentajeNivelActual", this.ajusteMedicionesCertificacionByPorcentajeNivelActualCallback, null, Resultado.Obra, Resultado.Presupuesto, int.Parse(Resultado.MedicionCertificacion), this.Porcentaje, this.NodoPadre.Codigo);
                        break;
                    case TipoAjuste.NivelActualInferior:
                        // Differs from the previous case only in the operation name and the
                        // callback.
                        BrickControlService.Begin("AjusteMedicionesCertificacionByPorcentajeNivelActualeInferiores", this.ajusteMedicionesCertificacionByPorcentajeNivelActualeInferioresCallback, null, Resultado.Obra, Resultado.Presupuesto, int.Parse(Resultado.MedicionCertificacion), this.Porcentaje, this.NodoPadre.Codigo);
                        break;
                }
            }
            catch (Exception)
            {
                // Handles failures raised while building or starting the call; errors reported by
                // the service arrive in the callback instead.
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al Ajustar la Certificación");
            }
        }

        /// <summary>
        /// retorno Proceso que realiza el ajuste
        /// </summary>
        /// <param name="sender">leftObjetc</param>
        /// <param name="clientEventArgs">parte del mensaje</param>
        private void ajusteMedicionesCertificacionByPorcentajeCallback(object sender, ClientEventArgs clientEventArgs)
        {
            // Marshals to UiThread so IsBusy, MsgException and the EndAjustar handlers are touched
            // on the UI thread.
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // A failure comes back as an Exception in ReturnValue; any other value counts
                    // as success.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        if (this.EndAjustar != null)
                        {
                            // Passes the boxed value true as sender, not this view model, so
                            // handlers must not cast sender to the view model.
                            this.EndAjustar(true, new EventArgs());
                        }
                    }
                    else
                    {
                        // Rethrown only to reach the catch; an exception that is not a
                        // FaultException makes the cast throw InvalidCastException, which lands in
                        // the same catch with the same outcome.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    // Clears the busy flag on failure as well and shows a translated message that
                    // leaves out the service's details.
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Certificación");
                }
            });
        }

        /// <summary>
        /// retorno Proceso que realiza el ajuste
        /// </summary>
        /// <param name="sender">leftObjetc</param>
        /// <param name="clientEventArgs">parte del mensaje</param>
        private void ajusteMedicionesCertificacionByPorcentajeNivelActualCallback(object sender, ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        if (this.EndAjustar != null)
                        {
                            this.EndAjustar(true, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Certificación");
                }
            });
        }

        /// <summary>
        /// retorno Proceso que realiza el ajuste
        /// </summary>
        /// <param name="sender">leftObjetc</param>
        /// <param name="clientEventArgs">parte del mensaje</param>
        private void ajusteMedicionesCertificacionByPorcentajeNivelActualeInferioresCallback(object sender, ClientEventArgs clientEventArgs)
        {
            // Same flow as the other two callbacks, used for the current level together with the
            // levels below it.
            this.UiThread.BeginInvoke(() =>
            {
                try
                {
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        if (this.EndAjustar != null)
                        {
                            this.EndAjustar(true, new EventArgs());
                        }
                    }
                    else
                    {
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Certificación");
                }
            });
        }

        #endregion
    }
}
