// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public abstract partial class RowBase
	{
		private RowHeight? _height;

		private System.Windows.Style _cellStyle;

		/// <summary>The style of the elements showing the row's cells (null: the column's cell style).</summary>
		public System.Windows.Style CellStyle
		{
			get { return _cellStyle; }
			set
			{
				_cellStyle = value;
				this.OnPropertyChanged("CellStyle");

				foreach (CellBase cell in this.Cells)
				{
					if (cell.Control != null)
						cell.Control.OnAttachedToCell(cell);
				}
			}
		}

		/// <summary>Any object the application keeps with the row.</summary>
		public object Tag { get; set; }

		/// <summary>The height of the row (null: the grid's row height); a height of 0 hides the row.</summary>
		public RowHeight? Height
		{
			get { return _height; }
			set
			{
				_height = value;
				this.OnPropertyChanged("Height");

				if (this.Control != null)
					this.Control.InvalidateMeasure();
			}
		}
	}
}
