/*
 * Code-behind for the purchase-invoice header editor. The constructor takes the view model from
 * the control's XAML resources and sets it up with the invoice type. It then sets visibility by
 * client and invoice type, and turns on the lock checkbox from the user's security nodes. Most
 * public methods pass straight through to the view model, so the parent screen loads through
 * objectToScreen and saves through screenToObject. This class handles what the view model does
 * not: focus, validating the code/description pickers, the approval label colour and the header
 * image. The lock checkbox handlers set or clear FechaBloqueo, asking for confirmation first where
 * needed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows.Media.Imaging;
using System.IO;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils.WCF;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcFacturasCompraEditCab : UserControl, MenuPrincipal.Manager.IUserControlManager
    {
        /// <summary>
        /// Raised through the view model: getTipoDeCambio hands this event to vm.getTipoDeCambio
        /// instead of raising it here.
        /// </summary>
        public event EventHandler<EventArgs> OnGetTipoDeCambio;

        public string ScreenId { get; set; }

        /// <summary>
        /// Instance declared in XAML under the "ViewModel" key and shared with the bindings, so
        /// setting its properties updates the screen.
        /// </summary>
        public FacturasCompraEditCabViewModel vm;

        /// <summary>
        /// Loaded can fire more than once, for example when the control is taken out of the visual
        /// tree and put back; this flag makes the first-load work run only once.
        /// </summary>
        bool isLoaded;
        /// <summary>
        /// Set by habilitarEdicion(bool, bool) from EmpresaCodigoEnabled and read on first load, so
        /// it only has an effect if habilitarEdicion runs before Loaded.
        /// </summary>
        bool isEmpresaFocused;

        public UcFacturasCompraEditCab(string tipoFactura)
        {
            InitializeComponent();

            this.vm = (FacturasCompraEditCabViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher, this.ScreenId);
            this.vm.setTipoFactura(tipoFactura);
            this.isLoaded = false;
            this.isEmpresaFocused = false;

            // The accounting-date field is shown only for this one database-owner client. The
            // comparison upper-cases the stored name, so its case does not matter.
            if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
            {
                this.vm.EsVisibleFechaContabilizacion = Visibility.Visible;
            }
            else
            {
                this.vm.EsVisibleFechaContabilizacion = Visibility.Collapsed;
            }

            // Types "O" and "AO" show the project header. Every other type also hides the posted
            // label, the accounting-date picker and the lote fields, overriding the client-based
            // visibility set just above.
            if (tipoFactura == "O" || tipoFactura == "AO")
            {
                this.vm.EsVisibleInformacionProyectoCabecera = Visibility.Visible;
            }
            else
            {
                this.vm.EsVisibleInformacionProyectoCabecera = Visibility.Collapsed;
                this.labelFacturaContabilizada.Visibility = Visibility.Collapsed;
                this.datePickerFechaContabilizacion.Visibility = Visibility.Collapsed;
                this.labelLote.Visibility = Visibility.Collapsed;
                this.txtLote.Visibility = Visibility.Collapsed;
            }

            NodoInfoBCtl nodoSeguridadScreen;
            // Walks the security tree from screen "B06" to its child "B060101". A special
            // permission with id 22 there enables locking. If either node is missing,
            // EstaHabilitadoBloqueo keeps the view model's default.
            if (UserInfo.Pantallas.TryGetValue("B06", out nodoSeguridadScreen))
            {
                NodoInfoBCtl nodoDatosScreen = UserInfo.getNodoScreenId("B060101", nodoSeguridadScreen);
                if (nodoDatosScreen != null)
                {
                    foreach (RolPermisoEspecial rolPermisoEspecial in nodoDatosScreen.PermisosEspeciales)
                    {
                        if (Convert.ToInt32(rolPermisoEspecial.IdPermiso) == 22)
                        {
                            this.vm.EstaHabilitadoBloqueo = true;
                        }
                    }
                }
            }

        }

        #region Eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.isLoaded)
                    return;

                this.isLoaded = true;
                this.regionalizar();
                // Focusing is deferred to Loaded because the company picker cannot take focus
                // before it is in the visual tree.
                if (this.isEmpresaFocused)
                    this.ucCodeDescriptionEmpresas.Focus();
               
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// The expander's template may not be applied on the first passes, so this check repeats on
        /// every layout update. Once the template's "HeaderButton" is found, it is taken out of the
        /// tab order so that tabbing skips the expander header.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, System.EventArgs e)
        {
            try
            {
                if (System.Windows.Media.VisualTreeHelper.GetChildrenCount(this.expander) > 0)
                {
                    FrameworkElement child = System.Windows.Media.VisualTreeHelper.GetChild(this.expander, 0) as FrameworkElement;
                    if (child != null)
                    {
                        Control b = child.FindName("HeaderButton") as Control;
                        if (b != null)
                        {
                            b.IsTabStop = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        private void numericEditorImporteTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (sender is Infragistics.Controls.Editors.XamNumericInput)
            {
                // Runs for the minus key and for two other virtual-key codes, and puts the caret
                // just past the integer part taken from the mask.
                if (e.Key == Key.Subtract || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 188 || System.Windows.Input.KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                {
                    int maskValue= 0;
                    // Expects the mask to contain a ':' before its first '.'. The integer after
                    // the ':' sets the caret. For example, a value of 5 puts the caret at 6, and
                    // -5 puts it at 7 (one extra place for the sign). If the text does not parse,
                    // maskValue is 0 and the caret goes to 1.
                    int.TryParse((sender as Infragistics.Controls.Editors.XamNumericInput).Mask.Split('.')[0].Split(':')[1],out maskValue); 
                    
                    (sender as Infragistics.Controls.Editors.XamNumericInput).SelectionStart = maskValue < 0 ? 
                        Math.Abs(maskValue) + 2 : maskValue + 1;
                }
            }
        }
        #endregion Eventos

        #region Funcionalidad

        public FacturasCompraEditCabViewModel getViewModel()
        {
            return this.vm;
        }

        public void asignarValoresPorDefecto(string formaPagoCodigo, string monedaCodigo)
        {
            this.vm.asignarValoresPorDefecto(formaPagoCodigo, monedaCodigo);
        }

        public void habilitarEdicion(bool isNuevaFactura, bool existeVencimientoPago)
        {
            this.vm.habilitarEdicion(isNuevaFactura, existeVencimientoPago);
            // Records whether the company code is editable so that Loaded can focus the company
            // picker.
            this.isEmpresaFocused = this.vm.EmpresaCodigoEnabled;
        }

        public void habilitarEdicion(bool tieneRecepciones)
        {
            this.vm.habilitarEdicion(tieneRecepciones);
        }

        /// <summary>
        /// The flag is inverted: true (linked to orders) locks the currency.
        /// </summary>
        public void habilitarEdicionMoneda(bool isRelacionadaConPedidos)
        {
            this.vm.MonedaFacturaEnabled = !isRelacionadaConPedidos;
        }

        /// <summary>
        /// Inverted: passing true disables the invoice-type field.
        /// </summary>
        public void habilitarfacturaTipo(bool habilitar)
        {
            this.vm.FacturaTipoEnabled = !habilitar;
        }

        /// <summary>
        /// Inverted: passing true disables the additional-data fields.
        /// </summary>
        public void habilitarCamposDatosAdicionales(bool habilitar)
        {
            this.vm.DatosAdicionalesEnabled = !habilitar;
        }

        /// <summary>
        /// Passing true disables all three groups at once: type, currency and additional data.
        /// </summary>
        public void habilitarfacturaTipoMonedaAndDatosadicionales(bool habilitar)
        {
            this.habilitarfacturaTipo(habilitar);
            this.habilitarEdicionMoneda(habilitar);
            this.habilitarCamposDatosAdicionales(habilitar);
        }

        public bool getTipoDeCambio(bool isNuevaFactura,string monedaSeleccionada,string monedaOriginal)
        {
            return this.vm.getTipoDeCambio(isNuevaFactura, monedaSeleccionada, monedaOriginal, this.OnGetTipoDeCambio);
        }

        public void setCodigoEmpresaBCtl(string codigoEmpresa)
        {
            this.vm.EmpresaCodigo = codigoEmpresa;
        }

        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
             this.vm.setEmpresaInfo(empresaBCtl);
        }

        public void setEmpresaColor(Color colorEmpresa)
        {
            this.vm.EmpresaColor = new System.Windows.Media.SolidColorBrush(colorEmpresa);
        }

        public void setProveedorInfo(ProveedorBCtl proveedorBCtl)
        {
            this.vm.setProveedorInfo(proveedorBCtl);
        }

        public void setMonedaFactura(string codMoneda)
        {
            this.vm.MonedaFactura = codMoneda;
        }

        public void setMonedaInfo(Moneda moneda)
        {
            this.vm.setMonedaInfo(moneda);
        }

        /// <summary>
        /// Changing the purchase type can change EstadoAprobacion, so the label is refreshed right
        /// after.
        /// </summary>
        public void setCompraTipoInfo(CompraTipo compraTipo)
        {
            this.vm.setCompraTipoInfo(compraTipo);
            this.setEstadoAprobacionInfo();
        }

        /// <summary>
        /// With no state, the label is hidden and transparent. "No approval required" is blue and
        /// "pending" is red. Any other value stays visible but keeps its previous background.
        /// </summary>
        public void setEstadoAprobacionInfo()
        {
            if(String.IsNullOrEmpty(this.vm.EstadoAprobacion)){
                this.vm.EstadoAprobacionVisible = Visibility.Collapsed;
                this.labelEstadoAprobacion.Background = new SolidColorBrush(Colors.Transparent);
            }else{
                this.vm.EstadoAprobacionVisible = Visibility.Visible;
                if(this.vm.EstadoAprobacion == this.vm.ESTADO_NOREQUIEREAPROBACION){
                     this.labelEstadoAprobacion.Background = new SolidColorBrush(Colors.Blue);
                }else if(this.vm.EstadoAprobacion == this.vm.ESTADO_PENDIENTE){
                     this.labelEstadoAprobacion.Background = new SolidColorBrush(Colors.Red);
                }
            }
        }

        public void setTrabajadorRecibeInfo(TrabajadorBCtl trabajador)
        {
            this.vm.setTrabajadorRecibeÌnfo(trabajador);
        }

        public bool isValidFacturaDeCompraCab()
        {
            // When validation fails, each picker's validate call lets it show its own error state.
            // The payment-method picker is included here but not in setFaltanDatos.
            bool valid = this.vm.isValidFacturaDeCompraCab();
            if (!valid)
            {
                this.ucCodeDescriptionEmpresas.validate();
                this.ucCodeDescriptionProveedores.validate();
                this.ucCodeDescripcionFormaDePago.validate();
                this.ucCodeDescripcionMonedas.validate();
            }

            return valid;
        }

        /// <summary>
        /// Only the flagged pickers are marked, so callers can report exactly the missing company,
        /// supplier or currency.
        /// </summary>
        public void setFaltanDatos(bool empresa,bool proveedor,bool moneda)
        {
            if (empresa)
                this.ucCodeDescriptionEmpresas.validate();
            if (proveedor)
                this.ucCodeDescriptionProveedores.validate();
            if (moneda)
                this.ucCodeDescripcionMonedas.validate();
        }

        public bool existenCambiosEnCabezal(FacturaDeCompra facturaDeCompraInicial, bool isNuevaFactura)
        {
            return this.vm.existenCambiosEnCabezal(facturaDeCompraInicial, isNuevaFactura);
        }

        public void setTipoCambioInicio(FacturaDeCompra facturaDeCompra)
        {
            this.vm.setTipoCambioInicio(facturaDeCompra);
        }

        public void setTipoCambioVacio()
        {
            this.vm.setTipoCambioVacio();
        }

        public void setTipoCambioPromedio(decimal tipoCambioProm)
        {
            this.vm.setTipoCambioPromedio(tipoCambioProm);
        }


        public void setTotalFactura(decimal importeTotal)
        {
            this.vm.ImporteTotal = importeTotal;
            // The approval state can depend on the total, so the label is recomputed after every
            // total change.
            this.setEstadoAprobacionInfo();
        }

        public void setFechaFactura(DateTime fechaNueva)
        {
            this.vm.FacturaFecha = fechaNueva;
        }

        public void setNroFactura(string nroFactura)
        {
            this.vm.FacturaNumero = nroFactura;
        }

        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            this.vm.objectToScreen(facturaDeCompra);
            // For the special client, an invoice that already has an accounting date can no longer
            // be locked or unlocked from this screen.
            if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                if (this.vm.FechaContabilizacion != DateUtil.NullValueGenexus)
                    this.vm.EstaHabilitadoBloqueo = false;
            // Cargar imagen por defecto en el encabezado.
            if (facturaDeCompra.ImagenPorDefecto != null)
            {
                try
                {
                    Image image = new Image();
                    BitmapImage bi = new BitmapImage();
                    // The stored bytes are decoded by BitmapImage.SetSource. If decoding fails,
                    // the catch shows the default silhouette instead.
                    MemoryStream ms = new MemoryStream(facturaDeCompra.ImagenPorDefecto);

                    bi.SetSource(ms);
                    ImagenPorDefecto.Source = bi;
                }
                catch
                {
                    //Si no tiene imagen le mostramos silueta vacía
                    BitmapImage bi = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    ImagenPorDefecto.Source = bi;
                }
            }
            else
            {
                //Si no tiene imagen le mostramos silueta vacía
                BitmapImage bi = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                ImagenPorDefecto.Source = bi;
            }
        }

        public void screenToObject(ref FacturaDeCompra facturaDeCompra)
        {
            this.vm.screenToObject(ref facturaDeCompra);
        }


        #endregion Funcionalidad

        /// <summary>
        /// Has nothing to release and always reports success to the screen manager.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Does nothing until the control has loaded. Loaded calls it again itself, so calls made
        /// before then are not lost. Estilizar.recorrerControles walks the content tree to apply
        /// styles.
        /// </summary>
        public void regionalizar()
        {
            if (this.isLoaded)
                Estilizar.recorrerControles(this.Content);
        }

        #region Eventos

        private void ckbBloqueado_Checked(object sender, RoutedEventArgs e)
        {
            // Acts only on a loaded invoice that is not yet locked (FechaBloqueo still the null
            // date). Programmatic checks during loading therefore do nothing.
            if (this.vm.FacturaCargada && this.vm.FechaBloqueo == DateUtil.NullValueGenexus)
                if (UserInfo.ClientePropietarioBaseDeDatos.ToUpper() == "CALNELIN")
                {
                    if (this.vm.FechaContabilizacion == DateUtil.NullValueGenexus)
                        if (this.vm.FacturaFecha < new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, 1))
                        {
                            ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox("Bloqueo de Factura", "¿Desea bloquear la factura actual?", Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNo);
                            messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedBloquear);
                            messageBox.Show();
                        }
                        else
                            this.vm.FechaBloqueo = DateTime.UtcNow;
                    else
                        this.vm.FechaBloqueo = DateTime.UtcNow;
                }
                else
                    this.vm.FechaBloqueo = DateTime.UtcNow;
        }

        /// <summary>
        /// The dialog's close callback. Only Yes stamps the lock date and calls the view model to
        /// lock the invoice. An exception is passed to InformException for the view model to
        /// report.
        /// </summary>
        private void OnMessageBoxClosedBloquear(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (result == System.Windows.MessageBoxResult.Yes)
                        {
                            this.vm.FechaBloqueo = DateTime.UtcNow;
                            this.vm.bloquearFacturaDeCompra();
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Unlocking asks for confirmation every time the loaded invoice has a lock date.
        /// </summary>
        private void ckbBloqueado_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.vm.FacturaCargada && this.vm.FechaBloqueo != DateUtil.NullValueGenexus)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox("Desbloqueo de Factura", "¿Desea desbloquear la factura actual?", Constantes.InformMessageType.Question, Constantes.InformMessageButton.YesNo);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.OnMessageBoxClosedDesbloquear);
                messageBox.Show();
            }
        }

        /// <summary>
        /// On Yes, resets FechaBloqueo to the null-date value and asks the view model to unlock. No
        /// leaves the stored lock date as it was.
        /// </summary>
        private void OnMessageBoxClosedDesbloquear(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        if (result == System.Windows.MessageBoxResult.Yes)
                        {
                            this.vm.FechaBloqueo = DateUtil.NullValueGenexus;
                            this.vm.desbloquearFacturaDeCompra();
                        }
                        break;
                    case MessageBoxResult.No:
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        #endregion
    }
}
