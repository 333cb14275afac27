/*
 * Worker-management screen that places a list/edit area and three chart tiles in a tile view and
 * keeps them in step. On first load it builds a grid control and an edit control, stacks them in a
 * transition control inside the first tile, and fills the other three tiles with charts of
 * company-wide worker data. Events from the grid create or load a worker and switch to the edit
 * view, moving the charts to that worker's hours. Events from the edit control save, delete or
 * close, refreshing the grid and switching back. Headers are pushed into a shared view model,
 * which also closes the screen, and Dispose asks about unsaved edits before a close.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades
{
    #region Imports

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Zalvovex.BrickControl.Auxiliares;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Silverlight.Busquedas;
    using Zalvovex.BrickControl.Silverlight.Estilos;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    using Zalvovex.BrickControl.Util;
    
    
    using Infragistics.Controls.Grids;
    using System.Windows.Media.Animation;
    using System.ServiceModel.Description;
    using System.ServiceModel;
    using Zalvovex.BrickControl.Util.Constantes;
    using Zalvovex.BrickControl.Silverlight.ModuloEntidades;
    using System.Windows.Controls.Primitives;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    using System.Windows.Browser;
    using System.Windows.Threading;
    using Zalvovex.BrickControl.Util;
    using Zalvovex.BrickControl.Silverlight.ModuloEntidades;
    using SLMitsuControls;
    using Zalvovex.Renrerix.Core.Seguridad;
    using Zalvovex.Renrerix.Core.ImputacionCostos.Ficheros;

    
    #endregion
    
    public partial class UcTrabajadores : UserControl, IUserControlManager
    {
        #region Variables

        /// <summary>
        /// View model taken from the XAML resources; it receives the tile headers and carries out
        /// closing the screen.
        /// </summary>
        TrabajadoresViewModel vm;
        /// <summary>
        /// Holds two items in order, the grid at index 0 and the edit control at index 1, so moving
        /// forward shows the editor and moving back shows the list.
        /// </summary>
        ZalvovexTransitionControl _transition;
        UcChart ucGraficoTilePane2;
        UcChart ucGraficoTilePane3;
        UcChart ucGraficoTilePane4;
        UcTrabajadoresGrid ucTrabajadoresGrid;
        UcTrabajadorEdit ucTrabajadorEdit;
        /// <summary>
        /// Set on the first Loaded event; it stops setup from running twice and gates regionalizar.
        /// </summary>
        bool loaded;

        #endregion

        /// <summary>
        /// These are field initializers, so each title is translated once when the control is
        /// constructed; a later language change does not retranslate these strings.
        /// </summary>
        private String TITLE_LIST = Utility.Translator.Translate("Listado de Trabajadores");
        private String TITLE_EDIT = Utility.Translator.Translate("Trabajador");
        private String TITLE_NEW = Utility.Translator.Translate("Nuevo Trabajador");
        private String TITLE_LIST2 = Utility.Translator.Translate("Trabajadores Activos por Empresa");
        private String TITLE_EDIT2 = Utility.Translator.Translate("Horas Trabajadas en los últimos 6 meses");
        private String TITLE_LIST3 = Utility.Translator.Translate("Trabajadores Activos por Empresa y Categoría");
        private String TITLE_EDIT3 = Utility.Translator.Translate("Horas Trabajadas en los últimos 30 días");
        private String TITLE_LIST4 = Utility.Translator.Translate("Evolución de Trabajadores Activos por Empresa en los últimos 6 meses");
        private String TITLE_EDIT4 = Utility.Translator.Translate("Horas trabajadas por proyecto en los últimos 6 meses");

        public UcTrabajadores()
        {
            InitializeComponent();

            // The cast needs the resource keyed "ViewModel" to be a TrabajadoresViewModel; the
            // dispatcher is handed over so the view model can reach the UI thread.
            vm = (TrabajadoresViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);
            
            loaded = false;            
        }

        #region Eventos de Controles

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree; without this
                // guard the child controls, handlers and charts would be added a second time.
                if (loaded == true) return;
                loaded = true;                

                vm.TrabajadoresHeader = TITLE_LIST;

                // Runs after loaded is set, because regionalizar does nothing while loaded is
                // false; it walks only the content present now, before the child controls below
                // are added.
                this.regionalizar();               
                // The grid receives ScreenId at construction, so ScreenId has to be assigned
                // before the control loads.
                ucTrabajadoresGrid = new UcTrabajadoresGrid(this.ScreenId);
                ucTrabajadoresGrid.ehBotonNuevoTrabajador += new EventHandler(ucTrabajadoresGrid_ehBotonNuevoTrabajador);
                ucTrabajadoresGrid.ehCargarTrabajador += new EventHandler(ucTrabajadoresGrid_ehCargarTrabajador);
                ucTrabajadoresGrid.ehMostrarFondo += new EventHandler(ucTrabajadoresGrid_ehMostrarFondo);

                ucTrabajadorEdit = new UcTrabajadorEdit();
                ucTrabajadorEdit.ButtonCerrarClickEvent += new EventHandler(ucTrabajadorEdit_ButtonCerrarClickEvent);
                ucTrabajadorEdit.ehTrabajadorEliminado += new EventHandler(ucTrabajadorEdit_ehTrabajadorEliminado);
                ucTrabajadorEdit.ehTrabajadorGrabado += new EventHandler(ucTrabajadorEdit_ehTrabajadorGrabado);
                ucTrabajadorEdit.CerrarVentana += new EventHandler(ucTrabajadorEdit_CerrarVentana);

                // Animation type, duration and on/off switch come from the shared ScreenManager
                // settings.
                this._transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                            ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                            ScreenManager.Instance.AnimacionesHabilitadas);

                this._transition.addItem(ucTrabajadoresGrid);
                this._transition.addItem(ucTrabajadorEdit);
                ((this.xamWebTileViewTrabajadores.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(this._transition);

                ucGraficoTilePane2 = new UcChart();
                // List-mode charts use the "TrabL..." keys with an empty filter, so they show data
                // for the current user rather than one worker; the Tag marks the tile for
                // TilePane_SizeChanged.
                ucGraficoTilePane2.LoadDatosGrafico("TrabLCantEmp", UserInfo.CurrentUser.Codigo, String.Empty,false);
                vm.TilePane2Header = TITLE_LIST2;
                (this.xamWebTileViewTrabajadores.Items[1] as Infragistics.Controls.Layouts.XamTile).Tag = "GRAFICO";
                ((this.xamWebTileViewTrabajadores.Items[1] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(ucGraficoTilePane2);
                
                ucGraficoTilePane3 = new UcChart();
                ucGraficoTilePane3.LoadDatosGrafico("TrabLCantCat", UserInfo.CurrentUser.Codigo, String.Empty,false);
                vm.TilePane3Header = TITLE_LIST3;
                (this.xamWebTileViewTrabajadores.Items[2] as Infragistics.Controls.Layouts.XamTile).Tag = "GRAFICO";
                ((this.xamWebTileViewTrabajadores.Items[2] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(ucGraficoTilePane3);

                ucGraficoTilePane4 = new UcChart();
                ucGraficoTilePane4.LoadDatosGrafico("TrabLEvolucion", UserInfo.CurrentUser.Codigo, String.Empty, false);
                vm.TilePane4Header = TITLE_LIST4;
                (this.xamWebTileViewTrabajadores.Items[3] as Infragistics.Controls.Layouts.XamTile).Tag = "GRAFICO";
                ((this.xamWebTileViewTrabajadores.Items[3] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(ucGraficoTilePane4);
            }
            catch (Exception ex)
            {
                // Any setup failure is shown in a message box; loaded is already true, so a
                // partial setup is not retried on a later Loaded event.
                ChWinZalvovexMessageBox mybox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Close);
                mybox.Show();
            }
        }

        /// <summary>
        /// Closes the whole screen rather than returning to the list; the view model is given
        /// ScreenId before Close is called.
        /// </summary>
        private void ucTrabajadorEdit_CerrarVentana(object sender, EventArgs e)
        {
            vm.ScreenId = this.ScreenId;
            vm.Close();        
        }

        private void mostrarEdicionTrabajador()
        {
            try
            {
                // Moves the transition forward to the edit control, then has it build its tab
                // control; the header changes only if both calls succeed.
                _transition.mostrarSiguiente();
                ucTrabajadorEdit.createUcTabControl();
                vm.TrabajadoresHeader = TITLE_EDIT;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox mybox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Close);
                mybox.Show();
            }
        }

        private void mostrarListadoTrabajadores()
        {
            try
            {
                // A new edit control replaces the old one at index 1 and gets the same four
                // handlers, so the next edit starts from a fresh instance and Dispose checks that
                // instance for changes.
                this.ucTrabajadorEdit = new UcTrabajadorEdit();
                ucTrabajadorEdit.ButtonCerrarClickEvent += new EventHandler(ucTrabajadorEdit_ButtonCerrarClickEvent);
                ucTrabajadorEdit.ehTrabajadorEliminado += new EventHandler(ucTrabajadorEdit_ehTrabajadorEliminado);
                ucTrabajadorEdit.ehTrabajadorGrabado += new EventHandler(ucTrabajadorEdit_ehTrabajadorGrabado);
                ucTrabajadorEdit.CerrarVentana += new EventHandler(ucTrabajadorEdit_CerrarVentana);

                this._transition.setItemAt(1, this.ucTrabajadorEdit);
                // Transition settings are re-read from ScreenManager before going back, so changes
                // to the animation settings apply from the next switch.
                this._transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                               ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                               ScreenManager.Instance.AnimacionesHabilitadas);
                this._transition.mostrarAnterior();
                vm.TrabajadoresHeader = TITLE_LIST;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox mybox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Close);
                mybox.Show();
            }
        }

        private void ucTrabajadoresGrid_ehBotonNuevoTrabajador(object sender, EventArgs e)
        {
            try
            {
                // The editor is prepared for a new worker before it is shown.
                ucTrabajadorEdit.NuevoTrabajador();
                mostrarEdicionTrabajador();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox mybox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Close);
                mybox.Show();
            }
        }

        private void ucTrabajadoresGrid_ehMostrarFondo(object sender, EventArgs e)
        {
            try
            { 
                // Puts the editor in its waiting state and shows it; this handler loads no worker
                // itself.
                ucTrabajadorEdit.EsperarCarga();
                mostrarEdicionTrabajador();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox mybox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Close);
                mybox.Show();
            }
        }

        private void ucTrabajadoresGrid_ehCargarTrabajador(object sender, EventArgs e)
        {            
            // The grid passes the selected worker as sender, so the cast fails for any other
            // sender type; this handler has no try/catch and does not switch the view itself.
            TrabajadorBCtl tr = (TrabajadorBCtl)sender;
            ucTrabajadorEdit.CargarTrabajador(tr);

            // Each chart switches to a per-worker "TrabE..." key filtered by tr.Orden, and its
            // header becomes the worker's name, a line break and the chart title, e.g. the name
            // followed by "Horas Trabajadas en los últimos 30 días".
            String trab = tr.NombreCompuesto + " \n" ;

            ucGraficoTilePane2.LoadDatosGrafico("TrabEHorasTipo", UserInfo.CurrentUser.Codigo, tr.Orden.ToString(), false);
            vm.TilePane2Header = trab + TITLE_EDIT2;

            ucGraficoTilePane3.LoadDatosGrafico("TrabEHorasMes", UserInfo.CurrentUser.Codigo, tr.Orden.ToString(), false);
            vm.TilePane3Header = trab + TITLE_EDIT3;

            ucGraficoTilePane4.LoadDatosGrafico("TrabEHorasProyecto", UserInfo.CurrentUser.Codigo, tr.Orden.ToString(), false);
            vm.TilePane4Header = trab + TITLE_EDIT4;
        }

        private void ucTrabajadorEdit_ButtonCerrarClickEvent(object sender, EventArgs e)
        {
            try
            {
                // Returns to the list, then restores the three charts and headers to the same
                // company-wide keys used on load.
                mostrarListadoTrabajadores();
                //Poner todos los gráficos como definían
                ucGraficoTilePane2.LoadDatosGrafico("TrabLCantEmp", UserInfo.CurrentUser.Codigo, String.Empty, false);
                vm.TilePane2Header = TITLE_LIST2;
                ucGraficoTilePane3.LoadDatosGrafico("TrabLCantCat", UserInfo.CurrentUser.Codigo, String.Empty, false);
                vm.TilePane3Header = TITLE_LIST3;
                ucGraficoTilePane4.LoadDatosGrafico("TrabLEvolucion", UserInfo.CurrentUser.Codigo, String.Empty, false);
                vm.TilePane4Header = TITLE_LIST4;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox mybox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Error, InformMessageButton.Close);
                mybox.Show();
            }            
        }

        void ucTrabajadorEdit_ehTrabajadorGrabado(object sender, EventArgs e)
        {
            TrabajadorBCtl tBCtl = (TrabajadorBCtl)sender;
            // After a save the grid is updated but the editor stays visible.
            ucTrabajadoresGrid.ActualizarListado(tBCtl, "Grabado");            
        }

        void ucTrabajadorEdit_ehTrabajadorEliminado(object sender, EventArgs e)
        {
            TrabajadorBCtl tBCtl = (TrabajadorBCtl)sender;
            // After a delete the grid is updated and the view returns to the list; unlike the
            // close-button path, the chart tiles and headers are left on the deleted worker's
            // data.
            ucTrabajadoresGrid.ActualizarListado(tBCtl, "Eliminado");
            mostrarListadoTrabajadores();
        }

        private void xamWebTileViewTrabajadores_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sender is Infragistics.Controls.Layouts.XamTileManager)
                {
                    Infragistics.Controls.Layouts.XamTileManager tileManager = sender as Infragistics.Controls.Layouts.XamTileManager;
                    // One more than the tile count: with 4 tiles count is 5, so each minimized
                    // tile gets a height of height/4 and a width of width/5 of the root visual.
                    int count = tileManager.Items.Count + 1;
                    // Sizes come from the application root visual, not from the tile manager that
                    // raised the event.
                    double height = (Application.Current.RootVisual as FrameworkElement).ActualHeight;
                    double width = (Application.Current.RootVisual as FrameworkElement).ActualWidth;

                    if (tileManager.MaximizedModeSettings == null)
                    {
                        tileManager.MaximizedModeSettings = new Infragistics.Controls.Layouts.MaximizedModeSettings();
                    }

                    Infragistics.Controls.Layouts.TileConstraints mtcMax = new Infragistics.Controls.Layouts.TileConstraints() { PreferredHeight = height };
                    Infragistics.Controls.Layouts.TileConstraints mtcMin = new Infragistics.Controls.Layouts.TileConstraints() { PreferredHeight = height / (count - 1), PreferredWidth = width / count };
                    Infragistics.Controls.Layouts.TileConstraints mtcMinEx = new Infragistics.Controls.Layouts.TileConstraints() { PreferredHeight = height / (count - 1), PreferredWidth = width / count };

                    tileManager.MaximizedModeSettings.MaximizedTileConstraints = mtcMax;
                    tileManager.MaximizedModeSettings.MinimizedTileConstraints = mtcMin;
                    tileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints = mtcMinEx;

                    // Math.Ceiling of a whole count leaves it unchanged, and the division by 2 is
                    // floating point: 4 tiles give 2, so tiles get height/2 and width/2, while 3
                    // tiles give 1.5 and sizes of height/1.5 and width/1.5.
                    Infragistics.Controls.Layouts.TileConstraints tc = new Infragistics.Controls.Layouts.TileConstraints() { PreferredHeight = height / (Math.Ceiling((double)tileManager.Items.Count) / 2), PreferredWidth = width / (Math.Ceiling((double)tileManager.Items.Count) / 2) };

                    if (tileManager.NormalModeSettings == null)
                    {
                        tileManager.NormalModeSettings = new Infragistics.Controls.Layouts.NormalModeSettings();
                    }
                    
                    tileManager.NormalModeSettings.ShowAllTiles = true;
                    // The cast truncates: 4 tiles give a 2 by 2 layout, and 3 tiles give MaxRows
                    // and MaxColumns of 1.
                    tileManager.NormalModeSettings.MaxRows = (int)(Math.Ceiling((double)tileManager.Items.Count) / 2);
                    tileManager.NormalModeSettings.MaxColumns = (int)(Math.Ceiling((double)tileManager.Items.Count) / 2);
                    tileManager.NormalModeSettings.TileConstraints = tc;
                }
            }
            catch (Exception ex)
            {
                // Layout errors are handed to the view model instead of being shown here.
                vm.InformException = ex;
            }
        }

        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {            
            Infragistics.Controls.Layouts.XamTile tile = sender as Infragistics.Controls.Layouts.XamTile;

            // Only tiles tagged "GRAFICO" in UserControl_Loaded, tiles 1 to 3, are handled; tile 0
            // with the list/edit transition is skipped.
            if (tile.Tag != null && tile.Tag.ToString() == "GRAFICO")
            {
                Grid grid = tile.Content as Grid;
                if (grid.Children.Count > 0)
                {
                    if (grid.Children[0] is UcChart)
                    {
                        UcChart chart = grid.Children[0] as UcChart;
                        // After each resize the chart is switched to the layout matching the
                        // tile's maximized state.
                        if (tile.IsMaximized)
                        {
                            chart.maximizar();
                        }
                        else
                        {
                            chart.minimizar();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the editor has no unsaved changes, so the caller can close at once.
        /// Otherwise it returns false and shows a Yes/No/Cancel prompt, and whether the screen
        /// closes is decided later in messageBox_OnChWinZalvovexMessageBoxClosed.
        /// </summary>
        public Boolean Dispose()
        {
            Boolean cerrar = true;            

            if (ucTrabajadorEdit.HasDataChanged())
            {
                cerrar = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"),
                                                                    Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"),
                                                                    InformMessageType.Warning,
                                                                    InformMessageButton.YesNoCancel);

                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
            }

            return cerrar;
        }

        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                // Yes saves through the editor's SaveAndClose, No closes the screen and drops the
                // changes, and Cancel or any other result leaves the screen open.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        ucTrabajadorEdit.SaveAndClose();
                        break;

                    case MessageBoxResult.No:
                        vm.ScreenId = this.ScreenId;
                        vm.Close();
                        break;

                    default: break;
                }
            }
            catch (Exception)
            {
                // The exception details are discarded; only a translated generic message reaches
                // the view model.
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        public String getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Si la pantalla ya se ha cargado, recorre todos sus controles para traducirlos.
        /// </summary>

        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Set by the caller; it is read when the grid is built on load and whenever the screen is
        /// closed through the view model.
        /// </summary>
        public String ScreenId { get; set; }

        #endregion

        #region Funciones

        /// <summary>
        /// Empty body; calling it changes nothing in the tile view.
        /// </summary>
        public void cambiarAnimacionTileView()
        {
        }

        #endregion
    }
}
