/*
 * Hosts the unitarios search as a child window around BusquedaUnitariosViewModel, taken from the
 * XAML resource named ViewModel. The main constructor copies obraCod, presupCod, capituloCod,
 * unidadObraCod and contratoCod into the view model. inicialize then attaches a grid manager and
 * pager before calling init, which builds the grid from them. On the first Loaded the window
 * styles itself and runs firstLoad. Enter, Buscar and page changes reload the grid, each row gets
 * its icon as it is initialized, and a double click or Aceptar returns the selected row through
 * OnSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Windows.Utils;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    /// <summary>
    /// Búsqueda de Unitarios
    /// </summary>
    public partial class  ChWinBusquedaUnitarios : ChildWindow
    {

        #region ATRIBUTOS

        /// <summary>
        /// Raised by the view model's aceptar with a CodeDescription as sender.
        /// </summary>
        public event EventHandler OnSelected;
        private BusquedaUnitariosViewModel vm;
        private bool autoLoad;
        private bool _loaded;

        #endregion ATRIBUTOS

        #region CONSTRUCTORES

        /// <summary>
        /// Constructores por si sobrecarga de parametros y no los fuéramos a pasar
        /// </summary>
        public ChWinBusquedaUnitarios()
        {
            // With this constructor every code stays null and ContratoCod stays 0, so firstLoad
            // reads no parent entity.
            InitializeComponent();
            vm = (BusquedaUnitariosViewModel)Resources["ViewModel"];
            inicialize();
            _loaded = false;
        }

        /// <summary>
        /// Constructor principal de la clase
        /// </summary>
        public ChWinBusquedaUnitarios(string obraCod, string presupCod, string capituloCod,string unidadObraCod, int contratoCod)
        {
            InitializeComponent();
            vm = (BusquedaUnitariosViewModel)Resources["ViewModel"];
            // Null or blank codes become empty strings, so the tests in firstLoad and
            // readObjectCallback see them as absent.
            vm.SelectedObra = (!String.IsNullOrWhiteSpace(obraCod)) ? obraCod : string.Empty;
            vm.PresuCod = (!String.IsNullOrWhiteSpace(presupCod)) ? presupCod : string.Empty;
            vm.CapituloCod = (!String.IsNullOrWhiteSpace(capituloCod)) ? capituloCod : string.Empty;
            vm.DescompuestoCod = (!String.IsNullOrWhiteSpace(unidadObraCod)) ? unidadObraCod : string.Empty;
            vm.ContratoCod = contratoCod;
            inicialize();
            _loaded = false;
        }

        private void inicialize()
        {
            // The grid manager, pager and page size must be in place before vm.init, which builds
            // the grid columns through GrdMgr.
            vm.GrdMgr = new ZalvovexXamWebGridManager(xamWebGrid);
            vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
            vm.GrdMgr.PageSize = Zalvovex.BrickControl.Presentation.Util.UserData.RegistrosGrid;
            vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
            vm.init(Dispatcher);
        }

        #endregion CONSTRUCTORES


        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) return;
            // Setup runs only once; _loaded is set before regionalizar so its guard lets the
            // styling through.
            _loaded = true;
            Title = Utility.Translator.Translate("Búsqueda de Unitarios");
            regionalizar();
            // Reads the parent entity and, if UserData.AutoLoadGrid is on, the first page.
            vm.firstLoad();
        }

        /// <summary>
        /// KeyDown del textbox Buscador
        /// </summary>
        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Copies the text into Filtro and restarts paging before reloading; the Buscar
                // button reloads with whatever Filtro already holds.
                vm.Filtro = textBoxFiltro.Text;
                vm.GrdMgr.BeginPagination();
                vm.loadDatosGridUnitarios();
            }  
       }

        /// <summary>
        /// Evento que dispara la carga de los datos en el grid
        /// </summary>
        private void objZalvovexButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.BeginPagination();
            vm.loadDatosGridUnitarios();
        }

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }

        private void notifySelected()
        {
            // Closes with a true result even without a selection; aceptar then raises nothing.
            DialogResult = true;
            vm.aceptar(OnSelected);
        }

        /// <summary>
        /// Paginacion del grid 
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
           // Reloads with the same criteria and Filtro; the view model takes the new page bounds
           // from the grid manager.
           vm.loadDatosGridUnitarios();
        }

        /// <summary>
        /// Pone un icono en función del tipo de Unitario
        /// </summary>
        private void objXamWebGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Sets the row's Imagen from its AnTipUni code as the row is set up, so the image
                // column has a path to show.
                if (e.Row.Data != null)
                    vm.getSourceImagenUnitario(e.Row.Data);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        public void regionalizar()
        {
            try
            {
                if (_loaded)
                {
                    Estilizar.recorrerControles(Content);                                                       
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            notifySelected();
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

    }
}
