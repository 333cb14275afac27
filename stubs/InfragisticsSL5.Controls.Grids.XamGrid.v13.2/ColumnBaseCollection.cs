// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>The columns of a <see cref="ColumnLayout"/>; a column can be found by its key.</summary>
	public partial class ColumnBaseCollection : ObservableCollection<ColumnBase>
	{
		private readonly ColumnLayout _owner;

		public ColumnBaseCollection(ColumnLayout owner)
		{
			_owner = owner;
		}

		/// <summary>The column with the given key, or null.</summary>
		public ColumnBase this[string key]
		{
			get { return this.FirstOrDefault(c => c.Key == key); }
		}

		/// <summary>The data columns (not child layouts), in order; a column can be found by its key.</summary>
		public ReadOnlyKeyedColumnBaseCollection<Column> DataColumns
		{
			get { return new ReadOnlyKeyedColumnBaseCollection<Column>(this.OfType<Column>().ToList()); }
		}

		protected override void InsertItem(int index, ColumnBase item)
		{
			base.InsertItem(index, item);

			if (!object.ReferenceEquals(item, _owner))
				item.ColumnLayout = _owner;
		}

		protected override void RemoveItem(int index)
		{
			ColumnBase item = this[index];
			base.RemoveItem(index);

			if (!object.ReferenceEquals(item, _owner) && item.ColumnLayout == _owner)
				item.ColumnLayout = null;
		}

		protected override void ClearItems()
		{
			foreach (ColumnBase item in this.ToArray())
			{
				if (!object.ReferenceEquals(item, _owner) && item.ColumnLayout == _owner)
					item.ColumnLayout = null;
			}

			base.ClearItems();
		}
	}
}
