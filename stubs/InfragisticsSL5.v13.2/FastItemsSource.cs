// Stand-in for Infragistics' shared base library (outside code): an indexed view over a data source whose
// registered columns hold the numeric values of one property of every item, kept up to date as the source changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Threading;

namespace Infragistics
{
    /// <summary>
    /// Gives indexed access to the items of an <see cref="IEnumerable"/> and to columns of their property values
    /// (numbers; dates and time spans as ticks), following collection and property change notifications.
    /// </summary>
    public class FastItemsSource
    {
        private IEnumerable _itemsSource;
        private readonly List<object> _items = new List<object>();
        private readonly Dictionary<string, Column> _columns = new Dictionary<string, Column>();

        /// <summary>
        /// Occurs when the source or one of its items changes.
        /// </summary>
        public event EventHandler<FastItemsSourceEventArgs> Event;

        /// <summary>
        /// Gets or sets the dispatcher on which <see cref="Event"/> is raised.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return this._itemsSource; }
            set
            {
                if (this._itemsSource == value)
                {
                    return;
                }

                this.Detach();
                this._itemsSource = value;
                this.Attach();
                this.Raise(new FastItemsSourceEventArgs(FastItemsSourceEventAction.Reset, -1, null));
            }
        }

        /// <summary>
        /// Gets the number of items.
        /// </summary>
        public int Count
        {
            get { return this._items.Count; }
        }

        /// <summary>
        /// Gets the item at the specified index.
        /// </summary>
        public object this[int index]
        {
            get { return this._items[index]; }
        }

        /// <summary>
        /// Returns the column of the values of the named property; a property registered twice shares one column.
        /// </summary>
        public IFastItemColumn<double> RegisterColumn(string propertyName)
        {
            Column column;
            if (!this._columns.TryGetValue(propertyName ?? string.Empty, out column))
            {
                column = new Column(this, propertyName ?? string.Empty);
                this._columns.Add(column.PropertyName, column);
                column.Reload();
            }

            column.References++;
            return column;
        }

        /// <summary>
        /// Releases a column returned by <see cref="RegisterColumn"/>.
        /// </summary>
        public void DeregisterColumn(IFastItemColumnPropertyName column)
        {
            Column registered;
            if (column == null || !this._columns.TryGetValue(column.PropertyName, out registered))
            {
                return;
            }

            registered.References--;
            if (registered.References <= 0)
            {
                this._columns.Remove(registered.PropertyName);
            }
        }

        /// <summary>
        /// Stops following the data source and its items.
        /// </summary>
        public void Detach()
        {
            INotifyCollectionChanged notifier = this._itemsSource as INotifyCollectionChanged;
            if (notifier != null)
            {
                notifier.CollectionChanged -= this.ItemsSource_CollectionChanged;
            }

            foreach (object item in this._items)
            {
                this.Unhook(item);
            }

            this._items.Clear();
            foreach (Column column in this._columns.Values)
            {
                column.Reload();
            }
        }

        private void Attach()
        {
            this.LoadItems();

            INotifyCollectionChanged notifier = this._itemsSource as INotifyCollectionChanged;
            if (notifier != null)
            {
                notifier.CollectionChanged += this.ItemsSource_CollectionChanged;
            }
        }

        private void LoadItems()
        {
            foreach (object item in this._items)
            {
                this.Unhook(item);
            }

            this._items.Clear();
            if (this._itemsSource != null)
            {
                foreach (object item in this._itemsSource)
                {
                    this._items.Add(item);
                    this.Hook(item);
                }
            }

            foreach (Column column in this._columns.Values)
            {
                column.Reload();
            }
        }

        private void Hook(object item)
        {
            INotifyPropertyChanged notifier = item as INotifyPropertyChanged;
            if (notifier != null)
            {
                notifier.PropertyChanged += this.Item_PropertyChanged;
            }
        }

