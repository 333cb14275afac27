/*
 * Shows the cartera document types in a paged, editable grid inside a child window and hands all
 * data work to the view model found under the "ViewModel" resource. On load it styles the
 * controls, builds a GridManager over the grid and pager, gives it to the view model and only then
 * calls vm.init and vm.start, which need GrdMgr already set. Searching (button or F3) calls
 * BeginPagination and reloads, while page changes reload without it. Saving (button or F6)
 * confirms only pending changes and then reloads the document type combo. When the grid manager
 * reports that confirmation is done, the busy flag is cleared and ConfirmDone is raised.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Interactions;
using Telerik.Windows.Controls;
using Zalvovex.Renrerix.Core.Comunes;
using System.ServiceModel;
using Zalvovex.WCFClientCommons;
using WCFBrickControlServices;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;

namespace Zalvovex.BrickControl.Silverlight.ModuloConfiguracionGeneral.FormasPago
{
    public partial class ChildWinTiposDocumentosCartera : ChildWindow
    {
        /// <summary>
        /// The same instance the XAML declares as a resource, so bindings and every handler here
        /// share its state.
        /// </summary>
        private TiposDocumentosCarteraViewModel vm;
        /// <summary>
        /// Replaced by a new box on each view model message, so only the latest one is referenced.
        /// </summary>
        private ChWinZalvovexMessageBox messageBox;

        public ChildWinTiposDocumentosCartera()
        {    
            InitializeComponent();
            vm = (TiposDocumentosCarteraViewModel)this.Resources["ViewModel"];
            this.Title = Utility.Translator.Translate("Tipos de Documentos de Cartera");
            // View model messages raised through procesarMensaje reach the user as a modal box
            // built here.
            vm.OnMessageError += new TiposDocumentosCarteraViewModel.OnMessageErrorHandler(vm_OnMessageError);
            objZalvovexTextBoxBuscar.Text = String.Empty;
        }

        /// <summary>
        /// Raised by the GridManager after a confirm. It clears the busy flag that
        /// button_save_Click set and relays to the window's own ConfirmDone subscribers with null
        /// sender and arguments.
        /// </summary>
        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
            if (ConfirmDone != null)
            {
                ConfirmDone(null, null);
            }
        }

        public void regionalizar()
        {
            try
            {
                // Walks the content tree to apply styles, and a failure is reported through
                // InformException instead of escaping the caller.
                Estilizar.recorrerControles((UIElement)Content);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
            return;
        }

        public event EventHandler ConfirmDone;

        void vm_OnMessageError(string titulo, string mensaje, Zalvovex.BrickControl.Util.Constantes.InformMessageType ventana, Zalvovex.BrickControl.Util.Constantes.InformMessageButton button)
        {
            messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            messageBox.Show();
        }

        /// <summary>
        /// Order matters: the grid manager and its pager must be assigned before vm.start, because
        /// start builds the columns and starts the first load through GrdMgr. Any exception in the
        /// sequence ends with a single generic message.
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Estilizar.recorrerControles(this);
                objXamWebGrid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(objXamWebGrid_RowAdding);
                vm.GrdMgr = new GridManager(objXamWebGrid);
                vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                this.KeyUp += new KeyEventHandler(ChildWinTiposDocumentosCartera_KeyUp);
                vm.init(this.Dispatcher);
                vm.start();
                // Subscribed after start, so the initial load started by start does not pass
                // through this handler.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            }
            catch (Exception )
            {
                vm.MsgException = Utility.Translator.Translate("Error al abrir formulario");
            }
        }

        /// <summary>
        /// Keyboard shortcuts reuse the button handlers with null arguments, which those handlers
        /// never read.
        /// </summary>
        void ChildWinTiposDocumentosCartera_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    this.button_search_Click(null, null);
                    break;
                case Key.F6:
                    this.button_save_Click(null, null);
                    break;
            }
        }

        /// <summary>
        /// Gives the row being added an Id one above the highest Id in the loaded container.
        /// </summary>
        void objXamWebGrid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                vm.initTipoDocumentoCartera(e.Row.Data as TiposDocumentosCartera); 
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error al insertar");
            }
        }

        private void button_search_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // BeginPagination runs before the reload on an explicit search, unlike a page
                // change.
                vm.GrdMgr.BeginPagination();
                vm.buscar();
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        /// <summary>
        /// Raised by the grid manager when the page changes. The reload reuses the current filter,
        /// and the read callback asks for the range between GrdMgr.BeginCount and GrdMgr.EndCount.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.buscar();
            }
            catch (Exception e)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        private void button_save_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // With no pending grid changes nothing is sent and the busy flag stays off.
                if (vm.GrdMgr.HasDataChanged)
                {
                    // Busy stays on until GrdMgr_ConfirmDone or the catch below clears it.
                    vm.IsBusy = true;
                    vm.confirmar();
                    // Refreshes the document type combo after the save has been requested. It sets
                    // and clears busy on its own.
                    vm.cargarCombo();
                }
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.MsgException = Utility.Translator.Translate("Error al confirmar");
            }
        }

        /// <summary>
        /// Only the add-new row is handled, and it gets a provisional Id and the Added state before
        /// its fields are edited.
        /// </summary>
        private void objXamWebGrid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setSelectedObject(e.Row.Data);
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = Utility.Translator.Translate("Error interno");
            }
        }
    }
}
