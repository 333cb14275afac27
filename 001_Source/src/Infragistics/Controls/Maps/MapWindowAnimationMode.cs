namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies the function to use to animate the map window.
	/// </summary>
	public enum MapWindowAnimationMode
	{
		/// <summary>
		/// Instant window change, no animation whatsoever is performed.
		/// </summary>
		None,

		/// <summary>
		/// Perform a linear animation by constantly changing the animation rate.
		/// </summary>
		Linear,

		/// <summary>
		/// Perform a logarithmic animation, starting slower and speeding up and mapping
		/// the speed to a logarithmic function
		/// </summary>
		Logarithmic,

		/// <summary>
		/// Perform a logarithmic animation, starting slower and speeding up and mapping
		/// the speed to a trigonometric function.
		/// </summary>
		Trigonometric
	}
}
