/*
 * Shows purchase orders as a list view and an edit view that swap inside a transition control,
 * which is placed in the first tile of xamTileView. On first load it builds the list control and
 * subscribes to its new, edit and double-click events. It then starts the global data load on the
 * view model, and the list loads its orders only when OnEndCargaDatosGlobales fires. Every new or
 * edit request builds a fresh edit control, puts it in slot 1 of the transition control and shows
 * it. The edit control's saved, deleted, create-new and closed events update the list or go back
 * to the previous view. activeForm and vm.PedidosHeader follow which view is showing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Infragistics.Controls.Grids;
using Infragistics.Collections;
using Zalvovex.BrickControl.Auxiliares;
using Infragistics.Controls.Layouts;


namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompra : UserControl, IUserControlManager
    {
        private ZalvovexTransitionControl transitionControl;
        private PedidoDeCompraViewModel vm;
        /// <summary>
        /// These field initializers translate the texts once, when the control is constructed, so a
        /// later language change does not update them.
        /// </summary>
        private String TITLE_LIST = Utility.Translator.Translate("Listado de Pedidos de Compra");
        private String TITLE_EDIT = Utility.Translator.Translate("Pedido de Compra");
        private String TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private String MESSAGE_CONFITM = Utility.Translator.Translate("¿Desea guardar los cambios antes de continuar?");

        private UcPedidoDeCompraList ucPedidoDeCompraList;
        private UcPedidoDeCompraEdit ucPedidoDeCompraEdit;
        /// <summary>
        /// Set to List or Edit on every switch between the two views.
        /// </summary>
        private ActiveForm activeForm;

        private bool isLoaded;
        private bool isClosing;

        public string ScreenId { get; set; }

        public UcPedidoDeCompra()
        {
            InitializeComponent();
            // Uses the instance declared as the "ViewModel" resource in XAML, so the bindings and
            // this code share one view model.
            vm = (PedidoDeCompraViewModel)this.Resources["ViewModel"];

            // The animation type, duration and enabled flag are taken from ScreenManager.
            transitionControl = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);

            isLoaded = false;
            isClosing = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree, and this guard
                // keeps the setup from running twice.
                if (isLoaded) return;
                isLoaded = true;

                // Runs after isLoaded is set, because regionalizar does nothing while isLoaded is
                // false.
                regionalizar();

                // The list receives ScreenId, which it uses to look up whether a video tutorial
                // exists.
                ucPedidoDeCompraList = new UcPedidoDeCompraList(this.ScreenId);
                ucPedidoDeCompraList.ButtonNewClick += new EventHandler<RoutedEventArgs>(ucPedidoDeCompraList_OnCreateNew);
                ucPedidoDeCompraList.ButtonEditClick += new EventHandler<RoutedEventArgs>(ucPedidoDeCompraList_OnEditSelected);
                // The edit button and a row double-click both go to the same handler, because its
                // EventArgs parameter accepts either argument type.
                ucPedidoDeCompraList.RowDoubleClick += new EventHandler<GridManager.DoubleClickRowEventArgs>(ucPedidoDeCompraList_OnEditSelected);

                // Marks the list busy before global data starts loading, but only when the user's
                // CargarDatosGrid flag is true.
                ucPedidoDeCompraList.esperarCargaDatosGlobales();
                vm.init(this.Dispatcher, ScreenId);
                vm.cargarDatosGlobales();
                // Order loading waits until the view model reports that global data has finished
                // loading.
                vm.OnEndCargaDatosGlobales += new EventHandler<EventArgs>(ViewModel_OnEndCargaDatosGlobales);

                activeForm = ActiveForm.List;
                vm.PedidosHeader = TITLE_LIST;

                transitionControl.addItem(ucPedidoDeCompraList);
                // The placeholder fills slot 1 so that showPedidoDeCompraEdit can later replace it
                // with setItemAt(1, ...).
                transitionControl.addItem(new object());

                ((xamTileView.Items[0] as XamTile).Content as Grid).Children.Add(transitionControl);
            }
            catch (Exception ex)
            {
                // Errors are reported through the view model instead of being rethrown from the
                // event handler.
                vm.InformException = ex;
            }
        }

        private void ViewModel_OnEndCargaDatosGlobales(object sender, EventArgs e)
        {
            // The list loads orders only when CargarDatosGrid is true, and otherwise it just
            // clears its busy state.
            ucPedidoDeCompraList.loadPedidosDeCompra();
        }

        private void ucPedidoDeCompraList_OnCreateNew(object sender, EventArgs e)
        {
            showPedidoDeCompraEdit(true, null);
        }

        private void ucPedidoDeCompraList_OnEditSelected(object sender, EventArgs e)
        {
            try
            {
                // The selection comes from the list's view model, and nothing opens when no order
                // is selected.
                PedidoDeCompra PedidoDeCompra = ucPedidoDeCompraList.getPedidoSeleccionado();
                if (PedidoDeCompra != null)
                {
                    // Opens the editor in non-new mode first, then loads the selected order into
                    // that new editor instance.
                    showPedidoDeCompraEdit(false, null);
                    ucPedidoDeCompraEdit.editPedidoDeCompra(PedidoDeCompra);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Each call builds a new editor and subscribes to its events, and the new editor replaces
        /// whatever was in slot 1 before.
        /// </summary>
        private void showPedidoDeCompraEdit(Boolean isNuevoTraspaso, EmpresaBCtl empresaBCtl)
        {
            try
            {
                ucPedidoDeCompraEdit = new UcPedidoDeCompraEdit();
                ucPedidoDeCompraEdit.habilitarEdicion(isNuevoTraspaso);
                // A company is passed only for a new order and only when one is known, as happens
                // when create-new is raised from an editor.
                if (isNuevoTraspaso && empresaBCtl != null)
                {
                    ucPedidoDeCompraEdit.setEmpresaBCtl(empresaBCtl);
                }
                // The editor receives vm.TiposIva as loaded by the view model.
                ucPedidoDeCompraEdit.setTiposIva(vm.TiposIva);
                ucPedidoDeCompraEdit.OnSaved += new EventHandler<EventArgs>(ucPedidoDeCompraEdit_OnSaved);
                ucPedidoDeCompraEdit.OnCreateNew += new EventHandler<RoutedEventArgs>(ucPedidoDeCompraEdit_OnCreateNew);
                ucPedidoDeCompraEdit.OnDeleted += new EventHandler<EventArgs>(ucPedidoDeCompraEdit_OnDeleted);
                ucPedidoDeCompraEdit.OnClosed += new EventHandler<RoutedEventArgs>(ucPedidoDeCompraEdit_OnClosed);

                transitionControl.setItemAt(1, ucPedidoDeCompraEdit);

                // The transition settings are read again from ScreenManager on each switch, so
                // changed settings apply to the next switch.
                transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                transitionControl.mostrar(1);
                activeForm = ActiveForm.Edit;
                vm.PedidosHeader = TITLE_EDIT;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucPedidoDeCompraEdit_OnCreateNew(object sender, RoutedEventArgs e)
        {
            // If the sender is not an EmpresaBCtl, the cast yields null and the new editor gets no
            // company.
            showPedidoDeCompraEdit(true, sender as EmpresaBCtl);
        }

        private void ucPedidoDeCompraEdit_OnSaved(object sender, EventArgs e)
        {
            // Normally a save refreshes that order in the list; while isClosing is true, the save
            // closes the screen through vm.Close instead.
            if (isClosing == false)
            {
                ucPedidoDeCompraList.actualizarListado(sender as PedidoDeCompra);
            }
            else
            {
                vm.Close();
            }
        }

        private void ucPedidoDeCompraEdit_OnDeleted(object sender, EventArgs e)
        {
            // The sender carries the deleted order, which is removed from the list.
            ucPedidoDeCompraList.eliminarDeListado(sender as PedidoDeCompra);
        }

        private void ucPedidoDeCompraEdit_OnClosed(object sender, RoutedEventArgs e)
        {
            try
            {
                // Goes back to the previously shown item, which is the list in slot 0.
                transitionControl.mostrarAnterior();
                activeForm = ActiveForm.List;
                vm.PedidosHeader = TITLE_LIST;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Always returns true and releases nothing.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        #region private enum ActiveForm
        private enum ActiveForm
        {
            List,
            Edit
        }
        #endregion

        #region private void OnMessageBoxClosed(MessageBoxResult result)
        private void OnMessageBoxClosed(MessageBoxResult result)
        {
        }
        #endregion

        #region public string getName()

        /// <summary>
        /// Devuelve el nombre del control
        /// </summary>
        /// <returns>El nombre del control</returns>
        public string getName()
        {
            // Returns the Name assigned to the control, for example in XAML.
            return this.Name;
        }
        #endregion

        #region public void regionalizar()

        /// <summary>
        /// Método para regionalizar el control
        /// </summary>
        public void regionalizar()
        {
            // Walks the child controls only after load, so a call made before Loaded has no
            // effect.
            if (isLoaded)
                Estilizar.recorrerControles(base.Content);
        }
        #endregion
    }
}
