// Stand-in for Infragistics' XamDataChart (outside code): the legends charts fill with their series or slices.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics.Controls.Charts
{
	/// <summary>A list of legend entries (badge and title) that a chart fills.</summary>
	public abstract class LegendBase : ItemsControl
	{
		internal void Fill(System.Collections.Generic.IEnumerable<LegendItem> items)
		{
			Items.Clear();
			foreach (LegendItem item in items)
			{
				StackPanel entry = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2), DataContext = item };
				if (item.Series != null && item.Series.LegendItemBadgeTemplate != null)
					entry.Children.Add(new ContentPresenter { Content = item, ContentTemplate = item.Series.LegendItemBadgeTemplate });
				else
					entry.Children.Add(new Rectangle { Width = 12, Height = 12, Fill = item.Brush, Margin = new Thickness(0, 0, 5, 0) });
				entry.Children.Add(new TextBlock { Text = item.Title, VerticalAlignment = VerticalAlignment.Center });
				Items.Add(entry);
			}
		}
	}

	/// <summary>The legend of a <see cref="XamDataChart"/>: one entry per series.</summary>
	public class Legend : LegendBase
	{
	}

	/// <summary>The legend of a <see cref="XamPieChart"/>: one entry per slice.</summary>
	public class ItemLegend : LegendBase
	{
	}

	/// <summary>An entry of a legend (the data context of a badge template: Series, Brush, Title).</summary>
	public class LegendItem
	{
		public Series Series { get; set; }
		public Brush Brush { get; set; }
		public string Title { get; set; }
	}
}
