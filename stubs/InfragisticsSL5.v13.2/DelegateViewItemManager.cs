// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.ComponentModel;

namespace Infragistics.DataStorage
{
	/// <summary>
	/// Makes view items with their parameterless constructor, gives them the id token of their data item and
	/// the storage that reads and writes the data item, and passes the data item's property changes on to them.
	/// </summary>
	public class DelegateViewItemManager<T> : ViewItemManager<T> where T : class, new()
	{
		private readonly IPropertyStorage<T, int> _storage;
		private readonly IPropertyChangeListener _listEventListener;
		private readonly Action<T, string> _raisePropertyChanged;
		private readonly Action<T, IPropertyStorage<T, int>> _initializeStorage;
		private readonly Func<T, IdToken> _getIdToken;
		private readonly Action<T, object> _setDataItem;

		public DelegateViewItemManager(IPropertyStorage<T, int> storage, IFieldValueAccessor idField, IPropertyChangeListener listEventListener,
			Action<T, string> raisePropertyChanged, Action<T, IPropertyStorage<T, int>> initializeStorage,
			Func<T, IdToken> getIdToken, Action<T, object> setDataItem)
			: base(idField)
		{
			_storage = storage;
			_listEventListener = listEventListener;
			_raisePropertyChanged = raisePropertyChanged;
			_initializeStorage = initializeStorage;
			_getIdToken = getIdToken;
			_setDataItem = setDataItem;
		}

		protected override T CreateViewItemOverride(object dataItem, IdToken token)
		{
			T item = new T();

			if (_setDataItem != null)
				_setDataItem(item, token);

			if (_initializeStorage != null && _storage != null)
				_initializeStorage(item, _storage);

			INotifyPropertyChanged npc = dataItem as INotifyPropertyChanged;

			if (npc != null)
			{
				WeakReference weakItem = new WeakReference(item);

				npc.PropertyChanged += (s, e) =>
				{
					T target = CoreUtilities.GetWeakReferenceTargetSafe(weakItem) as T;

					if (target == null)
						return;

					if (_raisePropertyChanged != null)
						_raisePropertyChanged(target, e.PropertyName);

					if (_listEventListener != null)
						_listEventListener.OnPropertyValueChanged(s, e.PropertyName, target);
				};
			}

			return item;
		}

		public override object GetDataItem(T viewItem)
		{
			IdToken token = _getIdToken != null ? _getIdToken(viewItem) : null;
			return token != null ? token.DataItem : null;
		}
	}
}