        private void Unhook(object item)
        {
            INotifyPropertyChanged notifier = item as INotifyPropertyChanged;
            if (notifier != null)
            {
                notifier.PropertyChanged -= this.Item_PropertyChanged;
            }
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewStartingIndex < 0)
                    {
                        goto default;
                    }
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        int position = e.NewStartingIndex + i;
                        object item = e.NewItems[i];
                        this._items.Insert(position, item);
                        this.Hook(item);
                        foreach (Column column in this._columns.Values)
                        {
                            column.Insert(position, item);
                        }
                        this.Raise(new FastItemsSourceEventArgs(FastItemsSourceEventAction.Insert, position, null));
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    if (e.OldStartingIndex < 0)
                    {
                        goto default;
                    }
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        int position = e.OldStartingIndex;
                        this.Unhook(this._items[position]);
                        this._items.RemoveAt(position);
                        foreach (Column column in this._columns.Values)
                        {
                            column.RemoveAt(position);
                        }
                        this.Raise(new FastItemsSourceEventArgs(FastItemsSourceEventAction.Remove, position, null));
                    }
                    break;

                case NotifyCollectionChangedAction.Replace:
                    if (e.NewStartingIndex < 0)
                    {
                        goto default;
                    }
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        int position = e.NewStartingIndex + i;
                        object item = e.NewItems[i];
                        this.Unhook(this._items[position]);
                        this._items[position] = item;
                        this.Hook(item);
                        foreach (Column column in this._columns.Values)
                        {
                            column.Set(position, item);
                        }
                        this.Raise(new FastItemsSourceEventArgs(FastItemsSourceEventAction.Replace, position, null));
                    }
                    break;

                default:
                    this.LoadItems();
                    this.Raise(new FastItemsSourceEventArgs(FastItemsSourceEventAction.Reset, -1, null));
                    break;
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            int position = this._items.IndexOf(sender);
            if (position < 0)
            {
                return;
            }

            foreach (Column column in this._columns.Values)
            {
                if (string.IsNullOrEmpty(e.PropertyName) || column.PropertyName == e.PropertyName)
                {
                    column.Set(position, sender);
                }
            }

            this.Raise(new FastItemsSourceEventArgs(FastItemsSourceEventAction.Change, position, e.PropertyName));
        }

        private void Raise(FastItemsSourceEventArgs e)
        {
            EventHandler<FastItemsSourceEventArgs> handler = this.Event;
            if (handler == null)
            {
                return;
            }

            if (this.Dispatcher != null && !this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(() => handler(this, e)));
                return;
            }

            handler(this, e);
        }

        /// <summary>
        /// Converts a property value to the number a column holds: numbers as they are, dates and time spans as
        /// ticks, text parsed in <see cref="CultureInfoHelper.CultureToUse"/>; anything else is NaN.
        /// </summary>
        internal static double ToDouble(object value)
        {
            if (value == null)
            {
                return double.NaN;
            }
            if (value is DateTime)
            {
                return ((DateTime)value).Ticks;
            }
            if (value is DateTimeOffset)
            {
                return ((DateTimeOffset)value).Ticks;
            }
            if (value is TimeSpan)
            {
                return ((TimeSpan)value).Ticks;
            }

            IConvertible convertible = value as IConvertible;
            if (convertible == null)
            {
                return double.NaN;
            }

            try
            {
                return convertible.ToDouble(CultureInfoHelper.CultureToUse);
            }
            catch (FormatException)
            {
                return double.NaN;
            }
            catch (InvalidCastException)
            {
                return double.NaN;
            }
        }

        private sealed class Column : IFastItemColumn<double>, IFastItemColumnPropertyName
        {
            private readonly FastItemsSource _owner;
            private readonly List<double> _values = new List<double>();

            public Column(FastItemsSource owner, string propertyName)
            {
                this._owner = owner;
                this.PropertyName = propertyName;
            }

            public string PropertyName { get; private set; }

            public int References { get; set; }

            public double this[int index]
            {
                get { return this._values[index]; }
            }

            public int Count
            {
                get { return this._values.Count; }
            }

            public void Reload()
            {
                this._values.Clear();
                foreach (object item in this._owner._items)
                {
                    this._values.Add(this.Read(item));
                }
            }

            public void Insert(int index, object item)
            {
                this._values.Insert(index, this.Read(item));
            }

            public void RemoveAt(int index)
            {
                this._values.RemoveAt(index);
            }

            public void Set(int index, object item)
            {
                this._values[index] = this.Read(item);
            }

            private double Read(object item)
            {
                if (item == null)
                {
                    return double.NaN;
                }

                PropertyInfo property = item.GetType().GetProperty(this.PropertyName);
                if (property == null)
                {
                    return double.NaN;
                }

                return FastItemsSource.ToDouble(property.GetValue(item, null));
            }
        }
    }
}
