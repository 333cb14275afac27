/*
 * Dialog window for BusquedaAvanceDeObraViewModel. The constructor takes the view model from the
 * window's resources, copies in the work and budget codes and descriptions, and wires a
 * GridManager to the grid and pager with the user's page size. It also subscribes to page changes
 * before calling init. On load the window sets its title and, when UserData.AutoLoadGrid is on,
 * starts pagination and loads. Double-clicking a cell closes the dialog and forwards the selected
 * row to OnSelected subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Util;


namespace Zalvovex.BrickControl.Silverlight.Busquedas
{
    public partial class ChWinBusquedaAvanceDeObra : ChildWindow
    {
        private BusquedaAvanceDeObraViewModel vm;
        public event EventHandler OnSelected;

        public ChWinBusquedaAvanceDeObra(string sObra, string sObraM, string sDescObra, string sPresupuesto, string sDescPresupuesto)
        {
            InitializeComponent();

            // The view model comes from the window's resources under the key "ViewModel" rather
            // than being created here.
            vm = (BusquedaAvanceDeObraViewModel)Resources["ViewModel"];
            vm.Obra = sObra;
            vm.DescObra = sDescObra;
            vm.ObraM = sObraM;

            vm.Presupuesto = sPresupuesto;
            vm.DescPresupuesto = sDescPresupuesto;

            // GrdMgr is created and configured before vm.init, because init builds the grid
            // through it.
            vm.GrdMgr = new GridManager(xamWebGrid);
            vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
            vm.GrdMgr.PageSize = UserData.RegistrosGrid;
            // Every page change calls vm.load, which reruns the count and then reads the new page.
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            vm.init(Dispatcher);
        }

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.load();
        }

        private void ChildWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The title takes the form "<translated label> DescObra [ObraM] | DescPresupuesto
            // [Presupuesto]".
            Title = Utility.Translator.Translate("Búsqueda de Avance de Proyecto:") + " " + vm.DescObra + " [" + vm.ObraM + "] | " + vm.DescPresupuesto + " [" + vm.Presupuesto + "]";
            Estilizar.recorrerControles(Content);
            if (UserData.AutoLoadGrid)
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }          
        }

        private void xamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            notifySelected();
        }
        /// <summary>
        /// dispara el evento de salida de datos
        /// </summary>
        private void notifySelected()
        {
            // Setting DialogResult closes the ChildWindow. aceptar then reads the grid's selected
            // row and raises OnSelected with it.
            DialogResult = true;
            vm.aceptar(OnSelected);
        }
        public void regionalizar()
        {
            try
            {
                Estilizar.recorrerControles(Content);
            }
            catch (Exception ex)
            {
                // Styling failures are reported through the view model's InformException.
                vm.InformException = ex;
            }
        }
    }
}
