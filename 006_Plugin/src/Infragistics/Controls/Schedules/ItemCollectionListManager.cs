using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Makes view items (tasks, calendars, columns, ...) from the data items of a bound list: each property of
	/// the view items is mapped (by the property mappings, or by name) to a field of the data items, read and
	/// written through a field value accessor; unmapped properties are kept aside for each view item.
	/// Adding and removing view items adds and removes data items in the list.
	/// </summary>
	internal abstract class ItemCollectionListManager<TViewItem, TMappingKey> : PropertyChangeNotifierExtended, IListManager, IEditList<TViewItem>
		where TViewItem : class
	{
		#region Member Variables

		protected readonly StoragePropsInfo _propsInfo;
		private readonly Converter<TViewItem, object> _viewItemToDataItemConverter;
		private IEnumerable _list;
		private IPropertyMappingCollection<TMappingKey> _mappings;
		private ViewList<TViewItem> _items;
		private IViewItemFactory<TViewItem> _viewItemFactory;
		private IPropertyStorage<TViewItem, int> _propertyStorage;
		private readonly Dictionary<int, IFieldValueAccessor> _fieldAccessors = new Dictionary<int, IFieldValueAccessor>();
		private bool _areFieldAccessorsDirty = true;
		private bool _isVerifyingFieldAccessors;
		private LinqQueryManager _linqQueryManager;
		private readonly List<TViewItem> _pendingUpdates = new List<TViewItem>();
		protected int _viewListVerificationSuspendedCount;

		#endregion //Member Variables

		#region Constructor

		protected ItemCollectionListManager(StoragePropsInfo propsInfo, Converter<TViewItem, object> viewItemToDataItemConverter)
		{
			CoreUtilities.ValidateNotNull(propsInfo, "propsInfo");
			_propsInfo = propsInfo;
			_viewItemToDataItemConverter = viewItemToDataItemConverter;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>The bound list of data items.</summary>
		public IEnumerable List
		{
			get { return _list; }
			set
			{
				if (object.ReferenceEquals(_list, value))
					return;

				INotifyCollectionChanged oldNcc = _list as INotifyCollectionChanged;

				if (oldNcc != null)
					oldNcc.CollectionChanged -= this.OnListCollectionChanged;

				_list = value;
				_linqQueryManager = null;

				INotifyCollectionChanged newNcc = _list as INotifyCollectionChanged;

				if (newNcc != null)
					newNcc.CollectionChanged += this.OnListCollectionChanged;

				this.InvalidateFieldValueAccessors();
				this.NotifyListeners(this, "List", null);
			}
		}

		/// <summary>The property mappings (null: each property maps to the data field of its name).</summary>
		public IPropertyMappingCollection<TMappingKey> Mappings
		{
			get { return _mappings; }
			set
			{
				if (object.ReferenceEquals(_mappings, value))
					return;

				INotifyCollectionChanged oldNcc = _mappings as INotifyCollectionChanged;

				if (oldNcc != null)
					oldNcc.CollectionChanged -= this.OnMappingsChanged;

				_mappings = value;

				INotifyCollectionChanged newNcc = _mappings as INotifyCollectionChanged;

				if (newNcc != null)
					newNcc.CollectionChanged += this.OnMappingsChanged;

				this.InvalidateFieldValueAccessors();
				this.NotifyListeners(this, "Mappings", null);
			}
		}

		internal bool HasList
		{
			get { return _list != null; }
		}

		/// <summary>Whether the list holds the view items themselves (not data items).</summary>
		internal bool IsListViewItemsList
		{
			get
			{
				if (_list == null)
					return false;

				if (_list is IEnumerable<TViewItem>)
					return true;

				object first = _list.Cast<object>().FirstOrDefault(i => i != null);
				return first is TViewItem;
			}
		}

		/// <summary>The view items of the data items of the list.</summary>
		public ViewList<TViewItem> Items
		{
			get
			{
				this.EnsureFieldValueAccessorsVerified();

				if (_items == null)
					this.CreateItemsCollection(ref _items);

				return _items;
			}
		}

		/// <summary>The storage that reads and writes the view items' properties in their data items.</summary>
		internal IPropertyStorage<TViewItem, int> PropertyStorage
		{
			get
			{
				this.EnsureFieldValueAccessorsVerified();
				return _propertyStorage;
			}
		}

		/// <summary>The factory making the view items.</summary>
		protected IViewItemFactory<TViewItem> ViewItemFactory
		{
			get
			{
				this.EnsureFieldValueAccessorsVerified();

				if (_viewItemFactory == null)
				{
					IFieldValueAccessor idField;
					_fieldAccessors.TryGetValue(0, out idField);
					_viewItemFactory = this.CreateViewItemFactory(idField);
				}

				return _viewItemFactory;
			}
		}

		/// <summary>The listener told of the property changes of the data items.</summary>
		protected IPropertyChangeListener ListEventListener
		{
			get { return this; }
		}

		/// <summary>Answers questions about the fields of the data items.</summary>
		protected LinqQueryManager LinqQueryManager
		{
			get
			{
				if (_linqQueryManager == null && _list != null)
					_linqQueryManager = new LinqQueryManager(_list);

				return _linqQueryManager;
			}
		}

		/// <summary>The properties that must be mapped for the list to be usable.</summary>
		internal virtual TMappingKey[] MinimumRequiredFields
		{
			get { return new TMappingKey[0]; }
		}

		/// <summary>Whether the view items listen to the property changes of their data items.</summary>
		internal virtual bool AutoHookIntoDataItemPropChanged
		{
			get { return false; }
		}

		#endregion //Properties

		#region Methods

		#region Overridables

		protected virtual void CreateItemsCollection(ref ViewList<TViewItem> collection)
		{
			collection = new ViewList<TViewItem>(_list, this.ViewItemFactory, this.AutoHookIntoDataItemPropChanged, this.OnPreVerifyViewList);
		}

		protected abstract IViewItemFactory<TViewItem> CreateViewItemFactory(IFieldValueAccessor idField);

		/// <summary>The data field a property maps to when it has no mapping: the field of the property's name.</summary>
		protected virtual string GetDefaultPropertyMapping(TMappingKey key)
		{
			return key.ToString();
		}

		protected virtual void OnError(DataErrorInfo error)
		{
		}

		/// <summary>Called before the view list is built; returns the data items to build it from.</summary>
		protected virtual IEnumerable OnPreVerifyViewList(ViewList<TViewItem> viewList)
		{
			return _list;
		}

		/// <summary>Resolves the field value accessor of each property and builds the property storage.</summary>
		protected virtual void VerifyFieldValueAccessors()
		{
			_fieldAccessors.Clear();

			LinqQueryManager query = this.LinqQueryManager;

			if (query != null && !this.IsListViewItemsList)
			{
				foreach (TMappingKey key in Enum.GetValues(typeof(TMappingKey)).Cast<TMappingKey>())
				{
					string fieldName = _mappings != null ? _mappings.GetDataObjectProperty(key) : null;

					if (fieldName == null && (_mappings == null || _mappings.UseDefaultMappings || !HasAnyMapping(_mappings)))
						fieldName = this.GetDefaultPropertyMapping(key);

					PropertyDescriptor property = query.GetProperty(fieldName);
					StoragePropsInfo.PropInfo info = _propsInfo.GetMappedPropInfo(key);

					if (property != null && info != null)
						_fieldAccessors[info._key] = new FieldValueAccessor(property);
				}
			}

			this.CreatePropertyStorage();
		}

		private static bool HasAnyMapping(IPropertyMappingCollection<TMappingKey> mappings)
		{
			IEnumerable enumerable = mappings as IEnumerable;
			return enumerable != null && enumerable.Cast<object>().Any();
		}

		/// <summary>Writes the pending values of the view item to its data item.</summary>
		public virtual void CommitPendingStoreUpdates(TViewItem item)
		{
			_pendingUpdates.Remove(item);
		}

		/// <summary>Called once the property storage is made.</summary>
		protected virtual void OnPropertyStorageCreated()
		{
		}

		/// <summary>Makes all view items again.</summary>
		public virtual void RecreateAllViewItems()
		{
			_viewItemFactory = null;
			_items = null;
			this.NotifyListeners(this, "Items", null);
		}

		#endregion //Overridables

		private void CreatePropertyStorage()
		{
			IMap<int, IPropertyStore> stores = MapsFactory.CreateMapHelper<int, IPropertyStore>();
			var props = _propsInfo.Props;

			foreach (int key in props)
			{
				StoragePropsInfo.PropInfo info = props[key];
				IFieldValueAccessor accessor;
				_fieldAccessors.TryGetValue(key, out accessor);

				Type wrapperType = typeof(PropertyStoreWrapper<>).MakeGenericType(typeof(TViewItem), typeof(TMappingKey), info.ValueType);
				stores[key] = (IPropertyStore)Activator.CreateInstance(wrapperType, this, info, accessor);
			}

			_propertyStorage = new PropertyStorage<TViewItem, int>(stores, _propsInfo);
			this.OnPropertyStorageCreated();
		}

		/// <summary>Resolves the field value accessors when the list or the mappings changed.</summary>
		protected void EnsureFieldValueAccessorsVerified()
		{
			if (!_areFieldAccessorsDirty || _isVerifyingFieldAccessors)
				return;

			_isVerifyingFieldAccessors = true;

			try
			{
				_areFieldAccessorsDirty = false;
				_viewItemFactory = null;
				_items = null;
				this.VerifyFieldValueAccessors();
			}
			finally
			{
				_isVerifyingFieldAccessors = false;
			}

			this.NotifyListeners(this, "FieldValueAccessors", null);
		}

		private void InvalidateFieldValueAccessors()
		{
			_areFieldAccessorsDirty = true;
		}

		/// <summary>Whether the property is mapped to a data field (considering the default mappings; and writable when asked).</summary>
		internal bool HasMappedField(TMappingKey key, bool considerDefaultMapping, bool mustBeWritable)
		{
			this.EnsureFieldValueAccessorsVerified();

			StoragePropsInfo.PropInfo info = _propsInfo.GetMappedPropInfo(key);
			IFieldValueAccessor accessor;

			if (info == null || !_fieldAccessors.TryGetValue(info._key, out accessor))
				return false;

			if (!considerDefaultMapping && (_mappings == null || _mappings.GetDataObjectProperty(key) == null))
				return false;

			return !mustBeWritable || !accessor.IsReadOnly;
		}

		/// <summary>Checks each property, filling the lists of the unmapped and the mapped ones; true when all are mapped.</summary>
		internal bool HasMappedFields(TMappingKey[] keys, bool considerDefaultMapping, bool mustBeWritable, List<TMappingKey> unmappedFields, List<TMappingKey> mappedFields)
		{
			bool all = true;

			foreach (TMappingKey key in keys)
			{
				if (this.HasMappedField(key, considerDefaultMapping, mustBeWritable))
				{
					if (mappedFields != null)
						mappedFields.Add(key);
				}
				else
				{
					all = false;

					if (unmappedFields != null)
						unmappedFields.Add(key);
				}
			}

			return all;
		}

		/// <summary>Forgets the pending updates (their values are already in the view items).</summary>
		internal void MarkCleanPendingDirtyResults()
		{
			_pendingUpdates.Clear();
		}

		/// <summary>Notes that the view item has values to write to its data item.</summary>
		internal void EnqueuePendingUpdate(TViewItem item)
		{
			if (item != null && !_pendingUpdates.Contains(item))
				_pendingUpdates.Add(item);
		}

		internal object GetDataItem(TViewItem item)
		{
			return item == null || _viewItemToDataItemConverter == null ? null : _viewItemToDataItemConverter(item);
		}

		private void OnListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (_linqQueryManager == null || e.Action == NotifyCollectionChangedAction.Reset)
			{
				_linqQueryManager = null;
				this.InvalidateFieldValueAccessors();
			}

			this.NotifyListeners(this, "ListItems", e);
		}

		private void OnMappingsChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.InvalidateFieldValueAccessors();
			this.NotifyListeners(this, "Mappings", e);
		}

		#endregion //Methods

		#region IEditList

		public bool AllowAdd
		{
			get { IList list = _list as IList; return list != null && !list.IsReadOnly && !list.IsFixedSize; }
		}

		public bool AllowRemove
		{
			get { return this.AllowAdd; }
		}

		/// <summary>Adds a data item for the view item to the list (when it has none there) and writes the view item's values to it.</summary>
		public bool EndEdit(TViewItem item, out DataErrorInfo error)
		{
			error = null;
			IList list = _list as IList;

			if (list == null)
			{
				error = new DataErrorInfo(SR.GetString("LE_ItemsSourceNotModifiable")) { Severity = ErrorSeverity.Blocking };
				return false;
			}

			try
			{
				object dataItem = this.GetDataItem(item);

				if (dataItem == null || !list.Contains(dataItem))
				{
					Type itemType = list.GetType().GetInterfaces()
						.Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
						.Select(i => i.GetGenericArguments()[0]).FirstOrDefault() ?? typeof(object);

					dataItem = dataItem ?? Activator.CreateInstance(itemType);

					foreach (var pair in _fieldAccessors)
					{
						StoragePropsInfo.PropInfo info = _propsInfo.Props[pair.Key];

						if (!pair.Value.IsReadOnly && info != null)
							pair.Value.SetValue(dataItem, info.GetValue(item));
					}

					list.Add(dataItem);
				}

				this.CommitPendingStoreUpdates(item);
				return true;
			}
			catch (Exception ex)
			{
				error = new DataErrorInfo(ex) { Severity = ErrorSeverity.Error };
				return false;
			}
		}

		/// <summary>Removes the view item's data item from the list.</summary>
		public bool Remove(TViewItem item, out DataErrorInfo error)
		{
			error = null;
			IList list = _list as IList;
			object dataItem = this.GetDataItem(item);

			if (list == null || dataItem == null)
				return true;

			try
			{
				list.Remove(dataItem);
				return true;
			}
			catch (Exception ex)
			{
				error = new DataErrorInfo(ex) { Severity = ErrorSeverity.Error };
				return false;
			}
		}

		#endregion //IEditList

		#region PropertyStoreWrapper

		/// <summary>The store of one property of the view items: their data item's field when mapped, else values kept aside.</summary>
		internal abstract class PropertyStoreWrapperBase : IPropertyStore
		{
			internal PropertyStoreWrapperBase(StoragePropsInfo.PropInfo info, IFieldValueAccessor accessor)
			{
				this.PropInfo = info;
				this.FieldAccessor = accessor;
			}

			internal StoragePropsInfo.PropInfo PropInfo { get; private set; }

			internal IFieldValueAccessor FieldAccessor { get; private set; }

			/// <summary>Whether the values come from the data items.</summary>
			internal bool DoesDataComeFromDataSource
			{
				get { return this.FieldAccessor != null; }
			}

			public abstract object GetValueObject(object item);

			public abstract void SetValueObject(object item, object value);

			public abstract bool HasValueObject(object item);
		}

		internal class PropertyStoreWrapper<TValue> : PropertyStoreWrapperBase, IPropertyStore<TViewItem, TValue>, ISupportValueChangeNotifications<TViewItem>
		{
			private readonly ItemCollectionListManager<TViewItem, TMappingKey> _manager;
			private IPropertyStore<TViewItem, TValue> _internalStore;
			private readonly ValueChangeListenerList<TViewItem> _listeners = new ValueChangeListenerList<TViewItem>();

			public PropertyStoreWrapper(ItemCollectionListManager<TViewItem, TMappingKey> manager, StoragePropsInfo.PropInfo info, IFieldValueAccessor accessor)
				: base(info, accessor)
			{
				_manager = manager;

				if (accessor == null)
					_internalStore = new DictionaryPropertyStore<TViewItem, TValue>();
			}

			/// <summary>Replaces the store used when the property is not mapped.</summary>
			internal void ReInitializeInternalStore(IPropertyStore<TViewItem, TValue> store)
			{
				_internalStore = store;
			}

			public TValue GetValue(TViewItem item)
			{
				if (this.FieldAccessor == null)
					return _internalStore.GetValue(item);

				object value = this.FieldAccessor.GetValue(_manager.GetDataItem(item));
				return ConvertValue(value);
			}

			public void SetValue(TViewItem item, TValue value)
			{
				TValue oldValue = this.GetValue(item);

				if (this.FieldAccessor == null)
					_internalStore.SetValue(item, value);
				else
				{
					object dataItem = _manager.GetDataItem(item);

					if (dataItem != null)
						this.FieldAccessor.SetValue(dataItem, value);
					else
						_manager.EnqueuePendingUpdate(item);
				}

				if (!EqualityComparer<TValue>.Default.Equals(oldValue, value))
					_listeners.OnValueChanged(item);
			}

			public bool HasValue(TViewItem item)
			{
				if (this.FieldAccessor == null)
					return _internalStore.HasValue(item);

				return this.FieldAccessor.GetValue(_manager.GetDataItem(item)) != null;
			}

			private static TValue ConvertValue(object value)
			{
				if (value == null)
					return default(TValue);

				if (value is TValue)
					return (TValue)value;

				Type target = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);

				if (target.IsEnum)
					return (TValue)Enum.ToObject(target, value);

				if (target == typeof(string))
					return (TValue)(object)value.ToString();

				if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
					return (TValue)Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);

				TypeConverter converter = TypeDescriptor.GetConverter(target);

				if (converter != null && converter.CanConvertFrom(value.GetType()))
					return (TValue)converter.ConvertFrom(value);

				return default(TValue);
			}

			public override object GetValueObject(object item) { return this.GetValue((TViewItem)item); }

			public override void SetValueObject(object item, object value) { this.SetValue((TViewItem)item, value == null ? default(TValue) : (TValue)value); }

			public override bool HasValueObject(object item) { return this.HasValue((TViewItem)item); }

			public void AddListener(IValueChangeListener<TViewItem> listener) { _listeners.AddListener(listener); }

			public void RemoveListener(IValueChangeListener<TViewItem> listener) { _listeners.RemoveListener(listener); }
		}

		#endregion //PropertyStoreWrapper
	}
}
