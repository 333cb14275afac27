/*
 * Child window for searching TrabajadorBCtl workers, driven by the BusquedaTrabajadoresViewModel
 * from its resources. The constructor sets the search type, attaches a ZalvovexXamWebGridManager
 * with a pager, page size and page-change handler, then calls init. A search starts from Loaded
 * when auto-load is on, from the search button, or from Enter in the filter box; each first resets
 * pagination, while the pager reloads only the current page. A double-click or Aceptar closes the
 * window with DialogResult true and passes the selected worker to OnSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using SlBrickControl.GridManager;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChWinBusquedaTrabajadores : ChildWindow
    {
        /// <summary>
        /// View model taken from the window resources, so the XAML and this code share one
        /// instance.
        /// </summary>
        private BusquedaTrabajadoresViewModel vm;
        //Control de eventos
        public event EventHandler OnSelected;

        /// <summary>
        /// TipoBusqueda defaults to Activos and is passed on to both remote calls. The grid manager
        /// and its pager must be attached before init, because init builds the grid columns.
        /// </summary>
        public ChWinBusquedaTrabajadores(string tipoBuesqueda = "Activos")
        {
            InitializeComponent();

            vm = (BusquedaTrabajadoresViewModel)this.Resources["ViewModel"];
            vm.TipoBusqueda = tipoBuesqueda;
            //Instanciación del gestor de grids (GridManager)
            vm.GrdMgr = new Zalvovex.Windows.Utils.ZalvovexXamWebGridManager(this.xamWebGrid);
            vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
            vm.GrdMgr.PageSize = UserData.RegistrosGrid;
            this.vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
            this.vm.init(this.Dispatcher);
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = Translator.Translate("Búsqueda de Trabajadores");
            Estilizar.recorrerControles((UIElement)this.Content);

            if (UserData.AutoLoadGrid)
            {
                this.vm.GrdMgr.BeginPagination();
                this.vm.load();
            }
        }
        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // The typed text is copied into Filtro before reloading, so Enter searches with
                // what is currently in the box.
                vm.Filtro = textBoxFiltro.Text;
                this.vm.GrdMgr.BeginPagination();
                this.vm.load();
            }
        }

        private void objZalvovexButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.vm.GrdMgr.BeginPagination();
            this.vm.load();
        }

        private void xamWebGrid_CellDoubleClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            this.notifySelected();
        }

        private void notifySelected()
        {
            this.DialogResult = true;
            this.vm.aceptar(this.OnSelected);
        }

        /// <summary>
        /// Reloads the page the pager moved to, without resetting pagination.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            this.vm.load();
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.notifySelected();
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// Restyles the content; a failure is shown in a message box instead of being thrown.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles((UIElement)this.Content);
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.Error, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok).Show();
            }
        }
    }
}
