// Stand-in for Infragistics' shared base library (outside code).
using System;

namespace Infragistics
{
	/// <summary>A value change listener that calls back its owner with the changed item.</summary>
	public class ValueChangeListener<TOwner, T> : IValueChangeListener<T>
	{
		private readonly TOwner _owner;
		private readonly Action<TOwner, T> _callback;

		public ValueChangeListener(TOwner owner, Action<TOwner, T> callback)
		{
			CoreUtilities.ValidateNotNull(callback, "callback");
			_owner = owner;
			_callback = callback;
		}

		public void OnValueChanged(T item)
		{
			_callback(_owner, item);
		}
	}
}
