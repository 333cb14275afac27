using System.Windows;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// The last mouse input an <see cref="InteractiveControl"/> received.
	/// </summary>
	public class InputContext
	{
		/// <summary>
		/// Gets the mouse position in the control's canvas.
		/// </summary>
		public Point DocMousePosition { get; internal set; }
	}
}
