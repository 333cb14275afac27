namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Specifies a position relative to the edge of an element.
	/// </summary>
	public enum Position
	{
		/// <summary>
		/// Specifies a position at the top of an element.
		/// </summary>
		TopOrLeft,

		/// <summary>
		/// Specifies a position at the bottom of an element.
		/// </summary>
		BottomOrRight,

		/// <summary>
		/// Another name of <see cref="TopOrLeft"/>, used by the application's timeline view model.
		/// </summary>
		Above = TopOrLeft,

		/// <summary>
		/// Another name of <see cref="BottomOrRight"/>, used by the application's timeline view model.
		/// </summary>
		Below = BottomOrRight,
	}
}
