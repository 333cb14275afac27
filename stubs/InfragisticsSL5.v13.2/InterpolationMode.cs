// Stand-in for Infragistics' shared base library (outside code): how colors are blended.
namespace Infragistics
{
	/// <summary>Color space in which two colors are interpolated.</summary>
	public enum InterpolationMode
	{
		/// <summary>Blend the red, green and blue channels.</summary>
		RGB,

		/// <summary>Blend hue, saturation and lightness.</summary>
		HSL
	}
}
