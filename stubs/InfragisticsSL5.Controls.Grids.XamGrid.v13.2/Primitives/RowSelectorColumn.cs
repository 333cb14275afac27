// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The column of the row selectors (shown while RowSelectorSettings.Visibility is Visible): clicking a row
	/// selector selects its row; the style of its cell shows the row's state.</summary>
	public class RowSelectorColumn : Column
	{
		public RowSelectorColumn()
		{
			this.Width = new ColumnWidth(20, false);
		}

		public override object ResolveValue(object data)
		{
			return null;
		}

		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new RowSelectorContentProvider();
		}

		/// <summary>Shows no value: the row selector is drawn by its cell's style.</summary>
		private class RowSelectorContentProvider : ColumnContentProviderBase
		{
			public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
			{
				return new Border();
			}

			protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
			{
				return null;
			}
		}
	}
}
