namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Where a smart-placed label stands against its origin. The files of the different source trees name
	/// the same places differently (Center/Centered, MiddleLeft/LeftCenter/Left, ...): those names are one value.
	/// </summary>
	public enum SmartPosition
	{
		/// <summary>The first place tried.</summary>
		Start,
		Center,
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
		Centered = Center,
		LeftCenter = MiddleLeft,
		RightCenter = MiddleRight,
		Left = MiddleLeft,
		Right = MiddleRight,
		Top = TopCenter,
		Bottom = BottomCenter
	}
}
