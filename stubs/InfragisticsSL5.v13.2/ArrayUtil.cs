// Stand-in for Infragistics' shared base library (outside code): sorted-list helpers called by the controls.
using System;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>Helpers for sorted lists.</summary>
	public static class ArrayUtil
	{
		/// <summary>
		/// The index at which value would be inserted into the ascending list to keep it sorted: the first
		/// index whose item is not less than value (list.Count when every item is less).
		/// </summary>
		public static int InsertionIndex<T>(IList<T> list, T value) where T : IComparable<T>
		{
			int low = 0, high = list.Count;
			while (low < high)
			{
				int middle = low + (high - low) / 2;
				if (list[middle].CompareTo(value) < 0)
					low = middle + 1;
				else
					high = middle;
			}
			return low;
		}
	}
}
