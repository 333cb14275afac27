// Stand-in for Infragistics' shared base library (outside code): orders items by their before/after constraints.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Controls.Primitives
{
	/// <summary>Orders items so that each comes before/after the items it names (a topological sort).</summary>
	public static class PositionSorter
	{
		/// <summary>
		/// Sorts the list in place. Among items free to be placed, the comparer (or the original order) decides.
		/// <paramref name="success"/> is false (and the list left as it was) when the constraints form a cycle.
		/// </summary>
		public static void Sort<T>(IList<T> items, out bool success, IComparer<T> comparer = null) where T : ISupportPositioning
		{
			success = true;

			if (items == null || items.Count < 2)
				return;

			List<T> original = items.ToList();
			Comparison<T> compare = comparer != null ? (Comparison<T>)comparer.Compare : (x, y) => original.IndexOf(x).CompareTo(original.IndexOf(y));
			var byKey = new Dictionary<string, List<T>>(StringComparer.InvariantCultureIgnoreCase);

			foreach (T item in original)
			{
				string key = item.Key ?? string.Empty;
				List<T> list;

				if (!byKey.TryGetValue(key, out list))
					byKey[key] = list = new List<T>();

				list.Add(item);
			}

			// edges: a -> b means a comes before b
			var incoming = original.ToDictionary(i => (object)i, i => new HashSet<object>());
			Action<T, IEnumerable<string>, bool> addEdges = (item, keys, itemFirst) =>
			{
				if (keys == null)
					return;

				foreach (string key in keys)
				{
					List<T> others;

					if (key == null || !byKey.TryGetValue(key, out others))
						continue;

					foreach (T other in others)
					{
						if (object.ReferenceEquals(other, item))
							continue;

						if (itemFirst)
							incoming[other].Add(item);
						else
							incoming[item].Add(other);
					}
				}
			};

			foreach (T item in original)
			{
				addEdges(item, item.Before, true);
				addEdges(item, item.After, false);
			}

			var result = new List<T>();
			var remaining = new List<T>(original);

			while (remaining.Count > 0)
			{
				var ready = remaining.Where(i => incoming[i].All(p => !remaining.Contains((T)p))).ToList();

				if (ready.Count == 0)
				{
					success = false;
					return;
				}

				ready.Sort(compare);
				T next = ready[0];
				result.Add(next);
				remaining.Remove(next);
			}

			for (int i = 0; i < result.Count; i++)
				items[i] = result[i];
		}
	}
}
