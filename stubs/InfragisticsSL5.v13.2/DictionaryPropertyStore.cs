// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Infragistics
{
	/// <summary>A property store that keeps the values aside, per item, without keeping the items alive.</summary>
	public class DictionaryPropertyStore<TItem, TValue> : DelegatePropertyStore<TItem, TValue> where TItem : class
	{
		private readonly ConditionalWeakTable<TItem, StrongBox<TValue>> _values = new ConditionalWeakTable<TItem, StrongBox<TValue>>();
		private readonly TValue _defaultValue;

		public DictionaryPropertyStore(TValue defaultValue = default(TValue))
		{
			_defaultValue = defaultValue;
			_getter = this.GetStoredValue;
			_setter = this.SetStoredValue;
			_hasValue = item => { StrongBox<TValue> box; return _values.TryGetValue(item, out box); };
		}

		public TValue DefaultValue
		{
			get { return _defaultValue; }
		}

		private TValue GetStoredValue(TItem item)
		{
			StrongBox<TValue> box;
			return _values.TryGetValue(item, out box) ? box.Value : this.DefaultValue;
		}

		private void SetStoredValue(TItem item, TValue value)
		{
			_values.Remove(item);
			_values.Add(item, new StrongBox<TValue>(value));
		}
	}

	/// <summary>A <see cref="DictionaryPropertyStore{TItem, TValue}"/> whose items without a value read a given default.</summary>
	public class DictionaryPropertyStoreWithDefaultValue<TItem, TValue> : DictionaryPropertyStore<TItem, TValue> where TItem : class
	{
		public DictionaryPropertyStoreWithDefaultValue(TValue defaultValue)
			: base(defaultValue)
		{
		}
	}
}
