// Stand-in for Infragistics' XamGrid (outside code).
using System.Linq;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public partial class ColumnBaseCollection
	{
		private RowSelectorColumn _rowSelectorColumn;

		/// <summary>The column of the row selectors (left of the rows); it is not one of the data columns.</summary>
		public RowSelectorColumn RowSelectorColumn
		{
			get { return _rowSelectorColumn ?? (_rowSelectorColumn = new RowSelectorColumn()); }
		}

		/// <summary>The child layouts held among the columns.</summary>
		public ReadOnlyKeyedColumnBaseCollection<ColumnLayout> ColumnLayouts
		{
			get { return new ReadOnlyKeyedColumnBaseCollection<ColumnLayout>(this.OfType<ColumnLayout>().ToList()); }
		}
	}
}
