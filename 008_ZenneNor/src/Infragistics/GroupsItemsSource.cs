/*
 * Keeps an OutlookBarGroupCollection in step with the items of the XamOutlookBar's GroupsSource by
 * acting as an ItemsControl over that source. Each item that is not already an OutlookBarGroup is
 * wrapped in a generated group, and a dictionary maps item positions to groups. Add and Remove
 * notifications patch the collection in place and renumber keys from the changed position, while
 * any other action rebuilds everything. CanEdit is opened only for the length of each change.
 */
using Infragistics.Controls.Menus;
using Infragistics.Controls.Menus.Primitives;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace Infragistics
{
	internal class GroupsItemsSource : ItemsControl
	{
		#region Constructor

		public GroupsItemsSource(OutlookBarGroupCollection groups,
			XamOutlookBar xob,
			bool updateSource)
		{
			this._generatedGroups = groups;
			this._outlookBar = xob;

			// Passing true clears the position map and binds ItemsSource to the bar's
			// GroupsSource, so that changes of that source reach OnItemsChanged.
			if (updateSource)
			{
				this._generatedGroupsKeys.Clear();

				this.SetValue(GroupsItemsSource.ItemsSourceProperty, this._outlookBar.GroupsSource);
			}
		}

		#endregion // Constructor

		#region Methods

		#region Protected

		/// <summary>
		/// Overriden OnItemsChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			try
			{
				// An early return here still passes through the finally block, which closes
				// CanEdit again.
				if (this._outlookBar == null) return;

				//without this setting no changes will effect the 
				//_generatedGroups collection
				this._generatedGroups.CanEdit = true;

				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
					{
						for (int i = 0; i < e.NewItems.Count; i++)
						{
							object group = e.NewItems[i];
							if (group == null)
								continue;

							var obg = this.CreateOutlookBarGroup(group, e.NewStartingIndex + i);
							// Clamping keeps the insert in range: with 3 generated groups and a
							// new item at index 5, the group is appended at index 3.
							this._generatedGroups.Insert(System.Math.Min(i + e.NewStartingIndex, this._generatedGroups.Count), obg);
						}

						// Keys from the insert point onward are rebuilt because every later item
						// has shifted up by the number added.
						this.UpdateKeysFrom(e.NewStartingIndex, this.Items.Count);
                        break;
					}
					case NotifyCollectionChangedAction.Remove:
					{
						// The count before removal bounds the key cleanup, so stale keys past the
						// new end are also dropped.
						int generatedGroupsCountBefore = this._generatedGroups.Count;

						for (int i = 0; i < e.OldItems.Count; i++)
						{
                            {
                                var groupToRemove = default(OutlookBarGroup);

                                var key = GroupsItemsSource.CreateKeyForItem(e.OldStartingIndex + i);
                                if (this._generatedGroupsKeys.ContainsKey(key))
                                {
                                    groupToRemove = this._generatedGroupsKeys[key];
                                }

                                if (groupToRemove != null)
                                {
                                    this._generatedGroups.Remove(groupToRemove);
                                    this._generatedGroupsKeys.Remove(key);
                                }
                            }
						}

						// With 5 groups and one removed at index 1, keys 1 to 4 are cleared and
						// keys 1 to 3 are mapped again to the shifted groups.
						this.UpdateKeysFrom(e.OldStartingIndex, generatedGroupsCountBefore);                
						break;
					}

                    // Actions other than Add and Remove are not tracked item by item, so the whole
                    // collection is regenerated.
                    default:
                        this.RebuildAllGroups();
						break;
				}
			}
			finally
			{
				//set back the memebers to previous state
				this._generatedGroups.CanEdit = false;
			}

			base.OnItemsChanged(e);
		}

		#endregion // Protected

		#region Internal

		internal void RebuildAllGroups()
		{
			if (this._outlookBar == null) return;

			this._generatedGroups.Clear();

			for (int i = 0; i < this.Items.Count; i++)
			{
				var item = this.Items[i];
				if (item == null)
					continue;

				this._generatedGroups.Add(
					this.CreateOutlookBarGroup(item, i));
			}
		}

		#endregion // Internal

		#region Private

		private OutlookBarGroup CreateOutlookBarGroup(object o, int position)
		{
			var innerGroup = o as OutlookBarGroup;
			// Items that are already OutlookBarGroup instances are used as they are and get no
			// position key here.
			if (innerGroup == null)
			{
				//Try to get the group from the DataTemplate not from the binding.
				if (this._outlookBar.DefaultGroupsContainer != null)
				{                    
					innerGroup = this._outlookBar.DefaultGroupsContainer.LoadContent() as OutlookBarGroup;
				}

                // A new empty group is the fallback when there is no template or it does not
                // produce an OutlookBarGroup.
                if (innerGroup == null)
                {
				    innerGroup = new OutlookBarGroup();                    
                }
				
				innerGroup.IsGenerated = true;

				innerGroup.DataContext = o;

				var key = GroupsItemsSource.CreateKeyForItem(position);
				
				if (this._generatedGroupsKeys.ContainsKey(key))
				{
					this._generatedGroupsKeys.Remove(key);
				}

				this._generatedGroupsKeys.Add(key, innerGroup);


				// A binding with a Source and no Path yields the item itself, so both Content and
				// Header show the data item.
				var contentBinding = new Binding { Source = o };
				innerGroup.SetBinding(OutlookBarGroup.ContentProperty, contentBinding);

				var headerBinding = new Binding { Source = o };
				innerGroup.SetBinding(OutlookBarGroup.HeaderProperty, headerBinding);
			}

			return innerGroup;
		}

		private static object CreateKeyForItem(int position)
		{
			return position;
		}

		/// <summary>
		/// Clears keys in the range from startIndex up to countToRemove, then maps each position
		/// from startIndex to the group now at that index in the generated collection.
		/// </summary>
		private void UpdateKeysFrom(int startIndex, int countToRemove)
		{
			int index;

			for (index = startIndex; index < countToRemove; index++)
			{
				var key = GroupsItemsSource.CreateKeyForItem(index);

				if (this._generatedGroupsKeys.ContainsKey(key))
				{
					this._generatedGroupsKeys.Remove(key);
				}
			}

			for (index = startIndex; index < this.Items.Count && index < this._generatedGroups.Count; index++)
			{
				var key = GroupsItemsSource.CreateKeyForItem(index);

				this._generatedGroupsKeys.Add(key, this._generatedGroups[index]);
			}
		}		

		#endregion // Private

		#endregion // Methods

		#region Properties

		#region OutlookBar

		/// <summary>
		/// Gets/Sets the XamOutlookBar
		/// </summary>
		public XamOutlookBar OutlookBar
		{
			get { return this._outlookBar; }
			set { this._outlookBar = value; }
		}

		#endregion // OutlookBar

		#endregion // Properties

		#region Members

		private XamOutlookBar _outlookBar;
		private OutlookBarGroupCollection _generatedGroups;
		private Dictionary<object, OutlookBarGroup> _generatedGroupsKeys = new Dictionary<object, OutlookBarGroup>();

		#endregion // Members
	}
}
