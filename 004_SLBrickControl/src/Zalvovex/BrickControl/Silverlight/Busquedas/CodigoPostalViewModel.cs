/*
 * Minimal view model for the location dialog. It adds nothing to ViewModelBase, so the dialog's
 * init and IsBusy come from the base class.
 */
using System.ServiceModel;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	public class CodigoPostalViewModel : ViewModelBase
	{
		public CodigoPostalViewModel()
		{
		}
	}
}
