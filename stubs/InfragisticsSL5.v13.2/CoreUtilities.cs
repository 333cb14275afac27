// Stand-in for Infragistics' shared base library (outside code): general helpers called by the controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;

namespace Infragistics
{
	/// <summary>General helpers: argument checks, comparisons, stable sorting, typed list wrappers.</summary>
	public static class CoreUtilities
	{
		public static void ValidateNotNull(object value)
		{
			if (value == null)
				throw new ArgumentNullException();
		}

		public static void ValidateNotNull(object value, string paramName)
		{
			if (value == null)
				throw new ArgumentNullException(paramName);
		}

		public static void RaiseReadOnlyCollectionException()
		{
			throw new NotSupportedException("The collection is read-only.");
		}

		public static object GetWeakReferenceTargetSafe(WeakReference weakReference)
		{
			if (weakReference == null)
				return null;

			try
			{
				return weakReference.Target;
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}

		public static bool HasItems(IEnumerable items)
		{
			if (items == null)
				return false;

			ICollection coll = items as ICollection;

			if (coll != null)
				return coll.Count > 0;

			IEnumerator e = items.GetEnumerator();
			return e.MoveNext();
		}

		private const double Epsilon = 1e-10;

		public static bool AreClose(double x, double y)
		{
			if (x == y)
				return true;

			if (double.IsNaN(x) || double.IsNaN(y) || double.IsInfinity(x) || double.IsInfinity(y))
				return false;

			return Math.Abs(x - y) < Epsilon * Math.Max(1d, Math.Max(Math.Abs(x), Math.Abs(y)));
		}

		public static bool LessThan(double x, double y)
		{
			return x < y && !AreClose(x, y);
		}

		public static bool GreaterThan(double x, double y)
		{
			return x > y && !AreClose(x, y);
		}

		public static bool AreEqual<T>(IList<T> x, IList<T> y)
		{
			return AreEqual(x, y, null);
		}

		public static bool AreEqual<T>(IList<T> x, IList<T> y, IEqualityComparer<T> comparer)
		{
			if (object.ReferenceEquals(x, y))
				return true;

			int xCount = x == null ? 0 : x.Count;
			int yCount = y == null ? 0 : y.Count;

			if (xCount != yCount)
				return false;

			if (comparer == null)
				comparer = EqualityComparer<T>.Default;

			for (int i = 0; i < xCount; i++)
			{
				if (!comparer.Equals(x[i], y[i]))
					return false;
			}

			return true;
		}

		public static Uri BuildEmbeddedResourceUri(Assembly assembly, string resourcePath)
		{
			string name = assembly.GetName().Name;
			return new Uri("pack://application:,,,/" + name + ";component/" + resourcePath.TrimStart('/'), UriKind.Absolute);
		}

		public static IComparer<T> CreateComparer<T>(Comparison<T> comparison)
		{
			return Comparer<T>.Create(comparison);
		}

		/// <summary>Sorts the list in place with a stable merge sort.</summary>
		public static void SortMergeGeneric<T>(IList<T> list, IComparer<T> comparer)
		{
			if (list == null || list.Count < 2)
				return;

			if (comparer == null)
				comparer = Comparer<T>.Default;

			T[] items = new T[list.Count];
			list.CopyTo(items, 0);
			T[] work = new T[items.Length];
			MergeSort(items, work, 0, items.Length, comparer);

			for (int i = 0; i < items.Length; i++)
			{
				if (!object.Equals(list[i], items[i]))
					list[i] = items[i];
			}
		}

		private static void MergeSort<T>(T[] items, T[] work, int start, int end, IComparer<T> comparer)
		{
			if (end - start < 2)
				return;

			int mid = (start + end) / 2;
			MergeSort(items, work, start, mid, comparer);
			MergeSort(items, work, mid, end, comparer);

			int left = start, right = mid, k = start;

			while (left < mid && right < end)
			{
				if (comparer.Compare(items[right], items[left]) < 0)
					work[k++] = items[right++];
				else
					work[k++] = items[left++];
			}

			while (left < mid)
				work[k++] = items[left++];

			while (right < end)
				work[k++] = items[right++];

			Array.Copy(work, start, items, start, end - start);
		}

		#region AggregateEnumerable

		/// <summary>Enumerates the items of several collections one after another.</summary>
		public class AggregateEnumerable<T> : IEnumerable<T>
		{
			private readonly IEnumerable<T>[] _collections;

			public AggregateEnumerable(params IEnumerable<T>[] collections)
			{
				_collections = collections ?? new IEnumerable<T>[0];
			}

			public IEnumerator<T> GetEnumerator()
			{
				foreach (IEnumerable<T> collection in _collections)
				{
					if (collection == null)
						continue;

					foreach (T item in collection)
						yield return item;
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}
		}

		#endregion //AggregateEnumerable

		#region TypedList

		/// <summary>Exposes a non-generic list as a typed list.</summary>
		public class TypedList<T> : IList<T>
		{
			private readonly IList _list;

			public TypedList(IList list)
			{
				ValidateNotNull(list, "list");
				_list = list;
			}

			internal IList InnerList { get { return _list; } }

			public T this[int index]
			{
				get { return (T)_list[index]; }
				set { _list[index] = value; }
			}

			public int Count { get { return _list.Count; } }

			public bool IsReadOnly { get { return _list.IsReadOnly; } }

			public void Add(T item) { _list.Add(item); }

			public void Clear() { _list.Clear(); }

			public bool Contains(T item) { return _list.Contains(item); }

			public void CopyTo(T[] array, int arrayIndex)
			{
				for (int i = 0; i < _list.Count; i++)
					array[arrayIndex + i] = (T)_list[i];
			}

			public int IndexOf(T item) { return _list.IndexOf(item); }

			public void Insert(int index, T item) { _list.Insert(index, item); }

			public bool Remove(T item)
			{
				int index = _list.IndexOf(item);

				if (index < 0)
					return false;

				_list.RemoveAt(index);
				return true;
			}

			public void RemoveAt(int index) { _list.RemoveAt(index); }

			public IEnumerator<T> GetEnumerator()
			{
				foreach (object item in _list)
					yield return (T)item;
			}

			IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
		}

		/// <summary>A typed list over a non-generic list that raises the source's collection and property changes.</summary>
		public class ObservableTypedList<T> : TypedList<T>, INotifyCollectionChanged, INotifyPropertyChanged
		{
			public ObservableTypedList(IList list)
				: base(list)
			{
				INotifyCollectionChanged ncc = list as INotifyCollectionChanged;

				if (ncc != null)
					ncc.CollectionChanged += (s, e) => { var h = this.CollectionChanged; if (h != null) h(this, e); };

				INotifyPropertyChanged npc = list as INotifyPropertyChanged;

				if (npc != null)
					npc.PropertyChanged += (s, e) => { var h = this.PropertyChanged; if (h != null) h(this, e); };
			}

			public event NotifyCollectionChangedEventHandler CollectionChanged;

			public event PropertyChangedEventHandler PropertyChanged;
		}

		#endregion //TypedList
	}
}
