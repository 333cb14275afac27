// Stand-in for Infragistics' shared base library (outside code): a column registered on a FastItemsSource by property name.
namespace Infragistics
{
    /// <summary>
    /// A column of a <see cref="FastItemsSource"/> identified by the property it reads.
    /// </summary>
    public interface IFastItemColumnPropertyName
    {
        /// <summary>
        /// Gets the name of the property the column reads from each item.
        /// </summary>
        string PropertyName { get; }
    }
}
