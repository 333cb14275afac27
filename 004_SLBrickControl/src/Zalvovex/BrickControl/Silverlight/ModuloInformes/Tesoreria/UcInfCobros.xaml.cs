/*
 * Drives a report screen that lists collections in a paged grid, filtered by company, client,
 * currency, payment type and a required date range. The view model comes from the control's
 * resources, and the Loaded handler wires it to the grid manager, message boxes and keyboard
 * shortcuts once. A search (button or F3) checks the dates before reloading, and page changes
 * reload through the same view model call. Each lookup button records its name in vm.ActiveSearch
 * so that the shared selection callback knows which text box to fill. showCobrosDeCliente or
 * showCobrosDeEmpresa must run before Loaded, because the filter default texts are read from the
 * view model only at that moment.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Windows;
using Zalvovex.BrickControl.Auxiliares;

using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Tesoreria
{
    public partial class UcInfCobros : UserControl, IUserControlManager
    {
        /// <summary>
        /// Taken from the "ViewModel" resource rather than created here, so any XAML that refers to
        /// that resource works on the same object.
        /// </summary>
        InfCobrosViewModel vm;
        /// <summary>
        /// Loaded can fire again when the control re-enters the visual tree; this flag stops
        /// handlers from being subscribed twice and also gates regionalizar.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// Holds only the most recent message box; each error replaces the reference.
        /// </summary>
        ChWinZalvovexMessageBox messageBox;
        #region CONSTRUCTOR
        public UcInfCobros()
        {
            InitializeComponent();            
            //ViewModel
            vm = (InfCobrosViewModel)this.Resources["ViewModel"];
        }
        #endregion

        #region METODOS DE INICIO
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Second and later Loaded events leave at once, keeping one subscription per
                // event.
                if (loaded) return;
                loaded = true;
                vm.OnMessageError += new InfCobrosViewModel.OnMessageErrorHandler(vm_OnMessageError);
                // TipoBusqueda is set only by showCobrosDeEmpresa or showCobrosDeCliente, so a
                // fixed company or client shows its description instead of the translated caption.
                if (vm.TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_EMPRESA)
                {
                    objZalvovexTextBoxEmpr.setTextDefault(vm.FiltroEmpresa);
                }
                else
                {
                    objZalvovexTextBoxEmpr.setTextDefault(Utility.Translator.Translate("Empresa"));
                }
                if (vm.TipoBusqueda == Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_CLIENTE)
                {
                    objZalvovexTextBoxCli.setTextDefault(vm.FiltroCliente);
                }
                else
                {
                    objZalvovexTextBoxCli.setTextDefault(Utility.Translator.Translate("Cliente"));
                }
                objZalvovexTextBoxMon.setTextDefault(Utility.Translator.Translate("Moneda"));
                objZalvovexTextBoxFP.setTextDefault(Utility.Translator.Translate("Forma de Pago"));
                // Runs after loaded is set to true; regionalizar does nothing while that flag is
                // false.
                regionalizar();

                //============Grid-manager============//
                vm.GrdMgr = new GridManager(xamWebGridCobros);
                vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                // The page size is a per-user setting rather than a fixed value.
                vm.GrdMgr.PageSize = Zalvovex.BrickControl.Auxiliares.UserInfo.CurrentUser.NumeroRegistrosInforme;
                vm.GrdMgr.Grid.InitializeRow += Grid_InitializeRow;
                this.KeyUp +=new KeyEventHandler(UcInfCobros_KeyUp);
                //=========End Grid-manager===========//
                vm.init(this.Dispatcher);
                vm.initGridCobros();                
            }
            catch (Exception ex) { vm.InformException = ex; };
        }

        void UcInfCobros_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    // A null sender and args are passed because the click handlers ignore both.
                    button_search_Click(null, null);
                    break;
                case Key.F9:
                    button_export_Click(null, null);
                    break;
            }            
        }

        void vm_OnMessageError(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            messageBox.Show();
        }

        /// <summary>
        /// PageIndex is not read here; a page change simply reloads through the same call the
        /// search uses.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadCobros();
            }
            catch (Exception ex) { vm.InformException = ex; };
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String pTitulo = Utility.Translator.Translate("Mensaje");
                String pMensaje = String.Empty;
                // An empty string form of either picker counts as no date chosen, so both dates
                // are required.
                if (dtpFechaDesde.ToString().Equals(String.Empty) || dtpFechaHasta.ToString().Equals(String.Empty))
                {
                    pMensaje = Utility.Translator.Translate("El ingreso de fechas es obligatorio");
                    vm.procesarMensaje(pTitulo, pMensaje, InformMessageType.InformationMessage, InformMessageButton.OK);
                }
                else if (vm.FiltroFechaH < vm.FiltroFechaD)
                {
                    pMensaje = Utility.Translator.Translate(Mensajes.get("B0911"));
                    vm.procesarMensaje(pTitulo, pMensaje, InformMessageType.InformationMessage, InformMessageButton.OK);
                }
                else
                {
                    // Pagination is begun only on a new search; the page-change handler reloads
                    // without it.
                    vm.GrdMgr.BeginPagination();
                    vm.loadCobros();
                }
            }
            catch (Exception ex) { vm.InformException = ex; };
        }
        #endregion

        #region SELECCION CADA BUSQUEDA
        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            Button button = sender as Button;
            // The selection event carries only the chosen item, so the button name is stored here
            // for search_OnSelected to read.
            vm.ActiveSearch = button.Name;
            switch (button.Name)
            {
                case "ButtonSearchEmpresa":
                    ChildWinGenericSearch form = new ChildWinGenericSearch("Empresa");
                    form.OnSelected += search_OnSelected;
                    form.Show();
                    break;
                case "ButtonSearchCli":
                    ChildWinGenericSearch form2 = new ChildWinGenericSearch("Cliente");
                    form2.OnSelected += search_OnSelected;
                    form2.Show();
                    break;
                case "ButtonSearchMoneda":
                    ChildWinGenericSearch form3 = new ChildWinGenericSearch("Moneda");
                    form3.OnSelected += search_OnSelected;
                    form3.Show();
                    break;
                case "ButtonSearchFPago":
                    // The payment-type lookup uses the "TiposDocumentosCartera" catalogue rather
                    // than a name matching its button.
                    ChildWinGenericSearch form4 = new ChildWinGenericSearch("TiposDocumentosCartera");
                    form4.OnSelected += search_OnSelected;
                    form4.Show();
                    break;
            }
        }
        /// <summary>
        /// Only the Description is written to the text box; the selected code is not stored by this
        /// handler.
        /// </summary>
        private void search_OnSelected(Zalvovex.BrickControl.Silverlight.Busquedas.CodeDescription selected)
        {
            switch (vm.ActiveSearch)
            {
                case "ButtonSearchEmpresa":
                    this.objZalvovexTextBoxEmpr.Text = selected.Description;
                    break;
                case "ButtonSearchCli":
                    this.objZalvovexTextBoxCli.Text = selected.Description;                    
                    break;
                case "ButtonSearchMoneda":
                    this.objZalvovexTextBoxMon.Text = selected.Description;
                    break;
                case "ButtonSearchFPago":
                    this.objZalvovexTextBoxFP.Text = selected.Description;
                    break;
            }
        }
        #endregion

        #region BOTONES EXPORTAR Y DE IMPRIMIR
        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            vm.GrdMgr.ExportExcel();
        }
        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            vm.Imprimir();
        }
        #endregion

        #region HEREDADOS DE IUSERCONTROLMANAGER
        /// <summary>
        /// Returns true without unsubscribing anything or releasing the view model.
        /// </summary>
        public Boolean Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Walks the control's content with the shared styling routine, but only after the first
        /// Loaded.
        /// </summary>
        public void regionalizar()
        {
            // realizaremos la traduccion de los componentes de este control
            if (loaded)
            {
                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        public string ScreenId
        {
            get;
            set;
        }

        public void cambiarAnimacionTileView()
        { }
        #endregion

        /// <summary>
        /// Called per grid row to set its invoice-type image.
        /// </summary>
        void Grid_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped; for other rows, the as cast
                // yields null when the data is not a FacturaDeVentaVencimiento.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                  vm.setImgTipoFactura(e.Row.Data as FacturaDeVentaVencimiento);
                }
            }
            catch (Exception ex) { vm.InformException = ex; };
        }

        /// <summary>
        /// Locks the report to one client; it must be called before the control loads so the client
        /// text box shows descrCliente.
        /// </summary>
        public void showCobrosDeCliente(int codCliente, string descrCliente)
        {
            // Only positive codes apply; for example 0 or -1 leaves the filter unchanged and the
            // client field editable.
            if (vm != null && codCliente > 0)
            {
                vm.CodCliente = codCliente;
                vm.FiltroCliente = descrCliente;
                vm.FiltroClienteEnabled = false;
                vm.TipoBusqueda = Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_CLIENTE;
            }
        }

        public void showCobrosDeEmpresa(string codEmpresa, string descrEmpresa)
        {
            // A null or empty company code is ignored, leaving the company filter editable.
            if (vm != null && !String.IsNullOrEmpty(codEmpresa))
            {
                vm.CodEmpresa = codEmpresa;
                vm.FiltroEmpresa = descrEmpresa;
                vm.FiltroEmpresaEnabled = false;
                vm.TipoBusqueda = Zalvovex.Renrerix.Utils.Constants.BUSQUEDA_EMPRESA;
            }
        }
    }

}
