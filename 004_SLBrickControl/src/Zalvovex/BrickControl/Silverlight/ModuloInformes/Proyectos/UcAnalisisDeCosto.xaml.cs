/*
 * Shows a project cost analysis by swapping one of two grid controls into gridContent and keeping
 * the Navegador breadcrumb bar in step with the drill-down. A result comes either from the
 * open-project dialog or from showAnalisisDeCostos before Loaded. It goes onto the view model, and
 * analisisCostoGrid pushes the level, active node and result into the hierarchical grid and loads
 * it. Double-clicking a node drills down to chapter level and adds a radio-button breadcrumb. A
 * detail row, through a selection window or the context menu, reaches navegarDetalle, which shows
 * the global/detail grid. The view model's IsBusy flag blocks navigation while a load runs, and
 * the grids' completion events clear it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.ControlesPersonalizados;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.PresupuestosObra.Informes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.BrickControl.ViewModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Util;
using Utility;
using System.Windows.Browser;

namespace Zalvovex.BrickControl.Silverlight.ModuloInformes.Proyectos
{
    public partial class UcAnalisisDeCosto : UserControl, IUserControlManager
    {
        /// <summary>
        /// Shared state for every handler: current level, active node, loaded result and the busy
        /// flag. It is taken from the control's XAML resources, not created here.
        /// </summary>
        private AnalisisDeCostoViewModel vm;
        /// <summary>
        /// Both grids are created once and reused; analisisCostoGrid and
        /// analisisCostoGridGlobalDetalle clear gridContent and add back only the one they need.
        /// </summary>
        private UcAnalisisDeCostoGrid ucAnalisisDeCostoGrid;
        private UcAnalisisDeCostoGridGlobalOrDetalle ucAnalisisDeCostoGlobalDetalleGrid;
        /// <summary>
        /// Makes the Loaded handler's work run a single time, so grid event subscriptions are not
        /// added twice if Loaded is raised again; regionalizar also checks it.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Set while the detail selection window is open and cleared when its content unloads, so
        /// repeated double-clicks do not stack more windows.
        /// </summary>
        private bool openChildWindow;
        private String UsercontrolACtivo = String.Empty;
        /// <summary>
        /// Result preset by showAnalisisDeCostos; the Loaded handler opens it once the view model
        /// has been initialised.
        /// </summary>
        private ResultadoAnalisisDeCosto resultado;

        public UcAnalisisDeCosto()
        {
            this.InitializeComponent();

            ucAnalisisDeCostoGrid = new UcAnalisisDeCostoGrid();
            ucAnalisisDeCostoGlobalDetalleGrid = new UcAnalisisDeCostoGridGlobalOrDetalle();

            // The hierarchical grid is the initial content, before any result is loaded.
            gridContent.Children.Add(ucAnalisisDeCostoGrid);

            // The cast throws if the "ViewModel" resource is missing or of another type.
            this.vm = (AnalisisDeCostoViewModel)this.Resources["ViewModel"];
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;
                this.regionalizar();
                // The same test gates buttonAyuda_Click, so the tooltip and the help button agree
                // on whether a video exists for this ScreenId.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // Subscriptions live here rather than in the constructor, so the loaded guard
                // keeps them from being added twice.
                ucAnalisisDeCostoGrid.CellDoubleClickEvent += new EventHandler<GridManager.DoubleClickRowEventArgs>(UcAnalisisDeCostoGrid_CellDoubleClickEvent);
                ucAnalisisDeCostoGrid.OnNotifyCompleta += new EventHandler<ViewModelEventArgs>(UcAnalisisDeCostoGrid_OnNotifyCompleta);
                ucAnalisisDeCostoGrid.EmpezarAnimacionEspera += ucAnalisisDeCostoGrid_EmpezarAnimacionEspera;
                ucAnalisisDeCostoGrid.TerminarAnimacionEspera += ucAnalisisDeCostoGrid_TerminarAnimacionEspera;

                ucAnalisisDeCostoGlobalDetalleGrid.OnNotifyCompleta += new EventHandler<ViewModelEventArgs>(UcAnalisisDeCostoGlobalDetalleGrid_OnNotifyCompleta);

                // The view model gets the control's Dispatcher before any preset result is opened
                // below.
                vm.init(this.Dispatcher);

                // Reuses the dialog's accept path, passing the result as sender as the dialog
                // does.
                if (resultado != null)
                    UcAbrir_Aceptar(resultado, null);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucAnalisisDeCostoGrid_EmpezarAnimacionEspera(object sender, EventArgs e)
        {
            // Wait-animation events from the hierarchical grid drive the shared busy flag.
            vm.IsBusy = true;
        }

        private void ucAnalisisDeCostoGrid_TerminarAnimacionEspera(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        private void UcAnalisisDeCostoGrid_CellDoubleClickEvent(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                // Double-clicks are ignored while a load is running, so a drill-down cannot start
                // on top of one in progress.
                if (!vm.IsBusy)
                {
                    if (e.ObjectBusiness is NodoAnalisisCostos)
                    {
                        NodoAnalisisCostos nodo = (NodoAnalisisCostos)e.ObjectBusiness;
                        // Drill-down happens only for a node whose Codigo is not a single space
                        // and whose Descompuesto is empty; other nodes are not navigated by
                        // double-click.
                        if (!nodo.Codigo.Equals(" ") && nodo.Descompuesto.Equals(String.Empty))
                            navegar(e.ObjectBusiness as NodoAnalisisCostos);
                    }

                    // Detail rows open the selection window instead of navigating directly; the
                    // chosen level comes back through ucSeleccionDetalle_Seleccionar.
                    if (e.ObjectBusiness is NodoAnalisisCostosDetalle && !openChildWindow)
                    {
                        openChildWindow = true;
                        UcAnalisisDeCostoSeleccionDetalle ucSeleccionDetalle = new UcAnalisisDeCostoSeleccionDetalle();
                        ucSeleccionDetalle.Seleccionar += new EventHandler(ucSeleccionDetalle_Seleccionar);
                        ucSeleccionDetalle.Unloaded += new RoutedEventHandler(ucSeleccionDetalle_Unloaded);
                        new ZalvovexChildWindow(Translator.Translate("Detalle de la Naturaleza"), ucSeleccionDetalle).Show();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void ucSeleccionDetalle_Unloaded(object sender, RoutedEventArgs e)
        {
            openChildWindow = false;
        }

        private void ucSeleccionDetalle_Seleccionar(object sender, EventArgs e)
        {
            try
            {
                // The selection control passes the chosen NivelDetalle value as sender; any other
                // sender makes the unboxing cast throw, which the catch reports.
                navegarDetalle((NivelDetalle)sender);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UcAnalisisDeCostoGrid_OnNotifyCompleta(object sender, ViewModelEventArgs e)
        {
            try
            {
                // The hierarchical grid reports a failure by passing the exception as the
                // argument; busy is cleared whether or not it failed.
                if (e.Argument is Exception)
                    vm.InformException = (Exception)e.Argument;

                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UcAnalisisDeCostoGlobalDetalleGrid_OnNotifyCompleta(object sender, ViewModelEventArgs e)
        {
            try
            {
                // Same handling as the hierarchical grid, so a detail load also ends the busy
                // state.
                if (e.Argument is Exception)
                    vm.InformException = (Exception)e.Argument;

                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void MenuOpciones_ItemClicked(object sender, Infragistics.Controls.Menus.ItemClickedEventArgs e)
        {
            // Only these four menu items are handled; any other item is ignored.
            if (e.Item.Name.Equals("menuDetalleCostoRealPeriodo") || e.Item.Name.Equals("menuDetalleCostoRealOrigen") ||
                e.Item.Name.Equals("menuDetalleDesviacionPeriodo") || e.Item.Name.Equals("menuDetalleDesviacionOrigen"))
            {
                // navegarDetalle reads both the selected node and the selected detail row, so both
                // must be selected before any detail view opens.
                if ((ucAnalisisDeCostoGrid.getNodoAnalisisCostos() != null) && (ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle() != null))
                {
                    switch (e.Item.Name)
                    {
                        case "menuDetalleCostoRealPeriodo":
                            navegarDetalle(NivelDetalle.DetalleCostoRealPeriodo);
                            break;
                        case "menuDetalleCostoRealOrigen":
                            navegarDetalle(NivelDetalle.DetalleCostoRealOrigen);
                            break;
                        case "menuDetalleDesviacionPeriodo":
                            navegarDetalle(NivelDetalle.DetalleDesviacionPeriodo);
                            break;
                        case "menuDetalleDesviacionOrigen":
                            navegarDetalle(NivelDetalle.DetalleDesviacionOrigen);
                            break;
                    }
                }
                else
                    showMensaje(Translator.Translate("Debe seleccionar una Naturaleza"));
            }
        }

        private void Navegador_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Navigator clicks are ignored while busy.
            if (!vm.IsBusy)
            {
                // A plain Button is the start entry: it returns to project level and reloads the
                // hierarchical grid from the loaded result.
                if (sender is Button)
                {
                    if (vm.ResultadoAnalisisDeCosto != null)
                    {
                        //BTN INICIO

                        ucAnalisisDeCostoGlobalDetalleGrid.Loaded = false;
                        // Level is set before analisisCostoGrid, which passes vm.Nivel to the
                        // grid.
                        vm.Nivel = NivelActivo.Proyecto;
                        ucAnalisisDeCostoGrid.clearAnalisisCostosGrid();
                        analisisCostoGrid();
                    }
                }
                else if (sender is RadioButton)
                {
                    RadioButton btn = sender as RadioButton;

                    if (btn.Tag is NodoAnalisisCostos)
                    {
                        //RADIO
                        vm.NodoAnalisisCostosActivo = (NodoAnalisisCostos)btn.Tag;
                        vm.Nivel = NivelActivo.Capitulo;
                        ucAnalisisDeCostoGrid.clearAnalisisCostosGrid();
                        analisisCostoGrid();
                        // Keeps the clicked breadcrumb shown as selected after the reload.
                        btn.IsChecked = true;
                    }
                }
            }
        }

        private void ToolbarItemClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Tag names the action; if the original source is not a Button the as-cast
                // yields null, and the resulting exception is reported through the catch.
                String nombreAsociado = ((e.OriginalSource as Button).Tag).ToString();

                switch (nombreAsociado)
                {
                    case "abrir":
                        UcAbriAnalisisDeCosto ucAbrirAnalisis = new UcAbriAnalisisDeCosto();
                        // The dialog raises Aceptar with the selected ResultadoAnalisisDeCosto as
                        // sender.
                        ucAbrirAnalisis.Aceptar += new EventHandler(UcAbrir_Aceptar);

                        new ZalvovexChildWindow(Translator.Translate("Selección de Proyectos"), ucAbrirAnalisis).Show();
                        break;
                    case "actualizar":
                        // Refresh removes the detail breadcrumbs and reloads the hierarchical grid
                        // at the current level and active node.
                        if (vm.ResultadoAnalisisDeCosto != null)
                        {
                            ucAnalisisDeCostoGlobalDetalleGrid.Loaded = false;
                            updateToolbarDetalleOrGlobal();
                            analisisCostoGrid();
                        }
                        break;
                    case "ayuda":
                        break;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void UcAbrir_Aceptar(object sender, EventArgs e)
        {
            try
            {
                // Opening a result always starts at project level.
                vm.Nivel = NivelActivo.Proyecto;
                int navegadorItems = Navegador.ChildrenLeft.Count;
                try
                {
                    // Removes from the end down to index 1, keeping only the first navigator item;
                    // with 4 items it removes indexes 3, 2 and 1. Removal errors are swallowed.
                    for (int i = navegadorItems - 1; i >= 1; i--)
                        Navegador.ChildrenLeft.RemoveAt(i);
                }
                catch { }
                // A null sender leaves no result, and nothing is loaded.
                vm.ResultadoAnalisisDeCosto = (ResultadoAnalisisDeCosto)sender;
                if (vm.ResultadoAnalisisDeCosto != null)
                {
                    analisisCostoGrid();
                }
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        private void analisisCostoGrid()
        {
            try
            {
                // Busy is set here and cleared by the grid's TerminarAnimacionEspera or
                // OnNotifyCompleta, or by the catch below.
                vm.IsBusy = true;
                gridContent.Children.Clear();
                gridContent.Children.Add(ucAnalisisDeCostoGrid);
                // Level, active node and result must be set on the grid before
                // loadAnalisisCostosGrid reads them.
                ucAnalisisDeCostoGrid.setNivel(vm.Nivel);
                ucAnalisisDeCostoGrid.setNodoAnalisisCostosActivo(vm.NodoAnalisisCostosActivo);
                ucAnalisisDeCostoGrid.setResultadoAnalisisDeCosto(vm.ResultadoAnalisisDeCosto);
                ucAnalisisDeCostoGrid.loadAnalisisCostosGrid();
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Shows the global/detail grid for the node and detail row selected in the hierarchical
        /// grid. It does not set the busy flag, but the detail grid's completion event clears it.
        /// </summary>
        private void analisisCostoGridGlobalDetalle(NivelDetalle nivelDetalle, DateTime fechaDesde, DateTime fechaHasta, Visibility objVisibility)
        {
            try
            {
                gridContent.Children.Clear();
                gridContent.Children.Add(ucAnalisisDeCostoGlobalDetalleGrid);
                // A selected node with a non-empty Descompuesto switches the level to Descompuesto
                // before the detail grid is initialised.
                if (!ucAnalisisDeCostoGrid.getNodoAnalisisCostos().Descompuesto.Equals(String.Empty))
                    vm.Nivel = NivelActivo.Descompuesto;
                ucAnalisisDeCostoGlobalDetalleGrid.iniAnalisisCostosGrid(vm.Nivel, nivelDetalle, fechaDesde, fechaHasta, ucAnalisisDeCostoGrid.getNodoAnalisisCostos(), ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle());
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.InformException = ex;
            }
        }

        private void navegar(NodoAnalisisCostos nodo)
        {
            try
            {
                // Busy is set first; every path below either starts a load or clears it again.
                vm.IsBusy = true;
                vm.NodoAnalisisCostosActivo = nodo;

                if (vm.NodoAnalisisCostosActivo != null)
                {
                    ZalvovexRadioButtonTNav btn = new ZalvovexRadioButtonTNav();
                    btn.Tag = vm.NodoAnalisisCostosActivo;
                    btn.Content = vm.NodoAnalisisCostosActivo.Descripcion;

                    // The level is checked before it changes to Capitulo below, so only a
                    // drill-down from project level puts the currency in the tooltip.
                    if (vm.Nivel == NivelActivo.Proyecto)
                    {
                        btn.setToolTip(vm.NodoAnalisisCostosActivo.Descripcion + " [" + vm.NodoAnalisisCostosActivo.CodigoM + "] | " +
                            vm.NodoAnalisisCostosActivo.MonedaDescripcion + " [" + vm.NodoAnalisisCostosActivo.MonedaLegal + "]");
                    }
                    else
                        btn.setToolTip(vm.NodoAnalisisCostosActivo.Descripcion + " [" + vm.NodoAnalisisCostosActivo.CodigoM + "]");

                    // When the button is not found in the navigator, the level moves to chapter,
                    // the breadcrumb is added and the grid reloads; otherwise busy is cleared and
                    // nothing is loaded.
                    if (!Navegador.ChildrenLeft.Contains(btn))
                    {
                        vm.Nivel = NivelActivo.Capitulo;
                        btn.IsChecked = true;
                        Navegador.addItemNavegacion(btn);
                        analisisCostoGrid();
                    }
                    else
                        vm.IsBusy = false;
                }
                else
                    vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void navegarDetalle(NivelDetalle nivelDetalle)
        {
            // new DateTime(1, 1, 1) is DateTime.MinValue; the "Origen" views use it as the start
            // date, so they cover everything up to FechaHasta.
            DateTime newdataNulled = new DateTime(1, 1, 1);
            Boolean bandera = false;
            String tit = String.Empty;

            // bandera records whether a detail view was actually shown; only then is a breadcrumb
            // added below.
            switch (nivelDetalle)
            {
                case NivelDetalle.DetalleCostoRealPeriodo:
                    // The period view starts one day after the node's FechaDesde; for example, a
                    // FechaDesde of 31 January gives a start of 1 February.
                    analisisCostoGridGlobalDetalle(nivelDetalle, ucAnalisisDeCostoGrid.getNodoAnalisisCostos().FechaDesde.AddDays(1), ucAnalisisDeCostoGrid.getNodoAnalisisCostos().FechaHasta, Visibility.Collapsed);
                    tit = ucAnalisisDeCostoGrid.getNodoAnalisisCostos().CodigoDescripcion + " " + Translator.Translate("Detalle Costo Real [Período]");
                    bandera = true;
                    break;
                case NivelDetalle.DetalleCostoRealOrigen:
                    analisisCostoGridGlobalDetalle(nivelDetalle, newdataNulled, ucAnalisisDeCostoGrid.getNodoAnalisisCostos().FechaHasta, Visibility.Collapsed);
                    tit = ucAnalisisDeCostoGrid.getNodoAnalisisCostos().CodigoDescripcion + " " + Translator.Translate("Detalle Costo Real [Origen]");
                    bandera = true;
                    break;
                case NivelDetalle.DetalleDesviacionPeriodo:
                    // Deviation views exist only for detail types MAO, MAQ, MAT and GGE. For any
                    // other type nothing is shown, the grid is not swapped and no breadcrumb is
                    // added.
                    if (ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("MAO") || ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("MAQ") ||
                        ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("MAT") || ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("GGE"))
                    {
                        // Unlike the real-cost period view, the deviation period view uses
                        // FechaDesde without the extra day.
                        analisisCostoGridGlobalDetalle(nivelDetalle, ucAnalisisDeCostoGrid.getNodoAnalisisCostos().FechaDesde, ucAnalisisDeCostoGrid.getNodoAnalisisCostos().FechaHasta, Visibility.Visible);
                        tit = ucAnalisisDeCostoGrid.getNodoAnalisisCostos().CodigoDescripcion + " " + Translator.Translate("Detalle Desviación [Período]");
                        bandera = true;
                    }
                    break;
                case NivelDetalle.DetalleDesviacionOrigen:
                    if (ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("MAO") || ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("MAQ") ||
                        ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("MAT") || ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo.Equals("GGE"))
                    {
                        analisisCostoGridGlobalDetalle(nivelDetalle, newdataNulled, ucAnalisisDeCostoGrid.getNodoAnalisisCostos().FechaHasta, Visibility.Visible);
                        tit = ucAnalisisDeCostoGrid.getNodoAnalisisCostos().CodigoDescripcion + " " + Translator.Translate("Detalle Desviación [Origen]");
                        bandera = true;
                    }
                    break;
            }

            if (bandera)
            {
                ZalvovexRadioButtonTNav btn = new ZalvovexRadioButtonTNav();
                // Navigator items that are not chapter breadcrumbs are removed before the new
                // detail breadcrumb is added.
                updateToolbarDetalleOrGlobal();
                btn.Tag = nivelDetalle;
                btn.Content = tit;
                // The image is chosen by the view model from the selected detail row's Tipo.
                btn.ContentImage(tit, vm.getSourceImagen(ucAnalisisDeCostoGrid.getNodoAnalisisCostosDetalle().Tipo));
                btn.setToolTip(tit);
                // Fixed width for detail breadcrumbs, whose titles combine the node's code and
                // description with the view name.
                btn.Width = 210;
                btn.IsChecked = true;
                Navegador.addItemNavegacion(btn);
            }
        }

        private void showMensaje(String mensaje)
        {
            new ChWinZalvovexMessageBox("Información", mensaje, Constantes.InformMessageType.INFORMATION_MESSAGE, Constantes.InformMessageButton.OK).Show();
        }

        private void updateToolbarDetalleOrGlobal()
        {
            // Items are collected first and removed afterwards, because removing from ChildrenLeft
            // while enumerating it would invalidate the enumeration. Keys are the content text, so
            // two matching items with the same text make Add throw.
            Dictionary<String, ButtonBase> dictionary = new Dictionary<String, ButtonBase>();
            foreach (ButtonBase itemNavegacion in Navegador.ChildrenLeft)
            {
                // Keeps chapter breadcrumbs (Tag is NodoAnalisisCostos) and items without content;
                // every other item is removed.
                if (itemNavegacion.Content != null && !(itemNavegacion.Tag is NodoAnalisisCostos))
                    dictionary.Add(itemNavegacion.Content.ToString(), itemNavegacion);
            }
            foreach (KeyValuePair<String, ButtonBase> item in dictionary)
                Navegador.ChildrenLeft.Remove(item.Value);
        }

        #region IRegionalizable Members

        public bool Dispose()
        {
            // Does no cleanup and reports success.
            return true;
        }

        public string ScreenId { get; set; }

        public string getName()
        {
            return this.Name;
        }

        public void regionalizar()
        {
            // Styling runs only after Loaded has set the flag; earlier calls do nothing.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        #endregion

        #region IUserControlManager Members

        public void cambiarAnimacionTileView() { }

        #endregion

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the tutorial URL registered for this ScreenId in a new browser window; a
                // malformed URL makes the Uri constructor throw, and the error is shown in a
                // message box.
                if (UserInfo.FuncionesVideos != null && ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    ZalvovexHyperlinkButton hyperLink = new ZalvovexHyperlinkButton();
                    hyperLink.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    hyperLink.TargetName = "_blank";
                    hyperLink.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                new ChWinZalvovexMessageBox(Translator.Translate("Error"), ex.Message,
                    Constantes.InformMessageType.INFORMATION_MESSAGE, Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// Must be called before the control's Loaded event. The stored result is opened only by
        /// the Loaded handler, and its loaded guard means a later call is not opened by this code.
        /// </summary>
        public void showAnalisisDeCostos(ObraBCtl obraBCtl)
        {
            // Opening another project is disabled when the control is driven with a single given
            // obra.
            this.vm.AbrirProyectoEnabled = false;
            // Builds a result for the single obra, ranging from DateUtil.NullValueGenexus to the
            // current time.
            this.resultado = new ResultadoAnalisisDeCosto(new BusinessContainer<ObraBCtl> { obraBCtl }, DateUtil.NullValueGenexus, DateTime.Now, false);
        }
    }
}
