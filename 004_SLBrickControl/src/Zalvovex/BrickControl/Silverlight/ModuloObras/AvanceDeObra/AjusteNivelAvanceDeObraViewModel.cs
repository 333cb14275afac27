/*
 * Applies a percentage adjustment to the production measurements of the work, budget and date
 * carried by a ResultadoAbrirAvanceDeObra. Ajuste picks one of three service calls. The view sets
 * NodoPadre, Resultado and Ajuste and then calls ajustar. Each callback runs on the UI dispatcher
 * and clears IsBusy, then either raises EndAjustar with true as sender or shows a translated
 * error.
 */
using System;
using System.Windows.Threading;
using Zalvovex.Renrerix.Core.PresupuestosObra.Mediciones;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using System.ServiceModel;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.AvanceDeObra
{
    public class AjusteNivelAvanceDeObraViewModel : ViewModelBase 
    {
        /// <summary>
        /// Starts at 0, so an adjustment sent without editing the field sends 0.
        /// </summary>
        private decimal porcentaje;

        public event EventHandler EndAjustar;

        public AjusteNivelAvanceDeObraViewModel()
        {
            porcentaje = 0;
        }

        public decimal Porcentaje
        {
            get { return porcentaje; }
            // Notifies on every set, even when the value does not change.
            set { porcentaje = value; OnPropertyChanged("Porcentaje"); }
        }

        public NodoMedicionProduccion NodoPadre { get; set; }
        public ResultadoAbrirAvanceDeObra Resultado { get; set; }
        public TipoAjuste Ajuste { get; set; }

        /// <summary>
        /// The date is parsed back from the short date string built by aceptar, and both use the
        /// current culture. An empty date, or a null NodoPadre in the level cases, throws here
        /// before any request is sent; the catch below clears IsBusy.
        /// </summary>
        public void ajustar()
        {
            try
            {
                this.IsBusy = true;

                switch (Ajuste)
                {
                    case TipoAjuste.Todo:
                        BrickControlService.Begin("AjusteMedicionesProduccionByPorcentaje", ajusteMedicionesProduccionByPorcentajeCallback, null, this.Resultado.Obra, this.Resultado.Presupuesto, DateTime.Parse(Resultado.MedicionProduccion), this.Porcentaje);
                        break;
                    case TipoAjuste.NivelActual:
                        // Also sends NodoPadre.Codigo. It differs from the next case only in the
                        // operation named.
                        BrickControlService.Begin("AjusteMedicionesProduccionByPorcentajeNivelActual", ajusteMedicionesProduccionByPorcentajeNivelActualCallback, null, this.Resultado.Obra, this.Resultado.Presupuesto, DateTime.Parse(Resultado.MedicionProduccion), this.Porcentaje, this.NodoPadre.Codigo);
                        break;
                    case TipoAjuste.NivelActualInferior:
                        BrickControlService.Begin("AjusteMedicionesProduccionByPorcentajeNivelActualeInferiores", ajusteMedicionesProduccionByPorcentajeNivelActualeInferioresCallback, null, this.Resultado.Obra, this.Resultado.Presupuesto, DateTime.Parse(Resultado.MedicionProduccion), this.Porcentaje, this.NodoPadre.Codigo);
                        break;
                }
                
            }
            catch (Exception ex)
            {
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al Ajustar la Avance");
            }
        }

    #region callbacks

        /// <summary>
        /// The three callbacks are identical apart from the operation they answer. A returned
        /// exception is rethrown so that the catch clears IsBusy and shows the message.
        /// </summary>
        private void ajusteMedicionesProduccionByPorcentajeCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    this.IsBusy = false;
                    // The boxed true in the sender position is what the view gets; the view does
                    // not inspect it.
                    if (this.EndAjustar != null)
                        this.EndAjustar(true, new EventArgs());

                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Avance de Proyecto");
                }
            });
        }

        private void ajusteMedicionesProduccionByPorcentajeNivelActualCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    this.IsBusy = false;
                    if (this.EndAjustar != null)
                        this.EndAjustar(true, new EventArgs());
                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Avance de Proyecto");
                }
            });
        }

        private void ajusteMedicionesProduccionByPorcentajeNivelActualeInferioresCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            this.UiThread.BeginInvoke(delegate
            {
                try
                {
                    if (clientEventArgs.ReturnValue is Exception)
                        throw (FaultException)clientEventArgs.ReturnValue;

                    this.IsBusy = false;
                    if (this.EndAjustar != null)
                        this.EndAjustar(true, new EventArgs());

                }
                catch (Exception ex)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Avance de Proyecto");
                }
            });
        }
    #endregion
    }
}
