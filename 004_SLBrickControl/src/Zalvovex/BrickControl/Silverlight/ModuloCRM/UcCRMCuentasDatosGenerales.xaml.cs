/*
 * Code-behind for a Silverlight user control that edits the general data of a CRM account and
 * keeps most of its state in a view model taken from its own resources. Handlers attached in the
 * constructor, and once only in Loaded, copy name changes into the view model, keep the two class
 * lookup selections in the static UcCodeDescription.Session dictionary, and re-raise saves from
 * two postal-code sub-controls through this control's events. A host fills the form with
 * CargarCuenta or NuevoCuenta, validates it with ExistenDatosErroneos, and uses the postal-code
 * and tag methods around saving. Tag selections are copied from the combo into the view model's
 * dictionary on StoreTagsSelectedValues and put back into the combo on OnNotifyComplete, which
 * then empties the dictionary.
 */
#pragma warning disable 1591

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM {
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Input;
	using System.Windows.Media.Animation;
	using System.Windows.Browser;
	using Zalvovex.BrickControl.Util;
	using Zalvovex.BrickControl.Silverlight.Busquedas;
	using Zalvovex.BrickControl.Presentation.Controls;
	using Zalvovex.BrickControl.Auxiliares;
	using System.Collections.Generic;
	using Zalvovex.Renrerix.Core.CRM;
	using Infragistics.Controls.Menus;
	using System.Xml.Linq;
	using Zalvovex.BrickControl.Silverlight.Globales;
	using System.Windows.Controls.Primitives;
	using Zalvovex.Renrerix.Core.Comunes;
	using Zalvovex.Renrerix.Core.Seguridad;
    using Zalvovex.BrickControl.Silverlight.Globales.Tags;
    using Telerik.Windows.Controls;
    using System.ServiceModel;
    using System.IO;
    using System.Windows.Media.Imaging;
    using System.IO.IsolatedStorage;
    

	public partial class UcCRMCuentasDatosGenerales : UserControl {
		
		/// <summary>
		/// Signature shared by both postal-code events; it carries the CodigoPostalInfo reported by
		/// the sub-control that saved.
		/// </summary>
		public delegate void OnNotifyCPostalSavedHandler(CodigoPostalInfo codigoPostalInfo);
		
		/// <summary>
		/// Raised from ucCodigosPostales_OnNotifyDataSaved1 when the first postal-code control
		/// reports saved data, and only if a handler is attached.
		/// </summary>
		public event OnNotifyCPostalSavedHandler OnNotifyCPostalUnoSaved;
		
		public event OnNotifyCPostalSavedHandler OnNotifyCPostalDosSaved;
		
		/// <summary>
		/// View model declared in the XAML resources under the key "ViewModel"; loading, validation
		/// and tag state all go through it.
		/// </summary>
		private CRMCuentasDatosGeneralesViewModel vm;
		
		/// <summary>
		/// Loaded can fire more than once, so this flag keeps the Loaded handlers from being
		/// attached twice, which would run each of them twice per event.
		/// </summary>
		private bool loaded;
		
		/// <summary>
		/// Raised with the composed title string as the sender argument, not the control, whenever
		/// the name loses focus or the view model asks for a refresh.
		/// </summary>
		public event EventHandler ehRefrescarTitulo;
		
		// ******************************************************************
		public UcCRMCuentasDatosGenerales() {
			this.InitializeComponent();
			
            // The cast throws if the resource is missing or has another type; init receives the
            // dispatcher and runs before any other use of the view model.
            vm = (CRMCuentasDatosGeneralesViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);

            loaded = false;

            this.txtNombre.LostFocus += new RoutedEventHandler(txtNombre_LostFocus);
			
            vm.ehRefrescarTitulo += vm_ehRefrescarTitulo;

            this.numericEditorIngreso.GotFocus += new RoutedEventHandler(numericEditorIngreso_GotFocus);

            vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);
            vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);
		}

		private void vm_ehRefrescarTitulo(object sender, EventArgs e) {
			// Subscribers read the new title from the sender argument.
			ehRefrescarTitulo(ObtenerTitulo(), e);
		}

		void txtNombre_LostFocus(object sender, RoutedEventArgs e) {
			// The text box value is copied into the view model before the title is built, so
			// ObtenerTitulo works from the name just typed.
			vm.Nombre = this.txtNombre.Text;
			ehRefrescarTitulo(ObtenerTitulo(), e);
		}

        void numericEditorIngreso_GotFocus(object sender, RoutedEventArgs e) {
            // Selects the whole number on focus so typing replaces the value; the type check keeps
            // other senders from being cast.
            if (sender is Infragistics.Controls.Editors.XamNumericInput) {
                (sender as Infragistics.Controls.Editors.XamNumericInput).SelectAll();
            }
        }
		// ******************************************************************
        private String ObtenerTitulo() {
            // The view model call runs first and NombreCompuesto is read afterwards, so the
            // returned title reflects what that call produced.
            vm.ObtenerTitulo();
            return vm.NombreCompuesto;
        }

        // ******************************************************************
        private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            try {

                // Returns early on every Loaded after the first.
                if (loaded) return;
                loaded = true;
				
                ucCodeDescriptionClase1.OnSelect += new EventHandler(ucCodeDescriptionClase1_OnSelect);
                ucCodeDescriptionClase2.OnSelect += new EventHandler(ucCodeDescriptionClase2_OnSelect);
                ucCodeDescriptionClase1.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase1_TextChanged);
                ucCodeDescriptionClase2.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClase2_TextChanged);
				
                ucCodigosPostales1.OnNotifyDataSaved += new UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved1);
                ucCodigosPostales2.OnNotifyDataSaved += new UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved2);

            } catch (Exception ex) {
                (new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok)).Show();
            }
        }

        private void AutoCompleteBoxControlClase1_TextChanged(object sender, RoutedEventArgs e) {
            try {
                // The keys are dropped only when an item is selected and the text no longer
                // matches it. For example, with "A" selected and the text edited to "Ab", both
                // class 1 keys are removed; if the text is still "A", they stay.
                if (ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionClase1.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionClase1.AutoCompleteBoxControl.Text) {
                    if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase1")) {
                        UcCodeDescription.Session.Remove("CrmCuentaClase1");
                    }
                    if (UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase1")) {
                        UcCodeDescription.Session.Remove("CrmDescCuentaClase1");
                    }
                }
            } catch {
                // Any exception becomes a translated message on the view model, and its details
                // are not kept.
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }

        private void AutoCompleteBoxControlClase2_TextChanged(object sender, RoutedEventArgs e) {
            try {
                // Same rule as for class 1, applied to the class 2 keys.
                if (ucCodeDescriptionClase2.AutoCompleteBoxControl.SelectedItem != null && ucCodeDescriptionClase2.AutoCompleteBoxControl.SelectedItem.ToString() != ucCodeDescriptionClase2.AutoCompleteBoxControl.Text) {
                    if (UcCodeDescription.Session.ContainsKey("CrmCuentaClase2")) {
                        UcCodeDescription.Session.Remove("CrmCuentaClase2");
                    }
                    if (UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase2")) {
                        UcCodeDescription.Session.Remove("CrmDescCuentaClase2");
                    }
                }
            } catch {
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }

        private void ucCodeDescriptionClase1_OnSelect(Object sender, EventArgs e) {
            try {
                // Locks on the control instance while the two session entries are written.
                lock (this) {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null) {
                        // If SelectedObject is not a CrmCuentasClase1, "as" gives null, reading
                        // Nombre then throws, and the catch passes the exception to
                        // vm.InformException.
                        CrmCuentasClase1 Clase1 = cd.SelectedObject as CrmCuentasClase1;
                        // Add-or-overwrite, so the session always holds the latest selection: its
                        // Nombre as the description and its Codigo as a string.
                        if (!UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase1")) {
                            UcCodeDescription.Session.Add("CrmDescCuentaClase1", Clase1.Nombre);
                        }
                        else {
                            UcCodeDescription.Session["CrmDescCuentaClase1"] = Clase1.Nombre;
                        }
                        if (!UcCodeDescription.Session.ContainsKey("CrmCuentaClase1")) {
                            UcCodeDescription.Session.Add("CrmCuentaClase1", Clase1.Codigo.ToString());
                        }
                        else {
                            UcCodeDescription.Session["CrmCuentaClase1"] = Clase1.Codigo.ToString();
                        }
                    }
                }
            }
            catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        private void ucCodeDescriptionClase2_OnSelect(Object sender, EventArgs e) {
            try {
                lock (this) {
                    CodeDescription cd = sender as CodeDescription;
                    if (cd != null) {
                        CrmCuentasClase2 Clase2 = cd.SelectedObject as CrmCuentasClase2;
                        if (!UcCodeDescription.Session.ContainsKey("CrmDescCuentaClase2")) {
                            UcCodeDescription.Session.Add("CrmDescCuentaClase2", Clase2.Nombre);
                        }
                        else {
                            UcCodeDescription.Session["CrmDescCuentaClase2"] = Clase2.Nombre;
                        }
                        if (!UcCodeDescription.Session.ContainsKey("CrmCuentaClase2")) {
                            UcCodeDescription.Session.Add("CrmCuentaClase2", Clase2.Codigo.ToString());
                        }
                        else {
                            UcCodeDescription.Session["CrmCuentaClase2"] = Clase2.Codigo.ToString();
                        }
                    }
                }
            }
            catch (Exception ex) {
                vm.InformException = ex;
            }
        }
		
		void ucCodigosPostales_OnNotifyDataSaved1(CodigoPostalInfo codigoPostalInfo) {
            // Relays the saved postal code only if a handler is attached.
            if (this.OnNotifyCPostalUnoSaved != null) {
                this.OnNotifyCPostalUnoSaved(codigoPostalInfo);
            }
        }

        void ucCodigosPostales_OnNotifyDataSaved2(CodigoPostalInfo codigoPostalInfo) {
            if (this.OnNotifyCPostalDosSaved != null) {
                this.OnNotifyCPostalDosSaved(codigoPostalInfo);
            }
        }
        // ******************************************************************
        public void CargarCuenta(CrmCuentas objCuenta) {
            // The account is loaded first, then the states, then the title, and focus moves to the
            // user code field last.
            vm.CargarCuenta(objCuenta);

            vm.loadEstados();
            ObtenerTitulo();
            txtCodigoUsuario.Focus();

            // Stored image bytes are decoded into the picture. If there are no bytes, or decoding
            // throws, the silhouette resource is shown.
            if (objCuenta.ImagenPorDefecto != null)
            {
                try
                {
                    BitmapImage imageSource = new BitmapImage();
                    MemoryStream memStream = new MemoryStream(objCuenta.ImagenPorDefecto);
                    imageSource.SetSource(memStream);
                    ImagenPorDefecto.Source = imageSource;


                }
                catch
                {
                    BitmapImage silueta = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.RelativeOrAbsolute));
                    ImagenPorDefecto.Source = silueta;
                }

            }
            else
            {
                BitmapImage silueta = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.RelativeOrAbsolute));
                ImagenPorDefecto.Source = silueta;
            }
        }
		
		// ******************************************************************
        public void NuevoCuenta(CrmCuentas objCRMCuenta) {

            // A new account always starts with the silhouette picture.
            BitmapImage silueta = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.RelativeOrAbsolute));
            ImagenPorDefecto.Source = silueta;


            // Both postal-code controls are cleared before the view model receives the new
            // account, so no address from the previously shown account remains.
            ucCodigosPostales1.clear();
            ucCodigosPostales2.clear();

			// Stamps the new account with the current user's name; the cast throws if CurrentUser
			// is not a Usuario.
			objCRMCuenta.Usuario = ((Usuario)UserInfo.CurrentUser).Nombre;
			vm.NuevaCuenta(objCRMCuenta);
            vm.loadEstados();
			txtCodigoUsuario.Focus();
		}

        // ******************************************************************
        public Boolean ExistenDatosErroneos() {
            // All three checks run even if an earlier one has failed. The result is true when the
            // view model reports errors, when the first postal-code control has no country
            // selected, or when the type lookup has no code. Only the first postal-code control is
            // checked.
            Boolean IsError = false;
            if (vm.ExistenDatosErroneos()) {
                IsError = true;
            }
            if (!ucCodigosPostales1.isSelectedPais()) {
                IsError = true;
            }
            if (!ucCodeDescriptionTipo.existsSelectedCode()) {
                IsError = true;
            }

            return IsError;
        }
		
		/// <summary>
		/// Lets the host check whether the first postal-code control holds a new postal code before
		/// calling saveCodigoPostalUnoNuevo.
		/// </summary>
		internal Boolean isCodigoPostalUnoNuevo(){
			return ucCodigosPostales1.isNewCPostal();
		}
		
		
		internal void saveCodigoPostalUnoNuevo(){
			ucCodigosPostales1.saveData();
		}
		
		/// <summary>
		/// Same pair of checks and saves as above, for the second postal-code control.
		/// </summary>
		internal Boolean isCodigoPostalDosNuevo(){
			return ucCodigosPostales2.isNewCPostal();
		}
		
		internal void saveCodigoPostalDosNuevo(){
			ucCodigosPostales2.saveData();
		}
		
		private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e) {
            try {
                // Opens the tag-type editor with an object built by the view model; when it
                // closes, tagTipoValores_CerrarVentana reloads the tag values.
                ChildWinTagTipoValores ChildWTag  = new ChildWinTagTipoValores(vm.crearTagTipo(1, String.Empty, false));
                ChildWTag.CerrarVentana +=new EventHandler(tagTipoValores_CerrarVentana);
                ChildWTag.regionalizar();
                ChildWTag.Show();
            }
            catch (Exception ex) {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok).Show();
            }
		}


        void vm_OnNotifyComplete(object sender, EventArgs e) {
            try {
                // Items are walked with i from 1 and indexed at i - 1. Each item whose Data key is
                // in the dictionary is marked selected: with keys {5, 9} and items keyed 3, 5, 9,
                // the second and third are selected.
                if (vm.diccTagsValoresSeleccionados.Count > 0) {
                    for (int i = 1; i <= comboEtiquetas.Items.Count; i++) {
                        KeyValuePair<Int64, String> objTagAux = (KeyValuePair<Int64, String>)comboEtiquetas.Items[i - 1].Data;
                        if (vm.diccTagsValoresSeleccionados.ContainsKey(objTagAux.Key)) {
                            comboEtiquetas.Items[i - 1].IsSelected = true;
                        }
                    }
                    // Cleared once restored, so a later completion does not reselect stale tags.
                    vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        void vm_StoreTagsSelectedValues(object sender, EventArgs e) {
            try {
                // Cleared first so the dictionary mirrors exactly the current combo selection; a
                // duplicate key would make Add throw, and that exception goes to InformException.
                vm.diccTagsValoresSeleccionados.Clear();
                if (comboEtiquetas.SelectedItems.Count > 0) {
                    for (int i = 1; i <= comboEtiquetas.SelectedItems.Count; i++) {
                        KeyValuePair<Int64, String> objTagAux = (KeyValuePair<Int64, String>)comboEtiquetas.SelectedItems[i - 1];
                        vm.diccTagsValoresSeleccionados.Add(objTagAux.Key, objTagAux.Value);
                    }
                }
            }
            catch (Exception ex) {
                vm.InformException = ex;
            }
        }

        void tagTipoValores_CerrarVentana(object sender, EventArgs e) {

            // Tag values are reloaded only when the closing window passes a non-null sender.
            if (sender != null) {
                vm.cargarItemsTagsValores();
            }

        }

        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e) {
            try {
                // Opening the dropdown counts as editing the tags; the flag is set before
                // etiquetasCambiadas runs.
                vm.TagsEditados = true;
                
                vm.etiquetasCambiadas();
            }
            catch (Exception ex) {
                vm.InformException = ex;
            }
        }
		
		public void cargarTagsSeleccionadasEnObjeto(){
			vm.cargarTagsSeleccionadasEnObjeto();
		}
		
		public void limpiarTagsSeleccionadosEnCombo(){
			// Clears only the combo's selection; the view model's dictionary is left as it is.
			comboEtiquetas.SelectedItems.Clear();
		}
		
		// ******************************************************************
        public void regionalizar() {
            try {
                // Applies styles by walking the control tree from this control's Content.
                Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex) {
                (new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok)).Show();
            }
        }
        
    	internal void reset(CrmCuentas crmCuentas) {
			// Only the type lookup is cleared here.
			ucCodeDescriptionTipo.clear();
		}
        
        internal void NotificaExisteCodigo(String codigo) {
            // Passes the code straight to the view model.
            vm.NotificaExisteCodigo(codigo);
        }
    }
}


#pragma warning restore 1591
