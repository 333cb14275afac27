// Stand-in for Infragistics' shared base library (outside code): what changed in a FastItemsSource.
namespace Infragistics
{
    /// <summary>
    /// The kind of change a <see cref="FastItemsSource"/> reports.
    /// </summary>
    public enum FastItemsSourceEventAction
    {
        /// <summary>An item was inserted.</summary>
        Insert,
        /// <summary>An item was removed.</summary>
        Remove,
        /// <summary>An item was replaced by another.</summary>
        Replace,
        /// <summary>A property of an item changed.</summary>
        Change,
        /// <summary>The whole source changed.</summary>
        Reset
    }
}
