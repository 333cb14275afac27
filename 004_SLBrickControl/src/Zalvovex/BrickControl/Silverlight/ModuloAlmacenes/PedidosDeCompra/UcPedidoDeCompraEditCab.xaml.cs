using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Terceros;
using System.IO;
using System.Xml.Serialization;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    /// <summary>
    /// Esta clase muestra la pantalla del PedidoDeCompraEdit la parte del cabecero.
    /// </summary>
    public partial class UcPedidoDeCompraEditCab : UserControl, IUserControlManager
    {
        public PedidoDeCompraEditCabViewModel vm;

        private bool isLoaded;
        private bool isEmpresaFocused;

        /// <summary>
        /// Evento lanzado al obtener el tipo de cambio.
        /// </summary>
        public event EventHandler OnGetTipoDeCambio;

        /// <summary>
        /// Evento lanzado al obtener la dirección de entrega.
        /// </summary>
        public event EventHandler OnGetDireccionDeEntrega;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UcPedidoDeCompraEditCab()
        {
            InitializeComponent();

            // Establecemos los valores del modelo de la pantalla.
            this.vm = (PedidoDeCompraEditCabViewModel)this.Resources["ViewModel"];

            // Se indica al ViewModel que se ha inicializado.
            this.vm.init(this.Dispatcher, this.ScreenId);

            this.isLoaded = false;
            this.isEmpresaFocused = false;
        }

        /// <summary>
        /// Evento saltado cuando se carga la pantalla.
        /// </summary>
        /// <param name="sender">Origen del evento.</param>
        /// <param name="e">Evento origen.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.isLoaded)
                {
                    return;
                }

                this.isLoaded = true;
                regionalizar();

                if (this.isEmpresaFocused)
                {
                    this.ucCodeDescriptionEmpresas.Focus();
                }
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox ucZalvovexMessageBox = new UcZalvovexMessageBox();
                ucZalvovexMessageBox.showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Evento saltado cuando se cambia la Layout de la pantalla.
        /// </summary>
        /// <param name="sender">Origen del evento.</param>
        /// <param name="e">Evento origen.</param>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            try
            {
                //Suprimo el estabulador del expander
                if (VisualTreeHelper.GetChildrenCount(this.expander) > 0)
                {
                    FrameworkElement borderExpander = VisualTreeHelper.GetChild(this.expander, 0) as FrameworkElement;

                    if (borderExpander != null)
                    {
                        Control headerButton = borderExpander.FindName("HeaderButton") as Control;

                        if (headerButton != null)
                        {
                            headerButton.IsTabStop = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UcZalvovexMessageBox ucZalvovexMessageBox = new UcZalvovexMessageBox();
                ucZalvovexMessageBox.showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Método para conseguir el modelo de la pantalla.
        /// </summary>
        /// <returns>Modelo de la pantalla.</returns>
        public PedidoDeCompraEditCabViewModel getViewModel()
        {
            return this.vm;
        }

        /// <summary>
        /// Método para asignar los valores por defecto de la pantalla.
        /// </summary>
        /// <param name="monedaCodigo">Código de la moneda por defecto.</param>
        public void asignarValoresPorDefecto(string monedaCodigo)
        {
            this.vm.asignarValoresPorDefecto(monedaCodigo);
        }

        /// <summary>
        /// Método para habilitar la screen cuando se esta editando un pedido.
        /// </summary>
        /// <param name="isNuevoPedido">Indica si se esta en modo de alta, true, o esta modificando un pedido, false.</param>
        public void habilitarEdicion(Boolean isNuevoPedido)
        {
            vm.habilitarEdicion(isNuevoPedido);
            isEmpresaFocused = vm.EmpresaCodigoEnabled;
        }

        /// <summary>
        /// Método para capturar el tipo de cambio haciendo click sobre un botón o efectuando cambios
        /// en el tipo de moneda o bien al cargar un documento.
        /// </summary>
        /// <param name="isNuevoPedido">Indica si esta dando de alta un pedido o lo esta modificando.</param>
        /// <param name="monedaSeleccionada">Tipo de moneda susceptible de cambio o ya seleccionada.</param>
        /// <param name="monedaOriginal">Tipo de moneda incial parar esta pedido.</param>
        /// <returns>True si el estado es correcto, false en caso contrario.</returns>
        public Boolean getTipoDeCambio(Boolean isNuevoPedido, string monedaSeleccionada, string monedaOriginal)
        {
            return vm.getTipoDeCambio(isNuevoPedido,
                                      monedaSeleccionada,
                                      monedaOriginal,
                                      OnGetTipoDeCambio);
        }

        /// <summary>
        /// Método para asignar un error al número de pedido.
        /// </summary>
        /// <param name="numPedido">Número de pedido generado.</param>
        /// <param name="error">Mensaje de error del número de pedido.</param>
        public void setErrorNroPedido(String numPedido, String error)
        {
            if (!String.IsNullOrEmpty(numPedido))
            {
                vm.PedidoNumero = numPedido;
            }
            vm.ErrorTypeNroPedido = "Error";
            vm.ErrorNroPedido = error;
        }

        /// <summary>
        /// Método para asignar un pedido confirmado a esta pantalla.
        /// </summary>
        /// <param name="pedidoDeCompra">Pedido que se ha confirmado.</param>
        public void setPedidoConfirmado(PedidoDeCompra pedidoDeCompra)
        {
            this.vm.PedidoNumero = pedidoDeCompra.Numero;
            this.vm.NroCorrelativo = pedidoDeCompra.NroCorrelativo;
            this.vm.DireccionDeEntrega = pedidoDeCompra.DireccionDeEntrega;

            this.vm.ProveedorCodigoEnabled = pedidoDeCompra.todasLineasTotPendiente();
            this.vm.MonedaPedidoEnabled = pedidoDeCompra.todasLineasTotPendiente();
        }

        /// <summary>
        /// Método para asignar un pedido en el que se han deshecho todas sus relaciones a esta pantalla.
        /// </summary>
        /// <param name="pedidoDeCompra">Pedido</param>
        public void setRelacionesDeshechas(PedidoDeCompra pedidoDeCompra)
        {
            this.vm.ProveedorCodigoEnabled = pedidoDeCompra.todasLineasTotPendiente();
            this.vm.MonedaPedidoEnabled = pedidoDeCompra.todasLineasTotPendiente();
        }

        /// <summary>
        /// Método para asignar el código de la empresa.
        /// </summary>
        /// <param name="codigoEmpresa">Código de la empresa.</param>
        public void setCodigoEmpresaBCtl(string codigoEmpresa)
        {
            this.vm.EmpresaCodigo = codigoEmpresa;
        }

        /// <summary>
        /// Método para establecer la información de la empresa.
        /// </summary>
        /// <param name="empresaBCtl">Empresa BCtl</param>
        public void setEmpresaInfo(EmpresaBCtl empresaBCtl)
        {
            this.vm.setEmpresaInfo(empresaBCtl);
        }

        /// <summary>
        /// Método para establecer el color de la empresa.
        /// </summary>
        /// <param name="colorEmpresa">Color de empresa</param>
        public void setEmpresaColor(Color colorEmpresa)
        {
            this.vm.EmpresaColor = new SolidColorBrush(colorEmpresa);
        }

        /// <summary>
        /// Método para establecer la información del proveedor.
        /// </summary>
        /// <param name="proveedorBCtl">Proveedor BCtl</param>
        public void setProveedorInfo(ProveedorBCtl proveedorBCtl)
        {
            this.vm.setProveedorInfo(proveedorBCtl);
        }

        /// <summary>
        /// Método para asignar una moneda a la pantalla.
        /// </summary>
        /// <param name="moneda">Moneda a asignar a la pantalla.</param>
        public void setMonedaInfo(Moneda moneda)
        {
            this.vm.setMonedaInfo(moneda);
        }

        /// <summary>
        /// Método para asignar el código y descrición de la forma de pago.
        /// </summary>
        /// <param name="formaPago">Entidad de las forma de pago.</param>
        public void setFormaPagoInfo(FormaDePago formaPago)
        {
            this.vm.setFormaPagoInfo(formaPago);
        }

        /// <summary>
        /// Método para asignar el código y descrición del tipo de pedido de compra.
        /// </summary>
        /// <param name="pedidoDeCompraTipo">Entidad del tipo de pedido de compra.</param>
        public void setPedidoDeCompraTipoInfo(PedidoDeCompraTipo pedidoDeCompraTipo)
        {
            this.vm.setPedidoDeCompraTipoInfo(pedidoDeCompraTipo);
        }

        /// <summary>
        /// Método para asignar el código y descrición del tipo de embalaje de pedido de compra.
        /// </summary>
        /// <param name="pedidoDeCompraEmbalajeTipo">Entidad del tipo de embalaje de pedido de compra.</param>
        public void setPedidoDeCompraEmbalajeTipoInfo(PedidoDeCompraEmbalajeTipo pedidoDeCompraEmbalajeTipo)
        {
            this.vm.setPedidoDeCompraEmbalajeTipoInfo(pedidoDeCompraEmbalajeTipo);
        }

        /// <summary>
        /// Método para validar el pedido de compra de cabecera.
        /// </summary>
        /// <returns>True si es válido, false en caso contrario.</returns>
        public Boolean isValidPedidoDeCompraCab()
        {
            Boolean isValid = this.vm.isValidPedidoDeCompraCab();

            if (!isValid)
            {
                // Validamos los UScontrol para asociarle el "wathermark" adecuado en 
                // el caso de no rellenar su información.
                this.ucCodeDescriptionEmpresas.validate();
                this.ucCodeDescriptionProveedores.validate();
                this.ucCodeDescripcionMonedas.validate();
            }

            return isValid;
        }

        /// <summary>
        /// Método para comprobar si hay cambios en el cabezal y realizar la comprobación para el fin del proyecto
        /// como venía anteriormente.
        /// </summary>
        /// <param name="pedidoDeCompraIni">Entidad del pedido a editar.</param>
        /// <param name="isNuevoPedido">Indica si el pedido es nuevo o se esta modificando, true alta, false modificación.</param>
        /// <returns>True si existen cambios en el cabezal, false en caso contrario.</returns>
        public Boolean existenCambiosEnCabezal(PedidoDeCompra pedidoDeCompraIni, Boolean isNuevoPedido)
        {
            return this.vm.existenCambiosEnCabezal(pedidoDeCompraIni, isNuevoPedido);
        }

        /// <summary>
        /// Operación para asignar la moneda y valor del cambio inicial.
        /// </summary>
        /// <param name="pedidoDeCompra">Pedido de compra de cabecera.</param>
        public void setMonedaYTipoCambioInicio(PedidoDeCompra pedidoDeCompra)
        {
            this.vm.setMonedaYTipoCambioInicio(pedidoDeCompra);

            //Se asigna el foco al control de la moneda
            this.ucCodeDescripcionMonedas.Focus();
        }

        /// <summary>
        /// Operación para asignar la información del tipo de cambio de la moneda seleccionada.
        /// </summary>
        /// <param name="pedidoDeCompra">Información del tipo de cambio de la moneda.</param>
        public void setTipoCambioInicio(PedidoDeCompra pedidoDeCompra)
        {
            this.vm.setTipoCambioInicio(pedidoDeCompra);
        }

        /// <summary>
        /// Método para asignar un nuevo importe.
        /// </summary>
        /// <param name="importe">Importe a asignar.</param>
        public void setImporteTotal(decimal importe)
        {
            this.vm.ImporteTotal = importe;
        }

        /// <summary>
        /// Método para asignar una nueva fecha al pedido.
        /// </summary>
        /// <param name="fechaNueva">Nueva fecha.</param>
        public void setFechaPedido(DateTime fechaNueva)
        {
            this.vm.PedidoFecha = fechaNueva;
        }

        /// <summary>
        /// Método para conseguir la dirección de entrega.
        /// </summary>
        public void getDireccionDeEntrega()
        {
            this.vm.getDireccionDeEntrega(OnGetDireccionDeEntrega);
        }

        /// <summary>
        /// Método para comprobar si está habilitada la "ComboBox" de los proyectos.
        /// </summary>
        /// <returns>True si está habilitada, false en caso contrario.</returns>
        public Boolean isEnabledTiposProyectos()
        {
            return this.vm.ProyTiposAsigEnabled;
        }

        /// <summary>
        /// Método para pasar la entidad al vide de la pantalla.
        /// </summary>
        /// <param name="pedidoDeCompra">Entidad del pedido de compra.</param>
        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            this.vm.objectToScreen(pedidoDeCompra);
            this.vm.ProveedorCodigoEnabled = pedidoDeCompra.todasLineasTotPendiente();
            this.vm.MonedaPedidoEnabled = pedidoDeCompra.todasLineasTotPendiente();

            // Establecemos la imagen de "Default" de la empresa.
            if (pedidoDeCompra.ImagenPorDefecto != null)
            {
                try
                {
                    BitmapImage bitmapImage = new BitmapImage();
                    MemoryStream stream = new MemoryStream(pedidoDeCompra.ImagenPorDefecto);
                    bitmapImage.SetSource(stream);
                    ImagenPorDefecto.Source = bitmapImage;
                }
                catch 
                {
                    BitmapImage bitmapImageClient = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                    ImagenPorDefecto.Source = bitmapImageClient;
                }
            }
            else
            {
                BitmapImage bitmapImageClient = new BitmapImage(new Uri("/SolnoRen;component/Imagenes/General/silueta.png", UriKind.Relative));
                ImagenPorDefecto.Source = bitmapImageClient;
            }                
        }

        /// <summary>
        /// Método para pasar el vide a la entidad de la pantalla.
        /// </summary>
        /// <param name="pedidoDeCompra">Entidad del pedido de compra.</param>
        public void screenToObject(ref PedidoDeCompra pedidoDeCompra)
        {
            this.vm.screenToObject(ref pedidoDeCompra);
        }

        /// <summary>
        /// Método para el Dispose de la pantalla.
        /// </summary>
        /// <returns>True o bien se realiza el Dispose en caso contrario false.</returns>
        public Boolean Dispose()
        {
            return true;
        }

        /// <summary>
        /// Método para conseguir el nombre de la pantalla.
        /// </summary>
        /// <returns>Nombre de la pantalla.</returns>
        public String getName()
        {
            return base.Name;
        }

        /// <summary>
        /// Método para regionalizar la pantalla.
        /// </summary>
        public void regionalizar()
        {
            if (this.isLoaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId
        {
            get;
            set;
        }
    }
}
