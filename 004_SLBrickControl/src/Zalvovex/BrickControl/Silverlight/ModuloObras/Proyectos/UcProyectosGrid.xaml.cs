/*
 * Shows a paged grid of projects that the user filters by a status combo, search text and two tag
 * combos (AND and OR), and passes open and new actions to its host through events. The constructor
 * takes the view model from the XAML resources, wraps the grid in a GridManager and hooks the grid
 * and search-box events. The first Loaded call runs one-time setup: tags, keyboard shortcuts,
 * styling, video-tutorial flags, a pagination reset and an optional first load. Enter, F3, the
 * search button and a status change each reset paging, rebuild the tag parameter list and reload,
 * while paging alone just reloads. Exceptions in handlers that have a try block are shown in a
 * message box instead of being rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using System.Windows.Input;
using System.Collections.Generic;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.BrickControl.Silverlight.CustomControls;
using Zalvovex.BrickControl.Auxiliares;
using Zalvovex.Renrerix.Utils;
using Infragistics.Controls.Grids;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Proyectos
{
    public partial class UcProyectosGrid : UserControl, IUserControlManager
    {
        /// <summary>
        /// The handlers invoke the three events directly, so the host should subscribe before the
        /// user acts; if an event has no subscriber, the invocation throws and the surrounding
        /// catch shows the error box.
        /// </summary>
        public event EventHandler ehBotonNuevoProyecto;
        public event EventHandler ehCargarProyecto;

        public event EventHandler ehMostrarFondo;

        /// <summary>
        /// Key into UserInfo.FuncionesVideos; it decides whether a tutorial video is offered and
        /// which URL the help button opens.
        /// </summary>
        public string ScreenId { get; set; }

        /// <summary>
        /// The same instance the XAML declares as the "ViewModel" resource, so bindings and this
        /// code-behind share its selection, paging and tag parameters.
        /// </summary>
        private ProyectosGridViewModel vm;
        /// <summary>
        /// Guards UserControl_Loaded so setup and the KeyUp and SelectionChanged subscriptions
        /// happen once even if Loaded fires again; otherwise each search would run once per extra
        /// subscription. regionalizar also only styles once this is true.
        /// </summary>
        private bool loaded;

        public UcProyectosGrid(string screenId)
        {
            try
            {
                InitializeComponent();

                ScreenId = screenId;

                vm = (ProyectosGridViewModel)Resources["ViewModel"];
                vm.init(Dispatcher);

                // All grid handlers are attached before initGrid hands the pager to the view
                // model.
                vm.GrdMgr = new GridManager(xamWebGridProyectos);
                vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
                vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
                // BeforeRowsDeleted sets the busy flag and ConfirmDone clears it, so the two
                // handlers bracket a delete.
                vm.GrdMgr.BeforeRowsDeleted += new GridManager.BeforeRowsDeleteEventHandler(GrdMgr_BeforeRowsDeleted);
                vm.GrdMgr.Grid.CellClicked += new EventHandler<CellClickedEventArgs>(GrdMgr_CellClicked);

                vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);

                textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);

                vm.initGrid(xamWebGridPager);

                loaded = false;
            }
            catch (Exception ex)
            {
                // If construction fails, the message box shows the error and the control is still
                // created, possibly only partly wired.
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        /// <summary>
        /// Enter copies the box text into the view model and then takes the search-button path.
        /// Other keys do nothing here.
        /// </summary>
        void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                vm.TextBoxSearchText = textBoxSearch.Text;
                buttonSearch_Click(null, null);
            }
        }

        void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            vm.IsBusy = false;
        }

        void GrdMgr_BeforeRowsDeleted(object sender, GridManager.CancellableRowsEventArgs e)
        {
            vm.IsBusy = true;
        }

        /// <summary>
        /// Reloads with the filters and paging state already held by the view model; the tag list
        /// is not rebuilt on a page change.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            vm.loadProyectos();
        }

        /// <summary>
        /// Same steps as editing, but without the check that a project is selected.
        /// </summary>
        void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            try
            {
                ehMostrarFondo(sender, e);
                vm.CargarProyecto(ehCargarProyecto);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        void GrdMgr_CellClicked(object sender, CellClickedEventArgs e)
        {
            // Acts only on the code column, and only when the pointer is over the hyperlink inside
            // the cell, so clicks on the rest of the cell do not open the project.
            if (e.Cell.Column.Key == "DescripcionObra_CodigoObra" && (e.Cell.Control.Content as HyperlinkButton).IsMouseOver)
            {
                buttonEditar_Click(this, null);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (loaded) return;

                // The mode passed to loadTags is 0 here, 1 after clearing the AND combo and 2
                // after clearing the OR combo.
                vm.LoadTags = 0;
                vm.loadTags();

                // Must be set before regionalizar, which does nothing while loaded is false.
                loaded = true;

                // Subscribed after the guard, so each shortcut fires one action per key press.
                KeyUp += new KeyEventHandler(UcProyectosGrid_KeyUp);

                regionalizar();

                // control de vídeos relacionados
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    vm.TutorialAvailable = true;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_DISPONIBLE);
                }
                else
                {
                    vm.TutorialAvailable = false;
                    vm.TutorialTooltip = Utility.Translator.Translate(Constants.VIDEOTUTORIAL_NO_DISPONIBLE);
                }

                vm.resetPagination();

                // When the user setting is off, the grid stays empty until the first search.
                if (BrickControl.Auxiliares.UserInfo.CurrentUser.CargarDatosGrid)
                {
                    vm.loadProyectos();
                }

                // Subscribed last and only once, after the optional first load.
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        /// <summary>
        /// Runs the same three steps as the search button.
        /// </summary>
        void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.resetPagination();
            cargarListaParametrosTags();
            vm.loadProyectos();
        }

        private void UcProyectosGrid_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 edit, F3 search, F4 new, F7 delete. Each handler gets null sender and args, so
            // ehBotonNuevoProyecto receives a null sender on F4.
            switch (e.Key)
            {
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
                default:
                    break;
            }
        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // Paging is reset before the tag list is rebuilt and the projects are loaded.
            vm.resetPagination();
            cargarListaParametrosTags();
            vm.loadProyectos();
        }

        /// <summary>
        /// Builds the tag filter sent with the next load. Example: AND keys 5 and 9 with no OR
        /// selection gives PROJECT, 1, 2, 0, "5,9", "". With both combos empty, the list stays
        /// empty and no tag filter is sent.
        /// </summary>
        private void cargarListaParametrosTags()
        {
            // A new list replaces any earlier one, so filters from a previous search never carry
            // over.
            vm.ListaParametrosTags = new List<string>();
            string andTags = string.Empty;
            string orTags = string.Empty;
            bool firstIteration = true;  //Solo se utiliza esta variable cuando hay rellenos algunos de los combos
            //de etiquetas

            //Si los combobox de etiquetas están rellenos: (si están vacíos no añadimos nada
            //a la lista de parámetros de etiquetas) 
            if (this.comboEtiquetasAND.SelectedItems.Count > 0 || this.comboEtiquetasOR.SelectedItems.Count > 0)
            {
                //tipo de entidad a la que están ligadas las etiquetas en la descripción en este caso
                vm.ListaParametrosTags.Add("PROJECT");
                //número de entidadesId a la que están ligadas estas etiquetas en la descripción, en
                //nuestro caso será solo una: Código obra.
                vm.ListaParametrosTags.Add("1");
                //número de etiquetas en el combo AND
                vm.ListaParametrosTags.Add(this.comboEtiquetasAND.SelectedItems.Count.ToString());
                //número de etiquetas en el combo OR
                vm.ListaParametrosTags.Add(this.comboEtiquetasOR.SelectedItems.Count.ToString());

                //número de etiquetas en el combo AND: si es mayor que 0 rellenar la lista con los
                //ids de las etiquetas AND separados por ',' 
                if (this.comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    // The index is 1-based, so the item is read at i - 1. Each selected item is
                    // cast to KeyValuePair<long, string>, and only its Key is used.
                    for (int i = 1; i <= this.comboEtiquetasAND.SelectedItems.Count; i++)
                    {

                        KeyValuePair<long, string> item = (KeyValuePair<long, string>)this.comboEtiquetasAND.SelectedItems[i - 1];
                        if (firstIteration)
                        {
                            andTags = item.Key.ToString();
                            firstIteration = false;
                        }
                        else
                        {
                            andTags = andTags + "," + item.Key.ToString();
                        }
                    }
                }
                // Added even when empty, so a non-empty parameter list always has six entries in
                // this order.
                vm.ListaParametrosTags.Add(andTags);


                //número de etiquetas en el combo OR: si es mayor que 0 rellenar la lista con los
                //ids de las etiquetas OR separados por ','
                if (this.comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset because the AND loop left the flag false; without this the OR string
                    // would start with a comma.
                    firstIteration = true;
                    for (int i = 1; i <= this.comboEtiquetasOR.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> item = (KeyValuePair<long, string>)this.comboEtiquetasOR.SelectedItems[i - 1];
                        if (firstIteration)
                        {
                            orTags = item.Key.ToString();
                            firstIteration = false;
                        }
                        else
                        {
                            orTags = orTags + ","+item.Key.ToString();
                        }
                    }
                }
                vm.ListaParametrosTags.Add(orTags);
            }
        }
               

        /// <summary>
        /// Clearing does not re-run the search; the old tag parameters stay in the view model until
        /// the next search rebuilds them.
        /// </summary>
        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasAND.SelectedItems.Clear();
                vm.LoadTags = 1;
                vm.loadTags();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }
        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasOR.SelectedItems.Clear();
                vm.LoadTags = 2;
                vm.loadTags(); 
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }
        
        /// <summary>
        /// Creating a project is left to the host, which handles ehBotonNuevoProyecto.
        /// </summary>
        private void buttonNueva_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ehBotonNuevoProyecto(sender, e);
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows the background, then asks the view model to load the selected project,
                // passing ehCargarProyecto as the callback. With no selection, it only shows an
                // information box.
                if (vm.ProyectoBCtlSelected != null)
                {
                    ehMostrarFondo(sender, e);
                    vm.CargarProyecto(ehCargarProyecto);
                }
                else
                {
                    ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(
                        Utility.Translator.Translate("Información"), 
                        Utility.Translator.Translate("No hay un proyecto seleccionado."),
                        BrickControl.Util.Constantes.InformMessageType.Info, 
                        BrickControl.Util.Constantes.InformMessageButton.Close);
                    wd.Show();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();    
            }
        }

        private void buttonEliminar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The busy flag during the delete is driven by the GridManager's BeforeRowsDeleted
                // and ConfirmDone events.
                vm.EliminarProyecto();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), ex.Message, BrickControl.Util.Constantes.InformMessageType.Error, BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }

        public void LoadProyectos()
        {
            vm.loadProyectos();
        }

        /// <summary>
        /// Passes the changed work and the action string to the view model so the list can be
        /// updated without a full reload.
        /// </summary>
        public void ActualizarListado(ObraBCtl objObraBCtl, string accion)
        {
            vm.ActualizarListado(objObraBCtl, accion);
        }

        public string Estado()
        {
            // Returns the key of the status combo's selected item.
            return vm.SelectionCombo.Key;
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // en caso de haber un video relacionado con esta pantalla, lo visualizamos
                if (UserInfo.FuncionesVideos != null && this.ScreenId != null && UserInfo.FuncionesVideos.ContainsKey(this.ScreenId))
                {
                    ZalvovexHyperlinkButton hlb = new ZalvovexHyperlinkButton();
                    hlb.NavigateUri = new Uri(UserInfo.FuncionesVideos[this.ScreenId]);                               
                    hlb.TargetName = "_blank";
                    hlb.OnClickPublic();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox wd = new ChWinZalvovexMessageBox(
                    Utility.Translator.Translate("Error"),
                    ex.Message,
                    BrickControl.Util.Constantes.InformMessageType.Info,
                    BrickControl.Util.Constantes.InformMessageButton.Close);
                wd.Show();
            }
        }


        #region IUserControlManager Members

        public bool Dispose()
        {
            // Releases nothing and always reports success.
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        #endregion

        public void regionalizar()
        {
            // Calls made before the first Loaded do nothing, so styling happens once the visual
            // tree exists.
            if (loaded) Estilos.Estilizar.recorrerControles(Content);
        }


        #region IUserControlManager Members


        public void cambiarAnimacionTileView()
        {
        }

        #endregion
    }
}
