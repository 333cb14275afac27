/*
 * Carries both the previous and the new world rectangle to handlers of a world-rect change, so a
 * handler can compare them. The constructor sets both, and the private setters keep them read-only
 * outside the class.
 */
using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    #region MapWorldRectChangedEventArgs

    /// <summary>
    /// Arguments associated with a change in the <see cref="XamMap.WorldRect"/>.
    /// </summary>
    public class MapWorldRectChangedEventArgs : EventArgs
    {
        #region Constructor

        public MapWorldRectChangedEventArgs(Rect oldWorldRect, Rect newWorldRect)
        {
            this.OldWorldRect = oldWorldRect;
            this.NewWorldRect = newWorldRect;
        }

        #endregion

        #region Public properties

        public Rect OldWorldRect { get; private set; }
        public Rect NewWorldRect { get; private set; }

        #endregion
    }

    #endregion
}
