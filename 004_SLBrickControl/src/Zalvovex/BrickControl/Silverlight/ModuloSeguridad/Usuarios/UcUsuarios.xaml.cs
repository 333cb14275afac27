/*
 * Runs the security module's user screen: a paged grid of users that can switch to lists of one
 * chosen user's roles, companies or projects, with saving, password regeneration and subscription
 * checks. The view model taken from the XAML resources holds the data and does the work, and this
 * control wires the grid, toolbar, search box and keyboard events to it once, on Loaded. Every
 * move between screens goes through navegar. It does nothing while busy, stops for an unsaved new
 * user, and asks to save pending changes before executeScreend runs the search for
 * vm.PantallaActual. Saving checks licences, then that at least one user is active, then an
 * asynchronous security-module validation before vm.confirmar. One-shot ConfirmDone handlers
 * decide what happens once the save completes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Presentation.Controls;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Infragistics.Controls.Menus;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix.Utils;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Usuarios
{
    /// <summary>
    /// Presenter para la administracion de conceptos del modulo seguridad
    /// </summary>
    public partial class UcUsuarios : UserControl, IUserControlManager
    {
        /// <summary>
        /// View model shared by every handler below. It is assigned once in the constructor from
        /// the resource dictionary, so it is never replaced afterwards.
        /// </summary>
        UsuariosViewModel vm;
        /// <summary>
        /// Holds the last box opened for a view-model error. Its close handler is the same one used
        /// for the save prompt shown by Dispose.
        /// </summary>
        private ChWinZalvovexMessageBox messageBox;
        UcCodeDescription ucCodeDescription;

        /// <summary>
        /// Tag of the association screen to open next: one of ROLES, EMPRESAS or PROYECTOS. It
        /// starts at ROLES and is read by selectionScreend and searchScreend.
        /// </summary>
        private string loadScreend = ROLES;
        private bool searchActive;
        /// <summary>
        /// Field initializers run per instance before the constructor body, so this title and the
        /// message below are translated once, when the control is created.
        /// </summary>
        private string TITULO_SAVE = Utility.Translator.Translate("Confirmación");
        private string MENSAJE_SAVE = Utility.Translator.Translate("¿Desea guardar los cambios?");

        /* Identificador de toolbar de navegación */
        private const string ITEM_REGENERAR = "REGENERAR";
        /// <summary>
        /// These three constants are at once the Tag values of the navigation toggles created in
        /// updateToggleButton and the keys matched in selectionScreend. Their translated forms are
        /// only used as button text.
        /// </summary>
        private const string ROLES = "Roles";
        private const string EMPRESAS = "Empresas";
        private const string PROYECTOS = "Proyectos";
        /// <summary>
        /// Used as the screen header (translated) and, untranslated, as the value returned by
        /// getName.
        /// </summary>
        private const string USUARIO = "Usuarios";
        /// <summary>
        /// Column key of the subscription cell. Grid_CellEnteredEditMode and
        /// Grid_CellExitedEditMode compare against it.
        /// </summary>
        private const string SUSCRIPCION = "Suscripcion";
        /// <summary>
        /// Column key of the language cell. New rows get a default selection for it.
        /// </summary>
        private const string IDIOMA = "Idioma";
        private const string FORMATOFECHA = "FormatoFecha";
        private const string FORMATONUMERICO = "FormatoNumerico";
        /// <summary>
        /// Text of the subscription cell when it entered edit mode. It is compared on exit to
        /// detect a state change, and is only overwritten when the entered cell has a non-null
        /// value.
        /// </summary>
        private string ActiveValue { get; set; }
        /// <summary>
        /// Set on the first Loaded event. It keeps the wiring from running again when Loaded fires
        /// repeatedly, and keeps regionalizar from styling before the control is wired.
        /// </summary>
        private bool loaded;
   
        /// <summary>
        /// Key into the user's video-tutorial map, also passed to vm.init. It may be null, in which
        /// case no tutorial is offered.
        /// </summary>
        public string ScreenId {get; set;}

        public UcUsuarios()
        {
		    InitializeComponent();

            // The view model must be declared in the XAML resources under the key "ViewModel".
            // InitializeComponent has to run first, or the lookup finds nothing and the cast
            // fails.
            vm = (UsuariosViewModel)Resources["ViewModel"];
			// Errors raised by the view model are shown through messageBox_OnMessageError as a
			// message box.
			vm.OnMessageError += new UsuariosViewModel.OnMessageErrorHandler(messageBox_OnMessageError);
            loaded = false;
        }

        private void UcUsuarios_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Silverlight can raise Loaded more than once for the same control. Without this
                // guard every handler below would be attached again and fire several times.
                if (loaded)
                    return;

                loaded = true;
                // The tutorial is offered only when the video map exists, a ScreenId is set and
                // the map has an entry for it. buttonAyuda_Click repeats this same test before
                // opening the link.
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }
                vm.Header = Utility.Translator.Translate(USUARIO);
                // Wraps the grid in a GridManager. All grid events are then reached through
                // vm.GrdMgr, so this must happen before any of the subscriptions that follow.
                vm.GrdMgr = new Presentation.GridManager.GridManager(xamWebGridUsuarios);
                vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;

                vm.GrdMgr.GridDoubleClickRow += new Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);
                vm.GrdMgr.Grid.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
                vm.GrdMgr.Grid.RowEnteredEditMode += new EventHandler<EditingRowEventArgs>(Grid_RowEnteredEditMode);
                vm.GrdMgr.PaginationGridManager += new Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(Grid_CellClicked); 
                
                vm.GrdMgr.CellTextButtonClick += new EventHandler(GrdMgr_CellTextButtonClick);
                vm.GrdMgr.EndCreateContextMenu += new EventHandler(GrdMgr_EndCreateContextMenu);
                // Next and current screens both start as Usuarios. That way the first
                // executeScreend does not treat the first search as a screen change, which would
                // clear pages and the filter.
                vm.PantallaSiguiente = UsuariosViewModel.ModoPantalla.Usuarios;
                vm.PantallaActual = UsuariosViewModel.ModoPantalla.Usuarios;

                this.tNav.ButtonClick += new EventHandler<RoutedEventArgs>(tNav_ButtonClick);
                this.objZalvovexTextBoxBuscar.OnEnterKeyPress += new ZalvovexTextBoxFind.OnEnterKeyPressHandler(objZalvovexTextBoxBuscar_OnEnterKeyPress);
                this.KeyUp += new KeyEventHandler(UcUsuarios_KeyUp);
                
                // Runs only after the grid manager, pager and all handlers are attached, so the
                // first data load reaches a fully wired grid.
                vm.init(this.Dispatcher, ScreenId);
                vm.start();
                // Adds the Roles, Empresas and Proyectos toggles to the navigation bar; loaded is
                // already true here.
                updateToggleButton();
                // loaded is true at this point, so the styling pass in regionalizar actually runs.
                this.regionalizar();
            }
            catch (Exception ex)
            {
                // Any failure during setup is handed to the view model to report instead of
                // escaping the Loaded event.
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Keyboard shortcuts: F3 searches, as the search button does, and F6 saves, as the confirm
        /// button does. Both handlers are called with null arguments, which they do not read.
        /// </summary>
        private void UcUsuarios_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F3:
                    {
                        this.objZalvovexButtonBuscar_Click(null, null);
                        break;
                    }
                case Key.F6:
                    {
                        this.objZalvovexButtonConfirmar_Click(null, null);
                        break;
                    }
            }
        }

        /// <summary>
        /// Prepares a row when it starts being edited. Association rows are always initialised and
        /// also get defaults when they are the add-new row. User rows get their own defaults only
        /// on the add-new row.
        /// </summary>
        private void Grid_RowEnteredEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                if (e.Row.Data is NodoAsociacionUsuarioBCtl)
                {
                    NodoAsociacionUsuarioBCtl objetoNodo = (NodoAsociacionUsuarioBCtl)e.Row.Data;

                    vm.iniciarNodoAsociacionUsuarioBCtl(objetoNodo);
                    if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                    {
                        vm.SetValoresPorDefecto(e.Row.Data);
                    }
                }
                if (e.Row.Data is UsuarioBCtl && e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                     vm.SetValoresPorDefectoUsuarioBCtl(e.Row.Data);
                }
                
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Changing page keeps the current column layout (redefineColumns false) and goes through
        /// navegar. Pending edits therefore prompt for a save before the new page is fetched.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.redefineColumns = false;
                this.navegar();
            }
            catch (Exception)
            {
                // A paging failure is shown as a translated message. The exception itself is not
                // kept.
                vm.MsgException = Utility.Translator.Translate("Error de paginación");
            }
        }

        /// <summary>
        /// Clicking a cell whose control hosts a PasswordBox selects its whole text, so typing
        /// replaces the old password instead of appending to it.
        /// </summary>
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell == null)
                    return;

                if (e.Cell.Control != null && e.Cell.Control.Content is PasswordBox)
                {
                    (e.Cell.Control.Content as PasswordBox).SelectAll();
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown with their stack trace as the message text.
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace,
                    InformMessageType.Error, InformMessageButton.OK);
            }
        }

        /// <summary>
        /// Marks the user's subscription state as changed when a Suscripcion cell leaves edit mode
        /// with a value whose text differs from ActiveValue. For example, entering with "A" and
        /// leaving with "B" sets CambioEstadoUsuario, while leaving with "A" does not.
        /// </summary>
        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if (e.Cell.Row.Data is NodoAsociacionUsuarioBCtl)
                {
                    NodoAsociacionUsuarioBCtl objetoNodo = (NodoAsociacionUsuarioBCtl)e.Cell.Row.Data;
                    object valor = e.Cell.Control.Content;
                }

                if (e.Cell.Column.Key.Equals(SUSCRIPCION) && e.Cell.Value != null && !e.Cell.Value.ToString().Equals(ActiveValue))
                {
                    vm.CambioEstadoUsuario = true;
                }
            }
            catch (Exception ex)
            {
                 vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace,
                    InformMessageType.Error, InformMessageButton.OK);
            }
        }

        /// <summary>
        /// Runs when a cell starts editing. It selects password text, records the starting
        /// subscription value and, on add-new cells, preselects defaults in combo editors.
        /// </summary>
        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                if (e.Editor is PasswordBox)
                {
                    (e.Editor as PasswordBox).SelectAll();
                }

                // Tells the view model a subscription cell is being edited and stores its current
                // text. Grid_CellExitedEditMode compares against that text.
                if (e.Cell.Column.Key.Equals(SUSCRIPCION) && e.Cell.Value != null)
                {
                    vm.selectSuscripcionUsuario(e.Cell.Column.Key);
                    ActiveValue = e.Cell.Value.ToString();
                }
                
                // Only add-new cells whose editor is a Grid with a ComboBox as its first child get
                // a default selection; existing rows keep their value.
                if (e.Cell is Infragistics.Controls.Grids.Primitives.AddNewRowCell && e.Editor is Grid && e.Editor is Grid)
                {
                    Grid editor = e.Editor as Grid;
                    if (editor.Children.Count > 0 && editor.Children[0] is ComboBox)
                    {
                        ComboBox comboBox = (ComboBox)editor.Children[0];
                        switch (e.Cell.Column.Key)
                        {
                            case SUSCRIPCION:
                                // Subscription prefers the ESTADO_ACTIVO_PRUEBA key and falls back
                                // to ESTADO_ACTIVO. If neither is found, SelectedIndex becomes -1,
                                // which leaves the combo with no selection.
                                int index = this.selectIndex(comboBox, Zalvovex.Renrerix.Utils.Constants.ESTADO_ACTIVO_PRUEBA);
                                comboBox.SelectedIndex = index == -1 ? this.selectIndex(comboBox, Zalvovex.Renrerix.Utils.Constants.ESTADO_ACTIVO) : index;
                                break;
                            case IDIOMA:
                                // Language defaults to the IDIOMA_DEFAULT key, or to no selection
                                // (-1) when that key is absent.
                                comboBox.SelectedIndex = this.selectIndex(comboBox, Zalvovex.Renrerix.Utils.Constants.IDIOMA_DEFAULT);
                                break;
                        }
                    }
                }
                  
            }
            catch (Exception ex)
            {
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace,
                    InformMessageType.Error, InformMessageButton.OK);
            }
        }

        /// <summary>
        /// Double-clicking a user row opens that user's associations. It reopens the association
        /// screen whose toggle is checked, or Roles when none is.
        /// </summary>
        private void GrdMgr_GridDoubleClickRow(object sender, Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (e.ObjectBusiness is UsuarioBCtl)
                {
                    // Edit mode is left before navigating, so the row's pending edit is settled
                    // before navegar checks vm.hasDataChanged.
                    vm.GrdMgr.Grid.ExitEditMode(false);
                    loadScreend = ROLES;
                    // There is no break, so if several toggles were checked the last one in
                    // ChildrenRight wins. With none checked, the ROLES default set just above
                    // stays.
                    foreach (ToggleButton nav in tNav.ChildrenRight)
                    {
                        if (nav.IsChecked == true)
                        {
                            loadScreend = nav.Tag.ToString();
                        }
                    }

                    this.selectionScreend();
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Se enciende el buscador de rol, empresa u obra
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tNav_ButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                string tituloMensaje = Utility.Translator.Translate("Mensaje");
                string mensaje = Presentation.Mensajes.Mensajes.get("B096");

                // Three kinds of sender. A plain Button returns to the user list with columns
                // rebuilt. A RadioButton reopens the first checked association toggle. Any other
                // ToggleButton opens its own screen, but only when a user is active.
                if (sender is Button)
                {
                    vm.PantallaSiguiente = UsuariosViewModel.ModoPantalla.Usuarios;
                    vm.redefineColumns = true;
                    this.navegar();
                }
                else if (sender is RadioButton)
                {
                    foreach (ToggleButton nav in tNav.ChildrenRight)
                    {
                        if (nav.IsChecked == true)
                        {
                            loadScreend = nav.Tag.ToString();
                            vm.redefineColumns = true;
                            this.selectionScreend();
                            break;
                        }
                    }
                }
                else
                {
                    (sender as ToggleButton).IsChecked = false;
                    if (vm.UsuarioActivo != null)
                    {
                        loadScreend = (sender as ToggleButton).Tag.ToString();
                        vm.redefineColumns = true;
                        this.selectionScreend();
                    }
                    else
                    {
                         // Without an active user there is nothing to associate, so the B096
                         // warning is shown and the screen stays as it is.
                         vm.procesarMensaje(tituloMensaje, mensaje, InformMessageType.Warning, InformMessageButton.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Confirma la lista de usuarios a actulizar en la BD
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void objZalvovexButtonConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.confirmData();
            }
            catch (Exception ex)
            {
                // Busy is cleared on failure so later navigation is not blocked, because navegar
                // does nothing while vm.IsBusy is true.
                vm.IsBusy = false;
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace,
                    InformMessageType.Error, InformMessageButton.OK);
            }
        }

        private void objZalvovexButtonBuscar_Click(object sender, RoutedEventArgs e)
        {
            this.searchInit();
        }

        private void objZalvovexTextBoxBuscar_OnEnterKeyPress(KeyEventArgs e)
        {
            this.searchInit();
        }

        /// <summary>
        /// The extra context-menu entry is added only while the user list is shown, never on the
        /// association screens.
        /// </summary>
        private void GrdMgr_EndCreateContextMenu(object sender, EventArgs e)
        {
            // se agregan las opciones por defecto
            if (vm.PantallaActual == UsuariosViewModel.ModoPantalla.Usuarios)
            {
                XamContextMenu xamWebContextMenu = sender as XamContextMenu;
                this.crearContextMenu(xamWebContextMenu);
            }
        }

        /// <summary>
        /// Menues contextuales
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            // Expects the menu to have at least three items and enables the one at index 2 each
            // time the menu opens. With fewer items the indexer throws.
            XamMenuItem itemRegenerarPassword = (XamMenuItem)((XamContextMenu)sender).Items[2];
            itemRegenerarPassword.IsEnabled = true;
        }

        private void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                XamMenuItem xamWebMenuItem = (XamMenuItem)sender;

                // Items are matched by Name; crearContextMenu gives the regenerate entry the name
                // ITEM_REGENERAR.
                if (xamWebMenuItem.Name == ITEM_REGENERAR)
                {
                    this.generarPassword();
                }
            }        
        }

        /// <summary>
        /// One-shot handler used when a save was chosen while closing. It unsubscribes itself first
        /// so it runs for this save only, then closes the screen unless the save left data errors.
        /// </summary>
        private void GrdMgr_ConfirmDoneClosed(object sender, EventArgs e)
        {
            // Removing a new delegate works because delegates built from the same target and
            // method compare equal.
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneClosed);

            try
            {
                if (!vm.hasDataError())
                {
                    vm.Close();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            } 
        }

        /// <summary>
        /// One-shot handler for a save from the confirm button or F6. Once the grid manager reports
        /// the save done, it only clears the busy flag.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDone);
            vm.IsBusy = false;
        }

        /// <summary>
        /// One-shot handler for a save made before changing screen or page. It continues to
        /// executeScreend on success; with data errors it clears busy and stays on the current
        /// data.
        /// </summary>
        private void GrdMgr_ConfirmDoneRefresh(object sender, EventArgs e)
        {
            vm.GrdMgr.ConfirmDone -= new EventHandler(GrdMgr_ConfirmDoneRefresh);

            if (!vm.hasDataError())
            {
                this.executeScreend();
            }
            else
            {
                vm.IsBusy = false;
            }
        }

        /// <summary>
        /// Returns the position of the first item whose Key equals value, or -1. Items must be
        /// KeyValuePair&lt;object, object&gt;, or the loop cast throws. A combo with fewer than two
        /// items always gives -1. Example: keys X, Y, Z with value Y gives 1.
        /// </summary>
        private int selectIndex(ComboBox comboBox, string value)
        {
            int index = 0;
            if (comboBox.Items.Count > 1)
            {
                foreach (KeyValuePair<object, object> item in comboBox.Items)
                {
                    if (item.Key.Equals(value)) return index;
                    index++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Adds the password-regeneration entry to a menu built by the grid manager and hooks the
        /// Opening handler that enables item 2.
        /// </summary>
        public void crearContextMenu(XamContextMenu xamWebContextMenu)
        {
            xamWebContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);
            // This image is created but never attached to anything.
            Image img = new Image();
            XamMenuItem xamWebMenuItemSiguiente = new XamMenuItem() { Header = Utility.Translator.Translate("Regenerar Password"), Name = ITEM_REGENERAR };
            
            xamWebMenuItemSiguiente.Click += new EventHandler(xamWebMenuItem_Click);
            xamWebContextMenu.Items.Add(xamWebMenuItemSiguiente);

        }

        /// <summary>
        /// Asks for confirmation before regenerating. The work happens in
        /// msgBoxQuestion_OnClosedEvent only when the answer is Yes.
        /// </summary>
        private void generarPassword()
        {
            ChWinZalvovexMessageBox msgBoxConfirmRegenerar = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Atención"), Utility.Translator.Translate("Se enviará un mail a la cuenta de correo del usuario\ninformando la nueva clave generada.\n¿Desea continuar?"), InformMessageType.Question, InformMessageButton.YesNo);
            msgBoxConfirmRegenerar.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(msgBoxQuestion_OnClosedEvent);
            msgBoxConfirmRegenerar.Show();
        }

        /// <summary>
        /// Determina si los datos a confirmar tienen datos inválidos, en caso de no tener
        /// refresca la pantalla, en caso contrario abre un mensaje de error
        /// </summary>
        private void confirmData()
        {
            try
            {

                // With no pending changes the button does nothing. Otherwise a result of 0 from
                // the licence check continues to the save, and any other value offers to change
                // the subscription instead.
                if (vm.hasDataChanged())
                {
                    int cantActualLicencias = vm.verificarCantLicenciasContratadas();
                    if (cantActualLicencias == 0)
                    {
                        // Subscribed before the checks, so the busy flag is cleared when the grid
                        // manager later raises ConfirmDone for this save.
                        vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                        this.verificarDatosYConfirmar();
                    }
                    else
                    {
                        this.tryModificarSuscripcion(cantActualLicencias);
                    }
                }
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace,
                    InformMessageType.Error, InformMessageButton.OK);
            }
           
        }

        /// <summary>
        /// First gate of every save: at least one user must stay active. The security-module check
        /// that follows is asynchronous, so its result arrives through OnValidarModuloSeguridad.
        /// </summary>
        private void verificarDatosYConfirmar()
        {
            if (vm.validarExisteUsuarioActivo())
            {
                // Subscribed just before the call and removed by the handler on its first call, so
                // each save listens to exactly one validation result.
                vm.OnValidarModuloSeguridad += new EventHandler<EventArgs>(ViewModel_OnValidarModuloSeguridad);
                vm.validarModuloSeguridad();
            }
            else
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Siempre debe existir al menos un usuario activo."),
                        InformMessageType.Info, InformMessageButton.OK);
                messageBox.Show();
            }
        }

        private void ViewModel_OnValidarModuloSeguridad(object sender, EventArgs e)
        {
            vm.OnValidarModuloSeguridad -= new EventHandler<EventArgs>(ViewModel_OnValidarModuloSeguridad);
            // The view model passes the validation result as the sender, a boxed bool. True means
            // some active user can still reach the Security Module, so the save goes ahead.
            if ((bool)sender)
            {
                // Existing external errors and duplicate flags are cleared before confirmar, so
                // marks from an earlier failed attempt do not remain on rows being saved again.
                clearExternalError();
                this.vm.confirmar();
            }
            else
            {
                // On refusal the grid manager's subscriptions are removed and the save does not
                // happen.
                vm.GrdMgr.RemoveSubscriptions();
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("Siempre debe existir al menos un usuario activo que tenga acceso al Módulo de Seguridad."),
                        InformMessageType.Info, InformMessageButton.OK);
                messageBox.Show();
            }
        }

        /// <summary>
        /// Clears external errors and the duplicate flag on every data row not marked Deleted. Each
        /// row's data is handled as a BusinessObject.
        /// </summary>
        private void clearExternalError() {
            foreach (Row row in vm.GrdMgr.Grid.Rows)
            {
                if (row.RowType == Infragistics.Controls.Grids.RowType.DataRow && (row.Data as BusinessObject).PersistenceState != PersistenceStateEnum.Deleted)
                {
                    (row.Data as BusinessObject).CleanExternalErrors();
                    (row.Data as BusinessObject).IsDuplicated = false;
                }
            }
        }

        /// <summary>
        /// Single gate for searching, paging and switching screens. It does nothing while busy,
        /// refuses to leave a new unsaved user, asks Yes/No/Cancel when there are changes, and
        /// otherwise runs executeScreend directly.
        /// </summary>
        private void navegar()
        {
            string tituloMensaje = Utility.Translator.Translate("Mensaje");
            string mensaje = Utility.Translator.Translate("El usuario debe ser guardado para editar sus asociaciones.");
            if (!vm.IsBusy)
            {
                // A user still in the New state has no stored record yet, so the association
                // screens cannot be opened for it until it is saved.
                if (vm.UsuarioActivo != null && vm.UsuarioActivo.PersistenceState == PersistenceStateEnum.New)
                {
                    vm.IsBusy = false;
                    ChWinZalvovexMessageBox messageBoxAviso = new ChWinZalvovexMessageBox(tituloMensaje, mensaje, InformMessageType.Info, InformMessageButton.OK);
                    messageBoxAviso.Show();
                }
                else
                {
                    if (vm.hasDataChanged())
                    {
                        ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITULO_SAVE, MENSAJE_SAVE, InformMessageType.Info, InformMessageButton.YesNoCancel);
                        // The answer is handled by messageBox_OnChWinZalvovexMessageBoxRefresh.
                        // Yes saves and then continues, No continues without saving, Cancel does
                        // nothing.
                        messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxRefresh);
                        messageBox.Show();
                    }
                    else
                    {
                        this.executeScreend();
                    }
                }
            }
        }

        private void msgBoxQuestion_OnClosedEvent(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    // Takes the selected row as the active user. Regeneration runs only when that
                    // user exists and has a non-empty Codigo.
                    vm.selectUsuario();
                    if (vm.UsuarioActivo != null && vm.UsuarioActivo.Codigo != string.Empty)
                    {
                        vm.regenerarPassword();
                    }
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al enviar email");
            }
        }

        /// <summary>
        /// Every message the view model raises is shown here. Its close result goes to the same
        /// handler as the save-on-close prompt, so a Yes or No answer there also saves or closes
        /// the screen.
        /// </summary>
        private void messageBox_OnMessageError(string titulo, string mensaje, InformMessageType ventana, InformMessageButton button)
        {
            messageBox = new ChWinZalvovexMessageBox(titulo, mensaje, ventana, button);
            messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
            messageBox.Show();
            
        }

        /// <summary>
        /// Close result of the save prompt from Dispose. Yes saves, when there are no data errors
        /// and the licence check gives 0, and closes through GrdMgr_ConfirmDoneClosed. No closes
        /// without saving. Any other answer leaves the screen open.
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    if (!vm.hasDataError())
                    {
                        int cantActualLicencias = vm.verificarCantLicenciasContratadas();
                        if (cantActualLicencias == 0)
                        {
                            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneClosed);
                            this.verificarDatosYConfirmar();
                        }
                        else
                        {
                            this.tryModificarSuscripcion(cantActualLicencias);
                        }
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    vm.Close();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al cerrar la pantalla");
            }
        }

        /// <summary>
        /// Same save logic as the close handler, but a successful save continues to the pending
        /// search or screen switch through GrdMgr_ConfirmDoneRefresh. No continues without saving;
        /// Cancel stays put.
        /// </summary>
        private void messageBox_OnChWinZalvovexMessageBoxRefresh(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.Yes)
                {
                    if (!vm.hasDataError())
                    {
                        int cantActualLicencias = vm.verificarCantLicenciasContratadas();
                        if (cantActualLicencias == 0)
                        {
                            vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDoneRefresh);
                            this.verificarDatosYConfirmar();
                        }
                        else
                        {
                            this.tryModificarSuscripcion(cantActualLicencias);
                        }
                    }
                }
                else if (result == MessageBoxResult.No)
                {
                    this.executeScreend();
                }
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error al refrescar");
            }
        }

        /// <summary>
        /// Applies a pending screen change, which clears the pager pages, the filter text and
        /// vm.Filtro, then searches for the current screen. Usuarios uses search; the three
        /// association screens use searchScreend.
        /// </summary>
        private void executeScreend()
        {
            if (vm.PantallaSiguiente != vm.PantallaActual)
            {
                this.PagerXamWebGrid.ClearPages();
                
                this.objZalvovexTextBoxBuscar.setTextDefault(Utility.Translator.Translate("Introduzca aquí el filtro"));
                vm.PantallaActual = vm.PantallaSiguiente;
                vm.Filtro = string.Empty;
            }

            switch (vm.PantallaActual)
            {
                case UsuariosViewModel.ModoPantalla.Usuarios:
                    // redefineColumns is true after a toolbar click and false after a page change,
                    // so only screen switches rebuild the grid columns.
                    this.search(vm.redefineColumns);
                    break;
                case UsuariosViewModel.ModoPantalla.Roles:
                case UsuariosViewModel.ModoPantalla.Obras:
                case UsuariosViewModel.ModoPantalla.Empresas:
                    this.searchScreend();
                    break;
            }
        }

        /// <summary>
        /// Shows the user list: sets the header, restores the pager that searchScreend removed, and
        /// unchecks every association toggle before the view model searches.
        /// </summary>
        private void search(bool redefineColumns)
        {
            vm.Header = Utility.Translator.Translate(USUARIO);
            vm.redefineColumns = redefineColumns;

            vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
            foreach (ToggleButton nav in tNav.ChildrenRight)
            {
                nav.IsChecked = false;
            }

            vm.search();
        }

        /// <summary>
        /// Search button, Enter in the filter box and F3 all land here. Pagination is reset in the
        /// view model before navegar, which may still ask to save first.
        /// </summary>
        private void searchInit()
        {
            try
            {
                vm.resetPagination();
                this.navegar();
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                vm.procesarMensaje(Utility.Translator.Translate("Excepción"), ex.StackTrace,
                    InformMessageType.Error, InformMessageButton.OK);
            }
        }

        /// <summary>
        /// Loads one of the association lists for the selected user. If the view model ends up with
        /// no active user, nothing changes.
        /// </summary>
        private void searchScreend()
        {
            vm.selectUsuario();

            if (vm.UsuarioActivo != null)
            {
                // Association lists are shown without the pager, so the total is zeroed and the
                // pager detached. search attaches it again when returning to users.
                vm.GrdMgr.TotalCount = 0;
                vm.GrdMgr.PagerXamWebGrid = null;
                switch (vm.PantallaActual)
                {
                    case UsuariosViewModel.ModoPantalla.Roles:
                        vm.Header = Presentation.Mensajes.Mensajes.get("B029");
                        break;
                    case UsuariosViewModel.ModoPantalla.Empresas:
                        vm.Header = Presentation.Mensajes.Mensajes.get("B0210");
                        break;
                    case UsuariosViewModel.ModoPantalla.Obras:
                        vm.Header = Presentation.Mensajes.Mensajes.get("B0211");
                        break;
                }

                foreach (ToggleButton nav in tNav.ChildrenRight)
                {
                    // Checks only the toggle whose Tag matches loadScreend, so the bar reflects
                    // the list being shown.
                    if (nav.Tag.Equals(loadScreend))
                    {
                        nav.IsChecked = true;
                    }
                    else
                    {
                        nav.IsChecked = false;
                    }
                }

                // The left side of the bar keeps its first entry and holds at most one user entry
                // after it. A previous user's entry at index 1 is removed before the current
                // user's name is added as a checked radio item.
                if (tNav.ChildrenLeft.Count > 1) tNav.ChildrenLeft.RemoveAt(1);
                ZalvovexRadioButtonTNav items = new ZalvovexRadioButtonTNav { IsChecked = true, Content = vm.UsuarioActivo.Nombre };
                tNav.addItemNavegacion(items);

                vm.search();
            }
        }

        /// <summary>
        /// Maps loadScreend to the next screen: PROYECTOS maps to Obras. Any other tag leaves
        /// vm.PantallaSiguiente unchanged. It then goes through navegar, which may prompt to save.
        /// </summary>
        private void selectionScreend()
        {
            switch (loadScreend)
            {
                case ROLES:
                    {
                        vm.PantallaSiguiente = UsuariosViewModel.ModoPantalla.Roles;
                        break;
                    }
                case EMPRESAS:
                    {
                        vm.PantallaSiguiente = UsuariosViewModel.ModoPantalla.Empresas;
                        break;
                    }
                case PROYECTOS:
                    {
                        vm.PantallaSiguiente = UsuariosViewModel.ModoPantalla.Obras;
                        break;
                    }
            }
            this.navegar();

        }

        /// <summary>
        /// Adds exactly three toggles in a fixed order. Each shows translated text but keeps the
        /// untranslated constant as its Tag, and every later comparison reads that Tag.
        /// </summary>
        private void updateToggleButton()
        {
            string[] items = {ROLES,EMPRESAS,PROYECTOS};
            for (int i = 0; i < items.Length; i++)
            {
                ZalvovexToggleButtonTNav item = new ZalvovexToggleButtonTNav();
                switch (i)
                { 
                    case 0 :
                    {
                        item.Content = Utility.Translator.Translate(ROLES);
                        item.Tag = ROLES;
                        break;
                    }
                    case 1 :
                    {
                        item.Content = Utility.Translator.Translate(EMPRESAS);
                        item.Tag = EMPRESAS;
                        break;
                    }
                    case 2 :
                    {
                        item.Content = Utility.Translator.Translate(PROYECTOS);
                        item.Tag = PROYECTOS;
                        break;
                    }
                }
                tNav.addItemFijo(item);
            }
        }

        /// <summary>
        /// The text button in a cell opens a search window matching the current association screen,
        /// and only when a row is selected. On the Usuarios screen no window is created.
        /// </summary>
        private void GrdMgr_CellTextButtonClick(object sender, EventArgs e)
        {
            try
            {
                ChildWinGenericSearch genericSearch = null;
                if (vm.GrdMgr.GetSelectedObject() != null)
                {
                    switch (vm.PantallaActual)
                    {
                        case UsuariosViewModel.ModoPantalla.Roles:
                            genericSearch = new ChildWinGenericSearch("RolBCtl");
                            break;
                        case UsuariosViewModel.ModoPantalla.Empresas:
                            genericSearch = new ChildWinGenericSearch("Empresa");
                            break;
                        case UsuariosViewModel.ModoPantalla.Obras:
                            genericSearch = new ChildWinGenericSearch("ObraBCtl");
                            break;
                    }

                    if (genericSearch != null)
                    {
                        genericSearch.OnSelected += new ChildWinGenericSearch.OnSelectedHandler(child_OnSelected);
                        genericSearch.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Error"), 
                    ex.Message, 
                    InformMessageType.Error, 
                    InformMessageButton.OK);
                messageBox.Show();
            }
        }

        /// <summary>
        /// The item picked in the search window is passed to the view model to set on the selected
        /// association row.
        /// </summary>
        void child_OnSelected(Busquedas.CodeDescription selected)
        {
            vm.setObjetoAsociado(selected);
        }

        /// <summary>
        /// Shown when the licence check returns a non-zero value. It offers to open the
        /// subscription screen instead of saving; OK opens it, and the pending changes stay
        /// unsaved.
        /// </summary>
        private void tryModificarSuscripcion(int cantLicenciasActuales)
        {
            try
            {
                ChWinZalvovexMessageBox messageBoxModifSuscr = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No es posible activar más usuarios que los que tiene suscriptos actualmente. ¿Desea modificar la Suscripción?"),
                    InformMessageType.Info, InformMessageButton.OKCancel);
                messageBoxModifSuscr.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBoxModifSuscr_OnChWinZalvovexMessageBoxClosed);
                messageBoxModifSuscr.Show();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
            
        }

        private void messageBoxModifSuscr_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            try
            {
                if (result == MessageBoxResult.OK)
                {
                    // Opens the subscription screen through the shared ScreenManager, using a
                    // translated title and a fixed screen id.
                    ScreenManager.Instance.ejecutarPantallaById(Utility.Translator.Translate("Modificar mi Suscripción"), "B010101", false, 0);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
           
        }

        /// <summary>
        /// Visualizacion de lo que es la documentacion y vide de cada control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (BrickControl.Auxiliares.UserInfo.FuncionesVideos != null && ScreenId != null && BrickControl.Auxiliares.UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    Zalvovex.BrickControl.Silverlight.CustomControls.ZalvovexHyperlinkButton link = new BrickControl.Silverlight.CustomControls.ZalvovexHyperlinkButton { NavigateUri = new Uri(BrickControl.Auxiliares.UserInfo.FuncionesVideos[this.ScreenId]), TargetName = "_blank" };
                    link.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Info, InformMessageButton.OK);
                messageBox.Show();
            }
        }

        public void cambiarAnimacionTileView()
        {
        }

        /// <summary>
        /// Returns true when the screen can close right away. With pending changes it shows the
        /// save prompt and returns false; the screen is then closed later, by vm.Close, from
        /// messageBox_OnChWinZalvovexMessageBoxClosed.
        /// </summary>
        public bool Dispose()
        {
            bool cerrarPantalla = true;
            if (vm.hasDataChanged())
            {
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(TITULO_SAVE, MENSAJE_SAVE, InformMessageType.Info, InformMessageButton.YesNoCancel);
                messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
                messageBox.Show();
                cerrarPantalla = false;
            }
            
            return cerrarPantalla;
        }

        /// <summary>
        /// Restorna el nombre especifico de la vista.
        /// </summary>
        /// <returns></returns>
        public string getName()
        {
            // Returns the untranslated constant, not the translated header.
            return UcUsuarios.USUARIO;
        }

        /// <summary>
        /// Applies styles to the whole content tree, but only once Loaded has run. A call made
        /// earlier does nothing, and a styling failure is shown as a translated message.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (loaded)
                    Estilizar.recorrerControles(this.Content);
            }
            catch (Exception)
            {
                vm.MsgException = Utility.Translator.Translate("Error de pantalla");
            }
            
        }
    }
}
