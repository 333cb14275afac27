// Stand-in for Infragistics' shared base library (outside code): a downloaded tile to check.
using System;

namespace Infragistics.Controls
{
	/// <summary>Arguments of <see cref="ImageStreamValidEventHandler"/>.</summary>
	public class ImageStreamValidEventArgs : EventArgs
	{
	}
}
