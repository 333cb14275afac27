/*
 * Runs an asynchronous budget adjustment. The caller sets NodoPadre and Porcentaje and then calls
 * ajustar, which marks the view model busy and sends both values to the "AjusteTotalPresupuesto"
 * service operation. The reply comes back in ajustarCallback, which switches to the UI thread
 * before it touches any state. On success it clears IsBusy and raises EndAjustar. On failure it
 * clears IsBusy and sets a translated error message instead.
 */
using System;
using Zalvovex.BrickControl.ViewModel;
using WCFBrickControlServices;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public class AjusteNivelPresupuestoViewModel : ViewModelBase
    {
        #region Delegados y Eventos

        public event EventHandler EndAjustar;

        #endregion Delegados y Eventos

        #region Atributos
        /// <summary>
        /// Starts at 0 in the constructor, and every change goes through the property so that
        /// bindings are notified.
        /// </summary>
        private decimal porcentaje;

        #endregion Atributos

        #region Constructores

        public AjusteNivelPresupuestoViewModel()
        {
            porcentaje = 0;
        }

        #endregion Fin Constructores

        #region Propiedades

        public decimal Porcentaje
        {
            get
            {
                return porcentaje;
            }
            set
            {
                porcentaje = value;
                OnPropertyChanged("Porcentaje");
            }
        }

        public bool ProcesarSubNiveles { get; set; }

        public NodoPresupuesto NodoPadre { get; set; }

        #endregion Fin Propiedades


        #region Métodos

        public void ajustar()
        {
            this.IsBusy = true;
            try
            {
                // The node and the percentage are passed in this order after the callback and the
                // null argument; ajustarCallback receives the outcome.
                BrickControlService.Begin("AjusteTotalPresupuesto", ajustarCallback, null, this.NodoPadre, this.Porcentaje);
            }
            catch (Exception ex1)
            {
                // The busy flag is reset here as well, so a synchronous failure of Begin does not
                // leave the view stuck in its busy state.
                this.IsBusy = false;
                this.MsgException = Utility.Translator.Translate("Error al Ajustar el Presupuesto");
            }
        }

        private void ajustarCallback(object sender, WCFClientCommons.ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The callback may arrive off the UI thread, so IsBusy, MsgException and the
            // EndAjustar handlers are all run through the UI dispatcher.
            base.UiThread.BeginInvoke(() =>
            {
                try
                {
                    // An exception in ReturnValue means the call failed. It is cast to
                    // FaultException and rethrown into the catch below; any other exception type
                    // makes the cast throw instead, and the same catch handles that too.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        this.IsBusy = false;
                        // Subscribers receive a boxed true as the sender, not this view model.
                        if (EndAjustar != null)
                            EndAjustar(true, new EventArgs());
                    }
                    else
                        throw (System.ServiceModel.FaultException)clientEventArgs.ReturnValue;
                }
                catch (Exception ex1)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar el Presupuesto");
                }
            });
        }

        #endregion Métodos
    }
}
