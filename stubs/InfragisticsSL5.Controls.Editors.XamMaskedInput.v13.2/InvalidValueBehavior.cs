// Stand-in for Infragistics' XamMaskedInput editors (outside code).
namespace Infragistics.Controls.Editors
{
	/// <summary>What the editor does when the text typed is not a valid value when it loses the focus.</summary>
	public enum InvalidValueBehavior
	{
		DisplayErrorMessage,
		RetainValue,
		RevertValue,
	}
}
