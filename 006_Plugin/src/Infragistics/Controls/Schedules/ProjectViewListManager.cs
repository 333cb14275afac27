using System.Collections.Generic;
using System.Linq;
using Infragistics.DataStorage;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Provides major amount of the logic in ListBackedProjectViewCollection, including collection bindings (bidirectional) to the associated items source etc.
	/// This works very much like an INotifyCollectionChanged, but does it in a strongly typed manner, receiving.
	/// ProjecTView objects instead of boxed objects containing the DataItem property values. It also provides shared
	/// logic in terms of hooking into change notifications of the source object, automatically updating itself as this
	/// same logic is unnecessary in the non-list based implementation of ProjectViewCollection. Otherwise, this actively manipulates the source IList collection if.
	/// modifications occur, by adding items to that collection later retrieved from its CreateItemListWrapper method, etc.
	/// </summary>
	internal class ProjectViewListManager : ProjectListManager<ProjectView, ProjectViewProperty>
	{
		#region Member Variables

		private readonly ListBackedProjectViewProvider _provider;

		#endregion Member Variables

		#region Constructor

		internal ProjectViewListManager(ListBackedProjectViewProvider provider)
			: base(ProjectView.StorageProps.Info.Instance, ii => ii.DataItem)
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

		internal override ProjectViewProperty[] MinimumRequiredFields
		{
			get
			{
				return new ProjectViewProperty[] 
				{
					ProjectViewProperty.Key,
					ProjectViewProperty.TableKey
				};
			}
		}

		protected override void CreateItemsCollection(ref Infragistics.Collections.ViewList<ProjectView> collection)
		{
			collection = new KeyedViewList<ProjectView, string>(this.List, this.ViewItemFactory, (view) => view.Key, Project.KeyCollectionComparer, true, Project.KeyCollectionComparer, true, this.OnPreVerifyViewList);
		}

		protected override Infragistics.IViewItemFactory<ProjectView> CreateViewItemFactory(IFieldValueAccessor idField)
		{
			return new DelegateViewItemManager<ProjectView>(this.PropertyStorage, idField, this.ListEventListener,
				ProjectView.StorageProps.Info.RaisePropertyChangedEvent,
				(i, s) =>
				{
					if (!this._cachedIsListViewItemsList)
					{
						i.InitializeStorage(s);
					}
				},
				i => ProjectView.StorageProps.Info.GetDataItemInternal(i) as ViewItemManager<ProjectView>.IdToken,
				(i, v) => i.DataItem = v);
		}

		#endregion Base Class Overrides
	}
}
