// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>The grid needs a new data object of a type; the handler may supply it.</summary>
	public class HandleableObjectGenerationEventArgs : EventArgs
	{
		public Type ObjectType { get; set; }

		public Type CollectionType { get; set; }

		public object NewObject { get; set; }

		public bool Handled { get; set; }
	}
}
