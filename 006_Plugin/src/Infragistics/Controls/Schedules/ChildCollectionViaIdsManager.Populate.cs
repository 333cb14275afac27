using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	// the part of ChildCollectionViaIdsManager (ChildCollectionViaIdsManager.cs) that fills a parent's child collection
	internal partial class ChildCollectionViaIdsManager<TParent, TChild, TCollection>
	{
		/// <summary>
		/// Fills the parent's child collection with the children whose ids the parent lists, and remembers which parents list each id.
		/// </summary>
		private void PopulateChildCollection(TParent parent, TCollection childCollection)
		{
			string ids = this._childIdsStore.GetValue(parent);

			// the ids the parent listed before no longer point to it
			if (this._lastChildIdsStore.HasValue(parent))
				this.RemoveEntriesFromChildIdToParentMap(parent);

			IList<string> childIds = this.ParseIds(ids);
			List<TChild> children = new List<TChild>();

			foreach (string id in childIds)
			{
				TChild child = this._index.GetAnyMatchingItem(id);

				if (child != null)
					children.Add(child);
			}

			this.AddEntriesFromChildIdToParentMap(parent, childIds);
			this._lastChildIdsStore.SetValue(parent, ids);

			if (this._replaceChildCollectionContents != null)
				this._replaceChildCollectionContents(childCollection, children);
			else
			{
				childCollection.Clear();

				foreach (TChild child in children)
					childCollection.Add(child);
			}

			this._childCollectionInitializedStore.SetValue(parent, true);
		}
	}
}
