using System.Collections.Generic;
using System.Linq;
using Infragistics.DataStorage;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Provides major amount of the logic in ListBackedProjectTableCollection, including collection bindings (bidirectional) to the associated items source etc.
	/// This works very much like an INotifyCollectionChanged, but does it in a strongly typed manner, receiving.
	/// ProjecTTable objects instead of boxed objects containing the DataItem property values. It also provides shared
	/// logic in terms of hooking into change notifications of the source object, automatically updating itself as this
	/// same logic is unnecessary in the non-list based implementation of ProjectTableCollection. Otherwise, this actively manipulates the source IList collection if.
	/// modifications occur, by adding items to that collection later retrieved from its CreateItemListWrapper method, etc.
	/// </summary>
	internal class ProjectTableListManager : ProjectListManager<ProjectTable, ProjectTableProperty>
	{
		#region Member Variables

		private readonly ListBackedProjectViewProvider _provider;

		private ChildCollectionViaIdsManager<ProjectTable, ProjectColumn, Infragistics.Collections.KeyedObservableCollection<ProjectColumn, string>> _columnsManager;

		#endregion Member Variables

		#region Constructor

		internal ProjectTableListManager(ListBackedProjectViewProvider provider)
			: base(ProjectTable.StorageProps.Info.Instance, ii => ii.DataItem)
		{
			this._provider = provider;
		}

		#endregion Constructor

		#region Base Class Overrides

		internal override bool AutoHookIntoDataItemPropChanged
		{
			get
			{
				return true;
			}
		}

		internal override ProjectTableProperty[] MinimumRequiredFields
		{
			get
			{
				// ColumnIds must be mapped. CreateColumnsManager builds nothing without it.
				return new ProjectTableProperty[]
				{
					ProjectTableProperty.Key,
					ProjectTableProperty.ColumnIds,
				};
			}
		}

		protected override void CreateItemsCollection(ref Infragistics.Collections.ViewList<ProjectTable> collection)
		{
			// Tables are keyed by Key, using Project.KeyCollectionComparer for both equality and
			// the sorted index.
			collection = new KeyedViewList<ProjectTable, string>(this.List, this.ViewItemFactory, (table) => table.Key, Project.KeyCollectionComparer, true, Project.KeyCollectionComparer, true, this.OnPreVerifyViewList);
		}

		protected override Infragistics.IViewItemFactory<ProjectTable> CreateViewItemFactory(IFieldValueAccessor idField)
		{
			return new DelegateViewItemManager<ProjectTable>(this.PropertyStorage, idField, this.ListEventListener,
				ProjectTable.StorageProps.Info.RaisePropertyChangedEvent,
				(i, s) =>
				{
					if (!this._cachedIsListViewItemsList)
					{
						i.InitializeStorage(s);
					}
				},
				i => ProjectTable.StorageProps.Info.GetDataItemInternal(i) as ViewItemManager<ProjectTable>.IdToken,
				(i, v) => i.DataItem = v);
		}

		/// <summary>
		/// The columns manager is rebuilt every time field accessors are verified, so it follows
		/// the current field mappings.
		/// </summary>
		protected override void VerifyFieldValueAccessors()
		{
			base.VerifyFieldValueAccessors();

			this.CreateColumnsManager();
		}

		#endregion Base Class Overrides

		#region Internal Members

		internal void CreateColumnsManager()
		{
			// The previous manager is disposed and cleared first. If any condition below fails,
			// the field stays null and tables get no column resolution.
			if (null != this._columnsManager)
			{
				this._columnsManager.Dispose();
				this._columnsManager = null;
			}

			// When the list holds view items directly, no columns manager is created.
			if (!this.IsListViewItemsList)
			{
				// A null provider, a null columns manager or a null List all lead to null columns,
				// and then to no manager.
				ProjectColumnListManager columnsListManager = null != this._provider ? this._provider._columnsListManager : null;
				KeyedViewList<ProjectColumn, string> columns = null != columnsListManager && null != columnsListManager.List ? columnsListManager.Items : null;

				// Stores are picked by their position in PropertyStores. If the position changes,
				// these as-casts yield null and the manager is silently skipped.
				IPropertyStore<ProjectColumn, string> columnIdStore = null != columns ? columnsListManager.PropertyStorage.PropertyStores[0] as IPropertyStore<ProjectColumn, string> : null;
				IPropertyStore<ProjectTable, string> columnIdsStore = this.HasMappedField(ProjectTableProperty.ColumnIds, true, false) ? this.PropertyStorage.PropertyStores[2] as IPropertyStore<ProjectTable, string> : null;

				if (null != columnIdStore && null != columnIdsStore)
				{
					// Each table's ColumnIds resolve to columns from the columns view list by
					// column id, compared with KeyCollectionComparer. This direct cast throws
					// InvalidCastException on a type mismatch, unlike the as-casts above.
					this._columnsManager = new ChildCollectionViaIdsManager<ProjectTable, ProjectColumn, KeyedObservableCollection<ProjectColumn, string>>(
						this.Items,
						columns,
						columnIdsStore,
						(IPropertyStore<ProjectTable, KeyedObservableCollection<ProjectColumn, string>>)ProjectTable.StorageProps.Info.Instance._defaultStorage.PropertyStores[1],
						(column) => columnIdStore.GetValue(column),
						Project.KeyCollectionComparer,
						Project.KeyCollectionComparer);
				}
			}
		}

		#endregion Internal Members
	}
}
