/*
 * Carries the map window's new rectangle, center and scale to event handlers. All three values are
 * fixed by the constructor and exposed through properties with private setters.
 */
using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    #region MapWindowRectChangedEventArgs

    /// <summary>
    /// Arguments associated with a change in the <see cref="XamMap.WindowRect"/>.
    /// </summary>
    public class MapWindowRectChangedEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Stores the three arguments as given, without checking that the center lies inside the
        /// rectangle.
        /// </summary>
        public MapWindowRectChangedEventArgs(Rect windowRect, Point windowCenter, double windowScale)
        {
            this.WindowRect = windowRect;
            this.WindowCenter = windowCenter;
            this.WindowScale = windowScale;
        }

        #endregion

        #region Public properties

        public Rect WindowRect { get; private set; }
        public Point WindowCenter { get; private set; }
        public double WindowScale { get; private set; }

        #endregion
    }

    #endregion
}
