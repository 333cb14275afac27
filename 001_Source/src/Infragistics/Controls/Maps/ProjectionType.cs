namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies all supported projection types.
	/// </summary>
	/// <remarks>
	/// <seealso cref="CustomMapLayoutKey"/>
	/// </remarks>
	public enum ProjectionType
	{
		/// <summary>
		/// Indicates the spherical Mercator projection.
		/// </summary>
		SphericalMercator,

		/// <summary>
		/// Indicates the Mercator projection.
		/// </summary>
		Mercator,

		/// <summary>
		/// Indicates the oblique Mercator projection.
		/// </summary>
		/// <remarks>
		/// Even though the values for this projections are brought into the [0.0, 180.0] range, 
		/// this projection is not continious.
		/// </remarks>
		/// <seealso cref="GeographicMapProjectionParamsExtended"/>
		ObliqueMercator,

		/// <summary>
		/// Indicates the Lampert conid projection.
		/// </summary>
		Lambert,

		/// <summary>
		/// Indicates the Behrmann projection.
		/// </summary>
		Behrmann,

		/// <summary>
		/// Indicates the Tristan-Edwards or Cylndrical Equal Area projection.
		/// </summary>
		TristanEdwards,

		/// <summary>
		/// Indicates the Peters or the Gall isometric projection.
		/// </summary>
		Peters,

		/// <summary>
		/// Indicates the Gall-Orthographic or Gall stereographic projection.
		/// </summary>
		GallOrthographic,

		/// <summary>
		/// Indicates the Balthasart projection.
		/// </summary>
		Balthasart,

		/// <summary>
		/// Indicates the Miller cylindrical projection.
		/// </summary>
		MillerCylindrical,

		/// <summary>
		/// Indicates the Equi-rectangular or Plate Caree projection.
		/// </summary>
		Equirectangular,

		/// <summary>
		/// Indicates the Miller’s 37 projection.
		/// </summary>
		Miller37,

		/// <summary>
		/// Indicates the Miller’s 43 projection.
		/// </summary>
		Miller43,

		/// <summary>
		/// Indicates the Miller’s 50 projection.
		/// </summary>
		Miller50,
	}
}
