/*
 * Label text for symbols that offers its own eight candidate placements, trying Right first and
 * ending with BottomRight. GetSmartPositions returns the one shared static array, so any change to
 * it reaches every instance.
 */
using System.Windows;
using Infragistics;

namespace Infragistics.Controls.Maps
{
    internal class SymbolText : SmartTextBlock
    {
        #region Static fields

        private static SmartPosition[] smartPositions = new SmartPosition[8] {
            SmartPosition.Right,
            SmartPosition.TopRight,
            SmartPosition.Top,
            SmartPosition.TopLeft,
            SmartPosition.Bottom,
            SmartPosition.BottomLeft,
            SmartPosition.Left,
            SmartPosition.BottomRight
        };

        #endregion Static fields

        #region Overriden methods

        public override SmartPosition[] GetSmartPositions()
        {
            return smartPositions;
        }

        #endregion Overriden methods
    }
}
