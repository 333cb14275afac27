/*
 * UcProyectos is the projects screen, laid out as tiles in a tile manager. The first tile holds a
 * transition control that switches between the project grid and the project edit form, the third
 * tile holds a yearly timeline, and the fourth holds a map. Events from the grid open the edit
 * form, either empty or loading a project. Events from the form refresh the grid, return to the
 * list or close the screen. The headers bound through the view model change with each switch. On
 * close, Dispose asks whether to save when the edit form has pending changes, and the answer is
 * handled later in the message box callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Infragistics;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.Seguridad;
using Utility;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    public partial class UcProyectos : UserControl, IUserControlManager
    {
        /// <summary>
        /// Header texts are translated once per instance. The LIST/EDIT values used below are
        /// assigned to the view model's ProyectosHeader, LineaHeader and MapaHeader properties as
        /// the screen switches between list and edit.
        /// </summary>
        private String TITLE_LIST = Translator.Translate("Listado de Proyectos");
        private String TITLE_EDIT = Translator.Translate("Proyecto");
        private String TITLE_NEW = Translator.Translate("Nuevo Proyecto");
        private String TITLE_LIST2 = Translator.Translate("Proyectos por Empresa");                
        private String TITLE_EDIT2 = Translator.Translate("Evolución de Ventas [sin impuestos] (últimos 6 meses)");
        private String TITLE_LIST3 = Translator.Translate("Proyectos (20 últimos)");
        private String TITLE_EDIT3 = Translator.Translate("Fechas del proyecto");
        private String TITLE_LIST4 = Translator.Translate("Distribución de proyectos (En Ejecución / Adjudicado Pendiente de Inicio)");
        private String TITLE_EDIT4 = Translator.Translate("Presupuestos del proyecto");

        /// <summary>
        /// The view model is not created here. It is taken from the XAML resources in the
        /// constructor.
        /// </summary>
        ProyectosViewModel vm = null;
        UcProyectosGrid ucProyectosGrid = null;
        UcProyectosEdit ucProyectosEdit = null;
        UcChart ucGraficoTilePane1 = null;
        UcTimeLine ucProyectosLineaTiempo = null;
        UcChart ucGraficoTilePane4 = null;
        UcWebMap objMap = null;        
        /// <summary>
        /// Holds the grid at index 0 and the edit form at index 1. mostrarSiguiente and
        /// mostrarAnterior move between them, and setItemAt(1, ...) swaps in a new form.
        /// </summary>
        ZalvovexTransitionControl _transition = null;
        /// <summary>
        /// Loaded can fire more than once for a Silverlight control, so this flag makes the setup
        /// in UserControl_Loaded run only the first time. It also gates regionalizar.
        /// </summary>
        private bool loaded;

        public UcProyectos()
        {
            // InitializeComponent must run first so that Resources["ViewModel"] exists. The view
            // model is then given this control's Dispatcher.
            InitializeComponent();
            vm = (ProyectosViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);
            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;
                loaded = true;

                // This call comes after loaded is set to true, because regionalizar does nothing
                // while loaded is false.
                regionalizar();

                //ucProyectosGrid
                ucProyectosGrid = new UcProyectosGrid(ScreenId);
                ucProyectosGrid.ehBotonNuevoProyecto += new EventHandler(ucProyectosGrid_ehBotonNuevoProyecto);
                ucProyectosGrid.ehCargarProyecto += new EventHandler(ucProyectosGrid_ehCargarProyecto);
                ucProyectosGrid.ehMostrarFondo += new System.EventHandler(ucProyectosGrid_ehMostrarFondo);

                //ucProyectosEdit
                ucProyectosEdit = new UcProyectosEdit();
                // These four subscriptions are repeated in mostrarListado each time the form is
                // recreated.
                ucProyectosEdit.ButtonCerrarClickEvent += new EventHandler(ucProyectosEdit_ButtonCerrarClickEvent);
                ucProyectosEdit.ehProyectoEliminado += new EventHandler(ucProyectosEdit_ehProyectoEliminado);
                ucProyectosEdit.ehProyectoGrabado += new EventHandler(ucProyectosEdit_ehProyectoGrabado);
                ucProyectosEdit.CerrarVentana += new EventHandler(ucProyectosEdit_CerrarVentana);

                vm.ProyectosHeader = TITLE_LIST;

                // Animation type, duration and enabled flag come from the ScreenManager singleton.
                // They are applied again before every switch in mostrarEdicion and mostrarListado.
                _transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                // Order matters: the grid is added first so it is item 0 (the list) and the form
                // is item 1 (the edit view), which mostrarSiguiente and mostrarAnterior rely on.
                _transition.addItem(ucProyectosGrid);
                _transition.addItem(ucProyectosEdit);

                ((xamWebTileViewProyectos.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as Grid).Children.Add(_transition);

                ucProyectosLineaTiempo = new UcTimeLine();
                ucProyectosLineaTiempo.TypeInfo = "Proyectos";
                ucProyectosLineaTiempo.RangoTiempo = "Anio";
                // The timeline is filled for the current user's code with an empty second
                // argument. If CurrentUser is not a Usuario, the cast throws and the catch below
                // reports it.
                ucProyectosLineaTiempo.LoadFechas(((Zalvovex.Renrerix.Core.Seguridad.Usuario)UserInfo.CurrentUser).Codigo, string.Empty, true);
                vm.LineaHeader = TITLE_LIST3;
                // If Items[2] is not a XamTile or its content is not a Grid, a
                // NullReferenceException reaches the catch. The "GRAFICO" tag is what
                // TilePane_SizeChanged checks before resizing the tile's content.
                Infragistics.Controls.Layouts.XamTile tilePaneLineaProyectos = xamWebTileViewProyectos.Items[2] as Infragistics.Controls.Layouts.XamTile;
                tilePaneLineaProyectos.Tag = "GRAFICO";
                (tilePaneLineaProyectos.Content as Grid).Children.Add(ucProyectosLineaTiempo);

            

                // The map is configured with the "ProyectosEnEjec" type and the current user's
                // code, and goes into the fourth tile.
                objMap = new UcWebMap();
                objMap.TypeInfo = "ProyectosEnEjec";
                objMap.Usuario = ((Zalvovex.Renrerix.Core.Seguridad.Usuario)UserInfo.CurrentUser).Codigo;
                Infragistics.Controls.Layouts.XamTile tilePaneProyectosMap = xamWebTileViewProyectos.Items[3] as Infragistics.Controls.Layouts.XamTile;
                tilePaneProyectosMap.Tag = "GRAFICO";
                (tilePaneProyectosMap.Content as Grid).Children.Add(objMap);
            
                vm.MapaHeader = TITLE_LIST4;
            }
            catch (Exception err)
            {
                // Any failure shows an error dialog. The remaining setup steps are skipped, so
                // some tiles may stay empty.
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }
       }
        #region -- UcProyectosEdit -------------------

        /// <summary>
        /// Closes the whole screen, not just the form. The view model is given ScreenId first so it
        /// knows which screen to close.
        /// </summary>
        void ucProyectosEdit_CerrarVentana(object sender, EventArgs e)
        {
            vm.ScreenId = ScreenId;
            vm.Close();
        }

        /// <summary>
        /// Switches the tile to the edit form. createUcTabControl is called on the form after the
        /// transition starts, and then the header changes to the edit title.
        /// </summary>
        private void mostrarEdicion()
        {
            try
            {
                _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                _transition.mostrarSiguiente();
                ucProyectosEdit.createUcTabControl();
                vm.ProyectosHeader = TITLE_EDIT;
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }
        }

        /// <summary>
        /// Returns to the grid, then replaces the edit form with a fresh instance. The new instance
        /// has no subscribers, so every handler is attached again before setItemAt(1) puts it into
        /// the transition.
        /// </summary>
        private void mostrarListado()
        {
            try
            {
                _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                _transition.mostrarAnterior();
                vm.ProyectosHeader = TITLE_LIST;

                //Borrar instancia del formulario UcProyectosEdit, para que aparezca siempre en la pestaña General.
                ucProyectosEdit = new UcProyectosEdit(); 
                ucProyectosEdit.ButtonCerrarClickEvent += new EventHandler(ucProyectosEdit_ButtonCerrarClickEvent);
                ucProyectosEdit.ehProyectoEliminado += new EventHandler(ucProyectosEdit_ehProyectoEliminado);
                ucProyectosEdit.ehProyectoGrabado += new EventHandler(ucProyectosEdit_ehProyectoGrabado);
                ucProyectosEdit.CerrarVentana += new EventHandler(ucProyectosEdit_CerrarVentana);
                _transition.setItemAt(1, ucProyectosEdit);
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }
        }

        #endregion

        #region -- UcProyectosGrid ------------------
        
        /// <summary>
        /// The form is reset for a new project before it is shown, so no data from an earlier
        /// project is visible during the transition.
        /// </summary>
        private void ucProyectosGrid_ehBotonNuevoProyecto(object sender, EventArgs e)
        {
            try
            {
                ucProyectosEdit.NuevoProyecto();
                mostrarEdicion();
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }

        }

        /// <summary>
        /// The form is put in a waiting state and shown. ucProyectosGrid_ehCargarProyecto fills it
        /// when the grid raises that event.
        /// </summary>
        private void ucProyectosGrid_ehMostrarFondo(object sender, EventArgs e)
        {
            try
            {
                //añadido 150501 para que mostrar un indicador de carga de proyecto mientras tanto.
                ucProyectosEdit.EsperarCarga();

                mostrarEdicion();
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }
        }

        /// <summary>
        /// The sender is the project object, not the grid, and the cast is outside any try/catch.
        /// The map header becomes name, code in brackets, a newline, then the budgets title. For
        /// example, Descripcion "Obra A" and ObrCodM "7" give "Obra A [7]\n" followed by the
        /// translated title.
        /// </summary>
        private void ucProyectosGrid_ehCargarProyecto(object sender, EventArgs e)
        {
            ObraBCtl objObraBCtl = (ObraBCtl)sender;
            ucProyectosEdit.CargarProyecto(objObraBCtl);
            string nombreProy = objObraBCtl.Descripcion + " [" + objObraBCtl.ObrCodM + "]" + "\n";
            vm.MapaHeader = nombreProy + TITLE_EDIT4;
        }

        #endregion

        #region -- UcProyectosEdit ------------------

        /// <summary>
        /// The map header is restored to the general title before the list returns, undoing the
        /// project-specific header set when the project was loaded.
        /// </summary>
        private void ucProyectosEdit_ButtonCerrarClickEvent(object sender, EventArgs e)
        {
            try
            {
                vm.MapaHeader = TITLE_LIST4;
                mostrarListado(); 
            }
            catch (Exception err)
            {
                ChWinZalvovexMessageBox dialog = new ChWinZalvovexMessageBox(
                                                    Translator.Translate("Error"),
                                                    err.Message,
                                                    Constantes.InformMessageType.Error,
                                                    Constantes.InformMessageButton.Ok);
                dialog.Show();
            }
        }

        /// <summary>
        /// After a save, only the grid row is refreshed with the "Grabado" action, and the form
        /// stays open.
        /// </summary>
        private void ucProyectosEdit_ehProyectoGrabado(object sender, EventArgs e)
        {
            ObraBCtl objObraBCtl = (ObraBCtl)sender;
            ucProyectosGrid.ActualizarListado(objObraBCtl, "Grabado");
        }

        /// <summary>
        /// After a delete, the grid is refreshed with "Eliminado" and the screen returns to the
        /// list. This also replaces the edit form.
        /// </summary>
        private void ucProyectosEdit_ehProyectoEliminado(object sender, EventArgs e)
        {
            ObraBCtl objObraBCtl = (ObraBCtl)sender;
            ucProyectosGrid.ActualizarListado(objObraBCtl, "Eliminado");
            mostrarListado();
        }
        #endregion

        # region -- Metodos Herencia  -----------------
        /// <summary>
        /// Recomputes tile sizes from the application's root visual on every size change of the
        /// tile manager. For example, with 4 tiles and a root of 800 high by 1200 wide, cantidad is
        /// 5. Minimized tiles get 800/4 = 200 high and 1200/5 = 240 wide, and a maximized tile gets
        /// 800 high. In normal mode the divisor is Ceiling(4)/2 = 2, giving 400 by 600 tiles with
        /// MaxRows and MaxColumns of 2.
        /// </summary>
        private void xamWebTileViewProyectos_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sender is Infragistics.Controls.Layouts.XamTileManager)
                {
                    Infragistics.Controls.Layouts.XamTileManager tileManager = (sender as Infragistics.Controls.Layouts.XamTileManager);
                    int cantidad = tileManager.Items.Count + 1;
                    var tamañoTotalAlto = (Application.Current.RootVisual as FrameworkElement).ActualHeight;
                    var tamañoTotalAncho = (Application.Current.RootVisual as FrameworkElement).ActualWidth;

                    #region --Dimensionar los tilePanes--
                    // The settings objects may be null, so they are created before constraints are
                    // assigned to them.
                    if (tileManager.MaximizedModeSettings == null) tileManager.MaximizedModeSettings = new Infragistics.Controls.Layouts.MaximizedModeSettings();

                    Infragistics.Controls.Layouts.TileConstraints maximizedTileConstraints = new Infragistics.Controls.Layouts.TileConstraints();
                    maximizedTileConstraints.PreferredHeight = (tamañoTotalAlto);


                    Infragistics.Controls.Layouts.TileConstraints minimizedTileConstraints = new Infragistics.Controls.Layouts.TileConstraints();
                    minimizedTileConstraints.PreferredHeight = (tamañoTotalAlto) / (cantidad - 1);
                    minimizedTileConstraints.PreferredWidth = (tamañoTotalAncho) / cantidad;

                    Infragistics.Controls.Layouts.TileConstraints minimizedExpandedTileConstraints = new Infragistics.Controls.Layouts.TileConstraints();
                    minimizedExpandedTileConstraints.PreferredHeight = (tamañoTotalAlto) / (cantidad - 1);
                    minimizedExpandedTileConstraints.PreferredWidth = (tamañoTotalAncho) / cantidad;

                    tileManager.MaximizedModeSettings.MaximizedTileConstraints = maximizedTileConstraints;
                    tileManager.MaximizedModeSettings.MinimizedTileConstraints = minimizedTileConstraints;
                    tileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints = minimizedExpandedTileConstraints;

                    Infragistics.Controls.Layouts.TileConstraints NormalTileConstraints = new Infragistics.Controls.Layouts.TileConstraints();
                    NormalTileConstraints.PreferredHeight = (tamañoTotalAlto) / (System.Math.Ceiling((double)tileManager.Items.Count) / 2);//2 horizontal
                    NormalTileConstraints.PreferredWidth = (tamañoTotalAncho) / (System.Math.Ceiling((double)tileManager.Items.Count) / 2);//2 vertical

                    if (tileManager.NormalModeSettings == null) tileManager.NormalModeSettings = new Infragistics.Controls.Layouts.NormalModeSettings();
                    tileManager.NormalModeSettings.ShowAllTiles = true;
                    tileManager.NormalModeSettings.MaxRows = (int)(System.Math.Ceiling((double)tileManager.Items.Count) / 2);
                    tileManager.NormalModeSettings.MaxColumns = (int)(System.Math.Ceiling((double)tileManager.Items.Count) / 2);
                    tileManager.NormalModeSettings.TileConstraints = NormalTileConstraints;

                    #endregion
                }
            }
            catch (Exception error)
            {
                // Layout errors go to the view model's InformException instead of a dialog.
                vm.InformException = error;
            }

        }
        #endregion --Métodos Herencia---

        #region --Método que indica cómo se realizará el maximizar y minimizar de cada gráfico en el TilePane--
        /// <summary>
        /// Only tiles tagged "GRAFICO" are handled, and only the first child of the tile's Grid is
        /// looked at. That child is switched to its maximized or minimized layout to match
        /// tile.IsMaximized. The first tile has no tag, so the transition control is left alone. If
        /// the sender is not a XamTile, the resulting NullReferenceException is reported through
        /// InformException.
        /// </summary>
        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                Infragistics.Controls.Layouts.XamTile tile = sender as Infragistics.Controls.Layouts.XamTile;
                if (tile.Tag != null && tile.Tag.ToString() == "GRAFICO")
                {
                    Grid grid = tile.Content as Grid;
                    if (grid.Children.Count > 0)
                    {
                        if (grid.Children[0] is UcChart)
                        {
                            UcChart ucChart = grid.Children[0] as UcChart;
                            if (tile.IsMaximized)
                            {
                                ucChart.maximizar();
                            }
                            else
                            {
                                ucChart.minimizar();
                            }
                        }
                        else if (grid.Children[0] is UcTimeLine)
                        {
                            UcTimeLine ucTimeLine = grid.Children[0] as UcTimeLine;
                            if (tile.IsMaximized)
                            {
                                ucTimeLine.maximizar();
                            }
                            else
                            {
                                ucTimeLine.minimizar();
                            }
                        }
                        else if (grid.Children[0] is UcWebMap)
                        {
                            UcWebMap ucWebMap = grid.Children[0] as UcWebMap;
                            if (tile.IsMaximized)
                            {
                                ucWebMap.maximizar();
                            }
                            else
                            {
                                ucWebMap.minimizar();
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                vm.InformException = error;
            }
        }
        #endregion

        # region -- Métodos de Gestión de Tabs con cambios --
        /// <summary>
        /// Returns true when there is nothing unsaved. Otherwise it returns false right away while
        /// the save prompt is still open, and the actual close or save happens later in
        /// messageBox_OnChWinZalvovexMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            bool result = true;
            if (ucProyectosEdit != null && ucProyectosEdit.HasDataChanged())
            {
                result = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(
                                            Translator.Translate("Confirmación"),
                                            Translator.Translate("Desea guardar los cambios antes de continuar?"),
                                            Constantes.InformMessageType.Question,
                                            Constantes.InformMessageButton.YesNoCancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
            }
            return result;
        }
        /// <summary>
        /// ScreenId is passed to the view model before Close, the same way as in
        /// ucProyectosEdit_CerrarVentana. Any exception is turned into a translated message in
        /// MsgException.
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes: // Guardar y cerrar
                        ucProyectosEdit.SaveAndClose();
                        break;
                    case MessageBoxResult.No: // Cerrar sin Guardar
                        vm.ScreenId = ScreenId;
                        vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        // No hace nada
                        break;
                }
            }
            catch (Exception)
            {
                vm.MsgException = Translator.Translate("Error al cerrar la pantalla.");
            }
        }
        # endregion

        #region IUserControlManager Members

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Styling walks the control tree only after the first Loaded has run. Before that this
        /// call does nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded) Estilizar.recorrerControles(Content);
        }

        /// <summary>
        /// Set by the host. It is read when the grid is built in UserControl_Loaded and whenever
        /// the screen is closed through the view model.
        /// </summary>
        public string ScreenId { get; set; }

        #endregion

        #region --Método para especificar una animación diferente a la del grid que se está mostrando--.
        /// <summary>
        /// The body is empty, so calling it has no effect.
        /// </summary>
        public void cambiarAnimacionTileView()
        {

        }
        #endregion
    }
}
