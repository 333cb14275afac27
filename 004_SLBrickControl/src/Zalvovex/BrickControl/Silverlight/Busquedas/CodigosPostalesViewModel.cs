/*
 * Holds a location record and saves it through the SaveDataCodigoPostal service call. Callers fill
 * CodigoPostalInfoCP and then call saveData. The reply is handled through UiThread.BeginInvoke and
 * goes to OnNotifyDataSaved on success, or to OnGetServerError as a FaultException. The four
 * selected-code properties are bindable, and reset() clears them.
 */
using System;
using System.ServiceModel;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.ViewModel;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	public class CodigosPostalesViewModel : ViewModelBase
	{
		public delegate void OnNotifyDataSavedHandler(CodigoPostalInfo codigoPostalInfo);
		public event OnNotifyDataSavedHandler OnNotifyDataSaved;

		public delegate void OnGetServerErrorHandler(FaultException faultException);
		public event OnGetServerErrorHandler OnGetServerError;

		private CodigoPostalInfo codigoPostalInfoCP;

		private String selectedCodeCP;
		private String selectedCodePob;
		private String selectedCodeProv;
		private String selectedCodePais;

		public CodigosPostalesViewModel()
		{
			// Starts with an empty record, so CodigoPostalInfoCP can be filled in before anything
			// is assigned to it.
			this.codigoPostalInfoCP = new CodigoPostalInfo();
		}

		public String SelectedCodeCP
		{
			get
			{
				return this.selectedCodeCP;
			}
			set
			{
				this.selectedCodeCP = value;
				this.OnPropertyChanged("SelectedCodeCP");
			}
		}

		public String SelectedCodePob
		{
			get
			{
				return this.selectedCodePob;
			}
			set
			{
				this.selectedCodePob = value;
				this.OnPropertyChanged("SelectedCodePob");
			}
		}

		public String SelectedCodeProv
		{
			get
			{
				return this.selectedCodeProv;
			}
			set
			{
				this.selectedCodeProv = value;
				this.OnPropertyChanged("SelectedCodeProv");
			}
		}

		public String SelectedCodePais
		{
			get
			{
				return this.selectedCodePais;
			}
			set
			{
				this.selectedCodePais = value;
				this.OnPropertyChanged("SelectedCodePais");
			}
		}

		public CodigoPostalInfo CodigoPostalInfoCP
		{
			get
			{
				return this.codigoPostalInfoCP;
			}
			// Replacing the record raises no change notification, unlike the code properties.
			set
			{
				this.codigoPostalInfoCP = value;
			}
		}

		public void saveData()
		{
			BrickControlService.Begin("SaveDataCodigoPostal", saveDataCallback, null, this.codigoPostalInfoCP);
		}

		private void saveDataCallback(object sender, ServiceClient<WCFBrickControlServices.IBrickControlServices>.ClientEventArgs clientEventArgs)
		{
			UiThread.BeginInvoke(delegate()
			{
				// Any reply that is not an exception, null included, is read as the saved
				// CodigoPostalInfo.
				if (clientEventArgs.ReturnValue == null || !(clientEventArgs.ReturnValue is Exception))
				{
					var result = clientEventArgs.LoadResult<CodigoPostalInfo>();

					if (this.OnNotifyDataSaved != null)
					{
						this.OnNotifyDataSaved(result);
					}
				}
				else
				{
					if (this.OnGetServerError != null)
					{
						// An exception that is not a FaultException is wrapped in a new one
						// carrying only its message, so subscribers always receive a fault. With
						// no subscriber, the error is dropped.
						this.OnGetServerError(clientEventArgs.ReturnValue as FaultException ?? new FaultException(((Exception)clientEventArgs.ReturnValue).Message));
					}
				}
			});
		}

		/// <summary>
		/// Sets the codes to empty strings rather than null, raising one notification each;
		/// CodigoPostalInfoCP is left untouched.
		/// </summary>
		public void reset()
		{
			this.SelectedCodeCP = string.Empty;
			this.SelectedCodePob = string.Empty;
			this.SelectedCodeProv = string.Empty;
			this.SelectedCodePais = string.Empty;
		}
	}
}
