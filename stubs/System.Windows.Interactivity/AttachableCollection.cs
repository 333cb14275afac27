// Stand-in for the Blend SDK's AttachableCollection (outside code): a collection attached to one element; what is
// added to it is attached to that element, what is removed is detached. Being freezable, its items take the element's
// data context for their bindings.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace System.Windows.Interactivity
{
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject
    {
        private List<T> attached = new List<T>();

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == AssociatedObject)
            {
                return;
            }
            if (AssociatedObject != null)
            {
                throw new InvalidOperationException("The collection is already attached to another element.");
            }
            AssociatedObject = dependencyObject;
            foreach (T item in this)
            {
                ((IAttachedObject)item).Attach(dependencyObject);
            }
        }

        public void Detach()
        {
            foreach (T item in this)
            {
                ((IAttachedObject)item).Detach();
            }
            AssociatedObject = null;
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType(), true);
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            List<T> now = this.ToList();
            if (AssociatedObject != null)
            {
                foreach (T item in attached.Except(now))
                {
                    ((IAttachedObject)item).Detach();
                }
                foreach (T item in now.Except(attached))
                {
                    ((IAttachedObject)item).Attach(AssociatedObject);
                }
            }
            attached = now;
        }
    }
}
