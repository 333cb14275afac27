// Stand-in for Infragistics' shared base library (outside code): a queue that hands out the item of highest priority first.
using System.Collections.Generic;

namespace Infragistics
{
    /// <summary>
    /// A queue whose <see cref="Dequeue"/> returns the item of highest priority (a binary max-heap);
    /// items of equal priority come out in the order they went in.
    /// </summary>
    public class PriorityQueue<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly List<double> _priorities = new List<double>();
        private readonly List<long> _order = new List<long>();
        private long _counter;

        /// <summary>
        /// Gets the number of items in the queue.
        /// </summary>
        public int Count
        {
            get { return this._items.Count; }
        }

        /// <summary>
        /// Adds an item with the given priority.
        /// </summary>
        public void Enqueue(T item, double priority)
        {
            this._items.Add(item);
            this._priorities.Add(priority);
            this._order.Add(this._counter++);

            int i = this._items.Count - 1;
            while (i > 0)
            {
                int parent = (i - 1) / 2;
                if (!this.Before(i, parent))
                {
                    break;
                }
                this.Swap(i, parent);
                i = parent;
            }
        }

        /// <summary>
        /// Removes and returns the item of highest priority.
        /// </summary>
        public T Dequeue()
        {
            if (this._items.Count == 0)
            {
                throw new System.InvalidOperationException("The queue is empty.");
            }

            T result = this._items[0];
            int last = this._items.Count - 1;
            this.Swap(0, last);
            this._items.RemoveAt(last);
            this._priorities.RemoveAt(last);
            this._order.RemoveAt(last);

            int i = 0;
            int count = this._items.Count;
            while (true)
            {
                int left = 2 * i + 1;
                int right = left + 1;
                int best = i;
                if (left < count && this.Before(left, best))
                {
                    best = left;
                }
                if (right < count && this.Before(right, best))
                {
                    best = right;
                }
                if (best == i)
                {
                    break;
                }
                this.Swap(i, best);
                i = best;
            }

            return result;
        }

        private bool Before(int a, int b)
        {
            if (this._priorities[a] != this._priorities[b])
            {
                return this._priorities[a] > this._priorities[b];
            }
            return this._order[a] < this._order[b];
        }

        private void Swap(int a, int b)
        {
            T item = this._items[a];
            this._items[a] = this._items[b];
            this._items[b] = item;

            double priority = this._priorities[a];
            this._priorities[a] = this._priorities[b];
            this._priorities[b] = priority;

            long order = this._order[a];
            this._order[a] = this._order[b];
            this._order[b] = order;
        }
    }
}
