/*
 * Handles editing in an Infragistics grid. It moves keyboard focus into cell editors, attaches
 * key, click and selection handlers to each editor as it opens, and passes clicks and selections
 * on through the manager's own events. It also gates edit mode on read-only, key-column and
 * duplicate rules, and validates cells and add-new rows as editing ends. The fields `row`, `cell`,
 * `editor`, `previousActiveCell`, `newActiveCell` and `DatePickerContexts` carry state between the
 * grid events. Several steps go through `Dispatcher.BeginInvoke` so they run after the grid has
 * finished its own focus and layout work.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Presentation.Util;
using System.Windows.Input;
using Infragistics.Collections;
using Infragistics.Controls.Editors;
using Utility;

namespace Zalvovex.BrickControl.Presentation.GridManager
{
    public partial class GridManager
    {
        /// <summary>
        /// Does not open an editor itself. It finds the editor already placed in the active cell
        /// and moves keyboard focus into it. Group-by cells are skipped.
        /// </summary>
        public void PutActiveCellIntoEditMode()
        {
            try
            {
                if (Grid.ActiveCell != null && Grid.ActiveCell.Control != null && !(Grid.ActiveCell.Control is Infragistics.Controls.Grids.Primitives.GroupByCellControl))
                {
                    // The cell content may be a panel (`System.Windows.Controls.Grid`) holding an
                    // input plus an optional button, a bare `TextBox`, or a `XamNumericInput`.
                    // Each shape is handled below.
                    object element = ((Infragistics.Controls.Grids.CellControl)(Grid.ActiveCell.Control)).Content;
                    if (element is System.Windows.Controls.Grid)
                    {
                        var grid = element as System.Windows.Controls.Grid;
                        if (grid.Children[0] is TextBox)
                        {
                            var input = grid.Children[0] as TextBox;
                            // Focus is queued on the dispatcher so it runs after the grid's
                            // current input and layout pass, which could otherwise take focus
                            // back.
                            input.Dispatcher.BeginInvoke(() =>
                            {
                                input.Focus();
                                input.SelectAll();
                            });
                        }
                        if (grid.Children[0] is ComboBox)
                        {
                            var combo = grid.Children[0] as ComboBox;
                            // A combo box is focused on the add-new row, when it has no Tag, or
                            // when its Tag is "focus_combobox". On an existing row, any other Tag
                            // leaves focus where it is.
                            if (Grid.ActiveCell.Row is Infragistics.Controls.Grids.Primitives.AddNewRow || combo.Tag == null || combo.Tag.ToString() == "focus_combobox")
                            {
                                combo.Dispatcher.BeginInvoke(() =>
                                {
                                    combo.Focus();
                                });
                            }
                        }
                        // Requests are queued in order, so on an existing row whose combo has no
                        // Tag and whose button is tagged "focus_button", the combo is focused
                        // first and the button last, and the button ends up with focus.
                        if (grid.Children.Count > 1 && grid.Children[1] is Button)
                        {
                            var boton = grid.Children[1] as Button;
                            if (!(Grid.ActiveCell.Row is Infragistics.Controls.Grids.Primitives.AddNewRow) && boton.Tag != null && boton.Tag.ToString() == "focus_button")
                            {
                                boton.Dispatcher.BeginInvoke(() =>
                                {
                                    boton.Focus();
                                });
                            }
                        }
                    }
                    if (element is System.Windows.Controls.TextBox)
                    {
                        var input = element as System.Windows.Controls.TextBox;
                        input.Dispatcher.BeginInvoke(() =>
                        {
                            input.Focus();
                            input.SelectAll();
                        });
                    }
                    else if (element is Infragistics.Controls.Editors.XamNumericInput)
                    {
                        var input = element as Infragistics.Controls.Editors.XamNumericInput;
                        // Unlike the other branches, the numeric editor is selected at once rather
                        // than through the dispatcher.
                        input.SelectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported and then shown to the user as a translated focus-error
                // message.
                NotifyErrorsHelper.NotifyException(ex);
                ShowMessage(
                    Translator.Translate(("GridManager")),
                    Translator.Translate("Error de Foco"),
                    InformMessageType.Error,
                    InformMessageButton.Ok);
            }
        }

        /// <summary>
        /// Runs before a cell's editor opens. It can veto the edit, and it flushes the previously
        /// tracked row when editing moves to another row.
        /// </summary>
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                // A read-only manager cancels every edit, before the key-column check is reached.
                if (IsReadOnly)
                {
                    e.Cancel = true;
                    return;
                }
                if (e.Cell != null && !e.Cancel)
                {
                    // Cells that `isKeyColumn` reports as key columns cannot be edited. An edit
                    // already cancelled by another handler is left cancelled.
                    e.Cancel = e.Cell != null ? isKeyColumn(e.Cell) : false;
                }
                if (AllowCellEditing)
                {
                    if (e.Cell != null && e.Cell.Row != null)
                    {
                        // When the user starts editing a cell on a different row, `processRow`
                        // runs on the old row first, then that row is replaced as the tracked one.
                        // Editing again on the same row does not trigger processing.
                        if (row != null && row != e.Cell.Row)
                        {
                            processRow(row);
                        }
                        row = e.Cell.Row as Infragistics.Controls.Grids.Row;
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Runs once an editor is open. It stores the cell and editor for the button-click events
        /// and wires handlers according to the editor's type.
        /// </summary>
        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                if (e.Editor == null)
                {
                    return;
                }
                // `cell` and `editor` are read by the three button-click handlers below to fill
                // `CellEventArgs`. They stay at the last opened editor.
                cell = e.Cell;
                editor = e.Editor;
                if (e.Editor is TextBox)
                {
                    (e.Editor as TextBox).KeyDown -= new KeyEventHandler(TextBox_KeyDown);
                    (e.Editor as TextBox).KeyDown += new KeyEventHandler(TextBox_KeyDown);
                }
                if (e.Editor is XamNumericInput)
                {
                    (e.Editor as XamNumericInput).KeyDown -= new KeyEventHandler(NumericEditor_KeyDown);
                    (e.Editor as XamNumericInput).KeyDown += new KeyEventHandler(NumericEditor_KeyDown);
                }
                if (e.Editor is Telerik.Windows.Controls.RadDatePicker)
                {
                    Telerik.Windows.Controls.RadDatePicker datePicker = e.Editor as Telerik.Windows.Controls.RadDatePicker;
                    // Stores the date picker's `DataContext` keyed by its hash code, so
                    // `DatePicker_LostFocus` can restore it. Only the first context seen for a
                    // given picker is kept.
                    if (DatePickerContexts == null)
                    {
                        DatePickerContexts = new Dictionary<int, BusinessObject>();
                    }
                    if (!DatePickerContexts.ContainsKey(datePicker.GetHashCode()))
                    {
                        DatePickerContexts.Add(datePicker.GetHashCode(), datePicker.DataContext as BusinessObject);
                    }
                }

                if (e.Editor is System.Windows.Controls.Grid)
                {
                    var editorPanel = e.Editor as System.Windows.Controls.Grid;
                    // Panel layouts are matched by exact child count and type. A combo plus a
                    // button, a text box plus a button, a single combo, and a single
                    // `ZalvovexButton` each get their own handlers. Any other layout gets none.
                    if (editorPanel.Children.Count == 2 && editorPanel.Children[0] is ComboBox && editorPanel.Children[1] is Button)
                    {
                        (editorPanel.Children[0] as ComboBox).SelectionChanged -= new SelectionChangedEventHandler(ComboBoxCell_SelectionChanged);
                        (editorPanel.Children[0] as ComboBox).DropDownClosed -= new EventHandler(ComboBoxCell_DropDownClosed);
                        (editorPanel.Children[1] as Button).Click -= new RoutedEventHandler(Button_ComboButton_Click);

                        (editorPanel.Children[0] as ComboBox).SelectionChanged += new SelectionChangedEventHandler(ComboBoxCell_SelectionChanged);
                        (editorPanel.Children[0] as ComboBox).DropDownClosed += new EventHandler(ComboBoxCell_DropDownClosed);
                        (editorPanel.Children[1] as Button).Click += new RoutedEventHandler(Button_ComboButton_Click);
                    }

                    if (editorPanel.Children.Count == 2 && editorPanel.Children[0] is TextBox && editorPanel.Children[1] is Button)
                    {
                        (editorPanel.Children[1] as Button).Click -= new RoutedEventHandler(Button_TextButton_Click);
                        (editorPanel.Children[1] as Button).Click += new RoutedEventHandler(Button_TextButton_Click);
                    }

                    if (editorPanel.Children.Count == 1 && editorPanel.Children[0] is ComboBox)
                    {
                        (editorPanel.Children[0] as ComboBox).SelectionChanged -= new SelectionChangedEventHandler(ComboBoxCell_SelectionChanged);
                        (editorPanel.Children[0] as ComboBox).DropDownClosed -= new EventHandler(ComboBoxCell_DropDownClosed);

                        (editorPanel.Children[0] as ComboBox).SelectionChanged += new SelectionChangedEventHandler(ComboBoxCell_SelectionChanged);
                        (editorPanel.Children[0] as ComboBox).DropDownClosed += new EventHandler(ComboBoxCell_DropDownClosed);
                    }

                    if (editorPanel.Children.Count == 1 && editorPanel.Children[0] is ZalvovexButton)
                    {
                        (editorPanel.Children[0] as ZalvovexButton).Click -= new RoutedEventHandler(Cell_Button_Click);
                        (editorPanel.Children[0] as ZalvovexButton).Click += new RoutedEventHandler(Cell_Button_Click);
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// If the picker's `DataContext` was cleared while it was being edited, the stored context
        /// is put back and the value reapplied. The entry is then dropped.
        /// </summary>
        private void DatePicker_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                var datePicker = sender as Telerik.Windows.Controls.RadDatePicker;
                if (DatePickerContexts != null && datePicker != null)
                {
                    if (DatePickerContexts.ContainsKey(datePicker.GetHashCode()) && datePicker.DataContext == null)
                    {
                        // Because && binds tighter than ||, this reads as (no value and empty
                        // text) or has a value. Only a picker with typed but unparsed text is left
                        // without its context.
                        if (!datePicker.SelectedValue.HasValue && string.IsNullOrEmpty(datePicker.CurrentDateTimeText) || datePicker.SelectedValue.HasValue)
                        {
                            // An empty picker gets `DateTime.MinValue` after the context is
                            // restored. A picker holding a date gets that same date written back
                            // through the restored binding.
                            var initDate = datePicker.SelectedValue.HasValue ? datePicker.SelectedValue.Value : DateTime.MinValue;
                            datePicker.DataContext = DatePickerContexts[datePicker.GetHashCode()];
                            datePicker.SelectedValue = initDate;
                        }
                    }
                    // The entry is removed whether or not it was restored, so each stored context
                    // is used at most once.
                    DatePickerContexts.Remove(datePicker.GetHashCode());
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
        private void Grid_CellExitingEditMode(object sender, ExitEditingCellEventArgs e)
        {
            try
            {
                // Before the editor closes, `CleanBrokenrules` is called on the row's business
                // object. Rows bound to other data types are left alone.
                if (e.Cell.Row.Data is BusinessObject)
                {
                    (e.Cell.Row.Data as BusinessObject).CleanBrokenrules();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                // The cell that was left is validated only when both tracked cells are set and lie
                // on the same row. The row-level handlers cover moves to another row.
                if (previousActiveCell != null && newActiveCell != null && previousActiveCell.Row == newActiveCell.Row)
                {
                    validateCell((Cell)previousActiveCell);
                }
                // Both tracked cells are cleared on every exit, so a later exit cannot validate
                // against stale cells.
                previousActiveCell = null;
                newActiveCell = null;
                // Summaries are refreshed after each edit, except on add-new-row cells, whose
                // values are not yet part of the data.
                if (AllowSumary && e.Cell != null && e.Cell.Row != null && !(e.Cell is Infragistics.Controls.Grids.Primitives.AddNewRowCell))
                {
                    (e.Cell.Row.Manager as RowsManagerBase).RefreshSummaries();
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {

            try
            {
                System.Windows.Controls.TextBox originalSource = sender as System.Windows.Controls.TextBox;
                // Tab in the last column exits edit mode. The column is matched by comparing its
                // Key with the text box Tag.
                if (Grid.Columns[Grid.Columns.Count - 1].Key == originalSource.Tag.ToString()
                && e.Key == Key.Tab)
                {
                    Grid.ExitEditMode(false);
                }
                if (originalSource != null && originalSource.AcceptsReturn &&
                   e.Key == Key.Enter)
                {
                    // In a multi-line text box, Shift+Enter or Ctrl+Enter inserts a line break at
                    // the caret. A plain Enter ends editing.
                    if ((Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Shift) == System.Windows.Input.ModifierKeys.Shift ||
                        (Keyboard.Modifiers & System.Windows.Input.ModifierKeys.Control) == System.Windows.Input.ModifierKeys.Control)
                    {

                        // Example: text "ab" with the caret at 1 becomes "a", newline, "b". With a
                        // two-character newline the caret moves to 3. Setting `Handled` keeps the
                        // grid from also reacting to the Enter.
                        var carretIndex = originalSource.SelectionStart;
                        originalSource.Text = originalSource.Text.Insert(originalSource.SelectionStart, Environment.NewLine);
                        originalSource.SelectionStart = carretIndex + Environment.NewLine.Length;
                        e.Handled = true;
                    }
                    else
                    {
                        Grid.ExitEditMode(false);
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void NumericEditor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (sender is XamNumericInput)
                {
                    // The numpad decimal key or either of the two virtual-key codes moves the
                    // caret to just after the integer part, based on the editor's Mask.
                    if (e.Key == Key.Decimal || KeyInterop.VirtualKeyFromKey(e.Key) == 188 || KeyInterop.VirtualKeyFromKey(e.Key) == 190)
                    {
                        // The integer digit count is the text between the first and second ':' of
                        // the mask part before the first '.'. If it parses as 5, the caret goes to
                        // 6. If it is -5, the caret goes to 7. If parsing fails, the value is 0
                        // and the caret goes to 1.
                        var masks = (sender as XamNumericInput).Mask.Split('.');
                        var integerpart = masks[0].Split(':')[1];
                        int value;
                        int.TryParse(integerpart, out value);
                        (sender as XamNumericInput).SelectionStart = value < 0 ? Math.Abs(value) + 2 : value + 1;
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void CheckBoxCell_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void CheckBoxCell_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Raises the untyped `CellButtonClick` with null arguments first. Then it raises
        /// `CellButton_Click` with the cell and editor stored when the editor opened.
        /// </summary>
        private void Cell_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CellButtonClick != null)
                {
                    CellButtonClick(null, null);
                }
                if (CellButton_Click != null)
                {
                    var args = new CellEventArgs();
                    args.Cell = cell;
                    args.Editor = editor;
                    CellButton_Click(this, args);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Same two-step raising as `Cell_Button_Click`, for the button beside a combo-box editor.
        /// </summary>
        private void Button_ComboButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CellComboButtonClick != null)
                {
                    CellComboButtonClick(null, null);
                }
                if (CellComboButton_Click != null)
                {
                    var args = new CellEventArgs();
                    args.Cell = cell;
                    args.Editor = editor;
                    CellComboButton_Click(this, args);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Passes the combo's own sender and arguments on to listeners, so they see the real combo
        /// box.
        /// </summary>
        private void ComboBoxCell_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (CellComboBoxSelectionChanged != null)
                {
                    CellComboBoxSelectionChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Raises `AfterCellListCloseUp` when a cell combo's list closes, with the original sender
        /// and arguments.
        /// </summary>
        private void ComboBoxCell_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                if (AfterCellListCloseUp != null)
                {
                    AfterCellListCloseUp(sender, e);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Same two-step raising as `Cell_Button_Click`, for the button beside a text-box editor.
        /// </summary>
        private void Button_TextButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CellTextButtonClick != null)
                {
                    CellTextButtonClick(null, null);
                }
                if (CellTextButton_Click != null)
                {
                    var args = new CellEventArgs();
                    args.Cell = cell;
                    args.Editor = editor;
                    CellTextButton_Click(this, args);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A double click (`ClickCount` of at least 2) reports the selected object. Double
                // clicks while the add-new row or the filter row is active are ignored.
                if (e.ClickCount >= 2 && !(Grid.ActiveCell is Infragistics.Controls.Grids.Primitives.AddNewRowCell) && !(Grid.ActiveCell is Infragistics.Controls.Grids.Primitives.FilterRowCell))
                {
                    var selectedObject = GetSelectedObject();
                    if (selectedObject != null && GridDoubleClickRow != null)
                    {
                        GridDoubleClickRow(this, new DoubleClickRowEventArgs(selectedObject));
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Decides whether a row typed into the add-new row is really added, and where it goes.
        /// </summary>
        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                var newObject = (e.Row.Data as BusinessObject);
                // An object not flagged `IsNewEdited` is never added. This blocks adding a row
                // that was not really edited.
                if (newObject != null && !newObject.IsNewEdited)
                {
                    e.Cancel = true;
                    return;
                }
                // Without `UseAddRowEnd`, the grid's own add is always cancelled. A valid row is
                // then inserted at index 0 by hand.
                if (!UseAddRowEnd)
                {
                    e.Cancel = true;
                    if (newObject != null && newObject.IsValid())
                    {
                        // The handler is detached around the insert so the manual insert cannot
                        // re-enter this method. It is reattached right after.
                        Grid.RowAdding -= Grid_RowAdding;
                        Grid.Rows.Insert(0, e.Row);
                        Grid.RowAdding += Grid_RowAdding;
                    }
                }
                else
                {
                    if (newObject != null)
                    {
                        // With `UseAddRowEnd`, the grid adds the row normally unless the object is
                        // invalid. Rows whose data is not a `BusinessObject` are never cancelled
                        // here.
                        e.Cancel = !newObject.IsValid();
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void Grid_RowAdded(object sender, RowEventArgs e)
        {
            try
            {
                // Only when focus is still in the add-new row, as when the row was committed from
                // the keyboard, is the next entry prepared.
                if (System.Windows.Input.Keyboard.FocusedElement is Infragistics.Controls.Grids.Primitives.AddNewRowCellControl)
                {
                    if (e.Row != null)
                    {
                        setRowSelector(e.Row);
                    }
                    // Deferred until the grid has finished adding. Then the first cell of the top
                    // add-new row is activated and put into edit mode, ready for the next record.
                    Grid.Dispatcher.BeginInvoke(() =>
                    {
                        var AddNewRow = ((Infragistics.Controls.Grids.RowsManager)e.Row.Manager).AddNewRowTop;
                        AddNewRow.Cells[0].IsActive = true;
                        Grid.ActiveCell = AddNewRow.Cells[0];
                        Grid.EnterEditMode((Infragistics.Controls.Grids.Row)AddNewRow);
                    });
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// When `DisableAddingOnDuplicated` is set, starting to edit the add-new row is blocked
        /// while the data source reports duplicates. A tooltip says why.
        /// </summary>
        private void Grid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            try
            {
                if (!DisableAddingOnDuplicated)
                {
                    return;
                }
                if (e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow && e.Row.Control != null)
                {
                    if ((datasource as IBusinessContainer).HasDuplicateds)
                    {
                        e.Cancel = true;
                        ToolTipService.SetToolTip(e.Row.Control, getErrorTooltip("Objeto duplicado"));
                    }
                    else
                    {
                        // The tooltip is cleared once no duplicates remain, so an old warning does
                        // not linger.
                        ToolTipService.SetToolTip(e.Row.Control, null);
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void Grid_RowExitingEditMode(object sender, ExitEditingRowEventArgs e)
        {
            try
            {
                // Validates only add-new rows whose edit is being committed, not cancelled, and
                // that the container counts as newly edited for the changed cell keys.
                if (!e.EditingCanceled && e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                {
                    var newObject = e.Row.Data as BusinessObject;
                    if (newObject != null && (datasource as IBusinessContainer).IsNewEdited(newObject, e.NewCellValues.Keys))
                    {
                        // On this path the row is always an add-new row, so `IsValidAddError` is
                        // the check used. It is passed the "(ESC para Cancelar)" text.
                        if (!(e.Row is Infragistics.Controls.Grids.Primitives.AddNewRow ? newObject.IsValidAddError("(ESC para Cancelar)") : newObject.IsValid()))
                        {
                            int firstCell = -1;
                            for (int i = 0; i < e.Row.Cells.Count; i++)
                            {
                                string key = e.Row.Cells[i].Column.Key;
                                // Every cell whose column key has a non-blank error is handled.
                                // Code-description controls also get the full broken-rule list for
                                // that key.
                                if (!string.IsNullOrWhiteSpace((e.Row.Data as BusinessObject).GetError(key)))
                                {
                                    if (e.Row.Cells[i].Control is System.Windows.Controls.ContentControl && (e.Row.Cells[i].Control as System.Windows.Controls.ContentControl).Content is Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription)
                                    {
                                        ((e.Row.Cells[i].Control as System.Windows.Controls.ContentControl).Content as Zalvovex.BrickControl.Silverlight.Busquedas.UcCodeDescription).setCustomError(newObject.GetListBrokenRules(key));
                                    }
                                    if (firstCell < 0)
                                    {
                                        // Only the first cell with an error is recorded. Since
                                        // `firstCell` is not changed after that, the deferred
                                        // focus below always targets that first error.
                                        firstCell = i;
                                        //enfocamos la primera celda con error.
                                        Grid.Dispatcher.BeginInvoke(() =>
                                        {
                                            // Runs after the exit is cancelled. It reactivates the
                                            // errored cell in the top add-new row and reopens edit
                                            // mode there.
                                            var manager = (Infragistics.Controls.Grids.RowsManager)e.Row.Manager;
                                            if (manager != null)
                                            {
                                                var AddNewRow = manager.AddNewRowTop;
                                                AddNewRow.Cells[firstCell].IsActive = true;
                                                Grid.ActiveCell = AddNewRow.Cells[firstCell];
                                                Grid.EnterEditMode((Infragistics.Controls.Grids.Row)AddNewRow);
                                            }
                                        });
                                    }
                                }
                            }
                            // Cancelling keeps the invalid add-new row in edit mode, so it is
                            // neither committed nor left until fixed or dropped with Esc.
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void Grid_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                if (Grid.ActiveCell != null && Grid.ActiveCell.Row != null)
                {
                    // The active row's Tag is reset to false before the row that finished editing
                    // is handled.
                    Grid.ActiveCell.Row.Tag = false;
                }
                if (e.Row != null)
                {
                    // Mirrors the row switch in `Grid_CellEnteringEditMode`: `processRow` also
                    // runs when row editing ends, not only when another row starts editing.
                    processRow(e.Row);
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }
    }
}
