/*
 * Drives a Silverlight screen that shows a resource calculation for a construction budget in a
 * hierarchical Infragistics grid, at one of three levels (global, chapter, work unit) picked by
 * toggle buttons. The constructor builds the level buttons and takes the view model from the XAML
 * resources. The first Loaded event wires the grid events and opens any result preset by
 * showCalculoDeRecursos. Toolbar, menu and grid handlers pass the work to the view model: opening,
 * refreshing, calculating, manual and global cost price adjustments, and lazy loading of child
 * levels. Order-code cells in the grid open the related purchase order, or a list of orders for
 * accumulated lines, subject to screen access rights.
 */
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.PresupuestosObra;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.CalculoDeRecursos
{
    public partial class UcCalculoDeRecursos : UserControl, IUserControlManager
    {
        #region Global Vars
        /// <summary>
        /// View model declared as the "ViewModel" resource in the XAML; every handler reads or
        /// drives screen state through it.
        /// </summary>
        private CalculoDeRecursosViewModel vm;
        /// <summary>
        /// Guards the one-time setup in UserControl_Loaded and lets regionalizar restyle only after
        /// that setup.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Result set by showCalculoDeRecursos before the control loads; the first Loaded run opens
        /// it.
        /// </summary>
        private ResultadoCalculoDeRecursos resultado;
        #endregion

        #region Propiedades IUserControlManager
        /// <summary>
        /// Key used to find the video tutorial URL in UserInfo.FuncionesVideos and to target the
        /// screen tooltip set in abrir.
        /// </summary>
        public string ScreenId { get; set; }
        #endregion

        #region Constructor

        public UcCalculoDeRecursos()
        {
            // The level buttons are built right after the XAML is created, so the Navegador and
            // menuOpciones elements already exist when initRightButtons uses them.
            InitializeComponent();
            initRightButtons();
            vm = Resources["ViewModel"] as CalculoDeRecursosViewModel;
            // The view model gets this control's Dispatcher before any handler can run.
            vm.init(Dispatcher);
            loaded = false;
        }

        #endregion

        #region UserControl Events

        /// <summary>
        /// Loaded can fire more than once, for example when the control is re-added to the visual
        /// tree, so the setup runs only on the first call.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                // loaded must be true before regionalizar is called, because regionalizar does
                // nothing while it is false.
                loaded = true;
                regionalizar();

                //Video Tutorial
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The GridManager is created here, not in the constructor, and every handler that
                // uses vm.GrdMgr relies on this setup having run.
                vm.GrdMgr = new GridManager(this.xamWebGridCalculoRecurso);

                vm.GrdMgr.Grid.CellExitedEditMode += Grid_CellExitedEditMode;

                vm.GrdMgr.Grid.RowExpansionChanging += Grid_RowExpansionChanging;

                vm.EndNiveles += vm_EndNiveles;

                xamWebGridCalculoRecurso.CellClicked += xamWebGridCalculoRecurso_CellClicked;

                xamWebGridCalculoRecurso.InitializeRow += xamWebGridCalculoRecurso_InitializeRow;

                // Opens a result passed in through showCalculoDeRecursos before loading. A result
                // assigned after the first load is not opened here.
                if (resultado != null)
                {
                    ucAbrir_Aceptar(resultado, null);
                }
            }
        }

        /// <summary>
        /// Runs before a row expands or collapses. Existing child rows are hidden (height 0, no
        /// summary row) so they do not show while the view model loads the next level.
        /// vm_EndNiveles later brings them back at height 30.
        /// </summary>
        private void Grid_RowExpansionChanging(object sender, CancellableRowExpansionChangedEventArgs e)
        {
            try
            {
                var row = e.Row as Row;
                // Makes the first cell of the row the active cell before the child bands are
                // changed.
                vm.GrdMgr.Grid.ActiveCell = row.Cells[0];

                if (row.RowType == RowType.DataRow)
                {
                    foreach (ChildBand currentChildBand in row.ChildBands)
                    {
                        currentChildBand.ColumnLayout.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.None;

                        foreach (Row child in currentChildBand.Rows)
                        {
                            child.Height = new RowHeight(0);
                        }
                    }

                    // IsExpanded is still the old state at this point, so false means the row is
                    // about to open and its children must be loaded.
                    if (!row.IsExpanded)
                    {
                        vm.expandLevel((BusinessObject)row.Data);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }

        }

        /// <summary>
        /// Changes made in the Global view (Nivel 0) are collected for manual cost price
        /// adjustment. Each node type (N1, N2, N3) is handled the same way, and only rows whose
        /// PersistenceState shows an edit are collected.
        /// </summary>
        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {

            try
            {
                if (vm.Nivel == 0)
                {
                    if (e.Cell.Row.Data is NodoCalculoRecursoN1 && (e.Cell.Row.Data as NodoCalculoRecursoN1).PersistenceState != PersistenceStateEnum.Unchanged)
                    {
                        // The view model maps the edited node to an AcopiodeNecesidades item. A
                        // null result means there is nothing to adjust, and the edit is skipped.
                        AcopiodeNecesidades obj = vm.getNodoCalculoRecursoN1(e.Cell.Row.Data as NodoCalculoRecursoN1);
                        if (obj != null)
                        {
                            vm.addAjustePreciosManual(obj);
                        }
                    }

                    if (e.Cell.Row.Data is NodoCalculoRecursoN2 && (e.Cell.Row.Data as NodoCalculoRecursoN2).PersistenceState != PersistenceStateEnum.Unchanged)
                    {
                        AcopiodeNecesidades obj = vm.getNodoCalculoRecursoN2(e.Cell.Row.Data as NodoCalculoRecursoN2);
                        if (obj != null)
                        {
                            vm.addAjustePreciosManual(obj);
                        }
                    }

                    if (e.Cell.Row.Data is NodoCalculoRecursoN3 && (e.Cell.Row.Data as NodoCalculoRecursoN3).PersistenceState != PersistenceStateEnum.Unchanged)
                    {
                        AcopiodeNecesidades obj = vm.getNodoCalculoRecursoN3(e.Cell.Row.Data as NodoCalculoRecursoN3);
                        if (obj != null)
                        {
                            vm.addAjustePreciosManual(obj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// Level switch: the toggle buttons act like radio buttons. Clicks are ignored while the
        /// view model is busy.
        /// </summary>
        private void navegador_ButtonClick(object sender, RoutedEventArgs e)
        {
            if (!vm.IsBusy && sender is ToggleButton)
            {
                foreach (ToggleButton tb in Navegador.ChildrenRight)
                {
                    tb.IsChecked = false;
                }

                (sender as ToggleButton).IsChecked = true;


                // The Tag holds the level number (0, 1 or 2) set in initRightButtons. It is turned
                // into a string and parsed back into an int.
                vm.Nivel = int.Parse((sender as ToggleButton).Tag.ToString());

                switch (vm.Nivel)
                {
                    case 0:
                        // The price adjustment menu is shown only in the Global level, the only
                        // level where edits are collected by Grid_CellExitedEditMode.
                        menuOpciones.Visibility = Visibility.Visible;
                        break;
                    case 1:
                    case 2:
                        menuOpciones.Visibility = Visibility.Collapsed;
                        break;
                }


                // The grid is cleared on every level change, and it is reloaded only if a
                // calculation result is already open.
                vm.clear();
                if (vm.ResultadoCalculoDeRecursos != null)
                {
                    vm.refrescar();
                }
            }

        }

        /// <summary>
        /// Both adjustment options do nothing until a calculation result is open, and each shows a
        /// translated message when there is nothing to work on.
        /// </summary>
        private void menuOpciones_ItemClicked(object sender, Infragistics.Controls.Menus.ItemClickedEventArgs e)
        {
            switch (e.Item.Name)
            {
                case "menuAjusteManualItem":
                    if (vm.ResultadoCalculoDeRecursos != null)
                    {
                        // vm.ajusteManual is checked for pending manual edits before the manual
                        // recalculation starts.
                        if (vm.ajusteManual.Count > 0)
                        {
                            vm.calcularAjusteManual();
                            // The handler is removed and then added again so that repeated clicks
                            // leave exactly one subscription, and the finish message shows only
                            // once.
                            vm.EndAjustar -= vm_EndAjustar;
                            vm.EndAjustar += vm_EndAjustar;
                        }
                        else
                            showMensaje("No existe elementos modificados\npara actualizar Precios de Costo");
                    }
                    break;
                case "menuAjusteAutomaticoItem":
                    if (vm.ResultadoCalculoDeRecursos != null)
                    {
                        if (vm.objNodoCalculoRecursoN1Container.Count > 0)
                        {
                            // The global adjustment dialog gets the needs container that the view
                            // model fills in loadAcopiodeNecesidades. When the dialog ends, the
                            // grid is refreshed.
                            UcAjustePreciosCosto ajusteGlobal = new UcAjustePreciosCosto();
                            vm.loadAcopiodeNecesidades();
                            ajusteGlobal.PreciosCostoBusinessContainer = vm.objAcopNeceContainer;

                            ajusteGlobal.EndAjusteGlobal -= ajusteGlobal_EndAjusteGlobal;
                            ajusteGlobal.EndAjusteGlobal += ajusteGlobal_EndAjusteGlobal;

                            new ZalvovexChildWindow(Translator.Translate("Actualizar precios de coste"), ajusteGlobal).Show();
                        }
                        else
                            showMensaje("No Existe elementos cargados");
                    }
                    break;
            }
        }

        /// <summary>
        /// Toolbar actions are chosen by the string Tag of the clicked Button. A source that is not
        /// a Button throws and the error is shown through InformException. Unknown tags do nothing.
        /// </summary>
        private void toolbarItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (((e.OriginalSource as Button).Tag).ToString())
                {
                    case "abrir":
                        UcAbriCalculoDeRecursos abrirCalculoDeRecursos = new UcAbriCalculoDeRecursos();
                        ZalvovexChildWindow zooCw = new ZalvovexChildWindow(Translator.Translate("Abrir cálculo de recursos"), abrirCalculoDeRecursos);
                        // The open dialog raises Aceptar with the chosen
                        // ResultadoCalculoDeRecursos as its sender, and ucAbrir_Aceptar depends on
                        // that.
                        abrirCalculoDeRecursos.Aceptar += ucAbrir_Aceptar;
                        zooCw.Show();
                        break;
                    case "actualizar":
                        if (vm.ResultadoCalculoDeRecursos != null)
                        {
                            vm.refrescar();
                        }
                        break;
                    case "calcular":
                        if (vm.ResultadoCalculoDeRecursos != null)
                        {
                            vm.calcularRecurso();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// In the "EXT" view, a first-level row (its data's ToString equals the full N1 type name)
        /// switches the PedidoArticuloUnidadMedida column to the DT_UnidadMedida template. The
        /// template belongs to the column, so every row in that column uses it from then on.
        /// </summary>
        void xamWebGridCalculoRecurso_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                if (e.Row.Data != null && !(e.Row is SummaryRow))
                {
                    if (vm.SelectionComboVista.Key == "EXT" && (e.Row.Data).ToString() == "Zalvovex.Renrerix.Core.PresupuestosObra.NodoCalculoRecursoN1")
                    {
                        (e.Row.Cells["PedidoArticuloUnidadMedida"].Column as TemplateColumn).ItemTemplate = this.Resources["DT_UnidadMedida"] as DataTemplate;
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        
        #endregion

        #region Metodos Privados

        /// <summary>
        /// Loads a calculation result. The view model is set busy before work starts, and set not
        /// busy again only in the catch block if setup throws.
        /// </summary>
        private void abrir(ResultadoCalculoDeRecursos resultado)
        {
            try
            {
                vm.IsBusy = true;

                vm.ResultadoCalculoDeRecursos = resultado;

                // The level comes from the first checked level button, so the result opens in the
                // level currently selected.
                foreach (ToggleButton tb in Navegador.ChildrenRight)
                {
                    if (tb.IsChecked == true)
                    {
                        vm.Nivel = int.Parse((tb as ToggleButton).Tag.ToString());
                        break;
                    }
                }

                // The screen tooltip has the form "work [code] | budget [code] | currency [code]",
                // built from the result's description and code pairs.
                ScreenManager.Instance.setTooltipPantalla(vm.ResultadoCalculoDeRecursos.ObraDescripcion + " [" + vm.ResultadoCalculoDeRecursos.ObraM + "] | " + vm.ResultadoCalculoDeRecursos.PresupuestoDescripcion + " [" + vm.ResultadoCalculoDeRecursos.Presupuesto + "] | " + vm.ResultadoCalculoDeRecursos.MonedaCostoDescripcion + " [" + vm.ResultadoCalculoDeRecursos.MonedaCosto + "]", ScreenId);

                vm.abrir();
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }

        }

        /// <summary>
        /// Used both when the global adjustment dialog ends and after the manual adjustment message
        /// closes. In both cases it reloads the grid.
        /// </summary>
        void ajusteGlobal_EndAjusteGlobal(object sender, EventArgs e)
        {
            vm.refrescar();
        }

        /// <summary>
        /// Builds the three level buttons with Tags 0 (Global, checked at start), 1 (Capítulo) and
        /// 2 (Unidad de Obra). The Tags must match the vm.Nivel values that navegador_ButtonClick
        /// and abrir read.
        /// </summary>
        private void initRightButtons()
        {
            ZalvovexToggleButtonTNav bt = new ZalvovexToggleButtonTNav();

            //--Navegador
            for (int i = 0; i < 3; i++)
            {
                bt = new ZalvovexToggleButtonTNav();
                bt.Height = 140;
                switch (i)
                {
                    case 0:
                        bt.Content = Translator.Translate("Global");
                        // Level 0 starts checked, so the adjustment menu starts visible to match
                        // it.
                        menuOpciones.Visibility = Visibility.Visible;
                        bt.IsChecked = true;
                        bt.Tag = 0;
                        break;
                    case 1:
                        bt.Content = Translator.Translate("Capítulo");
                        bt.Tag = 1;
                        break;
                    case 2:
                        bt.Content = Translator.Translate("Unidad de Obra");
                        bt.Tag = 2;
                        break;
                    default:
                        break;
                }

                Navegador.addItemFijo(bt);
            }

        }

        /// <summary>
        /// Closing the "Ajuste finalizado" message reloads the grid, so the refresh shows the
        /// adjusted prices only after the user confirms.
        /// </summary>
        private void onMessageBoxClosed(MessageBoxResult result)
        {
            ajusteGlobal_EndAjusteGlobal(null, null);
        }

        /// <summary>
        /// Handler for the view model's EndAjustar event after a manual adjustment. It tells the
        /// user the adjustment is done and refreshes on close.
        /// </summary>
        private void vm_EndAjustar(object sender, EventArgs e)
        {
            ChWinZalvovexMessageBox zalvovexMsg = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate("Ajuste finalizado"), InformMessageType.INF, InformMessageButton.OK);
            zalvovexMsg.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(this.onMessageBoxClosed);

            zalvovexMsg.Show();
        }

        /// <summary>
        /// Runs when the view model finishes loading a level. The sender is expected to be a grid
        /// cell, and its row is the parent whose children Grid_RowExpansionChanging had hidden.
        /// </summary>
        void vm_EndNiveles(object sender, EventArgs e)
        {
            try
            {
                Row row = ((sender as CellBase).Row) as Row;
                foreach (ChildBand currentChildBand in row.ChildBands)
                {
                    foreach (Row child in currentChildBand.Rows)
                    {
                        // Children get back a visible height of 30 and a style that depends on
                        // their level: chapter for N2, work unit for N3.
                        child.Height = new RowHeight(30);
                        if (child.Data is NodoCalculoRecursoN2)
                        {
                            child.CellStyle = Application.Current.Resources["CellStyleCapitulo"] as Style;
                        }
                        if (child.Data is NodoCalculoRecursoN3)
                        {
                            child.CellStyle = Application.Current.Resources["CellStyleUnidadObra"] as Style;
                        } 
                        // Under a first-level row, each child is treated as an N2 node and gets a
                        // new empty N3 node added to NodosUnidadObra.
                        if (row.Data is NodoCalculoRecursoN1)
                        {
                            (child.Data as NodoCalculoRecursoN2).NodosUnidadObra.Add(new NodoCalculoRecursoN3());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The message key is translated before it is shown, so callers pass the untranslated text.
        /// </summary>
        private void showMensaje(string mensaje)
        {
            ChWinZalvovexMessageBox zalvovexMsg = new ChWinZalvovexMessageBox(Translator.Translate("Información"), Translator.Translate(mensaje), InformMessageType.INF, InformMessageButton.OK);
            zalvovexMsg.Show();
        }

        /// <summary>
        /// Called by the open dialog and by UserControl_Loaded. A sender that is not a
        /// ResultadoCalculoDeRecursos makes the cast throw, and the error is reported through
        /// InformException.
        /// </summary>
        private void ucAbrir_Aceptar(Object sender, EventArgs e)
        {
            try
            {
                ResultadoCalculoDeRecursos resultado = (ResultadoCalculoDeRecursos)sender;
                abrir(resultado);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Opens the video tutorial for this screen in a new browser window by running a hyperlink
        /// click. Errors, such as a badly formed URL rejected by the Uri constructor, are shown in
        /// an error dialog with the exception message.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null &&
                    ScreenId != null &&
                    UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton hyperLink = new ZalvovexHyperlinkButton();
                    hyperLink.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    hyperLink.TargetName = "_blank";
                    hyperLink.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox zalvovexMsg = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, Zalvovex.BrickControl.Util.Constantes.InformMessageType.INF, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK);
                zalvovexMsg.Show();
            }
        }

        #endregion

        #region IUserControlManager Members

        /// <summary>
        /// Always reports success, with no cleanup of the event subscriptions made in
        /// UserControl_Loaded.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Restyles all child controls with Estilizar. Calls made before the first Loaded run are
        /// ignored.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        public void cambiarAnimacionTileView()
        {

        }

        #endregion


        #region Metodos Publicos
        /// <summary>
        /// Prepares the screen for a given work. The result is only stored here, and it opens on
        /// the control's first Loaded run, so this must be called before the control is loaded.
        /// </summary>
        public void showCalculoDeRecursos(ObraBCtl obraBCtl)
        {
            Presupuesto presupuesto = obraBCtl.PresupuestoCosto;

            //Bloqueamos el click del boton de abrir proyecto
            vm.AbrirProyectoEnabled = false;
            // With no cost budget, the budget code and description are empty strings. The currency
            // is the company currency of the work.
            resultado = new ResultadoCalculoDeRecursos(obraBCtl.Codigo, obraBCtl.ObrCodM, obraBCtl.NombreCompuesto, presupuesto != null ? presupuesto.TPreCod : String.Empty, presupuesto != null ? presupuesto.TPreDes : string.Empty, obraBCtl.CodigoMonedaEmpresa, obraBCtl.DescripcionMonedaEmpresa);
        }

        /// <summary>
        /// Only clicks on the PedidoCodigoEditable column where the mouse is over the hyperlink
        /// inside the cell count. Clicks elsewhere in that cell are ignored.
        /// </summary>
        void xamWebGridCalculoRecurso_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell.Column.Key == "PedidoCodigoEditable")
                {
                    if (((e.Cell.Control as ContentControl).Content as HyperlinkButton).IsMouseOver)
                    {
                        NodoCalculoRecursoN1 nodoCalculoRecursoN1 = (NodoCalculoRecursoN1)vm.GrdMgr.GetSelectedObject();

                        if (nodoCalculoRecursoN1 != null)
                        {
                            // A code that starts with "+{" marks an accumulated line with several
                            // orders, which opens the list instead of a single order. A code
                            // shorter than two characters makes Substring throw, and the error is
                            // reported through InformException.
                            if (!nodoCalculoRecursoN1.PedidoCodigoEditable.Substring(0, 2).Equals("+{"))
                            {
                                editarPedidoRelacionado(vm.GrdMgr.GetSelectedObject() as NodoCalculoRecursoN1);
                            }
                            else
                            {
                                verDetallePedidosRelacionadosEnLineaAcumulada(vm.GrdMgr.GetSelectedObject() as NodoCalculoRecursoN1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Opens the purchase order in a new screen only if the user can access screen "B120104".
        /// Without access, nothing happens and no message is shown.
        /// </summary>
        private void editarPedidoRelacionado(NodoCalculoRecursoN1 nodoCalculoRecursoN1)
        {
            try
            {
                if (nodoCalculoRecursoN1 != null)
                {
                    KeyValuePair<string, bool> screenId = hasAccessToScreen("B120104");

                    if (screenId.Value)
                    {

                        UcPedidoDeCompraEdit pedidosCompraEdit = new UcPedidoDeCompraEdit();
                        // The screen is put into external edit mode with the numbered screen id
                        // from hasAccessToScreen before it is added to the container and loaded.
                        pedidosCompraEdit.edicionExterna(screenId.Key);

                        Zalvovex.BrickControl.Presentation.Util.ContenedorPantallasManager.addPantalla(pedidosCompraEdit, screenId.Key, Utility.Translator.Translate("Pedido de Compra"));

                        pedidosCompraEdit.editPedidoDeCompra(nodoCalculoRecursoN1.PedidoEmpresaCodigo, PedidoDeCompra.TIPO_DOC_PEDIDO, nodoCalculoRecursoN1.PedidoCodigoEditable);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The user's screen groups are keyed by the first three characters of the id ("B12" for
        /// "B120104"), and the group's tree is searched for an active node with that tag. A match
        /// returns the id followed by the node's Count plus one (Count 2 gives "B1201043") and
        /// true. No match returns the plain id and false. A missing group returns the default pair,
        /// with a null key and false.
        /// </summary>
        private KeyValuePair<string, bool> hasAccessToScreen(string screenId)
        {
            KeyValuePair<string, bool> result = new KeyValuePair<string, bool>();

            NodoInfoBCtl currentNode;
            if (Zalvovex.BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue(screenId.Substring(0,3), out currentNode))
            {
                NodoInfoBCtl findNodoInfoBCtl = null;
                // The loop stops at the first child subtree that yields a match.
                for (int x = 0; x < currentNode.Hijos.Count && findNodoInfoBCtl == null; x++)
                    findNodoInfoBCtl = getNodoScreenId(screenId, currentNode.Hijos[x]);

                result = ((findNodoInfoBCtl != null) ?
                    new KeyValuePair<string, bool>(screenId + (findNodoInfoBCtl.Count + 1).ToString(), true) :
                    new KeyValuePair<string, bool>(screenId, false)
                    );
            }

            return result;

        }

        /// <summary>
        /// Opens a dialog that lists all purchase orders behind an accumulated line.
        /// </summary>
        private void verDetallePedidosRelacionadosEnLineaAcumulada(NodoCalculoRecursoN1 nodoCalculoRecursoN1)
        {
            UcCalculoDeRecursosPedidos ucPedidos = new UcCalculoDeRecursosPedidos(nodoCalculoRecursoN1);
            ZalvovexChildWindow zooCw = new ZalvovexChildWindow(Translator.Translate("Pedidos de compra relacionados"), ucPedidos);
            ucPedidos.OnSelected += pedidosCompra_onselected;
            zooCw.Show();
        }

        /// <summary>
        /// Depth-first search. A node is returned when its Tag matches and it is active. Otherwise
        /// its children are searched in order, including the children of a matching node that is
        /// inactive.
        /// </summary>
        private NodoInfoBCtl getNodoScreenId(string screenId, NodoInfoBCtl nodoInfoBCtl)
        {
            NodoInfoBCtl result = null;
            if (nodoInfoBCtl.Tag == screenId && nodoInfoBCtl.IsActivo)
                result = nodoInfoBCtl;
            else
            {
                for (int x = 0; x < nodoInfoBCtl.Hijos.Count && result == null; x++)
                    result = getNodoScreenId(screenId, nodoInfoBCtl.Hijos[x]);
            }

            return result;
        }

        private void pedidosCompra_onselected(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
