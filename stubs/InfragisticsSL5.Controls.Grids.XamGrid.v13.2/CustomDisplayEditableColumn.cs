// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>An editable column whose display and editor elements are made by the derived column's content provider.</summary>
	public abstract class CustomDisplayEditableColumn : EditableColumn
	{
	}
}
