// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>A cell is about to leave edit mode.</summary>
	public class ExitEditingCellEventArgs : CancellableCellEventArgs
	{
		public bool EditingCanceled { get; set; }

		public object NewValue { get; set; }

		public FrameworkElement Editor { get; set; }

		/// <summary>When set, the grid does not write the new value to the data item.</summary>
		public bool PreventEvaluateBindings { get; set; }
	}
}
