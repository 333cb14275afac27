// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>Stores one property's value for items.</summary>
	public interface IPropertyStore
	{
		object GetValueObject(object item);
		void SetValueObject(object item, object value);
		bool HasValueObject(object item);
	}

	/// <summary>Stores one property's value, typed <typeparamref name="TValue"/>, for items of type <typeparamref name="TItem"/>.</summary>
	public interface IPropertyStore<TItem, TValue> : IPropertyStore
	{
		TValue GetValue(TItem item);
		void SetValue(TItem item, TValue value);
		bool HasValue(TItem item);
	}
}
