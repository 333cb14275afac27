// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>The column filling the space right of the last column; it shows nothing.</summary>
	public class FillerColumn : Column
	{
		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new TextColumnContentProvider();
		}
	}
}
