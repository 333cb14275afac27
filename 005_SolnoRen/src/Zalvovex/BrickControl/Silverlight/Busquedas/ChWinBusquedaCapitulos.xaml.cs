/*
 * Child window for picking a chapter: it takes its view model from the XAML resources, wraps its
 * grid and pager in a grid manager, and forwards filter, search, paging and selection events to
 * that view model. Loading starts only on the first Loaded event, and picking a row closes the
 * window with DialogResult true before OnSelected can be raised with a CodeDescription.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.WCFClientCommons.ExceptionsWCF;
using WCFBrickControlServices;
using Zalvovex.BrickControl.ViewModel;
using SlBrickControl.GridManager;
using Infragistics.Controls.Grids;
using Utility;
using Zalvovex.Windows.Utils;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChWinBusquedaCapitulos : ChildWindow
    {
        private BusquedaCapituloViewModel vm;
        /// <summary>
        /// Evento que se lanza al seleccionar una fila
        /// </summary>
        public event EventHandler OnSelected;
        private bool autoLoad;

        private bool _loaded;

        public ChWinBusquedaCapitulos()
        {
            InitializeComponent();

            // The instance comes from the ViewModel resource declared in the window's XAML; init
            // gets the window's Dispatcher before initialize builds the grid.
            vm = (BusquedaCapituloViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);
            initialize();
            _loaded = false;
        }

        /// <summary>
        /// Work and budget codes are stored before initialize and the first load; the parameterless
        /// constructor leaves both null.
        /// </summary>
        public ChWinBusquedaCapitulos(string obraCod, string presupCod)
        {
            InitializeComponent();

            vm = (BusquedaCapituloViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher);
            vm.SelectedObra = obraCod;
            vm.PresuCod = presupCod;
            initialize();
            _loaded = false;
         
        }

        /// <summary>
        /// Inicializa la grid y carga los objetos
        /// </summary>
        private void initialize()
        {
            // GrdMgr must exist before initGridCapitulo configures it; page size comes from
            // UserData.RegistrosGrid and each page change reloads through
            // GrdMgr_PaginationGridManager.
            vm.GrdMgr = new ZalvovexXamWebGridManager(this.xamWebGrid);
            vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
            vm.GrdMgr.PageSize = UserData.RegistrosGrid;
            vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
            vm.initGridCapitulo();
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once; the flag keeps the title, styling and first load to
            // a single run.
            if(_loaded)
                return;
            // Set before regionalizar, which does nothing while it is false.
            _loaded = true;
			this.Title = Translator.Translate("Búsqueda de Capítulos");
            regionalizar();
            vm.firstLoad();
        }

        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter copies the text box into Filtro before restarting pagination and loading.
                vm.Filtro = textBoxFiltro.Text;
                vm.GrdMgr.BeginPagination();
                vm.loadDatosGridCapitulos();
            }
        }

        private void objZalvovexButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            // The button does not read the text box, so it searches with whatever Filtro was last
            // set by Enter.
            vm.GrdMgr.BeginPagination();
            vm.loadDatosGridCapitulos();
        }

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }

        private void notifySelected()
        {
            // Setting DialogResult closes the ChildWindow, and it is done before aceptar, so the
            // window closes even when no row is selected and OnSelected is not raised.
            this.DialogResult = true;
            vm.aceptar(OnSelected);
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // PageIndex is not used here; the view model reads the page bounds from GrdMgr and
            // keeps the current Filtro.
            vm.loadDatosGridCapitulos();
        }

        public void regionalizar()
        {
            try
            {
                if (_loaded)
                {
                    // Styles the whole content tree; a failure is only reported through the view
                    // model.
                    Estilizar.recorrerControles((UIElement)this.Content);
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
            this.DialogResult = false;
        }

    }
}
