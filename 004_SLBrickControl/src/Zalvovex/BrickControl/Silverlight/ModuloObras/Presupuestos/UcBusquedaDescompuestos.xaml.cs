/*
 * Runs a paged search dialog whose source is either particular data or a price database, chosen by
 * two radio buttons. The constructor wraps the grid and its pager in a GridManager held by the
 * view model. init then configures the view model, sets the radios, adjusts the selector controls
 * and optionally loads the first page. Searches started from the button, the Enter key or a radio
 * change call BeginPagination before load, while the pager's event calls load alone. A
 * double-click hands the Aceptar event to the view model and closes the dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcBusquedaDescompuestos
    {
        public event EventHandler Aceptar;
        private BusquedaDescompuestosViewModel vm;

        public UcBusquedaDescompuestos()
        {
            InitializeComponent();
            
            // GrdMgr is assigned here, before init can be called, because every load path below
            // goes through it.
            this.vm = (BusquedaDescompuestosViewModel)this.Resources["ViewModel"];
            vm.GrdMgr = new GridManager(objXamWebGrid);
            vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
            vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;

            estilizar();
        }

        public void estilizar()
        {
            Estilizar.recorrerControles(this.Content);
        }

        public void init(ModoPantalla modo, String obra, String presupuesto, String bdPrecios, String moneda, int tipoProyecto)
        {
            try
            {
                vm.init(Dispatcher, modo, obra, presupuesto, bdPrecios, moneda, tipoProyecto);

                // The base-price selector and the code-change combo are visible only in Precios
                // mode, and only when the screen mode is Presupuestos.
                if (vm.ShowParticular)
                {
                    radioButtonParticular.IsChecked = true;
                    radioButtonPrecios.IsChecked = false;

                    ucCodeDescriptionBasePrecio.Visibility = Visibility.Collapsed;
                    cmbCambiarCodigo.Visibility = Visibility.Collapsed;
                }
                else
                {
                    radioButtonParticular.IsChecked = false;
                    radioButtonPrecios.IsChecked = true;

                    if (modo == ModoPantalla.Presupuestos)
                    {
                        ucCodeDescriptionBasePrecio.Visibility = Visibility.Visible;
                        cmbCambiarCodigo.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        ucCodeDescriptionBasePrecio.Visibility = Visibility.Collapsed;
                        cmbCambiarCodigo.Visibility = Visibility.Collapsed;
                    }                                        
                }
                // CargarDatosGrid is a per-user setting. When it is false, the grid stays empty
                // until a search is started with the button or the Enter key.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    vm.GrdMgr.BeginPagination();
                    vm.load();
                }

                // The Checked handlers are attached after the initial IsChecked values are set, so
                // initialisation does not also run initGridParticular or initGridMaestro and load
                // a second time.
                radioButtonParticular.Checked += radioButtonParticular_Checked;
                radioButtonPrecios.Checked += radioButtonPrecios_Checked;
            }
            catch (Exception ex)
            {    
                vm.InformException = ex;
            }
        }

        private void radioButtonParticular_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            ucCodeDescriptionBasePrecio.Visibility = Visibility.Collapsed;
            cmbCambiarCodigo.Visibility = Visibility.Collapsed;
            vm.ShowParticular = true;
            // Switches the grid to its particular setup before loading. The Precios handler
            // mirrors this with initGridMaestro and shows the selector controls.
            vm.initGridParticular();
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }
        }
        
        private void radioButtonPrecios_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            ucCodeDescriptionBasePrecio.Visibility = Visibility.Visible;
            cmbCambiarCodigo.Visibility = Visibility.Visible;
            vm.ShowParticular = false;
            vm.initGridMaestro();
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }
        }

        //Accion del boton buscar
        private void btn_buscar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }
            catch (Exception ex)
            {    
                vm.InformException = ex;
            }
        }

        //Accion del aceptar por enter
        private void textBoxFiltro_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.GrdMgr.BeginPagination();
                vm.load();
            }            
        }

        //Accion del doble click en el grid
        private void objXamWebGrid_CellDoubleClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                // The view model receives the Aceptar delegate to raise. If aceptar throws,
                // DialogResult is never set and the dialog stays open while the error goes to
                // InformException.
                vm.aceptar(Aceptar);
                ((ChildWindow)this.Parent).DialogResult = true;
            }
            catch (Exception ex)
            {    
                vm.InformException = ex;
            }
        }

        //Evento de boton siguiente en grid, para que añada siguiente conjunto de registros
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // Called from the pager; load runs here without BeginPagination, unlike fresh
                // searches, and PageIndex is not used.
                vm.load();
            }
            catch (Exception ex)
            {    
                vm.InformException = ex;
            }
        }
    }
}
