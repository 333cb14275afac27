/*
 * Hosts a contacts screen that switches between a contact list and a contact editor inside a
 * transition control placed in the first tile of a tile manager. On the first Loaded event it
 * builds both child controls, wires their events, and orders them in the transition by Pantalla: 0
 * puts the list first, any other value puts the editor first and leaves it waiting for data. List
 * events prepare the editor and switch to it, or hand it a contact; editor events refresh the list
 * after a save or delete and switch back. Closing goes through Dispose, which asks the user before
 * discarding unsaved edits. Headers, error text and close requests are all passed to the view
 * model held in the control's resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.CRM;
using Zalvovex.Renrerix.Utils.WCF;
using Infragistics.Controls.Layouts;
using System.Windows.Browser;

namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    public partial class UcCRMContactos : UserControl, IUserControlManager
    {
        
        
        /// <summary>
        /// Comes from the XAML resources under the "ViewModel" key, so it can only be read after
        /// InitializeComponent has loaded them.
        /// </summary>
        private CRMContactosViewModel vm;

        /// <summary>
        /// Controles.
        /// </summary>
        private ZalvovexTransitionControl _transition;
        /// <summary>
        /// Created once on first load and kept for the life of the screen.
        /// </summary>
        private UcCRMContactosGrid ucContactosGrid;
        /// <summary>
        /// Replaced by a new instance every time the list is shown again, so any reference to the
        /// editor must be read when it is used, not cached.
        /// </summary>
        public UcCRMContactosEdit ucContactosEdit;
        //-------------------------------------------
        /// <summary>
        /// Título de la pantalla.
        /// </summary>
        private string TITLE_LIST = Utility.Translator.Translate("Listado de Contactos");
        private string TITLE_NEW = Utility.Translator.Translate("Nuevo Contacto");
        //-------------------------------------------
        private bool loaded;
        /// <summary>
        /// Read on first load and on every switch: 0 means the list sits at index 0 and the editor
        /// at index 1; any other value swaps them. It must be set before Loaded, because the order
        /// is fixed there.
        /// </summary>
        private int _pantalla;
        public int Pantalla
        {
            get { return _pantalla; }
            set { _pantalla = value; }
        }
        /// <summary>
        /// Passed to the grid when it is built and copied to the view model before each close.
        /// </summary>
        public string ScreenId
        {
            get;
            set;
        }
        public UcCRMContactos()
        {
            InitializeComponent();
            
            // The view model gets the control's Dispatcher, presumably so it can post work back to
            // the UI thread.
            vm = (this.Resources["ViewModel"] as CRMContactosViewModel);
            vm.init(this.Dispatcher);

            this.loaded = false;
        }

        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Loaded fires again whenever the control re-enters the visual tree; without this
                // guard the children would be built and added a second time.
                if (loaded)
                    return;

                // Must be set before regionalizar, which does nothing while the flag is still
                // false.
                loaded = true;

                regionalizar();
                vm.ContactosHeader = this.TITLE_LIST;
                //------------------------------------------------
                //-- Creación de los controles.
                //------------------------------------------------
                ucContactosGrid = new UcCRMContactosGrid(ScreenId);
                // The grid drives the screen through three events: new contact, load a contact,
                // and show the editor while a contact loads.
                ucContactosGrid.ehBotonNuevoContacto += new EventHandler(ucContactosGrid_ehBotonNuevoContacto);
                ucContactosGrid.ehCargarContacto += new EventHandler(ucContactosGrid_ehCargarContacto);
                ucContactosGrid.ehMostrarFondo += new EventHandler(ucContactosGrid_ehMostrarFondo);

                // The same four editor handlers are wired again in mostrarListado for each
                // replacement editor.
                ucContactosEdit = new UcCRMContactosEdit();
                ucContactosEdit.ButtonCerrarClickEvent += new EventHandler(ucContactosEdit_ButtonCerrarClickEvent);
                ucContactosEdit.ehContactoEliminado += new EventHandler(ucContactosEdit_ehContactoEliminado);
                ucContactosEdit.ehContactoGrabado += new EventHandler(ucContactosEdit_ehContactoGrabado);
                ucContactosEdit.CerrarVentana += new EventHandler(ucContactosEdit_CerrarVentana);
                // Animation type, duration and on/off flag come from the shared ScreenManager
                // settings.
                _transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                //Pantalla 0: Listado es el principal, pantalla 1: Edición es el principal.
                if (_pantalla == 0)
                {
                    // Item order decides the direction of every later switch: here the editor is
                    // the "next" item.
                    _transition.addItem(ucContactosGrid);
                    _transition.addItem(ucContactosEdit);
                }
                else
                {
                    // Editor-first mode: the back action is disabled, tabs are built now and the
                    // editor waits for a contact, because nothing in the list has been clicked
                    // yet.
                    _transition.addItem(ucContactosEdit);
                    _transition.addItem(ucContactosGrid);
                    ucContactosEdit.setDesactivarRegresar();
                    ucContactosEdit.createUcTabControl();
                    ucContactosEdit.EsperarCarga();
                    vm.ContactosHeader = Utility.Translator.Translate("Contacto");
                }

                ((xamWebTileViewCRMContactos.Items[0] as Infragistics.Controls.Layouts.XamTile).Content as System.Windows.Controls.Grid).Children.Add(_transition);
            }
            catch (Exception ex)
            {
                // The exception detail is dropped; only a translated generic message reaches the
                // view model.
                vm.MsgException = Utility.Translator.Translate("Error al cargar la pantalla de contactos");
            }
        }

        /// <summary>
        /// Same close sequence as the No branch of the save prompt: ScreenId is copied to the view
        /// model, then Close is called.
        /// </summary>
        void ucContactosEdit_CerrarVentana(object sender, EventArgs e)
        {
            vm.ScreenId = ScreenId;
            vm.Close();
        }

        #region -- Mostrar pantalla de edición del contacto.
        /// <summary>
        /// Direction depends on the item order: with Pantalla 0 the editor is at index 1 (next),
        /// otherwise at index 0 (previous). The tab control is rebuilt on every switch, because the
        /// editor may be a new instance.
        /// </summary>
        private void mostrarEdicion()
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

                ucContactosEdit.createUcTabControl();
                vm.ContactosHeader = Utility.Translator.Translate("Contacto");
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al mostrar la pantalla de edicion");
            }
        }
        #endregion

        #region -- Mostrar pantalla de listado.
        /// <summary>
        /// Discards the current editor and puts a fresh one in the slot it held, so no leftover
        /// state remains for the next contact. Example with Pantalla 1: the new editor goes to
        /// index 0, and mostrarSiguiente moves to index 1, the list.
        /// </summary>
        private void mostrarListado()
        {
            try
            {
                ucContactosEdit = new UcCRMContactosEdit();
                ucContactosEdit.ButtonCerrarClickEvent += new EventHandler(ucContactosEdit_ButtonCerrarClickEvent);
                ucContactosEdit.ehContactoEliminado += new EventHandler(ucContactosEdit_ehContactoEliminado);
                ucContactosEdit.ehContactoGrabado += new EventHandler(ucContactosEdit_ehContactoGrabado);
                ucContactosEdit.CerrarVentana += new EventHandler(ucContactosEdit_CerrarVentana);
                //Pantalla 0: Listado es el principal, pantalla 1: Edición es el principal.
                if (_pantalla == 0)
                {
                    // The animation settings are applied again before the switch, so changes made
                    // in ScreenManager since load take effect.
                    _transition.setItemAt(1, ucContactosEdit);
                    _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    _transition.mostrarAnterior();
                }
                else
                {
                    _transition.setItemAt(0, ucContactosEdit);
                    _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo, ScreenManager.Instance.AnimacionListaEdicionTiempo, ScreenManager.Instance.AnimacionesHabilitadas);
                    _transition.mostrarSiguiente();
                }
                // Sets the header back to the list title.
                vm.ContactosHeader = TITLE_LIST;
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al mostrar la pantalla de listado");
            }
        }
        #endregion

        #region -- Eventos del control de edición.
        /// <summary>
        /// The editor is cleared for a new contact before the switch, so it is never shown holding
        /// old data.
        /// </summary>
        void ucContactosGrid_ehBotonNuevoContacto(object sender, EventArgs e)
        {
            try
            {
                ucContactosEdit.NuevoContacto();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
            
        }

        /// <summary>
        /// Shows the editor in its waiting state; the contact itself arrives later through
        /// ehCargarContacto, which does not switch views.
        /// </summary>
        void ucContactosGrid_ehMostrarFondo(object sender, EventArgs e)
        {
            try
            {
                ucContactosEdit.EsperarCarga();
                mostrarEdicion();
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message;
            }
        }

        void ucContactosGrid_ehCargarContacto(object sender, EventArgs e)
        {
            try
            {
                // The grid raises the event with the contact as sender; any other sender type
                // throws, and the message is shown.
                CrmContacto objContacto = (CrmContacto)sender;
                ucContactosEdit.CargarContacto(objContacto);
            }
            catch (Exception ex)
            {
                vm.MsgException = ex.Message; 
            } 
          
        }
        #endregion

        #region -- Eventos de carga de contacto.
        /// <summary>
        /// The editor's close button goes back to the list, which also replaces the editor.
        /// </summary>
        private void ucContactosEdit_ButtonCerrarClickEvent(object sender, EventArgs e)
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

        private void ucContactosEdit_ehContactoGrabado(object sender, EventArgs e)
        { 
            // After a save, the list row is updated with the "Grabado" marker and the editor stays
            // visible.
            CrmContacto objContacto = (CrmContacto)sender;
            ucContactosGrid.ActualizarListado(objContacto, "Grabado");
        }

        /// <summary>
        /// Obtiene el objeto contacto eliminado y actualiza el listado.
        /// </summary>        
        void ucContactosEdit_ehContactoEliminado(object sender, EventArgs e)
        {
            CrmContacto objContacto = (CrmContacto)sender;
            // A deleted contact is removed through the "Eliminado" marker, and then the view
            // returns to the list.
            ucContactosGrid.ActualizarListado(objContacto, "Eliminado");
            mostrarListado();
        }
        #endregion

        #region -- Asignar Medidas a Xampp - WebTileManager
        /// <summary>
        /// Sizes come from the application's root visual, not from the tile manager. Example with
        /// one tile: cantidadTiles is 2, so minimized tiles get the full height and half the width.
        /// Normal mode uses ceil(Count/2) for both rows and columns: 3 tiles give a 2×2 layout,
        /// each tile with half the height and width.
        /// </summary>
        private void xamWebTileViewCRMContactos_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                if (sender is XamTileManager)
                {
                    XamTileManager tileManager = sender as XamTileManager;

                    int cantidadTiles = tileManager.Items.Count + 1;

                    double height = (Application.Current.RootVisual as FrameworkElement).ActualHeight;

                    double width = (Application.Current.RootVisual as FrameworkElement).ActualWidth;

                    // The settings objects are created only when missing, so later resizes keep
                    // the existing objects and only replace their constraints.
                    if (tileManager.MaximizedModeSettings == null)
                        tileManager.MaximizedModeSettings = new MaximizedModeSettings();

                    TileConstraints maximizedTileConstraints = new TileConstraints { PreferredHeight = height };

                    TileConstraints minimizedTileConstraints = new TileConstraints { PreferredHeight = height / (cantidadTiles - 1), PreferredWidth = width / (cantidadTiles) };

                    TileConstraints minimizedExpandedTileConstraints = new TileConstraints { PreferredHeight = height / (cantidadTiles - 1), PreferredWidth = width / (cantidadTiles) };

                    tileManager.MaximizedModeSettings.MaximizedTileConstraints = maximizedTileConstraints;

                    tileManager.MaximizedModeSettings.MinimizedTileConstraints = minimizedTileConstraints;

                    tileManager.MaximizedModeSettings.MinimizedExpandedTileConstraints = minimizedExpandedTileConstraints;

                    TileConstraints normalTiles = new TileConstraints
                    {
                        PreferredHeight = height / (Math.Ceiling((double)tileManager.Items.Count / 2)),
                        PreferredWidth = width / (Math.Ceiling((double)tileManager.Items.Count / 2))
                    };

                    if (tileManager.NormalModeSettings == null)
                        tileManager.NormalModeSettings = new NormalModeSettings();

                    tileManager.NormalModeSettings.ShowAllTiles = true;

                    tileManager.NormalModeSettings.MaxRows = (int)Math.Ceiling((double)tileManager.Items.Count / 2);

                    tileManager.NormalModeSettings.MaxColumns = (int)Math.Ceiling((double)tileManager.Items.Count / 2);

                    tileManager.NormalModeSettings.TileConstraints = normalTiles;
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Acts only on tiles tagged "GRAFICO" whose content Grid has a chart, timeline or map as
        /// its first child. A maximized tile calls minimizar and any other state calls maximizar. A
        /// sender that is not a XamTile gives a null tile, and the resulting exception is reported
        /// as a message.
        /// </summary>
        private void TilePane_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                XamTile tile = sender as XamTile;
                
                if (tile.Tag != null && tile.Tag.ToString() == "GRAFICO")
                {
                    Grid content = tile.Content as Grid;

                    if (content.Children.Count > 0)
                    {
                        if (content.Children[0] is UcChart)
                        {
                            UcChart ucChart = content.Children[0] as UcChart;

                            if (tile.IsMaximized)
                                ucChart.minimizar();
                            else
                                ucChart.maximizar();
                        }
                        else if (content.Children[0] is UcTimeLine)
                        {
                            var ucLine = content.Children[0] as UcTimeLine; 

                            if (tile.IsMaximized)
                                ucLine.minimizar();
                            else
                                ucLine.maximizar();

                        }
                        else if (content.Children[0] is UcWebMap)
                        {
                            var ucMap = content.Children[0] as UcWebMap;

                            if (tile.IsMaximized)
                                ucMap.minimizar();
                            else
                                ucMap.maximizar();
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

        #region -- Métodos IUserControlManager.
        /// <summary>
        /// Comprueba si hay cambios pendientes antes de cerrar la pantalla.
        /// </summary>
        public bool Dispose()
        {
            // Returns true only when the editor has no pending changes, so the caller can close at
            // once. Otherwise it returns false and the outcome is decided later, in the message
            // box callback.
            bool dispose = true;
            if (ucContactosEdit.HasDataChanged())
            {
                dispose = false;
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Confirmación"),
                                                                        Utility.Translator.Translate("Desea guardar los cambios antes de continuar?"),
                                                                        Constantes.InformMessageType.Information, Constantes.InformMessageButton.YesNoCancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
            }

            return dispose;
        }

        void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                // Yes saves and closes through the editor, No closes without saving, and any other
                // result such as Cancel leaves the screen open.
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        ucContactosEdit.SaveAndClose();
                        break;
                    case MessageBoxResult.No:
                        vm.ScreenId = ScreenId;
                        vm.Close();
                        break;
                }
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla.");
            }

        }

        /// <summary>
        /// Obtiene el nombre del control.
        /// </summary>
        public string getName()
        {
            // The Name property, as set in XAML or code.
            return this.Name;
        }

        /// <summary>
        /// Regionaliza los textos.
        /// </summary>
        public void regionalizar()
        {
            // Calls made before the first Loaded do nothing; Loaded sets the flag and then calls
            // this method itself.
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }            
        }

        public void cambiarAnimacionTileView()
        {
        }
        #endregion
    }
}
