/*
 * Code-behind for a user control that edits a worker's general data, working alongside a view
 * model taken from the control's XAML resources. The constructor wires lost-focus handlers that
 * copy code, CIF, name and social-security text into the view model, and some of them also raise
 * ehRefrescarTitulo so the host can update its title. A host fills or clears the form with
 * loadTrabajadorBCtl or reset, checks it with dataOk, and saves a new postal code through
 * isCodigoPostalNuevo and saveCodigoPostalNuevo. The postal-code control's save notification is
 * passed on through OnNotifyCPostalSaved. Training and family-situation choices come back from
 * child windows as the sender of their close event.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Gastos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.Comunes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
	public partial class UcTrabajadorDatosGenerales
	{
		#region "Variables y constructores"

		/// <summary>
		/// Shared with the XAML bindings because it is the "ViewModel" resource instance, not a new
		/// object; init must run with this control's Dispatcher before any other use.
		/// </summary>
		private TrabajadorGeneralesViewModel vm;

		/// <summary>
		/// Raised after the embedded postal-code control reports a saved postal code, carrying that
		/// control's CodigoPostalInfo.
		/// </summary>
		public event OnNotifyCPostalSavedHandler OnNotifyCPostalSaved;
		public delegate void OnNotifyCPostalSavedHandler(CodigoPostalInfo codigoPostalInfo);

		/// <summary>
		/// Raised when code, name or either surname loses focus, so the host can rebuild a title
		/// from the edited fields.
		/// </summary>
		public event EventHandler ehRefrescarTitulo;

		public UcTrabajadorDatosGenerales()
		{
			this.InitializeComponent();

			vm = (TrabajadorGeneralesViewModel)this.Resources["ViewModel"];
			vm.init(this.Dispatcher);

			this.txtCodigoText.LostFocus += new RoutedEventHandler(txtCodigoText_LostFocus);
			this.textBoxCif.LostFocus += new RoutedEventHandler(textBoxCif_LostFocus);
			this.textBoxNombre.LostFocus += new RoutedEventHandler(textBoxNombre_LostFocus);
			this.textBoxApellido1.LostFocus += new RoutedEventHandler(textBoxApellido1_LostFocus);
			this.textBoxApellido2.LostFocus += new RoutedEventHandler(textBoxApellido2_LostFocus);
			this.textBoxSSocial.LostFocus += new RoutedEventHandler(textBoxSSocial_LostFocus);

			//Callbacks codigo postal
			this.ucCodigosPostales.OnNotifyDataSaved += new UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved);

			this.vm.ehNuevoTerminado += new EventHandler(vm_ehNuevoTerminado);

			this.txtCodigoText.Focus();

			// The work-parts link only gets its underline and line when the access value is set; a
			// set value of false still shows the link, but PartesDeTrabajo_Click then does
			// nothing.
			if (vm.AccesoAPartesTrabajo.Value.HasValue)
			{
				textBlockPartesTrabajo.TextDecorations = TextDecorations.Underline;
				linePartesTrabajo.Visibility = Visibility.Visible;
			}
		}

		#endregion

		#region " Callbacks "

		void vm_ehNuevoTerminado(object sender, EventArgs e)
		{
			this.txtCodigoText.Focus();
		}
		private void textBoxApellido2_LostFocus(object sender, RoutedEventArgs e)
		{
			this.ehRefrescarTitulo.Invoke(sender, e);
		}

		private void txtCodigoText_LostFocus(object sender, RoutedEventArgs e)
		{
			// The code and name are pushed to the view model before the title event fires, so a
			// handler reading the view model sees the new text.
			vm.CodTrabajadorText = txtCodigoText.Text;
			this.ehRefrescarTitulo.Invoke(sender, e);
		}

		private void textBoxApellido1_LostFocus(object sender, RoutedEventArgs e)
		{
			this.ehRefrescarTitulo.Invoke(sender, e);
		}

		private void textBoxSSocial_LostFocus(object sender, RoutedEventArgs e)
		{
			vm.NroSeguridadSocial = textBoxSSocial.Text;
		}

		private void textBoxNombre_LostFocus(object sender, RoutedEventArgs e)
		{
			vm.Nombre = textBoxNombre.Text;
			this.ehRefrescarTitulo.Invoke(sender, e);
		}

		private void textBoxCif_LostFocus(object sender, RoutedEventArgs e)
		{
			vm.Dni = textBoxCif.Text;
		}
		#endregion

		#region "Control"

		public void regionalizar()
		{
			try
			{
				Estilizar.recorrerControles(this.Content);
			}
			catch (Exception ex)
			{
				new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
			}
		}

		public bool dataOk()
		{
			// Uses & instead of && so all three checks run even when an earlier one fails.
			bool result1 = vm.dataOk();
			bool result2 = this.ucCodigosPostales.isSelectedPais();
			bool result3 = this.ucCodeDescriptionCategoria.existsSelectedCode();


			return (result1 & result2 & result3);
		}

		public void reset(TrabajadorBCtl objTrabajadorBCtl)
		{
			// The silhouette image is shown until a loaded worker supplies its own picture.
			BitmapImage _image = new BitmapImage(new System.Uri("/SolnoRen;component/Imagenes/General/silueta.png", System.UriKind.Relative));
			ImagenPorDefecto.Source = _image;

			vm.reset(objTrabajadorBCtl);
			ucCodigosPostales.clear();
			this.ucCodeDescriptionCategoria.clear();
			this.txtCodigoText.Focus();
		}

		private void buttonSearchFormacion_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ChildWinFormacion child = new ChildWinFormacion();
				child.CerrarVentana += new EventHandler(formacion_CerrarVentana);
				child.regionalizar();
				child.Show();

			}
			catch (Exception ex)
			{
				new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
			}
		}

		private void formacion_CerrarVentana(object sender, EventArgs e)
		{
			// A null sender from the child window leaves the view model unchanged; otherwise the
			// sender is the selected container.
			if (sender != null)
			{
				vm.loadFormacion((BusinessContainer<Formacion>)sender);
			}
		}

		private void buttonSearchSituacion_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				ChildWinSituacionFamiliar child = new ChildWinSituacionFamiliar();
				child.CerrarVentana += new EventHandler(situacion_CerrarVentana);
				child.regionalizar();
				child.Show();
			}
			catch (Exception ex)
			{
				new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok).Show();
			}
		}

		private void situacion_CerrarVentana(object sender, EventArgs e)
		{
			if (sender != null)
			{
				vm.loadSituacionfamiliar((BusinessContainer<SituacionFamiliar>)sender);
			}
		}

		public bool isCodigoPostalNuevo() {
            return this.ucCodigosPostales.isNewCPostal();
        }

		public void saveCodigoPostalNuevo()
		{
			this.ucCodigosPostales.saveData();
		}

		/// <summary>
		///  Callback 
		/// </summary>
		private void ucCodigosPostales_OnNotifyDataSaved(CodigoPostalInfo codigoPostalInfo)
		{
			// Relays the save only when someone has subscribed to this control's event.
			if (OnNotifyCPostalSaved != null)
			{
				OnNotifyCPostalSaved(codigoPostalInfo);
			}
		}

		public void setDefaultCodPostal()
		{
			vm.setDefaultCodPostal();

			this.txtCodigoText.Focus();
		}

		public CodigoPostalInfo getCodigoPostalInfo()
		{
			return this.ucCodigosPostales.SelectedCPostalInfo;
		}

		public void loadTrabajadorBCtl(TrabajadorBCtl trabajadorBCtl)
		{
			vm.loadTrabajadorBCtl(trabajadorBCtl);
			this.txtCodigoText.Focus();

			// The stored image bytes are decoded into a bitmap; a null array or bytes that fail to
			// decode both fall back to the silhouette.
			if (trabajadorBCtl.ImagenPorDefecto != null)
			{
				try
				{
					BitmapImage bitmapImage = new BitmapImage();

					MemoryStream ms = new MemoryStream(trabajadorBCtl.ImagenPorDefecto);
					bitmapImage.SetSource(ms);

					ImagenPorDefecto.Source = bitmapImage;
				}
				catch
				{
					BitmapImage _image = new BitmapImage(new System.Uri("/SolnoRen;component/Imagenes/General/silueta.png", System.UriKind.Relative));
					ImagenPorDefecto.Source = _image;
				}
			}
			else
			{
				BitmapImage _image = new BitmapImage(new System.Uri("/SolnoRen;component/Imagenes/General/silueta.png", System.UriKind.Relative));
				ImagenPorDefecto.Source = _image;
			}
		}

		private void textBoxEmail_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Tab)
			{
				// Marking Tab as handled stops the normal move to the next control, so focus wraps
				// from the email box back to the code box.
				e.Handled = true;
				this.txtCodigoText.Focus();
			}
		}

		internal void NotificaExisteTrabajador(string codigo)
		{
			this.vm.NotificaExisteTrabajador(codigo);
		}

		internal void NotificaExisteIdentificadorFiscal()
		{
			this.vm.NotificaExisteIdentificadorFiscal();
		}

		internal void NotificaExisteNumeroSeguroSocial()
		{
			this.vm.NotificaExisteNroSS();
		}
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtCodigoText.Focus();
        }

        private void PartesDeTrabajo_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Trabajador != null)
                {
                    // Needs both a loaded worker and an access value of exactly true; the access
                    // key is both the new screen's id and the key it is added under.
                    if (vm.AccesoAPartesTrabajo.Value == true)
                    {
                        UcInfPartesDeTrabajo control = new UcInfPartesDeTrabajo() { ScreenId = vm.AccesoAPartesTrabajo.Key };
                        control.showPartesDeTrabajo(vm.Trabajador.Orden, vm.Trabajador.NombreCompuesto);
                        ContenedorPantallasManager.addPantalla((IUserControlManager)control, vm.AccesoAPartesTrabajo.Key, Translator.Translate("Partes de Trabajo"));
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Unlike the other error boxes, this one passes an explicit focus button and a
                // false flag to the message box.
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok, ChWinZalvovexMessageBox.FocusButton.Ok, false).Show();
            }
        }
    }
}
