/*
 * A child window searches postal codes, towns, provinces or countries, as chosen by a type string.
 * It takes its view model from the XAML resources and wires it to a grid and a pager. A search
 * runs when the window loads, when Enter is pressed in the filter, when the search button is
 * clicked and when the page changes. Accepting or double-clicking a row closes the window and
 * passes the view model's selection to OnSelected subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Utility;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;

namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChildWinBusquedaCPostal : ChildWindow
    {
        /// <summary>
        /// Receives the row that the view model reports as selected; it is never called with null.
        /// </summary>
        public delegate void OnSelectedHandler(CodigoPostalInfo selected);

        public event OnSelectedHandler OnSelected;

        public string ParameterSearch
        {
            get { return parameterSearch; }
            set { parameterSearch = value; }
        }
        /// <summary>
        /// While this stays empty, doSearch calls the one-argument buscar overload; any other value
        /// is passed as a second argument on every search.
        /// </summary>
        String parameterSearch = String.Empty;

        private BusquedaCPostalViewModel vm;

        public ChildWinBusquedaCPostal(string tipo)
        {
            InitializeComponent();

            InitializeBusquedaCPostal(tipo);
        }

        /// <summary>
        /// The country and province are set only after InitializeBusquedaCPostal, because that call
        /// assigns vm.
        /// </summary>
        public ChildWinBusquedaCPostal(string tipo, string codigoPais, long codigoProvincia)
        {
            InitializeComponent();
            InitializeBusquedaCPostal(tipo);
            vm.setCodigoPais(codigoPais);
            vm.setCodigoProvincia(codigoProvincia);
        }

        private void InitializeBusquedaCPostal( string tipo )
        {
            // The view model instance is declared in the window's XAML under the key "ViewModel",
            // and init gets the dispatcher before any other view model call.
            this.vm = (BusquedaCPostalViewModel)this.Resources["ViewModel"];
            this.vm.init(this.Dispatcher);
            this.vm.setTipo(tipo);
            // A tipo outside these four cases still sets the view model's type but leaves the
            // window title unchanged.
            switch(tipo){
                case "CodigoPostal":
                    this.Title = Translator.Translate("Búsqueda de Códigos Postales");
                    break;
                case "Poblacion":
                    this.Title = Translator.Translate("Búsqueda de Poblaciones");
                    break;
                case "Provincia":
                    this.Title = Translator.Translate("Búsqueda de Provincias / Estados");
                    break;
                case "Pais":
                    this.Title = Translator.Translate("Búsqueda de Países");
                    break;
            }

            this.textBoxFiltro.Text = String.Empty;

            // The GridManager is assigned and its events are subscribed before initGridManager
            // attaches the pager.
            this.vm.GrdMgr = new GridManager(this.xamWebGrid);
            this.vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(this.GrdMgr_GridDoubleClickRow);
            this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            this.vm.initGridManager(this.xamWebGridPager);
        }

        /// <summary>
        /// The page index argument is not used; the search simply runs again with the current
        /// filter text.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            this.doSearch();
        }

        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            this.notifySelected();
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Styles are applied to the whole visual tree before the first search fills the grid.
            Estilizar.recorrerControles(this.Content as UIElement);
            doSearch();
        }

        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                doSearch();
            }
        }

        private void buttonBuscar_Click(object sender, RoutedEventArgs e)
        {
            doSearch();
        }

        private void doSearch()
        {
            if (ParameterSearch.Equals(String.Empty))
                vm.buscar(textBoxFiltro.Text);
            else
                vm.buscar(textBoxFiltro.Text, ParameterSearch);
        }

        private void buttonAceptar_Click(object sender, RoutedEventArgs e)
        {
            this.notifySelected();
            
        }

        private void buttonCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Closes the window with a false result and never raises OnSelected.
            this.DialogResult = false;
        }

        private void notifySelected()
        {
            // The result is set before the selection is read, so the window closes as accepted
            // even when nothing is selected, and in that case no event is raised.
            this.DialogResult = true;
            CodigoPostalInfo selected = this.vm.getSelected();
            if( null != selected )
                if( null != this.OnSelected )
                    this.OnSelected(selected);
        }
    }
}
