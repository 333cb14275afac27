/*
 * Asks the server, through the "GetAjusteMasivo" call, to apply the Porcentaje value to the
 * records held in objAcopNeceContainer, and reports the outcome on the UI thread. ajustar sets
 * IsBusy and starts the asynchronous call, while GetAjusteMasivoCallback clears IsBusy and raises
 * EndAjustar on success or sets MsgException on failure. The owner assigns objAcopNeceContainer
 * before calling ajustar, since it is sent as it stands.
 */
using System;
using Zalvovex.BrickControl.ViewModel;
using System.Windows.Threading;
using global::Utility;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
    public class AjustePreciosCostoViewModel : ViewModelBase
    {
        /// <summary>
        /// Acopios de necesidades contenedor
        /// </summary>
        public BusinessContainer<AcopiodeNecesidades> objAcopNeceContainer;

        private double _porcentaje;

        public event EventHandler EndAjustar;

        /// <summary>
        /// Inicaliza el viewmodel
        /// </summary>
        /// <param name="uiThread">ui</param>
        public override void init(Dispatcher uiThread)
        {
            base.init(uiThread);
        }

        /// <summary>
        /// Porcentaje a ajustar
        /// </summary>
        public double Porcentaje
        {
            get
            {
                return _porcentaje;
            }
            set
            {
                _porcentaje = value;
                OnPropertyChanged("Porcentaje");
            }
        }

        /// <summary>
        /// Ajusta el precio
        /// </summary>
        public void ajustar()
        {
            IsBusy = true;

            try
            {
                // The percentage goes out as decimal, so 12.5 is sent as 12.5m. Convert.ToDecimal
                // throws for NaN or values beyond decimal range, and that lands in the catch
                // below. The call returns at once, and its reply arrives in
                // GetAjusteMasivoCallback.
                BrickControlService.Begin("GetAjusteMasivo", this.GetAjusteMasivoCallback, null,
                    new object[]{
                        Convert.ToDecimal(this.Porcentaje),                        
                        this.objAcopNeceContainer,
                    });
            }
            catch (Exception)
            {
                // Only failures raised while starting the call reach this catch. Server errors
                // come back in the callback instead.
                IsBusy = false;
                MsgException = Utility.Translator.Translate("Error al Ajustar");
            }
        }

        /// <summary>
        /// Callback ajustar
        /// </summary>
        /// <param name="sender">objeto asignas eventos</param>
        /// <param name="clientEventArgs">eventargs</param>
        private void GetAjusteMasivoCallback(object sender, ServiceClient<IBrickControlServices>.ClientEventArgs clientEventArgs)
        {
            // The reply is handled through UiThread, so IsBusy, MsgException and EndAjustar all
            // change on the dispatcher thread.
            UiThread.BeginInvoke(() =>
            {
                try
                {
                    // Any ReturnValue that is not an Exception counts as success.
                    if (!(clientEventArgs.ReturnValue is Exception))
                    {
                        // EndAjustar fires only while IsBusy is still true and a handler is
                        // attached. With no handler, IsBusy stays true.
                        if (IsBusy)
                        {
                            if (this.EndAjustar != null)
                            {
                                IsBusy = false;
                                // The sender passed is the boxed value true, not this view model.
                                this.EndAjustar(true, new EventArgs());
                            }
                        }
                    }
                    else
                    {
                        // The cast to FaultException throws InvalidCastException for any other
                        // exception type, and the catch below treats both cases alike.
                        throw (FaultException)clientEventArgs.ReturnValue;
                    }
                }
                catch (Exception)
                {
                    this.IsBusy = false;
                    this.MsgException = Utility.Translator.Translate("Error al Ajustar");
                }

            });

        }

    }
}
