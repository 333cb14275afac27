using System.Collections.Generic;
using System.Linq;
using Infragistics.DataStorage;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Provides major amount of the logic in ListBackedProjectCalendarCollection, including collection bindings (bidirectional) to the associated items source etc.
	/// This works very much like an INotifyCollectionChanged, but does it in a strongly typed manner, receiving.
	/// ProjecTCalendar objects instead of boxed objects containing the DataItem property values. It also provides shared
	/// logic in terms of hooking into change notifications of the source object, automatically updating itself as this
	/// same logic is unnecessary in the non-list based implementation of ProjectCalendarCollection. Otherwise, this actively manipulates the source IList collection if.
	/// modifications occur, by adding items to that collection later retrieved from its CreateItemListWrapper method, etc.
	/// </summary>
	internal class ProjectCalendarListManager : ProjectListManager<ProjectCalendar, ProjectCalendarProperty>
	{
		#region Member Variables

		private readonly ListBackedProject _listProject;

		#endregion Member Variables

		#region Constructor

		internal ProjectCalendarListManager(ListBackedProject project)
			: base(ProjectCalendar.StorageProps.Info.Instance, ii => ii.DataItem)
		{
			this._listProject = project;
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

		/// <summary>
		/// UniqueId is also the lookup key for the Items view list, so it must be mapped alongside
		/// DisplayName.
		/// </summary>
		internal override ProjectCalendarProperty[] MinimumRequiredFields
		{
			get
			{
				return new ProjectCalendarProperty[] 
				{
					ProjectCalendarProperty.UniqueId,
					ProjectCalendarProperty.DisplayName,
				};
			}
		}

		protected override void CreateItemsCollection(ref Infragistics.Collections.ViewList<ProjectCalendar> collection)
		{
			// Calendars are keyed by UniqueId. Project.KeyCollectionComparer serves both equality
			// and the sorted index, so key lookups use the index rather than scanning.
			collection = new KeyedViewList<ProjectCalendar, string>(this.List, this.ViewItemFactory, (calendar) => calendar.UniqueId, Project.KeyCollectionComparer, true, Project.KeyCollectionComparer, true, this.OnPreVerifyViewList);
		}

		protected override Infragistics.IViewItemFactory<ProjectCalendar> CreateViewItemFactory(IFieldValueAccessor idField)
		{
			return new DelegateViewItemManager<ProjectCalendar>(this.PropertyStorage, idField, this.ListEventListener,
				ProjectCalendar.StorageProps.Info.RaisePropertyChangedEvent,
				(i, s) =>
				{
					// InitializeStorage is skipped when the list already holds the view items
					// themselves.
					if (!this._cachedIsListViewItemsList)
					{
						i.InitializeStorage(s);
					}
				},
				i => ProjectCalendar.StorageProps.Info.GetDataItemInternal(i) as ViewItemManager<ProjectCalendar>.IdToken,
				(i, v) => i.DataItem = v);
		}

		#endregion Base Class Overrides
	}
}
