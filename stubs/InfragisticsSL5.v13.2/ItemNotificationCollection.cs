// Stand-in for Infragistics' shared base library (outside code): a read-only view that also passes on its items' changes.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Infragistics.Collections
{
	/// <summary>
	/// A <see cref="ReadOnlyNotifyCollection{T}"/> that listens to the property changes of its items and passes
	/// them on to its own listeners.
	/// </summary>
	public class ItemNotificationCollection<T> : ReadOnlyNotifyCollection<T>, IPropertyChangeListener
	{
		private readonly List<T> _hookedItems = new List<T>();

		public ItemNotificationCollection(IList<T> source)
			: base(source)
		{
			this.HookItems();
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			this.HookItems();
			base.OnCollectionChanged(e);
		}

		private void HookItems()
		{
			foreach (T item in _hookedItems)
			{
				var notifier = item as ITypedSupportPropertyChangeNotifications<object, string>;

				if (notifier != null)
					notifier.RemoveListener(this);
			}

			_hookedItems.Clear();

			foreach (T item in this.Source)
			{
				var notifier = item as ITypedSupportPropertyChangeNotifications<object, string>;

				if (notifier != null)
					notifier.AddListener(this, true);

				_hookedItems.Add(item);
			}
		}

		void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
		{
			this.NotifyListeners(dataItem, property, extraInfo);
		}
	}
}
