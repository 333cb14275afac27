namespace Infragistics.Controls.Maps
{

	/// <summary>
	/// An abstration for logical tree objects.
	/// </summary>
	public interface ILogicalObject
	{
		/// <summary>
		/// Gets or sets the parent of the Object.
		/// </summary>
		ILogicalObject LogicalParent { get; set; }
	}
}
