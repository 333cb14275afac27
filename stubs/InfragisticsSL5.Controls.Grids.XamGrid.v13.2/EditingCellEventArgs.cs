// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>A cell entered edit mode, showing <see cref="Editor"/>.</summary>
	public class EditingCellEventArgs : EventArgs
	{
		public Cell Cell { get; set; }

		public FrameworkElement Editor { get; set; }
	}
}
