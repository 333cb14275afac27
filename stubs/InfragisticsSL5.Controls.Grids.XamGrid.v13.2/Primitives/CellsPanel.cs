// Stand-in for Infragistics' XamGrid (outside code): lays out the cells of a row.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>Lays out the cells of a row side by side, one per visible column, with the column widths.</summary>
	public class CellsPanel : Panel
	{
		private readonly Dictionary<Column, CellControlBase> _cellControls = new Dictionary<Column, CellControlBase>();

		public CellsPanel(RowBase row)
		{
			this.Row = row;
		}

		public RowBase Row { get; private set; }

		internal IEnumerable<Column> VisibleColumns
		{
			get
			{
				ColumnLayout layout = this.Row.ColumnLayout;
				XamGrid grid = this.Row.Grid;
				IEnumerable<Column> rowSelector = layout != null && grid != null && grid.RowSelectorSettings.Visibility == Visibility.Visible
					? new Column[] { layout.Columns.RowSelectorColumn }
					: Enumerable.Empty<Column>();

				return layout == null
					? Enumerable.Empty<Column>()
					: rowSelector.Concat(layout.Columns.OfType<Column>().Where(c => c.Visibility == Visibility.Visible)).ToList();
			}
		}

		private void SyncCells()
		{
			var columns = this.VisibleColumns.ToList();

			foreach (Column column in _cellControls.Keys.Except(columns).ToList())
			{
				this.Children.Remove(_cellControls[column]);
				_cellControls.Remove(column);
			}

			int index = 0;

			foreach (Column column in columns)
			{
				CellControlBase control;

				if (!_cellControls.TryGetValue(column, out control))
				{
					control = column is RowSelectorColumn ? (this.Row is HeaderRow ? (CellControlBase)new RowSelectorHeaderCellControl() : new RowSelectorCellControl()) : this.Row is HeaderRow ? (CellControlBase)new HeaderCellControl() : this.Row is AddNewRow ? new AddNewRowCellControl() : this.Row is SummaryRow ? new SummaryRowCellControl() : new CellControl();
					control.Padding = new Thickness(4, 2, 4, 2);
					_cellControls[column] = control;
					control.OnAttachedToCell(this.Row.Cells[column]);
				}

				if (this.Children.IndexOf(control) != index)
				{
					this.Children.Remove(control);
					this.Children.Insert(index, control);
				}

				CellBase cell = this.Row.Cells[column];
				bool highlighted = cell.IsSelected || (this.Row is Row && ((Row)this.Row).IsSelected);
				control.Background = cell.IsActive ? SystemColors.HighlightBrush : highlighted ? SystemColors.InactiveSelectionHighlightBrush : null;
				control.Foreground = cell.IsActive ? SystemColors.HighlightTextBrush : SystemColors.ControlTextBrush;

				index++;
			}
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			this.SyncCells();

			double width = 0, height = 0;

			foreach (Column column in this.VisibleColumns)
			{
				CellControlBase control = _cellControls[column];
				control.Measure(new Size(column.IsAutoSized ? double.PositiveInfinity : column.ActualWidth, double.PositiveInfinity));
				column.ReportContentWidth(control.DesiredSize.Width);
				width += column.ActualWidth;
				height = Math.Max(height, control.DesiredSize.Height);
			}

			if (this.Row.MinimumRowHeight.HasValue)
				height = Math.Max(height, this.Row.MinimumRowHeight.Value);

			if (this.Row.Grid != null)
				height = Math.Max(height, this.Row.Grid.MinimumRowHeight);

			if (this.Row.Height.HasValue && this.Row.Height.Value.HeightType == RowHeightType.Numeric)
				height = this.Row.Height.Value.Value;

			return new Size(width, height);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double x = 0;

			foreach (Column column in this.VisibleColumns)
			{
				CellControlBase control;

				if (_cellControls.TryGetValue(column, out control))
				{
					control.Arrange(new Rect(x, 0, column.ActualWidth, finalSize.Height));
					x += column.ActualWidth;
				}
			}

			return finalSize;
		}
	}
}
