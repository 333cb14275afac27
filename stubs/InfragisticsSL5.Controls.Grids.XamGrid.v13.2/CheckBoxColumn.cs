// Stand-in for Infragistics' XamGrid (outside code).
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column showing a boolean value in a check box.</summary>
	public class CheckBoxColumn : EditableColumn
	{
		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new CheckBoxColumnContentProvider();
		}
	}
}
