/*
 * Keeps, per series, a map from data item to its EventEntry so entries can be reused across layout
 * passes, and separately records which items the series and the preview axis used. The two add
 * methods fill the map and the matching used list, RemoveEntry drops an item from all three, and
 * RemoveUnused rebuilds the map keeping only items found in either used list. Clear empties both
 * used lists without touching the map, so a pass can clear, re-add what it shows, then prune.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace Infragistics.Controls.Timelines
{
	internal class Pool
	{
		#region Members
		/// <summary>
		/// Items recorded by AddSeriesEntry since the last clear; RemoveUnused keeps their entries.
		/// </summary>
		private Dictionary<TimelineSeries,List<object>> _usedSeriesItems;
		private Dictionary<TimelineSeries,List<object>> _usedPreviewAxisItems;
		/// <summary>
		/// Per series, data item to EventEntry; the only store GetEntry reads.
		/// </summary>
		private Dictionary<TimelineSeries, Dictionary<object, EventEntry>> _activeEntries;
		#endregion
		public Pool()
		{
			ActiveEntries = new Dictionary<TimelineSeries, Dictionary<object, EventEntry>>();
			UsedSeriesItems = new Dictionary<TimelineSeries, List<object>>();
			UsedPreviewAxisItems = new Dictionary<TimelineSeries, List<object>>();
		}

		#region Private members
		private Dictionary<TimelineSeries, List<object>> UsedSeriesItems
		{
			get { return _usedSeriesItems; }
			set { _usedSeriesItems = value; }
		}

		private Dictionary<TimelineSeries, List<object>> UsedPreviewAxisItems
		{
			get { return _usedPreviewAxisItems; }
			set { _usedPreviewAxisItems = value; }
		}

		private Dictionary<TimelineSeries, Dictionary<object, EventEntry>> ActiveEntries
		{
			get { return _activeEntries; }
			set { _activeEntries = value; }
		}

		#endregion

		#region Methods
		/// <summary>
		/// Returns null when either the series or the item has no entry, so a caller can create one
		/// on a miss.
		/// </summary>
		public EventEntry GetEntry(TimelineSeries series, object item)
		{
			if (this.ActiveEntries.ContainsKey(series))
			{
				Dictionary<object, EventEntry> entries = this.ActiveEntries[series];
				if (entries.ContainsKey(item))
				{
					return entries[item];
				}
			}
			return null;
		}

		public void AddSeriesEntry(TimelineSeries series, object item, EventEntry entry)
		{
			Dictionary<object, EventEntry> dict;

			if (this.ActiveEntries.ContainsKey(series))
 			{
				dict = this.ActiveEntries[series];
			}
			else
			{
				dict = new Dictionary<object, EventEntry>();
				this.ActiveEntries.Add(series, dict);
			}

			// An existing entry for the item is kept and the passed one ignored, so the first
			// entry added for an item wins; the item is still marked used below.
			if (!dict.ContainsKey(item))
			{
				dict.Add(item, entry);
			}

			List<object> usedItems;
			if (this.UsedSeriesItems.ContainsKey(series))
			{
				usedItems = this.UsedSeriesItems[series];
			}
			else
			{
				usedItems = new List<object>();
				this.UsedSeriesItems.Add(series, usedItems);
			}

			// Keeps the list free of duplicates, so the single Remove in RemoveEntry takes the
			// item out completely.
			if (!usedItems.Contains(item))
			{
				usedItems.Add(item);
			}
		}

		public void AddPreviewAxisEntry(TimelineSeries series, object item, EventEntry entry)
		{
			Dictionary<object, EventEntry> dict;

			if (this.ActiveEntries.ContainsKey(series))
 			{
				dict = this.ActiveEntries[series];
			}
			else
			{
				dict = new Dictionary<object, EventEntry>();
				this.ActiveEntries.Add(series, dict);
			}

			if (!dict.ContainsKey(item))
			{
				dict.Add(item, entry);
			}

			List<object> usedItems;
			if (this.UsedPreviewAxisItems.ContainsKey(series))
			{
				usedItems = this.UsedPreviewAxisItems[series];
			}
			else
			{
				usedItems = new List<object>();
				this.UsedPreviewAxisItems.Add(series, usedItems);
			}

			if (!usedItems.Contains(item))
			{
				usedItems.Add(item);
			}
		}

		public void RemoveEntry(TimelineSeries series, object item)
		{
			if (this.ActiveEntries.ContainsKey(series))
			{
				Dictionary<object, EventEntry> dict = this.ActiveEntries[series];

				if (dict.ContainsKey(item))
				{
					dict.Remove(item);
				}

				// Empty inner maps and lists are dropped, so the key sets that RemoveUnused walks
				// hold only series that still have items.
				if (dict.Count == 0)
				{
					this.ActiveEntries.Remove(series);
				}
			}

			if (this.UsedSeriesItems.ContainsKey(series))
			{
				List<object> usedItems = this.UsedSeriesItems[series];

				if (usedItems.Contains(item))
				{
					usedItems.Remove(item);
				}

				if (usedItems.Count == 0)
				{
					this.UsedSeriesItems.Remove(series);
				}
			}

			if (this.UsedPreviewAxisItems.ContainsKey(series))
			{
				List<object> usedItems = this.UsedPreviewAxisItems[series];

				if (usedItems.Contains(item))
				{
					usedItems.Remove(item);
				}

				if (usedItems.Count == 0)
				{
					this.UsedPreviewAxisItems.Remove(series);
				}
			}
		}

		public void ClearUsedSeriesItems()
		{
			this.UsedSeriesItems.Clear();
		}

		public void ClearUsedPreviewAxisitems()
		{
			this.UsedPreviewAxisItems.Clear();
		}

		/// <summary>
		/// Every used item must have an entry in ActiveEntries, because the indexers here throw
		/// KeyNotFoundException otherwise. Example: if series S used items A and B through the
		/// series list and B and C through the preview axis, the new map holds S with A, B and C,
		/// and any other entry of S is dropped.
		/// </summary>
		public void RemoveUnused()
		{
			// make a copy of used entries
			Dictionary<TimelineSeries, Dictionary<object, EventEntry>> usedEntries = new Dictionary<TimelineSeries, Dictionary<object, EventEntry>>();

			foreach (TimelineSeries series in this.UsedSeriesItems.Keys)
			{
				Dictionary<object, EventEntry> dict = new Dictionary<object,EventEntry>();
				foreach (object entry in this.UsedSeriesItems[series])
				{
					dict.Add(entry, this.ActiveEntries[series][entry]);
				}
				usedEntries.Add(series, dict);
			}

			foreach (TimelineSeries series in this.UsedPreviewAxisItems.Keys)
			{
				Dictionary<object, EventEntry> dictAxis = this.ActiveEntries[series];
				if (!usedEntries.ContainsKey(series))
				{
					usedEntries.Add(series, new Dictionary<object, EventEntry>());
				}
				Dictionary<object, EventEntry> dict = usedEntries[series];
				foreach (object entry in this.UsedPreviewAxisItems[series])
				{
					// An item used by both lists is added once; without this check Dictionary.Add
					// would throw on the duplicate key.
					if (!dict.ContainsKey(entry))
					{
						dict.Add(entry, dictAxis[entry]);
					}
				}
			}

			// Replaces the map wholesale, so inner dictionaries obtained before this call no
			// longer reflect the pool.
			this.ActiveEntries = usedEntries;
		}

		public void ClearActiveEntries(TimelineSeries series)
		{
			if (this.ActiveEntries.ContainsKey(series))
			{
				Dictionary<object, EventEntry> dict = this.ActiveEntries[series];
			}
		}

		/// <summary>
		/// Leaves ActiveEntries intact so entries survive to be reused; only the used markers are
		/// reset.
		/// </summary>
		public void Clear()
		{
			this.UsedSeriesItems.Clear();
			this.UsedPreviewAxisItems.Clear();
		}
		#endregion
	}
}
