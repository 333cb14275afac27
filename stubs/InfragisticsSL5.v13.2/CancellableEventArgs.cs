// Stand-in for Infragistics' shared base library (outside code): event data of an operation that can be canceled.
using System;

namespace Infragistics
{
	/// <summary>Event data of an operation that the handler can cancel.</summary>
	public class CancellableEventArgs : EventArgs
	{
		/// <summary>Gets or sets whether the operation is canceled.</summary>
		public bool Cancel { get; set; }
	}
}
