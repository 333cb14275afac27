using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Helper methods of the project model and of the gantt control.
	/// </summary>
	internal static class ProjectUtilities
	{
		#region Member Variables

		/// <summary>
		/// The arguments of a Reset collection change.
		/// </summary>
		internal static readonly NotifyCollectionChangedEventArgs ResetArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);

		#endregion // Member Variables

		#region Durations

		/// <summary>
		/// Returns true for the formats that count elapsed (calendar) time instead of working time.
		/// </summary>
		internal static bool IsElapsed(this ProjectDurationFormat format)
		{
			switch (format)
			{
				case ProjectDurationFormat.ElapsedSeconds:
				case ProjectDurationFormat.ElapsedMinutes:
				case ProjectDurationFormat.ElapsedHours:
				case ProjectDurationFormat.ElapsedDays:
				case ProjectDurationFormat.ElapsedWeeks:
				case ProjectDurationFormat.ElapsedMonths:
				case ProjectDurationFormat.ElapsedPercent:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Returns the elapsed format of the same unit.
		/// </summary>
		internal static ProjectDurationFormat ToElapsed(this ProjectDurationFormat format)
		{
			switch (format)
			{
				case ProjectDurationFormat.Seconds:
					return ProjectDurationFormat.ElapsedSeconds;
				case ProjectDurationFormat.Minutes:
					return ProjectDurationFormat.ElapsedMinutes;
				case ProjectDurationFormat.Hours:
					return ProjectDurationFormat.ElapsedHours;
				case ProjectDurationFormat.Days:
					return ProjectDurationFormat.ElapsedDays;
				case ProjectDurationFormat.Weeks:
					return ProjectDurationFormat.ElapsedWeeks;
				case ProjectDurationFormat.Months:
					return ProjectDurationFormat.ElapsedMonths;
				case ProjectDurationFormat.Percent:
					return ProjectDurationFormat.ElapsedPercent;
				default:
					return format;
			}
		}

		/// <summary>
		/// Returns the working time format of the same unit.
		/// </summary>
		internal static ProjectDurationFormat ToNonElapsed(this ProjectDurationFormat format)
		{
			switch (format)
			{
				case ProjectDurationFormat.ElapsedSeconds:
					return ProjectDurationFormat.Seconds;
				case ProjectDurationFormat.ElapsedMinutes:
					return ProjectDurationFormat.Minutes;
				case ProjectDurationFormat.ElapsedHours:
					return ProjectDurationFormat.Hours;
				case ProjectDurationFormat.ElapsedDays:
					return ProjectDurationFormat.Days;
				case ProjectDurationFormat.ElapsedWeeks:
					return ProjectDurationFormat.Weeks;
				case ProjectDurationFormat.ElapsedMonths:
					return ProjectDurationFormat.Months;
				case ProjectDurationFormat.ElapsedPercent:
					return ProjectDurationFormat.Percent;
				default:
					return format;
			}
		}

		/// <summary>
		/// Returns the given percentage of a time span.
		/// </summary>
		internal static TimeSpan GetPercentageOfTime(TimeSpan time, decimal percent)
		{
			return TimeSpan.FromTicks((long)Math.Round(time.Ticks * percent / 100m));
		}

		internal static TimeSpan GetDuration(DateRange range)
		{
			return range.End - range.Start;
		}

		internal static DateTime Max(DateTime x, DateTime y)
		{
			return x > y ? x : y;
		}

		internal static DateTime Min(DateTime x, DateTime y)
		{
			return x < y ? x : y;
		}

		internal static TimeSpan Min(TimeSpan x, TimeSpan y)
		{
			return x < y ? x : y;
		}

		/// <summary>
		/// Throws when the time is not a time of day (from 0 up to, but not including, 24 hours).
		/// </summary>
		internal static void ValidateTimeOfDay(TimeSpan value)
		{
			if (value.Ticks < 0 || value.Ticks >= TimeSpan.TicksPerDay)
				throw new ArgumentOutOfRangeException("value", value, SR.GetString("LE_InvalidTimeOfDay"));
		}

		#endregion // Durations

		#region Collections

		internal static void AddRange<T>(IList<T> list, IEnumerable<T> items)
		{
			foreach (T item in items)
				list.Add(item);
		}

		/// <summary>
		/// Returns the items without the ones equal (per the comparer) to an earlier one.
		/// </summary>
		internal static IList<T> GetUniqueItems<T>(IEnumerable<T> items, IEqualityComparer<T> comparer)
		{
			HashSet<T> seen = new HashSet<T>(comparer);
			List<T> result = new List<T>();

			foreach (T item in items)
			{
				if (seen.Add(item))
					result.Add(item);
			}

			return result;
		}

		/// <summary>
		/// Writes to the debugger the keys of the items that no column definition has.
		/// </summary>
		[Conditional("DEBUG")]
		internal static void DebugColumnKeys<T>(IEnumerable<T> items, IEnumerable<ProjectColumnDefinition> columns, Func<T, string> keyGetter, string propertyName, string ownerTypeName, string ownerName)
		{
			if (items == null || columns == null)
				return;

			HashSet<string> keys = new HashSet<string>(columns.Select(c => c.Key), Project.KeyCollectionComparer);

			foreach (T item in items)
			{
				string key = keyGetter(item);

				if (key != null && !keys.Contains(key))
					Debug.WriteLine(string.Format("The '{0}' of {1} '{2}' holds the key '{3}' that no column definition has.", propertyName, ownerTypeName, ownerName, key));
			}
		}

		internal static void GetListManagerErrors<TViewItem, TMappingKey>(ProjectListManager<TViewItem, TMappingKey> listManager, List<DataErrorInfo> errors) where TViewItem : class
		{
			if (listManager != null)
				listManager.GetErrors(errors);
		}

		#endregion // Collections

		#region Columns

		/// <summary>
		/// Adds a definition for each property of a task that the task grid can show.
		/// </summary>
		internal static void AddBuiltInTaskColumns(IList<ProjectColumnDefinition> columns)
		{
			foreach (PropertyInfo property in typeof(IProjectTask).GetProperties())
			{
				if (property.GetIndexParameters().Length > 0 || property.Name == "Project" || property.Name == "Tasks")
					continue;

				ProjectColumnDefinition definition = new ProjectColumnDefinition();
				definition.Key = property.Name;
				definition.DataType = property.PropertyType;
				definition.IsCustom = false;

				if (!property.CanWrite)
					definition.IsReadOnly = true;

				columns.Add(definition);
			}
		}

		internal static ProjectColumnDefinition GetTaskColumn(Project project, string key)
		{
			ProjectColumnDefinition definition = null;

			if (project != null)
				project.AllTaskColumns.TryGetItem(key, out definition);

			return definition;
		}

		/// <summary>
		/// Returns whether the value of the column may be edited (for the task, when one is given).
		/// </summary>
		internal static bool CanEditColumn(Project project, ProjectTableGrid grid, ProjectViewProviderBase viewProvider, ProjectColumnDefinition column, IProjectTask task)
		{
			if (project == null || column == null || project.IsReadOnly)
				return false;

			if (task != null && task.IsReadOnly)
				return false;

			if (ResolveColumnSettingWithDefault(s => s.IsReadOnly, null, grid, false, column, d => d.IsReadOnly))
				return false;

			ProjectTaskProperty property;

			if (!column.IsCustom && Enum.TryParse(column.Key, true, out property) && !project.IsEditingAllowed(property))
				return false;

			return true;
		}

		/// <summary>
		/// Returns the first value the settings give for the column: the grid's settings for the column key, the default
		/// settings of the table, the default settings of the grid, then the column definition.
		/// </summary>
		internal static T ResolveColumnSetting<T>(Func<ProjectColumnSettingsBase, T> settingGetter, ProjectColumn tableColumn, ProjectTableGrid grid, ProjectColumnDefinition definition, Func<ProjectColumnDefinition, T> definitionSettingGetter)
		{
			string key = tableColumn != null ? tableColumn.Key : definition != null ? definition.Key : null;
			EqualityComparer<T> comparer = EqualityComparer<T>.Default;
			T value;

			if (grid != null)
			{
				ProjectKeyedColumnSettings keyedSettings;
				var columnSettings = grid.ColumnSettings;

				if (key != null && columnSettings != null && columnSettings.TryGetItem(key, out keyedSettings) && keyedSettings != null)
				{
					value = settingGetter(keyedSettings);

					if (!comparer.Equals(value, default(T)))
						return value;
				}

				ProjectTable table = grid.ProjectTable;

				if (table != null && table.DefaultColumnSettings != null)
				{
					value = settingGetter(table.DefaultColumnSettings);

					if (!comparer.Equals(value, default(T)))
						return value;
				}

				if (grid.DefaultColumnSettings != null)
				{
					value = settingGetter(grid.DefaultColumnSettings);

					if (!comparer.Equals(value, default(T)))
						return value;
				}
			}

			if (definition != null && definitionSettingGetter != null)
				return definitionSettingGetter(definition);

			return default(T);
		}

		internal static T ResolveColumnSettingWithDefault<T>(Func<ProjectColumnSettingsBase, T?> settingGetter, ProjectColumn tableColumn, ProjectTableGrid grid, T defaultValue, ProjectColumnDefinition definition, Func<ProjectColumnDefinition, T?> definitionSettingGetter) where T : struct
		{
			return ResolveColumnSetting(settingGetter, tableColumn, grid, definition, definitionSettingGetter).GetValueOrDefault(defaultValue);
		}

		/// <summary>
		/// Has the grid create the cells of the column's rows again.
		/// </summary>
		internal static void ResetPanelRows(Column column, bool releaseRows)
		{
			if (column != null)
				column.ResetPanelRows(releaseRows);
		}

		/// <summary>
		/// Returns a binding of a cell's TextBlock style: <paramref name="manualStyle"/> when the value of the column is text
		/// the user typed (not a date or a duration), else <paramref name="style"/>.
		/// </summary>
		internal static Binding CreateManualTextBlockBinding(string key, Style manualStyle, Style style)
		{
			return new Binding(key) { Converter = new ManualTextBlockStyleConverter(manualStyle, style) };
		}

		private class ManualTextBlockStyleConverter : IValueConverter
		{
			private readonly Style _manualStyle;
			private readonly Style _style;

			internal ManualTextBlockStyleConverter(Style manualStyle, Style style)
			{
				_manualStyle = manualStyle;
				_style = style;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				bool isText = value is ManualDateTime && ((ManualDateTime)value).Type == ManualValueType.Text
					|| value is ManualProjectDuration && ((ManualProjectDuration)value).Type == ManualValueType.Text;

				return (isText ? _manualStyle : null) ?? _style;
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				throw new NotSupportedException();
			}
		}

		#endregion // Columns

		#region Tasks

		/// <summary>
		/// Makes active each of the tasks whose IsActive may be edited.
		/// </summary>
		internal static void ForceActive(IEnumerable<IProjectTask> tasks, Project project, ProjectTableGrid grid, ProjectViewProviderBase viewProvider)
		{
			ProjectColumnDefinition column = GetTaskColumn(project, "IsActive");

			foreach (IProjectTask task in tasks)
			{
				if (!task.IsActive && CanEditColumn(project, grid, viewProvider, column, task))
					task.IsActive = true;
			}
		}

		internal static IEnumerable<ProjectTask> GetAncestorTasksOnly(IEnumerable<IProjectTask> tasks, bool ignoreProjectSummary)
		{
			bool containsRoot;
			return GetAncestorTasksOnly(tasks, out containsRoot, ignoreProjectSummary);
		}

		/// <summary>
		/// Returns the tasks none of whose ancestors is among the tasks (the project summary is left out when
		/// <paramref name="ignoreProjectSummary"/> is true).
		/// </summary>
		internal static IEnumerable<ProjectTask> GetAncestorTasksOnly(IEnumerable<IProjectTask> tasks, out bool containsRoot, bool ignoreProjectSummary)
		{
			HashSet<ProjectTask> set = new HashSet<ProjectTask>(tasks.OfType<ProjectTask>());
			List<ProjectTask> result = new List<ProjectTask>();

			containsRoot = set.Any(t => t.IsProjectRoot);

			if (ignoreProjectSummary)
				set.RemoveWhere(t => t.IsProjectRoot);

			foreach (ProjectTask task in set)
			{
				bool hasAncestor = false;

				for (ProjectTask parent = task.Parent; parent != null && !hasAncestor; parent = parent.Parent)
					hasAncestor = set.Contains(parent);

				if (!hasAncestor)
					result.Add(task);
			}

			return GetSortedTasks(result, true).ToList();
		}

		internal static ProjectTaskDependencyCollection GetDependenciesIfAllocated(IProjectTask task, bool predecessors)
		{
			ProjectTask projectTask = task as ProjectTask;

			return projectTask != null ? projectTask.GetDependenciesIfAllocated(predecessors) : null;
		}

		internal static bool HasDependencies(IProjectTask task, bool predecessors)
		{
			ProjectTaskDependencyCollection dependencies = GetDependenciesIfAllocated(task, predecessors);

			return dependencies != null && dependencies.Count > 0;
		}

		/// <summary>
		/// Returns the placeholder states of a manual task: which of its start, finish and duration are not set.
		/// </summary>
		internal static ProjectTaskStates GetPlaceholderState(IProjectTask task)
		{
			ProjectTaskStates states = ProjectTaskStates.None;

			if (task == null || !task.IsManual)
				return states;

			if (task.ManualStart.Value == null)
				states |= ProjectTaskStates.PlaceholderStart;

			if (task.ManualFinish.Value == null)
				states |= ProjectTaskStates.PlaceholderFinish;

			if (task.ManualDuration.Value == null)
				states |= ProjectTaskStates.PlaceholderDuration;

			if (task.IsPlaceholder)
				states |= ProjectTaskStates.Placeholder;

			return states;
		}

		/// <summary>
		/// Returns the tasks in outline order (top to bottom), or the reverse order.
		/// </summary>
		internal static IEnumerable<ProjectTask> GetSortedTasks(IEnumerable<ProjectTask> tasks, bool topToBottom)
		{
			List<ProjectTask> list = new List<ProjectTask>(tasks);
			list.Sort(CompareOutlinePosition);

			if (!topToBottom)
				list.Reverse();

			return list;
		}

		private static int CompareOutlinePosition(ProjectTask x, ProjectTask y)
		{
			List<int> pathX = GetOutlinePath(x);
			List<int> pathY = GetOutlinePath(y);

			for (int i = 0, count = Math.Min(pathX.Count, pathY.Count); i < count; i++)
			{
				int result = pathX[i].CompareTo(pathY[i]);

				if (result != 0)
					return result;
			}

			return pathX.Count.CompareTo(pathY.Count);
		}

		private static List<int> GetOutlinePath(ProjectTask task)
		{
			List<int> path = new List<int>();

			for (; task != null && task.Parent != null; task = task.Parent)
				path.Insert(0, task.Index);

			return path;
		}

		/// <summary>
		/// Returns the task whose row shows the given task: the outermost collapsed summary above it, or the task itself.
		/// </summary>
		internal static IProjectTask GetUncollapsedTask(IProjectTask task, ProjectView view)
		{
			ProjectTask projectTask = task as ProjectTask;

			if (projectTask == null)
				return task;

			IProjectTask result = task;

			for (ProjectTask parent = projectTask.Parent; parent != null; parent = parent.Parent)
			{
				if (!parent.IsExpanded)
					result = parent;
			}

			return result;
		}

		#endregion // Tasks

		#region Task bars

		internal static AllowedGanttTaskDragAreaTypes GetAllowableTaskDragStates(GanttTaskDragAreaType areaType)
		{
			switch (areaType)
			{
				case GanttTaskDragAreaType.ResizeTaskBarEnd:
					return AllowedGanttTaskDragAreaTypes.ResizeTaskBarEnd;
				case GanttTaskDragAreaType.ChangePercentComplete:
					return AllowedGanttTaskDragAreaTypes.ChangePercentComplete;
				default:
					return AllowedGanttTaskDragAreaTypes.MoveTaskBar;
			}
		}

		internal static AllowedGanttTaskDragAreaTypes GetAllowableTaskDragStates(GanttTaskDependencyDragAreaType areaType)
		{
			return areaType == GanttTaskDependencyDragAreaType.Start ? AllowedGanttTaskDragAreaTypes.StartLink : AllowedGanttTaskDragAreaTypes.FinishLink;
		}

		/// <summary>
		/// Returns what the user may drag on the element that shows (a part of) the task, per the task settings.
		/// </summary>
		internal static AllowedGanttTaskDragAreaTypes GetAllowableTaskDragStates(IProjectTask task, GanttTaskPresenterBase presenter)
		{
			ProjectTask projectTask = task as ProjectTask;
			Project project = task != null ? task.Project : null;

			if (projectTask == null || project == null || project.IsReadOnly || task.IsReadOnly)
				return AllowedGanttTaskDragAreaTypes.None;

			AllowedGanttTaskDragAreaTypes result = AllowedGanttTaskDragAreaTypes.None;

			if (presenter is GanttTaskDeadlinePresenter)
			{
				if (ResolveTaskSetting(projectTask, s => s.AllowDragDeadline, true))
					result |= AllowedGanttTaskDragAreaTypes.MoveTaskBar;

				return result;
			}

			if (presenter is GanttTaskSlackPresenter)
				return result;

			bool allowPercentComplete = !task.IsSummary && ResolveTaskSetting(projectTask, s => s.AllowDragPercentComplete, true);

			if (presenter is GanttTaskProgressPresenter)
				return allowPercentComplete ? AllowedGanttTaskDragAreaTypes.ChangePercentComplete : result;

			if (task.IsMilestone)
			{
				if (ResolveTaskSetting(projectTask, s => s.AllowDragMilestone, true))
					result |= AllowedGanttTaskDragAreaTypes.MoveTaskBar;
			}
			else if (task.IsSummary)
			{
				if (IsSummaryDragAllowed(projectTask, ResolveTaskSetting(projectTask, s => s.AllowDragSummary)))
					result |= AllowedGanttTaskDragAreaTypes.MoveTaskBar;

				if (IsSummaryDragAllowed(projectTask, ResolveTaskSetting(projectTask, s => s.AllowResizeSummary)))
					result |= AllowedGanttTaskDragAreaTypes.ResizeTaskBarEnd;
			}
			else
			{
				if (ResolveTaskSetting(projectTask, s => s.AllowDragTask, true))
					result |= AllowedGanttTaskDragAreaTypes.MoveTaskBar;

				if (ResolveTaskSetting(projectTask, s => s.AllowResizeTask, true))
					result |= AllowedGanttTaskDragAreaTypes.ResizeTaskBarEnd;

				if (allowPercentComplete)
					result |= AllowedGanttTaskDragAreaTypes.ChangePercentComplete;
			}

			return result | AllowedGanttTaskDragAreaTypes.StartLink | AllowedGanttTaskDragAreaTypes.FinishLink;
		}

		private static bool IsSummaryDragAllowed(ProjectTask task, AllowDragSummaryTask? setting)
		{
			switch (setting ?? AllowDragSummaryTask.ManualOnly)
			{
				case AllowDragSummaryTask.Always:
					return true;
				case AllowDragSummaryTask.Never:
					return false;
				default:
					return task.IsManual;
			}
		}

		private static bool ResolveTaskSetting(ProjectTask task, Func<ProjectTaskSettings, bool?> getter, bool defaultValue)
		{
			return ResolveTaskSetting<bool>(task, getter) ?? defaultValue;
		}

		private static T? ResolveTaskSetting<T>(ProjectTask task, Func<ProjectTaskSettings, T?> getter) where T : struct
		{
			T? value = task.TaskSettings != null ? getter(task.TaskSettings) : null;

			if (value == null && task.Project != null && task.Project.TaskSettings != null)
				value = getter(task.Project.TaskSettings);

			return value;
		}

		#endregion // Task bars

		#region Layout

		internal static Size GetDesiredSize(UIElement element)
		{
			return element == null || element.Visibility == Visibility.Collapsed ? new Size() : element.DesiredSize;
		}

		/// <summary>
		/// Returns the union of two rects, either of which may be empty.
		/// </summary>
		internal static Rect Union(Rect x, Rect y)
		{
			if (x.IsEmpty)
				return y;

			if (y.IsEmpty)
				return x;

			x.Union(y);
			return x;
		}

		/// <summary>
		/// Cuts the rect horizontally to the extent; returns false when nothing of it is left.
		/// </summary>
		internal static bool TryConstrainRectHorizontal(ItemPosition extent, ref Rect rect)
		{
			double start = Math.Max(rect.Left, extent.Start);
			double end = Math.Min(rect.Right, extent.Start + extent.Extent);

			if (end < start)
				return false;

			rect.X = start;
			rect.Width = end - start;
			return true;
		}

		#endregion // Layout

		#region Serialization

		/// <summary>
		/// Parses the xml written by <see cref="PropValToXml"/> into a value of the stored property.
		/// </summary>
		internal static T PropValFromString<T>(StoragePropsInfo info, int propertyKey, string xml)
		{
			VerifyPropType<T>(info, propertyKey);

			if (string.IsNullOrEmpty(xml))
				return default(T);

			return (T)GetSerializer(typeof(T)).ParseXml(xml);
		}

		/// <summary>
		/// Writes the value of a stored property as xml.
		/// </summary>
		internal static string PropValToXml<T>(StoragePropsInfo info, int propertyKey, T value)
		{
			VerifyPropType<T>(info, propertyKey);

			if (value == null)
				return null;

			return GetSerializer(typeof(T)).SaveAsXml(value);
		}

		private static void VerifyPropType<T>(StoragePropsInfo info, int propertyKey)
		{
			StoragePropsInfo.PropInfo prop = info.Props[propertyKey];

			if (prop == null || !prop.ValueType.IsAssignableFrom(typeof(T)))
				throw new ArgumentException("propertyKey");
		}

		// a type that needs more than its public properties written gives its serializer through
		// a nested SerializationInfo class with a static GetSerializer method
		private static ObjectSerializer GetSerializer(Type type)
		{
			Type infoType = type.GetNestedType("SerializationInfo", BindingFlags.Public | BindingFlags.NonPublic);
			MethodInfo getter = infoType != null ? infoType.GetMethod("GetSerializer", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) : null;

			if (getter != null)
				return (ObjectSerializer)getter.Invoke(null, null);

			ObjectSerializer serializer = new ObjectSerializer(new AttributeValueParser());
			serializer.RegisterReflectionSerializationInfo(type);
			return serializer;
		}

		#endregion // Serialization

		#region DisposableAction class

		/// <summary>
		/// Runs an action when disposed (once).
		/// </summary>
		internal class DisposableAction : IDisposable
		{
			private Action _action;

			internal DisposableAction(Action action)
			{
				_action = action;
			}

			public void Dispose()
			{
				Action action = _action;
				_action = null;

				if (action != null)
					action();
			}
		}

		#endregion // DisposableAction class

		#region EmptyDisposable class

		/// <summary>
		/// A disposable that does nothing.
		/// </summary>
		internal class EmptyDisposable : IDisposable
		{
			internal static readonly EmptyDisposable Instance = new EmptyDisposable();

			private EmptyDisposable()
			{
			}

			public void Dispose()
			{
			}
		}

		#endregion // EmptyDisposable class
	}
}
