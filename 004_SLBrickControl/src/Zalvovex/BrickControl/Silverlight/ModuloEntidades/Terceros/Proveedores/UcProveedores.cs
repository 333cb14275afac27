/*
 * Runs the suppliers screen, a tile view with four tiles. Tile 0 holds a transition control that
 * switches between the supplier grid and the edit form, tile 1 a purchases chart, tile 2 an
 * invoice timeline, and tile 3 either the map or a per-company chart. Grid events load a supplier
 * into the edit form, show it, and reload the side tiles filtered by that supplier's code. Closing
 * the form swaps in a fresh edit control and restores the list-level tiles. All tile headers are
 * published through the shared view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Terceros;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Core.Seguridad;
using System.Windows.Controls.Primitives;
using System.Windows.Browser;
using FirstFloor.Documents;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;

namespace Zalvovex.BrickControl.Silverlight.ModuloEntidades.Terceros.Proveedores
{
    public partial class UcProveedores : UserControl, IUserControlManager
    {
        #region variables
        /// <summary>
        /// Taken from the XAML resource "ViewModel"; every tile header and the tutorial state shown
        /// by the screen are set on it.
        /// </summary>
        private ProveedoresViewModel vm;
        /// <summary>
        /// Holds the grid at index 0 and the edit form at index 1; mostrarSiguiente,
        /// mostrarAnterior and setItemAt(1, ...) all rely on that order.
        /// </summary>
        private ZalvovexTransitionControl _transition;
        private UcChart ucGraficoTilePane1;
        /// <summary>
        /// Created anew each time a supplier is loaded, replacing whatever tile 3 holds.
        /// </summary>
        private UcChart ucGraficoTilePane4;
        private UcProveedoresGrid ucProveedoresGrid;
        private UcProveedoresEdit ucProveedoresEdit;
        private UcTimeLine ucProveedoresLineaTiempo;
        /// <summary>
        /// Kept in a field so the map can be put back into tile 3 after a per-supplier chart has
        /// replaced it.
        /// </summary>
        private UcWebMap objMap;
        /// <summary>
        /// Guards the one-time build in UserControl_Loaded, since Silverlight raises Loaded again
        /// whenever the control re-enters the visual tree; regionalizar also does nothing until it
        /// is true.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Translated once, when the instance is constructed, so a later change of language is not
        /// reflected here.
        /// </summary>
        private string TITLE_LIST = Utility.Translator.Translate("Listado de Proveedores");
        private string TITLE_EDIT = Utility.Translator.Translate("Proveedor");
        private string TITLE_NEW = Utility.Translator.Translate("Nuevo Proveedor");
        private string TITLE_LIST2 = Utility.Translator.Translate("Evolución de Compras [sin impuestos] (últimos 6 meses)");
        private string TITLE_LIST3 = Utility.Translator.Translate("Facturas de compra (50 últimas)");
        /// <summary>
        /// Same text as TITLE_LIST3, but used as the timeline header in supplier mode.
        /// </summary>
        private string TITLE_EDIT3 = Utility.Translator.Translate("Facturas de compra (50 últimas)");
        private string TITLE_LIST4 = Utility.Translator.Translate("Distribución de proveedores con compra en el último año");
        private string TITLE_EDIT4 = Utility.Translator.Translate("Compras por empresa");
        #endregion
        #region constructor
        public UcProveedores()
        {
            InitializeComponent();
            this.vm = (ProveedoresViewModel)this.Resources["ViewModel"];
            // The view model gets this control's Dispatcher before anything else uses it.
            this.vm.init(this.Dispatcher);
            this.loaded = false;
        }
        #endregion

        #region eventos
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                // A second Loaded returns here, so tiles and handlers are never added twice.
                if (this.loaded) return;
                this.loaded = true;
                // A tutorial counts as available only when the video dictionary exists, ScreenId
                // is set and the dictionary has a key for this screen; buttonAyuda_Click repeats
                // the same test.
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && ScreenId != null && Zalvovex.BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    this.vm.TutorialAvailable = true;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    this.vm.TutorialAvailable = false;
                    this.vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                this.vm.ProveedoresHeader = this.TITLE_LIST;
                // Runs after loaded is set to true, otherwise regionalizar would skip the styling.
                this.regionalizar();

                // The grid receives ScreenId at construction, so ScreenId must be assigned before
                // the control loads.
                this.ucProveedoresGrid = new UcProveedoresGrid(this.ScreenId);
                this.ucProveedoresGrid.ehBotonNuevoProveedor += new EventHandler(this.ucProveedoresGrid_ehBotonNuevoProveedor);
                this.ucProveedoresGrid.ehCargarProveedor += new EventHandler(this.ucProveedoresGrid_ehCargarProveedor);
                this.ucProveedoresGrid.ehMostrarFondo += new EventHandler(this.ucProveedoresGrid_ehMostrarFondo);


                // The four handlers attached here are attached again in mostrarListado to each
                // replacement edit control; keep both lists in sync.
                this.ucProveedoresEdit = new UcProveedoresEdit();
                this.ucProveedoresEdit.ButtonCerrarClickEvent += new EventHandler(this.ucProveedoresEdit_ButtonCerrarClickEvent);
                this.ucProveedoresEdit.ehProveedorEliminado += new EventHandler(this.ucProveedoresEdit_ehProveedorEliminado);
                this.ucProveedoresEdit.ehProveedorGrabado += new EventHandler(this.ucProveedoresEdit_ehProveedorGrabado);
                this.ucProveedoresEdit.CerrarVentana += new EventHandler(this.ucProveedoresEdit_CerrarVentana);

                // Animation type, duration and enabled flag come from ScreenManager;
                // mostrarListado reapplies them on every return to the list.
                this._transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                // Added before the edit form so the grid sits at index 0 and the form at index 1.
                this._transition.addItem(this.ucProveedoresGrid);
                this._transition.addItem(this.ucProveedoresEdit);
                ((Grid)((Infragistics.Controls.Layouts.XamTile)this.xamWebTileViewProveedores.Items[0]).Content).Children.Add(this._transition);

                this.ucGraficoTilePane1 = new UcChart();
                // An empty third argument loads the list-level chart for the current user;
                // ucProveedoresGrid_ehCargarProveedor passes a supplier code there instead.
                this.ucGraficoTilePane1.LoadDatosGrafico("ProvLCompras", ((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, false);

                this.vm.GraficoHeader = this.TITLE_LIST2; // Evolución de Compras [sin impuestos] (últimos 6 meses)

                var tilePane = this.xamWebTileViewProveedores.Items[1] as Infragistics.Controls.Layouts.XamTile;
                // The "GRAFICO" tag is what makes TilePane_SizeChanged maximize or minimize this
                // tile's first child.
                tilePane.Tag = "GRAFICO";

                ((Grid)tilePane.Content).Children.Add(this.ucGraficoTilePane1);


                this.ucProveedoresLineaTiempo = new UcTimeLine();
                this.ucProveedoresLineaTiempo.TypeInfo = "Proveedores";
                this.ucProveedoresLineaTiempo.RangoTiempo = "Anio";
                // An empty supplier code with true requests the list-level timeline; supplier mode
                // passes the code with false.
                this.ucProveedoresLineaTiempo.LoadFechas(((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, true);
                this.vm.LineaHeader = this.TITLE_LIST3; // Facturas de compra (50 últimas)
                var tileTimePane = this.xamWebTileViewProveedores.Items[2] as Infragistics.Controls.Layouts.XamTile;
                tileTimePane.Tag = "GRAFICO";
                ((Grid)tileTimePane.Content).Children.Add(this.ucProveedoresLineaTiempo);

                //Mapa
                var tileMapPane = this.xamWebTileViewProveedores.Items[3] as Infragistics.Controls.Layouts.XamTile;
                tileMapPane.Tag = "GRAFICO";

                // Created once; it stays referenced here even while a per-supplier chart occupies
                // tile 3.
                objMap = new UcWebMap();
                objMap.TypeInfo = "Proveedores";
                objMap.Usuario = ((Usuario)UserInfo.CurrentUser).Codigo;
                ((Grid)tileMapPane.Content).Children.Add(objMap);
                this.vm.MapaHeader = TITLE_LIST4; // Distribución de proveedores con compra en el último año
            }
            catch (Exception ex)
            {
                // A failure partway through leaves the later tiles unbuilt while loaded is already
                // true, so the next Loaded does not retry.
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        /// <summary>
        /// Closing from the edit form closes the whole screen through the view model, which first
        /// receives ScreenId.
        /// </summary>
        void ucProveedoresEdit_CerrarVentana(object sender, EventArgs e)
        {
            this.vm.ScreenId = ScreenId;
            this.vm.Close();
        }

        private void mostrarEdicion()
        {
            try
            {
                // Moves the transition to the edit form before its tab control is created.
                this._transition.mostrarSiguiente();
                this.ucProveedoresEdit.createUcTabControl();
                this.vm.ProveedoresHeader = this.TITLE_EDIT;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        /// <summary>
        /// Discards the current edit form and installs a new one at index 1, so each later edit
        /// starts from a fresh instance.
        /// </summary>
        private void mostrarListado()
        {
            try
            {
                this.ucProveedoresEdit = new UcProveedoresEdit();
                this.ucProveedoresEdit.ButtonCerrarClickEvent += new EventHandler(this.ucProveedoresEdit_ButtonCerrarClickEvent);
                this.ucProveedoresEdit.ehProveedorEliminado += new EventHandler(this.ucProveedoresEdit_ehProveedorEliminado);
                this.ucProveedoresEdit.ehProveedorGrabado += new EventHandler(this.ucProveedoresEdit_ehProveedorGrabado);
                this.ucProveedoresEdit.CerrarVentana += new EventHandler(this.ucProveedoresEdit_CerrarVentana);
                this._transition.setItemAt(1, this.ucProveedoresEdit);
                // Reapplies the current animation settings so changes made in ScreenManager since
                // loading take effect.
                this._transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                this._transition.mostrarAnterior();
                this.vm.ProveedoresHeader = this.TITLE_LIST;
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        private void ucProveedoresGrid_ehBotonNuevoProveedor(object sender, EventArgs e)
        {
            try
            {
                // The form is prepared for a new supplier before it is shown.
                this.ucProveedoresEdit.NuevoProveedor();
                this.mostrarEdicion();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        private void ucProveedoresGrid_ehMostrarFondo(object sender, EventArgs e)
        {
            try
            {
                // Shows the edit form in its waiting state before the supplier data arrives;
                // ehCargarProveedor fills it later.
                this.ucProveedoresEdit.EsperarCarga();
                this.mostrarEdicion();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        private void ucProveedoresGrid_ehCargarProveedor(object sender, EventArgs e)
        {
            // The grid passes the selected supplier as sender; anything else throws here, and this
            // handler has no try/catch, so the exception reaches the caller.
            ProveedorBCtl objProveedorBCtl = (ProveedorBCtl)sender;
            this.ucProveedoresEdit.CargarProveedor(objProveedorBCtl);
            // Example: NombreCompleto "Norte" with Codigo 12 gives "Norte [12] \n", which is
            // prefixed to the chart, timeline and tile-3 headers.
            string tagheader = objProveedorBCtl.NombreCompleto + " [" + objProveedorBCtl.Codigo + "] \n";
            //--------INFO------------
            this.ucGraficoTilePane1.LoadDatosGrafico("ProvECompras", ((Usuario)UserInfo.CurrentUser).Codigo, objProveedorBCtl.Codigo.ToString(), false);
            // The chart was just reloaded with "ProvECompras" for this supplier's code.
            this.vm.GraficoHeader = tagheader + TITLE_LIST2; // Evolución de Compras [sin impuestos] (últimos 6 meses)

            this.ucProveedoresLineaTiempo.RangoTiempo = "Anio";
            this.ucProveedoresLineaTiempo.LoadFechas(((Usuario)UserInfo.CurrentUser).Codigo, objProveedorBCtl.Codigo.ToString(), false);
            this.vm.LineaHeader = tagheader + TITLE_EDIT3;

            // Despite the variable name, index 3 is the map tile; its content is cleared and a new
            // per-company chart is added, while objMap survives in its field.
            var tileTimePane = this.xamWebTileViewProveedores.Items[3] as Infragistics.Controls.Layouts.XamTile;
            var panel = tileTimePane.Content as Grid;
            this.ucGraficoTilePane4 = new UcChart();
            tileTimePane.Tag = "GRAFICO";
            panel.Children.Clear();
            panel.Children.Add(this.ucGraficoTilePane4);
            this.ucGraficoTilePane4.LoadDatosGrafico("ProvEComprasEmp", ((Usuario)UserInfo.CurrentUser).Codigo, objProveedorBCtl.Codigo.ToString(), false);
            this.vm.MapaHeader = tagheader + TITLE_EDIT4;
        }
        /// <summary>
        /// Returns to the list, then reloads every side tile with list-level data, mirroring what
        /// UserControl_Loaded built.
        /// </summary>
        void ucProveedoresEdit_ButtonCerrarClickEvent(object sender, EventArgs e)
        {
            try
            {
                this.mostrarListado();
                this.ucGraficoTilePane1.LoadDatosGrafico("ProvLCompras", ((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, false);
                this.vm.ProveedoresHeader =TITLE_LIST;
                this.vm.GraficoHeader = TITLE_LIST2; // Evolución de Compras [sin impuestos] (últimos 6 meses)

                this.ucProveedoresLineaTiempo.RangoTiempo = "Anio";
                this.ucProveedoresLineaTiempo.LoadFechas(((Usuario)UserInfo.CurrentUser).Codigo, string.Empty, true);
                this.vm.LineaHeader = this.TITLE_LIST3; // Facturas de compra (50 últimas)
                // The tag is set again because tile 3 may now hold the map instead of a chart.
                var tileTimePane = this.xamWebTileViewProveedores.Items[3] as Infragistics.Controls.Layouts.XamTile; tileTimePane.Tag = "GRAFICO";
                var panel = tileTimePane.Content as Grid;
                panel.Children.Clear();
                // Restores the map that ucProveedoresGrid_ehCargarProveedor removed; this relies
                // on objMap having been created in UserControl_Loaded.
                panel.Children.Add(objMap);
                this.vm.MapaHeader = TITLE_LIST4; // Distribución de proveedores con compra en el último año
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        /// <summary>
        /// After a save only the grid row is refreshed; the edit form stays visible.
        /// </summary>
        void ucProveedoresEdit_ehProveedorGrabado(object sender, EventArgs e)
        {
            ProveedorBCtl objProveedorBCtl = (ProveedorBCtl)sender;
            this.ucProveedoresGrid.ActualizarListado(objProveedorBCtl, "Grabado");
        }
        /// <summary>
        /// After a delete the grid row is updated and the screen returns to the list with a fresh
        /// edit form.
        /// </summary>
        void ucProveedoresEdit_ehProveedorEliminado(object sender, EventArgs e)
        {
            ProveedorBCtl objProveedorBCtl = (ProveedorBCtl)sender;
            this.ucProveedoresGrid.ActualizarListado(objProveedorBCtl, "Eliminado");
            this.mostrarListado();
        }
        /// <summary>
        /// The maximize animation is delegated to TileManager for this tile manager and the tile
        /// that is changing.
        /// </summary>
        private void xamWebTileViewProveedores_MaximizedStateChanging(object sender, Infragistics.Controls.Layouts.TileStateChangingEventArgs e)
        {
            try
            {
            TileManager.Instance.setAnimacionTileView(this.xamWebTileViewProveedores, e.Tile, e);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        /// <summary>
        /// Sizes the tiles from the application root visual, not from the tile manager itself.
        /// Errors go to vm.InformException instead of a message box.
        /// </summary>
        private void xamWebTileViewProveedores_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
            if (sender is Infragistics.Controls.Layouts.XamTileManager)
            {
                Infragistics.Controls.Layouts.XamTileManager xtm = sender as Infragistics.Controls.Layouts.XamTileManager;
                // Example with the four tiles: maxTileSize is 5, so minimized tiles get height H/4
                // and width W/5, where H and W are the root visual's actual height and width.
                int maxTileSize = xtm.Items.Count + 1;
                double height = (Application.Current.RootVisual as FrameworkElement).ActualHeight;
                double width = (Application.Current.RootVisual as FrameworkElement).ActualWidth;
                if (xtm.MaximizedModeSettings == null) xtm.MaximizedModeSettings = new Infragistics.Controls.Layouts.MaximizedModeSettings();
                // A maximized tile gets the full root height and no preferred width.
                var maxTile = new Infragistics.Controls.Layouts.TileConstraints()
                {
                    PreferredHeight = height
                };
                var minTile = new Infragistics.Controls.Layouts.TileConstraints()
                {

                    PreferredHeight = height / (maxTileSize - 1),
                    PreferredWidth = width / maxTileSize
                };
                var minExsTile = new Infragistics.Controls.Layouts.TileConstraints()
                {

                    PreferredHeight = height / (maxTileSize - 1),
                    PreferredWidth = width / maxTileSize
                };
                xtm.MaximizedModeSettings.MaximizedTileConstraints = maxTile;
                xtm.MaximizedModeSettings.MinimizedTileConstraints = minTile;
                xtm.MaximizedModeSettings.MinimizedExpandedTileConstraints = minExsTile;
                // Ceiling is applied to the item count before halving. With 4 items it gives 2, so
                // each tile prefers H/2 by W/2. With 5 items the divisor is 2.5, while MaxRows and
                // MaxColumns truncate to 2.
                var tileConstrain = new Infragistics.Controls.Layouts.TileConstraints()
                {

                    PreferredHeight = height / (Math.Ceiling(Convert.ToDouble(xtm.Items.Count)) / 2),
                    PreferredWidth = width / (Math.Ceiling(Convert.ToDouble(xtm.Items.Count)) / 2)
                };
                if (xtm.NormalModeSettings == null) xtm.NormalModeSettings = new Infragistics.Controls.Layouts.NormalModeSettings();
                xtm.NormalModeSettings.ShowAllTiles = true;
                xtm.NormalModeSettings.MaxRows = (int)(Math.Ceiling(Convert.ToDouble(xtm.Items.Count)) / 2);
                xtm.NormalModeSettings.MaxColumns = (int)(Math.Ceiling(Convert.ToDouble(xtm.Items.Count)) / 2);

                xtm.NormalModeSettings.TileConstraints = tileConstrain;
            }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Resizes the content of tagged tiles only, so tile 0 with the grid and edit form is
        /// skipped. It checks the first child's type because tile 3 can hold either the map or a
        /// chart.
        /// </summary>
        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
            var tileTimePane = sender as Infragistics.Controls.Layouts.XamTile;
            if (tileTimePane.Tag != null && tileTimePane.Tag.ToString() == "GRAFICO")
            {
                var panel = tileTimePane.Content as Grid;

                if (panel.Children.Count > 0)
                {
                    if (panel.Children[0] is UcChart)
                    {
                        UcChart ucGraficoTyPane1 = panel.Children[0] as UcChart;

                        if (tileTimePane.IsMaximized)
                        {
                            ucGraficoTyPane1.maximizar();
                        }
                        else
                        {
                            ucGraficoTyPane1.minimizar();
                        }
                    }
                    else if (panel.Children[0] is UcTimeLine)
                    {
                        UcTimeLine timeline = panel.Children[0] as UcTimeLine;
                        if (tileTimePane.IsMaximized)
                        {
                            timeline.maximizar();
                        }
                        else
                        {
                            timeline.minimizar();
                        }
                    }
                    else if (panel.Children[0] is UcWebMap)
                    {
                        UcWebMap objMap = panel.Children[0] as UcWebMap;
                        if (tileTimePane.IsMaximized)
                        {
                            objMap.maximizar();
                        }
                        else
                        {
                            objMap.minimizar();
                        }
                    }
                }
            }
            }
            catch (Exception ex)
            {
                this.vm.InformException = ex;
            }
        }

        /// <summary>
        /// Opens the tutorial URL for this screen in a new window. A malformed URL throws in the
        /// Uri constructor and is reported as an info message.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Zalvovex.BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && ScreenId != null && Zalvovex.BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(ScreenId))
                {
                    Zalvovex.BrickControl.Silverlight.CustomControls.ZalvovexHyperlinkButton tutorialHyperlinkButton = new Silverlight.CustomControls.ZalvovexHyperlinkButton();
                    tutorialHyperlinkButton.NavigateUri = new Uri(Zalvovex.BrickControl.Auxiliares.UserInfo.FuncionesVideos[ScreenId]);
                    tutorialHyperlinkButton.TargetName = "_blank";
                    tutorialHyperlinkButton.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.info, InformMessageButton.Ok);
                messageBox.Show();
            }
        }
        #endregion eventos
        /// <summary>
        /// Returns false when the edit form has unsaved changes and shows a Yes/No/Cancel prompt;
        /// the screen is then closed, or not, by the prompt's handler. Returns true otherwise so
        /// the caller can close it directly.
        /// </summary>
        public bool Dispose()
        {
            bool closeTab = true;
            if (this.ucProveedoresEdit.HasDataChanged())
            {
                closeTab = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"), Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"), InformMessageType.question, InformMessageButton.YesNoCancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += messageBox_OnChWinZalvovexMessageBoxClosed;
                messageBox.Show();
            }
            return closeTab;
        }

        /// <summary>
        /// Yes saves and closes through the edit form, No closes without saving, and Cancel leaves
        /// the screen open.
        /// </summary>
        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                switch (result)
                {
                    case MessageBoxResult.Yes: this.ucProveedoresEdit.SaveAndClose(); break;
                    case MessageBoxResult.No:
                        this.vm.ScreenId = ScreenId;
                        this.vm.Close(); break;
                    case MessageBoxResult.Cancel: break;
                }
            }
            catch (Exception)
            {
                this.vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Does nothing until loaded is true; UserControl_Loaded calls it right after setting the
        /// flag.
        /// </summary>
        public void regionalizar()
        {
            if (this.loaded)
            {
                Estilos.Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// Assigned from outside. It is the key for the tutorial-video lookup, goes to the grid at
        /// construction and is copied to the view model before it closes.
        /// </summary>
        public string ScreenId { get; set; }


        public void cambiarAnimacionTileView()
        {
        }
    }
}
