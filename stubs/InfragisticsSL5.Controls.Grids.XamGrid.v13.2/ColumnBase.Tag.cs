// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	public abstract partial class ColumnBase
	{
		/// <summary>Any object the application keeps with the column.</summary>
		public object Tag { get; set; }
	}
}
