#region Using directives

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Editors;




#endregion // Using directives

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Tooltip class used when the mouse hovers over the start or finish of a task in the <see cref="XamGantt"/>.
	/// </summary>
	public class GanttTaskToolTipPresenterBase : System.Windows.Controls.Control, Infragistics.IPropertyChangeListener, Infragistics.ITypedPropertyChangeListener<object, string>
	{
		#region TaskStates

		/// <summary>
		/// Identifies the <see cref="TaskStates"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty TaskStatesProperty = Infragistics.DependencyPropertyUtilities.Register("TaskStates",
					typeof(Infragistics.Controls.Schedules.ProjectTaskStates), typeof(GanttTaskToolTipPresenterBase),
					Infragistics.DependencyPropertyUtilities.CreateMetadata( Infragistics.Controls.Schedules.ProjectTaskStates.None, OnTaskStatesChanged ));
		#endregion //TaskStates		
        	
		#region Task
		private Infragistics.Controls.Schedules.IProjectTask _task;
		/// <summary>
		/// Identifies the <see cref="Task"/> dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty TaskProperty = Infragistics.DependencyPropertyUtilities.Register("Task",
					typeof(Infragistics.Controls.Schedules.IProjectTask), typeof(GanttTaskToolTipPresenterBase),
					Infragistics.DependencyPropertyUtilities.CreateMetadata( default(Infragistics.Controls.Schedules.IProjectTask), OnTaskChanged ));
		#endregion //Task		
        
		#region Constructor
		/// <summary>
		/// Creates an instance of the <see cref="GanttTaskToolTipPresenterBase"/>
		/// </summary>
		protected GanttTaskToolTipPresenterBase()
		{
			
		}
		#endregion Constructor

		#region Event Handlers
		private static void OnTaskChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			GanttTaskToolTipPresenterBase instance = (GanttTaskToolTipPresenterBase)d;
			Infragistics.Controls.Schedules.ScheduleUtilities.ManageListenerHelperObj<Infragistics.Controls.Schedules.IProjectTask>(ref instance._task, e.NewValue as Infragistics.Controls.Schedules.IProjectTask, instance, true);
			instance.InvalidateMeasure();
		}
		private static void OnTaskStatesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTaskToolTipPresenterBase instance = (GanttTaskToolTipPresenterBase)d;
			instance.OnTaskStatesChanged((Infragistics.Controls.Schedules.ProjectTaskStates)e.OldValue, (Infragistics.Controls.Schedules.ProjectTaskStates)e.NewValue);
		}
		#region OnTaskStatesChanged
		/// <summary>
		/// Called when <see cref="TaskStates"/> changes.
		/// </summary>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		internal virtual void OnTaskStatesChanged(Infragistics.Controls.Schedules.ProjectTaskStates oldValue, Infragistics.Controls.Schedules.ProjectTaskStates newValue)
		{
			this.InvalidateMeasure();
		}
		#endregion // OnTaskStatesChanged
		#endregion // Event Handlers

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating which <see cref="ProjectTaskStates">states</see>
		/// are different between the queried task and the pointedTask.
		/// </summary>
		public Infragistics.Controls.Schedules.ProjectTaskStates TaskStates
		{
			get
			{
				return (Infragistics.Controls.Schedules.ProjectTaskStates)this.GetValue(Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase.TaskStatesProperty);
			}
			set
			{
				this.SetValue(Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase.TaskStatesProperty, value);
			}
		}

		/// <summary>
		/// Gets the task the tooltip pertains to.
		/// </summary>
		public Infragistics.Controls.Schedules.IProjectTask Task
		{
			get
			{
				return _task;
			}
			set
			{
				this.SetValue(Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase.TaskProperty, value);
			}
		}
		#endregion // Properties

		#region Methods

		#region Methods for All Panel Types

		#region OnSubObjectPropertyChanged

		/// <summary>
		/// Called when a sub-object property changes.
		/// </summary>
		/// <param name="dataItem">
		/// The instance of data whose property changed.
		/// </param>
		/// <param name="property">
		/// The name of the property that changed.
		/// </param>
		/// <param name="extraInfo">
		/// Extra information about the property change.
		/// </param>
		internal virtual void OnSubObjectPropertyChanged(object dataItem, string property, object extraInfo)
		{
		}
		#endregion // OnSubObjectPropertyChanged

		void Infragistics.ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
		{
			this.OnSubObjectPropertyChanged(dataItem, property, extraInfo);
		}

		#endregion // Methods for All Panel Types

		#endregion // Methods

	}
	/// <summary>
	/// Tooltip class used when the mouse hovers over the start or finish of a task in the <see cref="XamGantt"/>.
	/// </summary>
	public class GanttTaskDeadlineToolTipPresenter : Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of the <see cref="GanttTaskDeadlineToolTipPresenter"/>
		/// </summary>
		public GanttTaskDeadlineToolTipPresenter() : base()
		{
			this.DefaultStyleKey = typeof(GanttTaskDeadlineToolTipPresenter);
		}
		#endregion //Constructor
	}

	/// <summary>
	/// Tooltip class used when the mouse hovers over the start or finish of a task in the <see cref="XamGantt"/>.
	/// </summary>
	public class GanttMilestoneTaskToolTipPresenter : Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of the <see cref="GanttMilestoneTaskToolTipPresenter"/>
		/// </summary>
		public GanttMilestoneTaskToolTipPresenter()
			: base()
		{
			this.DefaultStyleKey = typeof(GanttMilestoneTaskToolTipPresenter);
		}
		#endregion //Constructor
	}

	/// <summary>
	/// Tooltip for the progress region of a task.
	/// </summary>
	public class GanttTaskProgressToolTipPresenter : Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of the <see cref="GanttTaskProgressToolTipPresenter"/>
		/// </summary>
		public GanttTaskProgressToolTipPresenter()
			: base()
		{
			this.DefaultStyleKey = typeof(GanttTaskProgressToolTipPresenter);
		}
		#endregion //Constructor
	}

	/// <summary>
	/// Tooltip class used when the mouse hovers over the a normal (non slack or summary) task in the <see cref="XamGantt"/>.
	/// </summary>
	public class GanttNormalTaskToolTipPresenter : Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of the <see cref="GanttNormalTaskToolTipPresenter"/>
		/// </summary>
		public GanttNormalTaskToolTipPresenter() : base()
		{
			this.DefaultStyleKey = typeof(GanttNormalTaskToolTipPresenter);
		}
		#endregion //Constructor

	}

	/// <summary>
	/// Tooltip class used when the mouse hovers over the slack shape for a task in the <see cref="XamGantt"/>.
	/// </summary>
	public class GanttTaskSlackToolTipPresenter : Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of the <see cref="GanttTaskSlackToolTipPresenter"/>
		/// </summary>
		public GanttTaskSlackToolTipPresenter()
			: base()
		{
			this.DefaultStyleKey = typeof(GanttTaskSlackToolTipPresenter);
		}
		#endregion //Constructor
	}

	/// <summary>
	/// Tooltip class used when the mouse hovers over the a summary task in the <see cref="XamGantt"/>.
	/// </summary>
	public class GanttSummaryTaskToolTipPresenter : Infragistics.Controls.Schedules.Primitives.GanttTaskToolTipPresenterBase
	{
		#region Members
		private bool _recalculateDifferences = true;
		private Infragistics.Controls.Schedules.IProjectTask _lastTask;
		#endregion // Members

		#region HasDurationDifference

		private static readonly System.Windows.DependencyPropertyKey HasDurationDifferencePropertyKey =
			Infragistics.DependencyPropertyUtilities.RegisterReadOnly("HasDurationDifference",
			typeof(bool), typeof(GanttSummaryTaskToolTipPresenter),
			Infragistics.KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the <see cref="HasDurationDifference" /> dependency property
		/// </summary>
		public static readonly DependencyProperty HasDurationDifferenceProperty = Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasDurationDifferencePropertyKey.DependencyProperty;

		/// <summary>
		/// Gets a boolean indicating whether there is a difference between the 
		/// manual duration and the calculated duration.
		/// </summary>
		public bool HasDurationDifference
		{
			get
			{
				return (bool)this.GetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasDurationDifferenceProperty);
			}
			private set
			{
				this.SetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasDurationDifferencePropertyKey, value);
			}
		}

		#endregion //HasDurationDifference	
    
		#region HasFinishDifference

		private static readonly System.Windows.DependencyPropertyKey HasFinishDifferencePropertyKey =
			Infragistics.DependencyPropertyUtilities.RegisterReadOnly("HasFinishDifference",
			typeof(bool), typeof(GanttSummaryTaskToolTipPresenter),
			Infragistics.KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the <see cref="HasFinishDifference" /> dependency property
		/// </summary>
		public static readonly DependencyProperty HasFinishDifferenceProperty = Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasFinishDifferencePropertyKey.DependencyProperty;

		/// <summary>
		/// Gets a boolean indicating whether there is a difference between the 
		/// scheduled finish and the caclulated finish.
		/// </summary>
		public bool HasFinishDifference
		{
			get
			{
				return (bool)this.GetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasFinishDifferenceProperty);
			}
			private set
			{
				this.SetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasFinishDifferencePropertyKey, value);
			}
		}

		#endregion //HasFinishDifference	
    
		#region HasStartDifference

		private static readonly System.Windows.DependencyPropertyKey HasStartDifferencePropertyKey =
			Infragistics.DependencyPropertyUtilities.RegisterReadOnly("HasStartDifference",
			typeof(bool), typeof(GanttSummaryTaskToolTipPresenter),
			Infragistics.KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the <see cref="HasStartDifference" /> dependency property
		/// </summary>
		public static readonly DependencyProperty HasStartDifferenceProperty = Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasStartDifferencePropertyKey.DependencyProperty;

		/// <summary>
		/// Gets a boolean indicating whether there is a difference between the 
		/// scheduled start and the caclulated start.
		/// </summary>
		public bool HasStartDifference
		{
			get
			{
				return (bool)this.GetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasStartDifferenceProperty);
			}
			private set
			{
				this.SetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.HasStartDifferencePropertyKey, value);
			}
		}

		#endregion //HasStartDifference	

        #region FinishDifferenceText

		private static readonly System.Windows.DependencyPropertyKey FinishDifferenceTextPropertyKey =
			Infragistics.DependencyPropertyUtilities.RegisterReadOnly("FinishDifferenceText",
			typeof(string), typeof(GanttSummaryTaskToolTipPresenter),
			null, null);

		/// <summary>
		/// Identifies the <see cref="FinishDifferenceText" /> dependency property
		/// </summary>
		public static readonly DependencyProperty FinishDifferenceTextProperty = Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.FinishDifferenceTextPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets the text indicating the difference of the finish of the task and the calculated finish
		/// of the task.
		/// </summary>
		public string FinishDifferenceText
		{
			get
			{
				return (string)this.GetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.FinishDifferenceTextProperty);
			}
			private set
			{
				this.SetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.FinishDifferenceTextPropertyKey, value);
			}
		}

		#endregion //FinishDifferenceText	
    
		#region StartDifferenceText

		private static readonly System.Windows.DependencyPropertyKey StartDifferenceTextPropertyKey =
			Infragistics.DependencyPropertyUtilities.RegisterReadOnly("StartDifferenceText",
			typeof(string), typeof(GanttSummaryTaskToolTipPresenter),
			null, null);

		/// <summary>
		/// Identifies the <see cref="StartDifferenceText" /> dependency property
		/// </summary>
		public static readonly DependencyProperty StartDifferenceTextProperty = Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.StartDifferenceTextPropertyKey.DependencyProperty;

		/// <summary>
		/// Gets the text indicating the difference between the start of the task and the calculated start
		/// of the task.
		/// </summary>
		public string StartDifferenceText
		{
			get
			{
				return (string)this.GetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.StartDifferenceTextProperty);
			}
			private set
			{
				this.SetValue(Infragistics.Controls.Schedules.Primitives.GanttSummaryTaskToolTipPresenter.StartDifferenceTextPropertyKey, value);
			}
		}

		#endregion //StartDifferenceText	
    
		#region Constructor
		/// <summary>
		/// Creates an instance of the <see cref="GanttSummaryTaskToolTipPresenter"/>
		/// </summary>
		public GanttSummaryTaskToolTipPresenter()
			: base()
		{
			this.DefaultStyleKey = typeof(GanttSummaryTaskToolTipPresenter);
		}
		#endregion //Constructor


		#region Base class overrides

		#region OnSubObjectPropertyChanged
		internal override void OnSubObjectPropertyChanged(object dataItem, string property, object extraInfo)
		{
			if (dataItem == this.Task)
			{
				switch (property)
				{
					case "ScheduledStart":
					case "ScheduledFinish":
					case "CalculatedStart":
					case "CalculatedFinish":
					case "ManualDuration":
                    case "ScheduledDuration":
                        _recalculateDifferences = true;
						this.InvalidateMeasure();
						break;
				}
			}

			base.OnSubObjectPropertyChanged(dataItem, property, extraInfo);
		}
		#endregion //OnSubObjectPropertyChanged	
    
		#region MeasureOverride
		/// <summary>
		/// Override of MeasureOverride
		/// </summary>
		/// <param name="availableSize">Available size that parent can give to 
		/// the child. This is soft constraint</param>
		/// <returns></returns>
		protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
		{
			this.VerifyDifferenceInfo();

			return base.MeasureOverride(availableSize);
		}



		#endregion // MeasureOverride

		#endregion // Base class overrides
		#region Methods
		private void InitializeDifferenceText(
			Infragistics.Controls.Schedules.IProjectTask task,
			System.Nullable<System.DateTime> calculated,
			System.DateTime scheduled,
			bool isStartValue,
			string earlyResourceName,
			string lateResourceName,
			DependencyPropertyKey propertyKey)
		{
			if (calculated == null)
			{
				this.ClearValue(propertyKey);
				return;
			}

			string resName;
			System.Nullable<Infragistics.Controls.Schedules.ProjectDuration> duration;
			Project project = task.Project;

			if (calculated < scheduled)
			{
				resName = lateResourceName;
				duration = project != null
					? project.DateCalculator.Subtract(scheduled, calculated, task, isStartValue, !isStartValue)
					: new ProjectDuration(scheduled.Subtract((System.DateTime)calculated).Negate(), ProjectDurationFormat.ElapsedDays, false);
			}
			else
			{
				resName = earlyResourceName;
				duration = project != null
					? project.DateCalculator.Subtract(calculated, scheduled, task, isStartValue, !isStartValue)
					: new ProjectDuration(scheduled.Subtract((System.DateTime)calculated), ProjectDurationFormat.ElapsedDays, false);
			}

			// we don't want to indicate the estimation on the differences because the points in time
			// are exact so showing estimation is confusing and would not help the user t make decisions about
			// whether to make the manual matmch the calculated.
			if (duration != null && duration.Value.IsEstimated)
				duration = duration.Value.ToggleEstimated();

			this.SetValue(propertyKey, Project.GetString(resName, duration));
		}
		private void VerifyDifferenceInfo()
		{
			if (!_recalculateDifferences && _lastTask == this.Task)
				return;

			_recalculateDifferences = false;
			_lastTask = this.Task;

			Infragistics.Controls.Schedules.IProjectTask task = this.Task;

			if (task == null)
			{
				this.ClearValue(GanttSummaryTaskToolTipPresenter.HasStartDifferencePropertyKey);
				this.ClearValue(GanttSummaryTaskToolTipPresenter.HasFinishDifferencePropertyKey);
				this.ClearValue(GanttSummaryTaskToolTipPresenter.HasDurationDifferencePropertyKey);
				this.ClearValue(GanttSummaryTaskToolTipPresenter.StartDifferenceTextPropertyKey);
				this.ClearValue(GanttSummaryTaskToolTipPresenter.FinishDifferenceTextPropertyKey);
				return;
			}

			// determine if there is any differences.
			DateTime? calculatedStart		= task.CalculatedStart;
			DateTime? calculatedFinish		= task.CalculatedFinish;
			DateTime? manualStart			= task.ScheduledStart;
			DateTime? manualFinish			= task.ScheduledFinish;
			ProjectDuration calculatedDuration	= new ProjectDuration(task.ActualDuration.Duration.Add(task.RemainingDuration.Duration), task.DurationFormat, task.IsEstimated);
			ProjectDuration manualDuration		= task.ScheduledDuration;
			Project project					= task.Project;

			// start difference?
			if (calculatedStart != null && calculatedStart == manualStart)
			{
				this.ClearValue(GanttSummaryTaskToolTipPresenter.HasStartDifferencePropertyKey);
				this.ClearValue(GanttSummaryTaskToolTipPresenter.StartDifferenceTextPropertyKey);
			}
			else
			{
				this.SetValue(GanttSummaryTaskToolTipPresenter.HasStartDifferencePropertyKey, Infragistics.KnownBoxes.TrueBox);
				this.InitializeDifferenceText(task, calculatedStart, (System.DateTime)manualStart, 
					true, "SummaryTaskToolTip_StartEarly", 
					"SummaryTaskToolTip_StartLate", 
					StartDifferenceTextPropertyKey);
			}

			// finish difference?
			if (calculatedFinish != null && calculatedFinish == manualFinish)
			{
				this.ClearValue(GanttSummaryTaskToolTipPresenter.HasFinishDifferencePropertyKey);
				this.ClearValue(GanttSummaryTaskToolTipPresenter.FinishDifferenceTextPropertyKey);
			}
			else
			{
				this.SetValue(GanttSummaryTaskToolTipPresenter.HasFinishDifferencePropertyKey, Infragistics.KnownBoxes.TrueBox);
				this.InitializeDifferenceText(task, calculatedFinish, (System.DateTime)manualFinish, 
					false, "SummaryTaskToolTip_FinishEarly", 
					"SummaryTaskToolTip_FinishLate", 
					FinishDifferenceTextPropertyKey);
			}

			// duration difference?
			if (calculatedDuration == manualDuration)
				this.ClearValue(GanttSummaryTaskToolTipPresenter.HasDurationDifferencePropertyKey);
			else
				this.SetValue(GanttSummaryTaskToolTipPresenter.HasDurationDifferencePropertyKey, Infragistics.KnownBoxes.TrueBox);
		}
		#endregion // Methods
	}
}
