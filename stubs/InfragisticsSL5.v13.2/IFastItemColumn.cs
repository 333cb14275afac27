// Stand-in for Infragistics' shared base library (outside code): the values of one property over a FastItemsSource.
namespace Infragistics
{
    /// <summary>
    /// The values of one property of every item of a <see cref="FastItemsSource"/>.
    /// </summary>
    public interface IFastItemColumn<T>
    {
        /// <summary>
        /// Gets the value of the item at the specified index.
        /// </summary>
        T this[int index] { get; }

        /// <summary>
        /// Gets the number of values.
        /// </summary>
        int Count { get; }
    }
}
