/*
 * Dialog for picking a location. On accept, a location already selected in the embedded
 * ucCodigosPostales control is returned at once, while a newly typed one is saved first and
 * returned when that control reports it saved. Both paths end in notifySelected, which closes the
 * dialog with a true result and raises OnSelected. The view model only drives the busy flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.Util;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
	public partial class ChildWinCodigoPostal: ChildWindow
	{
		public delegate void OnSelectedHandler(CodigoPostalInfo codigoPostalInfo);
		public event OnSelectedHandler OnSelected;

		private CodigoPostalViewModel vm;

        public ChildWinCodigoPostal()
		{
			this.InitializeComponent();
			// The instance is the one declared as the "ViewModel" resource in the markup, so that
			// resource must exist with this type, and it is given the dispatcher before anything
			// uses it.
			this.vm = (CodigoPostalViewModel)this.Resources["ViewModel"];
			this.vm.init(this.Dispatcher);
			this.Title = Utility.Translator.Translate("Seleccione una Ubicación");
			this.ucCodigosPostales.OnNotifyDataSaved += new UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved);
			Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles((UIElement)this.Content);
		}

		private void buttonAceptar_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!ucCodigosPostales.isNewCPostal())
				{
					CodigoPostalInfo codigoPostalInfoSelected = this.ucCodigosPostales.SelectedCPostalInfo;
					notifySelected(codigoPostalInfoSelected);
				}
				else
				{
					// Saving is asynchronous, so the busy flag stays on until
					// ucCodigosPostales_OnNotifyDataSaved clears it. The catch below only sees
					// exceptions thrown while the save is being started.
					vm.IsBusy = true;
					ucCodigosPostales.saveData();
				}
			}
			catch (Exception)
			{
				vm.IsBusy = false;
				new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
					Utility.Translator.Translate("Error al guardar la nueva ubicación!"), 
					InformMessageType.Error, InformMessageButton.MB_OK).Show();
			}
		}

		private void buttonCancelar_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}

		void ucCodigosPostales_OnNotifyDataSaved(CodigoPostalInfo codigoPostalInfo)
		{
			vm.IsBusy = false;
			notifySelected(codigoPostalInfo);
		}

		private void notifySelected(CodigoPostalInfo codigoPostalInfo)
		{
			// The dialog closes even when the id is zero or less, but in that case no subscriber
			// is told of the selection.
			this.DialogResult = true;
			if (codigoPostalInfo.CodigoPostalId > 0 && this.OnSelected != null)
			{
				this.OnSelected.Invoke(codigoPostalInfo);
			}
		}
	}
}
