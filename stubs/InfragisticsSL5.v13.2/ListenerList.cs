// Stand-in for Infragistics' shared base library (outside code).
using System;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// Helpers that keep a compact list of listeners in an object field: null, a single entry or a list of entries.
	/// An entry is the listener itself or a WeakReference to it.
	/// </summary>
	public static class ListenerList
	{
		public static object Add<TItem, TProperty>(object list, ITypedPropertyChangeListener<TItem, TProperty> listener, bool useWeakReference)
		{
			if (listener == null)
				return list;

			object entry = useWeakReference ? (object)new WeakReference(listener) : listener;

			if (list == null)
				return entry;

			List<object> entries = list as List<object>;

			if (entries == null)
			{
				entries = new List<object>();
				entries.Add(list);
			}

			entries.Add(entry);
			return entries;
		}

		public static object Remove<TItem, TProperty>(object list, ITypedPropertyChangeListener<TItem, TProperty> listener)
		{
			if (list == null || listener == null)
				return list;

			List<object> entries = list as List<object>;

			if (entries == null)
				return IsEntryFor(list, listener) || GetTarget(list) == null ? null : list;

			for (int i = entries.Count - 1; i >= 0; i--)
			{
				if (IsEntryFor(entries[i], listener))
				{
					entries.RemoveAt(i);
					break;
				}
			}

			entries.RemoveAll(e => GetTarget(e) == null);

			if (entries.Count == 0)
				return null;

			if (entries.Count == 1)
				return entries[0];

			return entries;
		}

		public static void RaisePropertyChanged<TItem, TProperty>(object list, TItem sender, TProperty property, object extraInfo)
		{
			if (list == null)
				return;

			List<object> entries = list as List<object>;

			if (entries == null)
			{
				var single = GetTarget(list) as ITypedPropertyChangeListener<TItem, TProperty>;

				if (single != null)
					single.OnPropertyValueChanged(sender, property, extraInfo);

				return;
			}

			// copy so that listeners may add/remove listeners while being notified
			foreach (object entry in entries.ToArray())
			{
				var listener = GetTarget(entry) as ITypedPropertyChangeListener<TItem, TProperty>;

				if (listener != null)
					listener.OnPropertyValueChanged(sender, property, extraInfo);
			}
		}

		public static bool HasListeners(object list)
		{
			if (list == null)
				return false;

			List<object> entries = list as List<object>;

			if (entries == null)
				return GetTarget(list) != null;

			return entries.Exists(e => GetTarget(e) != null);
		}

		private static object GetTarget(object entry)
		{
			WeakReference wr = entry as WeakReference;

			return wr != null ? CoreUtilities.GetWeakReferenceTargetSafe(wr) : entry;
		}

		private static bool IsEntryFor(object entry, object listener)
		{
			return object.ReferenceEquals(GetTarget(entry), listener);
		}
	}
}
