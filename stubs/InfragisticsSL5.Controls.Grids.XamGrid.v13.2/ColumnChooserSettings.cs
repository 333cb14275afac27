// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether the user can hide and show columns.</summary>
	public class ColumnChooserSettings
	{
		public bool AllowHiddenColumnIndicator { get; set; } = true;

		public bool AllowHideColumnIcon { get; set; } = true;
	}
}
