/*
 * Code-behind for a Silverlight form that edits a supplier's general data on top of a view model
 * taken from the XAML resources. Text boxes push their values into the view model on LostFocus,
 * and a display title is rebuilt and raised through ehRefrescarTitulo. Public methods let a host
 * load an existing supplier, start a new one, validate, and save a new postal code, while
 * saved-postal-code notifications are forwarded outward. Two view-model events save the tag
 * combo's selections into a shared dictionary and later restore them, and two links open invoice
 * or payment report screens when the view model grants access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.Terceros;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public partial class UcProveedoresDatosGenerales : UserControl
    {                                       
        /// <summary>
        /// View model instance declared in the XAML resources, shared by every handler below as the
        /// single source of the form's data.
        /// </summary>
        private ProveedoresDatosGeneralesViewModel vm;
        /// <summary>
        /// Guards UserControl_Loaded so its subscription and initial focus run only once if Loaded
        /// fires again.
        /// </summary>
        private Boolean loaded;

        public event OnNotifyCPostalSavedHandler OnNotifyCPostalSaved;

        public delegate void OnNotifyCPostalSavedHandler(Zalvovex.Renrerix.Core.Comunes.CodigoPostalInfo codigoPostalInfo);
        
        #region Constructor

        public UcProveedoresDatosGenerales()
        {
            InitializeComponent();

            // Must run after InitializeComponent, which creates the resources, and the cast throws
            // if the "ViewModel" resource is missing or of another type.
            vm = (ProveedoresDatosGeneralesViewModel)this.Resources["ViewModel"];            
            vm.init(Dispatcher);

            loaded = false;

            // Code, CIF, company and first name are copied into the view model explicitly on
            // LostFocus, because ObtenerTitulo reads the view model, not the text boxes.
            txtCodigoText.LostFocus += new RoutedEventHandler(txtCodigoText_LostFocus);

            txtCIF.LostFocus += new RoutedEventHandler(txtCIF_LostFocus);

            txtEmpresa.LostFocus += new RoutedEventHandler(txtEmpresa_LostFocus);
            txtNombre.LostFocus += new RoutedEventHandler(txtNombre_LostFocus);
            txtApellido1.LostFocus += new RoutedEventHandler(txtApellido1_LostFocus);
            txtApellido2.LostFocus += new RoutedEventHandler(txtApellido2_LostFocus);
            vm.ehRefrescarTitulo += new EventHandler(vm_ehRefrescarTitulo);

            // Any non-null Value, true or false, switches the link to underlined text and hides
            // the line; the click handlers additionally require Value to be true before opening a
            // screen.
            if (vm.AccesoAFacturas.Value.HasValue)
            {
                textBlockFacturas.TextDecorations = TextDecorations.Underline;
                lineFacturas.Visibility = Visibility.Collapsed;
            }
            if (vm.AccesoAPagos.Value.HasValue)
            {
                textBlockPagos.TextDecorations = TextDecorations.Underline;
                linePagos.Visibility = Visibility.Collapsed;
            }

            // These two subscriptions form a save/restore pair for the tag combo selections around
            // whatever the view model does between raising them.
            vm.OnNotifyComplete += new EventHandler<EventArgs>(vm_OnNotifyComplete);
            vm.StoreTagsSelectedValues += new EventHandler<EventArgs>(vm_StoreTagsSelectedValues);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;
                // Subscribed here rather than in the constructor, and the loaded flag above keeps
                // it from being added twice.
                ucCodigosPostales.OnNotifyDataSaved += new Busquedas.UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved);

                //Asigna el foco al codigo
                txtCodigoText.Focus();
            }
            catch (Exception ex)
            {
                // Any failure during loading is shown to the user in a message box with a
                // translated title instead of propagating.
                Presentation.Controls.ChWinZalvovexMessageBox errorMessage = new BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Alert, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                errorMessage.Show();
            }
        }
        #endregion

        #region Eventos propios vista
        /// <summary>
        /// Subscribers receive the computed title string as the sender argument, not this control;
        /// the event is invoked without a null check, so a handler must be attached before any
        /// title refresh fires.
        /// </summary>
        public event EventHandler ehRefrescarTitulo;

        private void vm_ehRefrescarTitulo(object sender, EventArgs e)
        {
            // Relays the view model's refresh request, substituting the title built from the
            // current view-model values.
            this.ehRefrescarTitulo(ObtenerTitulo(), e);
        }
        private void txtCodigoText_LostFocus(object sender, RoutedEventArgs e)
        {
            // The code is stored before the title is rebuilt so the bracketed code in the title is
            // current.
            vm.CodProveedorText = txtCodigoText.Text;
            this.ehRefrescarTitulo(ObtenerTitulo(), e);
        }
        
        private void txtApellido2_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ehRefrescarTitulo(ObtenerTitulo(), e);
        }

        private void txtApellido1_LostFocus(object sender, RoutedEventArgs e)
        {
            this.ehRefrescarTitulo(ObtenerTitulo(), e);
        }

        private void txtNombre_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.Nombre = txtNombre.Text;
            this.ehRefrescarTitulo(ObtenerTitulo(), e);
        }

        private void txtEmpresa_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.Empresa = txtEmpresa.Text;
            this.ehRefrescarTitulo(ObtenerTitulo(), e);
        }

        void txtCIF_LostFocus(object sender, RoutedEventArgs e)
        {
            vm.CIF = txtCIF.Text;
        }

        /// <summary>
        /// Builds the title from the view model according to the checked radio button. For a person
        /// with Apellido1 "Ruiz", empty Apellido2, Nombre "Ana" and code "P01", the result is "Ruiz
        /// Ana [P01]". For a company with an empty name, the result is "[P01]". If neither radio is
        /// checked, the result is an empty string. Apellido1, Apellido2 and Empresa are expected to
        /// be non-null because Trim is called on them.
        /// </summary>
        private String ObtenerTitulo()
        {
            String titulo = String.Empty;

            if (rdbPersonaFisica.IsChecked == true)
            {
                if (!vm.Apellido1.Trim().Equals(String.Empty))
                {
                    if (!vm.Apellido2.Trim().Equals(String.Empty))
                        titulo = vm.Apellido1 + " " + vm.Apellido2 + " " + vm.Nombre + " [" + vm.CodProveedorText + "]";
                    else
                        titulo = vm.Apellido1 + " " + vm.Nombre + " [" + vm.CodProveedorText + "]";
                }
                else
                {
                    if (!vm.Apellido2.Trim().Equals(String.Empty))
                        titulo = vm.Apellido2 + " " + vm.Nombre + " [" + vm.CodProveedorText + "]";
                    else
                        titulo = vm.Nombre + " [" + vm.CodProveedorText + "]";
                }
            }

            // Evaluated after the person branch, so if it is checked, the company form of the
            // title is the one returned.
            if (rdbEmpresa.IsChecked == true)
            {
                if (!vm.Empresa.Trim().Equals(""))                    
                    titulo = vm.Empresa.TrimEnd() + " [" + vm.CodProveedorText + "]";
                else                    
                    titulo = "[" + vm.CodProveedorText + "]";
            }
            
            return titulo;

        }        

        private void ucCodigosPostales_OnNotifyDataSaved(CodigoPostalInfo codigoPostalInfo)
        {
            // Forwarded only when someone has subscribed, since the child postal-code control
            // raises this on its own saves.
            if (OnNotifyCPostalSaved != null)
                OnNotifyCPostalSaved (codigoPostalInfo);
        }
        #endregion

        #region Métodos públicos

        /// <summary>
        /// The view model is loaded first; then the supplier's image bytes are decoded into the
        /// picture. Null bytes, or bytes that fail to decode, fall back to the packaged silhouette
        /// image.
        /// </summary>
        public void CargarProveedor(ProveedorBCtl objProveedorBCtl)
        {
            vm.CargarProveedor(objProveedorBCtl);
            txtCodigoText.Focus();

            if (objProveedorBCtl.ImagenPorDefecto != null)
            {
                try
                {
                    Image img = new Image();
                    BitmapImage bmp = new BitmapImage();
                    MemoryStream ms = new MemoryStream(objProveedorBCtl.ImagenPorDefecto);
                    bmp.SetSource(ms);
                    ImagenPorDefecto.Source = bmp;
                }
                catch
                {
                    BitmapImage bmp = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    ImagenPorDefecto.Source = bmp;
                }
            }
            else
            {
                BitmapImage bmp = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                ImagenPorDefecto.Source = bmp;
            }

        }        

        /// <summary>
        /// Resets the picture and clears the four child pickers before the view model is reset,
        /// then defaults the new supplier to the company type so the company title branch applies.
        /// </summary>
        public void NuevoProveedor(ProveedorBCtl objProveedorBCtl)
        {
            BitmapImage bmp = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
            ImagenPorDefecto.Source = bmp;

            ucCodigosPostales.clear();
            ucCodeDescriptionTiposIva.clear();
            ucCodeDescriptionFormaDePago.clear();
            ucCodeDescriptionMonedas.clear();

            vm.NuevoProveedor(objProveedorBCtl);
            vm.EmpresaIsChecked = true;

            txtCodigoText.Focus();
        }

        /// <summary>
        /// Data counts as invalid when the view model reports errors or when the postal-code
        /// control has no country selected, even if the view model itself is valid.
        /// </summary>
        public Boolean ExistenDatosErroneos()
        {
            Boolean isPaisSelect = ucCodigosPostales.isSelectedPais();

            return vm.ExistenDatosErroneos() || (!isPaisSelect);
        }

        /// <summary>
        /// Lets the host ask the postal-code control whether the entered postal code is new, before
        /// calling saveCodigoPostalNuevo.
        /// </summary>
        internal Boolean isCodigoPostalNuevo()
        {
            return ucCodigosPostales.isNewCPostal();
        }

        internal void saveCodigoPostalNuevo()
        {
            ucCodigosPostales.saveData();
        }
        #endregion   

        #region Regionalización

        /// <summary>
        /// Regionalizando la interfaz de usuario en el idioma elegido por el usuario de la aplicación
        /// </summary>
        public void regionalizar()
        {
            // Applies styling by walking the control tree under this control's content; failures
            // are shown in a message box rather than thrown.
            try
            {
                BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox errorMessage = new BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Alert, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                errorMessage.Show();
            }
        }

        #endregion

        #region Manejo de Check activo
        /// <summary>
        /// Keeps the view model's active flag in step with the checkbox, since both directions are
        /// handled here.
        /// </summary>
        private void checkBoxActivo_Checked(object sender, RoutedEventArgs e)
        {
            vm.Activo = true;
        }

        private void checkBoxActivo_Unchecked(object sender, RoutedEventArgs e)
        {
            vm.Activo = false;
        }
        #endregion

        /// <summary>
        /// Marking the key as handled stops the default tab navigation so focus goes straight to
        /// the active checkbox.
        /// </summary>
        private void ucCodeDescriptionMonedas_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                checkBoxActivo.Focus();
            }
        }


        internal void NotificaExisteIdentificadorFiscal()
        {
            vm.NotificaExisteIdentificadorFiscal();
        }

        internal void NotificaExisteProveedor(String codigo)
        {
            vm.NotificaExisteProveedor(codigo);
        }

        #region Etiquetas
        #region On Key Down

        /// <summary>
        /// Tab on the last control wraps focus back to the code box, closing the form's tab cycle;
        /// errors are handed to the view model's InformException.
        /// </summary>
        private void buttonNuevaEtiqueta_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Tab)
                {
                    e.Handled = true;
                    txtCodigoText.Focus();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        #region On Click

        private void buttonNuevaEtiqueta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the tag-type editor built by the view model; its close event reloads the
                // tag values so newly created tags appear in the combo.
                Globales.Tags.ChildWinTagTipoValores tagTipoValores = new BrickControl.Silverlight.Globales.Tags.ChildWinTagTipoValores(vm.crearTagTipo(1, String.Empty, false));
                tagTipoValores.CerrarVentana += new EventHandler(tagTipoValores_CerrarVentana);
                tagTipoValores.regionalizar();
                tagTipoValores.Show();
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox errorMessage = new BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Alert, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
                errorMessage.Show();
            }
        }

        #endregion

        private void tagTipoValores_CerrarVentana(object sender, EventArgs e)
        {
            // The tag values are reloaded only when the window passes itself as sender; a null
            // sender leaves the combo unchanged.
            if (sender != null)
            {
                vm.cargarItemsTagsValores();
            }
        }

        /// <summary>
        /// Restores the selections saved by vm_StoreTagsSelectedValues. Each combo item's Data is a
        /// KeyValuePair&lt;long, string&gt;, and an item is selected when its key is in the
        /// dictionary. For saved keys {3, 7} and items with keys 1, 3, 5, 7, the second and fourth
        /// items become selected.
        /// </summary>
        void vm_OnNotifyComplete(object sender, EventArgs e)
        {
            try
            {
                //Seleccionados los items en el combo
                if (vm.diccTagsValoresSeleccionados.Count > 0)
                {
                    // The loop is 1-based, so every access subtracts one to index the zero-based
                    // Items collection.
                    for (int index = 1; index <= comboEtiquetas.Items.Count; index++)
                    {
                        KeyValuePair<long, string> itemComparar = (KeyValuePair<long, string>)comboEtiquetas.Items[index - 1].Data;

                        if (vm.diccTagsValoresSeleccionados.ContainsKey(itemComparar.Key))
                        {
                            this.comboEtiquetas.Items[index - 1].IsSelected = true;
                        }
                    }

                    // Cleared after use so the same saved selection is not reapplied on a later
                    // completion.
                    vm.diccTagsValoresSeleccionados.Clear();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Snapshots the combo's current selection into the view model's dictionary, clearing the
        /// dictionary first. Here SelectedItems hold the KeyValuePair directly, unlike Items, which
        /// wrap it in Data. A duplicate key would make Add throw, which is routed to
        /// InformException.
        /// </summary>
        void vm_StoreTagsSelectedValues(object sender, EventArgs e)
        {
            try
            {
                vm.diccTagsValoresSeleccionados.Clear();

                //Obtenemos los tags seleccionados y los guardamos
                if (comboEtiquetas.SelectedItems.Count > 0)
                {
                    for (int index = 1; index <= comboEtiquetas.SelectedItems.Count; index++)
                    {
                        KeyValuePair<long, string> itemSeleccionado = (KeyValuePair<long, string>)comboEtiquetas.SelectedItems[index - 1];

                        vm.diccTagsValoresSeleccionados.Add(itemSeleccionado.Key, itemSeleccionado.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Merely opening the dropdown marks the tags as edited and notifies the view model,
        /// whether or not the selection then changes.
        /// </summary>
        private void comboEtiquetas_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                vm.TagsEditados = true;
                vm.etiquetasCambiadas();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void cargarTagsSeleccionadasEnObjeto()
        {
            vm.cargarTagsSeleccionadasEnObjeto();
        }

        //Funcion para limpiar los tags seleccionados
        public void limpiarTagsSeleccionadosEnCombo()
        {
            // Clears only the combo's visible selection; the view model's saved dictionary is left
            // as it is.
            comboEtiquetas.SelectedItems.Clear();
        }
        #endregion Etiquetas

        #region Facturas y pagos
        /// <summary>
        /// Only with a loaded supplier and granted access: opens the purchase-invoice report
        /// filtered by the supplier's code and composite name, and registers it in the screen
        /// container under the access key.
        /// </summary>
        private void FacturasDeCompra_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Proveedor != null)
                {
                    if (vm.AccesoAFacturas.Value == true)
                    {
                        ModuloInformes.GastosIngresos.Gastos.UcInfFacturasDeCompra ucFactura = new ModuloInformes.GastosIngresos.Gastos.UcInfFacturasDeCompra();
                        ucFactura.ScreenId = vm.AccesoAFacturas.Key;
                        ucFactura.showFacturasDeProveedor(vm.Proveedor.Codigo, vm.Proveedor.NombreCompuesto);
                        Presentation.Util.ContenedorPantallasManager.addPantalla(ucFactura, vm.AccesoAFacturas.Key, Utility.Translator.Translate("Facturas de Compra"));
                    }
                }
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox errorMessage = new BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Alert,
                   Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok, BrickControl.Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.NoDefinido, false);
                errorMessage.Show();
            }
        }

        /// <summary>
        /// Same flow as the invoice link, opening the payments report filtered by the supplier and
        /// registered under the payments access key.
        /// </summary>
        private void Pagos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm.Proveedor != null)
                {
                    if (vm.AccesoAPagos.Value == true)
                    {
                        ModuloInformes.Tesoreria.UcInfPagos ucFactura = new ModuloInformes.Tesoreria.UcInfPagos();
                        ucFactura.ScreenId = vm.AccesoAPagos.Key;
                        ucFactura.showPagosDeProveedor(vm.Proveedor.Codigo, vm.Proveedor.NombreCompuesto);
                        Presentation.Util.ContenedorPantallasManager.addPantalla(ucFactura, vm.AccesoAPagos.Key, Utility.Translator.Translate("Pagos"));
                    }
                }
            }
            catch (Exception ex)
            {
                Presentation.Controls.ChWinZalvovexMessageBox errorMessage = new BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                   ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Alert,
                   Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok, BrickControl.Presentation.Controls.ChWinZalvovexMessageBox.FocusButton.NoDefinido, false);
                errorMessage.Show();
            }
        }
        #endregion
    }
}
