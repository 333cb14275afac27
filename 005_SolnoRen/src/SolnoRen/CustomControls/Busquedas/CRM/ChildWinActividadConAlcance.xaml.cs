/*
 * A dialog for searching and editing a paged grid of classification records, filtered by a
 * classification type and an optional scope, that returns a chosen row to its caller. The
 * constructor takes the view model from the window resources and gives it the type and scope. It
 * then puts a GridManager over the grid and pager and wires every trigger that reloads data: the
 * Enter key, grid confirmation, paging and the state combo. A double-click on a row closes the
 * window and hands ConfirmDone to the view model. Handler errors become translated messages in
 * vm.MsgException.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Presentation.GridManager;
using Utility;


namespace SolnoRen.CustomControls.Busquedas.CRM
{
    public partial class ChildWinActividadConAlcance : ChildWindow
    {
        /// <summary>
        /// View model shared by every handler; it holds the filter values, the grid manager and the
        /// message properties.
        /// </summary>
        SearchActividadConAlcanceViewModel vm;
        /// <summary>
        /// Set to true on the first Loaded; it blocks repeat initialization and gates regionalizar.
        /// </summary>
        private bool loaded;

        /// <summary>
        /// This event is never raised here; it is passed to vm.aceptar when a row is
        /// double-clicked.
        /// </summary>
        public event EventHandler ConfirmDone;

        public ChildWinActividadConAlcance(string tipoClasificacion, bool aplicarAlcance, string alcance)
        {
            InitializeComponent();
            // InitializeComponent must run first so Resources holds the "ViewModel" entry; if that
            // entry is missing or of another type, the cast throws.
            vm = (SearchActividadConAlcanceViewModel)this.Resources["ViewModel"];
            vm.init(this.Dispatcher);
            // These three values must be set before initColumnaAlcance, initGrid and
            // establecerTitulo, because establecerTitulo reads them.
            vm.TipoClasificacion = tipoClasificacion;
            vm.AplicarAlcance = aplicarAlcance;
            vm.Alcance = alcance;
            vm.GrdMgr = new GridManager(objXamWebGrid);
            vm.GrdMgr.PaginationGridManager += new GridManager.GridManagerPagination(GrdMgr_PaginationGridManager);
            vm.initColumnaAlcance();
            vm.initGrid(PagerXamWebGrid);
            // After the grid manager confirms, the search runs again and goes back to the first
            // page.
            vm.GrdMgr.ConfirmDone +=new EventHandler(GrdMgr_ConfirmDone);
            vm.GrdMgr.Grid.RowAdding += new EventHandler<Infragistics.Controls.Grids.CancellableRowAddingEventArgs>(Grid_RowAdding);
            vm.GrdMgr.GridDoubleClickRow += new GridManager.GridDoubleClickRowEventHandler(GrdMgr_GridDoubleClickRow);
            this.objZalvovexTextBoxBuscar.KeyUp += new KeyEventHandler(objZalvovexButtonBuscar_KeyUp);
            this.establecerTitulo();
            this.loaded = false;
        }
        void GrdMgr_ConfirmDone(object sender, System.EventArgs e)
        {
            button_search_Click(null, null);
        }

        void Grid_RowAdding(object sender, Infragistics.Controls.Grids.CancellableRowAddingEventArgs e)
        {
            try
            {
                // If initClases throws, the row add is not cancelled; only a translated message is
                // shown.
                vm.initClases(e.Row.Data);
            }
            catch (Exception ex) { vm.MsgException = Translator.Translate("Error al insertar"); }

        }

        void objZalvovexButtonBuscar_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.button_search_Click(null, null);
            }
        }

        private void button_search_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Resetting first makes a new search start at the first page, while the paging
                // handler loads without a reset.
                vm.resetPagination();
                vm.loadDatosGrid();
            }
            catch (Exception ex) { vm.MsgException = Translator.Translate("Error al buscar"); }
        }

        private void button_save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Nothing happens when the grid reports no changes. If confirmar throws, the catch
                // turns IsBusy back off.
                if (vm.GrdMgr.HasDataChanged)
                {
                    vm.IsBusy = true;
                    vm.confirmar();
                }
            }
            catch (Exception ex) { vm.IsBusy = false; vm.MsgException = Translator.Translate("Error al confirmar"); }
        }

        /// <summary>
        /// PageIndex is ignored, and the load runs without resetting pagination.
        /// </summary>
        void GrdMgr_PaginationGridManager(object sender, int PageIndex)
        {
            try
            {
                vm.loadDatosGrid();
            }
            catch (Exception ex) { vm.MsgException = Translator.Translate("Error al buscar"); }
        }

        void GrdMgr_GridDoubleClickRow(object sender, GridManager.DoubleClickRowEventArgs e)
        {
            // On a ChildWindow, setting DialogResult closes the dialog; vm.aceptar then receives
            // the ConfirmDone handlers.
            this.DialogResult = true;
            this.vm.aceptar(ConfirmDone);
        }

        /// <summary>
        /// Styling is applied only after the first Loaded, so earlier calls do nothing.
        /// </summary>
        public void regionalizar()
        {
            try
            {
                if (this.loaded)
                    Estilizar.recorrerControles((UIElement)this.Content);
            }
            catch (Exception ex) { vm.InformException = ex; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Loaded can fire more than once; the flag keeps the combo handler from being
                // added twice.
                if (!this.loaded)
                {
                    this.loaded = true;
                    cmbEstado.SelectionChanged += cmbEstado_SelectionChanged;
                    regionalizar();
                    // The grid fills itself only when this user setting is on; otherwise it stays
                    // empty until a search.
                    if (Zalvovex.BrickControl.Presentation.Util.UserData.AutoLoadGrid)
                        vm.loadDatosGrid();
                }
            }
            catch (Exception ex) { vm.MsgException = Translator.Translate("Error al abrir formulario"); }
           
        }

        void cmbEstado_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.resetPagination();
            vm.loadDatosGrid();
        }

        private void objXamWebGrid_RowEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingRowEventArgs e)
        {
            try
            {
                // Only the add-new row passes its data to setSelectedObject; editing an existing
                // row does nothing here.
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    vm.setSelectedObject(e.Row.Data);
                }
            }
            catch(Exception ex) {vm.MsgException = Translator.Translate("Error interno"); }
        }

        /// <summary>
        /// The title is built as "type &gt; scope". For example, ACTIVIDAD_TIPO with AplicarAlcance
        /// true and Alcance "EVE" gives the translated "Tipos de Actividades &gt; Eventos". A scope
        /// code other than TAR, LLA or EVE leaves the title ending in " &gt; ", and an unknown type
        /// leaves it empty.
        /// </summary>
        private void establecerTitulo()
        {
            this.Title = string.Empty;
            if (vm.TipoClasificacion == "ACTIVIDAD_TIPO")
            {
                this.Title = Translator.Translate("Tipos de Actividades");
                this.Title = this.Title + " > ";
                    
                if(vm.AplicarAlcance)
                {
                    if(vm.Alcance == "TAR")
                    {
                        this.Title = this.Title + Translator.Translate("Tareas");
                    }
                    if(vm.Alcance == "LLA")
                    {
                         this.Title = this.Title + Translator.Translate("Lamadas");
                    }
                    if(vm.Alcance == "EVE")
                    {
                        this.Title = this.Title + Translator.Translate("Eventos");
                    }
                }
                else
                {
                    this.Title = this.Title + Translator.Translate("Todas");
                }
            }
            // Same scheme as the ACTIVIDAD_TIPO branch, using the translated "Motivos completado"
            // as the prefix.
            if (vm.TipoClasificacion == "ACTIVIDAD_MOTIVO")
            {
                this.Title = Translator.Translate("Motivos completado");
                this.Title = this.Title + " > ";
                if(vm.AplicarAlcance)
                {
                     if(vm.Alcance == "TAR")
                    {
                        this.Title = this.Title + Translator.Translate("Tareas");
                    }
                    if(vm.Alcance == "LLA")
                    {
                         this.Title = this.Title + Translator.Translate("Lamadas");
                    }
                    if(vm.Alcance == "EVE")
                    {
                        this.Title = this.Title + Translator.Translate("Eventos");
                    }
                }
                else
                {
                    this.Title = this.Title + Translator.Translate("Todas");
                }
            }
        }
    }
}
