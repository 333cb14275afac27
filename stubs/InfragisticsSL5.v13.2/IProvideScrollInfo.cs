// Stand-in for Infragistics' shared base library (outside code).
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls
{
	/// <summary>A control that gives access to its scroll bars.</summary>
	public interface IProvideScrollInfo
	{
		ScrollBar HorizontalScrollBar { get; }

		ScrollBar VerticalScrollBar { get; }
	}
}
