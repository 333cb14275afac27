/*
 * Shows a contact's CRM activities in a grid and opens related screens from it. The constructor
 * takes the view model from the control's resources, binds a GridManager to the grid and
 * subscribes to grid and view-model events. The Loaded handler then styles the controls and builds
 * the new-activity menu, once. Clicking a hyperlink cell or a menu item checks the user's screen
 * permissions through PermisosLink. If access is allowed, it builds an edit control and hands it
 * to ContenedorPantallasManager under a numbered screen id. The account and opportunity screens
 * opened this way are kept in fields so the view model's load events can fill them later.
 */
namespace Zalvovex.BrickControl.Silverlight.ModuloCRM
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using Infragistics.Controls.Grids;
    using Infragistics.Controls.Menus;
    using Zalvovex.BrickControl.Presentation.Controls;
    using Zalvovex.BrickControl.Presentation.GridManager;
    using Zalvovex.BrickControl.Presentation.Util;
    using Zalvovex.BrickControl.Silverlight.ModuloCRM.Actividades;
    using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
    using Zalvovex.BrickControl.Util;
    using Zalvovex.BrickControl.ViewModel;
    using Zalvovex.Renrerix.Core.CRM;
    using Zalvovex.Renrerix.Utils.WCF;
    using SlBrickControl.Imagenes;
    using Utility;

    /// <summary>
    /// Description for UcCRMContactosActividades.
    /// </summary>
    public partial class UcCRMContactosActividades : UserControl
    {
        /// <summary>
        /// View model taken from the XAML resource named ViewModel; each public method of this
        /// control forwards to it.
        /// </summary>
        private CRMContactosActividadesViewModel vm;
        
        /// <summary>
        /// Last account and opportunity edit screens opened from the grid. The view model's load
        /// events fill whichever instance is held here, so each new link click replaces the target.
        /// </summary>
        private UcCRMCuentasEdit ucCuentas;
        private UcCRMOportunidadesEdit ucOportunidad;
        /// <summary>
        /// Last activity edit screen opened, either from the Asunto link or from the new-activity
        /// menu.
        /// </summary>
        private Actividades.UcCRMActividades ucActividad;

        /// <summary>
        /// Set on the first Loaded event so that styling and menu creation run only once, even if
        /// the control is loaded again.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="UcCRMContactosActividades" /> class.
        /// </summary>
        public UcCRMContactosActividades()
        {
            InitializeComponent();

            // Resources defined in XAML exist only after InitializeComponent, so this cast must
            // follow it.
            vm = (CRMContactosActividadesViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            // The GridManager must be assigned before the CellClicked subscription below, which
            // reaches the grid through vm.GrdMgr.Grid.
            vm.GrdMgr = new GridManager(this.xamWebGridContactoCuentas);

            this.xamWebGridContactoCuentas.InitializeRow += new EventHandler<InitializeRowEventArgs>(this.xamGridActividades_InitializeRow);
            vm.GrdMgr.Grid.CellClicked += new EventHandler<Infragistics.Controls.Grids.CellClickedEventArgs>(GrdMgr_CellClicked);
            // The view model raises these with the loaded entity as sender once a read completes.
            // The handlers pass that entity to the screens held in ucCuentas and ucOportunidad.
            vm.ehCargarCuenta += new EventHandler(vm_ehCargarCuenta);
            vm.ehCargarOportunidad += new EventHandler(vm_ehCargarOportunidad);

            vm.initGridActividades();
            loaded = false;
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Silverlight can raise Loaded again when the control re-enters the visual tree.
                // Without this guard, a second context menu manager would be attached to the
                // new-activity button.
                if (loaded)
                {
                    return;
                }
                loaded = true;

                Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(Content);
                crearMenuContextualNuevaActividad();
                
            }
            catch (Exception exc)
            {
                // Errors from styling or menu setup are shown in a message box instead of leaving
                // the event handler.
                var dlg = new ChWinZalvovexMessageBox(Translator.Translate("Error"), exc.Message, Constantes.InformMessageType.Error, Constantes.InformMessageButton.Ok);
                dlg.Show();
            }
        }

        /// <summary>
        /// Loads the grid actividades.
        /// </summary>
        /// <param name="objCrmContacto">The contacto.</param>
        public void LoadGridActividades(Zalvovex.Renrerix.Core.CRM.CrmContacto objCrmContacto)
        {
            vm.LoadGridActividades(objCrmContacto);
        }

        /// <summary>
        /// Resets the grid actividades.
        /// </summary>
        /// <param name="objCrmContacto">The contacto.</param>
        public void ResetGridActividades(Zalvovex.Renrerix.Core.CRM.CrmContacto objCrmContacto)
        {
            vm.ResetGridActividades(objCrmContacto);
        }

        /// <summary>
        /// Determines whether [has data error].
        /// </summary>
        /// <returns>has data error</returns>
        public bool HasDataError()
        {
            return vm.HasDataError();
        }

        /// <summary>
        /// Determines whether [has data changed].
        /// </summary>
        /// <returns>has data changed</returns>
        public bool HasDataChanged()
        {
            return vm.HasDataChanged();
        }

        /// <summary>
        /// Xams the grid actividades_ initialize row.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Infragistics.Controls.Grids.InitializeRowEventArgs"/> instance containing the event data.</param>
        private void xamGridActividades_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data carry no CRMActividad, so only real data rows
                // get their image set.
                if (e.Row.Data != null && !(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow))
                {
                    CRMActividad crmActividad = e.Row.Data as CRMActividad;
                    vm.getImageSource(crmActividad);
                }
            }
            catch (Exception exc)
            {
                // Exceptions go to the view model's InformException instead of escaping the grid's
                // row initialization.
                vm.InformException = exc;
            }
        }

        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Only a click that lands on the hyperlink inside the cell navigates. Clicks elsewhere
            // in an Asunto or AsuntoRelacion cell do nothing, because IsMouseOver is false.
            if (e.Cell.Column.Key == "Asunto")
            {
                HyperlinkButton hb = e.Cell.Control.Content as HyperlinkButton;
                if (hb.IsMouseOver)
                {
                    goToActividad();
                }
            }
            else if (e.Cell.Column.Key == "AsuntoRelacion")
            {
                HyperlinkButton hb = e.Cell.Control.Content as HyperlinkButton;
                if (hb.IsMouseOver)
                {
                    goToRelacion();
                }
            }
        }


        /// <summary>
        /// Finds the user's screen node by the first three characters of screenId, so "B110104"
        /// looks up "B11". It then checks the child that getAt returns for orden: access is granted
        /// only if that child's Tag equals screenId and the child is active. The child's Count is
        /// read and then incremented, even when access is denied. With Count at 2, the key becomes
        /// "B1101042" and Count becomes 3. If no node matches, the default pair has a null key and
        /// false, so callers open nothing.
        /// </summary>
        private KeyValuePair<string,bool> PermisosLink(int orden, string screenId)
        {
            KeyValuePair<string, bool> ret = new KeyValuePair<string, bool>();
            String nuevaPantalla = screenId;
            int count = 0;
            bool esPermitido = false;
            NodoInfoBCtl nodo;
            if (BrickControl.Auxiliares.UserInfo.Pantallas.TryGetValue(screenId.Substring(0, 3), out nodo))
            {
                esPermitido = (nodo.Hijos.getAt(orden).Tag != null && nodo.Hijos.getAt(orden).Tag == screenId
                                && nodo.Hijos.getAt(orden).IsActivo);
                count = nodo.Hijos.getAt(orden).Count++;
                nuevaPantalla = nuevaPantalla + count;
                ret = new KeyValuePair<string, bool>(nuevaPantalla, esPermitido);
            }
            return ret;
        }

        private void goToActividad()
        {
            // Order 3 with the activity screen id. The numbered key that comes back becomes the
            // new tab's id.
            var kvpair = PermisosLink(3, "B110104");
            bool esPermitido = kvpair.Value;
            string screenId = kvpair.Key;
            if (esPermitido)
            {
                ucActividad = new Actividades.UcCRMActividades();
                // Opens the selected activity for editing, using its type and id and linking it to
                // the contact currently held by the view model.
                ucActividad.editExternal(screenId, ((CRMActividad)vm.SelectedObject).TipoActividad, ((CRMActividad)vm.SelectedObject).IdActividad, vm.objCrmContacto);

                ContenedorPantallasManager.addPantalla(this.ucActividad, screenId, Translator.Translate("Actividad"));
            }
        }

        private void goToRelacion()
        {
            // Nothing happens unless the grid has an active cell.
            if (vm.GrdMgr.Grid.ActiveCell != null)
            {
                CRMActividad actividaSel = ((CRMActividad)this.vm.SelectedObject);
                // TipoRelacion picks the target: "CUE" opens the account and "OPO" opens the
                // opportunity. Any other value opens nothing.
                if (actividaSel.TipoRelacion == "CUE")
                {
                    var kvpair = PermisosLink(1, "B110102");
                    bool esPermitido = kvpair.Value;
                    string screenId = kvpair.Key;
                    if (esPermitido)
                    {
                        // Built from the selected row's account id and kept in ucCuentas, so
                        // vm_ehCargarCuenta can load the account into this instance.
                        this.ucCuentas = new UcCRMCuentasEdit(((CRMActividad)this.vm.GrdMgr.GetSelectedObject()).IdCuenta);
                        this.ucCuentas.edicionExterna(screenId);
                        ContenedorPantallasManager.addPantalla(this.ucCuentas, screenId, Translator.Translate("Cuenta"));
                    }
                }
                else if (actividaSel.TipoRelacion == "OPO")
                {
                    var kvpair = PermisosLink(2, "B110103");
                    bool esPermitido = kvpair.Value;
                    string screenId = kvpair.Key;
                    if (esPermitido)
                    {
                        this.ucOportunidad = new UcCRMOportunidadesEdit(((CRMActividad)this.vm.GrdMgr.GetSelectedObject()).IdOportunidad);
                        this.ucOportunidad.edicionExterna(screenId);
                        ContenedorPantallasManager.addPantalla(ucOportunidad, screenId, Translator.Translate("Oportunidad"));
                    }
                }
            }
        }

        /// <summary>
        /// Handles the ehCargarCuenta event of the vm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void vm_ehCargarCuenta(object sender, EventArgs e)
        {
            // The sender is the loaded account itself. It is marked Unchanged before being given
            // to the account screen, which goToRelacion must already have assigned.
            CrmCuentas cr = (CrmCuentas)sender;
            cr.PersistenceState = Zalvovex.Renrerix.Core.PersistenceStateEnum.Unchanged;
            ucCuentas.CargarCuenta(cr);
        }

        /// <summary>
        /// Handles the ehCargarOportunidad event of the vm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void vm_ehCargarOportunidad(object sender, EventArgs e)
        {
            // Passes the loaded opportunity to the screen held in ucOportunidad, which
            // goToRelacion assigns.
            CrmOportunidades cr = (CrmOportunidades)sender;
            ucOportunidad.CargarOportunidad(cr);
        }

        private void crearMenuContextualNuevaActividad()
        {
            // Searches the control's visual descendants for the button by name. If it is not
            // found, no menu is created.
            Button btnNuevaActividad = this.Descendents().OfType<Button>().FirstOrDefault(fe => fe.Name == "btnNuevaActividad");
            if (btnNuevaActividad != null)
            {
                ContextMenuManager cmm = new ContextMenuManager();
                // A plain left click on the button opens the menu; no modifier key is needed.
                cmm.OpenMode = OpenMode.LeftClick;
                cmm.ModifierKeys = ModifierKeys.None;
                Infragistics.Controls.Menus.ContextMenuService.SetManager(btnNuevaActividad, cmm);

                XamContextMenu xContextMenu = new XamContextMenu();
                cmm.ContextMenu = xContextMenu;

                // Each item's Name is the activity type code passed to nuevaActividad on click.
                // The header is only the translated label.
                XamMenuItem xamMenuItem = new XamMenuItem() { Name = "TAR" };
                xamMenuItem.Header = Translator.Translate("Tarea");
                xamMenuItem.Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Task.png");
                xamMenuItem.Click += new EventHandler(xamMenuItem_Click);
                xContextMenu.Items.Add(xamMenuItem);

                xamMenuItem = new XamMenuItem() { Name = "LLA" };
                xamMenuItem.Header = Translator.Translate("Llamado");
                xamMenuItem.Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Call.png");
                xamMenuItem.Click += new EventHandler(xamMenuItem_Click);
                xContextMenu.Items.Add(xamMenuItem);

                xamMenuItem = new XamMenuItem() { Name = "EVE" };
                xamMenuItem.Header = Translator.Translate("Evento");
                xamMenuItem.Icon = ImageManager.Instance.crearImagen("CRM/Actividades/Event.png");
                xamMenuItem.Click += new EventHandler(xamMenuItem_Click);
                xContextMenu.Items.Add(xamMenuItem);
            }
        }

        void xamMenuItem_Click(object sender, EventArgs e)
        {
            XamMenuItem xm = sender as XamMenuItem;
            if (xm != null)
            {
                // Senders that are not menu items are ignored.
                nuevaActividad(xm.Name);
            }
        }

        /// <summary>
        /// Uses the same permission check and numbered screen id as goToActividad. Instead of an
        /// existing record, it opens an empty activity of the given type, with id 0, for the
        /// current contact.
        /// </summary>
        private void nuevaActividad(string tipoActividad)
        {
            var kvpair = PermisosLink(3, "B110104");
            bool esPermitido = kvpair.Value;
            string screenId = kvpair.Key;
            if (esPermitido)
            {
                ucActividad = new Actividades.UcCRMActividades();
                ucActividad.editExternal(screenId, tipoActividad, 0, vm.objCrmContacto);
                ContenedorPantallasManager.addPantalla(this.ucActividad, screenId, Translator.Translate("Actividad"));
            }
        }

        private void buttonRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Reloading the activities is left to the view model.
            vm.ActualizarActividades();
        }
    }
}
