// Stand-in for Infragistics' shared base library (outside code): the change a FastItemsSource reports.
using System;

namespace Infragistics
{
    /// <summary>
    /// Describes a change of a <see cref="FastItemsSource"/>.
    /// </summary>
    public class FastItemsSourceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FastItemsSourceEventArgs"/> class.
        /// </summary>
        public FastItemsSourceEventArgs(FastItemsSourceEventAction action, int position, string propertyName)
        {
            this.Action = action;
            this.Position = position;
            this.PropertyName = propertyName;
        }

        /// <summary>
        /// Gets the kind of change.
        /// </summary>
        public FastItemsSourceEventAction Action { get; private set; }

        /// <summary>
        /// Gets the index of the item that changed (-1 for a reset).
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Gets the name of the changed property for a change, otherwise null.
        /// </summary>
        public string PropertyName { get; private set; }
    }
}
