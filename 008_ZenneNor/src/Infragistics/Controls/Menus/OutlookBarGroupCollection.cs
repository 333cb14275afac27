using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Infragistics.Controls.Menus
{
	/// <summary>
	/// The collection of all the <see cref="OutlookBarGroup"/>s of a <see cref="XamOutlookBar"/>.
	/// </summary>
	/// <remarks>
	/// While the <see cref="XamOutlookBar.GroupsSource"/> is set the groups are generated from it, and the collection
	/// can only be changed by the outlook bar itself (<see cref="CanEdit"/>).
	/// </remarks>
	public class OutlookBarGroupCollection : ObservableCollection<OutlookBarGroup>
	{
		private readonly XamOutlookBar _outlookBar;

		/// <summary>
		/// Initializes a new instance of the <see cref="OutlookBarGroupCollection"/> class.
		/// </summary>
		/// <param name="outlookBar">The <see cref="XamOutlookBar"/> that owns the groups.</param>
		public OutlookBarGroupCollection(XamOutlookBar outlookBar)
		{
			_outlookBar = outlookBar;
		}

		#region Properties
		/// <summary>
		/// Gets or sets whether the collection may be changed while the groups are generated from the <see cref="XamOutlookBar.GroupsSource"/>.
		/// </summary>
		internal bool CanEdit { get; set; }

		/// <summary>
		/// Gets or sets whether the changes are made without raising <see cref="ObservableCollection{T}.CollectionChanged"/> (see <see cref="Reset"/>).
		/// </summary>
		internal bool DoNotRaiseCollectionChanged { get; set; }
		#endregion //Properties

		#region Methods
		/// <summary>
		/// Tells the listeners that the whole collection has changed.
		/// </summary>
		internal void Reset()
		{
			base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Raises <see cref="ObservableCollection{T}.CollectionChanged"/> unless <see cref="DoNotRaiseCollectionChanged"/> is set.
		/// </summary>
		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (!DoNotRaiseCollectionChanged)
				base.OnCollectionChanged(e);
		}

		/// <summary>
		/// Inserts a group and makes the outlook bar its owner.
		/// </summary>
		protected override void InsertItem(int index, OutlookBarGroup item)
		{
			VerifyCanEdit();
			if (item == null)
				throw new ArgumentNullException("item");
			item.OutlookBar = _outlookBar;
			base.InsertItem(index, item);
		}

		/// <summary>
		/// Replaces a group and makes the outlook bar its owner.
		/// </summary>
		protected override void SetItem(int index, OutlookBarGroup item)
		{
			VerifyCanEdit();
			if (item == null)
				throw new ArgumentNullException("item");
			item.OutlookBar = _outlookBar;
			base.SetItem(index, item);
		}

		/// <summary>
		/// Removes a group.
		/// </summary>
		protected override void RemoveItem(int index)
		{
			VerifyCanEdit();
			base.RemoveItem(index);
		}

		/// <summary>
		/// Moves a group.
		/// </summary>
		protected override void MoveItem(int oldIndex, int newIndex)
		{
			VerifyCanEdit();
			base.MoveItem(oldIndex, newIndex);
		}

		/// <summary>
		/// Removes all the groups.
		/// </summary>
		protected override void ClearItems()
		{
			VerifyCanEdit();
			base.ClearItems();
		}

		private void VerifyCanEdit()
		{
			if (!CanEdit && _outlookBar != null && _outlookBar.GroupsSource != null)
				throw new InvalidOperationException(StringSettings.GetString("LE_CannotEditGroups"));
		}
		#endregion //Methods
	}

	/// <summary>
	/// A read-only view of one of the areas of a <see cref="XamOutlookBar"/> (navigation area, overflow area, overflow context menu).
	/// </summary>
	public class ReadOnlyOutlookBarGroupCollection : ReadOnlyObservableCollection<OutlookBarGroup>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyOutlookBarGroupCollection"/> class.
		/// </summary>
		/// <param name="groups">The groups it shows.</param>
		public ReadOnlyOutlookBarGroupCollection(ObservableCollection<OutlookBarGroup> groups)
			: base(groups)
		{
		}
	}
}
