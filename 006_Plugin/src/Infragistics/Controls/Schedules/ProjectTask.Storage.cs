using System;
using System.Collections.Generic;
using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	public partial class ProjectTask
	{
		#region Data item

		/// <summary>
		/// Gets the data object associated with the task (null when it was not made from one).
		/// </summary>
		public object DataItem
		{
			get
			{
				var idToken = _dataItem as ViewItemManager<ProjectTask>.IdToken;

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
		/// Makes the task keep its values in the given storage (the data item's fields), taking its values from there.
		/// </summary>
		internal void InitializeStorage(IPropertyStorage<ProjectTask, int> storage)
		{
			_storage = storage;

			// copy the current values to the new storage
			StorageProps.Info.Instance.CopyValues(this, _storage, this, StorageProps.Info.Instance._defaultStorage, null, null);
		}

		/// <summary>
		/// Returns the value of a stored property as the storage of the task (e.g. its data item) holds it.
		/// </summary>
		internal T GetStoragePropValue<T>(int prop)
		{
			return _storage.GetValue<T>(this, prop);
		}

		#endregion // Data item

		#region StorageProps class

		internal static class StorageProps
		{
			// the ids index the property infos: they start at 0
			internal const int DataItemId = 0;
			internal const int TaskIds = 1;
			internal const int DependencyIds = 2;
			internal const int ResourceIds = 3;
			internal const int ActualDuration = 4;
			internal const int ActualFinish = 5;
			internal const int ActualStart = 6;
			internal const int ConstraintDate = 7;
			internal const int ConstraintType = 8;
			internal const int Deadline = 9;
			internal const int Duration = 10;
			internal const int DurationFormat = 11;
			internal const int IsEstimated = 12;
			internal const int Finish = 13;
			internal const int IsExpanded = 14;
			internal const int IsActive = 15;
			internal const int IsBarHidden = 16;
			internal const int IsMarked = 17;
			internal const int IsMilestone = 18;
			internal const int IsManual = 19;
			internal const int Notes = 20;
			internal const int PercentComplete = 21;
			internal const int Start = 22;
			internal const int TaskName = 23;
			internal const int DurationText = 24;
			internal const int StartText = 25;
			internal const int FinishText = 26;
			internal const int Tasks = 29;
			internal const int Predecessors = 30;
			internal const int Resources = 31;

			internal class Info : GanttStoragePropsInfo<ProjectTask>
			{
				private static Info g_instance = new Info();

				protected override void Initialize(IMap<int, PropInfo> map)
				{
					_storageRetriever = i => i._storage;

					PropInfo[] infos = new PropInfo[] {
						Prop<string>(DataItemId, "DataItemId", ProjectTaskProperty.DataItemId),
						Prop<string>(TaskIds, "TaskIds", ProjectTaskProperty.Tasks),
						Prop<string>(DependencyIds, "DependencyIds", ProjectTaskProperty.Predecessors),
						Prop<string>(ResourceIds, "ResourceIds", ProjectTaskProperty.Resources),
						Prop<TimeSpan>(ActualDuration, "ActualDuration", ProjectTaskProperty.ActualDuration),
						Prop<DateTime?>(ActualFinish, "ActualFinish", ProjectTaskProperty.ActualFinish),
						Prop<DateTime?>(ActualStart, "ActualStart", ProjectTaskProperty.ActualStart),
						Prop<DateTime?>(ConstraintDate, "ConstraintDate", ProjectTaskProperty.ConstraintDate),
						Prop<ProjectTaskConstraintType>(ConstraintType, "ConstraintType", ProjectTaskProperty.ConstraintType),
						Prop<DateTime?>(Deadline, "Deadline", ProjectTaskProperty.Deadline),
						Prop<TimeSpan>(Duration, "ScheduledDuration", ProjectTaskProperty.Duration),
						Prop<ProjectDurationFormat>(DurationFormat, "DurationFormat", ProjectTaskProperty.DurationFormat),
						Prop<bool>(IsEstimated, "IsEstimated", ProjectTaskProperty.IsEstimated),
						Prop<DateTime?>(Finish, "ManualFinish", ProjectTaskProperty.Finish),
						Prop<bool>(IsExpanded, "IsExpanded", ProjectTaskProperty.IsExpanded),
						Prop<bool>(IsActive, "IsActive", ProjectTaskProperty.IsActive),
						Prop<bool>(IsBarHidden, "IsBarHidden", ProjectTaskProperty.IsBarHidden),
						Prop<bool>(IsMarked, "IsMarked", ProjectTaskProperty.IsMarked),
						Prop<bool>(IsMilestone, "IsMilestone", ProjectTaskProperty.IsMilestone),
						Prop<bool>(IsManual, "IsManual", ProjectTaskProperty.IsManual),
						Prop<string>(Notes, "Notes", ProjectTaskProperty.Notes),
						Prop<decimal>(PercentComplete, "PercentComplete", ProjectTaskProperty.PercentComplete),
						Prop<DateTime?>(Start, "ManualStart", ProjectTaskProperty.Start),
						Prop<string>(TaskName, "TaskName", ProjectTaskProperty.TaskName),
						Prop<string>(DurationText, "ManualDuration", ProjectTaskProperty.DurationText),
						Prop<string>(StartText, "StartText", ProjectTaskProperty.StartText),
						Prop<string>(FinishText, "FinishText", ProjectTaskProperty.FinishText),
						new TypedPropInfo<ProjectTask, ObservableCollectionExtended<ProjectTask>>(Tasks, "Tasks", _storageRetriever, null, false, null, StoragePropsInfo.CopyMethod.Complex),
						new TypedPropInfo<ProjectTask, ProjectTaskDependencyCollection>(Predecessors, "Predecessors", _storageRetriever, null, false, null, StoragePropsInfo.CopyMethod.Complex),
						new TypedPropInfo<ProjectTask, ProjectTaskResourceCollection>(Resources, "Resources", _storageRetriever, null, false, null, StoragePropsInfo.CopyMethod.Complex),
					};

					StoragePropsInfo.FillMap(infos, map);

					InitDefaultStorage();
				}

				private PropInfo Prop<T>(int key, string name, ProjectTaskProperty mappedKey)
				{
					return new TypedPropInfo<ProjectTask, T>(key, name, _storageRetriever, mappedKey);
				}

				internal static Info Instance
				{
					get { return g_instance; }
				}

				private void InitDefaultStorage()
				{
					IMap<int, IPropertyStore> stores = MapsFactory.CreateMapHelper<int, IPropertyStore>();

					// the ids the data items use to refer to one another are only kept
					stores[DataItemId] = new DelegatePropertyStore<ProjectTask, string>(i => i._dataItemId, (i, v) => i._dataItemId = v);
					stores[TaskIds] = new DelegatePropertyStore<ProjectTask, string>(i => i._taskIds, (i, v) => i._taskIds = v);
					stores[DependencyIds] = new DelegatePropertyStore<ProjectTask, string>(i => i._dependencyIds, (i, v) => i._dependencyIds = v);
					stores[ResourceIds] = new DelegatePropertyStore<ProjectTask, string>(i => i._resourceIds, (i, v) => i._resourceIds = v);

					stores[ActualDuration] = new DelegatePropertyStore<ProjectTask, TimeSpan>(
						i => i.ActualDuration.Duration,
						(i, v) => i.ActualDuration = new ProjectDuration(v, i.DurationFormat, i.IsEstimated));
					stores[ActualFinish] = new DelegatePropertyStore<ProjectTask, DateTime?>(i => i.ActualFinish, (i, v) => i.ActualFinish = v);
					stores[ActualStart] = new DelegatePropertyStore<ProjectTask, DateTime?>(i => i.ActualStart, (i, v) => i.ActualStart = v);
					stores[ConstraintDate] = new DelegatePropertyStore<ProjectTask, DateTime?>(i => i.ConstraintDate, (i, v) => i.ConstraintDate = v);
					stores[ConstraintType] = new DelegatePropertyStore<ProjectTask, ProjectTaskConstraintType>(i => i.ConstraintType, (i, v) => i.ConstraintType = v);
					stores[Deadline] = new DelegatePropertyStore<ProjectTask, DateTime?>(i => i.Deadline, (i, v) => i.Deadline = v);
					stores[Duration] = new DelegatePropertyStore<ProjectTask, TimeSpan>(
						i => i.ScheduledDuration.Duration,
						(i, v) => i.ScheduledDuration = new ProjectDuration(v, i.DurationFormat, i.IsEstimated));
					stores[DurationFormat] = new DelegatePropertyStore<ProjectTask, ProjectDurationFormat>(i => i.DurationFormat, (i, v) => i.DurationFormat = v);
					stores[IsEstimated] = new DelegatePropertyStore<ProjectTask, bool>(i => i.IsEstimated, (i, v) => i.IsEstimated = v);
					stores[IsExpanded] = new DelegatePropertyStore<ProjectTask, bool>(i => i.IsExpanded, (i, v) => i.IsExpanded = v);
					stores[IsActive] = new DelegatePropertyStore<ProjectTask, bool>(i => i.IsActive, (i, v) => i.IsActive = v);
					stores[IsBarHidden] = new DelegatePropertyStore<ProjectTask, bool>(i => i.IsBarHidden, (i, v) => i.IsBarHidden = v);
					stores[IsMarked] = new DelegatePropertyStore<ProjectTask, bool>(i => i.IsMarked, (i, v) => i.IsMarked = v);
					stores[IsMilestone] = new DelegatePropertyStore<ProjectTask, bool>(i => i.IsMilestone, (i, v) => i.IsMilestone = v);
					stores[IsManual] = new DelegatePropertyStore<ProjectTask, bool>(i => i.IsManual, (i, v) => i.IsManual = v);
					stores[Notes] = new DelegatePropertyStore<ProjectTask, string>(i => i.Notes, (i, v) => i.Notes = v);
					stores[PercentComplete] = new DelegatePropertyStore<ProjectTask, decimal>(i => i.PercentComplete, (i, v) => i.PercentComplete = v);
					stores[TaskName] = new DelegatePropertyStore<ProjectTask, string>(i => i.TaskName, (i, v) => i.TaskName = v);

					// the start, finish and duration a user typed as text are kept apart from the dates and duration
					stores[Start] = new DelegatePropertyStore<ProjectTask, DateTime?>(
						i => i.IsManual ? i.ManualStart.Value : i.Start,
						(i, v) => { if (v != null) i.Start = v; });
					stores[Finish] = new DelegatePropertyStore<ProjectTask, DateTime?>(
						i => i.IsManual ? i.ManualFinish.Value : i.Finish,
						(i, v) => { if (v != null) i.Finish = v; });
					stores[StartText] = new DelegatePropertyStore<ProjectTask, string>(
						i => i.ManualStart.Type == ManualValueType.Text ? i.ManualStart.Text : null,
						(i, v) => { if (v != null) i.ManualStart = new ManualDateTime(v); });
					stores[FinishText] = new DelegatePropertyStore<ProjectTask, string>(
						i => i.ManualFinish.Type == ManualValueType.Text ? i.ManualFinish.Text : null,
						(i, v) => { if (v != null) i.ManualFinish = new ManualDateTime(v); });
					stores[DurationText] = new DelegatePropertyStore<ProjectTask, string>(
						i => i.ManualDuration.Type == ManualValueType.Text ? i.ManualDuration.Text : null,
						(i, v) => { if (v != null) i.ManualDuration = new ManualProjectDuration(v); });

					stores[Tasks] = new DelegatePropertyStore<ProjectTask, ObservableCollectionExtended<ProjectTask>>(
						i => i.Tasks, (i, v) => { throw new InvalidOperationException("Property is read-only."); }, null);
					stores[Predecessors] = new DelegatePropertyStore<ProjectTask, ProjectTaskDependencyCollection>(
						i => i.Predecessors, (i, v) => { throw new InvalidOperationException("Property is read-only."); }, null);
					stores[Resources] = new DelegatePropertyStore<ProjectTask, ProjectTaskResourceCollection>(
						i => i.Resources, (i, v) => { throw new InvalidOperationException("Property is read-only."); }, null);

					_defaultStorage = new PropertyStorage<ProjectTask, int>(stores, this);
				}

				internal static object GetDataItemInternal(ProjectTask item)
				{
					return item._dataItem;
				}

				internal static void RaisePropertyChangedEvent(ProjectTask item, string propName)
				{
					item.RaisePropertyChangedEvent(propName);
				}
			}
		}

		#endregion StorageProps class
	}
}
