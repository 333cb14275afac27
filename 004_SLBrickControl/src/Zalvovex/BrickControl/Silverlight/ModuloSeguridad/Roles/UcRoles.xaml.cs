/*
 * Hosts a role list and a role editor inside one transition control and switches between them as
 * the two children raise events. On the first Loaded it builds the editor and the grid, subscribes
 * to their events, and adds both to the transition, which it places in LayoutRoot. Grid events
 * (new, edit, double-click) load a role into the editor and show it. Editor events (save, delete,
 * back) update the grid and show the list again. The _mode field is set to edicion whenever the
 * editor is shown and to listado on back or delete, and Dispose uses it to decide whether the
 * editor is asked about unsaved changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.Renrerix;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;


namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Roles
{
    /// <summary>
    /// Tiene 2 modos, uno para crear nuevo rol y otro para editar uno ya existente
    /// </summary>
    public partial class UcRoles : UserControl, IUserControlManager
    {
        /// <summary>
        /// Holds both child views. The grid is index 0 and the editor index 1, fixed by the order
        /// of the addItem calls in UserControl_Loaded.
        /// </summary>
        private ZalvovexTransitionControl _transition;
        private bool _loaded;
        private UcRolesGrid _ucRolesGrid;
        private UcRolesEditor _ucRolesEditor;
        private enum MODE { listado, edicion }
        /// <summary>
        /// Only read by Dispose, where edicion means the editor must approve closing.
        /// </summary>
        private MODE _mode;
        
        public UcRoles()
        {
            this.InitializeComponent();
            _loaded = false;
            // Starts in edicion, so a Dispose before any navigation still asks the editor whether
            // it may close.
            _mode = MODE.edicion;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree. The flag keeps
                // children and subscriptions from being created twice, which would make every
                // handler run twice per event.
                if (_loaded)
                {
                    return;
                }
                _loaded = true;

                _ucRolesEditor = new UcRolesEditor();
                // ScreenId must already be set by the host here, since it is copied once into both
                // children and the editor passes it to its view model when it loads.
                _ucRolesEditor.ScreenId = ScreenId;

                _ucRolesEditor.RolSaved += new UcRolesEditor.OnRolSaved(_ucRolesEditor_RolSaved);
                _ucRolesEditor.DeleteRol += new EventHandler(_ucRolesEditor_DeleteRol);
                _ucRolesEditor.ButtonBackClick += new EventHandler(_ucRolesEditor_ButtonCloseClick);

                _ucRolesGrid = new UcRolesGrid(ScreenId);
                _ucRolesGrid.ScreenId = ScreenId;
                _ucRolesGrid.NuevoRolClick += new EventHandler(_ucRolesGrid_NuevoRolClick);
                _ucRolesGrid.GridDoubleClickRow += new EventHandler(_ucRolesGrid_GridDoubleClickRow);
                _ucRolesGrid.EditarRolClick += new EventHandler(_ucRolesGrid_EditarRolClick);
                _ucRolesGrid.OnLoadRoles += new EventHandler(_ucRolesGrid_loadRoles);
                _ucRolesGrid.OnGridConfirmDone += new EventHandler(_ucRolesGrid_OnGridConfirmDone);

                //transition
                _transition = new ZalvovexTransitionControl(ScreenManager.Instance.AnimacionListaEdicionTipo,
                     ScreenManager.Instance.AnimacionListaEdicionTiempo,
                     ScreenManager.Instance.AnimacionesHabilitadas);
                // This order defines the indexes used by mostrar: 0 for the list, 1 for the
                // editor.
                _transition.addItem(_ucRolesGrid);
                _transition.addItem(_ucRolesEditor);
                if (this.LayoutRoot != null)
                {
                    this.LayoutRoot.Children.Add(_transition);
                }

                // Runs last because regionalizar does nothing until _loaded is true and the
                // children exist.
                regionalizar();
            }
            catch (Exception ex)
            {
                // _loaded is already true at this point, so a later Loaded will not retry the
                // setup after this error box.
                ChWinZalvovexMessageBox messageBox = new ChWinZalvovexMessageBox(Presentation.Mensajes.Mensajes.get("B0914"), Presentation.Mensajes.Mensajes.get("B092"), InformMessageType.Error, InformMessageButton.Ok);
                messageBox.Show();
            }
        }

        
        private void _ucRolesGrid_OnGridConfirmDone(object sender, EventArgs e)
        {
            // The grid raises this once its confirmation finishes, clearing the busy state the
            // editor showed meanwhile.
            _ucRolesEditor.setBusy(false);
        }

        void _ucRolesGrid_EditarRolClick(object sender, EventArgs e)
        {
            mostrarEdicionRol(false);
        }
        void _ucRolesGrid_NuevoRolClick(object sender, EventArgs e)
        {
            mostrarEdicionRol(true);
        }
        void _ucRolesGrid_loadRoles(object sender, EventArgs e)
        {
            mostrarListadoRoles();
        }
        void _ucRolesEditor_RolSaved(RolBCtl rol, TIPO_ACCION_POSTERIOR accion)
        {
            // The second argument is true only for cerrar. Only retornar_listado switches back to
            // the list; after none or nuevoRol the editor stays visible.
            _ucRolesGrid.addRol(rol, accion == TIPO_ACCION_POSTERIOR.cerrar);
            if (accion == TIPO_ACCION_POSTERIOR.retornar_listado)
            {
                mostrarListadoRoles();
            }
        }
        void _ucRolesEditor_ButtonCloseClick(object sender, EventArgs e)
        {
            _mode = MODE.listado;
            mostrarListadoRoles();
        }
        void _ucRolesGrid_GridDoubleClickRow(object sender, EventArgs e)
        {
            _mode = MODE.edicion;
            mostrarEdicionRol(false);
        }
        void _ucRolesEditor_DeleteRol(object sender, EventArgs e)
        {
            // The editor sends the role being deleted as the sender, so the cast relies on that
            // contract.
            _ucRolesGrid.deleteRol((RolBCtl)sender);
            _mode = MODE.listado;
            mostrarListadoRoles();
        }

        private void mostrarEdicionRol(bool isNewRol)
        {
            if (isNewRol) 
            {
                _ucRolesEditor.nuevoRol();
            }
            else 
            {
                // An existing role is always taken from the grid's current selection, whichever
                // event led here.
                RolBCtl rol = _ucRolesGrid.getSelectedRol();
                _ucRolesEditor.editRol(rol);
            }
            // Animation settings are re-read on every switch, so changes in ScreenManager take
            // effect without rebuilding the transition.
            _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                     ScreenManager.Instance.AnimacionListaEdicionTiempo,
                     ScreenManager.Instance.AnimacionesHabilitadas);
            _mode = MODE.edicion;
            _transition.mostrar(1);
        }
        private void mostrarListadoRoles()
        {
            _transition.setTransition(ScreenManager.Instance.AnimacionListaEdicionTipo,
                     ScreenManager.Instance.AnimacionListaEdicionTiempo,
                     ScreenManager.Instance.AnimacionesHabilitadas);
            _transition.mostrar(0);
        }

        #region IUserControlManager
        
        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Returns true when the screen may close. In edicion the editor decides: it returns false
        /// and opens its own confirm box when it has unsaved changes. If that call throws, the
        /// result stays true.
        /// </summary>
        public bool Dispose()
        {
            bool dispose = true;
            string IDMSG = Presentation.Mensajes.Mensajes.get("B0914");
            try
            {
                if (_mode == MODE.edicion) 
                {
                    dispose = _ucRolesEditor.dispose();
                }
            }
            catch (Exception ex)
            {
            }
            return dispose;
        }

        #endregion

        #region ITranslatable

        /// <summary>
        /// Establece el idioma de los componentes contenidos en el UserControl
        /// </summary>
        public void regionalizar()
        {
            try
            {
                // Before the first Loaded the children are null, so calls made earlier are
                // skipped.
                if (_loaded)
                {
                    Estilizar.recorrerControles(this.Content);
                    _ucRolesEditor.regionalizar();
                    _ucRolesGrid.regionalizar();                    
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        
        public string ScreenId  {get;set;}

        

    }
}
