// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The base of the objects that make and keep the rows of a level of the grid.</summary>
	public abstract class RowsManagerBase
	{
		/// <summary>Computes again the summaries of the level's rows.</summary>
		public abstract void RefreshSummaries();
	}
}
