// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public abstract partial class CellBase
	{
		/// <summary>Any object the application keeps with the cell.</summary>
		public object Tag { get; set; }
	}
}
