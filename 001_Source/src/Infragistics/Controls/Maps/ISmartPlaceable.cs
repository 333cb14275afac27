using System.Windows;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A label that can be placed at one of several positions around its origin.
	/// </summary>
	public interface ISmartPlaceable
	{
		/// <summary>The positions to try, in order.</summary>
		SmartPosition[] GetSmartPositions();

		/// <summary>The bounds the label takes at a position.</summary>
		Rect GetSmartBounds(SmartPosition position);

		/// <summary>The position the label stands at.</summary>
		SmartPosition SmartPosition { get; set; }

		/// <summary>The opacity of the label.</summary>
		double Opacity { get; set; }
	}
}
