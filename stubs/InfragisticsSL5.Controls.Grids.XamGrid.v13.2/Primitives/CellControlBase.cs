// Stand-in for Infragistics' XamGrid (outside code): the element showing a cell.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The element showing a cell: the display element of the column's content provider, or its editor.</summary>
	public abstract class CellControlBase : ContentControl
	{
		private ColumnContentProviderBase _contentProvider;
		private FrameworkElement _displayElement;

		public CellBase Cell { get; private set; }

		/// <summary>The content provider of the cell's column, made on first use.</summary>
		public ColumnContentProviderBase ContentProvider
		{
			get
			{
				if (_contentProvider == null && this.Cell != null && this.Cell.Column != null)
					_contentProvider = this.Cell.Column.GenerateContentProvider();

				return _contentProvider;
			}
		}

		/// <summary>Shows the given cell.</summary>
		internal virtual void OnAttachedToCell(CellBase cell)
		{
			if (this.Cell != null && this.Cell != cell && _contentProvider != null)
				_contentProvider.ResetContent();

			this.Cell = cell;
			cell.Control = this;
			this.DataContext = cell.Row != null ? cell.Row.Data : null;

			Style rowStyle = cell.Row is HeaderRow ? cell.Column.HeaderStyle : cell.Row is SummaryRow && cell.Row.Grid != null ? cell.Row.Grid.SummaryRowSettings.Style : null;
			if (rowStyle != null && rowStyle.TargetType.IsInstanceOfType(this))
				this.Style = rowStyle;

			Cell dataCell = cell as Cell;
			ColumnContentProviderBase provider = this.ContentProvider;

			if (dataCell != null && provider != null)
			{
				_displayElement = provider.ResolveDisplayElement(dataCell, provider.ResolveBinding(dataCell));
				this.Content = _displayElement;
				provider.AdjustDisplayElement(dataCell);

				Style cellStyle = cell.Style ?? cell.Row.CellStyle ?? cell.Column.CellStyle ?? (cell.Row.Grid != null ? cell.Row.Grid.CellStyle : null);

				if (cellStyle != null && cellStyle.TargetType.IsInstanceOfType(this))
					this.Style = cellStyle;

				cell.Column.ApplyToolTip(this, cell);

				if (cell.Row.Grid != null)
					cell.Row.Grid.OnCellControlAttached(dataCell);
			}
		}

		internal FrameworkElement EnterEditMode()
		{
			Cell dataCell = this.Cell as Cell;
			ColumnContentProviderBase provider = this.ContentProvider;

			if (dataCell == null || provider == null)
				return null;

			FrameworkElement editor = provider.CreateEditor(dataCell, this.ActualWidth, this.ActualHeight);

			if (editor != null)
			{
				this.Content = editor;

				if (provider.RemovePaddingDuringEditing)
					this.Padding = new Thickness(0);

				this.Dispatcher.BeginInvoke(new System.Action(provider.FocusEditor));
			}

			return editor;
		}

		internal void ExitEditMode()
		{
			this.ClearValue(PaddingProperty);

			if (this.Cell != null)
				this.OnAttachedToCell(this.Cell);
		}
	}
}
