/*
 * Presents a source sequence of items as a read-only list of recycling adapters, one adapter per
 * source item, so a recycling panel can create, reuse and release TContainer elements for them.
 * Each adapter builds its elements from a factory shared by every wrapper with the same
 * TContainer, and calls the attach or detach delegate as elements are attached or released.
 * Changes to the source mark the collection dirty, and VerifyList then rebuilds the adapter list.
 * It reuses adapters for items still present and releases the elements of items that are gone.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Media;

namespace Infragistics.Collections
{
    internal class RecyclingListWrapper<TItem, TContainer> :
        LazyReadOnlyNotifyCollection<ISupportRecycling>,
        IPropertyChangeListener,
        ITypedPropertyChangeListener<object, String>
        where TContainer:FrameworkElement, new()
    {
        /// <summary>
        /// Shared by all wrappers with the same TContainer; adapters create elements from it and
        /// report its Type as their element type.
        /// </summary>
        private readonly static IObjectFactory<TContainer> _containerFactory;

        /// <summary>
        /// Called with an attached element and its item; the returned flag becomes the adapter's
        /// IsDirty.
        /// </summary>
        private Func<TContainer, TItem, bool> _containerAttach;
        private Action<TContainer, TItem> _containerDetach;

        /// <summary>
        /// Normalized view of the source; Initialize leaves it non-null, falling back to an empty
        /// array when the source is null.
        /// </summary>
        private IList<TItem> _source;
        
        static RecyclingListWrapper()
        {
            _containerFactory = new ObjectFactory<TContainer>();
        }

        internal RecyclingListWrapper(IEnumerable<TItem> source, Func<TContainer,TItem,bool> containerAttach, Action<TContainer,TItem> containerDetach)
        {
            CoreUtilities.ValidateNotNull(containerAttach, "containerAttach");
            CoreUtilities.ValidateNotNull(containerDetach, "containerDetach");

            this.Initialize(source);

            _containerAttach = containerAttach;
            _containerDetach = containerDetach;
        }

        protected override void VerifyList(IList<ISupportRecycling> items)
        {
            // Adapters are keyed by item so ones still present are reused. For example, old
            // adapters [A,B,C] and source [B,D] give B reused, D new, and A and C left in the map
            // for release.
            Dictionary<TItem, Adapter> oldMap = new Dictionary<TItem, Adapter>();
            foreach (Adapter adapter in items)
                oldMap[adapter.Item] = adapter;

            items.Clear();

            foreach (var item in _source)
            {
                Adapter containerAdapter;
                // A duplicate item reuses the old adapter only once; its second occurrence finds
                // the key already removed and gets a new adapter.
                if (!oldMap.TryGetValue(item, out containerAdapter))
                    containerAdapter = new Adapter(item, this);
                else
                    oldMap.Remove(item);
                items.Add(containerAdapter);
            }

            // the remaining items aren't being used any more so release them.
            foreach (var oldContainer in oldMap.Values)
            {
                // the Created part of process my have attached some element to a panel that's not us.
                FrameworkElement element = oldContainer.AttachedElement;
                // Only elements whose visual parent is a Panel are released; elements with no
                // parent or another parent are left untouched.
                if(element != null)
                {
                    Panel parentPanel = VisualTreeHelper.GetParent(element) as Panel;
                    if(parentPanel != null)
                        RecyclingManager.Manager.ReleaseElement(oldContainer, parentPanel);
                }
            }
        }

        internal TItem GetItem(int index)
        {
            // Brings the adapters in line with the source first; the index itself is checked only
            // by the source list's indexer.
            this.VerifyList();
            return _source[index];
        }

        internal void Initialize(IEnumerable<TItem> source)
        {
            // Passing the current source again does nothing, so the listener is never hooked
            // twice.
            if (_source != null && source == _source) return;

            if(_source != null)
            {
                // Unhooks in the same priority order used for hooking below:
                // ISupportPropertyChangeNotifications before INotifyCollectionChanged.
                if (_source is ISupportPropertyChangeNotifications)
                {
                    ((ISupportPropertyChangeNotifications)_source).RemoveListener(this);
                }
                else if (_source is INotifyCollectionChanged)
                {
                    ((INotifyCollectionChanged)_source).CollectionChanged -= OnSourceCollectionChanged;
                }
            }

            // A generic list is used as is, and a non-generic IList is wrapped, observably if it
            // raises change events. Any other sequence is copied into a List, so later changes to
            // it are not seen.
            if (source is IList<TItem>)
                _source = source as IList<TItem>;
            else if (source is System.Collections.IList)
            {
                if (source is INotifyCollectionChanged)
                    _source = new CoreUtilities.ObservableTypedList<TItem>(source as System.Collections.IList);
                else
                    _source = new CoreUtilities.TypedList<TItem>(source as System.Collections.IList);
            }
            else if (source != null)
                _source = new List<TItem>(source);

            else
                _source = new TItem[0];

            if (_source is ISupportPropertyChangeNotifications)
            {
                ((ISupportPropertyChangeNotifications)_source).AddListener(this, false);
            }
            else if (_source is INotifyCollectionChanged)
            {
                ((INotifyCollectionChanged)_source).CollectionChanged += OnSourceCollectionChanged;
            }

            // Every source switch marks the adapters stale; the next VerifyList rebuilds them.
            this.DirtyCollection();
        }
        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.DirtyCollection();
        }

        void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
        {
            // Only collection-change notifications from the current source are forwarded; other
            // property notices are ignored.
            if (extraInfo is System.Collections.Specialized.NotifyCollectionChangedEventArgs && dataItem == _source)
                this.OnSourceCollectionChanged(dataItem, extraInfo as System.Collections.Specialized.NotifyCollectionChangedEventArgs);

        }

        #region Adapter

        private class Adapter : RecyclingContainer<TContainer>
        {
            private TItem _item;
            private RecyclingListWrapper<TItem, TContainer> _owner;

            internal Adapter(TItem item, RecyclingListWrapper<TItem, TContainer> owner)
            {
                _owner = owner;
                _item = item;
            }

            protected override TContainer CreateInstanceOfRecyclingElement()
            {
                return _containerFactory.Create();
            }

            protected override void OnElementAttached(TContainer element)
            {
                base.OnElementAttached(element);

                // Attach runs after the base handling, and its result decides whether the element
                // needs refreshing.
                this.IsDirty = _owner._containerAttach(element, _item);
            }

            protected override void OnElementReleased(TContainer element)
            {
                base.OnElementReleased(element);
                _owner._containerDetach(element, _item);
            }

            protected override bool OnElementReleasing(TContainer element)
            {
                return base.OnElementReleasing(element);
            }

            protected override Type RecyclingElementType
            {
                get 
                {
                    return _containerFactory.Type;
                }
            }

            public TItem Item { get { return _item; } }
        }

        #endregion //Adapter
    }
}
