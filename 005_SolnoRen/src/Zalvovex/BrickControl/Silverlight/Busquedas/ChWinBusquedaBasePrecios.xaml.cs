/*
 * Hosts the price database search as a child window around BusquedaBasePreciosViewModel, taken
 * from the XAML resource named ViewModel. The constructor wires things in the order the view model
 * relies on: the dispatcher first, then a GridManager over xamWebGrid, the pagination handler, and
 * finally the grid layout with the pager. The Buscar button, Enter in the filter box and page
 * changes all rerun the count-then-read load. A double click or Aceptar closes the window with a
 * true result and raises OnSelected through the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    /// <summary>
    /// Busqueda de Base de datos de precios
    /// </summary>
    public partial class ChWinBusquedaBasePrecios : ChildWindow
    {
        /// <summary>
        /// Raised by the view model's aceptar with a CodeDescription as sender.
        /// </summary>
        public event EventHandler OnSelected;
        BusquedaBasePreciosViewModel vm;
        /// <summary>
        /// Set on the first Loaded so setup runs only once and regionalizar is allowed to style the
        /// controls.
        /// </summary>
        bool _loaded;

        public ChWinBusquedaBasePrecios()
        {
            this.InitializeComponent();
            this.vm = (BusquedaBasePreciosViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            // GrdMgr must exist before the pagination handler is attached and before
            // initGridBasePrecios uses it.
            this.vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(this.xamWebGrid);
            this.vm.GrdMgr.PaginationGridManager += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.GridManagerPagination( this.GrdMgr_PaginationGridManager);
            this.vm.initGridBasePrecios(PagerXamWebGrid);
            this.textBoxFiltro.KeyUp+=new KeyEventHandler(textBoxFiltro_KeyUp);
            _loaded = false;
        }

        private void textBoxFiltro_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Enter copies the text into Filtro; the Buscar button searches with whatever
            // Filtro already holds.
            if (e.Key == Key.Enter)
            {
                vm.Filtro = textBoxFiltro.Text;
                this.objZalvovexButtonBuscar_Click(null, null);
            }
        }


        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;
            _loaded = true;
            this.Title = Utility.Translator.Translate("Búsqueda de Base de Datos de Precios");
            // Runs after _loaded is set, so its guard lets the styling through.
            regionalizar();
            if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
            {
                this.vm.GrdMgr.BeginPagination();
                this.vm.loadDatosGridBasePrecios();
            }
        }

        private void objZalvovexButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.vm.GrdMgr.BeginPagination();
            this.vm.loadDatosGridBasePrecios();
        }

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }

        private void notifySelected()
        {
            // The window closes with a true result even when no row is selected; in that case
            // aceptar raises nothing.
            this.DialogResult = true;
            vm.aceptar(OnSelected);
        }

        /// <summary>
        /// Paginacion del grid 
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Reloads with the current Filtro; the page index is not passed on, and the view model
            // takes the page bounds from the grid manager.
            this.vm.loadDatosGridBasePrecios();
        }
        
        public void regionalizar()
        {
            try
            {
                if (_loaded)
                {
                    Estilizar.recorrerControles(this.Content);
                }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            notifySelected();
        }

    }
}
