using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The working days and hours a project is scheduled with: the days of the week, work weeks for ranges of dates,
	/// and exceptions for single days or recurring days.
	/// </summary>
	public class ProjectCalendar : PropertyChangeNotifierExtended
	{
		#region Member Variables

		private static readonly ReadOnlyCollection<TimeRange> g_defaultWorkingTimeRanges = new ReadOnlyCollection<TimeRange>(new TimeRange[]
		{
			new TimeRange(TimeSpan.FromHours(8), TimeSpan.FromHours(12)),
			new TimeRange(TimeSpan.FromHours(13), TimeSpan.FromHours(17))
		});

		private string _uniqueId;
		private string _displayName;
		private ScheduleDaysOfWeek _daysOfWeek;
		private readonly ObservableCollectionExtended<ProjectCalendarException> _exceptions;
		private readonly ObservableCollectionExtended<ProjectCalendarWorkWeek> _workWeeks;
		private object _dataItem; // value or token
		private IPropertyStorage<ProjectCalendar, int> _storage = ProjectCalendar.StorageProps.Info.Instance._defaultStorage;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ProjectCalendar"/>
		/// </summary>
		public ProjectCalendar()
		{
			_exceptions = new ObservableCollectionExtended<ProjectCalendarException>(true, true);
			_workWeeks = new ObservableCollectionExtended<ProjectCalendarWorkWeek>(true, true);

			ScheduleUtilities.AddListener(_exceptions, this, false);
			ScheduleUtilities.AddListener(_workWeeks, this, false);
		}

		#endregion Constructor

		#region Base Class Overrides

		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == this)
				StorageProps.Info.Instance.SyncPropToStorage(this, property);

			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		#endregion Base Class Overrides

		#region Properties

		/// <summary>
		/// Gets the data object associated with the calendar (null when it was not made from one).
		/// </summary>
		public object DataItem
		{
			get
			{
				var idToken = _dataItem as ViewItemManager<ProjectCalendar>.IdToken;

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
		/// Returns or sets the settings of the days of the week.
		/// </summary>
		public ScheduleDaysOfWeek DaysOfWeek
		{
			get { return _daysOfWeek; }
			set
			{
				if (value != _daysOfWeek)
				{
					ScheduleUtilities.ManageListenerHelper(ref _daysOfWeek, value, this, true);
					this.OnPropertyChanged("DaysOfWeek");
				}
			}
		}

		/// <summary>
		/// Returns the working hours of a working day that has none of its own: 8:00 to 12:00 and 13:00 to 17:00.
		/// </summary>
		internal static IList<TimeRange> DefaultWorkingTimeRanges
		{
			get { return g_defaultWorkingTimeRanges; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			set { this.SetField(ref _displayName, value, "DisplayName"); }
		}

		/// <summary>
		/// Returns the days whose working time differs from the work weeks'.
		/// </summary>
		public ObservableCollectionExtended<ProjectCalendarException> Exceptions
		{
			get { return _exceptions; }
		}

		/// <summary>
		/// Returns or sets the identifier of the calendar within the project (see <see cref="Project.CalendarId"/>).
		/// </summary>
		public string UniqueId
		{
			get { return _uniqueId; }
			set { this.SetField(ref _uniqueId, value, "UniqueId"); }
		}

		/// <summary>
		/// Returns the working days and hours that apply within ranges of dates.
		/// </summary>
		public ObservableCollectionExtended<ProjectCalendarWorkWeek> WorkWeeks
		{
			get { return _workWeeks; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns a calendar where Monday to Friday are worked from 8:00 to 12:00 and from 13:00 to 17:00.
		/// </summary>
		internal static ProjectCalendar CreateStandardCalendar()
		{
			ScheduleDaysOfWeek days = new ScheduleDaysOfWeek();

			foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
			{
				bool isWorkday = day != DayOfWeek.Saturday && day != DayOfWeek.Sunday;
				DaySettings settings = new DaySettings { IsWorkday = isWorkday };

				if (isWorkday)
				{
					settings.WorkingHours = new WorkingHoursCollection();
					settings.WorkingHours.AddRange(DefaultWorkingTimeRanges);
				}

				days[day] = new ScheduleDayOfWeek { DayOfWeek = day, DaySettings = settings };
			}

			return new ProjectCalendar { UniqueId = "Standard", DisplayName = SR.GetString("StandardCalendarName"), DaysOfWeek = days };
		}

		internal void InitializeStorage(IPropertyStorage<ProjectCalendar, int> storage)
		{
			_storage = storage;

			// copy the current values to the new storage
			StorageProps.Info.Instance.CopyValues(this, _storage, this, StorageProps.Info.Instance._defaultStorage, null, null);
		}

		#endregion Methods

		#region StorageProps class

		internal static class StorageProps
		{
			// the ids index the property infos: they start at 0
			internal const int UniqueId = 0;
			internal const int DisplayName = 1;
			internal const int DaysOfWeek = 2;
			internal const int Exceptions = 3;
			internal const int WorkWeeks = 4;

			internal class Info : GanttStoragePropsInfo<ProjectCalendar>
			{
				private static Info g_instance = new Info();

				protected override void Initialize(IMap<int, PropInfo> map)
				{
					_storageRetriever = i => i._storage;

					PropInfo[] infos = new PropInfo[] {
						new TypedPropInfo<ProjectCalendar, string>(UniqueId, "UniqueId", _storageRetriever, ProjectCalendarProperty.UniqueId),
						new TypedPropInfo<ProjectCalendar, string>(DisplayName, "DisplayName", _storageRetriever, ProjectCalendarProperty.DisplayName),
						new TypedPropInfo<ProjectCalendar, ScheduleDaysOfWeek>(DaysOfWeek, "DaysOfWeek", _storageRetriever, ProjectCalendarProperty.DaysOfWeek),
						new TypedPropInfo<ProjectCalendar, ObservableCollectionExtended<ProjectCalendarException>>(Exceptions, "Exceptions", _storageRetriever, null, false, null, StoragePropsInfo.CopyMethod.Complex),
						new TypedPropInfo<ProjectCalendar, ObservableCollectionExtended<ProjectCalendarWorkWeek>>(WorkWeeks, "WorkWeeks", _storageRetriever, null, false, null, StoragePropsInfo.CopyMethod.Complex),
					};

					StoragePropsInfo.FillMap(infos, map);

					InitDefaultStorage();
				}

				internal static Info Instance
				{
					get { return g_instance; }
				}

				private void InitDefaultStorage()
				{
					IMap<int, IPropertyStore> stores = MapsFactory.CreateMapHelper<int, IPropertyStore>();

					stores[UniqueId] = new DelegatePropertyStore<ProjectCalendar, string>(i => i.UniqueId, (i, v) => i.UniqueId = v);
					stores[DisplayName] = new DelegatePropertyStore<ProjectCalendar, string>(i => i.DisplayName, (i, v) => i.DisplayName = v);
					stores[DaysOfWeek] = new DelegatePropertyStore<ProjectCalendar, ScheduleDaysOfWeek>(i => i.DaysOfWeek, (i, v) => i.DaysOfWeek = v);
					stores[Exceptions] = new DelegatePropertyStore<ProjectCalendar, ObservableCollectionExtended<ProjectCalendarException>>(
						i => i.Exceptions, (i, v) => { throw new InvalidOperationException("Property is read-only."); }, null);
					stores[WorkWeeks] = new DelegatePropertyStore<ProjectCalendar, ObservableCollectionExtended<ProjectCalendarWorkWeek>>(
						i => i.WorkWeeks, (i, v) => { throw new InvalidOperationException("Property is read-only."); }, null);

					_defaultStorage = new PropertyStorage<ProjectCalendar, int>(stores, this);
				}

				internal static object GetDataItemInternal(ProjectCalendar item)
				{
					return item._dataItem;
				}

				internal static void RaisePropertyChangedEvent(ProjectCalendar item, string propName)
				{
					item.RaisePropertyChangedEvent(propName);
				}
			}
		}

		#endregion StorageProps class
	}
}
