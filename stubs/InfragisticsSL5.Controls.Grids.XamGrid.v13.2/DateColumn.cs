// Stand-in for Infragistics' XamGrid (outside code).
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column showing a date and editing it in a date picker.</summary>
	public class DateColumn : EditableColumn
	{
		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new DateColumnContentProvider();
		}
	}
}
