/*
 * Hosts a purchase-invoice screen that uses a transition control to switch between a list view in
 * slot 0 and an edit view in slot 1. On first load it builds the list, starts loading global data
 * through the view model and, once that finishes, has the list load invoices. Opening an invoice,
 * new or selected, builds a fresh edit control, wires its save, delete, close and new events back
 * here, and sets the header from the invoice type. Dispose asks for confirmation when the edit
 * view holds unconfirmed changes, and isClosing makes the resulting save close the view model
 * instead of refreshing the list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using FirstFloor.Documents;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Exceptions;


namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.FacturasCompra
{
    public partial class UcFacturasCompra : UserControl, Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager.IUserControlManager
    {
        #region Atributos

        /// <summary>
        /// Holds two slots: index 0 is the list, index 1 starts as a placeholder and is replaced by
        /// each new edit control.
        /// </summary>
        private ZalvovexTransitionControl transitionControl;

        /// <summary>
        /// Taken from the control's resources; it receives caught exceptions through
        /// InformException and holds the header text.
        /// </summary>
        private FacturasCompraViewModel vm;

        private UcFacturasCompraList ucFacturasCompraList;
        /// <summary>
        /// Replaced by a new instance on every showFacturaCompraEdit call and null until the first
        /// edit view opens, which is why Dispose checks it for null.
        /// </summary>
        private UcFacturasCompraEdit ucFacturasEdit;

        /// <summary>
        /// Any value other than List means the edit view is showing, which is the only case where
        /// Dispose may ask to confirm.
        /// </summary>
        private ActiveForm activeForm;

        /// <summary>
        /// Stops the Loaded setup from running twice and also gates regionalizar.
        /// </summary>
        private bool isLoaded;

        /// <summary>
        /// Set only when the user answers Yes in the close confirmation, so the save event that
        /// follows closes the view model instead of updating the list.
        /// </summary>
        private bool isClosing;
        /// <summary>
        /// Set from the selected invoice's approvals and passed to habilitarEdicion together with
        /// the payment due flag; reset to false for new invoices.
        /// </summary>
        private bool existeAprobaciones;

        #endregion

        #region Constructor

        /// <summary>Constructor.</summary>
        public UcFacturasCompra()
        {
            this.InitializeComponent();

            // The cast throws if the resource is missing or of another type, and the constructor
            // has no catch.
            this.vm = (FacturasCompraViewModel)this.Resources["ViewModel"];

            // Animation settings are read here, and showFacturaCompraEdit reapplies them before
            // each switch, so changes made in ScreenManager later still take effect.
            this.transitionControl = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);

            this.isLoaded = false;
            this.isClosing = false;
            this.existeAprobaciones = false;
        }

        #endregion

        #region Eventos

        /// <summary>Al cargar el control.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Failures are reported through the view model instead of escaping the Loaded event.
            try
            {
                if (this.isLoaded)
                {
                    return;
                }

                this.isLoaded = true;
                // isLoaded must already be true here, because regionalizar does nothing while it
                // is false.
                this.regionalizar();

                //lista
                this.ucFacturasCompraList = new UcFacturasCompraList(this.ScreenId);
                this.ucFacturasCompraList.CellDoubleClickEvent += new System.EventHandler<Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs>(ucFacturasCompraList_CellDoubleClickEvent);
                this.ucFacturasCompraList.ButtonNuevaClickEvent += new System.EventHandler<RoutedEventArgs>(ucFacturasCompraList_ButtonNuevaClickEvent);
                this.ucFacturasCompraList.ButtonEditClickEvent += new System.EventHandler<RoutedEventArgs>(ucFacturasCompraList_ButtonEditClickEvent);

                // The list is told to wait for global data, and the view model is initialised with
                // the dispatcher and screen id before it starts loading that data.
                this.ucFacturasCompraList.esperarCargaDatosGlobales();
                this.vm.init(this.Dispatcher, this.ScreenId);
                this.vm.cargarDatosGlobales();
                // When the global data has loaded, the handler below asks the list to load its
                // invoices.
                this.vm.OnEndCargaDatosGlobales += new EventHandler<EventArgs>(ViewModel_OnEndCargaDatosGlobales);

                this.activeForm = ActiveForm.List;
                this.vm.FacturasHeader = this.TITLE_LIST;
                // The list goes in slot 0, and the placeholder object added after it reserves slot
                // 1 so setItemAt(1, ...) has an item to replace.
                this.transitionControl.addItem(this.ucFacturasCompraList);

                //edición
                this.transitionControl.addItem(new object());

                ((Grid)((ContentControl)this.xamWebTileView.Items[0]).Content).Children.Add(this.transitionControl);
            }
            catch (System.Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        void ViewModel_OnEndCargaDatosGlobales(object sender, EventArgs e)
        {
            this.ucFacturasCompraList.loadFacturasDeCompra();
        }

        /// <summary>Double click en la lista.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucFacturasCompraList_CellDoubleClickEvent(object sender, Zalvovex.BrickControl.Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            // The double-click and the Edit button both take the same path.
            this.editFacturaCompraSeleccionada();
        }

        /// <summary>Botón nueva.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucFacturasCompraList_ButtonNuevaClickEvent(object sender, RoutedEventArgs e)
        {
            // The sender carries the invoice type; if it is not a string, tipoFactura is null and
            // the header falls into the receptions branch, because null equals neither "O" nor
            // "AO".
            this.showFacturaCompraEdit(true, false, sender as string, null);
        }

        /// <summary>Botón edición.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucFacturasCompraList_ButtonEditClickEvent(object sender, RoutedEventArgs e)
        {
            this.editFacturaCompraSeleccionada();
        }

        #endregion

        #region Métodos

        /// <summary>Editar facturaCompra seleccionada.</summary>
        private void editFacturaCompraSeleccionada()
        {
            try
            {
                // Null when nothing is selected, in which case nothing happens.
                FacturaDeCompra facturaDeCompraSeleccionada = this.ucFacturasCompraList.getFacturaCompraSeleccionada();
                if (facturaDeCompraSeleccionada != null)
                {
                    // Must be set before showFacturaCompraEdit, which reads it when enabling
                    // editing.
                    existeAprobaciones = facturaDeCompraSeleccionada.Aprobaciones.Count > 0;

                    this.showFacturaCompraEdit(false, facturaDeCompraSeleccionada.ExisteVencimientoPago, facturaDeCompraSeleccionada.TipoFactura, null);
                    // The edit control only exists after showFacturaCompraEdit has created it, so
                    // the invoice is loaded after that call.
                    this.ucFacturasEdit.editFacturaCompraSeleccionada(facturaDeCompraSeleccionada);
                }
            }
            catch (System.Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>Mostrar página edición facturaCompra.</summary>
        /// <param name="isNuevaFactura"></param>
        /// <param name="existeVencimientoPago"></param>
        /// <param name="tipoFactura"></param>
        /// <param name="empresaBCtl"></param>
        private void showFacturaCompraEdit(bool isNuevaFactura, bool existeVencimientoPago, string tipoFactura, EmpresaBCtl empresaBCtl)
        {
            try
            {
                // A new edit control is built for every invoice opened, and the invoice type is
                // fixed when it is constructed.
                this.ucFacturasEdit = new UcFacturasCompraEdit(tipoFactura);

                if (isNuevaFactura)
                {
                    // Clears the approvals flag that may be left over from the last invoice
                    // edited.
                    existeAprobaciones = false;
                }

                // The second argument is true when an existing invoice has a payment due date or
                // approvals; for a new invoice it is always false, since existeVencimientoPago is
                // false and existeAprobaciones was just reset.
                this.ucFacturasEdit.habilitarEdicion(isNuevaFactura, existeVencimientoPago || existeAprobaciones);
                this.ucFacturasEdit.vm.IsNuevaFactura = isNuevaFactura;

                // A company is applied only to new invoices started from the edit view's New
                // event; the list's Nueva button passes null.
                if (isNuevaFactura && empresaBCtl != null)
                {
                    this.ucFacturasEdit.setEmpresaBCtl(empresaBCtl);
                }

                // Document types and VAT types come from the global data that the view model
                // loaded at startup.
                this.ucFacturasEdit.setTiposDocumentos(this.vm.TiposDocumentos);
                this.ucFacturasEdit.setTiposIva(this.vm.TiposIva);
                this.ucFacturasEdit.OnSaveFacturaDeCompra += new System.EventHandler<System.EventArgs>(ucFacturasEdit_OnSaveFacturaDeCompra);
                this.ucFacturasEdit.OnDeleteFacturaDeCompra += new System.EventHandler<System.EventArgs>(ucFacturasEdit_OnDeleteFacturaDeCompra);
                this.ucFacturasEdit.OnCloseFacturaDeCompra += new System.EventHandler<RoutedEventArgs>(ucFacturasEdit_OnCloseFacturaDeCompra);
                this.ucFacturasEdit.OnNewFacturaDeCompra += new System.EventHandler<RoutedEventArgs>(ucFacturasEdit_OnNewFacturaDeCompra);

                // Puts the new edit control in slot 1, reapplies the animation settings and shows
                // that slot.
                this.transitionControl.setItemAt(1, this.ucFacturasEdit);
                this.transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                this.transitionControl.mostrar(1);

                // Header mapping: "O" gives the no-items title, "AO" gives the with-items title,
                // and any other value, null included, gives the receptions title.
                if (tipoFactura == "O")
                {
                    this.activeForm = ActiveForm.NoItems;
                    this.vm.FacturasHeader = this.TITLE_NOITEMS;
                }
                else if (tipoFactura == "AO")
                {
                    this.activeForm = ActiveForm.WithItems;
                    this.vm.FacturasHeader = this.TITLE_WITHITEMS;
                }
                else
                {
                    this.activeForm = ActiveForm.Receptions;
                    this.vm.FacturasHeader = this.TITLE_RECEPTIONS;
                }
            }
            catch (System.Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>Nueva factura.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucFacturasEdit_OnNewFacturaDeCompra(object sender, RoutedEventArgs e)
        {
            // The edit control is expected to raise this event with an object array holding the
            // invoice type at index 0 and the company at index 1.
            object[] datos = sender as object[];
            this.showFacturaCompraEdit(true, false, datos[0] as string, datos[1] as EmpresaBCtl);
        }

        /// <summary>Guardar.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucFacturasEdit_OnSaveFacturaDeCompra(object sender, System.EventArgs e)
        {
            // During a save started from the close confirmation, closing the view model takes the
            // place of the list refresh.
            if (!this.isClosing)
            {
                this.ucFacturasCompraList.actualizarListado(sender as FacturaDeCompra);
            }
            else
            {
                this.vm.Close();
            }
        }

        /// <summary>Borrar.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucFacturasEdit_OnDeleteFacturaDeCompra(object sender, System.EventArgs e)
        {
            // Removes the deleted invoice from the list view.
            this.ucFacturasCompraList.eliminarDeListado(sender as FacturaDeCompra);
        }

        /// <summary>Cerrar.</summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucFacturasEdit_OnCloseFacturaDeCompra(object sender, RoutedEventArgs e)
        {
            try
            {
                // Returns to the list slot and restores the list header.
                this.transitionControl.mostrarAnterior();
                this.activeForm = ActiveForm.List;
                this.vm.FacturasHeader = TITLE_LIST;
            }
            catch (System.Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        #endregion

        #region IUsercontrolManager

        /// <returns>El nombre del usercontrol.</returns>
        public string getName()
        {
            // Returns the control's Name as set in XAML.
            return this.Name;
        }

        /// <summary>Dispose.</summary>
        /// <returns>Si permite cerrar.</returns>
        public bool Dispose()
        {
            // True lets the host close at once; false defers the decision to the message box.
            bool close = true;

            // Confirmation is needed only when the edit view is showing and reports changes still
            // to be confirmed.
            if (this.activeForm != ActiveForm.List
                && this.ucFacturasEdit != null
                && this.ucFacturasEdit.existenCambiosPorConfirmar())
            {
                close = false;
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(this.TITLE_CONFIRM, this.MESSAGE_CONFITM,
                                                                   Constantes.InformMessageType.Question,
                                                                   Constantes.InformMessageButton.YesNoCancel, ChWinZalvovexMessageBox.FocusButton.No, false);
                msgBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(OnMessageBoxClosed);
                // Dispose returns false right after showing the box, and the answer is handled
                // later in OnMessageBoxClosed.
                msgBox.Show();
            }

            return close;
        }

        /// <summary>Al cerrar la ventana de confirmación.</summary>
        /// <param name="result"></param>
        private void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    // isClosing is set before saving so that the save event handler closes the
                    // view model instead of refreshing the list.
                    case MessageBoxResult.Yes:
                        //guarda
                        this.isClosing = true;
                        this.ucFacturasEdit.guardarFacturaDeCompra();
                        break;
                    // No closes without saving, while Cancel leaves the screen open on the edit
                    // view.
                    case MessageBoxResult.No:
                        //sale sin guardar
                        this.vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>Regionalizar el usercontrol.</summary>
        public void regionalizar()
        {
            // Before the first load this does nothing, since the content has not been built yet.
            if (this.isLoaded)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>ScreenId.</summary>
        public string ScreenId { get; set; }

        #endregion

        #region UcTextos

        /// <summary>
        /// Tracks which view is showing; the three edit values only choose the header and all count
        /// as the edit view for Dispose.
        /// </summary>
        private enum ActiveForm
        {
            List,
            WithItems,
            NoItems,
            Receptions,
        }

        /// <summary>
        /// These texts are translated once, when the control is constructed.
        /// </summary>
        private string TITLE_LIST = Utility.Translator.Translate("Listado de Facturas");
        private string TITLE_WITHITEMS = Utility.Translator.Translate("Factura con artículos");
        private string TITLE_NOITEMS = Utility.Translator.Translate("Factura sin artículos");
        private string TITLE_RECEPTIONS = Utility.Translator.Translate("Factura de Recepción de Materiales");
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("Desea guardar los cambios antes de continuar?");

        #endregion
    }
}
