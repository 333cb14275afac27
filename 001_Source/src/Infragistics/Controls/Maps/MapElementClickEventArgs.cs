using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
    #region MapElementClickEvent

    /// <summary>
    /// Arguments associated with an a mouse button click on a <see cref="MapElement"/> within a <see cref="XamMap"/>.
    /// </summary>
    public class MapElementClickEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// The element is fixed at construction; handlers can read it but not replace it.
        /// </summary>
        public MapElementClickEventArgs(MapElement element)
        {
            this.Element = element;
        }

        #endregion

        #region Public properties

        public MapElement Element { get; private set; }

        #endregion
    }

    #endregion
}
