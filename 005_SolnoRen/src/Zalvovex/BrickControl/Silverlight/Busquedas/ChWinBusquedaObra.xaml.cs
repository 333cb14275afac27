/*
 * Child window for picking a work: its constructor wires the grid manager into the view model
 * before calling init, because init builds the grid straight away, and then records whether all
 * works or only the user's are shown. On the first Loaded event it translates its texts and, when
 * UserData.AutoLoadGrid is set, loads the first page. Filter, search, paging and selection events
 * are forwarded to the view model, and picking a row closes the window before OnSelected can be
 * raised.
 */
using System;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.WCFClientCommons.ExceptionsWCF;
using WCFBrickControlServices;
using Zalvovex.BrickControl.ViewModel;
using SlBrickControl.GridManager;
using Infragistics.Controls.Grids;
using Utility;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Windows.Utils;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChWinBusquedaObra : ChildWindow
    {
        private BusquedaObraViewModel vm;
        /// <summary>
        /// Evento que se lanza al seleccionar una fila
        /// </summary>
        public event EventHandler OnSelected;
        private bool autoLoad;

        private bool _loaded;

        public ChWinBusquedaObra(bool todas)
        {
            InitializeComponent();

            vm = (BusquedaObraViewModel)this.Resources["ViewModel"];
            // GrdMgr, its pager, page size and paging handler are all set before vm.init, which
            // calls initGrid and needs the manager in place.
            vm.GrdMgr = new ZalvovexXamWebGridManager(this.xamWebGrid);
            vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
            vm.GrdMgr.PageSize = UserData.RegistrosGrid;
            vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
            vm.init(Dispatcher);
            // Set after init but before any load, since Todas is only read when a count or page
            // read starts.
            vm.Todas = todas;

            _loaded = false;
         
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once; the flag keeps the translation, styling and first
            // load to a single run.
            if(_loaded)
                return;
            _loaded = true;

			this.Title = Translator.Translate("Búsqueda de Proyectos");
            // The label's design-time text is used as the key for its own translation, so running
            // this twice would translate the result again.
            label_estado.Content = Translator.Translate(label_estado.Content.ToString());
            regionalizar();
            // Without AutoLoadGrid the grid stays empty until Enter, the search button or a page
            // change triggers load.
            if (UserData.AutoLoadGrid)
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }
        }

        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter copies the text box into Filtro; the search button reloads without reading
                // it.
                vm.Filtro = textBoxFiltro.Text;
                vm.GrdMgr.BeginPagination();
                vm.load();
            }
        }

        private void objZalvovexButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.BeginPagination();
            vm.load();
        }

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }

        private void notifySelected()
        {
            // Setting DialogResult closes the ChildWindow before aceptar runs, so it closes even
            // when no row is selected.
            this.DialogResult = true;
            vm.aceptar(OnSelected);
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Reloads with the current Filtro and Todas; the page bounds come from GrdMgr, not
            // from PageIndex.
            vm.load();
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
