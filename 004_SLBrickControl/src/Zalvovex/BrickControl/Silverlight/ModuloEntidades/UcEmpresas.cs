/*
 * Drives the companies screen, a four-tile view. Tile 0 holds a transition control that flips
 * between the company list grid and an edit control, and tiles 1 to 3 show a chart, a timeline and
 * a map. UserControl_Loaded builds all of this once. Opening a company for editing reloads the
 * side tiles with that company's data and swaps the map for another chart; returning to the list
 * reloads the general data and puts the map back. Save and delete notifications from the edit
 * control update the list grid. Errors are handed to the view model's InformException instead of
 * being thrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.BrickControl.ViewModel;
using Utility;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    public partial class UcEmpresas : UserControl, IUserControlManager
    {

        #region PROPERTIES





        /// <summary>
        /// Titles are translated once per instance when the control is constructed, so a language
        /// change afterwards does not alter them.
        /// </summary>
        string TITLE_LIST = Translator.Translate("Listado de Empresas");
        string TITLE_NEW = Translator.Translate("Nueva Empresa");
        string TITLE_LIST2 = Translator.Translate("Proyectos por Empresa");
        string TITLE_EDIT2 = Translator.Translate("Evolución de Ventas [sin impuestos] (últimos 6 meses)");
        string TITLE_LIST3 = Translator.Translate("Proyectos (20 últimos)");
        string TITLE_EDIT3 = Translator.Translate("Últimos 20 proyectos de la empresa");
        string TITLE_LIST4 = Translator.Translate("Distribución de empresas");
        string TITLE_EDIT4 = Translator.Translate("Proyectos de la empresa por Estado");


        

        /// <summary>
        /// Holds two slots: index 0 is the list grid and index 1 is the edit control.
        /// mostrarSiguiente moves to the edit control and mostrarAnterior moves back to the list.
        /// </summary>
        private ZalvovexTransitionControl transitionControl;





        private UcEmpresasGrid ucEmpresasGrid;
        private UcEmpresaEdit ucEmpresasEdit;
        private UcChart ucGraficoTilePane1;
        private UcChart ucGraficoTilePane4;
        private UcTimeLine objLinea;
        /// <summary>
        /// Kept in a field because the map leaves tile 3 while a company is being edited, and
        /// mostrarListadoEmpresas adds this same instance back.
        /// </summary>
        private UcWebMap objMap;

        EmpresasViewModel vm;

        /// <summary>
        /// Read by UserControl_Loaded when it builds the list grid. It must therefore be set before
        /// the control loads, not merely before the constructor runs.
        /// </summary>
        public string ScreenId { get; set; }

        bool loaded;

        #endregion

        #region METODOS Y FUNCIONES


        public UcEmpresas()
        {
            InitializeComponent();
            vm = (EmpresasViewModel)Resources["ViewModel"];
            // ScreenId is still null here, because setters in an object initializer run only after
            // the constructor returns.
            vm.init(Dispatcher, ScreenId);
            loaded = false;

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The Loaded event can fire more than once, for example when the control is
                // re-added to the tree; the flag stops the tiles and child controls from being
                // built twice.
                if (loaded)
                    return;

                // Set before regionalizar is called below, so the guard inside regionalizar lets
                // the styling pass run.
                loaded = true;

                vm.EmpresasHeader = TITLE_LIST;


                regionalizar();


                // The grid is built here and not in the constructor, so it receives the ScreenId
                // the host assigned after construction.
                ucEmpresasGrid = new UcEmpresasGrid(ScreenId);
                ucEmpresasGrid.CellDoubleClickEvent += new EventHandler<GridManager.DoubleClickRowEventArgs>(ucEmpresasGrid_CellDoubleClickEvent);
                ucEmpresasGrid.ButtonNuevaClickEvent += new EventHandler<RoutedEventArgs>(ucEmpresasGrid_ButtonNuevaClickEvent);
                ucEmpresasGrid.ButtonEditClickEvent += new EventHandler<RoutedEventArgs>(ucEmpresasGrid_ButtonEditClickEvent);

                // The grid's complete-info notification goes to the same handler the edit control
                // uses, and that handler loads the data into ucEmpresasEdit.
                ucEmpresasGrid.OnNotifyEmpresaInfoCompleta += new EventHandler<ViewModelEventArgs>(handler_OnNotifyEmpresaInfoCompleta);


                transitionControl = new ZalvovexTransitionControl(
                   ScreenManager.Instance.AnimacionListaEdicionTipo,
                   ScreenManager.Instance.AnimacionListaEdicionTiempo,
                    ScreenManager.Instance.AnimacionesHabilitadas);

                transitionControl.addItem(ucEmpresasGrid);
                // A plain object fills the second slot so that setItemAt(1, ...) in
                // mostrarEdicionEmpresa has an entry to replace.
                transitionControl.addItem(new Object());
                ((xamWebTileViewEmpresas.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(transitionControl);

                ucGraficoTilePane1 = new UcChart();
                // List mode passes an empty company code, so the chart is loaded for the current
                // user across all companies.
                ucGraficoTilePane1.LoadDatosGrafico("EmpLProyectos", UserInfo.CurrentUser.Codigo, string.Empty, false);
                vm.GraficoHeader = TITLE_LIST2;
                Infragistics.Controls.Layouts.XamTile xt1 = xamWebTileViewEmpresas.Items[1] as Infragistics.Controls.Layouts.XamTile;
                // The "GRAFICO" tag marks tiles whose content TilePane_SizeChanged resizes. Tile 0
                // gets no tag, so the list and edit area is left alone.
                xt1.Tag = "GRAFICO";
                (xt1.Content as Grid).Children.Add(ucGraficoTilePane1);

                objLinea = new UcTimeLine();
                objLinea.TypeInfo = "Empresas";
                objLinea.RangoTiempo = "Anio";
                objLinea.LoadFechas(UserInfo.CurrentUser.Codigo, string.Empty, true);
                vm.LineaHeader = TITLE_LIST3;
                Infragistics.Controls.Layouts.XamTile xt2 = xamWebTileViewEmpresas.Items[2] as Infragistics.Controls.Layouts.XamTile;
                xt2.Tag = "GRAFICO";
                (xt2.Content as Grid).Children.Add(objLinea);

                objMap = new UcWebMap();
                objMap.TypeInfo = "Empresas";
                objMap.Usuario = UserInfo.CurrentUser.Codigo;
                Infragistics.Controls.Layouts.XamTile xt3 = xamWebTileViewEmpresas.Items[3] as Infragistics.Controls.Layouts.XamTile;
                vm.MapaHeader = TITLE_LIST4;
                xt3.Tag = "GRAFICO";
                (xt3.Content as Grid).Children.Add((UIElement)objMap);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// A new company opens the edit view but leaves the side tiles in list mode, unlike
        /// editarEmpresaSeleccionada.
        /// </summary>
        void ucEmpresasGrid_ButtonNuevaClickEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                mostrarEdicionEmpresa();
                ucEmpresasEdit.agregarNuevaEmpresa();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void ucEmpresasGrid_ButtonEditClickEvent(object sender, RoutedEventArgs e)
        {
            editarEmpresaSeleccionada();
        }

        void ucEmpresasGrid_CellDoubleClickEvent(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            editarEmpresaSeleccionada();
        }

        private void editarEmpresaSeleccionada()
        {
            try
            {
                // Returns without doing anything when no row is selected.
                var empresaBCtl = ucEmpresasGrid.empresaSeleccionada();
                if (empresaBCtl != null)
                {
                    // The edit control is created before the grid is asked to edit, because the
                    // complete-info handler writes into ucEmpresasEdit and needs the new instance.
                    mostrarEdicionEmpresa();
                    ucEmpresasGrid.editarEmpresa();


                    // Prefix for each tile header: a company named "Norte" with code "12" gives
                    // "Norte [12]" followed by a line break and then the tile's own title.
                    String title = empresaBCtl.Denominacion + " [" + empresaBCtl.CodEmpresa + "]\n";

                    //ucGraficoTilePane1
                    ucGraficoTilePane1.LoadDatosGrafico("EmpEVentas", UserInfo.CurrentUser.Codigo, empresaBCtl.CodEmpresa, false);
                    vm.GraficoHeader = title + TITLE_EDIT2;

                    objLinea.RangoTiempo = "Todo";
                    objLinea.LoadFechas(UserInfo.CurrentUser.Codigo, empresaBCtl.CodEmpresa, false);
                    vm.LineaHeader = title + TITLE_EDIT3;

                    // A new chart replaces whatever tile 3 holds, either the map or an earlier
                    // company chart. Clearing the children first leaves the chart as child 0,
                    // which TilePane_SizeChanged inspects.
                    ucGraficoTilePane4 = new UcChart();
                    Infragistics.Controls.Layouts.XamTile xtpane = xamWebTileViewEmpresas.Items[3] as Infragistics.Controls.Layouts.XamTile;
                    xtpane.Tag = "GRAFICO";
                    Grid contenido = xtpane.Content as Grid;
                    contenido.Children.Clear();
                    contenido.Children.Add(ucGraficoTilePane4);
                    ucGraficoTilePane4.LoadDatosGrafico("EmpEProyectos", UserInfo.CurrentUser.Codigo, empresaBCtl.CodEmpresa, false);

                    vm.MapaHeader = title + TITLE_EDIT4;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }




       

        /// <summary>
        /// Each call builds a new edit control with fresh handlers and puts it in slot 1. It does
        /// not detach handlers from the control that was there before.
        /// </summary>
        private void mostrarEdicionEmpresa()
        {
            try
            {
                ucEmpresasEdit = new UcEmpresaEdit();
                ucEmpresasEdit.ButtonCerrarClickEvent += new EventHandler<RoutedEventArgs>(ucEmpresasEdit_ButtonCerrarClickEvent);
                ucEmpresasEdit.OnNotifyEmpresaGuardada += new EventHandler<ViewModelEventArgs>(ucEmpresasEdit_OnNotifyEmpresaGuardada);
                ucEmpresasEdit.OnNotifyEmpresaInfoCompleta += new EventHandler<ViewModelEventArgs>(handler_OnNotifyEmpresaInfoCompleta);
                ucEmpresasEdit.OnNotifyEmpresaBorrada += new EventHandler<ViewModelEventArgs>(ucEmpresasEdit_OnNotifyEmpresaBorrada);

                transitionControl.setItemAt(1, ucEmpresasEdit);
                // Animation settings are read again from ScreenManager on every switch, so changes
                // made while the screen is open take effect on the next transition.
                transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                ScreenManager.Instance.AnimacionesHabilitadas);

                transitionControl.mostrarSiguiente();
                // Runs after the transition has started, so the edit control starts its own
                // loading state while it comes into view.
                ucEmpresasEdit.esperarCarga();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }



        /// <summary>
        /// Undoes what editarEmpresaSeleccionada set up. It goes back to slot 0 and reloads the
        /// chart and timeline with an empty company code. It restores objLinea's list settings and
        /// replaces tile 3's content with the stored map.
        /// </summary>
        private void mostrarListadoEmpresas()
        {
            try
            {
                transitionControl.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                ScreenManager.Instance.AnimacionesHabilitadas);

                transitionControl.mostrarAnterior();
                vm.EmpresasHeader = TITLE_LIST;


                //ucGraficoTilePane1
                ucGraficoTilePane1.LoadDatosGrafico("EmpLProyectos", UserInfo.CurrentUser.Codigo, string.Empty, false);
                vm.GraficoHeader = TITLE_LIST2;

                objLinea.TypeInfo = "Empresas";
                objLinea.RangoTiempo = "Anio";
                objLinea.LoadFechas(UserInfo.CurrentUser.Codigo, string.Empty, true);
                vm.LineaHeader = TITLE_LIST3;
                Infragistics.Controls.Layouts.XamTile xtpane = xamWebTileViewEmpresas.Items[3] as Infragistics.Controls.Layouts.XamTile;
                xtpane.Tag = "GRAFICO";
                Grid contenido = xtpane.Content as Grid;
                contenido.Children.Clear();
                contenido.Children.Add(objMap);
                vm.MapaHeader = TITLE_LIST4;

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }











        void ucEmpresasEdit_ButtonCerrarClickEvent(object sender, RoutedEventArgs e)
        {
            try
            {
                mostrarListadoEmpresas();

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Saving keeps the edit view open. The list row is updated with the saved company and the
        /// postal code info taken from the edit control, and then the edit control refreshes
        /// itself.
        /// </summary>
        void ucEmpresasEdit_OnNotifyEmpresaGuardada(object sender, ViewModelEventArgs e)
        {
            try
            {
                EmpresaBCtl empresaBCtl = e.Argument as EmpresaBCtl;

                ucEmpresasGrid.actualizarInfoListadoEmpresas(empresaBCtl, ucEmpresasEdit.getCodigoPostalInfo());
                ucEmpresasEdit.clearGridsRowSelector();
                ucEmpresasEdit.actualizarInfo();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// The deleted company is removed from the list before the screen goes back to it, so the
        /// grid no longer shows the deleted row.
        /// </summary>
        void ucEmpresasEdit_OnNotifyEmpresaBorrada(object sender, ViewModelEventArgs e)
        {
            try
            {
                EmpresaBCtl empresaBCtl = e.Argument as EmpresaBCtl;
                ucEmpresasGrid.eliminarInfoListadoEmpresas(empresaBCtl);

                mostrarListadoEmpresas();

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        void handler_OnNotifyEmpresaInfoCompleta(object sender, ViewModelEventArgs e)
        {
            try
            {
                EmpresaBCtl empresaBCtl = e.Argument as EmpresaBCtl;
                // A null or empty name means a company that has not been saved yet, so the header
                // shows the new-company title. Otherwise the header shows the name passed through
                // Translator.
                if (String.IsNullOrEmpty(empresaBCtl.Denominacion))
                    vm.EmpresasHeader = TITLE_NEW;
                else
                    vm.EmpresasHeader = Translator.Translate(empresaBCtl.Denominacion);
                // If the argument is not an EmpresaBCtl, or ucEmpresasEdit has not been created
                // yet, the resulting exception lands in the catch block and is reported.
                ucEmpresasEdit.loadEmpresaBCtl(empresaBCtl);
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Moves keyboard focus to this screen so that the focused child loses it.
        /// </summary>
        void ucEmpresasEdit_OnForceLoseFocus(object sender, EventArgs e)
        {
            Focus();
        }


        private void xamWebTileViewEmpresas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {

                // Sizes are taken from the application's root visual, not from the tile manager's
                // own size.
                if (sender is Infragistics.Controls.Layouts.XamTileManager)
                {

                    Infragistics.Controls.Layouts.XamTileManager xt = sender as Infragistics.Controls.Layouts.XamTileManager;
                    // With 4 tiles this is 5. A maximized tile gets the full root height, and each
                    // minimized tile gets height / 4 and width / 5.
                    int maxItems = xt.Items.Count + 1;
                    double height = (Application.Current.RootVisual as FrameworkElement).ActualHeight;
                    double width = (Application.Current.RootVisual as FrameworkElement).ActualWidth;



                    #region MaximizedMode
                    if (xt.MaximizedModeSettings == null)
                        xt.MaximizedModeSettings = new Infragistics.Controls.Layouts.MaximizedModeSettings();

                    Infragistics.Controls.Layouts.TileConstraints MaximizedTileConstraints = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = (height)
                    };
                    Infragistics.Controls.Layouts.TileConstraints MinimizedTileConstraints = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = (height) / (maxItems - 1),
                        PreferredWidth = width / maxItems
                    };
                    Infragistics.Controls.Layouts.TileConstraints MinimizedExpandedTileConstraints = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = (height) / (maxItems - 1),
                        PreferredWidth = width / maxItems
                    };

                    xt.MaximizedModeSettings.MaximizedTileConstraints = MaximizedTileConstraints;
                    xt.MaximizedModeSettings.MinimizedTileConstraints = MinimizedTileConstraints;
                    xt.MaximizedModeSettings.MinimizedExpandedTileConstraints = MinimizedExpandedTileConstraints;
                    #endregion

                    #region NormalMode
                    // Ceiling is applied to the whole count before halving. With 4 tiles the
                    // divisor is 2, so each tile gets half the root height and half the width in a
                    // 2 by 2 grid.
                    Infragistics.Controls.Layouts.TileConstraints NormalTileConstraints = new Infragistics.Controls.Layouts.TileConstraints()
                    {
                        PreferredHeight = (height) / (Math.Ceiling((double)xt.Items.Count) / 2),
                        PreferredWidth = width / (Math.Ceiling((double)xt.Items.Count) / 2)
                    };
                    if (xt.NormalModeSettings == null)
                        xt.NormalModeSettings = new Infragistics.Controls.Layouts.NormalModeSettings();

                    xt.NormalModeSettings.ShowAllTiles = true;
                    // The (int) cast truncates the halved count, so with 4 tiles MaxRows and
                    // MaxColumns are both 2.
                    xt.NormalModeSettings.MaxRows = (int)(Math.Ceiling((double)xt.Items.Count) / 2);
                    xt.NormalModeSettings.MaxColumns = (int)(Math.Ceiling((double)xt.Items.Count) / 2);
                    xt.NormalModeSettings.TileConstraints = NormalTileConstraints;
                    #endregion

                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {

                // A sender that is not a XamTile becomes null here, and the Tag check then throws
                // into the catch block.
                Infragistics.Controls.Layouts.XamTile pane = sender as Infragistics.Controls.Layouts.XamTile;


                if (pane.Tag != null && pane.Tag.ToString() == "GRAFICO")
                {
                    Grid contenido = pane.Content as Grid;
                    // Only the first child is inspected, so each charting tile must hold its
                    // chart, timeline or map as child 0.
                    if (contenido.Children.Count > 0)
                    {

                        if (contenido.Children[0] is UcChart)
                        {
                            UcChart chart = contenido.Children[0] as UcChart;

                            // The tile's IsMaximized state decides which method is called.
                            // maximizar and minimizar let each content type resize itself.
                            if (pane.IsMaximized)
                            {
                                chart.maximizar();
                            }
                            else
                            {
                                chart.minimizar();
                            }
                        }
                        else if (contenido.Children[0] is UcTimeLine)
                        {
                            UcTimeLine timeLine = contenido.Children[0] as UcTimeLine;

                            if (pane.IsMaximized)
                            {
                                timeLine.maximizar();
                            }
                            else
                            {
                                timeLine.minimizar();
                            }
                        }
                        else if (contenido.Children[0] is UcWebMap)
                        {
                            UcWebMap webMap = contenido.Children[0] as UcWebMap;

                            if (pane.IsMaximized)
                            {
                                webMap.maximizar();
                            }
                            else
                            {
                                webMap.minimizar();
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

        #region REGION METODOS DE LA INTERFAZ
        /// <summary>
        /// Has no resources of its own to release and always reports success to the interface
        /// caller.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }

        #endregion

        #region REGION METODOS PUBLICOS

        /// <summary>
        /// Before the first Loaded the child controls do not exist yet, so the styling pass is
        /// skipped and runs during loading instead.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
                Estilizar.recorrerControles(Content);
        }

        #endregion



        public void cambiarAnimacionTileView()
        {

        }

        #endregion

    
    }
}
