/*
 * A Silverlight user control that lists roles in an Infragistics grid and connects toolbar
 * buttons, function keys and grid events to a RolesGridViewModel taken from its XAML resources. On
 * the first Loaded event it wraps the grid in a GridManager, subscribes to paging, double-click,
 * cell-click and confirm events, initializes the view model with the dispatcher and screen id, and
 * then loads roles. New, edit, double-click, load and confirm actions are raised again as this
 * control's own events for a host to handle, while search and delete go straight to the view
 * model. Hosts push changes back through addRol and deleteRol, and most caught failures are handed
 * to the view model's InformException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using System.ServiceModel;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Presentation.Mensajes;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Core.Seguridad;
using Zalvovex.BrickControl.Util;
using Infragistics.Controls.Editors;
using System.Windows.Controls.Primitives;

namespace Zalvovex.BrickControl.Silverlight.ModuloSeguridad.Roles
{
    public partial class UcRolesGrid : UserControl
    {
        public event EventHandler GridDoubleClickRow;
        public event EventHandler NuevoRolClick;
        public event EventHandler EditarRolClick;
        public event EventHandler OnLoadRoles;
        public event EventHandler OnGridConfirmDone;

        /// <summary>
        /// Read from Resources["ViewModel"], so the XAML bindings and this code-behind work on the
        /// same instance.
        /// </summary>
        RolesGridViewModel _vm;
        /// <summary>
        /// Guards the one-time setup in the Loaded handler, because Loaded can fire again when the
        /// control is re-added to the visual tree; without it every handler would be subscribed
        /// twice.
        /// </summary>
        bool _loaded;

        public string ScreenId { get; set; }

        private string titulo = Utility.Translator.Translate("Confirmación");
        private string mensaje = Mensajes.get("B0913");

        public UcRolesGrid(string screenId)
        {
            this.InitializeComponent();
            ScreenId = screenId;

            _vm = (RolesGridViewModel)this.Resources["ViewModel"];
            _loaded = false;
            this.Loaded += UcRolesGrid_Loaded;
        }
        private void UcRolesGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on every Loaded, before the guard, so that KeyUp shortcuts reach this control
            // each time it is shown.
            this.Focus();

            if (_loaded) return;
            _loaded = true;

            // Tutorial is offered only when the video map exists, ScreenId is set, and the map has
            // an entry for that screen; otherwise the "not available" tooltip is used.
            if (UserInfo.FuncionesVideos != null && ScreenId != null && (UserInfo.FuncionesVideos.ContainsKey(ScreenId)))
            {
                _vm.TutorialAvailable = true;
                _vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
            }
            else
            {
                _vm.TutorialAvailable = false;
                _vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
            }

            // The GridManager is built and its events hooked before the view model's init and
            // initGrid calls, and before the first load.
            _vm.GrdMgr = new GridManager(this.objXamWebGrid);
            _vm.GrdMgr.PagerXamWebGrid = this.PagerXamWebGrid;
            _vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(this.GrdMgr_PaginationGridManager);
            _vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(this.GrdMgr_GridDoubleClickRow);
            _vm.GrdMgr.Grid.CellClicked += nombreRoles_CellClicked;
            _vm.GrdMgr.ConfirmDone += GrdMgr_ConfirmDone;
            _vm.OnLoadRoles += _vm_OnLoadRoles;

            // Pressing Enter in the search box runs the same search as F3 and the search button.
            objZalvovexTextBoxBuscarRoles.OnEnterKeyPress += objZalvovexTextBoxBuscarRoles_OnKeyPress;

            this.KeyUp += UcRolesGrid_KeyUp;

            // _loaded is already true at this point, so the styling pass really runs; any call
            // before the first Loaded does nothing.
            regionalizar();
            _vm.init(this.Dispatcher, ScreenId);
            _vm.initGrid();

            loadRoles();
        }

        /// <summary>
        /// F2 edits, F3 searches, F4 creates and F7 deletes; any other key is ignored.
        /// </summary>
        void UcRolesGrid_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F2: editarRol(); break;
                case Key.F3: searchRoles(); break;
                case Key.F4: nuevoRol(); break;
                case Key.F7: eliminarRol(); break;
                default: return;
            }
        }

        private void objZalvovexTextBoxBuscarRoles_OnKeyPress(KeyEventArgs e)
        {
            try
            {
                searchRoles();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;

            }
        }
        private void _vm_OnLoadRoles(object sender, EventArgs e)
        {
            if (OnLoadRoles != null) OnLoadRoles(sender, e);
        }

        /// <summary>
        /// Data is queried only when the current user's CargarDatosGrid flag is set; otherwise the
        /// grid stays empty until an explicit search, which does not check that flag.
        /// </summary>
        public void loadRoles()
        {
            try
            {
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    _vm.loadRoles();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                nuevoRol();
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }
        /// <summary>
        /// Raised with a null sender and null args, so subscribers cannot rely on either.
        /// </summary>
        private void nuevoRol()
        {
            if (NuevoRolClick != null) NuevoRolClick(null, null);
        }

        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                editarRol();
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }
        /// <summary>
        /// With no selection, an error box is shown and EditarRolClick is not raised; closing that
        /// box with OK returns focus to the control.
        /// </summary>
        private void editarRol()
        {
            if (_vm.getSelectedObject() == null)
            {
                ChWinZalvovexMessageBox resultWin = new ChWinZalvovexMessageBox(Mensajes.get("B0914"), Mensajes.get("B096"), InformMessageType.Error);
                resultWin.OnChWinZalvovexMessageBoxClosed += OnChWinOneButtonClosed;
                resultWin.Show();
                return;
            }

            if (EditarRolClick != null) EditarRolClick(null, null);
        }
        /// <summary>
        /// Opens the editor only for the Codigo column and only while the mouse is over the
        /// hyperlink inside the cell, so a click elsewhere in the cell does nothing; unlike
        /// editarRol it passes this as the sender and does not check the selection.
        /// </summary>
        private void nombreRoles_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            var s = e.Cell.Column.Key == "Codigo" && ((e.Cell.Control.Content as HyperlinkButton).IsMouseOver) &&
                EditarRolClick != null;

            if (s)
            {
                EditarRolClick(this, null);
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                eliminarRol();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        /// <summary>
        /// Deletes through the view model with no confirmation step here; its own catch also covers
        /// the F7 path, which has no outer try.
        /// </summary>
        private void eliminarRol()
        {
            try
            {
                _vm.deleteRolBCtlFromGrid();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                searchRoles();
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }
        /// <summary>
        /// Pagination is reset before loading, so a search made while viewing, for example, page 3
        /// shows results from the first page.
        /// </summary>
        private void searchRoles()
        {
            _vm.resetPagination();
            _vm.loadRoles();
        }

        private void objZalvovexButtonAyuda_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Deletes only when the box closed with Yes; focus is restored either way.
        /// </summary>
        private void OnMessageBoxDeleteClosed(object sender, EventArgs e)
        {
            try
            {

                var result =
                    (sender as ChWinZalvovexMessageBox).Result;

                if (result == MessageBoxResult.Yes)
                {
                    _vm.deleteRolBCtlFromGrid();
                }

                this.Focus();
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }

        }

        /// <summary>
        /// IsBusy is cleared before the host is told, so the host sees the view model as idle.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            _vm.IsBusy = false;

            if (OnGridConfirmDone != null)
                OnGridConfirmDone(sender, e);
        }
        /// <summary>
        /// PageIndex is not read here; loadRoles is called with no arguments.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                _vm.loadRoles();
            }
            catch (Exception ex)
            {
                _vm.InformException = ex;
            }
        }

        /// <summary>
        /// Passes on the GridManager's sender and its DoubleClickRowEventArgs unchanged.
        /// </summary>
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                if (GridDoubleClickRow != null) GridDoubleClickRow(sender, e);
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }

        private void OnChWinOneButtonClosed(MessageBoxResult result)
        {
            if (result == MessageBoxResult.OK)
            {
                this.Focus();
            }

        }

        /// <summary>
        /// The as cast yields null when nothing is selected or the selection is not a RolBCtl.
        /// </summary>
        public RolBCtl getSelectedRol()
        {
            return _vm.getSelectedObject() as RolBCtl;
        }

        /// <summary>
        /// When dispose is true the view model's Close is also called after the role is added.
        /// </summary>
        public void addRol(RolBCtl rol, bool dispose)
        {
            try
            {
                _vm.addRolBCtl(rol);
                if (dispose) _vm.Close();
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }
        public void deleteRol(RolBCtl rol)
        {
            try
            {
                _vm.deleteRolBCtl(rol);
            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }

        /// <summary>
        /// Public so a host can restyle later; it does nothing until the first Loaded has set
        /// _loaded.
        /// </summary>
        public void regionalizar()
        {
            try
            {

                if (_loaded)
                {
                    Estilizar.recorrerControles(this.Content);
                }

            }
            catch (Exception exception)
            {
                _vm.InformException = exception;
            }
        }

        /// <summary>
        /// Opens the screen's video link in a new window by clicking a hyperlink button from code;
        /// any error, such as a malformed address rejected by the Uri constructor, is shown in a
        /// warning box instead of going to InformException.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && ScreenId != null && (UserInfo.FuncionesVideos.ContainsKey(ScreenId)))
                {
                    ZalvovexHyperlinkButton link = new ZalvovexHyperlinkButton();
                    link.NavigateUri = new Uri(UserInfo.FuncionesVideos[ScreenId]);
                    link.TargetName = "_blank";
                    link.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox resultWin = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, InformMessageType.Warning);
                resultWin.Show();
            }

        }
    }
}
