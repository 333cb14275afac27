/*
 * Loads the current user's web registration from the service asynchronously and reports its Estado
 * to listeners. cargarTipoSuscripcionActual starts the request, and its callback raises
 * OnCargarTipoSuscripcion on the UI thread; any failures go to InformException.
 */
using System;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.WebVentas;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.ModuloMiBrickControl
{
	public class ModificarMiSuscripcionViewModel : ViewModelBase
	{
		public event EventHandler OnCargarTipoSuscripcion;

		public ModificarMiSuscripcionViewModel()
		{
		}

		public void cargarTipoSuscripcionActual(){
			try {
				// The request is keyed by UserInfo.RegID and returns immediately, so the result
				// arrives only through readWebRegistroCallback.
				BrickControlService.Begin("ReadWebRegistro", new EventHandler<ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs>(readWebRegistroCallback), null, UserInfo.RegID);
			} catch (Exception ex) {
				InformException = ex;
			}
		}

		private void readWebRegistroCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs){
			// The work is posted to UiThread so event handlers can touch the UI.
			UiThread.BeginInvoke(delegate() {
				try {
					if (!(clientEventArgs.ReturnValue is Exception)){
						var re = clientEventArgs.LoadResult<WebRegistro> ();
						if (OnCargarTipoSuscripcion != null) {
							// Handlers receive Estado as the sender argument, with null event
							// args.
							OnCargarTipoSuscripcion.Invoke(re.Estado, null);
						}
					}else{
						// Rethrowing lets the catch below route service errors to InformException.
						throw clientEventArgs.ReturnValue as Exception;
					}
				} catch (Exception ex) {
					this.InformException = ex;
				}
			});
		}
	}
}
