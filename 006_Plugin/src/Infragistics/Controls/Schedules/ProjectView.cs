using System;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A view of a project: the table (<see cref="TableKey"/>) whose columns the grid shows, the columns the tasks are sorted by, and settings of the chart.
	/// </summary>
	public class ProjectView : PropertyChangeNotifierExtended
	{
		#region Member Variables

		private string _key;
		private string _tableKey;
		private ProjectViewSettings _settings;
		private readonly ProjectColumnSortDescriptionCollection _sortedColumns;
		private object _dataItem; // value or token
		private IPropertyStorage<ProjectView, int> _storage = StorageProps.Info.Instance._defaultStorage;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ProjectView"/>
		/// </summary>
		public ProjectView()
		{
			_sortedColumns = new ProjectColumnSortDescriptionCollection();
			ScheduleUtilities.AddListener(_sortedColumns, this, false);
		}

		#endregion // Constructor

		#region Base Class Overrides

		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == this || sender == _settings)
				StorageProps.Info.Instance.SyncPropToStorage(this, property);

			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		#endregion // Base Class Overrides

		#region Properties

		/// <summary>
		/// Gets the data object associated with the view (null when it was not made from one).
		/// </summary>
		public object DataItem
		{
			get
			{
				var idToken = _dataItem as ViewItemManager<ProjectView>.IdToken;

				if (idToken == null)
					return _dataItem;

				return idToken.DataItem;
			}
			internal set
			{
				_dataItem = value;
			}
		}

		/// <summary>
		/// Returns or sets the key of the view.
		/// </summary>
		public string Key
		{
			get { return _key; }
			set { this.SetField(ref _key, value, "Key"); }
		}

		/// <summary>
		/// Returns or sets the settings of the chart in this view (null: the defaults).
		/// </summary>
		public ProjectViewSettings Settings
		{
			get { return _settings; }
			set
			{
				if (_settings != value)
				{
					ScheduleUtilities.ManageListenerHelper(ref _settings, value, this, true);
					this.OnPropertyChanged("Settings");
				}
			}
		}

		/// <summary>
		/// Returns the columns the tasks are sorted by.
		/// </summary>
		public ProjectColumnSortDescriptionCollection SortedColumns
		{
			get { return _sortedColumns; }
		}

		/// <summary>
		/// Returns or sets the key of the <see cref="ProjectTable"/> whose columns the grid shows.
		/// </summary>
		public string TableKey
		{
			get { return _tableKey; }
			set { this.SetField(ref _tableKey, value, "TableKey"); }
		}

		#endregion // Properties

		#region Methods

		internal void InitializeStorage(IPropertyStorage<ProjectView, int> storage)
		{
			_storage = storage;
			StorageProps.Info.Instance.CopyValues(this, _storage, this, StorageProps.Info.Instance._defaultStorage, null, null);
		}

		#endregion // Methods

		#region StorageProps class

		internal static class StorageProps
		{
			internal const int Key = 0;
			internal const int TableKey = 1;
			internal const int Settings = 2;
			internal const int SortedColumns = 3;
			internal const int AreSummaryTasksVisible = 4;
			internal const int AreCriticalTasksHighlighted = 5;
			internal const int IsOutlineStructurePreservedWhenSorting = 6;
			internal const int IsSlackVisible = 7;
			internal const int Timescale = 8;
			internal const int NonWorkingTimeHighlightStyle = 9;

			internal class Info : GanttStoragePropsInfo<ProjectView>
			{
				private static Info g_instance = new Info();

				private SubObjectDelegateStoreFactory<ProjectView, ProjectViewSettings> _settingsProps;

				protected override void Initialize(IMap<int, PropInfo> map)
				{
					Func<ProjectView, IPropertyStorage<ProjectView, int>> storageRetriever = _storageRetriever = i => i._storage;

					PropInfo[] infos = new PropInfo[] {
						new TypedPropInfo<ProjectView, string>(Key, "Key", storageRetriever, ProjectViewProperty.Key),
						new TypedPropInfo<ProjectView, string>(TableKey, "TableKey", storageRetriever, ProjectViewProperty.TableKey),
						new TypedPropInfo<ProjectView, ProjectViewSettings>(Settings, "Settings", storageRetriever, null),
						new TypedPropInfo<ProjectView, ProjectColumnSortDescriptionCollection>(SortedColumns, "SortedColumns", storageRetriever, ProjectViewProperty.SortedColumns, false, null, StoragePropsInfo.CopyMethod.Complex),
						new TypedPropInfo<ProjectView, bool?>(AreSummaryTasksVisible, "AreSummaryTasksVisible", storageRetriever, ProjectViewProperty.AreSummaryTasksVisible),
						new TypedPropInfo<ProjectView, bool?>(AreCriticalTasksHighlighted, "AreCriticalTasksHighlighted", storageRetriever, ProjectViewProperty.AreCriticalTasksHighlighted),
						new TypedPropInfo<ProjectView, bool?>(IsOutlineStructurePreservedWhenSorting, "IsOutlineStructurePreservedWhenSorting", storageRetriever, ProjectViewProperty.IsOutlineStructurePreservedWhenSorting),
						new TypedPropInfo<ProjectView, bool?>(IsSlackVisible, "IsSlackVisible", storageRetriever, ProjectViewProperty.IsSlackVisible),
						new TypedPropInfo<ProjectView, TimescaleBase>(Timescale, "Timescale", storageRetriever, ProjectViewProperty.Timescale),
						new TypedPropInfo<ProjectView, NonWorkingTimeHighlightStyle?>(NonWorkingTimeHighlightStyle, "NonWorkingTimeHighlightStyle", storageRetriever, ProjectViewProperty.NonWorkingTimeHighlightStyle),
					};

					StoragePropsInfo.FillMap(infos, map);

					IMap<int, IPropertyStore> stores = MapsFactory.CreateMapHelper<int, IPropertyStore>();

					stores[Key] = new DelegatePropertyStore<ProjectView, string>(i => i.Key, (i, v) => i.Key = v);
					stores[TableKey] = new DelegatePropertyStore<ProjectView, string>(i => i.TableKey, (i, v) => i.TableKey = v);
					stores[SortedColumns] = new DelegatePropertyStore<ProjectView, ProjectColumnSortDescriptionCollection>(
						i => i.SortedColumns, (i, v) => { throw new InvalidOperationException("Property is read-only."); }, null);

					var settingsStore = new DelegatePropertyStore<ProjectView, ProjectViewSettings>(i => i.Settings, (i, v) => i.Settings = v);
					stores[Settings] = settingsStore;

					// the settings' values are stored as properties of the view
					_settingsProps = new SubObjectDelegateStoreFactory<ProjectView, ProjectViewSettings>(this, stores, settingsStore, owner => new ProjectViewSettings());
					_settingsProps.Create<bool?>(AreSummaryTasksVisible, s => s.AreSummaryTasksVisible, (s, v) => s.AreSummaryTasksVisible = v);
					_settingsProps.Create<bool?>(AreCriticalTasksHighlighted, s => s.AreCriticalTasksHighlighted, (s, v) => s.AreCriticalTasksHighlighted = v);
					_settingsProps.Create<bool?>(IsOutlineStructurePreservedWhenSorting, s => s.IsOutlineStructurePreservedWhenSorting, (s, v) => s.IsOutlineStructurePreservedWhenSorting = v);
					_settingsProps.Create<bool?>(IsSlackVisible, s => s.IsSlackVisible, (s, v) => s.IsSlackVisible = v);
					_settingsProps.Create<TimescaleBase>(Timescale, s => s.Timescale, (s, v) => s.Timescale = v);
					_settingsProps.Create<NonWorkingTimeHighlightStyle?>(NonWorkingTimeHighlightStyle, s => s.NonWorkingTimeHighlightStyle, (s, v) => s.NonWorkingTimeHighlightStyle = v);

					_defaultStorage = new PropertyStorage<ProjectView, int>(stores, this);
				}

				internal static Info Instance
				{
					get { return g_instance; }
				}

				internal static object GetDataItemInternal(ProjectView item)
				{
					return item._dataItem;
				}

				internal static void RaisePropertyChangedEvent(ProjectView item, string propName)
				{
					item.RaisePropertyChangedEvent(propName);
				}
			}
		}

		#endregion StorageProps class
	}
}
