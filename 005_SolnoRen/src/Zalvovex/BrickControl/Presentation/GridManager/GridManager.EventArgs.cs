/*
 * Part of the grid manager that wires row drag-and-drop reordering, declares the event argument
 * types and delegates the grid raises, and draws the pager buttons. When reordering is allowed,
 * each attached cell control makes its row both a drag source and a drop target. A drop moves the
 * business object inside the grid's ItemsSource list so that it ends right after the target row,
 * then selects it and raises AfterReordering. Paging keeps BeginCount, EndCount, PageIndex and
 * currentPageIndex in step: BeginPagination resets them, a pager button click recomputes them from
 * the button's Tag and raises PaginationGridManager, and createNavigationPages rebuilds the
 * buttons from the same fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.DragDrop;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Core;
using Zalvovex.BrickControl.Presentation.Controls;
using System.Windows.Threading;
using Infragistics.Collections;

namespace Zalvovex.BrickControl.Presentation.GridManager {
    public partial class GridManager {
        /// <summary>
        /// Drops every handler attached to ConfirmDone by setting the event field to null; no other
        /// event is touched here.
        /// </summary>
        public void RemoveSubscriptions() {
            this.ConfirmDone = null;
        }

        /// <summary>
        /// Runs once for each cell whose control is attached, so every cell of a row sets the same
        /// row control's drag and drop properties again, each call replacing the previous
        /// DropTarget and DragSource. Exceptions are reported through NotifyErrorsHelper instead of
        /// reaching the grid.
        /// </summary>
        private void Grid_CellControlAttached(object sender, CellControlAttachedEventArgs e) {
            try {
                // With reordering off no drag-and-drop is attached, so rows can't be moved.
                if (!AllowReordering) return;

                Cell objCell = e.Cell;
                // A row can lack a control, and then there is nothing to attach the drag
                // properties to.
                if (objCell == null || objCell.Row == null || objCell.Row.Control == null) return;

                // Every row accepts drops; whether a drop is honoured is decided in the Drop
                // handler below by the target's isMovable.
                DropTarget objDropTarget = new DropTarget();
                objDropTarget.IsDropTarget = true;
                objCell.Row.Control.SetValue(DragDropManager.DropTargetProperty, objDropTarget);

                DragSource objDragSource = new DragSource();
                objDragSource.IsDraggable = true;
                // The Row itself is the payload, so both handlers read it back from the event Data
                // as a Row.
                objDragSource.DataObject = e.Cell.Row;
                // Cancels the drag when the dragged business object reports that it isn't movable;
                // otherwise it switches to single row selection, which the Drop handler sets back
                // to multiple at its end.
                objDragSource.DragStart += new EventHandler<DragDropStartEventArgs>((object sender2, DragDropStartEventArgs e2) => {
                    Row dragRow = e2.Data as Row;
                    if (dragRow != null) {
                        BusinessObject bo = dragRow.Data as BusinessObject;
                        if (bo != null) {
                            e2.Cancel = !bo.isMovable();
                            if (!e2.Cancel) Grid.SelectionSettings.RowSelection = SelectionType.Single;
                        }
                    }
                });
                objDragSource.Drop += new EventHandler<DropEventArgs>((object sender2, DropEventArgs e2) => {
                    try {
                        Row dragRow = e2.Data as Row;
                        // The drop target is taken to be the row's CellsPanel, and its Row is the
                        // row dropped onto.
                        RowBase rowBase = (e2.DropTarget as CellsPanel).Row;
                        if (dragRow == null || rowBase == null) return;

                        BusinessObject boFrom = dragRow.Data as BusinessObject;
                        BusinessObject bo = rowBase.Data as BusinessObject;

                        // A target that isn't movable refuses the drop, so the list stays as it
                        // was.
                        if (!bo.isMovable()) return;

                        // Positions come from the ItemsSource list, not from the visible rows, and
                        // the move is made on that list so the grid follows the data.
                        IList gridItemSource = Grid.ItemsSource as IList;
                        int indexFrom = gridItemSource.IndexOf(boFrom);
                        int indexTo = gridItemSource.IndexOf(bo);

                        // Moving down inserts a second reference after the target before removing
                        // the old one, so the removal shifts the item back onto the target's old
                        // index. Example: from 1 to 4, inserting at 5 and then removing at 1
                        // leaves the item at 4, directly after the row that was at 4. While the
                        // item is in the list twice, the container's duplicate key check is
                        // switched off.
                        if (indexFrom < indexTo) {
                            (datasource as IBusinessContainer).CheckDuplicatedKeys = false;
                            gridItemSource.Insert(indexTo + 1, boFrom);
                            gridItemSource.RemoveAt(indexFrom);

                            // After the move the item sits at indexTo, so that row is made active,
                            // selected, marked in the row selector and reported.
                            Grid.ActiveItem = boFrom;
                            Grid.Rows[indexTo].IsSelected = true;
                            setRowSelector(Grid.Rows[indexTo]);

                            (datasource as IBusinessContainer).CheckDuplicatedKeys = true;
                            if (AfterReordering != null) AfterReordering(Grid, new AfterReorderingEventArgs(Grid.Rows[indexTo], indexTo));
                        }
                        else if (indexFrom > indexTo) {
                            // Moving up removes first, which doesn't shift the target, then
                            // inserts right after it. Example: from 5 to 2, removing at 5 and
                            // inserting at 3 puts the item at 3, directly after the target. Both
                            // branches therefore leave the dragged item just below the row it was
                            // dropped on.
                            gridItemSource.RemoveAt(indexFrom);
                            gridItemSource.Insert(indexTo + 1, boFrom);

                            Grid.ActiveItem = boFrom;
                            // The new position is indexTo + 1, so that row is selected and
                            // reported.
                            Grid.Rows[indexTo + 1].IsSelected = true;
                            setRowSelector(Grid.Rows[indexTo + 1]);
                            if (AfterReordering != null) AfterReordering(Grid, new AfterReorderingEventArgs(Grid.Rows[indexTo + 1], indexTo + 1));
                        }

                        // Restores multiple selection after the single selection set when the drag
                        // started; equal indexes reach here with no move.
                        Grid.SelectionSettings.RowSelection = SelectionType.Multiple;
                    }
                    catch (Exception ex) {
                        NotifyErrorsHelper.NotifyException(ex);
                    }
                });
                objCell.Row.Control.SetValue(DragDropManager.DragSourceProperty, objDragSource);
            }
            catch (Exception ex) {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        #region Eventos

        /// <summary>
        /// Handler signatures for the grid's events; each pairs a sender with one of the argument
        /// types below or a framework type.
        /// </summary>
        public delegate void CellButtonClickEventHandler(object sender, CellButtonClickEventArgs e);
        public delegate void GridDoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
        public delegate void CellTextAndButtonClickEventHandler(object sender, CellButtonClickEventArgs e);
        public delegate void CellComboBoxSelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
        public delegate void BeforeRowsDeleteEventHandler(object sender, CancellableRowsEventArgs e);
        public delegate void AfterRowsDeleteEventHandler(object sender, ObservableCollection<Row> e);
        public delegate void AfterCellListCloseUpEventHandler(object sender, EventArgs e);
        public delegate void AfterReorderingEventHandler(object sender, AfterReorderingEventArgs e);

        /// <summary>
        /// Read-only wrapper for a business object, used by both cell button delegates above.
        /// </summary>
        public class CellButtonClickEventArgs : EventArgs {
            BusinessObject objBusinessObject;

            public CellButtonClickEventArgs(BusinessObject bo) {
                this.objBusinessObject = bo;
            }

            public BusinessObject ObjectBusiness {
                get { return objBusinessObject; }
            }
        }

        /// <summary>
        /// Read-only wrapper for the business object passed with GridDoubleClickRowEventHandler.
        /// </summary>
        public class DoubleClickRowEventArgs : EventArgs {
            BusinessObject objBusinessObject;
            public DoubleClickRowEventArgs(BusinessObject bo) {
                this.objBusinessObject = bo;
            }
            public BusinessObject ObjectBusiness {
                get { return objBusinessObject; }
            }
        }

        /// <summary>
        /// Lists the rows passed to BeforeRowsDeleteEventHandler, and cancelling goes through the
        /// base CancellableEventArgs. The list is kept by reference, so a handler that changes it
        /// changes the caller's list.
        /// </summary>
        public class CancellableRowsEventArgs : CancellableEventArgs {
            List<Row> rows;
            public CancellableRowsEventArgs(List<Row> rows) {
                this.rows = rows;
            }
            public List<Row> Rows {
                get { return this.rows; }
            }
        }

        public class CellEventArgs : EventArgs {
            public CellEventArgs() { }
            /// <summary>
            /// The setters are protected internal, so only this assembly or derived classes fill
            /// Cell and Editor; other handlers can only read them.
            /// </summary>
            public Cell Cell { get; protected internal set; }
            public FrameworkElement Editor { get; protected internal set; }
        }

        /// <summary>
        /// Reports the row the dragged item landed on and its index in ItemsSource, which is the
        /// target's index when moving down and one more than it when moving up.
        /// </summary>
        public class AfterReorderingEventArgs : EventArgs {
            public Row RowMoved { get; private set; }
            public int RowIndex { get; private set; }

            public AfterReorderingEventArgs(Row rowMoved, int rowIndex) {
                this.RowMoved = rowMoved;
                this.RowIndex = rowIndex;
            }
        }
        #endregion

        #region Structs

        /// <summary>
        /// Value type holding a column name together with its layout and parent layout keys.
        /// Because it is a struct with setters, changing a property on a copy, such as one read
        /// from a collection or a property, leaves the original unchanged.
        /// </summary>
        public struct ColumnKey {
            private string name;
            private string keyParentLayout;
            private string keyLayout;
            public ColumnKey(string name, string parentLayout, string layout) {
                this.name = name;
                this.keyParentLayout = parentLayout;
                this.keyLayout = layout;
            }
            /// <summary>
            /// Obtiene o establece el nombre de la columna.
            /// </summary>
            public string Name {
                get {
                    return name;
                }
                set {
                    name = value;
                }
            }
            /// <summary>
            /// Obtiene o establece la clave del info layout padre.
            /// </summary>
            public string ParentLayout {
                get {
                    return this.keyParentLayout;
                }
                set {
                    this.keyParentLayout = value;
                }
            }
            /// <summary>
            /// Obtiene o establece la clave del info layout.
            /// </summary>
            public string Layout {
                get {
                    return this.keyLayout;
                }
                set {
                    this.keyLayout = value;
                }
            }
        }

        /// <summary>
        /// Base for commit arguments: the business object being saved and whether it is written or
        /// updated. CommitAction has an internal setter, so code in this assembly can change the
        /// action while outside handlers only read it.
        /// </summary>
        public class CommitEventArgs {

            /// <summary>
            /// The save action.
            /// </summary>
            public enum SaveAction {

                /// <summary>
                /// The write.
                /// </summary>
                Write,

                /// <summary>
                /// The update.
                /// </summary>
                Update
            }
            /// <summary>
            /// The business object.
            /// </summary>
            private BusinessObject objBusinessObject;

            /// <summary>
            /// The action.
            /// </summary>
            private SaveAction eAction;

            /// <summary>
            /// Gets BusinessObject.
            /// </summary>
            public BusinessObject BusinessObject {
                get {
                    return this.objBusinessObject;
                }
            }

            /// <summary>
            /// Gets or sets the commit action.
            /// </summary>
            public SaveAction CommitAction {
                get {
                    return this.eAction;
                }

                internal set {
                    this.eAction = value;
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="CommitEventArgs"/> class.
            /// </summary>
            /// <param name="objBO">
            /// The obj bo.
            /// </param>
            /// <param name="action">
            /// The action.
            /// </param>
            public CommitEventArgs(BusinessObject objBO, SaveAction action) {
                this.objBusinessObject = objBO;
                this.eAction = action;
            }
        }

        /// <summary>
        /// Before-save variant with a Cancel flag that handlers can set; it starts false.
        /// </summary>
        public class GridBeforeCommitSaveEventArgs : CommitEventArgs {

            /// <summary>
            /// The cancel flag.
            /// </summary>
            private bool bCancel;

            /// <summary>
            /// Gets or sets a value indicating whether cancel.
            /// </summary>
            public bool Cancel {
                get {
                    return this.bCancel;
                }
                set {
                    this.bCancel = value;
                }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="GridBeforeCommitSaveEventArgs"/> class.
            /// </summary>
            /// <param name="bo">
            /// The bo.
            /// </param>
            /// <param name="action">
            /// The action.
            /// </param>
            public GridBeforeCommitSaveEventArgs(BusinessObject bo, SaveAction action)
                : base(bo, action) {
            }
        }

        /// <summary>
        /// After-save variant that adds nothing to the base, so handlers get the object and the
        /// action but have no way to cancel.
        /// </summary>
        public class GridAfterCommitSaveEventArgs : CommitEventArgs {

            /// <summary>
            /// Initializes a new instance of the <see cref="GridAfterCommitSaveEventArgs"/> class.
            /// </summary>
            /// <param name="bo">
            /// The bo.
            /// </param>
            /// <param name="action">
            /// The action.
            /// </param>
            public GridAfterCommitSaveEventArgs(BusinessObject bo, SaveAction action)
                : base(bo, action) {
            }

        }
        #endregion

        /// <summary>
        /// Resets paging to the first page: items 1 to PageSize, with both page index fields at
        /// zero. EndCount takes PageSize as it is on entry, before the defaults below replace a
        /// zero PageSize or PageInterval with 10.
        /// </summary>
        public void BeginPagination() {
            BeginCount = 1;
            EndCount = PageSize;
            PageIndex = 0;
            currentPageIndex = 0;

            if (PageSize == 0) {
                PageSize = 10;
            }

            if (PageInterval == 0) {
                PageInterval = 10;
            }
        }

        /// <summary>
        /// Sizes a pager button and attaches its click and cursor handlers, then returns the same
        /// instance so callers can assign it back. The cursor handlers check IsEnabled, so disabled
        /// buttons keep the arrow cursor.
        /// </summary>
        private Button buttonActiveEvent(Button button) {
            button.Width = 30;
            button.Height = 20;
            button.Click += buttonPager_Click;
            button.MouseEnter += new MouseEventHandler(buttonPager_MouseEnter);
            button.MouseLeave += new MouseEventHandler(buttonPager_MouseLeave);

            return button;
        }

        private void buttonPager_MouseLeave(object sender, MouseEventArgs e) {
            if (((Button)sender).IsEnabled)
                ((Button)sender).Cursor = Cursors.Arrow;
        }

        private void buttonPager_MouseEnter(object sender, MouseEventArgs e) {
            if (((Button)sender).IsEnabled)
                ((Button)sender).Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Tag holds the zero-based page index the button stands for, and the item range is 1-based
        /// and inclusive. Example: Tag 2 with PageSize 10 gives BeginCount 21 and EndCount 30.
        /// PageIndex and currentPageIndex get the same value, and subscribers receive the new
        /// index.
        /// </summary>
        private void buttonPager_Click(object sender, RoutedEventArgs e) {
            currentPageIndex = (int)((Button)sender).Tag;
            BeginCount = (currentPageIndex * PageSize) + 1;
            EndCount = (currentPageIndex * PageSize) + PageSize;
            PageIndex = currentPageIndex;
            if (PaginationGridManager != null) PaginationGridManager(this, this.PageIndex);
        }

        public delegate void GridManagerPagination(object sender, int PageIndex);

        private void createNavigationPages() {
            // The rebuild is queued on the UI dispatcher, so it runs after the current call
            // returns and sees the paging fields as they are at that time.
            Deployment.Current.Dispatcher.BeginInvoke(() => {
                if (PagerXamWebGrid != null) {

                    // Each rebuild starts from an empty panel and adds the first, previous,
                    // numbered, next and last buttons in that order.
                    PagerXamWebGrid.LayoutRoot.Children.Clear();
                    Button btnImg = new ZalvovexButtonPaginadorAtrasDoble();

                    // Tag 0 sends the first button to page 0; the button is disabled while already
                    // on the first page.
                    btnImg.Tag = 0;
                    btnImg.IsEnabled = !isFirstPage();

                    btnImg = buttonActiveEvent(btnImg);

                    PagerXamWebGrid.LayoutRoot.Children.Add(btnImg);

                    btnImg = new ZalvovexButtonPaginadorAtras();
                    // Tag is one before the current page, and the button is disabled while
                    // PageIndex is 0.
                    btnImg.Tag = currentPageIndex - 1;
                    btnImg.IsEnabled = isPreviousPage();
                    btnImg = buttonActiveEvent(btnImg);
                    PagerXamWebGrid.LayoutRoot.Children.Add(btnImg);

                    // The numbered window starts three pages before the current one, or at 0 when
                    // PageInterval exceeds the page count. It ends PageInterval - 3 pages after
                    // the current one, capped at the total. Example: 20 pages, PageInterval 10 and
                    // current page 5 give init 2 and fin 12, so the buttons are labelled 3 to 12.
                    int init = Math.Max(0, PageInterval > getTotalPages() ? 0 : currentPageIndex - 3);
                    int fin = Math.Min(getTotalPages(), currentPageIndex + PageInterval - 3);

                    for (int i = init; i < fin; i++) {
                        btnImg = new ZalvovexButtonPaginadorNum();
                        btnImg.Tag = i;
                        btnImg.Content = (i + 1).ToString();
                        btnImg.IsEnabled = true;
                        // The button for the current page is disabled and gets no click or cursor
                        // handlers.
                        if (i != PageIndex)
                            btnImg = buttonActiveEvent(btnImg);
                        else
                            btnImg.IsEnabled = false;

                        ToolTipService.SetToolTip(btnImg, (i + 1).ToString());

                        PagerXamWebGrid.LayoutRoot.Children.Add(btnImg);
                    }


                    btnImg = new ZalvovexButtonPaginadorSig();
                    btnImg.Tag = currentPageIndex + 1;
                    btnImg.IsEnabled = isNextPage();
                    btnImg = buttonActiveEvent(btnImg);
                    PagerXamWebGrid.LayoutRoot.Children.Add(btnImg);

                    btnImg = new ZalvovexButtonPaginadorSigDoble();
                    // Tag points at the last page, which is the total page count minus one.
                    btnImg.Tag = getTotalPages() - 1;
                    btnImg.IsEnabled = !isLastPage();

                    btnImg = buttonActiveEvent(btnImg);
                    PagerXamWebGrid.LayoutRoot.Children.Add(btnImg);
                }

            });
        }

        private bool isPreviousPage(){
            return PageIndex > 0;
        }

        private bool isNextPage() {
            // Math.Max keeps the last index at 0 when there are no pages, so page 0 then counts as
            // last and has no next page.
            return (PageIndex) < Math.Max(getTotalPages() - 1, 0);
        }

        private bool isFirstPage() {
            return PageIndex == 0;
        }

        private bool isLastPage() {
            return PageIndex == Math.Max(getTotalPages() - 1, 0);
        }

        private int getTotalPages() {
            try {
                // Ceiling division: whole pages plus one more when there is a remainder. Example:
                // 25 items with PageSize 10 give 2 + 1 = 3, and 20 items give 2 + 0 = 2. A
                // PageSize of 0 throws DivideByZeroException, which the catch turns into 0 pages.
                return (TotalCount / PageSize) + Math.Min(TotalCount % PageSize, 1);
            }
            catch {
                return 0;
            }
        }
    }
}
