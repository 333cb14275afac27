namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Specifies measurement unit types.
	/// </summary>
	public enum LinearUnitType
	{
		/// <summary>
		/// Centimeters.
		/// </summary>
		CM,

		/// <summary>
		/// Decimeters.
		/// </summary>
		DM,

		/// <summary>
		/// Meters.
		/// </summary>
		M,

		/// <summary>
		/// Decameters.
		/// </summary>
		DAM,

		/// <summary>
		/// Hectometers.
		/// </summary>
		HM,

		/// <summary>
		/// Kilometers.
		/// </summary>
		KM,

		/// <summary>
		/// Inches.
		/// </summary>
		IN,

		/// <summary>
		/// Feet.
		/// </summary>
		FT,

		/// <summary>
		/// US Survey feet.
		/// </summary>
		USFT,

		/// <summary>
		/// Yards.
		/// </summary>
		YD,

		/// <summary>
		/// USA Yards.
		/// </summary>
		FU,

		/// <summary>
		/// Miles.
		/// </summary>
		MI,

		/// <summary>
		/// Nautical miles.
		/// </summary>
		NMI
	}
}
