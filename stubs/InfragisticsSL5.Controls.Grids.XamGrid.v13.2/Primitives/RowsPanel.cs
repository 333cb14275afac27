// Stand-in for Infragistics' XamGrid (outside code): lays out the rows of the grid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>Lays out the header row and the data rows of the grid from top to bottom.</summary>
	public class RowsPanel : Panel
	{
		private XamGrid _grid;
		private HeaderRow _headerRow;
		private readonly System.Collections.ObjectModel.Collection<RowBase> _visibleRows = new System.Collections.ObjectModel.Collection<RowBase>();
		private readonly List<RowBase> _fixedRowsTop = new List<RowBase>();
		private readonly List<RowBase> _fixedRowsBottom = new List<RowBase>();

		public XamGrid Grid
		{
			get { return _grid; }
			internal set
			{
				_grid = value;
				this.ResetRows();
			}
		}

		/// <summary>The data rows shown in the last layout pass.</summary>
		public System.Collections.ObjectModel.Collection<RowBase> VisibleRows
		{
			get { return _visibleRows; }
		}

		/// <summary>The rows kept at the top (the header row).</summary>
		public IList<RowBase> FixedRowsTop
		{
			get { return _fixedRowsTop; }
		}

		public IList<RowBase> FixedRowsBottom
		{
			get { return _fixedRowsBottom; }
		}

		/// <summary>Drops the row elements so that they are made again.</summary>
		internal void ResetRows()
		{
			this.Children.Clear();
			_visibleRows.Clear();
			_fixedRowsTop.Clear();
			_headerRow = null;
		}

		/// <summary>Measures the row, making its element when needed, and returns its size.</summary>
		protected virtual Size RenderRow(RowBase row, double availableWidth)
		{
			if (row.Control == null || !this.Children.Contains(row.Control))
			{
				row.Control = new CellsPanel(row);
				this.Children.Add(row.Control);
			}

			row.Control.InvalidateMeasure();
			row.Control.Measure(new Size(availableWidth, double.PositiveInfinity));
			return row.Control.DesiredSize;
		}

		/// <summary>Whether the panel measured its rows since this was last cleared.</summary>
		internal bool MeasureCalled { get; set; }

		protected override Size MeasureOverride(Size availableSize)
		{
			this.MeasureCalled = true;
			_visibleRows.Clear();
			_fixedRowsTop.Clear();

			if (_grid == null)
				return new Size();

			double width = 0, height = 0;

			if (_headerRow == null || _headerRow.Manager != _grid.RowsManager)
				_headerRow = new HeaderRow(_grid.RowsManager);

			_fixedRowsTop.Add(_headerRow);

			var rows = new List<RowBase>();
			rows.Add(_headerRow);

			if (_grid.AddNewRowSettings.AllowAddNewRow != AddNewRowLocation.None && _grid.RowsManager.AddNewRowTop != null)
				rows.Add(_grid.RowsManager.AddNewRowTop);

			SummaryRow summaryRow = _grid.SummaryRowSettings.AllowSummaryRow != SummaryRowLocation.None && _grid.SummaryRowSettings.SummaryDefinitionCollection.Count > 0
				? _grid.RowsManager.SummaryRow
				: null;

			if (summaryRow != null)
			{
				_grid.RowsManager.RefreshSummaries();

				foreach (CellBase cell in summaryRow.Cells)
				{
					if (cell.Control != null)
						cell.Control.OnAttachedToCell(cell);
				}
			}

			if (summaryRow != null && _grid.SummaryRowSettings.AllowSummaryRow == SummaryRowLocation.Top)
				rows.Add(summaryRow);

			rows.AddRange(_grid.Rows);

			if (summaryRow != null && _grid.SummaryRowSettings.AllowSummaryRow != SummaryRowLocation.Top)
				rows.Add(summaryRow);

			foreach (RowBase row in rows)
			{
				Size size = this.RenderRow(row, availableSize.Width);
				width = Math.Max(width, size.Width);
				height += size.Height;

				if (row != _headerRow)
					_visibleRows.Add(row);
			}

			foreach (UIElement child in this.Children.Cast<UIElement>().ToList())
			{
				CellsPanel cells = child as CellsPanel;

				if (cells != null && !rows.Contains(cells.Row))
					this.Children.Remove(child);
			}

			return new Size(Math.Min(width, availableSize.Width), double.IsPositiveInfinity(availableSize.Height) ? height : Math.Min(height, availableSize.Height));
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double y = 0;

			foreach (RowBase row in _fixedRowsTop.Concat(_visibleRows))
			{
				if (row.Control == null)
					continue;

				double height = row.Control.DesiredSize.Height;
				row.Control.Arrange(new Rect(0, y, Math.Max(finalSize.Width, row.Control.DesiredSize.Width), height));
				y += height;
			}

			return finalSize;
		}
	}
}
