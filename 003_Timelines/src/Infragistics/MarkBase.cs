using System.Windows.Controls;

namespace Infragistics
{
	/// <summary>
	/// The base of the marks drawn along an axis: tick marks, grid lines and the axis pane.
	/// </summary>
	public abstract class MarkBase : Control
	{
	}
}
