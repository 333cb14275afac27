using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Stores a value on an object by delegation to another an object which contains the value
    /// </summary>
    /// <typeparam name="TItem">Type of the item on which to store the value</typeparam>
    /// <typeparam name="TSubObject">The type of the object which will actually store the value</typeparam>
    /// <typeparam name="TValue">The type of the value being stored</typeparam>
    internal class SubObjectStore<TItem, TSubObject, TValue> :
        DelegatePropertyStore<TItem, TValue>
    {
        /// <summary>
        /// The value lives on a sub object that _subObjectStore reads from the item. A sub object
        /// is only created when a non-default value is written.
        /// </summary>
        IPropertyStore<TItem, TSubObject> _subObjectStore;  
        /// <summary>
        /// Delegate which will return a new instance of the sub object type
        /// </summary>
        Func<TItem, TSubObject> _allocateSubObj;
        IPropertyStore<TSubObject, TValue> _subObjectPropStore;
        Action<TItem, TSubObject> _setNewSubObject;

        internal SubObjectStore(
            IPropertyStore<TItem, TSubObject> subObjectStore, 
            Func<TItem, TSubObject> allocateSubObj,
            IPropertyStore<TSubObject, TValue> subObjectPropStore,
            Action<TItem, TSubObject> setNewSubObject = null)
        {
            this._subObjectStore = subObjectStore;
            this._allocateSubObj = allocateSubObj;
            this._subObjectPropStore = subObjectPropStore;
            this._setNewSubObject = setNewSubObject;

            // The base store's getter, setter and has-value delegates are all sent through the
            // helpers below.
            this._getter = this.GetValueHelper;
            this._setter = this.SetValueHelper;
            this._hasValue = this.HasValueHelper;            
            
            // we'll handle the change-event from the sub-object which will
            // provide the correct item   
            this._raisePropertyChangeNotifications = false;

            // Wire up the sub object store to the item store so we can bubble up the change notifications
            ISupportValueChangeNotifications<TItem> vcn = this._subObjectPropStore as ISupportValueChangeNotifications<TItem>;
            // Listeners are wired only when the property store raises notifications keyed by
            // TItem. Otherwise nothing is raised, because this store's own notifications are
            // turned off above.
            if (null != vcn)
                vcn.AddListener(this.Listeners);
        }

        private TValue GetValueHelper(TItem item)
        {
            TSubObject subObj = this._subObjectStore.GetValue(item);
            // When the item has no sub object, the value reads as default(TValue).
            return null == subObj ?
                    default(TValue) : 
                    this._subObjectPropStore.GetValue(subObj);
        }

        private void SetValueHelper(TItem item, TValue value)
        {
            bool isNew = false;

            TSubObject subObj = this._subObjectStore.GetValue(item);
            if (null == subObj)
            {
                // if the incoming value is the default value, then short 
                // circuit and don't allocate object
                if (this._equalityComparer.Equals(value, default(TValue)))
                    return;
                
                // null sub-object... allocate a new instance associated with 'item'
                subObj = this._allocateSubObj(item);
                isNew = true;
            }

            // The value is written to a new sub object before the item points at it. Anyone
            // notified when the reference is set therefore already sees the value.
            this._subObjectPropStore.SetValue(subObj, value);

            // if the sub object was a new instance, then now set the
            // item's reference to point to it
            if (isNew)
            {
                // When a callback is given, it replaces direct assignment. The factory passes
                // SetNewSubObject here.
                if (null != this._setNewSubObject)
                    this._setNewSubObject(item, subObj);
                else
                    this._subObjectStore.SetValue(item, subObj);
            }
        }

        private bool HasValueHelper(TItem item)
        {
            TSubObject subObj = this._subObjectStore.GetValue(item);
            // With no sub object, HasValue is false.
            return (null != subObj) && this._subObjectPropStore.HasValue(subObj);
        }
    }

    /// <summary>
    /// Builds one SubObjectStore per property key and puts it into the destination map. It also
    /// listens on the sub-object reference store, so a sub object assigned from elsewhere gets the
    /// registered properties copied onto it.
    /// </summary>
    internal class SubObjectDelegateStoreFactory<TItem, TSubObject> : IValueChangeListener<TItem> where TItem : class
    {
        #region Fields
        private readonly GanttStoragePropsInfo<TItem> _propsInfo;
        private readonly IPropertyStore<TItem, TSubObject> _subObjectStore;
        private readonly Func<TItem, TSubObject> _allocateSubObj;
        private readonly IMap<int, IPropertyStore> _destinationStoreMap;
        private readonly List<StoragePropsInfo.PropInfo> _props = new List<StoragePropsInfo.PropInfo>();
        private AntiRecursionList _newObjectBeingSet = new AntiRecursionList();
        #endregion //Fields

        #region Constructor
        internal SubObjectDelegateStoreFactory(
            GanttStoragePropsInfo<TItem> propsInfo,
            IMap<int, IPropertyStore> destinationStoreMap,
            IPropertyStore<TItem, TSubObject> subObjectStore,
            Func<TItem, TSubObject> allocateSubObj
            )                        
        {
            this._propsInfo = propsInfo;
            this._destinationStoreMap = destinationStoreMap;
            this._subObjectStore = subObjectStore;
            this._allocateSubObj = allocateSubObj;

            ISupportValueChangeNotifications<TItem> vcn = this._subObjectStore as ISupportValueChangeNotifications<TItem>;
            if (vcn != null)            
                vcn.AddListener(this);                        
        }
        #endregion //Constructor

        #region Methods

        #region Internal
        internal void Create<TValue>(int propertyKey,
            Func<TSubObject, TValue> getter, Action<TSubObject, TValue> setter, Func<TSubObject, bool> hasValue = null,
            bool raisePropertyChangeNotifications = true)
        {
            var p = new DelegatePropertyStore<TSubObject, TValue>(
                getter, setter, hasValue, raisePropertyChangeNotifications
            );
            this.Create(propertyKey, p);
        }
        internal void Create<TValue>(int propertyKey, IPropertyStore<TSubObject, TValue> subObjPropStore)
        {
            // The prop info is recorded so that CopySubObjectProperties covers every property
            // created here, in the order the Create calls were made.
            this._props.Add(this._propsInfo.Props[propertyKey]);

            // This replaces any store already mapped to the key.
            this._destinationStoreMap[propertyKey] = 
                    new SubObjectStore<TItem, TSubObject, TValue>(
                        this._subObjectStore, this._allocateSubObj, subObjPropStore,
                        this.SetNewSubObject
                    );
        }        

        /// <summary>
        /// Copy the sub object properties associated with the item as specified by the given storages.
        /// </summary>
        internal void CopySubObjectProperties(TItem sourceItem, IPropertyStorage<TItem, int> source, TItem destItem, IPropertyStorage<TItem, int> dest)
        {
            // When source and destination are the same storage, there is nothing to copy.
            if (source != dest)
            {
                // copy sub object props
                for (int i = 0, count = this._props.Count; i < count; i++)
                {
                    this._props[i].CopyValue(sourceItem, source, destItem, dest);
                }
            }
        }

        private void SetNewSubObject(TItem item, TSubObject o)
        {
            // The item is marked while the reference is assigned. The change notification from
            // that assignment reaches OnSubObjectInstanceChanged, which sees the mark and skips
            // copying, because the value was already written to the new sub object. The assignment
            // only happens when Enter succeeds.
            if (this._newObjectBeingSet.Enter(item))
            {
                try
                {
                    this._subObjectStore.SetValue(item, o);
                }
                finally
                {
                    // Exit runs in finally so that a throwing setter cannot leave the item marked,
                    // which would suppress later copies for it.
                    this._newObjectBeingSet.Exit(item);
                }
            }
        }
        /// <summary>
        /// This is called when a new instance of the sub object is set on the given item
        /// </summary>
        /// <param name="item"></param>
        internal void OnSubObjectInstanceChanged(TItem item)
        {
            if (!this._newObjectBeingSet.InProgress(item))
            {
                // A sub object assigned from elsewhere receives every registered property, copied
                // from the default storage into the item's current storage.
                this.CopySubObjectProperties(item, this._propsInfo._defaultStorage, item, this._propsInfo._storageRetriever(item));
            }
        }

        #region IValueChangeListener<TItem> Members

        void IValueChangeListener<TItem>.OnValueChanged(TItem item)
        {
            this.OnSubObjectInstanceChanged(item);
        }

        #endregion
        #endregion //Internal
        #endregion //Methods
    }
}
