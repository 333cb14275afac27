/*
 * Drives a Silverlight screen that lists sales invoices through InfFacturasDeVentaViewModel, which
 * is taken from the control's XAML resources and shared by every handler. On its first Loaded
 * event the control fills the filter textboxes, hands the grid and pager to a GridManager, hooks
 * grid and keyboard events, and asks the view model to start and build its columns. Search,
 * paging, row expansion, export and print each call into the view model. Lookup dialogs report
 * back through ActiveSearch, which records which button opened them. showFacturasDeCliente and
 * showFacturasDeEmpresa set TipoBusqueda, which Loaded reads when choosing the textbox defaults.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using System.Collections.Generic;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.Facturacion;
using Zalvovex.Renrerix.Core.Seguridad;
using Translator = Utility.Translator;


namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.GastosIngresos.Ingresos
{
    /// <summary>
    /// Clase para el informe de facturas de venta
    /// </summary>
    public partial class UcInfFacturasDeVenta : UserControl, IUserControlManager
    {

        //modelo del usercontrol
        private InfFacturasDeVentaViewModel vm;
        /// <summary>
        /// Loaded runs again each time the control re-enters the visual tree, so this flag keeps
        /// the event wiring and grid setup from being repeated; regionalizar also checks it.
        /// </summary>
        bool loaded; //indica si es la primera visualizacion del user control


        //mensajes
        private ChWinZalvovexMessageBox messageBox;

        public String ScreenId
        {
            get;
            set;
        }

        public UcInfFacturasDeVenta()
        {
            InitializeComponent();
            // The view model is declared in XAML under the key "ViewModel", so it exists once
            // InitializeComponent has run; if that resource has another type, the cast throws
            // here.
            vm = (InfFacturasDeVentaViewModel)this.Resources["ViewModel"];
            loaded = false;
        }

        /// <summary>
        /// One-time setup. Any exception is handed to vm.InformException, the reporting path shared
        /// by every handler in this control.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                // Set before the rest of the setup, so regionalizar, called further down, actually
                // walks the controls.
                loaded = true;
                

                //asignar evento de mensajes
                vm.OnMessageError += new InfFacturasDeVentaViewModel.OnMessageErrorHandler(vm_OnMessageError);
                
                // After the view model has loaded a child level, this handler shows the rows that
                // Grid_RowExpansionChanging had hidden.
                vm.EndNiveles += new EventHandler(vm_EndNiveles);

                //textbox de empresa
                if (vm.TipoBusqueda == Constants.BUSQUEDA_EMPRESA)
                    objZalvovexTextBoxEmpr.setTextDefault(vm.FiltroEmpresa);
                else
                    objZalvovexTextBoxEmpr.setTextDefault(Translator.Translate("Empresa"));

                //textbox de cliente
                if (vm.TipoBusqueda == Constants.BUSQUEDA_CLIENTE)
                    objZalvovexTextBoxCli.setTextDefault(vm.FiltroCliente);
                else
                    objZalvovexTextBoxCli.setTextDefault(Translator.Translate("Cliente"));

                //textbox de moneda
                objZalvovexTextBoxMonO.setTextDefault(Translator.Translate("Moneda Origen"));

                //textbox de serie
                objZalvovexTextBoxSerie.setTextDefault(Translator.Translate("Serie"));


                //regionalizar
                regionalizar();

                //gestor del grid y paginación
                vm.GrdMgr = new GridManager(xamWebGridFacturasDeVenta);
                vm.GrdMgr.PagerXamWebGrid = PagerXamWebGrid;
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                // Page size comes from the current user's setting for report records, not from a
                // fixed value.
                vm.GrdMgr.PageSize = UserInfo.CurrentUser.NumeroRegistrosInforme;
                vm.GrdMgr.Grid.RowExpansionChanging += new EventHandler<Infragistics.Controls.Grids.CancellableRowExpansionChangedEventArgs>(Grid_RowExpansionChanging);
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<Infragistics.Controls.Grids.InitializeRowEventArgs>(Grid_InitializeRow);

                //evento tecla del teclado
                this.KeyUp += new System.Windows.Input.KeyEventHandler(UcInfFacturasDeVenta_KeyUp);

                //procesar informe
                vm.init(Dispatcher);

                //inicalizar columnas del grid
                vm.initColumnGrid();

            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// The sender is read as a grid cell, and every row in each child band of that cell's row
        /// is given a height of 30. This undoes the height of 0 that Grid_RowExpansionChanging
        /// gives those rows before the level is loaded.
        /// </summary>
        private void vm_EndNiveles(object sender, EventArgs e)
        {
            try
            {
                
                using (IEnumerator<Infragistics.Controls.Grids.Primitives.ChildBand> items = ((Infragistics.Controls.Grids.Row)(sender as Infragistics.Controls.Grids.CellBase).Row).ChildBands.GetEnumerator())
                {
                    while (items.MoveNext())
                    {
                        using (IEnumerator<Infragistics.Controls.Grids.Row> rows = items.Current.Rows.GetEnumerator())
                        {
                            while (rows.MoveNext())
                            {
                                Infragistics.Controls.Grids.Row row = rows.Current;
                                row.Height = new Infragistics.Controls.Grids.RowHeight(30);
                            }
                        }
                    }
                }
                
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Evento tecla del teclado
        /// </summary>
        private void UcInfFacturasDeVenta_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //tecla F3
            if (e.Key == System.Windows.Input.Key.F3)
            {
                // Both click handlers ignore their arguments, so passing null is enough for the
                // keyboard shortcuts.
                button_search_Click(null, null);
            }
            //tecla F9
            if (e.Key == System.Windows.Input.Key.F9)
            {
                button_export_Click(null, null);
            }
        }

        /// <summary>
        /// Envía un mensaje al usuario
        /// </summary>
        void vm_OnMessageError(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            // A new box is built for every message, and the field keeps only the latest one.
            messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            messageBox.Show();
        }

        /// <summary>
        /// Evento de paginación
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                // PageIndex is not passed on; the reload works from the view model's state and the
                // grid manager's pager.
                vm.loadFacturasDeVenta();
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Fires for both expanding and collapsing. Every row in each child band is set to height
        /// 0, with a summary row at the top. The next level is requested only when the row is not
        /// yet expanded, which means it is about to open. Non-data rows, such as summary rows, are
        /// skipped apart from setting the active cell.
        /// </summary>
        void Grid_RowExpansionChanging(object sender, Infragistics.Controls.Grids.CancellableRowExpansionChangedEventArgs e)
        {
            try
            {
                Infragistics.Controls.Grids.Row row = (Infragistics.Controls.Grids.Row)e.Row;
                // Making the first cell active keeps the active cell on the row being toggled.
                vm.GrdMgr.Grid.ActiveCell = row.Cells[0];

                if (row.RowType == Infragistics.Controls.Grids.RowType.DataRow)
                {

                    using (IEnumerator<Infragistics.Controls.Grids.Primitives.ChildBand> items = row.ChildBands.GetEnumerator())
                    {
                        while (items.MoveNext())
                        {
                            Infragistics.Controls.Grids.Primitives.ChildBand childBand = items.Current;

                            // Child bands show their totals in a summary row at the top;
                            // Grid_InitializeRow skips these rows.
                            childBand.ColumnLayout.SummaryRowSettings.AllowSummaryRow = Infragistics.Controls.Grids.SummaryRowLocation.Top;

                            using (IEnumerator<Infragistics.Controls.Grids.Row> rows = childBand.Rows.GetEnumerator())
                            {
                                while (rows.MoveNext())
                                {
                                    Infragistics.Controls.Grids.Row rowChild = rows.Current;
                                    // Height 0 hides the child rows until vm_EndNiveles sets them
                                    // to 30.
                                    rowChild.Height = new Infragistics.Controls.Grids.RowHeight(0);
                                }
                            }
                        }
                    }

                    if (!row.IsExpanded)
                        vm.expandLevel((BusinessObject)row.Data);                    
                }
                
            }
            catch (Exception exc)
            {
                // Cleared before reporting, so a failed expansion does not leave the view model
                // marked busy.
                vm.IsBusy = false;
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Checks the dates, then restarts paging and loads the first page. F3 also comes here.
        /// </summary>
        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string titulo = Translator.Translate("Mensaje");
                string mensaje = string.Empty;

                // Date presence is judged by the pickers' text, so an empty picker stops the
                // search before the view model's dates are compared.
                if (dtpFechaDesde.ToString().Equals(string.Empty) || dtpFechaHasta.ToString().Equals(string.Empty))
                {
                    mensaje = Translator.Translate("El ingreso de fechas es obligatorio");
                    vm.procesarMensaje(titulo, mensaje, InformMessageType.Alert, InformMessageButton.OK);
                    return;
                }
                else
                {
                    // A range that ends before it starts is rejected; for example, a start of 10
                    // March and an end of 1 March shows message B0911 and nothing is loaded. Equal
                    // dates pass.
                    if (vm.FiltroFechaH < vm.FiltroFechaD)
                    {
                        mensaje = Translator.Translate(Mensajes.get("B0911"));
                        vm.procesarMensaje(titulo, mensaje, InformMessageType.Alert, InformMessageButton.OK);
                        return;
                    }
                    else
                    {
                        // Pagination is reset before loading, so a new search starts from the
                        // first page rather than the page last shown.
                        vm.GrdMgr.BeginPagination();
                        vm.loadFacturasDeVenta();
                    }
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Pulsar boton de busqueda de empresa, cliente, moneda origen o serie
        /// </summary>
        private void ButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            Button boton = sender as Button;
            // The button name is stored so that the shared searchGeneric_OnSelected callback knows
            // which textbox to fill. It is stored even for a name that matches no case, and then
            // no dialog opens.
            vm.ActiveSearch = boton.Name;
            switch (boton.Name)
            {
                case "ButtonSearchEmpresa":

                    ChildWinGenericSearch cwGenericSearchEmpr = new ChildWinGenericSearch("Empresa");
                    cwGenericSearchEmpr.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(searchGeneric_OnSelected);
                    cwGenericSearchEmpr.Show();
                    break;

                case "ButtonSearchCli":

                    ChildWinGenericSearch cwGenericSearchCli = new ChildWinGenericSearch("Cliente");
                    cwGenericSearchCli.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(searchGeneric_OnSelected);
                    cwGenericSearchCli.Show();
                    break;

                case "ButtonSearchMoneda":

                    ChildWinGenericSearch cwGenericSearchMon = new ChildWinGenericSearch("Moneda");
                    cwGenericSearchMon.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(searchGeneric_OnSelected);
                    cwGenericSearchMon.Show();

                    break;

                case "ButtonSearchSerie":
                    
                    // The series lookup is limited by the current company filter, the current
                    // series and the user code, and it reports through its own callback.
                    ChWinBusquedaSerie cwSerieSearch = new ChWinBusquedaSerie(this.vm.FiltroEmpresa, this.vm.FiltroSerie, UserInfo.CurrentUser.Codigo);
                    cwSerieSearch.OnSelected += new EventHandler(searchSerie_OnSelected);
                    cwSerieSearch.Show();
                    
                    break;
            }
        }

        /// <summary>
        /// Recogemos la descripcion del lookup de empresa, cliente o moneda
        /// </summary>
        private void searchGeneric_OnSelected(CodeDescription selected)
        {
            // Only the textbox text is set here; the view model's filter is not assigned in this
            // method. A series selection never arrives here.
            switch (vm.ActiveSearch)
            {
                case "ButtonSearchEmpresa":
                    //Recuperamos la descripcion y la asignamos al campo asociado de su codigo o nombre
                    objZalvovexTextBoxEmpr.Text = selected.Description;
                    break;

                case "ButtonSearchCli":
                    objZalvovexTextBoxCli.Text = selected.Description;
                    break;

                case "ButtonSearchMoneda":
                    objZalvovexTextBoxMonO.Text = selected.Description;
                    break;

            }

        }

        private void searchSerie_OnSelected(object sender, EventArgs e)
        {
            // The series dialog passes the chosen item itself as the sender, not the dialog.
            CodeDescription item = (CodeDescription)sender;

            // Unlike the generic lookups, the series code is written straight into the view model
            // filter as well as into the textbox.
            vm.FiltroSerie = item.Code;
            objZalvovexTextBoxSerie.Text = item.Code;
        }

        private void button_export_Click(object sender, RoutedEventArgs e)
        {
            // Runs through the grid manager, so it needs the GridManager built in
            // UserControl_Loaded; F9 also comes here.
            vm.GrdMgr.ExportExcel();
        }

        private void button_imprimir_Click(object sender, RoutedEventArgs e)
        {
            vm.Imprimir();
        }

        private void Grid_InitializeRow(object sender, Infragistics.Controls.Grids.InitializeRowEventArgs e)
        {
            try
            {
                // Rows with no data and summary rows are skipped. A data row whose object is not a
                // FacturaDeVenta reaches setImgTipoFactura as null because of the "as" cast.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    vm.setImgTipoFactura(e.Row.Data as FacturaDeVenta);
                }
            }
            catch (Exception exc)
            {
                vm.InformException = exc;
            }
        }

        /// <summary>
        /// Metodos públicos implementados por IUsercontrolManager
        /// </summary>
        #region Public membres UcInfFacturasDeVenta

        public Boolean Dispose()
        {
            // Reports success without removing any of the event handlers attached in
            // UserControl_Loaded.
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /*
         * Regionalizar los labels, grid, buttons van en el metodo regionalizar
         */
        public void regionalizar()
        {
            // Calls made before the first load do nothing; the first real pass happens inside
            // UserControl_Loaded, after the flag is set.
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }

        #endregion

        #region ImplementacionesIUserControlManager

        public void cambiarAnimacionTileView()
        {
            //no tiene que hacer nada
        }

        #endregion


        /// <summary>
        /// Fija el codigo de cliente al que muestra las facturas y si es editable o no el filtro
        /// </summary>
        public void showFacturasDeCliente(int codCliente, string descrCliente)
        {
            // A code of 0 or below leaves every filter unchanged. Calling this before the control
            // loads makes the client textbox show descrCliente, and the client filter can no
            // longer be edited.
            if (this.vm != null && codCliente > 0)
            {
                this.vm.CodCliente = codCliente;
                this.vm.FiltroCliente = descrCliente;
                this.vm.FiltroClienteEnabled = false;
                this.vm.TipoBusqueda = Constants.BUSQUEDA_CLIENTE;
            }
        }


        /// <summary>
        /// Fija el codigo de empresa al que muestra las facturas y si es editable o no el filtro
        /// </summary>
        public void showFacturasDeEmpresa(string codEmpresa, string descrEmpresa)
        {
            // A null or empty code leaves every filter unchanged; otherwise the company filter is
            // fixed and locked, in the same way as the client filter above.
            if (this.vm != null && !string.IsNullOrEmpty(codEmpresa))
            {
                this.vm.CodEmpresa = codEmpresa;
                this.vm.FiltroEmpresa = descrEmpresa;
                this.vm.FiltroEmpresaEnabled = false;
                this.vm.TipoBusqueda = Constants.BUSQUEDA_EMPRESA;
            }
        }
    }
}
