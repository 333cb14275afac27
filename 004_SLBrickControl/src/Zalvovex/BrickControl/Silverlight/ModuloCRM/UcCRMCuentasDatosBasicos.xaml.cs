/*
 * Code-behind for the dialog that edits an account's basic data. The constructor takes the view
 * model from the control's resources and sets the entity and owner object for linking after the
 * save. On first load it styles the controls, forwards save events from both postal-code controls,
 * and focuses the name. Accepting validates the form, starts the save through the view model and
 * closes the parent ChildWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.Globales;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.WCFClientCommons;
using System.ServiceModel;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Controls;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
	public partial class UcCRMCuentasDatosBasicos : UserControl {
		public delegate void OnNotifyCPostalSavedHandler(CodigoPostalInfo codigoPostalInfo);
		/// <summary>
		/// Raised when ucCodigosPostales1 reports saved data; OnNotifyCPostalDosSaved does the same
		/// for ucCodigosPostales2.
		/// </summary>
		public event OnNotifyCPostalSavedHandler OnNotifyCPostalUnoSaved;
		public event OnNotifyCPostalSavedHandler OnNotifyCPostalDosSaved;
		/// <summary>
		/// Passed to the view model on accept and run after a successful save.
		/// </summary>
		public event EventHandler Aceptar;
		private CRMCuentasDatosBasicosViewModel vm;
		private bool loaded;

        public UcCRMCuentasDatosBasicos(string entidad, BusinessObject objeto)
		{
			this.InitializeComponent();

            // The resources must hold a CRMCuentasDatosBasicosViewModel under the key "ViewModel";
            // init receives this control's Dispatcher.
            vm = (CRMCuentasDatosBasicosViewModel)this.Resources["ViewModel"];
			vm.init(Dispatcher);
			loaded = false;
            vm.Entidad = entidad;
            vm.Objeto = objeto;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
			try {
				// Loaded can fire again when the control is re-added to the tree; the flag keeps
				// the handlers from being subscribed twice.
				if (!loaded) {
					loaded = true;
					regionalizar();
					ucCodigosPostales1.OnNotifyDataSaved += new UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataUnoSaved);
					ucCodigosPostales2.OnNotifyDataSaved += new UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataDosSaved);
					txtNombre.Focus();
				}
			} catch (Exception ex) {
				new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Accept).Show();
			}
		}

		private void ucCodigosPostales_OnNotifyDataUnoSaved(CodigoPostalInfo codigoPostalInfo) {
			if (OnNotifyCPostalUnoSaved != null) OnNotifyCPostalUnoSaved(codigoPostalInfo);
		}

		private void ucCodigosPostales_OnNotifyDataDosSaved(CodigoPostalInfo codigoPostalInfo) {
			if (OnNotifyCPostalDosSaved != null) OnNotifyCPostalDosSaved(codigoPostalInfo);
		}

		/// <summary>
		/// Both checks run: the view model's field validation, and a check that the first
		/// postal-code control has a country selected.
		/// </summary>
		public bool ExistenDatosErroneos() {

			Boolean isSelectedPais = ucCodigosPostales1.isSelectedPais();
			return (vm.ExistenDatosErroneos() || !isSelectedPais);
		}

		internal bool isCodigoPostalUnoNuevo() {
			return ucCodigosPostales1.isNewCPostal();
		}

		internal void saveCodigoPostalUnoNuevo() {
			ucCodigosPostales1.saveData();
		}

		internal bool isCodigoPostalDosNuevo() {
			return ucCodigosPostales2.isNewCPostal();
		}

		internal void saveCodigoPostalDosNuevo() {
			ucCodigosPostales2.saveData();
		}

		public void regionalizar() {
			try {
				Estilizar.recorrerControles(Content);
			} catch (Exception ex) {
				new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Accept).Show();
			}
		}

		/// <summary>
		/// DialogResult is set right after the save starts, so the window closes before the service
		/// replies. The parent must be a ChildWindow, and the window closes even when no handler is
		/// subscribed to Aceptar and no save starts.
		/// </summary>
		private void buttonAceptar_Click(object sender, RoutedEventArgs e) {
			if (!ExistenDatosErroneos()) {
                vm.aceptar(Aceptar);
				((ChildWindow)this.Parent).DialogResult = true;
			}
		}
	}
}
