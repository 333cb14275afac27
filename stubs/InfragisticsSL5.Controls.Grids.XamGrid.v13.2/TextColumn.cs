// Stand-in for Infragistics' XamGrid (outside code).
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column showing its value as text and editing it in a text box.</summary>
	public class TextColumn : EditableColumn
	{
		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new TextColumnContentProvider();
		}
	}
}
