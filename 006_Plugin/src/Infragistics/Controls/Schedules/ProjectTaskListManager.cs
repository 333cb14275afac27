/*
 * Binds project tasks to a data source, where each task view item maps back to its DataItem. When
 * this manager's List changes, the existing TaskTreeManager is disposed before base processing.
 * After that processing, a new tree is built from Items and the project's RootTaskDataItemId,
 * unless the list is now null or holds ProjectTask instances, which throws. Value-change listeners
 * on three property stores, together with committed store updates, are forwarded to the tree
 * manager while one exists. Each accessor verification gives two unmapped bool stores a false
 * default and recaches the keys of properties whose data comes from the data source. Mapping
 * validation requires two of Start, Finish and Duration, or all three when IsManual is mapped.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Infragistics.Collections;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	internal class ProjectTaskListManager : ProjectListManager<ProjectTask, ProjectTaskProperty>
	{
		#region Member Variables

		/// <summary>
		/// Owning project; it supplies RootTaskDataItemId when the tree is rebuilt.
		/// </summary>
		internal readonly ListBackedProject _listProject;
		/// <summary>
		/// Stays null until a list is bound, and is replaced on every List change.
		/// </summary>
		private TaskTreeManager _taskTreeManager;
		/// <summary>
		/// Rebuilt by InitMappedProps on each VerifyFieldValueAccessors; it is null before the
		/// first verification.
		/// </summary>
		internal int[] _mappedProps;
		#endregion //Member Variables

		#region Constructor
		internal ProjectTaskListManager(ListBackedProject project)
			:
			base(ProjectTask.StorageProps.Info.Instance, ii => ii.DataItem)
		{
			CoreUtilities.ValidateNotNull(project);
			_listProject = project;
		} 
		#endregion //Constructor

		#region Base class overrides

		#region MinimumRequiredFields
		internal override ProjectTaskProperty[] MinimumRequiredFields
		{
			get
			{
				// A new array is built on every read; it includes the enum's default (zero) value
				// alongside the named properties.
				return new ProjectTaskProperty[] 
				{ 
					default(ProjectTaskProperty),
					ProjectTaskProperty.ConstraintDate,
					ProjectTaskProperty.ConstraintType,
					// Even if not mapped (e.g. because the Duration is required), we still need
					// to request DurationFormat because when the TaskTreeMgr caches the field accessor value, 
					// we need DurationFormat mapped as an int, not as double (otherwise an exception is thrown when
					// trying to cast from double to the duration format enum).
					ProjectTaskProperty.DurationFormat,
					ProjectTaskProperty.Tasks
				};
			}
		}
		#endregion //MinimumRequiredFields

		#region CommitPendingStoreUpdates
		public override void CommitPendingStoreUpdates(ProjectTask item)
		{
			base.CommitPendingStoreUpdates(item);

			// With no bound list there is no tree, so only the base commit happens.
			if (null != _taskTreeManager)
				_taskTreeManager.CommitPendingUpdates(item);
		}
		#endregion //CommitPendingStoreUpdates

		#region CreateViewItemFactory
		protected override IViewItemFactory<ProjectTask> CreateViewItemFactory(IFieldValueAccessor idField)
		{
			return new ProjectTaskItemManager(this, this.PropertyStorage, idField, this.ListEventListener);
		}
		#endregion //CreateViewItemFactory

		#region GetDefaultPropertyMapppingCandidates
		protected override IEnumerable<string> GetDefaultPropertyMapppingCandidates(ProjectTaskProperty key)
		{
			// The candidate is the enum member's name, for example ProjectTaskProperty.Start gives
			// "Start".
			return new string[] { key.ToString() };
		}
		#endregion //GetDefaultPropertyMapppingCandidates

		#region OnPropertyStorageCreated
		protected override void OnPropertyStorageCreated()
		{
			base.OnPropertyStorageCreated(); 

			// Each listener carries a store index and is attached to the store at that index, so
			// value changes in those stores reach OnValueChanged.
			var listeners = new List<PropertyValueChangeListener>() 
			{ 
				new PropertyValueChangeListener(this, 1),
				new PropertyValueChangeListener(this, 3),
				new PropertyValueChangeListener(this, 2),
			};

			var stores = this.PropertyStorage.PropertyStores;

			foreach (var listener in listeners)
				((ISupportValueChangeNotifications<ProjectTask>)stores[listener._prop]).AddListener(listener);

		}
		#endregion //OnPropertyStorageCreated

		#region OnSubObjectPropertyChanged
		internal override void OnSubObjectPropertyChanged(object sender, string propName, object extraInfo)
		{
			bool forceTree = false;
			// A rebuild is triggered only by this manager's own List change, not by sub-objects.
			if (this == sender)
			{
				switch (propName)
				{
					case "List":
						//Re-build the tree
						forceTree = true;
						if (null != _taskTreeManager)
						{
							// The old tree is disposed before base processing, so it no longer
							// reacts to the new list.
							_taskTreeManager.Dispose(true);
							_taskTreeManager = null;
						}
						break;
				}
			}

			base.OnSubObjectPropertyChanged(sender, propName, extraInfo);

			// The rebuild runs after base processing so Items reflects the new list; if the list
			// was cleared, no tree is built.
			if (forceTree && this.HasList)
			{
				if (this.IsListViewItemsList)
					throw new InvalidOperationException("You cannot bind to ProjectTask instances. Instead you should directly populate the Project's RootTask's Tasks collection.");

				var project = _listProject;
				_taskTreeManager = new TaskTreeManager(this, project, this.Items, project.RootTaskDataItemId);
				_taskTreeManager.PopulateTree();
			}
		}
		#endregion //OnSubObjectPropertyChanged

		
		#region ValidateInterdependentPropertyMappings
		
		// Data Error support
		internal override void ValidateInterdependentPropertyMappings(List<DataErrorInfo> errors)
		{
			base.ValidateInterdependentPropertyMappings(errors);

			string errorText = null;

			ProjectTaskProperty[] properties = new ProjectTaskProperty[] { ProjectTaskProperty.Start, ProjectTaskProperty.Finish, ProjectTaskProperty.Duration };

			List<ProjectTaskProperty> mappedProps = new List<ProjectTaskProperty>();
			// Fills mappedProps with whichever of the three properties are mapped.
			this.HasMappedFields(properties, false, false, null, mappedProps);

			// Example: IsManual mapped with only Start and Finish gives a count of 2, below 3, so
			// an error results; IsManual unmapped with only Start gives 1, below 2, which also
			// errors.
			if (this.HasMappedField(ProjectTaskProperty.IsManual,false,false))
			{
				// IsManual property is mapped, all start, finish and duration is required.
				if (mappedProps.Count < 3)
				{
					errorText = "When IsManual property is mapped, all three of the " +
						ScheduleUtilities.BuildList(properties, ",", null) + " fields are required in the data source.";
				}
			}
			else
			{
				// IsManual property is not mapped, at least two of start, finish and duration is required.
				if (mappedProps.Count < 2)
				{
					errorText = "At least two of the " +
						ScheduleUtilities.BuildList(properties, ",", null) + " fields are required in the data source.";
				}
			}
			
			if(errorText != null)
			{
				// At most one blocking error is added per validation, whichever rule failed.
				DataErrorInfo error = ScheduleUtilities.CreateBlockingFromId(null, "LE_AppConfigError");
				error.DiagnosticText = errorText;
				errors.Add(error);

			}
		}
		#endregion // ValidateInterdependentPropertyMappings

		#region VerifyFieldValueAccessors
		protected override void VerifyFieldValueAccessors()
		{
			base.VerifyFieldValueAccessors();

			// Unmapped stores get a dictionary-backed store defaulting to false; stores with a
			// field accessor are left alone.
			this.ChangeDefaultValueIfFieldNotMapped<bool>(19, false);
			this.ChangeDefaultValueIfFieldNotMapped<bool>(14, false);

			// Cache the props that are mapped 
			InitMappedProps();
		}

		private void ChangeDefaultValueIfFieldNotMapped<TValue>(int prop, TValue defaultValue)
		{

			var store = this.PropertyStorage;
			var pstores = store != null ? store.PropertyStores : null;

			if (pstores != null)
			{
				// The as cast plus the FieldAccessor check means only wrapper stores without a
				// mapped field are replaced.
				var prop_store = pstores[prop] as ProjectTaskListManager.PropertyStoreWrapper<TValue>;

				// If it is not a prop storage store anymore, something is wrong, so just ignore it.
				if (prop_store != null&& prop_store.FieldAccessor == null)
				{
					DictionaryPropertyStoreWithDefaultValue<ProjectTask, TValue> new_store = new DictionaryPropertyStoreWithDefaultValue<ProjectTask, TValue>(defaultValue); 
					prop_store.ReInitializeInternalStore(new_store);
				}
			}
		}	
		#endregion //VerifyFieldValueAccessors

		#endregion //Base class overrides

		#region Methods

		private void InitMappedProps()
		{
			var pstore = this.PropertyStorage.PropertyStores;
			// Goes over every store index, keeps wrapper stores that have prop info and whose data
			// comes from the data source, and collects their property keys.
			_mappedProps = pstore
				.Select(prop => new { prop = prop, ss = pstore[prop] as ProjectTaskListManager.PropertyStoreWrapperBase })
				.Where(a => a.ss != null && a.ss.PropInfo != null && a.ss.DoesDataComeFromDataSource == true)
				.Select(a => a.ss.PropInfo._key).ToArray();

		}


		#endregion //Methods
		#region PropertyValueChangeListener
		private class PropertyValueChangeListener : IValueChangeListener<ProjectTask>
		{
			#region Member Variables

			/// <summary>
			/// A weak reference keeps the listener from holding the manager alive; once the manager
			/// is collected, the reference is dropped and later calls do nothing.
			/// </summary>
			private WeakReference _manager;
			internal readonly int _prop;
			#endregion //Member Variables

			#region Constructor
			internal PropertyValueChangeListener(ProjectTaskListManager manager, int prop)
			{
				_manager = new WeakReference(manager);
				_prop = prop;
			}

			#endregion //Constructor

			#region IValueChangeListener<ProjectTask> Members

			public void OnValueChanged(ProjectTask task)
			{
				var manager = _manager != null ? (ProjectTaskListManager)CoreUtilities.GetWeakReferenceTargetSafe(_manager) : null;

				if (manager != null)
				{
					// Changes arriving while no tree exists are ignored.
					if (manager._taskTreeManager != null)
						manager._taskTreeManager.ProcessDataSourceIdsPropChange(task, _prop);
				}
				else
				{
					_manager = null;
				}
			}

			#endregion
		} 
		#endregion //PropertyValueChangeListener

		#region EnqueuePendingUpdate

		/// <summary>
		/// Internal entry point that forwards to the base EnqueuePendingUpdate without adding
		/// anything.
		/// </summary>
		internal void EnqueuePendingUpdate(ProjectTask item)
		{
			base.EnqueuePendingUpdate(item);
		}


		#endregion // EnqueuePendingUpdate
	}
}
