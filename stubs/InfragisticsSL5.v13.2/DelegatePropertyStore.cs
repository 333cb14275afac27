// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// A property store that reads and writes the value through delegates, and tells its listeners when a
	/// value set through it changes.
	/// </summary>
	public class DelegatePropertyStore<TItem, TValue> : IPropertyStore<TItem, TValue>, ISupportValueChangeNotifications<TItem>
	{
		protected Func<TItem, TValue> _getter;
		protected Action<TItem, TValue> _setter;
		protected Func<TItem, bool> _hasValue;
		protected bool _raisePropertyChangeNotifications = true;
		protected IEqualityComparer<TValue> _equalityComparer = EqualityComparer<TValue>.Default;
		private ValueChangeListenerList<TItem> _listeners;

		protected DelegatePropertyStore()
		{
		}

		public DelegatePropertyStore(Func<TItem, TValue> getter, Action<TItem, TValue> setter)
			: this(getter, setter, null, true)
		{
		}

		public DelegatePropertyStore(Func<TItem, TValue> getter, Action<TItem, TValue> setter, Func<TItem, bool> hasValue, bool raisePropertyChangeNotifications = true)
		{
			CoreUtilities.ValidateNotNull(getter, "getter");
			_getter = getter;
			_setter = setter;
			_hasValue = hasValue;
			_raisePropertyChangeNotifications = raisePropertyChangeNotifications;
		}

		/// <summary>The listeners told when a value set through this store changes.</summary>
		public ValueChangeListenerList<TItem> Listeners
		{
			get
			{
				if (_listeners == null)
					_listeners = new ValueChangeListenerList<TItem>();

				return _listeners;
			}
		}

		public virtual TValue GetValue(TItem item)
		{
			return _getter(item);
		}

		public virtual void SetValue(TItem item, TValue value)
		{
			if (_setter == null)
				throw new InvalidOperationException("The property is read-only.");

			TValue oldValue = _getter(item);
			_setter(item, value);

			if (_raisePropertyChangeNotifications && !_equalityComparer.Equals(oldValue, value))
				this.OnValueChanged(item);
		}

		public virtual bool HasValue(TItem item)
		{
			if (_hasValue != null)
				return _hasValue(item);

			return !_equalityComparer.Equals(_getter(item), default(TValue));
		}

		protected void OnValueChanged(TItem item)
		{
			if (_listeners != null)
				_listeners.OnValueChanged(item);
		}

		object IPropertyStore.GetValueObject(object item) { return this.GetValue((TItem)item); }

		void IPropertyStore.SetValueObject(object item, object value) { this.SetValue((TItem)item, value == null ? default(TValue) : (TValue)value); }

		bool IPropertyStore.HasValueObject(object item) { return this.HasValue((TItem)item); }

		public void AddListener(IValueChangeListener<TItem> listener) { this.Listeners.AddListener(listener); }

		public void RemoveListener(IValueChangeListener<TItem> listener) { this.Listeners.RemoveListener(listener); }
	}
}
