// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Infragistics.Controls.Grids
{
	/// <summary>A read-only list of columns in which a column can be found by its key.</summary>
	public class ReadOnlyKeyedColumnBaseCollection<T> : ReadOnlyCollection<T> where T : ColumnBase
	{
		public ReadOnlyKeyedColumnBaseCollection(IList<T> list)
			: base(list)
		{
		}

		public T this[string key]
		{
			get { return this.FirstOrDefault(c => c.Key == key); }
		}
	}
}
