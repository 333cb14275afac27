// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>The column layouts of a grid; a layout can be found by its key.</summary>
	public class ColumnLayoutCollection : ObservableCollection<ColumnLayout>
	{
		private readonly XamGrid _grid;

		public ColumnLayoutCollection(XamGrid grid)
		{
			_grid = grid;
		}

		/// <summary>The layout with the given key, or null.</summary>
		public ColumnLayout this[string key]
		{
			get { return this.FirstOrDefault(l => l.Key == key); }
		}

		protected override void InsertItem(int index, ColumnLayout item)
		{
			item.Grid = _grid;
			base.InsertItem(index, item);
		}
	}
}
