// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column not bound to a property: its cells show the row data through its item template.</summary>
	public partial class UnboundColumn : Column
	{
		public DataTemplate ItemTemplate { get; set; }

		public override object ResolveValue(object data)
		{
			return data;
		}

		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new TemplateColumnContentProvider();
		}
	}
}
