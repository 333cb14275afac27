// Stand-in for Infragistics' XamGrid (outside code).
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>The element showing a data cell.</summary>
	public class CellControl : CellControlBase
	{
	}
}
