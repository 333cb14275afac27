/*
 * Runs the work-parts report screen with the same pattern as the purchase-invoice report,
 * delegating to a view model taken from the XAML resources. Unlike that screen, the first Loaded
 * starts pagination at once and hands the pager to the view model's grid setup. A cost-centre
 * value, CCosto, chooses both the cost box placeholder and its search dialog: "OB" means projects
 * and "GP" means workers. showPartesDeTrabajo can preset a locked worker filter, and it must run
 * before Loaded so the worker box shows that worker's name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Utils;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Gastos
{
    public partial class UcInfPartesDeTrabajo : UserControl, IUserControlManager
    {
        InfPartesDeTrabajoViewModel vm;
        /// <summary>
        /// Set by the first Loaded. It stops handlers from being subscribed twice and keeps
        /// regionalizar inactive until then.
        /// </summary>
        private bool loaded;
        ChWinZalvovexMessageBox messageBox;

        public UcInfPartesDeTrabajo()
        {
            InitializeComponent();
            vm = (InfPartesDeTrabajoViewModel)Resources["ViewModel"];
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) { return; }
                loaded = true;

                vm.OnMessageError += vm_OnMessageError;

                // loaded is already true at this point, so the controls are restyled.
                regionalizar();
                // A worker preset by showPartesDeTrabajo shows its name. Otherwise the box shows
                // the translated placeholder.
                if (vm.TipoBusqueda == Constants.BUSQUEDA_TRABAJADOR)
                {
                    objZalvovexTextBoxNombre.setTextDefault(vm.FiltroNombre);
                }
                else
                {
                    objZalvovexTextBoxNombre.setTextDefault(Translator.Translate("Trabajador"));
                }

                 // Inicializar el GridManager
                vm.GrdMgr = new GridManager(xamWebGridInfPartesTrab);
                vm.GrdMgr.PaginationGridManager += GrdMgr_PaginationGridManager;
                
                // init gets the Dispatcher before the grid and pager are set up.
                vm.init(this.Dispatcher);

                vm.initGridPartesDeTrabajo(PagerXamWebGrid);
                this.KeyUp += UcInfPartesDeTrabajo_KeyUp;
                // Pagination starts at load, before any search has been made.
                vm.GrdMgr.BeginPagination();

                
            }
            catch (Exception ex)
            {
                // Exceptions go to the view model's InformException instead of escaping the Loaded
                // handler.
                vm.InformException = ex;
            }
        }

        private void UcInfPartesDeTrabajo_KeyUp(object sender, KeyEventArgs e)
        {
            // F3 searches and F9 exports. Both handlers are called with null arguments, which they
            // don't use.
            switch (e.Key)
            {
                case Key.F3:
                    button_search_Click(null, null);
                    break;
                case Key.F9:
                    button_export_Click(null, null);
                    break;
            }
        }

        void vm_OnMessageError(String titulo, String mensaje, Constantes.InformMessageType ventana, Constantes.InformMessageButton button)
        {
            messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            messageBox.Show();
        }

        /// <summary>
        /// Delegado que se ejecuta cada vez se pagina en xamWebGridInfPartesTrab.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadPartesDeTrabajo();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String title = Translator.Translate("Mensaje");
                String msg = string.Empty;
                // Both pickers must have text before the range check, which compares the view
                // model's filter dates and lets equal dates pass.
                if (dtpFechaDesde.ToString().Equals(string.Empty) || dtpFechaHasta.ToString().Equals(string.Empty))
                {
                    msg = Translator.Translate("El ingreso de fechas es obligatorio");
                    vm.procesarMensaje(title, msg, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok);
                }
                else if (vm.FiltroFechaH < vm.FiltroFechaD)
                {
                    msg = Translator.Translate(Mensajes.@get("B0911"));
                    vm.procesarMensaje(title, msg, Constantes.InformMessageType.Warning, Constantes.InformMessageButton.Ok);
                }
                else
                {
                    // A valid search restarts pagination and then loads.
                    vm.GrdMgr.BeginPagination();
                    vm.loadPartesDeTrabajo();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void objComboCCostos_DropDownClosed(object sender, EventArgs e)
        {
            // Only "OB" and "GP" change the placeholder. Any other CCosto value leaves the current
            // text.
            switch (vm.CCosto)
            {
                case "OB":
                    objZalvovexTextBoxCosto.setTextDefault(Translator.Translate("Proyecto"));
                    break;
                case "GP":
                    objZalvovexTextBoxCosto.setTextDefault(Translator.Translate("Trabajador"));
                    break;
            }
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.ExportExcel();
        }

        /// <summary>
        /// Metodo heredado de IUserControlManager.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        /// <summary>
        ///  * Implementación de IUserControlManager, método getName.
        /// </summary>
        public String getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            if (loaded)
            {
                //recorremos todos los controles que hay añadidos en el xaml y 
                //buscamos que alguns tengan asignado el atributo traducible.
                Estilos.Estilizar.recorrerControles(base.Content);
            }
        }

        public string ScreenId { get; set; }

        public void cambiarAnimacionTileView()
        {

        }

        private void ButtonBuscarCosto_Click(object sender, RoutedEventArgs e)
        {
            // With a CCosto other than "OB" or "GP", no dialog opens.
            switch (vm.CCosto)
            {
                case "OB":
                    ChildWinGenericSearch chwin = new ChildWinGenericSearch("ObraBCtl");
                    chwin.OnSelected += search_OnSelected;
                    chwin.Show();
                    break;
                case "GP":
                    ChildWinGenericSearch chwin2 = new ChildWinGenericSearch("Trabajador");
                    chwin2.OnSelected += search_OnSelected;
                    chwin2.Show();
                    break;
            }
        }

        /// <summary>
        /// The cost dialogs fill the cost box through this handler, while the worker dialog uses
        /// searchGeneric_OnSelected. Both copy only the Description.
        /// </summary>
        private void search_OnSelected(CodeDescription selected)
        {
            objZalvovexTextBoxCosto.Text = selected.Description;
        }

        private void ButtonBuscarTrab_Click(object sender, RoutedEventArgs e)
        {
            ChildWinGenericSearch search = new ChildWinGenericSearch("Trabajador");
            search.OnSelected += searchGeneric_OnSelected;
            search.Show();
        }

        private void searchGeneric_OnSelected(CodeDescription selected)
        {
            objZalvovexTextBoxNombre.Text = selected.Description;
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            vm.Imprimir();
        }

        /// <summary>
        /// Presets a locked worker filter. A code of 0 or less is ignored.
        /// </summary>
        public void showPartesDeTrabajo(int codTrabajador, string descrTrabajador)
        {
            if (vm != null && codTrabajador > 0)
            {
                vm.CodTrabajador = codTrabajador;
                vm.FiltroNombre = descrTrabajador;
                vm.FiltroNombreEnabled = false;
                vm.TipoBusqueda = Constants.BUSQUEDA_TRABAJADOR;
            }
        }
    }
}
