// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	public abstract partial class ColumnBase
	{
		/// <summary>The style of the column's header cell.</summary>
		public Style HeaderStyle { get; set; }
	}
}
