// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids
{
	/// <summary>The value entered in a cell failed validation.</summary>
	public class CellValidationErrorEventArgs : EventArgs
	{
		public Cell Cell { get; set; }

		public ValidationErrorEventArgs ValidationErrorEventArgs { get; set; }

		public Exception Exception { get; set; }

		public bool Handled { get; set; }
	}
}
