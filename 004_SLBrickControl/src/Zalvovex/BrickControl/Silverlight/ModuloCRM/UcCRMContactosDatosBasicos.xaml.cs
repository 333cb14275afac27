using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
	/// <summary>
	/// Alta básica de un contacto desde otra entidad (cuenta u oportunidad), a la que queda asociado.
	/// </summary>
	public partial class UcCRMContactosDatosBasicos : UserControl {
		public event EventHandler Aceptar;
		private CRMContactosDatosBasicosViewModel vm;
		private bool loaded;

		public UcCRMContactosDatosBasicos(string entidad, BusinessObject objeto)
		{
			this.InitializeComponent();

			vm = (CRMContactosDatosBasicosViewModel)this.Resources["ViewModel"];
			vm.init(Dispatcher);
			loaded = false;
			vm.Entidad = entidad;
			vm.Objeto = objeto;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
			try {
				if (!loaded) {
					loaded = true;
					Estilizar.recorrerControles(Content);
					txtNombre.Focus();
				}
			} catch (Exception ex) {
				new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Accept).Show();
			}
		}

		private void buttonAceptar_Click(object sender, RoutedEventArgs e) {
			if (!vm.ExistenDatosErroneos()) {
				vm.aceptar(new EventHandler(vm_Aceptar));
			}
		}

		/// <summary>
		/// El contacto se grabó: se avisa a quien abrió el alta y se cierra la ventana.
		/// </summary>
		private void vm_Aceptar(object sender, EventArgs e) {
			if (Aceptar != null)
				Aceptar(sender, e);
			((ChildWindow)this.Parent).DialogResult = true;
		}
	}
}
