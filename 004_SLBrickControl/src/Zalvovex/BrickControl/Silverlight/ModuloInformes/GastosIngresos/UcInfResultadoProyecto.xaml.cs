/*
 * Shows a project result report in a paged grid. The user picks a project in the code/description
 * search control, and a search stores its code as the view model's filter, restarts paging and
 * asks the view model to load rows. Grid wiring, event subscriptions and the optional first load
 * all happen once, in the Loaded handler. After that, pager events reload data, each new grid row
 * gets its icons from the view model, and the nature combo box switches which filter checkboxes
 * are enabled and what they hold. Other screens can preset the project through
 * showResultadoDeProyecto before the control loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Silverlight.Estilos;
using System.Windows.Browser;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos
{
    public partial class UcInfResultadoProyecto : UserControl, IUserControlManager
    {

        #region Contructor

        /// <summary>
        /// View model declared in the XAML resources, so bindings and this code work on the same
        /// instance; every handler reports exceptions by assigning its InformException.
        /// </summary>
        InfResultadoProyectoViewModel vm;
        /// <summary>
        /// Set on the first Loaded so that later Loaded events return early instead of subscribing
        /// handlers twice; regionalizar also checks it.
        /// </summary>
        bool loaded;
        ChWinZalvovexMessageBox messageBox;

        public UcInfResultadoProyecto()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the resource dictionary this
            // instance is read from.
            vm = (InfResultadoProyectoViewModel)Resources["ViewModel"];
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                {
                    return;
                }
                // Set before regionalizar runs below, because regionalizar only styles the
                // controls once this flag is true.
                loaded = true;

                //Mensajes de error
                vm.OnMessageError += new InfResultadoProyectoViewModel.OnMessageErrorHandler(vm_OnMessageError);
                
                //Busqueda de obra
                ucCodeDescriptionObra.OnSelect += new EventHandler(ucCodeDescriptionObra_OnSelect);

                //Idioma
                regionalizar();

                // The grid manager is created before the view model's init and grid setup calls
                // further down, and its page size comes from the current user's report record
                // count setting.
                vm.GrdMgr = new GridManager(this.xamWebGridResultadoDeProyecto);
                vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.PageSize =  UserInfo.CurrentUser.NumeroRegistrosInforme;
                // Rows are decorated with icons as the grid creates them, through
                // Grid_InitializeRow.
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(Grid_InitializeRow);

                vm.init(Dispatcher);

                this.ucCodeDescriptionObra.Focus();

                vm.initGridResultadoProyecto();

                //Se carga el grid en caso de venir de obra o de retornar desde almacen
                if (!string.IsNullOrEmpty(vm.FiltroProyecto) && UserInfo.CurrentUser.CargarDatosGrid)
                {
                    // A first load runs only when a project filter was preset (for example by
                    // showResultadoDeProyecto) and the current user's CargarDatosGrid flag is set;
                    // otherwise the grid stays empty until a search.
                    vm.loadResultadoProyecto(true);
                }
            }
            catch (Exception ex)
            {
                //Error Handling...
                vm.InformException = ex;
            }

        }

        #endregion


        #region Eventos

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.ExportExcel();
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {

        }
        
        void vm_OnMessageError(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {

            // Each error opens a new message box; the field keeps only the most recent one.
            messageBox = new ChWinZalvovexMessageBox(titulo,mensaje,ventana,button);
            messageBox.Show();
        }

        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // A page change reloads with false, while a new search passes true; the exception
                // is reported instead of escaping the pager event.
                vm.loadResultadoProyecto(false);
            }
            catch (Exception ex)
            {
                //Error Handling...
                vm.InformException = ex;
            }
        }

        #endregion

        #region "Accesos directos"

        private void UcInfResultadoProyecto_KeyUp(object sender, KeyEventArgs e)
        {
            // The shortcuts call the click handlers directly with null sender and arguments, which
            // is fine because neither handler reads them.
            switch (e.Key)
            {
                case Key.F3://buscar
                    this.button_search_Click(null, null);
                    break;
                case Key.F9://exportar
                    this.button_export_Click(null,null);
                    break;
                default:
                    break;
            }
        }

        #endregion

        private void ucCodeDescriptionObra_OnSelect(object sender, EventArgs e)
        {

        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If nothing is selected, obj is null and the search does nothing; a selection of
                // another type throws here, and the catch below reports it.
                ObraBCtl obj = (ObraBCtl)ucCodeDescriptionObra.SelectedObject;

                if (obj != null)
                {
                    vm.FiltroProyecto = obj.Codigo;
                    // Paging is restarted before the load so that the new project's results start
                    // at the first page.
                    vm.GrdMgr.BeginPagination();
                    vm.loadResultadoProyecto(true);
                }
            }
            catch (Exception ex)
            {
                //Error Handling...
                vm.InformException = ex;
            }
        }

        private void CambioComboBox(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 means all and 1 means income; any other index, including -1, falls to the
            // expenses branch. In every branch FiltroAlmacenProyecto and FiltroAsignacionCompleta
            // end up false. For example, index 2 disables four checkboxes, enables certifications
            // and full assignment, and leaves only FiltroCertificacionProyectoNF true.
            if (vm.SelectedNaturalezaIndex == 0)//todas
            {
                this.cbxPartesDeTrabajo.IsEnabled = true;
                this.cbxTraspasoDeMateriales.IsEnabled = true;
                this.cbxRecepcionMaterialesNF.IsEnabled = true;
                this.cbxAlmacenDeProyecto.IsEnabled = true;
                this.cbxCertificacionesNF.IsEnabled = true;
                this.cbxAsignacionCompleta.IsEnabled = true;
                vm.FiltroPartesTrabajo = true;
                vm.FiltroTraspasosMateriales = true;
                vm.FiltroRecepcionMaterialesNF = true;
                vm.FiltroAlmacenProyecto = false;
                vm.FiltroCertificacionProyectoNF = false;
                vm.FiltroAsignacionCompleta = false;
            }
            else if (vm.SelectedNaturalezaIndex == 1)//ingresos
            {
                this.cbxPartesDeTrabajo.IsEnabled = true;
                this.cbxTraspasoDeMateriales.IsEnabled = true;
                this.cbxRecepcionMaterialesNF.IsEnabled = true;
                this.cbxAlmacenDeProyecto.IsEnabled = true;
                this.cbxCertificacionesNF.IsEnabled = false;
                this.cbxAsignacionCompleta.IsEnabled = true;
                vm.FiltroPartesTrabajo = true;
                vm.FiltroTraspasosMateriales = true;
                vm.FiltroRecepcionMaterialesNF = true;
                vm.FiltroAlmacenProyecto = false;
                vm.FiltroCertificacionProyectoNF = false;
                vm.FiltroAsignacionCompleta = false;
            }
            else//gastos
            {
                this.cbxPartesDeTrabajo.IsEnabled = false;
                this.cbxTraspasoDeMateriales.IsEnabled = false;
                this.cbxRecepcionMaterialesNF.IsEnabled = false;
                this.cbxAlmacenDeProyecto.IsEnabled = false;
                this.cbxCertificacionesNF.IsEnabled = true;
                this.cbxAsignacionCompleta.IsEnabled = true;
                vm.FiltroPartesTrabajo = false;
                vm.FiltroTraspasosMateriales = false;
                vm.FiltroRecepcionMaterialesNF = false;
                vm.FiltroAlmacenProyecto = false;
                vm.FiltroCertificacionProyectoNF = true;
                vm.FiltroAsignacionCompleta = false;
            }
        }

        private void Grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped. If the data is not a
                // NodoResultadoProyecto, the as cast gives each setter null.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgNaturaleza(e.Row.Data as NodoResultadoProyecto);
                    vm.setImgTransaccion(e.Row.Data as NodoResultadoProyecto);
                    vm.setImgEsAlmacen(e.Row.Data as NodoResultadoProyecto);
                    vm.setImgOrigenDestino(e.Row.Data as NodoResultadoProyecto);
                    vm.setImgNaturalezaUnitario(e.Row.Data as NodoResultadoProyecto);
                }
            }
            catch (Exception ex)
            {
                //Error Handling...
                vm.InformException = ex; 
            }
        }
        #region IManager Implementation

        public string ScreenId { get; set; }

        public void regionalizar()
        {
            // Does nothing before the first Loaded, because Estilizar.recorrerControles needs the
            // loaded content tree.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        public string getName()
        {
            // Returns the XAML Name of the control, not ScreenId.
            return this.Name;
        }

        public Boolean Dispose()
        {
            // Always returns true and does no other work.
            return true;
        }
        #endregion

        #region Acceso API

        public void showResultadoDeProyecto(string codProyecto)
        {
            // A null view model or an empty code leaves the control unchanged.
            if (vm != null && !string.IsNullOrEmpty(codProyecto))
            {
                vm.FiltroProyecto = codProyecto;
                // Locks the project filter so the preset project cannot be edited. No data is
                // loaded here; a load only happens in UserControl_Loaded if the user flag allows
                // it, or later through a search.
                vm.FiltroProyectoEnabled = false;
                vm.TipoBusqueda = Constants.BUSQUEDA_PROYECTO;
            }
        }

        #endregion
    }
}
