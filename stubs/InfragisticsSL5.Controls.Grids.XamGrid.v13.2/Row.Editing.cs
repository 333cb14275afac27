// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public partial class Row
	{
		/// <summary>Set once InitializeRow was raised for the row.</summary>
		internal bool IsInitialized { get; set; }
	}
}
