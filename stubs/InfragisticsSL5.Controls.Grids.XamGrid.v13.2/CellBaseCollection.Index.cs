// Stand-in for Infragistics' XamGrid (outside code).
using System.Linq;

namespace Infragistics.Controls.Grids
{
	public partial class CellBaseCollection
	{
		/// <summary>The cell of the data column at the index.</summary>
		public CellBase this[int index]
		{
			get { return this[this.Columns.ElementAt(index)]; }
		}
	}
}
