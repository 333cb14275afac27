/*
 * Hosts a list grid and an edit panel for CRM opportunities inside a transition control that is
 * placed in the first tile of a tile view. On the first Loaded event it builds both child
 * controls, wires their events, and orders them by Pantalla: 0 puts the grid first, any other
 * value puts the editor first and opens it in a waiting state. Grid events prepare or load an
 * opportunity in the editor and slide to it, while editor events refresh the grid, go back to the
 * list or close the screen through the view model. Dispose asks whether to save unsaved edits
 * before the screen closes. Most handlers catch exceptions and show them through the view model's
 * message properties.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.CRM;
using Utility;
using Zalvovex.BrickControl.Silverlight.Exceptions;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMOportunidades : UserControl, IUserControlManager
    {
        #region Miembros privados

        /// <summary>
        /// Taken from the XAML resource "ViewModel", so the header, error messages and Close all go
        /// through the same instance the bindings use.
        /// </summary>
        private CRMOportunidadesViewModel vm;
        private ZalvovexTransitionControl _transition;
        private UcCRMOportunidadesGrid ucOportunidadesGrid;
        /// <summary>
        /// Replaced by a new instance each time mostrarListado runs, so handlers that read this
        /// field always reach the editor currently in the transition.
        /// </summary>
        public UcCRMOportunidadesEdit ucOportunidadesEdit;
        /// <summary>
        /// Loaded can fire more than once; this flag lets the setup run only the first time, and
        /// regionalizar does nothing until it is set.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Backs Pantalla: 0 means grid at index 0 and editor at index 1; any other value swaps
        /// them.
        /// </summary>
        private int _pantalla;
        /// <summary>
        /// Translated once, when the control is constructed.
        /// </summary>
        private string TITLE_LIST = Translator.Translate("Listado de Oportunidades");
        private string TITLE_NEW = Translator.Translate("Nueva Oportunidad");

        #endregion

        #region Propiedades
        public string ScreenId { get; set; }


        /// <summary>
        /// Read at load time to fix the order of the two panels, and again in mostrarEdicion and
        /// mostrarListado to pick the direction, so it must be set before the control loads and not
        /// changed afterwards.
        /// </summary>
        public int Pantalla
        {
            get { return _pantalla; }
            set { _pantalla = value; }
        }
        #endregion

        #region Constructor
        public UcCRMOportunidades()
        {
            InitializeComponent();
            // InitializeComponent must run first, since the resource dictionary is only filled by
            // it; a missing or differently typed resource throws here.
            vm = (CRMOportunidadesViewModel)Resources["ViewModel"];
            vm.init(Dispatcher);
            loaded = false;
        }
        #endregion

        #region Eventos Pantalla

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded)
                    return;

                loaded = true;
                // Called after loaded is set, otherwise regionalizar would skip the styling.
                regionalizar();

                vm.OportunidadesHeader = TITLE_LIST;
                    
                ucOportunidadesGrid = new UcCRMOportunidadesGrid(ScreenId);

                ucOportunidadesGrid.ehBotonNuevaOportunidad += ucOportunidadGrid_ehBotonNuevaOportunidad;
                ucOportunidadesGrid.ehCargarOportunidad += ucOportunidadGrid_ehCargarOportunidad;
                ucOportunidadesGrid.ehMostrarFondo += ucOportunidadGrid_ehMostrarFondo;


                ucOportunidadesEdit = new UcCRMOportunidadesEdit();
                ucOportunidadesEdit.ButtonCerrarClickEvent += ucOportunidadEdit_ButtonCerrarClickEvent;
                ucOportunidadesEdit.ehOportunidadEliminada += ucOportunidadEdit_ehOportunidadEliminada;
                ucOportunidadesEdit.ehOportunidadGrabada += ucOportunidadEdit_ehOportunidadGrabada;
                ucOportunidadesEdit.CerrarVentana += ucOportunidadEdit_CerrarVentana;

                // Animation type, duration and the enabled flag all come from the ScreenManager
                // singleton.
                _transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);

                // With Pantalla 0 the grid is shown first; otherwise the editor is shown at once,
                // with its back action disabled, its tab control created and its waiting state on.
                if (_pantalla == 0)
                {
                    _transition.addItem(ucOportunidadesGrid);
                    _transition.addItem(ucOportunidadesEdit);
                }
                else
                {
                    _transition.addItem(ucOportunidadesEdit);
                    _transition.addItem(ucOportunidadesGrid);
                    ucOportunidadesEdit.setDesactivarRegresar();
                    ucOportunidadesEdit.createUcTabControl();
                    ucOportunidadesEdit.EsperarCarga();
                    vm.OportunidadesHeader = Translator.Translate("Oportunidad");
                }
                    
                ((xamWebTileViewCRMOportunidades.Items[0] as XamTile).Content as Grid).Children.Add(_transition);
            }
            catch (Exception)
            {
                // Any failure in the setup, including a first tile whose content is not a Grid,
                // ends up as this single generic message.
                vm.MsgException = Translator.Translate("Error al cargar la pantalla de oportunidades");
            }
        }

        /// <summary>
        /// Raised by the editor to close the whole screen; ScreenId is copied to the view model
        /// first so Close knows which screen to close.
        /// </summary>
        private void ucOportunidadEdit_CerrarVentana(object sender, EventArgs e)
        {
            vm.ScreenId = ScreenId;
            vm.Close();
        }

        /// <summary>
        /// Moves from the grid to the editor: with Pantalla 0 the editor is the next item,
        /// otherwise the previous one. The tab control is rebuilt on every call, after the
        /// transition is started.
        /// </summary>
        public void mostrarEdicion()
        {
            try
            {
                if (_pantalla == 0)
                {
                    _transition.mostrarSiguiente();
                }
                else
                {
                    _transition.mostrarAnterior();
                }
                ucOportunidadesEdit.createUcTabControl();
                vm.OportunidadesHeader = Translator.Translate("Oportunidad");
                
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al mostrar la pantalla de edicion");
            }
        }
        /// <summary>
        /// Returns to the grid with a fresh editor: a new instance gets the same four handlers and
        /// takes the editor's slot (index 1 when Pantalla is 0, index 0 otherwise), the transition
        /// settings are re-read from ScreenManager, and the transition moves back toward the grid.
        /// </summary>
        public void mostrarListado()
        {
            try
            {
                
                ucOportunidadesEdit = new UcCRMOportunidadesEdit();
                ucOportunidadesEdit.ButtonCerrarClickEvent += ucOportunidadEdit_ButtonCerrarClickEvent;
                ucOportunidadesEdit.ehOportunidadEliminada += ucOportunidadEdit_ehOportunidadEliminada;
                ucOportunidadesEdit.ehOportunidadGrabada += ucOportunidadEdit_ehOportunidadGrabada;
                ucOportunidadesEdit.CerrarVentana += ucOportunidadEdit_CerrarVentana;

                if (_pantalla == 0)
                {
                    // Replacing the slot drops the old editor and whatever state it held.
                    _transition.setItemAt(1, ucOportunidadesEdit);
                    _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    _transition.mostrarAnterior();
                }
                else
                {
                    _transition.setItemAt(0, ucOportunidadesEdit);
                    _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    _transition.mostrarSiguiente();
                }
                vm.OportunidadesHeader = TITLE_LIST;
                
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al mostrar la pantalla de listado");
            }
        }

        #endregion

        #region Eventos UcOportunidadesGrid
      
        /// <summary>
        /// Puts the editor into new-opportunity mode before sliding to it.
        /// </summary>
        void ucOportunidadGrid_ehBotonNuevaOportunidad(object sender, EventArgs e)
        {
            try
            {
                ucOportunidadesEdit.NuevaOportunidad();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// Only shows the editor in its waiting state; no opportunity is loaded here, that happens
        /// in ucOportunidadGrid_ehCargarOportunidad.
        /// </summary>
        void ucOportunidadGrid_ehMostrarFondo(object sender, EventArgs e)
        {
            try
            {
                ucOportunidadesEdit.EsperarCarga();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// The grid passes the opportunity itself as sender; if it is not a CrmOportunidades the
        /// cast throws and its message is shown.
        /// </summary>
        void ucOportunidadGrid_ehCargarOportunidad(object sender, EventArgs e)
        {
            try
            {
                CrmOportunidades oportunidad = (CrmOportunidades)sender;
                ucOportunidadesEdit.CargarOportunidad(oportunidad);
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }
        #endregion

        #region Eventos UcOportunidadesEdit
          
        /// <summary>
        /// The editor's close button goes back to the list, which also discards the current editor
        /// instance.
        /// </summary>
        private void ucOportunidadEdit_ButtonCerrarClickEvent(object sender, EventArgs e)
        {
            try
            {
                mostrarListado();

            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// When the editor's ProcesoDespuesDeGrabar is "Cerrar" the whole screen closes; otherwise
        /// the grid row is updated as "Grabado" and the editor stays visible. No exception is
        /// caught in this handler.
        /// </summary>
        void ucOportunidadEdit_ehOportunidadGrabada(object sender, EventArgs e)
        {
            if (ucOportunidadesEdit.ProcesoDespuesDeGrabar == "Cerrar")
            {
                vm.ScreenId = ScreenId;
                vm.Close();
            }
            else
            {
                CrmOportunidades oportunidad = (CrmOportunidades)sender;
                ucOportunidadesGrid.ActualizarListado(oportunidad, "Grabado");
            }
        }

        /// <summary>
        /// The grid is updated as "Eliminado" before returning to the list, so the removed row is
        /// already handled when the grid comes back into view.
        /// </summary>
        void ucOportunidadEdit_ehOportunidadEliminada(object sender, EventArgs e)
        {
            CrmOportunidades oportunidad = (CrmOportunidades)sender;
            ucOportunidadesGrid.ActualizarListado(oportunidad, "Eliminado");
            mostrarListado();
        }

        #endregion

        #region Eventos XamWebTileViewCRMOportunidades

        /// <summary>
        /// Sizes the tiles from the root visual's current height and width, and only reacts when
        /// the sender is an XamTileManager.
        /// </summary>
        private void xamWebTileViewCRMOportunidades_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sender is XamTileManager)
                {
                    XamTileManager control = (sender as XamTileManager);

                    // One more than the item count: minimized tiles divide the height by the item
                    // count and the width by count plus one. With 2 items on a 1000 by 800 root, a
                    // minimized tile prefers 800 / 2 = 400 high and 1000 / 3 ≈ 333 wide.
                    int xamWebTilesCount = control.Items.Count + 1;
                    double widgets = ((Application.Current.RootVisual as FrameworkElement).ActualHeight);
                    double screenWidth = ((Application.Current.RootVisual as FrameworkElement).ActualWidth);

                    // The settings objects are created when absent so their properties can be
                    // assigned.
                    if (control.MaximizedModeSettings == null)
                        control.MaximizedModeSettings = new MaximizedModeSettings();

                    TileConstraints maximizedConstraints = new TileConstraints()
                    {
                        PreferredHeight = widgets
                    };
                    TileConstraints minimizedConstraints = new TileConstraints()
                    {
                        PreferredHeight = widgets / (xamWebTilesCount - 1),
                        PreferredWidth = screenWidth / (xamWebTilesCount)
                    };
                    TileConstraints minimizedExpandedConstraints = new TileConstraints()
                    {
                        PreferredHeight = widgets / (xamWebTilesCount - 1),
                        PreferredWidth = screenWidth / (xamWebTilesCount)
                    };

                    control.MaximizedModeSettings.MaximizedTileConstraints = maximizedConstraints;
                    control.MaximizedModeSettings.MinimizedTileConstraints = minimizedConstraints;
                    control.MaximizedModeSettings.MinimizedExpandedTileConstraints = minimizedExpandedConstraints;

                    // normal mode constraints
                    TileConstraints normalConstraints = new TileConstraints()
                    {
                        PreferredHeight = widgets / (Math.Ceiling((double)control.Items.Count) / 2),
                        PreferredWidth = screenWidth / (Math.Ceiling((double)control.Items.Count) / 2)
                    };
                    if (control.NormalModeSettings == null)
                        control.NormalModeSettings = new NormalModeSettings();
                    control.NormalModeSettings.ShowAllTiles = true;
                    // Ceiling is applied to an integer count before the division, so it changes
                    // nothing; the cast then truncates. With 4 items rows and columns are 2; with
                    // 3 items 1.5 becomes 1.
                    control.NormalModeSettings.MaxRows = (int)(Math.Ceiling((double)control.Items.Count) / 2);
                    control.NormalModeSettings.MaxColumns = (int)(Math.Ceiling((double)control.Items.Count) / 2);
                    control.NormalModeSettings.TileConstraints = normalConstraints;

                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only tiles tagged "GRAFICO" are handled. The first child of the tile's Grid, if it is a
        /// UcChart, UcTimeLine or UcWebMap, gets minimizar when the tile reports IsMaximized and
        /// maximizar otherwise; a tile whose content is not a Grid ends in the catch.
        /// </summary>
        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                XamTile control = sender as XamTile;
                if (control.Tag != null && control.Tag.ToString() == "GRAFICO")
                {

                    //Recorriendo Etiquetas Especiales de los paneles minimizado y amplidado.
                    Grid gridContent = control.Content as Grid;
                    if (gridContent.Children.Count > 0)
                    {

                        if (gridContent.Children[0] is UcChart)
                        {
                            UcChart graficoMaximizado = gridContent.Children[0] as UcChart;

                            if (control.IsMaximized)
                                graficoMaximizado.minimizar();
                            else
                                graficoMaximizado.maximizar();

                        }
                        else
                        {
                            if (gridContent.Children[0] is UcTimeLine)
                            {
                                UcTimeLine timeLineMaximizado = gridContent.Children[0] as UcTimeLine;
                                if (control.IsMaximized)
                                    timeLineMaximizado.minimizar();
                                else
                                    timeLineMaximizado.maximizar();
                            }
                            else
                            {
                                if (gridContent.Children[0] is UcWebMap)
                                {
                                    UcWebMap mapaMaximizado = gridContent.Children[0] as UcWebMap;
                                    if (control.IsMaximized)
                                        mapaMaximizado.minimizar();
                                    else
                                        mapaMaximizado.maximizar();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }

        }

        #endregion

        #region metodos publicos

        /// <summary>
        /// Returns true when the editor has no changes, so the caller can close at once. Otherwise
        /// returns false and shows a Yes/No/Cancel question; closing is then left to its callback,
        /// so a false result means the screen is still open.
        /// </summary>
        public bool Dispose()
        {
            bool ret = true;

            if (ucOportunidadesEdit.HasDataChanged())
            {
                ret = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Translator.Translate("Confirmación"), Translator.Translate("Desea guardar los cambios antes de continuar?"), InformMessageType.Question, InformMessageButton.YesNoCancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
            }

            return ret;
        }

        /// <summary>
        /// Yes saves through the editor's SaveAndClose, No closes the screen without saving, and
        /// Cancel, or any other result, leaves the screen open.
        /// </summary>
        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    //Grabar los cambios
                    ucOportunidadesEdit.SaveAndClose();
                }
                else if (result == MessageBoxResult.No)
                {
                    //Salir sin guardar
                    vm.ScreenId = ScreenId;
                    vm.Close();
                }
            }
            catch
            {
                vm.MsgException = Translator.Translate("Error al cerrar la pantalla.");
            }
        }

        /// <summary>
        /// Returns the control's Name as set in XAML or code, which is empty if none was given.
        /// </summary>
        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Applies the shared styles to every control under Content; calls made before the first
        /// Loaded event do nothing.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }

        }

        #endregion

        public void cambiarAnimacionTileView()
        {
           
        }



    }
}
