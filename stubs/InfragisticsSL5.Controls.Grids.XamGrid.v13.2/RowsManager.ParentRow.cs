// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public partial class RowsManager
	{
		/// <summary>
		/// The row whose child band this level of rows is. The stand-in shows only the grid's own level (child bands are
		/// not shown as rows), so the rows it shows have no parent row.
		/// </summary>
		public Row ParentRow
		{
			get { return null; }
		}
	}
}
