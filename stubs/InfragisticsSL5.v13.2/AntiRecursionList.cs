// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>Tracks the items an operation is in progress for, to keep the operation from re-entering for the same item.</summary>
	public class AntiRecursionList
	{
		private readonly List<object> _items = new List<object>();

		/// <summary>Marks the item as in progress; returns false when it already was.</summary>
		public bool Enter(object item)
		{
			if (this.InProgress(item))
				return false;

			_items.Add(item);
			return true;
		}

		public void Exit(object item)
		{
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				if (object.ReferenceEquals(_items[i], item))
				{
					_items.RemoveAt(i);
					return;
				}
			}
		}

		public bool InProgress(object item)
		{
			return _items.Exists(i => object.ReferenceEquals(i, item));
		}
	}
}
