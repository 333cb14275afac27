/*
 * Code-behind for a Silverlight screen that lists warehouse articles in a paged grid, with a
 * search box, two filter combos and two code/description pickers for family and general class. The
 * view model comes from the control's XAML resources and is initialised in the constructor, but
 * the grid manager and every event handler are attached only on the first Loaded event. Search,
 * filter and paging actions are passed to the view model, while new, edit and row double-click are
 * raised as events for the hosting code to handle. Picker selections are written into the static
 * UcCodeDescription.Session dictionary under fixed string keys.
 */
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.BrickControl.Silverlight.Auxiliares;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.Almacenes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.Articulos
{
    public partial class UcArticulosList : UserControl, IUserControlManager
    {
        #region Eventos
        /// <summary>
        /// Evento que se produce al hacer doble click sobre una línea del grid.
        /// </summary>
        public event EventHandler<Presentation.GridManager.GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;
        /// <summary>
        /// ButtonEditClickEvent is also raised by a click on the description hyperlink and by F2,
        /// and those paths pass null sender or null arguments.
        /// </summary>
        public event EventHandler<System.Windows.RoutedEventArgs> ButtonNuevaClickEvent;
        public event EventHandler<System.Windows.RoutedEventArgs> ButtonEditClickEvent;
        #endregion

        #region Propiedades
        /// <summary>
        /// The same instance the XAML binds to, taken from the resources so markup and code-behind
        /// share one object.
        /// </summary>
        ArticulosListViewModel vm;
        /// <summary>
        /// Set to true on the first Loaded so wiring runs once; also gates regionalizar.
        /// </summary>
        private bool loaded;

        public string ScreenId { get; set; }

        /// <summary>
        /// Returns true without detaching any of the handlers attached in UserControl_Loaded.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return Name;
        }
        /// <summary>
        /// Before the first Loaded this does nothing, so styling waits until the visual content
        /// exists.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(Content);
            }
        }
        #endregion

        /// <summary>
        /// Reads the grid manager that UserControl_Loaded assigns, so it is meant to be used after
        /// the control has loaded.
        /// </summary>
        public AlmArticulo SelectedArticulo
        {
            get { return vm.GrdMgr.GetSelectedObject() as AlmArticulo; }
        }
        public UcArticulosList(string screenId)
        {
            this.InitializeComponent();
            this.ScreenId = screenId;

            // The resource key "ViewModel" must be declared in this control's XAML with this type,
            // and init receives the dispatcher and screen id before any loading happens.
            vm = (ArticulosListViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher, ScreenId);

            loaded = false;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire again when the control re-enters the visual tree, and without
                // this guard every handler below would be attached a second time and run twice.
                if (loaded) return;

                // Set before regionalizar because that method checks this flag.
                loaded = true;

                this.regionalizar();

                // The grid manager is built here over the XAML grid, and each subscription that
                // follows depends on it.
                vm.GrdMgr = new Presentation.GridManager.GridManager(xamGridArticulos);
                vm.GrdMgr.PagerXamWebGrid = this.xamWebGridPager;
                vm.GrdMgr.PaginationGridManager += new Presentation.GridManager.GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                vm.GrdMgr.GridDoubleClickRow += new Presentation.GridManager.GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);
                vm.GrdMgr.Grid.InitializeRow += new EventHandler<InitializeRowEventArgs>(GrdMgr_InitializeRow);
                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);
                vm.GrdMgr.AfterRowsMarkedForDeletion += new EventHandler(GrdMgr_AfterRowsMarkedForDeletion);
                // Both combos share one handler, so a change in either reloads the list.
                cmbEstado.SelectionChanged += new SelectionChangedEventHandler(comboBox_SelectionChanged);
                comboBoxTipoArticulo.SelectionChanged += new SelectionChangedEventHandler(comboBox_SelectionChanged);
                this.KeyUp += new KeyEventHandler(UserControl_KeyUp);
                this.ucCodeDescriptionFamilia.OnSelect += new EventHandler(ucCodeDescriptionFamilia_OnSelect);
                this.ucCodeDescriptionFamilia.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlFamilia_TextChanged);
                this.ucCodeDescriptionClaseGen.OnSelect += new EventHandler(ucCodeDescriptionClaseGen_OnSelect);
                this.ucCodeDescriptionClaseGen.AutoCompleteBoxControl.TextChanged += new RoutedEventHandler(AutoCompleteBoxControlClaseGen_TextChanged);

                // Tutorial availability is worked out once per load from the per-screen video map,
                // and buttonAyuda_Click repeats the same check when clicked.
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Zalvovex.Renrerix.Utils.Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                // The grid is initialised before any data is loaded, and the current user's
                // CargarDatosGrid setting chooses between loading articles and showing an empty
                // grid.
                vm.initGrid();
                if (UserInfo.CurrentUser.CargarDatosGrid)
                    vm.loadArticulos();
                else
                    vm.loadEmpty();
            }
            catch (Exception ex)
            {
                // Any failure during wiring is reported through the view model, and because loaded
                // is already true the wiring is not attempted again.
                vm.InformException = ex;
            }
        }

        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            if (this.ButtonNuevaClickEvent != null)
                this.ButtonNuevaClickEvent(sender, e);
        }

        /// <summary>
        /// Enter in the search box runs the same reload as the search button and F3.
        /// </summary>
        private void textBoxSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.reloadArticulos();
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            vm.reloadArticulos();
        }

        /// <summary>
        /// A page change calls loadArticulos, unlike search and filters, which call
        /// reloadArticulos.
        /// </summary>
        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.loadArticulos();
        }
        private void GrdMgr_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            try
            {
                // Summary rows and rows without data are skipped, and a row whose data is not an
                // AlmArticulo reaches setTipoImagen as null.
                if (e.Row.Data != null && (!(e.Row is Infragistics.Controls.Grids.Primitives.SummaryRow)))
                {
                    vm.setTipoImagen(e.Row.Data as AlmArticulo);
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }
        /// <summary>
        /// Stores the chosen family's name and its id as a string, adding each key or overwriting
        /// it, so a family with id 12 leaves Session["AlmArticuloFamilia"] = "12".
        /// </summary>
        void ucCodeDescriptionFamilia_OnSelect(object sender, EventArgs e)
        {
            try
            {
                // Both OnSelect handlers lock the same object.
                lock (this)
                {
                    CodeDescription codeD = sender as CodeDescription;
                    if (codeD != null)
                    {
                        AlmArticuloFamilia articuloFamilia = codeD.SelectedObject as AlmArticuloFamilia;

                        if (!UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                        {
                            // If SelectedObject is not an AlmArticuloFamilia, articuloFamilia is
                            // null and this throws, which the catch below reports.
                            UcCodeDescription.Session.Add("AlmDescArticuloFamilia", articuloFamilia.Nombre);
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmDescArticuloFamilia"] = articuloFamilia.Nombre;
                        }
                        if (!UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                        {
                            UcCodeDescription.Session.Add("AlmArticuloFamilia", articuloFamilia.IdArticuloFamilia.ToString());
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmArticuloFamilia"] = articuloFamilia.IdArticuloFamilia.ToString();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// When the typed text no longer matches the selected item's text, both family keys are
        /// removed from the session.
        /// </summary>
        private void AutoCompleteBoxControlFamilia_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // For example, if the selected item reads "Bricks" and the user deletes the final
                // "s", the texts differ and the keys are cleared.
                if ((this.ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem != null) &&
                    (this.ucCodeDescriptionFamilia.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionFamilia.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmArticuloFamilia"))
                    {
                        UcCodeDescription.Session.Remove("AlmArticuloFamilia");
                    }
                    if (UcCodeDescription.Session.ContainsKey("AlmDescArticuloFamilia"))
                    {
                        UcCodeDescription.Session.Remove("AlmDescArticuloFamilia");
                    }
                }
            }
            catch
            {
                // Shows a fixed translated message instead of the exception details.
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        /// <summary>
        /// Works like the family handler, using the keys AlmDescClaseGeneral and AlmClaseGeneral.
        /// </summary>
        void ucCodeDescriptionClaseGen_OnSelect(object sender, EventArgs e)
        {
            try
            {
                lock (this)
                {
                    CodeDescription codeD = sender as CodeDescription;
                    if (codeD != null)
                    {
                        AlmClaseGeneral articuloClaseGeneral = codeD.SelectedObject as AlmClaseGeneral;

                        if (!UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                        {
                            UcCodeDescription.Session.Add("AlmDescClaseGeneral", articuloClaseGeneral.Nombre);
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmDescClaseGeneral"] = articuloClaseGeneral.Nombre;
                        }
                        if (!UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                        {
                            UcCodeDescription.Session.Add("AlmClaseGeneral", articuloClaseGeneral.IdClaseGeneral.ToString());
                        }
                        else
                        {
                            UcCodeDescription.Session["AlmClaseGeneral"] = articuloClaseGeneral.IdClaseGeneral.ToString();
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Clears the general class keys when the typed text drifts from the selected item's text.
        /// </summary>
        private void AutoCompleteBoxControlClaseGen_TextChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((this.ucCodeDescriptionClaseGen.AutoCompleteBoxControl.SelectedItem != null) &&
                    (this.ucCodeDescriptionClaseGen.AutoCompleteBoxControl.SelectedItem.ToString() != this.ucCodeDescriptionClaseGen.AutoCompleteBoxControl.Text))
                {
                    if (UcCodeDescription.Session.ContainsKey("AlmClaseGeneral"))
                    {
                        UcCodeDescription.Session.Remove("AlmClaseGeneral");
                    }
                    if (UcCodeDescription.Session.ContainsKey("AlmDescClaseGeneral"))
                    {
                        UcCodeDescription.Session.Remove("AlmDescClaseGeneral");
                    }
                }
            }
            catch
            {
                vm.MsgException = Utility.Translator.Translate("Error al actualizar datos");
            }
        }
        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            if (this.ButtonEditClickEvent != null)
                this.ButtonEditClickEvent(sender, e);
        }
        /// <summary>
        /// Passes the grid manager's double-click on to the hosting code.
        /// </summary>
        private void GrdMgr_GridDoubleClickRow(object sender, Presentation.GridManager.GridManager.DoubleClickRowEventArgs e)
        {
            if (this.CellDoubleClickEvent != null)
                this.CellDoubleClickEvent(sender, e);
        }
      
        /// <summary>
        /// Only a click on the DescArticulo column whose cell hosts a HyperlinkButton under the
        /// pointer opens editing.
        /// </summary>
        private void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            if (e.Cell.Column.Key == "DescArticulo")
            {
                HyperlinkButton hb = e.Cell.Control.Content as HyperlinkButton;
                if (hb != null)
                {
                    if (hb.IsMouseOver)
                    {
                        // Raised with this control as sender and null arguments, so handlers must
                        // not read the arguments.
                        if (this.ButtonEditClickEvent != null)
                            this.ButtonEditClickEvent(this, null);
                    }
                }
            }
        }
        /// <summary>
        /// The Eliminar button, the Delete key on the grid and F7 all start the same deletion.
        /// </summary>
        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            vm.borrarArticulos();
        }
        private void xamGridActividades_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                vm.borrarArticulos();
            }
        }
        /// <summary>
        /// Once the grid manager has marked rows for deletion, the view model asks for
        /// confirmation.
        /// </summary>
        private void GrdMgr_AfterRowsMarkedForDeletion(object sender, EventArgs e)
        {
            vm.confirmarBorradoArticulos();
        }
        /// <summary>
        /// Lets the hosting code remove one article from the loaded list.
        /// </summary>
        public void borrarArticuloDeListado(AlmArticulo almArticulo)
        {
            vm.borrarArticuloDeListado(almArticulo);
        }

        /// <summary>
        /// Opens the screen's video URL in a new window through a hyperlink button's public click.
        /// </summary>
        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    var proxUrl = new ZalvovexHyperlinkButton();
                    // A malformed URL string makes the Uri constructor throw, and the exception's
                    // message is shown in the box below.
                    proxUrl.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);
                    proxUrl.TargetName = "_blank";
                    proxUrl.OnClickPublic();
                }
            }
            catch (Exception exc)
            {
                new Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exc.Message, Constantes.InformMessageType.ERROR, Constantes.InformMessageButton.OK).Show();
            }
        }

        /// <summary>
        /// F2 edits, F3 searches, F4 creates and F7 deletes, passing null sender and null
        /// arguments, and any other key returns at once.
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                default: return;
                case Key.F2:
                    buttonEditar_Click(null, null);
                    break;
                case Key.F3:
                    buttonSearch_Click(null, null);
                    break;
                case Key.F4:
                    buttonNueva_Click(null, null);
                    break;
                case Key.F7:
                    buttonEliminar_Click(null, null);
                    break;
            }

        }
        /// <summary>
        /// Clears the busy flag when the grid manager signals its confirmation is done.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }
        /// <summary>
        /// Lets the hosting code push an edited or new article back into the list.
        /// </summary>
        public void actualizarListado(AlmArticulo almArticulo)
        {
            vm.actualizarListado(almArticulo);
        }
        /// <summary>
        /// Any filter combo change reloads the list at once.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.reloadArticulos();
        }
    }
}
