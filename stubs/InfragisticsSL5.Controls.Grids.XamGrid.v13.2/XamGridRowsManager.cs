// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The rows manager of the grid's root level.</summary>
	public class XamGridRowsManager : RowsManager
	{
		public XamGridRowsManager(XamGrid grid)
			: base(grid)
		{
		}
	}
}
