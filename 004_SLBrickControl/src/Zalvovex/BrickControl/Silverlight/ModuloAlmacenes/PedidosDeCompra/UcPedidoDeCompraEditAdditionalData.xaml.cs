/*
 * Shows and edits extra header fields of a purchase order, bound to a
 * PedidoDeCompraEditCabViewModel that the caller supplies through init. Five text boxes copy their
 * text into the view model when they lose focus, and only when the text has changed. Errors from
 * those copies go to vm.InformException instead of being thrown. Two combo boxes are filled once
 * in the constructor. Loading the control triggers one styling pass. Loading and saving the order
 * go straight to the view model, so init must run before any of this.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.BrickControl.Silverlight.Estilos;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompraEditAdditionalData : UserControl
    {
        /// <summary>
        /// Set only by init. Every focus handler, objectToScreen and screenToObject dereference it,
        /// so it must be set before the user can edit or the order is loaded.
        /// </summary>
        PedidoDeCompraEditCabViewModel vm;
        /// <summary>
        /// Stays false until the first Loaded event, so regionalizar does nothing before then and
        /// styling runs only once.
        /// </summary>
        bool loaded;

        public UcPedidoDeCompraEditAdditionalData()
        {
            InitializeComponent();
            // LostFocus pushes each value once, when editing of the box ends, rather than on every
            // keystroke.
            textBoxFormaPagoDescripcionManual.LostFocus += new RoutedEventHandler(textBoxFormaPagoDescripcionManual_LostFocus);
            textBoxDireccionEntregaManual.LostFocus += new RoutedEventHandler(textBoxDireccionEntregaManual_LostFocus);
            textBoxCodigoTrabajo.LostFocus += new RoutedEventHandler(textBoxCodigoTrabajo_LostFocus);
            textBoxFechaVencimientoDescripcionManual.LostFocus += new RoutedEventHandler(textBoxFechaVencimientoDescripcionManual_LostFocus);
            textBoxEquipo.LostFocus += new RoutedEventHandler(textBoxEquipo_LostFocus);

            // Each item's key is the stored code and its value is the translated label. The first
            // item has an empty key and a single-space label, so the box can show no choice.
            comboBoxCosteTransporte.Items.Add(new KeyValuePair<string, string>(string.Empty, " "));
            comboBoxCosteTransporte.Items.Add(new KeyValuePair<string, string>("DEBIDO", Utility.Translator.Translate("Debido")));
            comboBoxCosteTransporte.Items.Add(new KeyValuePair<string, string>("PAGADO", Utility.Translator.Translate("Pagado")));

            // Same layout as the transport-cost box: a blank entry, then TOTAL and PARCIAL with
            // translated labels.
            comboBoxEntregaParcial.Items.Add(new KeyValuePair<string, string>(string.Empty, " "));
            comboBoxEntregaParcial.Items.Add(new KeyValuePair<string, string>("TOTAL", Utility.Translator.Translate("Total")));
            comboBoxEntregaParcial.Items.Add(new KeyValuePair<string, string>("PARCIAL", Utility.Translator.Translate("Parcial")));

            loaded = false;
        }

        /// <summary>
        /// Binds the whole layout to the given view model. UcPedidoDeCompraEditCom takes the same
        /// view-model type through an identical init.
        /// </summary>
        public void init(PedidoDeCompraEditCabViewModel vm)
        {
            this.vm = vm;
            this.LayoutRoot.DataContext = vm;

        }

        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Loaded can fire again when the control is re-added to the visual tree, so the flag
        /// limits styling to the first time. Failures are shown in a message box.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!loaded)
                {
                    loaded = true;
                    this.regionalizar();
                }
            }
            catch (Exception ex)
            {
                new UcZalvovexMessageBox().showChildWindow(ex.Message);
            }
        }

        /// <summary>
        /// Public so a container can restyle on demand. It is a no-op until Loaded has set loaded,
        /// because Estilizar.recorrerControles walks this.Content.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Loading the order into the screen is done entirely by the view model.
        /// </summary>
        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            vm.objectToScreen(pedidoDeCompra);
        }

        /// <summary>
        /// The view model writes the edited values back into the caller's order through the ref
        /// parameter.
        /// </summary>
        public void screenToObject(ref PedidoDeCompra pedidoDeCompra)
        {
            vm.screenToObject(ref pedidoDeCompra);
        }

        /// <summary>
        /// If sender is not a TextBox nothing happens. Returning when the text equals the current
        /// value means the view-model setter runs only on a real change.
        /// </summary>
        void textBoxFormaPagoDescripcionManual_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox item = sender as TextBox;
                    if (item != null)
                    {
                        if (vm.FormaPagoDescripcionManual == item.Text)
                        {
                            return;
                        }
                        vm.FormaPagoDescripcionManual = item.Text;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are handed to the view model's InformException property instead
                    // of propagating out of the event handler.
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Same change-only copy as the payment-method box, targeting vm.Equipo.
        /// </summary>
        private void textBoxEquipo_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox item = sender as TextBox;
                    if (item != null)
                    {
                        if (vm.Equipo == item.Text)
                        {
                            return;
                        }
                        vm.Equipo = item.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Same change-only copy, targeting vm.FechaVencimientoDescripcionManual.
        /// </summary>
        void textBoxFechaVencimientoDescripcionManual_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox item = sender as TextBox;
                    if (item != null)
                    {
                        if (vm.FechaVencimientoDescripcionManual == item.Text)
                        {
                            return;
                        }
                        vm.FechaVencimientoDescripcionManual = item.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Same change-only copy, targeting vm.CodigoTrabajo.
        /// </summary>
        void textBoxCodigoTrabajo_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox item = sender as TextBox;
                    if (item != null)
                    {
                        if (vm.CodigoTrabajo == item.Text)
                        {
                            return;
                        }
                        vm.CodigoTrabajo = item.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }

        /// <summary>
        /// Same change-only copy, targeting vm.DireccionEntregaManual.
        /// </summary>
        void textBoxDireccionEntregaManual_LostFocus(object sender, RoutedEventArgs e)
        {
            lock (this)
            {
                try
                {
                    TextBox item = sender as TextBox;
                    if (item != null)
                    {
                        if (vm.DireccionEntregaManual == item.Text)
                        {
                            return;
                        }
                        vm.DireccionEntregaManual = item.Text;
                    }
                }
                catch (Exception ex)
                {
                    vm.InformException = ex;
                }
            }
        }
    }
}
