// Stand-in for Infragistics' XamGrid (outside code): the tool tips of a column's cells.
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public abstract partial class Column
	{
		/// <summary>When the cells of the column show a tool tip.</summary>
		public AllowToolTips AllowToolTips { get; set; } = AllowToolTips.Never;

		/// <summary>The template of the tool tip content (its data is the row's data item).</summary>
		public DataTemplate ToolTipContentTemplate { get; set; }

		/// <summary>Gives the cell element the column's tool tip, or takes it away.</summary>
		internal void ApplyToolTip(CellControlBase control, CellBase cell)
		{
			bool show = this.AllowToolTips == AllowToolTips.Always || this.AllowToolTips == AllowToolTips.Overflow && this.ShouldAlwaysAllowToolTips(cell);

			if (show)
				control.ToolTip = new ToolTip { Content = cell.Row != null ? cell.Row.Data : null, ContentTemplate = this.ToolTipContentTemplate };
			else
				control.ClearValue(FrameworkElement.ToolTipProperty);
		}
	}
}
