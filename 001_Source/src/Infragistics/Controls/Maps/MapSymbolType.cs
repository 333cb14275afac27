namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Gets or sets the symbol to use when representing numerical values on the map.
	/// </summary>
	public enum MapSymbolType
	{
		/// <summary>
		/// No symbol.
		/// </summary>
		None,

		/// <summary>
		/// Bubble. The default is <see cref="MapSymbolType.Triangle"/>.
		/// </summary>
		Bubble,

		/// <summary>
		/// Pyramid symbol. The default is <see cref="MapSymbolType.Triangle"/>.
		/// </summary>
		Pyramid,

		/// <summary>
		/// Triangle symbol. The default.
		/// </summary>
		Triangle,

		/// <summary>
		/// Square symbol.
		/// </summary>
		Square,

		/// <summary>
		/// Diamond symbol.
		/// </summary>
		Diamond,

		/// <summary>
		/// Pentagon symbol.
		/// </summary>
		Pentagon,

		/// <summary>
		/// Hexagon symbol.
		/// </summary>
		Hexagon,

		/// <summary>
		/// Tetragram symbol.
		/// </summary>
		Tetragram,

		/// <summary>
		/// Pentagram symbol.
		/// </summary>
		Pentagram,

		/// <summary>
		/// Star symbol.
		/// </summary>
		Star,

		/// <summary>
		/// Thermometer symbol. The default is <see cref="MapSymbolType.Tube"/>.
		/// </summary>
		Thermometer,

		/// <summary>
		/// Hourglass symbol. The default is <see cref="MapSymbolType.Tube"/>.
		/// </summary>
		Hourglass,

		/// <summary>
		/// Tube symbol. The default is <see cref="MapSymbolType.Triangle"/>.
		/// </summary>
		Tube,

		/// <summary>
		/// Raindrop symbol, the default is <see cref="MapSymbolType.Bubble"/>.
		/// </summary>
		Raindrop,

		/// <summary>
		/// Smiley symbol.
		/// </summary>
		Smiley
	}

	/// <summary>
	/// Delegate used to define hanlder for MapValueScaleChanged event.
	/// </summary>
	public delegate void MapValueScaleChangedEventHandler(object sender, MapValueScaleChangedEventArgs e);

}
