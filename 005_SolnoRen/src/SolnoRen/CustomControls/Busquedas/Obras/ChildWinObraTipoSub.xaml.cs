/*
 * A child window for searching, paging, editing and picking sub-type records of a work type. It
 * takes its view model from the window resources and routes the grid manager's paging, confirm,
 * row-adding and double-click events to it. Searches reset pagination before loading, while paging
 * loads without a reset. Localization runs only after the first Loaded event. Handler exceptions
 * become translated messages on the view model instead of being rethrown.
 */
namespace SolnoRen.CustomControls.Busquedas.Obras
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Utility;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Grids.Primitives;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
    using Zalvovex.BrickControl.Presentation.Controls;

    public partial class ChildWinObraTipoSub : ChildWindow
    {
        /// <summary>
        /// Read in the constructor from the "ViewModel" resource key, so this code-behind works on
        /// that same stored instance.
        /// </summary>
        private SearchObraTipoSubViewModel vm;

        /// <summary>
        /// Becomes true on the first Loaded event; until then regionalizar does nothing, and the
        /// Loaded setup runs only once.
        /// </summary>
        private bool loaded = false;

        /// <summary>
        /// Not raised here directly; it is passed to vm.aceptar when a row is double-clicked.
        /// </summary>
        public event System.EventHandler ConfirmDone;

        public ChildWinObraTipoSub(string entidad, int obraTipo, string descObraTipo)
        {
            this.InitializeComponent();

            // Only the "ObraTipoSub" entity changes the title and label; any other value keeps the
            // markup defaults.
            if (entidad == "ObraTipoSub")
            {
                this.Title = Translator.Translate("Sub-Tipo");
                this.lblClase.Content = Translator.Translate("Tipo");
            }

            this.txtClase.Text = descObraTipo;

            // Get an instance of the ViewModel.
            this.vm = (SearchObraTipoSubViewModel)this.Resources["ViewModel"];
            // The view model gets the dispatcher, entity and work type before the grid manager is
            // created and before any load can run.
            this.vm.init(this.Dispatcher);
            this.vm.Entidad = entidad;
            this.vm.ObraTipo = obraTipo;

            // Obtenemos una instancia del gestor generico de grid
            this.vm.GrdMgr = new GridManager(this.objXamWebGrid);
            // GrdMgr is assigned before initGrid, and every grid event is hooked through
            // vm.GrdMgr, so this order must hold.
            this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            this.vm.initGrid(this.PagerXamWebGrid);
            this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            this.vm.GrdMgr.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);
            this.vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);


            // Pressing Enter in the search box runs the same search as the search button.
            this.objZalvovexTextBoxBuscar.KeyUp += new System.Windows.Input.KeyEventHandler(objZalvovexButtonBuscar_KeyUp);

            this.loaded = false;
        }


        /// <summary>
        /// After the grid manager confirms, a fresh search from the first page reloads the grid.
        /// </summary>
        public void GrdMgr_ConfirmDone(Object sender,EventArgs e)
        {
            button_search_Click(null, null);
        }

        /// <summary>
        /// Carga labels con internacionalizacion
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (this.loaded)
                {
                    // Para regionalizar etiquetas de controles
                    Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.loaded) return;
                this.loaded = true;

                // Hooked here rather than in the constructor, so status changes reload data only
                // after the window has loaded.
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                this.regionalizar();

                // With the user setting off, the grid stays empty until the user searches.
                if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
                {
                    this.vm.loadDatosGrid();
                }
            }
            catch (Exception )
            {
                vm.MsgException = Translator.Translate("Error al abrir formulario");
            }
        }



        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // On a ChildWindow, setting DialogResult closes the window as accepted before the view
            // model handles the choice.
            this.DialogResult = true;
            this.vm.aceptar(this.ConfirmDone);
        }

        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                // The data object of the row being added is handed to the view model before the
                // row is inserted.
                this.vm.initSubClases(e.Row.Data);
            }
            catch (Exception )
            {
                vm.MsgException = Translator.Translate("Error al insertar");
            }
        }

        /// <summary>
        /// The page index argument is not passed on; loadDatosGrid runs without resetting
        /// pagination, so the page chosen in the grid manager is kept.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                this.vm.loadDatosGrid();
            }
            catch (Exception )
            {
                this.vm.MsgException = Translator.Translate("Error al buscar");
            }
        }

        private void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                 this.button_search_Click(null, null);
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.vm.resetPagination();
                this.vm.loadDatosGrid();
            }
            catch (Exception )
            {
                this.vm.MsgException = Translator.Translate("Error al buscar");
            }

        }

        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens when the grid has no changes. IsBusy is cleared here only if
                // confirmar throws.
                if (this.vm.GrdMgr.HasDataChanged)
                {
                    this.vm.IsBusy = true;

                    this.vm.confirmar();
                }
            }
            catch (Exception )
            {
                this.vm.IsBusy = false;
                vm.MsgException = Translator.Translate("Error al confirmar");
            }

        }

        #region eventos del combo estado

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // se recalcula el paginado nuevo según el total de registros que existen en el motor para el filtro actual
            this.vm.resetPagination();
            // carga la información desde la db en un objeto en memoria
            this.vm.loadDatosGrid();
        }

        #endregion


        private void objXamWebGrid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                // Si es una nueva fila, se le asigna un valor temporal a la pk
                if (e.Row is AddNewRow)
                {
                    // Esto es para que valide el control visual
                    this.vm.setSelectedObject (e.Row.Data);
                }
            }
            catch (Exception )
            {
                vm.MsgException = Translator.Translate("Error interno");
            }
        }
    }
}
