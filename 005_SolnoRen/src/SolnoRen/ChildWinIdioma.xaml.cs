/*
 * A child window listing Idioma records in a paged grid. It uses a SearchIdiomaViewModel from its
 * resources and a GridManager built around the grid. A search started by the button, by Enter in
 * the text box or by the state combo resets paging and reloads, while a page change only reloads.
 * Save confirms pending grid edits, and a ConfirmDone from the GridManager without data errors
 * reloads the grid. A double-click closes the window with DialogResult true and hands ConfirmDone
 * to the view model's aceptar. Most handlers catch failures and report them through the view
 * model's MsgException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Util;
using Utility;
using SolnoRen.CustomControls.Busquedas.CRM;

namespace SolnoRen
{
    public partial class ChildWinIdioma : ChildWindow
    {
        #region Atributos
        private SearchIdiomaViewModel vm;
        /// <summary>
        /// Stays false until the first Loaded. It makes the Loaded work run once and keeps
        /// regionalizar from acting before then.
        /// </summary>
        private bool loaded;
        #endregion

        #region Constructor


        /// <summary>
        /// Not raised here. It is handed to the view model's aceptar when a row is double-clicked.
        /// </summary>
        public event EventHandler ConfirmDone;
        public ChildWinIdioma()
        {
            // A failure during setup is shown in an error message box instead of being thrown to
            // the caller.
            try
            {
                InitializeComponent();

                #region Inicialitzar ViewModel
                vm = (SearchIdiomaViewModel)this.Resources["ViewModel"];
                vm.init(base.Dispatcher);
                #endregion

                this.Title = Translator.Translate("Idioma");
                vm.GrdMgr = new GridManager(this.objXamWebGrid);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.initGrid(this.PagerXamWebGrid);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.Grid.RowAdding += new EventHandler<Infragistics.Controls.Grids.CancellableRowAddingEventArgs>(Grid_RowAdding);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                this.objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);
                loaded = false;
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }


        #endregion

        #region Eventos


        private void Grid_RowAdding(object sender, Infragistics.Controls.Grids.CancellableRowAddingEventArgs e)
        {
            try
            {
                // Lets the view model set up the data object of the row being added.
                vm.initClases(e.Row.Data);
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al insertar");
            }
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            this.DialogResult = true;
            vm.aceptar(this.ConfirmDone);
        }

        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            // On data errors, clears the busy flag set by save and does not reload. Otherwise
            // reloads from the first page through the search path.
            if (vm.GrdMgr.HasDataError)
            {
                vm.IsBusy = false;
                return;
            }

            if (!vm.GrdMgr.HasDataError)
            {
                button_search_Click(null, null);
            }
        }

        void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                button_search_Click(null, null);
            }
        }
        public void regionalizar()
        {
            try
            {
                // Restyling is skipped until Loaded has run; after that, Loaded calls it itself.
                if (loaded)
                {
                    Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire more than once. Without this guard the combo handler would be
                // subscribed again and the grid reloaded.
                if (loaded)
                {
                    return;
                }
                loaded = true;
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                regionalizar();
                if (UserData.AutoLoadGrid)
                {
                    // The grid loads on open only when the user setting asks for it. Otherwise it
                    // waits for a search.
                    vm.loadDatosGrid();
                }

            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al abrir formulario");
            }
        }

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // The page index is not passed on; this only reloads the grid.
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al buscar");
            }
        }

        //**** EVENTOS DE LOS BOTONES ****//

        void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                vm.resetPagination();
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al buscar");
            }
        }

        void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Does nothing unless the grid has changes. The busy flag set here is cleared on
                // exception, or in GrdMgr_ConfirmDone when data errors are found.
                if (vm.GrdMgr.HasDataChanged)
                {
                    vm.IsBusy = true;
                    vm.confirmar();
                }
            }
            catch (Exception)
            {
                vm.IsBusy = false;
                vm.MsgException = Translator.Translate("Error al confirmar");
            }
        }

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Buscar
            vm.resetPagination();
            // Unlike the other search paths, this reload is not wrapped in error handling.
            vm.loadDatosGrid();
        }

        private void objXamWebGrid_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only rows entering edit mode from the add-new row become the view model's
                // selected object.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setSelectedObject(e.Row.Data);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error interno");
            }
        }
        #endregion
    }
}
