#region Version

// Talrarex Presentation

#endregion Version

using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Grids;

namespace SolnoRen.CustomControls.Busquedas.Almacenes
{
    public partial class ChildWinSubClaseAlmacenes
    {
        /// <summary>
        /// View model read from the XAML "ViewModel" resource; every handler in this window works
        /// through this instance.
        /// </summary>
        private SearchSubClaseAlmacenesViewModel vm;
        /// <summary>
        /// False until the first Loaded event; it guards UserControl_Loaded against running twice
        /// and gates the styling in regionalizar.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Its current subscribers, possibly none, are handed to aceptar when a row is
        /// double-clicked.
        /// </summary>
        public event EventHandler ConfirmDone;

        /// <summary>
        /// entidad picks the window title and the lblClase caption for three known values, and any
        /// other value leaves both unchanged. clase is stored on the view model, while descClase is
        /// only shown in txtClase. For example "AlmClaseGeneralSub" gives the title "Sub Clase
        /// General" and the label "Clase General".
        /// </summary>
        public ChildWinSubClaseAlmacenes(string entidad, long clase, string descClase)
        {
            // lblClase and txtClase are created here, so this has to run before the switch writes
            // to them.
            this.InitializeComponent();

            switch (entidad)
            {
                case "AlmArticuloFamiliaSub":
                    this.Title = Utility.Translator.Translate("Sub-Familia");
                    lblClase.Content = Utility.Translator.Translate("Familia");
                    break;
                case "AlmArticuloClase1Sub":
                    this.Title = Utility.Translator.Translate("Clasificaci\u00f3n 1.1");
                    lblClase.Content = Utility.Translator.Translate("Clasificaci\u00f3n 1");
                    break;
                case "AlmClaseGeneralSub":
                    this.Title = Utility.Translator.Translate("Sub Clase General");
                    lblClase.Content = Utility.Translator.Translate("Clase General");
                    break;
                default:
                    break;

            }
            this.txtClase.Text = descClase;
            this.vm = (SearchSubClaseAlmacenesViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            this.vm.Entidad = entidad;
            // Entidad and Clase are set before the grid is prepared and before any load can be
            // triggered.
            this.vm.Clase = clase;
            // Created before the pagination handler and initGrid, which both use vm.GrdMgr.
            this.vm.GrdMgr = new GridManager(this.objXamWebGrid);
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            this.vm.initGrid(this.PagerXamWebGrid);
            // After the grid manager confirms changes, GrdMgr_ConfirmDone runs the search again.
            this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
            this.vm.GrdMgr.Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);
            this.vm.GrdMgr.GridDoubleClickRow += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
            this.objZalvovexTextBoxBuscar.KeyUp += new System.Windows.Input.KeyEventHandler(this.objZalvovexButtonBuscar_KeyUp);
            this.loaded = false;

        }

        public void GrdMgr_ConfirmDone(object sender, System.EventArgs e)
        {
            button_search_Click(null, null);
        }

        #region Regionalizar
        /// <summary>
        /// Applies Estilizar styling to the whole content once loaded is true; exceptions go to the
        /// view model's InformException rather than up the call stack.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (loaded)
                {
                    //recorremos los controles xml y los estilizamos
                    Estilizar.recorrerControles((UIElement)this.Content);
                }
            }
            catch (Exception e)
            {
                vm.InformException = e;
            }
        }
        #endregion

        #region Eventos

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded may fire again for the same window; returning here keeps cmbEstado from
                // getting a second handler and the grid from reloading.
                if (loaded) return;
                // Set before regionalizar, which would skip styling while the flag is false.
                loaded = true;
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                regionalizar();
                // When AutoLoadGrid is off, nothing loads until a search is run.
                if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
                {
                    vm.loadDatosGrid();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al abrir formulario");
            }
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // The window's DialogResult is set to true before the view model's aceptar is called.
            this.DialogResult = true;
            // ConfirmDone is null here when nobody has subscribed.
            vm.aceptar(this.ConfirmDone);
        }

        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                // The new row's data object is given to initSubClases for its starting values; a
                // failure only sets a translated message.
                vm.initSubClases(((Row)e.Row).Data);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al insertar");
            }
        }

        /// <summary>
        /// PageIndex is ignored; loadDatosGrid takes no arguments.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        private void objZalvovexButtonBuscar_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any key other than Enter does nothing.
            if (e.Key == (System.Windows.Input.Key.Enter))
            {
                button_search_Click(null, null);
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pagination restarts first so a new search does not reuse the previous pager
                // state.
                vm.resetPagination();
                vm.loadDatosGrid();
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al buscar");
            }
        }

        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without pending changes the save button does nothing.
                if (vm.GrdMgr.HasDataChanged)
                {
                    // IsBusy goes up before confirmar and is cleared here only when that call
                    // throws.
                    vm.IsBusy = true;
                    vm.confirmar();
                }
            }
            catch (Exception)
            {
                vm.IsBusy = false;
                vm.MsgException = Utility.Translator.Translate("Error al confirmar");
            }
        }

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new estado selection behaves like a fresh search: pagination restarts, then data
            // reloads.
            vm.resetPagination();
            vm.loadDatosGrid();
        }

        private void objXamWebGrid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                //Control de situacion no controlada en la que asigna la 1ª fila
                if (e.Row is AddNewRow)
                {
                    // Only the add-new row's data object is passed to setSelectedObject.
                    vm.setSelectedObject(((Row)e.Row).Data);
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error interno");
            }
        }
        #endregion

       
    }
}
