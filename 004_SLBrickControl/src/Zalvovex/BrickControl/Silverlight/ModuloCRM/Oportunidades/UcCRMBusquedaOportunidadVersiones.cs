/*
 * A dialog that lists the versions of one opportunity in a paged, searchable grid and reports the
 * chosen one through OnSelected. The constructor passes the opportunity id to the view model and
 * wires paging, double-click and Enter-to-search, but rows are loaded only on window load (if the
 * user's CargarDatosGrid setting is on) or on a search. Each search restarts paging at its start,
 * and page changes reload through the same view model call. Double-clicking a cell or pressing
 * accept closes the dialog with a true result and lets the view model raise OnSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SlBrickControl.Imagenes;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.ModuloCRM;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using System.IO.IsolatedStorage;
using Utility;
using Zalvovex.Renrerix.Utils;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM.Oportunidades
{
    public partial class UcCRMBusquedaOportunidadVersiones : ChildWindow
    {
        CRMBusquedaOportunidadVersionesViewModel vm;

        /// <summary>
        /// Raised by the view model from notifySelected, after the dialog result has been set to
        /// true.
        /// </summary>
        public event EventHandler OnSelected;

        public UcCRMBusquedaOportunidadVersiones(long idOportunidad)
        {
            // Setup failures are shown in a message box instead of being thrown.
            try
            {
                InitializeComponent();
                this.vm = (CRMBusquedaOportunidadVersionesViewModel)this.Resources["ViewModel"];
                this.vm.init(this.Dispatcher);
                this.vm.GrdMgr = new GridManager(this.xamWebGrid);
                this.vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                // Paging and searching both end in loadOportunidades, so the view model must read
                // the current page and search text itself.
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.initGrid(this.PagerXamWebGrid);
                this.textBoxSearch.KeyUp += new KeyEventHandler(this.textBoxSearch_KeyUp);
                vm.IdOportunidad = idOportunidad;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                msgBox.Show();
            }
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter copies the box text into the view model and then runs the same path as the
            // search button.
            if (e.Key == Key.Enter) { vm.TextBoxSearchText = textBoxSearch.Text; buttonSearch_Click(null, null); }
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // The page index argument is not used; the view model relies on the grid manager's
            // pager.
            vm.loadOportunidades();
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = Translator.Translate("Versiones");
            Estilizar.recorrerControles(this.Content);
            // With the setting off, the grid stays empty until the user searches.
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                vm.GrdMgr.BeginPagination();
                vm.loadOportunidades();
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Restarts paging so a new search always begins on the first page.
            vm.GrdMgr.BeginPagination();
            vm.loadOportunidades();
        }

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            // A double-click on any cell accepts the current row, just as the accept button does.
            notifySelected();
        }
        
        private void xamWebGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Rows without data and summary rows are skipped; other rows have the view model
                // set an image for their CrmOportunidades.
                if ((e.Row).Data != null && !(e.Row is SummaryRow))
                {
                    vm.getImageSource((e.Row).Data as CrmOportunidades);
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to the view model rather than stopping grid rendering.
                vm.InformException = ex;
            }
        }

        private void notifySelected()
        {
            // DialogResult true closes the window before the view model raises OnSelected.
            this.DialogResult = true;
            vm.aceptar(this.OnSelected);
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            notifySelected();
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Closes with a false result and does not raise OnSelected.
            this.DialogResult = false;
        }

        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles(this.Content);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox msgBox = new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                msgBox.Show();
            }
        }
    }
}
