namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Used with <see cref="MapLayerBase.FillMode"/> property 
	/// to indicate how fill colors are applied to data members.
	/// </summary>
	public enum MapFillMode
	{
		/// <summary>
		/// Default interior color.
		/// </summary>
		None,

		/// <summary>
		/// Select a color from <see cref="MapLayerBase.ShapeFills"/> collection at random.
		/// </summary>
		RandomSelect,

		/// <summary>
		/// Interpolate a color from <see cref="MapLayerBase.ShapeFills"/> collection
		/// at random based on the range of the color scale and a random numeric value.
		/// </summary>
		RandomInterpolate,

		/// <summary>
		/// Interpolate a color from <see cref="MapLayerBase.ShapeFills"/> collection
		/// based on the range of the color scale and the numeric value associated with the shape.
		/// </summary>
		Choropleth,

		/// <summary>
		/// DEPRECATED. Use <see cref="Choropleth"/> instead.
		/// </summary>
		[System.Obsolete("Please use Choropleth instead.")]
		Chloropleth = Choropleth
	}
}
