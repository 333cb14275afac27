// Stand-in for Infragistics' shared base library (outside code): a listener that calls back its owner.
using System;

namespace Infragistics
{
	/// <summary>
	/// A property change listener that calls a callback with its owner. The owner may be held weakly so that
	/// the objects it listens to do not keep it alive.
	/// </summary>
	public class PropertyChangeListener<TOwner> : IPropertyChangeListener where TOwner : class
	{
		private readonly object _owner;
		private readonly Action<TOwner, object, string, object> _callback;

		public PropertyChangeListener(TOwner owner, Action<TOwner, object, string, object> callback)
			: this(owner, callback, false)
		{
		}

		public PropertyChangeListener(TOwner owner, Action<TOwner, object, string, object> callback, bool useWeakReference)
		{
			CoreUtilities.ValidateNotNull(owner, "owner");
			CoreUtilities.ValidateNotNull(callback, "callback");

			_owner = useWeakReference ? (object)new WeakReference(owner) : owner;
			_callback = callback;
		}

		public TOwner Owner
		{
			get
			{
				WeakReference wr = _owner as WeakReference;
				return (TOwner)(wr != null ? CoreUtilities.GetWeakReferenceTargetSafe(wr) : _owner);
			}
		}

		public void OnPropertyValueChanged(object dataItem, string property, object extraInfo)
		{
			TOwner owner = this.Owner;

			if (owner != null)
				_callback(owner, dataItem, property, extraInfo);
		}
	}
}
