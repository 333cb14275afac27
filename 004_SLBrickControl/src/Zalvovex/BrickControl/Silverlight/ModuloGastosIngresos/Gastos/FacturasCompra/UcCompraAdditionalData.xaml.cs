/*
 * Code-behind of the user control for a purchase invoice's additional data: Comentarios,
 * Referencia1, Referencia2 and Bultos. init must run first; it sets the shared
 * FacturasCompraEditCabViewModel as data context, and objectToScreen and screenToObject pass the
 * invoice straight through to it. Each text box pushes its text to the view model when it loses
 * focus, and the control styles itself once, on its first load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra;
using Zalvovex.Renrerix.Core.ImputacionCostos.Facturas;
using Zalvovex.Renrerix.Core.Terceros;
using System.Windows.Browser;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcCompraAdditionalData : UserControl
    {
        private FacturasCompraEditCabViewModel vm;

        /// <summary>
        /// Must be called before any other member, because the focus handlers and the pass-through
        /// methods use vm directly.
        /// </summary>
        public void init(FacturasCompraEditCabViewModel vm)
        {
            this.vm = vm;
            LayoutRoot.DataContext = vm;
        }

        #region Constructor y Load/Unload

        public UcCompraAdditionalData()
        {
            InitializeComponent();

            //Suscripción de eventos
            this.textBoxComentarios.LostFocus += new RoutedEventHandler(textBoxComentarios_LostFocus);
            this.textBoxBultos.LostFocus += new RoutedEventHandler(textBoxBultos_LostFocus);
            this.textBoxReferencia2.LostFocus += new RoutedEventHandler(textBoxReferencia2_LostFocus);
            this.textBoxReferencia1.LostFocus += new RoutedEventHandler(textBoxReferencia1_LostFocus);
            
            // Styling waits until the first Loaded event sets this flag.
            this.loaded = false;
        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Loaded can fire more than once, for example when the control is added to the tree again;
        /// the flag keeps styling to the first time. Errors are shown in a message window instead
        /// of propagating.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded)
                {
                    return;
                }
                this.loaded = true;

                this.regionalizar();
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        #endregion LayoutUpdated/Load/Unload

        private bool loaded;

        /// <summary>
        /// Does nothing before the first load, so calling it early has no effect on Content.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        public void objectToScreen(FacturaDeCompra facturaDeCompra)
        {
            vm.objectToScreen(facturaDeCompra);
        }

        public void screenToObject(ref FacturaDeCompra facturaDeCompra)
        {
            vm.screenToObject(ref facturaDeCompra);
        }


        #region Eventos

        /// <summary>
        /// Writes the text to vm only when it differs, so the view-model setter is not run for an
        /// unchanged value. Errors from the setter go to vm.InformException rather than escaping
        /// the event.
        /// </summary>
        void textBoxComentarios_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox textBox = sender as TextBox;
                    if (textBox != null)
                    {
                        if (vm.Comentarios == textBox.Text)
                        {
                            return;
                        }
                        vm.Comentarios = textBox.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Same pattern as textBoxComentarios_LostFocus, applied to Referencia1.
        /// </summary>
        void textBoxReferencia1_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox textBox = sender as TextBox;
                    if (textBox != null)
                    {
                        if (vm.Referencia1 == textBox.Text)
                        {
                            return;
                        }
                        vm.Referencia1 = textBox.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Same pattern as textBoxComentarios_LostFocus, applied to Referencia2.
        /// </summary>
        void textBoxReferencia2_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox textBox = sender as TextBox;
                    if (textBox != null)
                    {
                        if (vm.Referencia2 == textBox.Text)
                        {
                            return;
                        }
                        vm.Referencia2 = textBox.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// The raw text is assigned to Bultos unchanged; nothing is parsed here.
        /// </summary>
        void textBoxBultos_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox textBox = sender as TextBox;
                    if (textBox != null)
                    {
                        if (vm.Bultos == textBox.Text)
                        {
                            return;
                        }
                        vm.Bultos = textBox.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        #endregion

        #region Métodos publicos

        /// <summary>
        /// Enabling and disabling goes through the view model's DatosAdicionalesEnabled rather than
        /// through the controls themselves.
        /// </summary>
        public void habilitarCampos(bool habilitar)
        {
			vm.DatosAdicionalesEnabled = habilitar;
        }
        #endregion

    }
}
