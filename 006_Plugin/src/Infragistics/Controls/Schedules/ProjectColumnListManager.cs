using System.Collections.Generic;
using System.Linq;
using Infragistics.DataStorage;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Provides major amount of the logic in ListBackedProjectColumnCollection, including collection bindings (bidirectional) to the associated items source etc.
	/// This works very much like an INotifyCollectionChanged, but does it in a strongly typed manner, receiving.
	/// ProjecTColumn objects instead of boxed objects containing the DataItem property values. It also provides shared
	/// logic in terms of hooking into change notifications of the source object, automatically updating itself as this
	/// same logic is unnecessary in the non-list based implementation of ProjectColumnCollection. Otherwise, this actively manipulates the source IList collection if.
	/// modifications occur, by adding items to that collection later retrieved from its CreateItemListWrapper method, etc.
	/// </summary>
	internal class ProjectColumnListManager : ProjectListManager<ProjectColumn, ProjectColumnProperty>
	{
		#region Member Variables

		private readonly ListBackedProjectViewProvider _provider;
		private DeferredOperation _verifyItemsOperation;

		#endregion Member Variables

		#region Constructor

		internal ProjectColumnListManager(ListBackedProjectViewProvider provider)
			: base(ProjectColumn.StorageProps.Info.Instance, ii => ii.DataItem)
		{
			this._provider = provider;
		}

		#endregion Constructor

		#region Base Class Overrides

		#region RecreateAllViewItems

		public override void RecreateAllViewItems()
		{
			base.RecreateAllViewItems();

			// note: we may have entries in our list that were filtered out by the
			// listviewMapper since they did not have a name specified, etc. so check
			// for such events.
			if (this.Items.IsDirty)
			{
				// Re-create the view list async
				if (!this._provider.IsInitializing && this._verifyItemsOperation == null)
				{
					this._verifyItemsOperation = new DeferredOperation(this.EnsureItemsCollectionVerified);
					this._verifyItemsOperation.StartAsyncOperation();
				}
			}
		}

		#endregion //RecreateAllViewItems

		internal override bool AutoHookIntoDataItemPropChanged
		{
			get
			{
				return true;
			}
		}

		internal override ProjectColumnProperty[] MinimumRequiredFields
		{
			get
			{
				return new ProjectColumnProperty[] 
				{
					ProjectColumnProperty.Id,
					ProjectColumnProperty.Key,
				};
			}
		}

		protected override void CreateItemsCollection(ref Infragistics.Collections.ViewList<ProjectColumn> collection)
		{
			collection = new KeyedViewList<ProjectColumn, string>(this.List, this.ViewItemFactory, (view) => view.Key, Project.KeyCollectionComparer, true, Project.KeyCollectionComparer, true, this.OnPreVerifyViewList);
		}

		protected override Infragistics.IViewItemFactory<ProjectColumn> CreateViewItemFactory(IFieldValueAccessor idField)
		{
			return new DelegateViewItemManager<ProjectColumn>(this.PropertyStorage, idField, this.ListEventListener,
				ProjectColumn.StorageProps.Info.RaisePropertyChangedEvent,
				(i, s) =>
				{
					if (!this._cachedIsListViewItemsList)
					{
						i.InitializeStorage(s);
					}
				},
				i => ProjectColumn.StorageProps.Info.GetDataItemInternal(i) as ViewItemManager<ProjectColumn>.IdToken,
				(i, v) => i.DataItem = v);
		}

		#endregion Base Class Overrides

		#region Internal Members

		#region EnsureItemsCollectionVerified

		internal void EnsureItemsCollectionVerified()
		{
			// Simply accessing the property will allow it to execute verifying logic.
			int count = this.Items.Count;

			// If we had previously started an operation but it was no longer necessary, for whatever reason, cancel it.
			if (null != this._verifyItemsOperation && !this.Items.IsDirty)
			{
				this._verifyItemsOperation.CancelPendingOperation();
				this._verifyItemsOperation = null;
			}
		}

		#endregion //EnsureItemsCollectionVerified

		internal new KeyedViewList<ProjectColumn, string> Items
		{
			get
			{
				return (KeyedViewList<ProjectColumn, string>)base.Items;
			}
		}

		#endregion Internal Members
	}
}
