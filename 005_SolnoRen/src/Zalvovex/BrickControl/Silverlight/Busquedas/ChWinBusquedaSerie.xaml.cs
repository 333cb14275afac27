/*
 * Child window for searching series that works through the BusquedaSerieViewModel stored in its
 * resources under the key ViewModel. Both constructors run Initialize; the three-argument one
 * first stores empresa, serie and usuario, which are then copied into the view model (they stay
 * null with the parameterless one). Initialize also attaches a GridManager with a pager and page
 * size and calls init. The search button, Enter in the filter box and auto-load on Loaded each
 * reset pagination and then load, while page changes from the pager reload without a reset. A
 * double-click or Aceptar closes the window with DialogResult true and hands the selection to
 * OnSelected.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;
using Zalvovex.BrickControl.Silverlight.Estilos;
using SlBrickControl;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Util;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChWinBusquedaSerie : ChildWindow
    {
        private BusquedaSerieViewModel vm;

        /// <summary>
        /// Raised through the view model's aceptar; the sender is a CodeDescription for the chosen
        /// row.
        /// </summary>
        public event EventHandler OnSelected;

        private bool autoLoad;
        string _empresa;
        string _serie;
        string _usuario;

        public ChWinBusquedaSerie()
        {
            this.Initialize();
        }

        /// <summary>
        /// The fields are set before Initialize because Initialize copies them into the view model.
        /// </summary>
        public ChWinBusquedaSerie(string empresa, string serie, string usuario)
        {
            this._empresa = empresa;
            this._serie = serie;
            this._usuario = usuario;
            this.Initialize();
        }

        /// <summary>
        /// InitializeComponent has to run first, so that Resources holds the view model and
        /// xamWebGrid and PagerXamWebGrid exist.
        /// </summary>
        private void Initialize()
        {
            InitializeComponent();

            this.vm = (BusquedaSerieViewModel)this.Resources["ViewModel"];
            this.vm.Empresa = _empresa;
            this.vm.Filtro = _serie;
            this.vm.Usuario = _usuario;

            //Instanciación del gestor de grids (GridManager)
            vm.GrdMgr = new GridManager(this.xamWebGrid);
            vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
            // The page size comes from the user's grid setting in UserData.
            vm.GrdMgr.PageSize = UserData.RegistrosGrid;
            // Subscribed before init so that page changes requested by the pager trigger a reload
            // of that page.
            this.vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
            this.vm.init(this.Dispatcher);
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Title = Translator.Translate("Búsqueda de Series");
            Estilizar.recorrerControles((UIElement)this.Content);

            // Auto-load depends on the user setting, and it starts from the first page the same
            // way a manual search does.
            if (UserData.AutoLoadGrid)
            {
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
            // DialogResult is set before the handler runs, so the window is already closing when
            // OnSelected fires.
            this.DialogResult = true;
            this.vm.aceptar(this.OnSelected);
        }

        /// <summary>
        /// Reloads without BeginPagination so the page the pager moved to is kept.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, Int32 showingPage)
        {
            this.vm.load();
        }

        /// <summary>
        /// Restyles every control in the content; errors go to the view model's InformException.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles((UIElement)this.Content);
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.vm.GrdMgr.BeginPagination();
                this.vm.load();
            }
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.notifySelected();
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
