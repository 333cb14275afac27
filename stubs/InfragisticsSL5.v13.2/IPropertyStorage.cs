// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>A set of property stores, one for each property key, that hold the property values of items.</summary>
	public interface IPropertyStorage<TItem, TKey>
	{
		IMap<TKey, IPropertyStore> PropertyStores { get; }

		TValue GetValue<TValue>(TItem item, TKey key);

		void SetValue<TValue>(TItem item, TKey key, TValue value);

		bool HasValue(TItem item, TKey key);
	}
}
