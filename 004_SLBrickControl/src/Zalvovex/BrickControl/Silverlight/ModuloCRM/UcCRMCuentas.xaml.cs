/*
 * Runs the accounts CRM screen inside the first tile of a tile manager, switching between a grid
 * list and an edit view through a transition control. On the first Loaded it builds both views,
 * wires their events to this control and adds them to the transition. Pantalla sets the order: the
 * list comes first normally, and the editor comes first when the screen opens straight into
 * edition. Grid events (new, load, show background) drive the editor, and editor events (saved,
 * deleted, close) update the grid or switch back. Closing asks for confirmation while the editor
 * holds unsaved changes, and errors are reported through the view model instead of being rethrown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Infragistics.Controls.Layouts;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.CRM;
using FirstFloor.Documents.Controls;
using Zalvovex.BrickControl.Silverlight.Exceptions;
using System.Windows.Resources;


namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMCuentas : UserControl, IUserControlManager
    {
        // ViewModel
        private CRMCuentasViewModel vm;

        /// <summary>
        /// Holds exactly two items, grid and editor. Which index holds which depends on _pantalla,
        /// so mostrarSiguiente and mostrarAnterior mean different views in the two modes.
        /// </summary>
        private ZalvovexTransitionControl _transition;
        private UcCRMCuentasGrid ucCuentasGrid;
        /// <summary>
        /// Replaced by a new instance every time mostrarListado runs, so code holding an earlier
        /// reference sees a different editor after each return to the list.
        /// </summary>
        public UcCRMCuentasEdit ucCuentasEdit;

        /// <summary>
        /// Translated once, when the control is constructed.
        /// </summary>
        private string TITLE_LIST = Utility.Translator.Translate("Listado de Cuentas");
        private string TITLE_NEW  = Utility.Translator.Translate("Nueva Cuenta");
        
        /// <summary>
        /// Guards UserControl_Loaded so the views and the transition are built only once per
        /// control.
        /// </summary>
        private bool loaded;

        // Pantalla con la que arranca la aplicación. 
        // 0 = Motrar pantalla Listado || 1 Mostrar pantalla Edición.
        private int _pantalla = (int) GlobalConstants.EntryScreenCRM.LIST;
        /// <summary>
        /// Read in UserControl_Loaded, mostrarEdicion and mostrarListado to decide the item order.
        /// It must be set before Loaded fires, and it must stay unchanged afterwards so those three
        /// agree on which index holds the editor.
        /// </summary>
        public int Pantalla { get { return _pantalla; } set { _pantalla = value; } }

        public UcCRMCuentas()
        {
            InitializeComponent();
           
            // Takes the view model declared in the XAML resources under the key "ViewModel". The
            // cast throws if the resource is missing or of another type.
            vm = (CRMCuentasViewModel)Resources["ViewModel"];
            vm.init(this.Dispatcher);
            
            loaded = false;
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Si ya estuvo cargado no llamar a inicializar de nuevo. Esto suele pasar al ocultar el panel.
                if (loaded) return;

                // Set before regionalizar, which only translates when loaded is true. Because it
                // is set early, a failure further down is not retried on a later Loaded.
                loaded = true;
                
                //Aplicar traduccion a los controles del XAML. Se debe hacer en el evento Loaded
                //Si se hace despues de haber inicializado el Grid, se produce un fallo al refrescar.
                regionalizar();
                
                vm.CuentasHeader = TITLE_LIST;

                // ScreenId must already be assigned by the host, because the grid receives it
                // here.
                ucCuentasGrid = new UcCRMCuentasGrid(this.ScreenId);
                ucCuentasGrid.ehBotonNuevoCuenta += new EventHandler(ucCuentasGrid_ehBotonNuevoCuenta);
                ucCuentasGrid.ehCargarCuenta += new EventHandler(ucCuentasGrid_ehCargarCuenta);
                ucCuentasGrid.ehMostrarFondo += new EventHandler(ucCuentasGrid_ehMostrarFondo);

                ucCuentasEdit = new UcCRMCuentasEdit();
                ucCuentasEdit.ButtonCerrarClickEvent += new EventHandler(ucCuentasEdit_ButtonCerrarClickEvent);
                ucCuentasEdit.ehCuentaEliminado += new EventHandler(ucCuentasEdit_ehCuentaEliminado);
                ucCuentasEdit.ehCuentaGrabado += new EventHandler(ucCuentasEdit_ehCuentaGrabado);
                ucCuentasEdit.CerrarVentana += new EventHandler(ucCuentasEdit_CerrarVentana);
                          
                // The animation type, time and enabled flag are read from the ScreenManager
                // singleton at this moment.
                _transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                                        ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                                        ScreenManager.Instance.AnimacionesHabilitadas);

                
                // List entry: index 0 is the grid and index 1 is the editor, so the grid shows
                // first.
                if (_pantalla == (int) GlobalConstants.EntryScreenCRM.LIST )
                {                    
                    _transition.addItem(ucCuentasGrid);
                    _transition.addItem(ucCuentasEdit);
                }
                else
                {
                    // Edit entry: index 0 is the editor. It is told it cannot go back, builds its
                    // tabs and waits for data before any account is chosen, and the header changes
                    // to the translated "Cuenta".
                    _transition.addItem(ucCuentasEdit);
                    _transition.addItem(ucCuentasGrid);

                    ucCuentasEdit.setDesactivarRegresar();
                    ucCuentasEdit.createUcTabControl();
                    ucCuentasEdit.EsperarCarga();
                    vm.CuentasHeader = Utility.Translator.Translate("Cuenta");
                }

                ((xamWebTileViewCRMCuentas.Items[0] as XamTile).Content as Grid).Children.Add(_transition);

            }
            catch (Exception)
            {
                // Any failure during setup is only reported as a message, so the screen may stay
                // partly built.
                vm.MsgException = Utility.Translator.Translate("Error al cargar la pantalla de cuentas");
            }
            
        }
        #region cambio de ventanas
        /// <summary>
        /// ScreenId is copied to the view model before Close so the close refers to this screen.
        /// </summary>
        private void ucCuentasEdit_CerrarVentana(object sender, EventArgs e)
        {
            vm.ScreenId = ScreenId;
            vm.Close();
        }
        /// <summary>
        /// Moves to the editor from the grid. In list mode the editor sits at index 1, so it moves
        /// forward; in edit mode it sits at index 0, so it moves back. The editor's tab control is
        /// created on every call.
        /// </summary>
        private void mostrarEdicion()
        {
            try
            {
                if (_pantalla == (int)GlobalConstants.EntryScreenCRM.LIST)
                {
                    _transition.mostrarSiguiente();
                }
                else
                {
                    _transition.mostrarAnterior();
                }
                ucCuentasEdit.createUcTabControl();
                vm.CuentasHeader = Utility.Translator.Translate("Cuenta");
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al mostrar la pantalla de edicion");
            }
        }

        /// <summary>
        /// Returns to the grid with a fresh editor. Example in list mode: the editor at index 1 is
        /// replaced, then mostrarAnterior shows the grid at 0. In edit mode the editor at 0 is
        /// replaced, then mostrarSiguiente shows the grid at 1.
        /// </summary>
        private void mostrarListado()
        {
            try
            {
                // A new editor starts with no state from the previous account, so its four
                // handlers have to be wired again exactly as in UserControl_Loaded.
                ucCuentasEdit = new UcCRMCuentasEdit();
                ucCuentasEdit.ButtonCerrarClickEvent += new EventHandler(ucCuentasEdit_ButtonCerrarClickEvent);
                ucCuentasEdit.ehCuentaEliminado += new EventHandler(ucCuentasEdit_ehCuentaEliminado);
                ucCuentasEdit.ehCuentaGrabado += new EventHandler(ucCuentasEdit_ehCuentaGrabado);
                ucCuentasEdit.CerrarVentana += new EventHandler(ucCuentasEdit_CerrarVentana);

                if (_pantalla == (int)GlobalConstants.EntryScreenCRM.LIST)
                {
                    _transition.setItemAt(1, ucCuentasEdit);
                    // The transition settings are reapplied so the current ScreenManager animation
                    // values are used on every return.
                    _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                               ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                               ScreenManager.Instance.AnimacionesHabilitadas);
                    _transition.mostrarAnterior();
                }
                else
                {
                    _transition.setItemAt(0, ucCuentasEdit);
                    _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                                               ScreenManager.Instance.AnimacionListaEdicionTiempo,
                                               ScreenManager.Instance.AnimacionesHabilitadas);
                    _transition.mostrarSiguiente();
                }
                    // The header goes back to the list title translated at construction.
                    vm.CuentasHeader = TITLE_LIST;
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al mostrar la pantalla de listado");
            }            
        }

        /// <summary>
        /// The editor is prepared for a new account before the view switches, so an exception in
        /// NuevoCuenta leaves the grid showing.
        /// </summary>
        private void ucCuentasGrid_ehBotonNuevoCuenta(object sender, EventArgs e)
        {
            try
            {
                ucCuentasEdit.NuevoCuenta();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// Este evento se recoge cuando se seleccióna la ultima actividad de una cuenta <actualActividadSeleccionada_ehMostrarCuenta>
        /// o se editó una actividad y se continua sin esperar guardar <mostrarModificacionActividad>
        /// o se entró en una zona que no requiere que se esperé a cargar los datos de la cuenta, como son los seguimientos.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ucCuentasGrid_ehMostrarFondo(object sender, EventArgs e)
        {
            try
            {
                // Only puts the editor in its waiting state and switches views; the account data
                // arrives separately through ehCargarContacto.
                ucCuentasEdit.EsperarCarga();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        /// <summary>
        /// The grid passes the chosen account as the sender. This handler only fills the editor and
        /// does not switch views. A sender of another type throws on the cast, and the error is
        /// shown as a message.
        /// </summary>
        private void ucCuentasGrid_ehCargarCuenta(object sender, EventArgs e)
        {
            try
            {
                // Cast of the sender to the account type.
                CrmCuentas cuenta = (CrmCuentas)sender;
                ucCuentasEdit.CargarCuenta(cuenta);
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        private void ucCuentasEdit_ButtonCerrarClickEvent(object sender, EventArgs e)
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
        /// The editor stays open after a save; the grid only refreshes the row, tagged "Grabado".
        /// There is no try block, so exceptions reach whatever raised the event.
        /// </summary>
        private void ucCuentasEdit_ehCuentaGrabado(object sender, EventArgs e)
        {
            CrmCuentas cuenta = (CrmCuentas)sender;
            ucCuentasGrid.ActualizarListado(cuenta, "Grabado");
        }

        /// <summary>
        /// After a delete the grid row is updated with the tag "Eliminado", and the screen then
        /// returns to the list with a fresh editor.
        /// </summary>
        private void ucCuentasEdit_ehCuentaEliminado(object sender, EventArgs e)
        {
            CrmCuentas cuenta = (CrmCuentas)sender;
            ucCuentasGrid.ActualizarListado(cuenta, "Eliminado");

            mostrarListado();
        }
        #endregion

        #region Eventos tileview

        /// <summary>
        /// Sizes the tiles from the application's root visual, not from the tile manager's own
        /// size. Minimized tiles get height H/(n) and width W/(n+1), where n is the item count.
        /// Example: with 3 items, tileViewItemCount is 4, so they get H/3 and W/4, and maximized
        /// tiles get the full height H.
        /// </summary>
        private void xamWebTileViewCRMCuentas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sender is XamTileManager)
                {
                    XamTileManager xamWebTileViewCRMCuentas = sender as XamTileManager;

                    // This is one more than the item count, so subtracting 1 below gives back the
                    // item count.
                    int tileViewItemCount = xamWebTileViewCRMCuentas.Items.Count + 1;
                    double HeightPanel = (Application.Current.RootVisual as FrameworkElement).ActualHeight;
                    double WidthPanel = (Application.Current.RootVisual as FrameworkElement).ActualWidth;

                    // The settings objects are created on demand because the properties can be
                    // null.
                    if (xamWebTileViewCRMCuentas.MaximizedModeSettings == null)
                    {
                        xamWebTileViewCRMCuentas.MaximizedModeSettings = new MaximizedModeSettings();
                    }
                    TileConstraints tileConstraintsMaximized = new TileConstraints()
                    {
                        PreferredHeight = HeightPanel
                    };

                    TileConstraints tileConstraints = new TileConstraints()
                    {
                        PreferredHeight = (HeightPanel) / (tileViewItemCount - 1),
                        PreferredWidth = WidthPanel / (tileViewItemCount)
                    };

                    TileConstraints tileConstraintsExpanded = new TileConstraints()
                    {
                        PreferredHeight = (HeightPanel) / (tileViewItemCount - 1),
                        PreferredWidth = WidthPanel / (tileViewItemCount)

                    };

                    xamWebTileViewCRMCuentas.MaximizedModeSettings.MaximizedTileConstraints = tileConstraintsMaximized;
                    xamWebTileViewCRMCuentas.MaximizedModeSettings.MinimizedTileConstraints = tileConstraints;
                    xamWebTileViewCRMCuentas.MaximizedModeSettings.MinimizedExpandedTileConstraints = tileConstraintsExpanded;
                    // Ceiling applies to an integer count, so the result is just count/2. Example:
                    // 3 items gives 1.5, so the preferred height is H/1.5 and the width is W/1.5.
                    TileConstraints tileConstraintsNormal = new TileConstraints()
                    {
                        PreferredHeight = (HeightPanel) / (Math.Ceiling((double)xamWebTileViewCRMCuentas.Items.Count) / 2),
                        PreferredWidth = WidthPanel / (Math.Ceiling((double)xamWebTileViewCRMCuentas.Items.Count) / 2)
                    };

                    if (xamWebTileViewCRMCuentas.NormalModeSettings == null)
                    {
                            xamWebTileViewCRMCuentas.NormalModeSettings = new NormalModeSettings();
                    }
                    xamWebTileViewCRMCuentas.NormalModeSettings.ShowAllTiles = true;
                    // The int cast truncates: 3 items gives 1.5, which becomes 1 row and 1 column;
                    // 4 items gives 2 and 2.
                    xamWebTileViewCRMCuentas.NormalModeSettings.MaxRows = (int)(Math.Ceiling((double)xamWebTileViewCRMCuentas.Items.Count) / 2);
                    xamWebTileViewCRMCuentas.NormalModeSettings.MaxColumns = (int)(Math.Ceiling((double)xamWebTileViewCRMCuentas.Items.Count) / 2);
                    xamWebTileViewCRMCuentas.NormalModeSettings.TileConstraints = tileConstraintsNormal;
                }
            }
            catch (Exception ex)
            {
                // Reported as an exception object rather than as a message text.
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Only tiles tagged "GRAFICO" are handled, and only their first content child counts. That
        /// child's minimizar is called when the tile is maximized and maximizar otherwise. A sender
        /// that is not a XamTile, or content that is not a Grid, ends in the catch.
        /// </summary>
        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                XamTile currentTile = sender as XamTile;
                if (currentTile.Tag != null && currentTile.Tag.ToString() == "GRAFICO")
                {
                    Grid contentGrid = currentTile.Content as Grid;
                    if (contentGrid.Children.Count > 0)
                    {
                        if (contentGrid.Children[0] is UcChart)
                        {
                            UcChart chart = (contentGrid.Children[0]) as UcChart;
                            if (currentTile.IsMaximized)
                                chart.minimizar();
                            else
                                chart.maximizar();
                        }
                        else if (contentGrid.Children[0] is UcTimeLine)
                        {
                            UcTimeLine timeLine = (contentGrid.Children[0]) as UcTimeLine;
                            if (currentTile.IsMaximized)
                                timeLine.minimizar();
                            else
                                timeLine.maximizar();
                        }
                        else if (contentGrid.Children[0] is UcWebMap)
                        {
                            UcWebMap webMap = (contentGrid.Children[0]) as UcWebMap;
                            if (currentTile.IsMaximized)
                                webMap.minimizar();
                            else
                                webMap.maximizar();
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

        #region IUserControlManager Implementation
        /// <summary>
        /// Returns true when the editor has no changes, allowing the close. Otherwise it returns
        /// false and leaves the decision to the dialog callback. It needs UserControl_Loaded to
        /// have run, since ucCuentasEdit is created there.
        /// </summary>
        public bool Dispose()
        {
            bool retorno = true;
            
            if (ucCuentasEdit.HasDataChanged()) 
            {
                retorno = false;
                ChWinZalvovexMessageBox confirmMessage = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"),
                                            Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"),
                                            Constantes.InformMessageType.Question,
                                            Constantes.InformMessageButton.SiNoCancelar);

                confirmMessage.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                confirmMessage.Show();
            }
            
            return retorno;
        }

        /// <summary>
        /// Yes hands saving and closing to the editor. No closes the screen through the view model
        /// without saving. Cancel and any other result leave the screen open.
        /// </summary>
        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
            switch (result)
                {
                    case MessageBoxResult.Yes:
                        ucCuentasEdit.SaveAndClose();
                        break;
                    case MessageBoxResult.No:
                        vm.ScreenId = ScreenId;
                        vm.Close();
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
        }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }
        }
        
        /// <summary>
        /// Returns the element's XAML Name.
        /// </summary>
        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Does nothing before the first Loaded. After that it walks the whole Content tree through
        /// Estilos.Estilizar.
        /// </summary>
        public void regionalizar()
        {
            //Aplicar traduccion a los controles del XAML.
            if (loaded)
                Estilos.Estilizar.recorrerControles(Content);
        }

        /// <summary>
        /// Assigned by the host; it is used in the grid's constructor and before every vm.Close.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// Intentionally empty part of the interface.
        /// </summary>
        public void cambiarAnimacionTileView()
        {

        }
        #endregion        
    }
}
