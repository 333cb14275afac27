/*
 * A work-planning grid control that lists works through its view model. On the first Loaded it
 * wraps the grid and pager in a GridManager, hooks up the keyboard, search box, status combo,
 * paging, click and completion handlers, and loads data only if the current user's CargarDatosGrid
 * flag is set. Each search or status change first rebuilds the tag filter parameters from the AND
 * and OR tag combos, then calls reloadProyectos. Row double-clicks, F2, the edit button and clicks
 * on the hyperlink in the code column are passed to the host through CellDoubleClickEvent and
 * ButtonEditClickEvent. The view model's IsBusy flag is cleared when the grid manager confirms it
 * is done, or when loading is skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Auxiliares;
using System.Windows.Input;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Util;
using Zalvovex.Renrerix.Core.PresupuestosObra.Obras;
using Zalvovex.Renrerix.Core.PlanificacionObra.Gantt;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Planificacion
{
    public partial class UcPlanificacionGrid : UserControl, IUserControlManager
    {
        /// <summary>
        /// The view model is declared in XAML resources. Every handler here hands its data work to
        /// it, so it must be assigned before Loaded runs.
        /// </summary>
        private PlanificacionGridViewModel vm;
        //Si no se hace este booleano, la pagina se cargará dos veces, una cuando carga el tile view y otra cuando el sistema lo muestra
        private Boolean loaded;

        public String ScreenId { get; set; }

        /// <summary>
        /// Evento disparado cuando se hace doble click sobre celda
        /// </summary>
        public event EventHandler<GridManager.DoubleClickRowEventArgs> CellDoubleClickEvent;

        /// <summary>
        /// Raised by F2, by the edit button and by the code hyperlink. From F2 both sender and args
        /// are null; from the hyperlink the sender is this control and the args are null.
        /// </summary>
        public event EventHandler<RoutedEventArgs> ButtonEditClickEvent;

        #region Métodos
        public UcPlanificacionGrid()
        {
            try
            {
                //inicializo el formulario
                InitializeComponent();
                // The "ViewModel" resource exists only after InitializeComponent has run, so this
                // cast has to come after it.
                vm = (PlanificacionGridViewModel)Resources["ViewModel"];
                vm.init(Dispatcher, this.ScreenId);
                loaded = false;
            }
            catch (Exception exception)
            {
                // Construction errors go to the view model's InformException instead of
                // propagating to whoever creates the control.
                this.vm.InformException = exception;
            }
        }

        /// <summary>
        /// Inicializar la configuración del control
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                // Returning early keeps the handlers below from being subscribed twice; a second
                // subscription would make every key press, search or page change run twice.
                if (loaded) return;
                loaded = true;

                // LoadTags is set before each loadTags call: 0 on first load, 1 and 2 from the AND
                // and OR clear buttons.
                vm.LoadTags = 0;
                vm.loadTags();

                // This runs after loaded is set to true, because regionalizar does nothing while
                // loaded is false.
                this.regionalizar();
                this.textBoxSearch.KeyUp += new KeyEventHandler(textBoxSearch_KeyUp);
                this.KeyUp += new KeyEventHandler(UcProyectosGrid_KeyUp);
                this.cmbEstado.SelectionChanged += new SelectionChangedEventHandler(cmbEstado_SelectionChanged);
                // The manager built over xamWebGridProyectos is stored on the view model, so
                // initGrid and the later loads work on this grid and its pager.
                this.vm.GrdMgr = new GridManager(xamWebGridProyectos);
                this.vm.GrdMgr.PagerXamWebGrid = xamWebGridPager;

                this.vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);

                this.vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);

                this.vm.GrdMgr.Grid.CellClicked += new EventHandler<Infragistics.Controls.Grids.CellClickedEventArgs>(GrdMgr_CellClicked);
                this.vm.GrdMgr.ConfirmDone += new EventHandler(GrdMgr_ConfirmDone);

                this.vm.initGrid();

                // When the flag is off, the grid stays empty until the user searches or changes
                // the status.
                if (UserInfo.CurrentUser.CargarDatosGrid)
                {
                    this.vm.loadProyectos();
                }
            }
            catch (Exception exception)
            {
                this.vm.InformException = exception;
            }
        }

        /// <summary>
        /// Attached to the whole control, so F2 and F3 released in child controls also reach this
        /// handler as the routed KeyUp bubbles up.
        /// </summary>
        private void UcProyectosGrid_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.F2:
                    this.buttonEditar_Click(null, null);
                    break;
                case Key.F3:
                    // Unlike Enter in the search box, this path does not copy the box's text into
                    // vm.TextBoxSearchText here.
                    this.buttonSearch_Click(null, null);
                    break;
            }

        }

        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            // The tag list is rebuilt before every reload so it matches the combos at the moment
            // of the search.
            cargarListaParametrosTags();
            this.vm.reloadProyectos();
        }

        /// <summary>
        /// Fills ListaParametrosTags in a fixed order: "PROJECT", "1", the AND count, the OR count,
        /// the AND ids joined by commas, then the OR ids. If nothing is selected in either combo,
        /// the list stays empty. Example: AND keys 4 and 9 with no OR selection give
        /// ["PROJECT","1","2","0","4,9",""].
        /// </summary>
        private void cargarListaParametrosTags()
        {
            this.vm.ListaParametrosTags = new List<string>();
            string idsAND = "";
            string idsOR = "";

            // primero marks the first id, so commas go between ids and never in front of the first
            // one.
            bool primero = true;

            if (this.comboEtiquetasAND.SelectedItems.Count > 0 ||
                this.comboEtiquetasOR.SelectedItems.Count > 0)
            {
                this.vm.ListaParametrosTags.Add("PROJECT"); //TipoTags
                this.vm.ListaParametrosTags.Add("1"); //EstadoTags
                this.vm.ListaParametrosTags.Add(this.comboEtiquetasAND.SelectedItems.Count.ToString());  //Etiquetas AND
                this.vm.ListaParametrosTags.Add(this.comboEtiquetasOR.SelectedItems.Count.ToString());   //Etiquetas OR

                if (this.comboEtiquetasAND.SelectedItems.Count > 0)
                {
                    // A 1-based counter reads SelectedItems[i - 1]. Each selected item must be a
                    // KeyValuePair<long, string>, or the cast throws.
                    for (int i = 1; i <= this.comboEtiquetasAND.SelectedItems.Count; i++)
                    {
                        KeyValuePair<long, string> itemComboTag = ((KeyValuePair<long, string>)this.comboEtiquetasAND.SelectedItems[i - 1]);

                        if (primero)
                        {
                            idsAND = itemComboTag.Key.ToString();
                            primero = false;
                        }
                        else
                        {
                            idsAND = idsAND + "," + itemComboTag.Key.ToString();
                        }
                    }
                }
                // Added even when empty so the OR ids always sit at the same position in the list.
                this.vm.ListaParametrosTags.Add(idsAND);   //IdsTipoTag (AND)
                if (this.comboEtiquetasOR.SelectedItems.Count > 0)
                {
                    // Reset because the AND loop may have already set it to false.
                    primero = true;
                    for (int j = 1; j <= this.comboEtiquetasOR.SelectedItems.Count; j++)
                    {
                        KeyValuePair<long, string> itemComboTag = ((KeyValuePair<long, string>)this.comboEtiquetasOR.SelectedItems[j - 1]);

                        if (primero)
                        {
                            idsOR = itemComboTag.Key.ToString();
                            primero = false;
                        }
                        else
                        {
                            idsOR = idsOR + "," + itemComboTag.Key.ToString();
                        }
                    }
                }
                this.vm.ListaParametrosTags.Add(idsOR);   //IdsTipoTag (OR)
            }
        }

        private void buttonLimpiarComboEtiquetasAND_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasAND.SelectedItems.Clear();
                this.vm.LoadTags = 1;
                this.vm.loadTags();
            }
            catch (Exception exception)
            {
                // Errors here are shown in a translated message box, whereas Loaded reports them
                // through vm.InformException.
                ChWinZalvovexMessageBox c = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message, InformMessageType.ERROR, InformMessageButton.OK);
                c.Show();
            }
        }

        private void buttonLimpiarComboEtiquetasOR_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.comboEtiquetasOR.SelectedItems.Clear();
                this.vm.LoadTags = 2;
                this.vm.loadTags();
            }
            catch (Exception exception)
            {
                ChWinZalvovexMessageBox c = new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"), exception.Message, InformMessageType.ERROR, InformMessageButton.OK);
                c.Show();
            }
        }

        private void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            // Each pager change reloads through vm.loadProyectos.
            this.vm.loadProyectos();
        }

        private void textBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter copies the typed text into the view model before running the same search
                // as the button.
                this.vm.TextBoxSearchText = textBoxSearch.Text;
                buttonSearch_Click(null, null);
            }
        }

        private void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing the status also rebuilds the tag filter, so the reload keeps the current
            // tag selection.
            cargarListaParametrosTags();
            this.vm.reloadProyectos();
        }

        #endregion

        #region IUserControlManager Members
        /// <summary>
        /// Recargar el grid de tareas.
        /// </summary>
        public void loadProyectos()
        {
            // Called by the host through IUserControlManager. When loading is skipped, IsBusy is
            // cleared so the control is not left marked busy.
            if (UserInfo.CurrentUser.CargarDatosGrid)
            {
                this.vm.loadProyectos();
            }
            else
            {
                vm.IsBusy = false;
            }
        }

        #endregion
        #region Funciones para comunicar el TileView(MdiChild) con el MenuPrincipal

        private void buttonEditar_Click(object sender, RoutedEventArgs e)
        {
            // The null check stops raising the event from throwing when nobody has subscribed.
            if (this.ButtonEditClickEvent != null)
            {
                this.ButtonEditClickEvent(sender, e);
            }
        }
        #endregion

        private void GrdMgr_CellClicked(object sender, Infragistics.Controls.Grids.CellClickedEventArgs e)
        {
            // Only the code column is handled, and then only while the pointer is over its
            // hyperlink, so clicks elsewhere in the cell do not trigger edit.
            if (((Infragistics.Controls.Grids.CellBase)e.Cell).Column.Key == "DescripcionObra_CodigoObra")
            {
                HyperlinkButton hp = ((((Infragistics.Controls.Grids.CellBase)e.Cell).Control).Content as HyperlinkButton);
                if (hp.IsMouseOver)
                {
                    if (this.ButtonEditClickEvent != null)
                    {
                        this.ButtonEditClickEvent(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// El Backend nos informa de que ha terminado de hacer su trabajo, se desbloquea la franja informativa e interactiva.
        /// </summary>
        private void GrdMgr_ConfirmDone(object sender, EventArgs e)
        {
            this.vm.IsBusy = false;
        }

        /// <summary>
        /// Propagamos el evento
        /// </summary>
        private void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            if (this.CellDoubleClickEvent != null)
            {
                this.CellDoubleClickEvent(sender, e);
            }
        }

        private void buttonAyuda_Click(object sender, RoutedEventArgs e)
        {

        }

        public ObraBCtl getProyectoSeleccionado()
        {
            return this.vm.getProyectoSeleccionado();
        }

        public void actualizarListado(PlanningVersiones objPlanning)
        {
            this.vm.actualizarListado(objPlanning);
        }

        public String Estado()
        {
            // Returns the Key of the pair currently selected in the status combo.
            return this.vm.SelectionCombo.Key;
        }

        #region IUserControlManager Members

        public bool Dispose()
        {
            // Always returns true; nothing is released here.
            return true;
        }

        public String getName()
        {
            return Name;
        }
        #endregion


        #region regionalizar
        /// <summary>
        /// Translates the controls only once loaded is true, so the call in Loaded works only
        /// because it follows the assignment of loaded.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                try
                {
                    //Comprueba todos los controles heredados de "ContentControl" y modifica su "Resource" traduciéndola
                    Estilizar.recorrerControles(this.Content);
                }
                catch (Exception exception)
                {
                    // Rethrows unchanged; when called from Loaded, the error ends up in
                    // vm.InformException.
                    throw;
                }
            }
        }
        #endregion
    }
}
