namespace Infragistics.Controls.Maps
{

	/// <summary>
	/// Selection of popular common world ellipses. Most maps can be rendered on a sphere
	/// with radius of the equatorial radius of WGS72.
	/// </summary>
	/// <seealso cref="EllipsoidParams"/>
	public enum EllipsoidType
	{
		/// <summary>
		/// GRS 1980 reference ellipsoid.
		/// </summary>
		GRS1980,

		/// <summary>
		///  North American datum (NWL 10D aka CLRK-66).
		/// </summary>
		NAD83,

		/// <summary>
		/// World geodetic system 72.
		/// </summary>
		WGS72,

		/// <summary>
		/// World geodetic system 84.
		/// </summary>
		WGS84,

		/// <summary>
		/// Australian national spheroid.
		/// </summary>
		Australian,

		/// <summary>
		/// Krassovsky spheroid.
		/// </summary>
		Krassovsky,

		/// <summary>
		/// Indicates ellipsoidal aspects of Hayford mean ellipsoid.
		/// </summary>
		International,

		/// <summary>
		/// Hayford ellipsoid.
		/// </summary>
		Hayford,

		/// <summary>
		/// Clarke 1880 ellipsoid.
		/// </summary>
		Clarke1880,

		/// <summary>
		/// Clarke 1866 ellipsoid.
		/// </summary>
		Clarke1866,

		/// <summary>
		/// Airy ellipsoid.
		/// </summary>
		Airy,

		/// <summary>
		/// Bessel 1841 spheroid.
		/// </summary>
		Bessel1841,

		/// <summary>
		/// Modified Everest Ellipsoid (Everest 1830 modified 1967).
		/// </summary>
		Everest,
	}
}
