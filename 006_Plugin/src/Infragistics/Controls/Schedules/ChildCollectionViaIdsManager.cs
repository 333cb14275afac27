/*
 * Keeps each parent's child collection in step with a delimited string of child ids stored on that
 * parent, resolving the ids against a child list. The constructor hooks change notifications on
 * both lists and on the ids and collection stores, then fills the collections that already exist.
 * A changed ids string or a swapped collection instance repopulates a single parent. Child
 * additions and removals reach OnChildListChanged through the index callback and patch only the
 * parents found in a reverse map from child id to parents. While either list is a dirty ViewList,
 * all of this is suspended until that list raises an IsDirty change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
    /// <typeparam name="TParent">The top level item (e.g. ProjectModelBase)</typeparam>
    /// <typeparam name="TChild">The child item (e.g. ProjectTask or ProjectResource)</typeparam>
    internal partial class ChildCollectionViaIdsManager<TParent, TChild, TCollection> :
        IPropertyChangeListener,
        ITypedPropertyChangeListener<object, string>
        where TParent : class
        where TChild : class
        where TCollection : class, IList<TChild>
    {
        #region Fields

        private readonly IList<TParent> _parentList;
        private readonly IList<TChild> _childList;
        private readonly IPropertyStore<TParent, string> _childIdsStore;
        private readonly Func<TChild, string> _idGetter;
        private readonly IComparer<string> _idComparer;
        private readonly IEqualityComparer<string> _idEqualityComparer;
        private readonly IPropertyStore<TParent, TCollection> _collectionStore;
        private readonly IPropertyStore<TParent, bool> _childCollectionInitializedStore;
        private readonly Action<TCollection, IEnumerable<TChild>> _replaceChildCollectionContents;
        private readonly ListParser _childIdsParser;
        private readonly Index<TChild, string> _index;
        private ValueChangeListener<object, TParent> _childIdsListener;
        private ValueChangeListener<object, TParent> _collectionStoreListener;

        /// <summary>
        /// Reverse lookup from a child id to every parent whose ids include it, so one added or
        /// removed child touches only those parents' collections. It is keyed with the id equality
        /// comparer, so with the default comparer "T1" and "t1" share one entry. Sets stay in the
        /// map, possibly empty, after parents are removed from them.
        /// </summary>
        private readonly Dictionary<string, HashSet<TParent>> _childIdToParentMap;
        /// <summary>
        /// Per parent, the ids string last applied. RefreshChildCollection compares it with the
        /// current ids to skip unchanged parents, and parent removal parses it to undo the parent's
        /// map entries.
        /// </summary>
        private readonly IPropertyStore<TParent, string> _lastChildIdsStore;
        /// <summary>
        /// True while either list is a ViewList reporting IsDirty. List-change handling and bulk
        /// repopulation return early until an IsDirty change clears it.
        /// </summary>
        private bool _isAnyListDirty;
        #endregion Fields

        #region Constructor

        public ChildCollectionViaIdsManager(
            IList<TParent> parentList, IList<TChild> childList, 
            IPropertyStore<TParent, string> childIdsStore, 
            IPropertyStore<TParent, TCollection> collectionStore,
            Func<TChild, string> idGetter,
            IComparer<string> idComparer,
            IEqualityComparer<string> idEqualityComparer,
            IPropertyStore<TParent, bool> childCollectionInitializedStore = null,
            Action<TCollection, IEnumerable<TChild>> replaceChildCollectionContents = null,
            ListParser childIdsParser = null
            )
        {
            CoreUtilities.ValidateNotNull(parentList);
            CoreUtilities.ValidateNotNull(childList);
            CoreUtilities.ValidateNotNull(idGetter);
            CoreUtilities.ValidateNotNull(childIdsStore);
            CoreUtilities.ValidateNotNull(collectionStore);

            this._parentList = parentList;
            this._childList = childList;
            this._childIdsStore = childIdsStore;
            this._collectionStore = collectionStore;
            this._idGetter = idGetter;
            // Without explicit comparers, ids are ordered in the index and matched in the reverse
            // map with invariant, case-insensitive rules.
            this._idComparer = idComparer ?? StringComparer.InvariantCultureIgnoreCase;
            this._idEqualityComparer = idEqualityComparer ?? StringComparer.InvariantCultureIgnoreCase;
            // A parent with no entry in the default store reads as false.
            this._childCollectionInitializedStore = childCollectionInitializedStore ?? new DictionaryPropertyStore<TParent, bool>(defaultValue: false);
            this._replaceChildCollectionContents = replaceChildCollectionContents;
            this._childIdsParser = childIdsParser;

            this._childIdToParentMap =
                    new Dictionary<string, HashSet<TParent>>(this._idEqualityComparer);

            this._lastChildIdsStore = new DictionaryPropertyStore<TParent, string>();
            // When no parser is given, ids are split with a default comma-separated parser.
            if (this._childIdsParser == null)
                this._childIdsParser = ListParser.CreateDefault(',');

            // The index keys children by id using the id comparer and passes child list changes to
            // OnChildListChanged.
            this._index = new Index<TChild, string>(this._childList, i => this._idGetter(i), this._idComparer, this.OnChildListChanged);

            // Hooking comes before the first fill so that later changes are observed. The dirty
            // flag is computed before RepopulateChildCollections because that method returns early
            // when the flag is set.
            this.HookUnhook(true);
            this.UpdateIsAnyListDirty();
            this.RepopulateChildCollections();
        }
        #endregion Constructor

        #region Methods

        #region Private

        
        /// <summary>
        /// Only a ViewList can be dirty; any other list reports false.
        /// </summary>
        private static bool IsViewListDirty<T>(IList<T> list) where T : class
        {
            ViewList<T> vl = list as ViewList<T>;
            return vl != null && vl.IsDirty;
        }
        
        /// <summary>
        /// Registers or unregisters this manager as a property-change listener on objects that
        /// support it; other objects are ignored.
        /// </summary>
        private void HookUnhookHelper(object nccObj, bool hook)
        {
            var ncc = nccObj as ISupportPropertyChangeNotifications;
            if (ncc == null)
                return;

            if (hook)
            {
                ncc.AddListener(this, false);
            }
            else
                ncc.RemoveListener(this);
        }

        /// <summary>
        /// The listener is created on the first hook and kept in the ref field, so that same
        /// instance is removed on unhook. Unhooking before any listener exists does nothing, and
        /// objects without value-change notifications for T are skipped.
        /// </summary>
        private void HookUnhookHelper<T>(object vcnObj, ref ValueChangeListener<object, T> listener, Action<object, T> callback, bool hook)
        {
            var vcn = vcnObj as ISupportValueChangeNotifications<T>;
            if (vcn == null)
                return;

            if (hook)
            {
                if (listener == null)
                    listener = new ValueChangeListener<object, T>(this, callback);

                vcn.AddListener(listener);
            }
            else
            {
                if (listener != null)
                    vcn.RemoveListener(listener);
            }

        }

        private void HookUnhook(bool hook)
        {
            this.HookUnhookHelper(_parentList, hook);
            this.HookUnhookHelper(_childList, hook);
            this.HookUnhookHelper(_childIdsStore, ref _childIdsListener, this.OnChildIdsChangedHandler, hook);
            this.HookUnhookHelper(_collectionStore, ref _collectionStoreListener, this.OnCollectionInstanceChangedHandler, hook);
        }

        /// <summary>
        /// Unhooks the notifications registered by the constructor; collections and the reverse map
        /// are left as they are.
        /// </summary>
        internal void Dispose()
        {
            this.HookUnhook(false);
        }

        /// <summary>
        /// The listener was built with this manager as its owner, so ownerObj is this instance. The
        /// parent is repopulated only if its ids differ from the last applied ones.
        /// </summary>
        void OnChildIdsChangedHandler(object ownerObj, TParent parent)
        {
            ChildCollectionViaIdsManager<TParent, TChild, TCollection> owner = ownerObj as ChildCollectionViaIdsManager<TParent, TChild, TCollection>;
            owner.RefreshChildCollection(parent);
        }

        /// <summary>
        /// A new collection instance on the parent is filled from the parent's current ids. Nothing
        /// is allocated if the store holds no collection.
        /// </summary>
        void OnCollectionInstanceChangedHandler(object ownerObj, TParent parent)
        {
            ChildCollectionViaIdsManager<TParent, TChild, TCollection> owner = ownerObj as ChildCollectionViaIdsManager<TParent, TChild, TCollection>;
            owner.PopulateChildCollection(parent, allocateIfNecessary: false);
        }

        /// <summary>
        /// Adds the parent to, or removes it from, the parent set of each id. On add, a missing set
        /// is created first. On remove, TryGetValue leaves set null for an unknown id, so that id
        /// is skipped. Repeated ids are harmless because a HashSet ignores duplicate adds and
        /// removals of missing members.
        /// </summary>
        private void UpdateChildIdToParentMapHelper(TParent parent, IEnumerable<string> childIds, bool add)
        {
            HashSet<TParent> set;

            foreach (string key in childIds)
            {
                // check to see if there is already a set for this childid. If not
                // the child isn't linked to any other parents.
                if (!_childIdToParentMap.TryGetValue(key, out set))
                {
                    if (add)
                        _childIdToParentMap[key] = set = new HashSet<TParent>();
                }

                if (set != null)
                {
                    if (add)
                        set.Add(parent);
                    else
                        set.Remove(parent);
                }
            }
        }

        /// <summary>
        /// Undoes the map entries for the ids the parent last had. For example, if the last ids
        /// parse to A and B, the parent leaves the sets of A and B.
        /// </summary>
        private void RemoveEntriesFromChildIdToParentMap(TParent parent)
        {
            // get the last child ids from the lastChildIdsStore
            string lastIds = this._lastChildIdsStore.GetValue(parent);

            // if we don't have any ids, we can just skip this and return; nothing
            // points to this parent
            if (string.IsNullOrEmpty(lastIds))
                return;

            // parse the ids
            IList<string> childids = ParseIds(lastIds);
            this.UpdateChildIdToParentMapHelper(parent, childids, false);
        }

        private void AddEntriesFromChildIdToParentMap(TParent parent, IEnumerable<string> childIds)
        {
            this.UpdateChildIdToParentMapHelper(parent, childIds, true);
        }

        /// <summary>
        /// The ids are compared as strings with ordinal equality, so a change of case alone still
        /// counts as different and triggers repopulation. A parent with no recorded ids and no
        /// current ids (both null) is skipped.
        /// </summary>
        private void RefreshChildCollection(TParent parent)
        {
            string lastIds = this._lastChildIdsStore.GetValue(parent);
            if (lastIds != this._childIdsStore.GetValue(parent))
            {
                bool allocateIfNecessary = false;
                this.PopulateChildCollection(parent, allocateIfNecessary);
            }
        }

        /// <summary>
        /// With allocateIfNecessary false, a parent whose collection store has no value is skipped.
        /// With true, the store's GetValue is read regardless. A non-null collection is passed to
        /// the overload that takes the collection.
        /// </summary>
        private void PopulateChildCollection(TParent parent, bool allocateIfNecessary)
        {
            TCollection childCollection = allocateIfNecessary || this._collectionStore.HasValue(parent) ?
                    this._collectionStore.GetValue(parent) :
                    null;

            if (childCollection != null)
                this.PopulateChildCollection(parent, childCollection);
        }

        /// <summary>
        /// Adds the child to or removes it from the child collections of the parents that reference its id
        /// </summary>
        private void OnChildAddedRemoved(TChild item, bool added)
        {
            // Only parents whose map set contains this child's id are touched; a child no parent
            // lists changes nothing.
            string id = this._idGetter(item);
            HashSet<TParent> parentSet;
            if (this._childIdToParentMap.TryGetValue(id, out parentSet))
            {
                foreach (TParent parent in parentSet)
                {
                    // A parent without a collection in the store is skipped rather than given one.
                    TCollection childCollection = this._collectionStore.HasValue(parent) ?
                            this._collectionStore.GetValue(parent) :
                            null;

                    if (null != childCollection)
                    {
                        if (added)
                            childCollection.Add(item);
                        else
                            childCollection.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Recomputed at construction and whenever either list raises an IsDirty property change.
        /// </summary>
        private void UpdateIsAnyListDirty()
        {
            this._isAnyListDirty = 
                IsViewListDirty(this._parentList) ||
                IsViewListDirty(this._childList);
        }

        #endregion Private

        #region Internal

        /// <summary>
        /// Fills the existing collection of every parent. It is skipped while a list is dirty, and
        /// the IsDirty change handler calls it again.
        /// </summary>
        internal void RepopulateChildCollections()
        {
            if (_isAnyListDirty)
                return;

            foreach (TParent parent in _parentList)
            {
                this.PopulateChildCollection(parent, allocateIfNecessary: false);
            }
        }

        /// <summary>
        /// Fills the existing collections of the given parents only. Every item must be a TParent,
        /// or the cast in the loop throws.
        /// </summary>
        internal void RepopulateChildCollectionsHelper(IList parents, bool allocateIfNecessary)
        {
            foreach (TParent parent in parents)
            {
                this.PopulateChildCollection(parent, allocateIfNecessary: false);
            }
        }

        #endregion Internal

        #endregion Methods

        #region EventHandlers

        /// <summary>
        /// A null ids text is parsed as empty.
        /// </summary>
        private IList<string> ParseIds(string idsText)
        {
            return _childIdsParser.ParseList(idsText ?? string.Empty, true);
        }

        /// <summary>
        /// Add and Remove patch only parents that reference the affected children. Replace and
        /// Reset repopulate every parent. Move and other actions change nothing.
        /// </summary>
        private void OnChildListChanged(NotifyCollectionChangedEventArgs args)
        {
            if (this._isAnyListDirty)
                return;

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                    bool isAdding = args.Action == NotifyCollectionChangedAction.Add;

                    // easy optimization is single item added/removed, else generic which 
                    // finds parents that need to be refreshed
                    IList items = isAdding ? args.NewItems : args.OldItems;

                    foreach (TChild item in items)
                    {
                        this.OnChildAddedRemoved(item, isAdding);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    this.RepopulateChildCollections();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Added parents get their existing collections filled, and removed parents that have
        /// recorded ids are dropped from the reverse map. On Replace and Reset, every current
        /// parent whose ids differ from the last applied ones is refreshed.
        /// </summary>
        private void OnParentListChanged(NotifyCollectionChangedEventArgs args)
        {
            if (this._isAnyListDirty)
                return;

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // populate any child collections associated with this parent
                    this.RepopulateChildCollectionsHelper(args.NewItems, allocateIfNecessary: false);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // remove from parent id map dictionary
                    foreach (TParent parent in args.OldItems)
                    {
                        // skip this if we don't have any 
                        if (this._lastChildIdsStore.HasValue(parent))
                            this.RemoveEntriesFromChildIdToParentMap(parent);
                    }

                    break;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Reset:
                    // refresh child id values since the entire parent collection changed
                    foreach (TParent parent in this._parentList)
                        this.RefreshChildCollection(parent);

                    break;

                default:
                    break;
            }
        }

        #region ITypedPropertyChangeListener<object,string> Members

        /// <summary>
        /// Collection-change args are handled here only for the parent list; child list changes
        /// arrive through the index callback. Without args, an IsDirty change on either list
        /// recomputes the flag and repopulates, which still does nothing if a list stays dirty.
        /// </summary>
        void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object item, string property, object extraInfo)
        {
            // check to see if the extra info is a list change args...
            NotifyCollectionChangedEventArgs args = extraInfo as NotifyCollectionChangedEventArgs;
            if (null != args)
            {
                if (item == _parentList)
                {
                    this.OnParentListChanged(args);
                    return;
                }
            }
            else if (item == this._parentList || item == this._childList)
            {
                if ("IsDirty" == property)
                {
                    UpdateIsAnyListDirty();
                    RepopulateChildCollections();
                }
            }
        }
        #endregion

        #endregion //EventHandlers
    }
}
