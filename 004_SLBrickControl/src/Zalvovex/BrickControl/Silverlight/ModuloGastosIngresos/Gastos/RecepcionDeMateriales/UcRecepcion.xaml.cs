/*
 * Runs a material-reception screen with two panes, a list and an editor, which a transition
 * control swaps inside the first tile of the tile view. On first load it builds the list, hooks
 * its grid and button events and starts the view model's global data load; when that load ends,
 * the list fetches its receptions. Opening a reception, or creating one, builds a fresh editor in
 * slot 1 while the list stays in slot 0. The editor's save, delete, close and new events update
 * the list or switch panes. On exit, pending edits trigger a save prompt, and the isClosing flag
 * defers closing until the save event arrives.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.ImputacionCostos;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;

namespace Zalvovex.BrickControl.Silverlight.ModuloGastosIngresos.Gastos.RecepcionDeMateriales
{
    public partial class UcRecepcion : UserControl, IUserControlManager
    {
        /// <summary>
        /// Dispose reads this to decide whether it must check the editor for pending changes.
        /// </summary>
        private enum ActiveForm { List, Edit };

        ZalvovexTransitionControl transitionControl;
        RecepcionViewModel vm;
        UcRecepcionList ucRecepcionList;
        UcRecepcionEdit ucRecepcionEdit;
        ActiveForm activeForm;
        /// <summary>
        /// Makes the Loaded setup run once, even if the Loaded event is raised again.
        /// </summary>
        bool isLoaded;
        /// <summary>
        /// Set only when the user answers Yes on exit, so that the next save event closes the
        /// screen instead of refreshing the list.
        /// </summary>
        bool isClosing;

        private string TITLE_LIST = Utility.Translator.Translate("Listado de Recepciones");
        private string TITLE_EDIT = Utility.Translator.Translate("Recepción de Materiales");
        private string TITLE_CONFIRM = Utility.Translator.Translate("Confirmación");
        private string MESSAGE_CONFITM = Utility.Translator.Translate("Desea guardar los cambios antes de continuar?");

        public UcRecepcion()
        {
            InitializeComponent();
            // Uses the instance declared as the "ViewModel" resource, so the XAML bindings and
            // this code share one view model.
            vm = ((RecepcionViewModel)Resources["ViewModel"]);
            transitionControl = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
            isLoaded = false;
            isClosing = false;
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (isLoaded)
	                return;
                
                isLoaded = true;
                // Called after isLoaded is set, because regionalizar does nothing while isLoaded
                // is false.
                regionalizar();

                // Agregar el control Listado de Recepciones de materiales en el TileContainer
                ucRecepcionList = new UcRecepcionList(ScreenId);
                ucRecepcionList.CellDoubleClickEvent += new EventHandler<GridManager.DoubleClickRowEventArgs>(ucRecepcionList_CellDoubleClickEvent);
                ucRecepcionList.ButtonNuevaClickEvent += new EventHandler<RoutedEventArgs>(ucRecepcionList_ButtonNuevaClickEvent);
                ucRecepcionList.ButtonEditClickEvent += new EventHandler<RoutedEventArgs>(ucRecepcionList_ButtonEditClickEvent);
                // The list holds off loading here; the actual load starts from
                // ViewModel_OnEndCargaDatosGlobales.
                ucRecepcionList.esperarCargaDatosGlobales();
                
                vm.init(this.Dispatcher, ScreenId);
                vm.cargarDatosGlobales();
                // The handler is attached after cargarDatosGlobales is started, so the list loads
                // only if the end event is raised after this line.
                vm.OnEndCargaDatosGlobales += new EventHandler<EventArgs>(ViewModel_OnEndCargaDatosGlobales);
                
                activeForm = ActiveForm.List;
                vm.RecepcionHeader = TITLE_LIST;

                transitionControl.addItem(ucRecepcionList);
                // A placeholder fills slot 1 so that showRecepcionEdit can later replace it
                // through setItemAt(1, ...).
                transitionControl.addItem(new Object());
                ((xamWebTileView.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(transitionControl);

            }
            catch (Exception ex)
            {
                // Errors are reported through the view model rather than rethrown, so a failed
                // setup leaves the control in place.
                vm.InformException = ex;
            }
        }

        private void ViewModel_OnEndCargaDatosGlobales(object sender, EventArgs e)
        {
            ucRecepcionList.loadRecepcionesDeMaterial();
        }

        void ucRecepcionList_CellDoubleClickEvent(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            editRecepcionDeMateriales();
        }
        void ucRecepcionList_ButtonNuevaClickEvent(object sender, RoutedEventArgs e)
        {
            showRecepcionEdit(true, null);
        }
        void ucRecepcionList_ButtonEditClickEvent(object sender, RoutedEventArgs e)
        {
            editRecepcionDeMateriales();
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it opens a non-new editor first, then
        /// loads the selected record into it.
        /// </summary>
        private void editRecepcionDeMateriales()
        {
            try
            {
                FacturaDeCompra recepcionDeMateriales = ucRecepcionList.getRecepcionDeMaterialesSel();
                if (recepcionDeMateriales != null)
                {
                    showRecepcionEdit(false, null);
                    ucRecepcionEdit.editRecepcionDeMaterialesSel(recepcionDeMateriales);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Each call builds a new editor and puts it in slot 1 in place of the previous one.
        /// empresaBCtl is applied only to new receptions: the list buttons pass null, and the
        /// editor's "new" event passes its sender.
        /// </summary>
        private void showRecepcionEdit(bool isNuevaRecepcion, EmpresaBCtl empresaBCtl)
        {
            try
            {
                ucRecepcionEdit = new UcRecepcionEdit();
                ucRecepcionEdit.habilitarEdicion(isNuevaRecepcion);

                if (isNuevaRecepcion && empresaBCtl != null)
                {
                    ucRecepcionEdit.setEmpresaBCtl(empresaBCtl);
                }
                ucRecepcionEdit.setTiposIva(vm.TiposIva);

                ucRecepcionEdit.OnSaveRecepcionDeMateriales += new EventHandler<EventArgs>(ucRecepcionEdit_OnSaveRecepcionDeMateriales);
                ucRecepcionEdit.OnDeleteRecepcionDeMateriales += new EventHandler<EventArgs>(ucRecepcionEdit_OnDeleteRecepcionDeMateriales);
                ucRecepcionEdit.OnCloseRecepcionDeMateriales += new EventHandler<RoutedEventArgs>(ucRecepcionEdit_OnCloseRecepcionDeMateriales);
                ucRecepcionEdit.OnNewRecepcionDeMateriales += new EventHandler<RoutedEventArgs>(ucRecepcionEdit_OnNewRecepcionDeMateriales);

                transitionControl.setItemAt(1, ucRecepcionEdit);
                // Reapplies the current ScreenManager animation settings before every switch to
                // the editor.
                transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                transitionControl.mostrar(1);
                activeForm = ActiveForm.Edit;
                vm.RecepcionHeader = TITLE_EDIT;

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The sender is cast with as, so a sender that is not an EmpresaBCtl opens a new reception
        /// without a preset company.
        /// </summary>
        void ucRecepcionEdit_OnNewRecepcionDeMateriales(object sender, RoutedEventArgs e)
        {
            showRecepcionEdit(true, sender as EmpresaBCtl);
        }

        void ucRecepcionEdit_OnSaveRecepcionDeMateriales(object sender, EventArgs e)
        {
            // Normally the saved record is merged into the list. After a Yes on exit, the save
            // completes the close instead.
            if (!isClosing)
                ucRecepcionList.actualizarListado(sender as FacturaDeCompra);
            else
                vm.Close();
        }

        void ucRecepcionEdit_OnDeleteRecepcionDeMateriales(object sender, EventArgs e)
        {
            // The deleted record arrives as the sender, and a non-FacturaDeCompra sender becomes
            // null.
            ucRecepcionList.eliminarDeListado(sender as FacturaDeCompra);
        }

        void ucRecepcionEdit_OnCloseRecepcionDeMateriales(object sender, RoutedEventArgs e)
        {
            try
            {
                // Steps back to the previous pane, the list in slot 0.
                transitionControl.mostrarAnterior();
                activeForm = ActiveForm.List;
                vm.RecepcionHeader = TITLE_LIST;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Returns true when the screen may close at once. It returns false when the editor is open
        /// with unconfirmed changes; it then shows a Yes/No/Cancel prompt and leaves the closing to
        /// OnMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            bool ret = true;

            // ante el punto de salir verificamos si no existen cambios pendientes dentro del formulario de edition
            if ((activeForm != ActiveForm.List) && (ucRecepcionEdit != null) && ucRecepcionEdit.existenCambiosPorConfirmar())
            {
                ret = false;
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(TITLE_CONFIRM, MESSAGE_CONFITM, Util.Constantes.InformMessageType.INFORMATIVO, Util.Constantes.InformMessageButton.YesNoCancel);
                msgBox.OnChWinZalvovexMessageBoxClosed += OnMessageBoxClosed;
                msgBox.Show();
            }
            return ret;
        }

        void OnMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result) {

                    // si el usuario elijio SI, lanzamos la grabacion y a la vez seteamos para que luego de alla gradabo se cierre el modulo
                    case MessageBoxResult.Yes:
                        // Set before the save call, so the save handler already sees it when the
                        // save event fires.
                        isClosing = true;
                        ucRecepcionEdit.guardarRecepcionDeMateriales();
                        break;

                    // Cerrando
                    case MessageBoxResult.No:
                        vm.Close();
                        break;
                    
                    // Quedarse
                    case MessageBoxResult.Cancel:
                        // Cancel changes nothing; Dispose already returned false, so the screen
                        // stays open with the edits intact.
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Before the first load the content tree is not built yet, so styling is skipped.
            if (isLoaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Read during the first Loaded to build the list and to initialize the view model.
        /// </summary>
        public string ScreenId { get; set; }
    }
}
