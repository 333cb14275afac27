/*
 * Code-behind for a user control that edits a company's general data, with most state held in a
 * view model taken from the control's own resources. Text boxes push their text into the view
 * model when they lose focus, and the name and text-code boxes also raise a title-refresh event.
 * The control forwards postal-code saves from its nested postal-code control to its own
 * subscribers. It also runs a colour picker, shows a company image or a fallback silhouette, and
 * combines the view model's and nested controls' checks into one validation result. Hyperlink
 * handlers open report screens for the loaded company when the view model's access entry allows
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Utility;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Gastos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Ingresos;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Tesoreria;
using System.Windows.Media;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{

    public partial class UcEmpresaDatosGenerales : UserControl
    {

        #region declaraciones
        /// <summary>
        /// Signature used to pass the saved postal-code record from the nested postal-code control
        /// on to this control's subscribers.
        /// </summary>
        public delegate void OnNotifyCPostalSavedHandler(CodigoPostalInfo codigoPostalInfo);
        /// <summary>
        /// Raised from ucCodigosPostales_OnNotifyDataSaved only when at least one handler is
        /// attached; otherwise the notification is dropped.
        /// </summary>
        public event OnNotifyCPostalSavedHandler OnNotifyCPostalSaved;
        /// <summary>
        /// Raised after the denomination or text-code box loses focus. The handlers invoke it
        /// without a null check, so the host must subscribe before either box can lose focus.
        /// </summary>
        public event EventHandler ehRefrescarTitulo;
        /// <summary>
        /// Shared view model that every handler reads from and writes to. It is the instance
        /// declared in the XAML resources under "ViewModel", not a new object.
        /// </summary>
        EmpresaDatosGeneralesViewModel vm;
        #endregion
        

        #region constructor
        /// <summary>
        /// Builds the control and wires its handlers. The access flags are read here, once, so a
        /// later change to them does not update the link styling.
        /// </summary>
        public UcEmpresaDatosGenerales()
        {
            InitializeComponent();
 
            // The cast needs the XAML resource to be an EmpresaDatosGeneralesViewModel. init gets
            // the Dispatcher before the access entries below are read.
            vm = (EmpresaDatosGeneralesViewModel) this.Resources["ViewModel"];
            vm.init(Dispatcher); 
            Loaded += new RoutedEventHandler(UcEmpresaDatosGenerales_Loaded);
            ucCodigosPostales.OnNotifyDataSaved += new UcCodigosPostales.OnNotifyDataSavedHandler(ucCodigosPostales_OnNotifyDataSaved);
            textBoxCodigo.LostFocus += new RoutedEventHandler(textBoxCodigo_LostFocus);
            textBoxCodigoText.LostFocus+=new RoutedEventHandler(textBoxCodigoText_LostFocus);
            textBoxCif.LostFocus += new RoutedEventHandler(textBoxCif_LostFocus);
            textBoxDenominacion.LostFocus += new RoutedEventHandler(textBoxDenominacion_LostFocus);

            #region hiperlinks
            // Any access entry whose nullable Value is set, whether true or false, gets an
            // underlined label and its line hidden. Only a true value lets the matching click
            // handler open a screen, so an entry set to false looks like a link but does nothing
            // when clicked.
            if (vm.AccesoAFacturasCompra.Value.HasValue)
            {
                textBlockFacturasCompra.TextDecorations = TextDecorations.Underline;
                lineFacturasCompra.Visibility = Visibility.Collapsed;
            }
            if (vm.AccesoAFacturasVenta.Value.HasValue)
            {
                textBlockFacturasVenta.TextDecorations = TextDecorations.Underline;
                lineFacturasVenta.Visibility = Visibility.Collapsed;
            }
            if (vm.AccesoAPagos.Value.HasValue)
            {
                textBlockPagos.TextDecorations = TextDecorations.Underline;
                linePagos.Visibility = Visibility.Collapsed;
            }
            if (vm.AccesoACobros.Value.HasValue)
            {
                textBlockCobros.TextDecorations = TextDecorations.Underline;
                lineCobros.Visibility = Visibility.Collapsed;
            }
            if (vm.AccesoAProyectos.Value.HasValue)
            {
                textBlockProyectos.TextDecorations = TextDecorations.Underline;
                lineProyectos.Visibility = Visibility.Collapsed;
            }

            #endregion

        }
        #endregion 

        #region loaded
        /// <summary>
        /// Puts initial focus on the code box once the control is in the visual tree; Focus has no
        /// effect before that.
        /// </summary>
        void UcEmpresaDatosGenerales_Loaded(object sender, RoutedEventArgs e)
        {
       
            this.textBoxCodigo.Focus();
        }
        #endregion 

        #region lostFocus
        /// <summary>
        /// Copies the text into the view model before raising the title-refresh event, so a
        /// subscriber that reads the view model sees the new name.
        /// </summary>
        void textBoxDenominacion_LostFocus(object sender, RoutedEventArgs e)
        {
            this.vm.Denominacion = this.textBoxDenominacion.Text;
            ehRefrescarTitulo(sender, e);
        }

        /// <summary>
        /// Same order as the denomination handler: the view model is updated first, then the
        /// title-refresh event is raised.
        /// </summary>
        void textBoxCodigoText_LostFocus(object sender, RoutedEventArgs e)
        {
            this.vm.CodEmpresaText = this.textBoxCodigoText.Text;
            ehRefrescarTitulo(sender, e);
        }

        /// <summary>
        /// The CIF and numeric code boxes only update the view model; they do not trigger a title
        /// refresh.
        /// </summary>
        void textBoxCif_LostFocus(object sender, RoutedEventArgs e)
        {
            this.vm.Cif = this.textBoxCif.Text;
        }

        void textBoxCodigo_LostFocus(object sender, RoutedEventArgs e)
        {
            this.vm.Codigo = this.textBoxCodigo.Text;
        }

        #endregion

        #region colores
        /// <summary>
        /// Applies the shared styling routine to the whole content tree. Any exception is passed to
        /// the view model's InformException instead of being thrown to the caller.
        /// </summary>
        public void regionalizar()
        { 
            try
            {            
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
 
        private void rectangleColor_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
             seleccionarColor();
        }

        private void buttonSearchColor_Click(object sender, RoutedEventArgs e)
        {
            seleccionarColor();
        }

        /// <summary>
        /// Opens the colour picker seeded with the rectangle's current colour. If the rectangle's
        /// Fill is not a SolidColorBrush, the cast throws and the error is reported through
        /// InformException, so no picker is shown.
        /// </summary>
        private void seleccionarColor()
        { 
            try
            {         
                XamColorPicker ventanaModal = new XamColorPicker(((SolidColorBrush)rectangleColor.Fill).Color);
                ventanaModal.XamColorPickerClosed += new XamColorPicker.XamColorPickerClosedHandler(xamColorPicker_XamColorPickerClosed);
                ventanaModal.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Sets two separate brushes of the chosen colour: one for the preview rectangle and one
        /// for the denomination background. Focus then goes back to the search button.
        /// </summary>
        void xamColorPicker_XamColorPickerClosed(Color color)
        {
            try
            {
                vm.RectangleColorFill = new SolidColorBrush(color);
                vm.DenominacionBackGround = new SolidColorBrush(color);
                buttonSearchColor.Focus();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        #endregion 

        #region validaciones
        /// <summary>
        /// Returns true only if all five checks pass. The first three are joined with &amp;&amp;,
        /// so when vm.dataOk() is false the two nested dataOk calls are skipped. The
        /// currency-selected and country-selected checks are always evaluated. Example: vm.dataOk()
        /// true, currency dataOk true, payment-method dataOk true, existsSelectedCode false gives
        /// result true and resultAux false, so the method returns false.
        /// </summary>
        public Boolean dataOk()
        {
            Boolean result = vm.dataOk()
                              && this.ucCodeDescriptionMonedas.dataOk()
                              && ucCodeDescriptionFormaPago.dataOk();

            Boolean resultAux = this.ucCodeDescriptionMonedas.existsSelectedCode();
            Boolean result_1 = this.ucCodigosPostales.isSelectedPais();
            return result && resultAux && result_1;
        }
        #endregion 

        #region eventos pantalla
        /// <summary>
        /// Shows the packaged silhouette image, then lets the view model clear its own state.
        /// </summary>
        public void reset()
        {
            BitmapImage bitmap = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
            this.ImagenPorDefecto.Source = bitmap;
            vm.reset();
        }

        /// <summary>
        /// Passes the error type and the conflicting code through to the view model unchanged.
        /// </summary>
        public void notifyExistsEmpresa(int tipoError, String codigo)
        {
            vm.notifyExistsEmpresa(tipoError, codigo);
        }

        /// <summary>
        /// This and the next two methods let the host work with the nested postal-code control
        /// without reaching into it directly.
        /// </summary>
        public Boolean isNewCPostal()
        {
            return ucCodigosPostales.isNewCPostal();
        }

        public void saveCodigoPostalInfo()
        {
            this.ucCodigosPostales.saveData();
        }

        /// <summary>
        /// Bridge from the nested control's save notification to this control's
        /// OnNotifyCPostalSaved event.
        /// </summary>
        void ucCodigosPostales_OnNotifyDataSaved(CodigoPostalInfo codigoPostalInfo)
        {
            if (OnNotifyCPostalSaved != null)
            {
                OnNotifyCPostalSaved(codigoPostalInfo);
            }
        }

        public CodigoPostalInfo getCodigoPostalInfo()
        {
            return this.ucCodigosPostales.SelectedCPostalInfo;
        }

        /// <summary>
        /// Loads the company into the view model first, then picks the focus target and the image.
        /// </summary>
        public void loadEmpresaBCtl(EmpresaBCtl empresaBCtl)
        {
            vm.loadEmpresaBCtl(empresaBCtl);
            // A non-empty denomination sends focus to the text-code box. An empty one sends focus
            // to the code box with the caret moved to the start.
            if (!empresaBCtl.Denominacion.Equals(String.Empty))
            {
                this.textBoxCodigoText.Focus();
            }
            else
            {
                this.textBoxCodigo.Focus();
                this.textBoxCodigo.SelectionStart = 0;
            }
            // The byte array is decoded as an image. If decoding fails for any reason, the catch
            // shows the silhouette, the same as when no bytes are supplied.
            if (empresaBCtl.ImagenPorDefecto != null)
            {
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    System.IO.MemoryStream stream = new System.IO.MemoryStream(empresaBCtl.ImagenPorDefecto);
                    bitmapImage.SetSource(stream);
                    this.ImagenPorDefecto.Source = bitmapImage;
                }
                catch
                {
                    BitmapImage bitmap = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    this.ImagenPorDefecto.Source = bitmap;
                }
            }
            else
            {
                BitmapImage bitmap = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                this.ImagenPorDefecto.Source = bitmap;
            }
        }

        /// <summary>
        /// Tab on the payment-method control is marked handled so default tab navigation does not
        /// run. Focus jumps back to the code box, which loops the tab order.
        /// </summary>
        private void ucCodeDescriptionFormaPago_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                this.textBoxCodigo.Focus();
            }
        }

        /// <summary>
        /// Prepares the control for a new entry. The three nested controls and the view model's
        /// errors are cleared, a default postal code is set, and focus goes to the code box.
        /// </summary>
        public void initialize()
        {
            this.ucCodeDescriptionMonedas.clear();
            this.ucCodigosPostales.clear();
            this.ucCodeDescriptionFormaPago.clear();
            vm.clearErrors();
            vm.setDefaultCodPostal();
            this.textBoxCodigo.Focus();            
        }

        /// <summary>
        /// Delegates the refresh entirely to the view model.
        /// </summary>
        public void actualizarInfo()
        {
            vm.actualizarInfo();
        }
        #endregion  

        #region checkBox
        /// <summary>
        /// The Checked and Unchecked handlers keep vm.Activo in step with the checkbox, since the
        /// view model does not read the checkbox itself.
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

        #region hiperlinks
        /// <summary>
        /// This handler and the four below it follow one pattern. With a loaded company and a true
        /// access value, the handler builds the report control and gives it the access key as its
        /// screen id. It then filters the report by company code and compound name and adds it to
        /// the screen container under a translated title. A null company or a non-true access value
        /// does nothing.
        /// </summary>
        private void FacturasDeCompra_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.Empresa != null)
                {
                    if (this.vm.AccesoAFacturasCompra.Value == true)
                    {
                        UcInfFacturasDeCompra content = new UcInfFacturasDeCompra();
                        content.ScreenId = this.vm.AccesoAFacturasCompra.Key;
                        content.showFacturasDeEmpresa(this.vm.Empresa.CodEmpresa, this.vm.Empresa.NombreCompuesto);
                        ContenedorPantallasManager.addPantalla(content, this.vm.AccesoAFacturasCompra.Key, Translator.Translate("Facturas de Compra"));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or adding the screen is shown to the user in an error
                // message box with the exception text.
                String excepcion = ex.Message;
                ChWinZalvovexMessageBox ventanaModal = new ChWinZalvovexMessageBox(Translator.Translate("Error"), excepcion, InformMessageType.Error, InformMessageButton.Aceptar, ChWinZalvovexMessageBox.FocusButton.ButtonAceptar, false);
                ventanaModal.Show();
            } 
        }

        /// <summary>
        /// Sales-invoice version of the pattern described on FacturasDeCompra_Click.
        /// </summary>
        private void FacturasDeVenta_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.Empresa != null)
                {
                    if (this.vm.AccesoAFacturasVenta.Value == true)
                    {
                        UcInfFacturasDeVenta content = new UcInfFacturasDeVenta();
                        content.ScreenId = this.vm.AccesoAFacturasVenta.Key;
                        content.showFacturasDeEmpresa(this.vm.Empresa.CodEmpresa, this.vm.Empresa.NombreCompuesto);
                        ContenedorPantallasManager.addPantalla(content, this.vm.AccesoAFacturasVenta.Key, Translator.Translate("Facturas de Venta"));
                    }
                }
            }
            catch (Exception ex)
            {
                String excepcion = ex.Message;
                ChWinZalvovexMessageBox ventanaModal = new ChWinZalvovexMessageBox(Translator.Translate("Error"), excepcion, InformMessageType.Error, InformMessageButton.Aceptar, ChWinZalvovexMessageBox.FocusButton.ButtonAceptar, false);
                ventanaModal.Show();
            } 
        }

        /// <summary>
        /// Payments version of the same pattern, using showPagosDeEmpresa to filter the report.
        /// </summary>
        private void Pagos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.Empresa != null)
                {
                    if (this.vm.AccesoAPagos.Value == true)
                    {
                        UcInfPagos content = new UcInfPagos();
                        content.ScreenId = this.vm.AccesoAPagos.Key;
                        content.showPagosDeEmpresa(this.vm.Empresa.CodEmpresa, this.vm.Empresa.NombreCompuesto);
                        ContenedorPantallasManager.addPantalla(content, this.vm.AccesoAPagos.Key, Translator.Translate("Pagos"));
                    }
                }
            }
            catch (Exception ex)
            {
                String excepcion = ex.Message;
 
                ChWinZalvovexMessageBox ventanaModal = new ChWinZalvovexMessageBox(Translator.Translate("Error"), excepcion, InformMessageType.Error, InformMessageButton.Aceptar, ChWinZalvovexMessageBox.FocusButton.ButtonAceptar, false);
                ventanaModal.Show();
            } 
        }

        /// <summary>
        /// Collections version of the same pattern, using showCobrosDeEmpresa to filter the report.
        /// </summary>
        private void Cobros_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.Empresa != null)
                {
                    if (this.vm.AccesoACobros.Value == true)
                    {
                        UcInfCobros content = new UcInfCobros();
                        content.ScreenId = this.vm.AccesoACobros.Key;
                        content.showCobrosDeEmpresa(this.vm.Empresa.CodEmpresa, this.vm.Empresa.NombreCompuesto);
                        ContenedorPantallasManager.addPantalla(content, this.vm.AccesoACobros.Key, Translator.Translate("Cobros"));
                    }
                }
            }
            catch (Exception ex)
            {
                String excepcion = ex.Message;

                ChWinZalvovexMessageBox ventanaModal = new ChWinZalvovexMessageBox(Translator.Translate("Error"), excepcion, InformMessageType.Error, InformMessageButton.Aceptar, ChWinZalvovexMessageBox.FocusButton.ButtonAceptar, false);
                ventanaModal.Show();
            } 
        }

        /// <summary>
        /// Projects version of the same pattern, using showProyectosDeEmpresa to filter the report.
        /// </summary>
        private void Proyectos_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.vm.Empresa != null)
                {
                    if (this.vm.AccesoAProyectos.Value == true)
                    {
                        UcInfProyectos content = new UcInfProyectos();
                        content.ScreenId = this.vm.AccesoAProyectos.Key;
                        content.showProyectosDeEmpresa(this.vm.Empresa.CodEmpresa, this.vm.Empresa.NombreCompuesto);
                        ContenedorPantallasManager.addPantalla(content, this.vm.AccesoAProyectos.Key, Translator.Translate("Proyectos"));
                    }
                }
            }
            catch (Exception ex)
            {
                String excepcion = ex.Message;
 
                ChWinZalvovexMessageBox ventanaModal = new ChWinZalvovexMessageBox(Translator.Translate("Error"), excepcion, InformMessageType.Error, InformMessageButton.Aceptar, ChWinZalvovexMessageBox.FocusButton.ButtonAceptar, false);
                ventanaModal.Show();
            } 
        }
        #endregion 
    }
}
