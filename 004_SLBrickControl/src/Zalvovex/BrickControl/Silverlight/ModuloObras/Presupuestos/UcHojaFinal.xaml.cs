/*
 * Runs the final-sheet grid of PresupuestoFinal lines, leaving loading, totals, deletion and
 * saving to a HojaFinalViewModel taken from the control's resources. The constructor wires the
 * grid manager, the grid's edit-mode events, the view model's end-of-save event and the VAT type
 * selector, and load must then be called to fill the grid. When a cell starts editing, the columns
 * that may change are chosen from the row's line number and operator. Leaving a calculation cell
 * or a numeric editor triggers a recalculation. Handler exceptions are handed to
 * vm.InformException instead of being rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Core.Comunes;
using Zalvovex.Renrerix.Core.PresupuestosObra.Presupuestos;

namespace Zalvovex.BrickControl.Silverlight.ModuloObras.Presupuestos
{
    public partial class UcHojaFinal : UserControl
    {
        /// <summary>
        /// This is the same instance declared in the XAML resources, so bindings and code-behind
        /// share its state.
        /// </summary>
        private HojaFinalViewModel vm;

        public UcHojaFinal()
        {

            InitializeComponent();

            vm = (HojaFinalViewModel)this.Resources["ViewModel"];
            // The view model is initialised with the dispatcher before its grid manager is
            // assigned and before events are hooked to it.
            vm.init(this.Dispatcher);
            vm.GridMgr = new Zalvovex.BrickControl.Presentation.GridManager.GridManager(this.grid);
            vm.GridMgr.BeforeRowsDeleted += new Zalvovex.BrickControl.Presentation.GridManager.GridManager.BeforeRowsDeleteEventHandler(GridMgr_BeforeRowsDeleted);
            grid.CellEnteringEditMode += new EventHandler<Infragistics.Controls.Grids.BeginEditingCellEventArgs>(grid_CellEnteringEditMode);
            grid.CellExitedEditMode += new EventHandler<Infragistics.Controls.Grids.CellExitedEditingEventArgs>(grid_CellExitedEditMode);
            vm.EndSave += new System.EventHandler(vm_EndSave);
            ucCodeDescriptionTipoIva.OnSelect += new System.EventHandler(ucCodeDescriptionTipoIva_OnSelected);
            estilizar();

        }

        public void load(string obra, string presupuesto, int precision)
        {
            // The grid is configured with the work, budget and decimal precision before the data
            // is loaded.
            vm.initGrid(obra, presupuesto, precision);
            vm.load();

        }


        public void estilizar()
        {
            Zalvovex.BrickControl.Silverlight.Estilos.Estilizar.recorrerControles(this.Content);
        }



        private void ucCodeDescriptionTipoIva_OnSelected(object sender, EventArgs e)
        {
            try
            {
                // If the sender is not a CodeDescription, this is null and the resulting exception
                // is reported through InformException.
                CodeDescription ucCodDesc = sender as CodeDescription;

                vm.loadIva(ucCodDesc.SelectedObject as TipoIva);

                

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void lineXamWebEditor_LostFocus(object sender, RoutedEventArgs e)
        {

            try
            {
                vm.recalcularTotalPresupuesto();

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }


        private void grid_CellEnteringEditMode(object sender, Infragistics.Controls.Grids.BeginEditingCellEventArgs e)
        {
            string sKey;
            try
            {
                if (e.Cell != null)
                {

                    PresupuestoFinal p = (PresupuestoFinal)e.Cell.Row.Data;

                    sKey = e.Cell.Column.Key;

                    // The line-number column is always read-only; the checks below still run
                    // because nothing returns here.
                    if (sKey == "FinLNum")
                    {
                        e.Cancel = true;
                    }
                    

                    if (p.FinLNum == 1)
                    {
                        sKey = e.Cell.Column.Key;
                        if (sKey == "FinLin1" || sKey == "FinOpe" || sKey == "FinLin2" || sKey == "FinPor" || sKey == "FinTot")
                        {
                            e.Cancel = true;
                        }

                    }
                    else
                    {
                        // On every other line, the columns that are locked depend on the line's
                        // operator.
                        sKey = p.FinOpe;
                        switch (sKey)
                        {
                            // For a percentage line, the second operand and the total are locked.
                            // FinLin2 is reset to 0 whenever any cell of the row enters edit mode,
                            // even if that edit is cancelled.
                            case "%":
                                sKey = e.Cell.Column.Key;

                                if (sKey == "FinLin2" || sKey == "FinTot")
                                {
                                    e.Cancel = true;
                                }
                                p.FinLin2 = 0;
                                break;
                            // For "|", both operands and the percentage are locked and zeroed,
                            // which leaves the total as the only editable figure.
                            case "|":
                                sKey = e.Cell.Column.Key;
                                if (sKey == "FinPor" || sKey == "FinLin1" || sKey == "FinLin2")
                                {
                                    e.Cancel = true;
                                }
                                p.FinPor = 0;
                                p.FinLin1 = 0;
                                p.FinLin2 = 0;

                                break;
                            // For addition, subtraction and multiplication, both operands are
                            // editable, and the percentage and total are locked.
                            case "-":
                            case "+":
                            case "*":
                                sKey = e.Cell.Column.Key;

                                if (sKey == "FinPor" || sKey == "FinTot")
                                {
                                    e.Cancel = true;
                                }
                                break;
                            case "/":
                                sKey = e.Cell.Column.Key;

                                if (sKey == "FinPor" || sKey == "FinTot")
                                {
                                    e.Cancel = true;
                                }
                                break;
                            // A null or unknown operator locks nothing beyond the line-number
                            // column.
                            default:
                                break;
                        }
                    }
                }
                    

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }

        private void grid_CellExitedEditMode(object sender, Infragistics.Controls.Grids.CellExitedEditingEventArgs e)
        {

            try
            {
                if (e.Cell != null)
                {


                    string sKey = e.Cell.Column.Key;
                    // Only the calculation columns trigger a recalculation, so editing the text
                    // column does not.
                    if (sKey == "FinOpe" || sKey == "FinLin1" || sKey == "FinPor" || sKey == "FinLin2" || sKey == "FinTot")
                    {
                        vm.recalcularTotales();
                    }
                }
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }
        }



        private void GridMgr_BeforeRowsDeleted(object sender, Presentation.GridManager.GridManager.CancellableRowsEventArgs e)
        {
            try
            {
                // The selected rows are gathered for the view model, which decides whether they
                // can be removed.
                BusinessContainer<PresupuestoFinal> container = new BusinessContainer<PresupuestoFinal>();

                foreach (Infragistics.Controls.Grids.Row item in e.Rows)
                {
                    container.Add((PresupuestoFinal)item.Data);
                }

                // When the view model refuses, the grid deletion is cancelled and the user is told
                // that some of the lines are referenced elsewhere.
                if (!vm.delete(container))
                {
                    e.Cancel = true;
                    (new Zalvovex.BrickControl.Presentation.Controls.ChWinZalvovexMessageBox(Utility.Translator.Translate("Información"), Utility.Translator.Translate("No es posible borrar las líneas seleccionadas, alguna de las mismas es referenciada por otra Línea o por el cálculo de Hoja Final."), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Exclamation, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.OK)).Show();
                }



            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }




        }

        private void objZalvovexButtonGuardar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Records whether a VAT type is selected, so the view model has that state at save
                // time.
                vm.bIvaOK = ucCodeDescriptionTipoIva.existsSelectedCode();


                vm.save();
            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }

        /// <summary>
        /// Closes the hosting dialog with a true result. Parent must be a ChildWindow, and this
        /// handler has no try block.
        /// </summary>
        private void vm_EndSave(object sender, System.EventArgs e)
        {
            ((ChildWindow)this.Parent).DialogResult= true;
        }

        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                vm.addNuevaLinea();

                // Assumes that addNuevaLinea appended the new line as the grid's last row, and
                // opens its text cell for typing.
                Infragistics.Controls.Grids.Cell c = vm.GridMgr.Grid.Rows[vm.GridMgr.Grid.Rows.Count - 1].Cells["FinLit"] as Infragistics.Controls.Grids.Cell;
                vm.GridMgr.Grid.EnterEditMode(c);

            }
            catch (Exception ex)
            {
                vm.InformException = ex;
            }

        }

        private void lineXamWebEditor_GotFocus(object sender, RoutedEventArgs e)
        {
            Infragistics.Controls.Editors.XamNumericInput x = sender as Infragistics.Controls.Editors.XamNumericInput;
            // Selecting the whole value on focus means typing replaces it. The sender must be a
            // XamNumericInput.
            x.SelectAll();
        }
    }
}
