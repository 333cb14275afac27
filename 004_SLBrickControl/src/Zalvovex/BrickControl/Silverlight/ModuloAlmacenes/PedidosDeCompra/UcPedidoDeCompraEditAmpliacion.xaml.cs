/*
 * Edits the extension lines (PedidoDeCompraAmp) of a purchase order in an Infragistics XamGrid.
 * The view model comes from the control's XAML resources. init wraps the grid in a GridManager,
 * hooks the selection and edit events, and then lets the view model set up the grid. When a cell
 * leaves edit mode, the extension number is made positive and checked for zero and for duplicates
 * among new and persisted extensions; the row's error flags and row-selector look are updated to
 * match. Cancelling the add-new row resets its object. The remaining public methods forward
 * loading, saving, validation and key updates to the view model.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;
using Zalvovex.BrickControl.Silverlight.Estilos;
using Zalvovex.BrickControl.Silverlight.MenuPrincipal.Manager;
using Zalvovex.BrickControl.Presentation.GridManager;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.Renrerix.Core.Almacenes;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core;
using System.Windows.Controls.Primitives;

namespace Zalvovex.BrickControl.Silverlight.ModuloAlmacenes.PedidosDeCompra
{
    public partial class UcPedidoDeCompraEditAmpliacion : UserControl
    {
        /// <summary>
        /// Created from the "ViewModel" resource in the constructor, so it exists before init. Its
        /// GrdMgr stays null until init runs.
        /// </summary>
        public PedidoDeCompraEditAmpliacionViewModel vm;
        bool loaded;
        /// <summary>
        /// Replaced wholesale on each selection change with the data objects of the newly selected
        /// rows.
        /// </summary>
        List<Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraAmp> selectedRows;

        /// <summary>
        /// Returns null before init, because GrdMgr is only created there.
        /// </summary>
        public Zalvovex.BrickControl.Presentation.GridManager.GridManager GrdMgrAmpliaciones
        {
            get
            {
                return vm.GrdMgr;
            }
        }

        public UcPedidoDeCompraEditAmpliacion()
        {
            InitializeComponent();
            // The direct cast throws if the resource is missing or of another type.
            vm = (PedidoDeCompraEditAmpliacionViewModel)this.Resources["ViewModel"];
            vm.init(Dispatcher, ScreenId);
            loaded = false;
        }


        public void init()
        {
            
            // init must run before objectToScreen, existenCambiosEnAmpliaciones and
            // GrdMgrAmpliaciones can do anything useful, since all of them depend on GrdMgr.
            vm.GrdMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(xamGridAmpliaciones);
            vm.GrdMgr.Grid.SelectedRowsCollectionChanged += new EventHandler<SelectionCollectionChangedEventArgs<SelectedRowsCollection>>(Grid_SelectedRowsCollectionChanged);
            vm.GrdMgr.Grid.CellExitingEditMode += new EventHandler<ExitEditingCellEventArgs>(Grid_CellExitingEditMode);
            vm.GrdMgr.Grid.RowExitingEditMode += new EventHandler<ExitEditingRowEventArgs>(Grid_RowExitingEditMode);

            // Runs after the handlers are attached, so any edits the grid setup raises already go
            // through them.
            vm.initGridLineas();
        }

        /// <summary>
        /// Validates the extension number when a cell edit is committed. Cancelled edits, and cells
        /// without a row, are ignored. Example: typing -3 stores 3. On the add-new row, an existing
        /// number or 0 adds an error message. On a row still in New state, a clash with a persisted
        /// extension marks it duplicated; 0 restores the previous value; a clash with another new
        /// extension marks it duplicated only when the view model reports that number as the
        /// duplicate. Every other case clears the row's errors.
        /// </summary>
        void Grid_CellExitingEditMode(object sender, ExitEditingCellEventArgs e)
        {
            try
            {
                // The other steps read the row data without a null check, so the row must hold a
                // PedidoDeCompraAmp.
                if (e.Cell != null && e.Cell.Row != null && !e.EditingCanceled)
                {
                    PedidoDeCompraAmp pedidoDeCompraAmp = e.Cell.Row.Data as PedidoDeCompraAmp;
                    // Negative numbers are stored as positive before any check, so -5 is validated
                    // as 5.
                    pedidoDeCompraAmp.NroAmpliacion = Math.Abs(pedidoDeCompraAmp.NroAmpliacion);

                    // The add-new row is checked against the view model's isExisteNroAmpliacion,
                    // while rows already added use the persisted and new-extension checks below.
                    if (e.Cell.Row is AddNewRow)
                    {
                        // Clears earlier messages so a duplicate error from a previous value does
                        // not stay once the number changes.
                        pedidoDeCompraAmp.CleanExternalErrors();
                        if (vm.isExisteNroAmpliacion(pedidoDeCompraAmp))
                        {
                            pedidoDeCompraAmp.AddExternalError("", Utility.Translator.Translate("Número de ampliación ya existe."));
                            // IsValid re-evaluates the object with the added error before the row
                            // selector is refreshed.
                            pedidoDeCompraAmp.IsValid();
                            //Actualiza el símbolo del estado del objeto seleccionado
                            this.vm.GrdMgr.setRowSelector(e.Cell.Row as Row);
                        }
                        else if (pedidoDeCompraAmp.NroAmpliacion == 0)
                        {
                            pedidoDeCompraAmp.AddExternalError("", Utility.Translator.Translate("Número de ampliación no es válido."));
                            pedidoDeCompraAmp.IsValid();
                            this.vm.GrdMgr.setRowSelector(e.Cell.Row as Row);
                        }
                        else
                        {
                            pedidoDeCompraAmp.IsValid();
                            this.LimpiarCelda(e);
                        }
                    }
                    else if (pedidoDeCompraAmp.PersistenceState == PersistenceStateEnum.New)
                    {
                        // A number already saved for this order takes priority over the zero and
                        // new-duplicate checks.
                        if (vm.existeAmpliacionPersistida(pedidoDeCompraAmp.NroAmpliacion))
                        {
                            pedidoDeCompraAmp.IsDuplicated = true;
                            this.vm.GrdMgr.setRowSelector(e.Cell.Row as Row);
                        }
                        else if (pedidoDeCompraAmp.NroAmpliacion == 0)
                        {
                            // The cell still holds the value from before this edit, so typing 0
                            // reverts to it. Convert.ToInt16 throws for values outside the Int16
                            // range, and the catch below reports that to the view model.
                            int valorOriginal = Convert.ToInt16(e.Cell.Value);
                            e.NewValue = valorOriginal;
                            pedidoDeCompraAmp.NroAmpliacion = valorOriginal;
                            this.LimpiarCelda(e);
                        }
                        else if (vm.existeAmpliacionNueva(pedidoDeCompraAmp.NroAmpliacion) && vm.ampliacionDuplicada() == pedidoDeCompraAmp.NroAmpliacion)
                        {
                            pedidoDeCompraAmp.IsDuplicated = true;
                            this.vm.GrdMgr.setRowSelector(e.Cell.Row as Row);
                        }
                        else
                        {
                            this.LimpiarCelda(e);
                        }
                    }
                    else
                    {
                        // Rows that are no longer in New state only get their error state cleared;
                        // their number is not checked.
                        this.LimpiarCelda(e);
                    }
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Resets the row's data object to a valid, normal-display state and restores the default
        /// row-selector style.
        /// </summary>
        private void LimpiarCelda(ExitEditingCellEventArgs e)
        {
            PedidoDeCompraAmp pedidoDeCompraAmp = e.Cell.Row.Data as PedidoDeCompraAmp;
            pedidoDeCompraAmp.IsValid();
            pedidoDeCompraAmp.CleanBrokenrules();
            pedidoDeCompraAmp.CleanExternalErrors();
            pedidoDeCompraAmp.IsDuplicated = false;
            pedidoDeCompraAmp.IsInvalid = false;
            pedidoDeCompraAmp.IsLocalDuplicated = false;
            pedidoDeCompraAmp.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Normal;
            // Setting the style to null first makes the next assignment a real change, so the
            // selector cell drops any error look.
            e.Cell.Row.Cells[this.vm.GrdMgr.Grid.Columns.RowSelectorColumn].Style = null;
            e.Cell.Row.Cells[this.vm.GrdMgr.Grid.Columns.RowSelectorColumn].Style = Application.Current.Resources["StyleRowSelectorCellControl"] as Style;
        }


        /// <summary>
        /// When the user cancels the add-new row, that row's object is reset so stale errors do not
        /// carry over to the next new row.
        /// </summary>
        void Grid_RowExitingEditMode(object sender, ExitEditingRowEventArgs e)
        {
            try
            {
                if (e.EditingCanceled && e.Row is AddNewRow)
                {
                    PedidoDeCompraAmp pedidoDeCompraAmp = e.Row.Data as PedidoDeCompraAmp;
                    // Sets NroAmpliacion to -1 before clearing the error flags.
                    pedidoDeCompraAmp.NroAmpliacion = -1;
                    pedidoDeCompraAmp.IsValid();
                    pedidoDeCompraAmp.CleanBrokenrules();
                    pedidoDeCompraAmp.CleanExternalErrors();
                    pedidoDeCompraAmp.IsDuplicated = false;
                    pedidoDeCompraAmp.IsInvalid = false;
                    pedidoDeCompraAmp.IsLocalDuplicated = false;
                    pedidoDeCompraAmp.DisplayState = Zalvovex.Renrerix.Core.DisplayStateEnum.Normal;
                    e.Row.Cells[this.vm.GrdMgr.Grid.Columns.RowSelectorColumn].Style = null;
                    e.Row.Cells[this.vm.GrdMgr.Grid.Columns.RowSelectorColumn].Style = Application.Current.Resources["StyleRowSelectorCellControl"] as Style;
                }

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        /// <summary>
        /// Same run-once styling as elsewhere, but errors are shown in a ChWinZalvovexMessageBox
        /// with an error type.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!loaded)
                {
                    loaded = true;
                    this.regionalizar();
                }
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox MessageBox =
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                        ex.Message, InformMessageType.Error);
                MessageBox.Show();
            }
        }

        /// <summary>
        /// Tracks the current selection as domain objects rather than grid rows.
        /// </summary>
        private void Grid_SelectedRowsCollectionChanged(object sender,
            SelectionCollectionChangedEventArgs<Infragistics.Controls.Grids.SelectedRowsCollection> e)
        {
            try
            {
                // The as cast yields null entries for rows whose data is not a PedidoDeCompraAmp.
                this.selectedRows = e.NewSelectedItems.Select(r => r.Data as PedidoDeCompraAmp).ToList();
            }
            catch (Exception ex)
            {
                ChWinZalvovexMessageBox MessageBox =
                    new ChWinZalvovexMessageBox(Utility.Translator.Translate("Error"),
                        ex.Message, InformMessageType.Error);
                MessageBox.Show();
            }
        }


        /// <summary>
        /// Fills defaults on the given row's object through the view model. It does nothing if the
        /// row's data is not a PedidoDeCompraAmp. activeRow itself must not be null.
        /// </summary>
        public void setValoresPorDefecto(Row activeRow, 
            string codEmpresa, long nroCorrelativo, Zalvovex.Renrerix.Core.Almacenes.PedidoDeCompraAmp ultPedidoDeCompraAmp)
        {
            PedidoDeCompraAmp pedidoDeCompraAmp = activeRow.Data as PedidoDeCompraAmp;
            if (pedidoDeCompraAmp != null)
            {
                vm.setValoresPorDefecto(pedidoDeCompraAmp, codEmpresa, nroCorrelativo,ultPedidoDeCompraAmp);
            }
        }

        public void actualizarValoresClaveEnLineas(EmpresaBCtl empresaBCtl)
        {
            vm.actualizarValoresClaveEnAmpliaciones(empresaBCtl);
        }

        /// <summary>
        /// Reports false before init, because GrdMgr is null until then.
        /// </summary>
        public bool existenCambiosEnAmpliaciones()
        {
            return (vm.GrdMgr != null && vm.GrdMgr.HasDataChanged);
        }

        public BusinessContainer<PedidoDeCompraAmp> getExtensiones()
        {
            return vm.Extensiones;
        }

        public bool isValidAmpliaciones(out string error)
        {
            return vm.isValidAmpliaciones(out error);
        }


        public void objectToScreen(PedidoDeCompra pedidoDeCompra)
        {
            // Ignored before init, whereas screenToObject below has no such guard.
            if (vm.GrdMgr != null)
            {
                vm.objectToScreen(pedidoDeCompra);
            }
        }

        public void screenToObject(ref PedidoDeCompra pedidoDeCompra)
        {
            vm.screenToObject(ref pedidoDeCompra);
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first descendant whose runtime type is
        /// exactly type; subclasses do not match. Returns null when nothing matches.
        /// </summary>
        object getControl(DependencyObject dependencyObject, Type type)
        {
            object result = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dependencyObject); i++)
            {
                // Non-matching children are searched recursively, and the loop stops at the first
                // non-null result.
                if (VisualTreeHelper.GetChild(dependencyObject, i).GetType() != type)
                {
                    result = getControl(VisualTreeHelper.GetChild(dependencyObject, i), type);
                }
                else
                {
                    result = VisualTreeHelper.GetChild(dependencyObject, i);
                }
                if (result != null) break;
            }

            return result;
        }

        /// <summary>
        /// Reports success without releasing anything.
        /// </summary>
        public bool Dispose()
        {
            return true;
        }

        public string getName()
        {
            return this.Name;
        }

        /// <summary>
        /// Does nothing until Loaded has set loaded, then restyles the content through
        /// Estilizar.recorrerControles.
        /// </summary>
        public void regionalizar()
        {
            if (loaded)
            {
                Estilizar.recorrerControles(this.Content);
            }
        }

        /// <summary>
        /// The constructor passes this value to vm.init at construction time.
        /// </summary>
        public string ScreenId { get; set; }

    }
}
