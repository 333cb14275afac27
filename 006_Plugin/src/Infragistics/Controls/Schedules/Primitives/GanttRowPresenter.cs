/*
 * Shows a gantt row's background and mirrors the row's mouse-over, active and selected flags as
 * visual states, each in its own group. The background generator assigns Row when it attaches a
 * recycled presenter and sets it to null on detach. The Row change callback then moves this
 * presenter's listener from the old row to the new one and refreshes the states. After that,
 * changes to those three flags arrive through the property-change listener interface and switch
 * states with transitions. The first state set after a template is applied uses no transitions.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Displays the background of a <see cref="GanttRow"/> in the gantt area.
	/// </summary>
	[TemplateVisualState(Name = "Inactive", GroupName = "ActiveStates")]
	[TemplateVisualState(Name = "Unselected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "Active", GroupName = "ActiveStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Selected", GroupName = "SelectionStates")]
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	public class GanttRowPresenter : Control, IPropertyChangeListener
	{
		#region Dependency properties

		#region Row

		/// <summary>
		/// Dependency property identifier for <see cref="Row"/>
		/// </summary>
		public static readonly DependencyProperty RowProperty = DependencyPropertyUtilities.Register("Row",
			typeof(GanttRow),
			typeof(GanttRowPresenter),
			DependencyPropertyUtilities.CreateMetadata((GanttRow)null
							, new PropertyChangedCallback(OnRowChanged)
							)
			);
		#endregion // Row

		#endregion //Dependency properties

		#region Constructor

		static GanttRowPresenter()
		{
		}

		/// <summary>
		/// Creates an instance of GanttRowPresenter.
		/// </summary>
		public GanttRowPresenter()
			: base()
		{
			// Makes the framework look up the default style keyed by this type, which supplies the
			// template whose visual states are switched below.
			this.DefaultStyleKey = typeof(GanttRowPresenter);
		}

		#endregion //Constructor

		#region Methods

		#region Base Override

		#region OnApplyTemplate (Control)
		/// <summary>
		/// Called when the template is applied to the control instance.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// The template's state groups only exist once it is applied, so the current states are
			// set here, without transitions, and the presenter shows its row's flags at once.
			this.ChangeVisualState( false );
		} 
		#endregion //OnApplyTemplate (Control)

		#endregion //Base Override

		#region Private Methods

		#region ChangeVisualState

		/// <summary>
		/// Each group is resolved on its own. A null Row, as after detach, puts every group in its
		/// base state: Normal, Inactive and Unselected.
		/// </summary>
		private void ChangeVisualState(bool useTransitions)
		{
			GanttRow row = this.Row;

			if ( row != null && row.IsMouseOver )
				VisualStateUtilities.GoToState( this, useTransitions, new string[] { "MouseOver", "Normal" } );
			else
				VisualStateManager.GoToState( this, "Normal", useTransitions );

			if ( row != null && row.IsActive )
				VisualStateUtilities.GoToState( this, useTransitions, new string[] { "Active", "Inactive" } );
			else
				VisualStateManager.GoToState( this, "Inactive", useTransitions );

			if ( row != null && row.IsSelected )
				VisualStateUtilities.GoToState( this, useTransitions, new string[] { "Selected", "Unselected" } );
			else
				VisualStateManager.GoToState( this, "Unselected", useTransitions );
		}

		#endregion //ChangeVisualState

		#region OnRowChanged

		/// <summary>
		/// Removing the listener from the old row matters for recycling: without it, a presenter
		/// moved to another row would still react to flag changes on the row it left.
		/// </summary>
		private static void OnRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttRowPresenter presenter = (GanttRowPresenter)d;
			GanttRow oldRow = e.OldValue as GanttRow;
			GanttRow newRow = e.NewValue as GanttRow;

			if ( oldRow != null )
				ScheduleUtilities.RemoveListener( oldRow, presenter );

			if ( newRow != null )
				ScheduleUtilities.AddListener( newRow, presenter, true );

			presenter.UpdateVisualState();
		}

		#endregion //OnRowChanged

		#endregion //Private Methods

		#region Internal Methods

		#region UpdateVisualState
		/// <summary>
		/// Used when the presenter is told from outside that a flag changed, so the state change is
		/// animated.
		/// </summary>
		internal void UpdateVisualState()
		{
			this.ChangeVisualState(true);
		}
		#endregion //UpdateVisualState

		#endregion //Internal Methods

		#endregion //Methods

		#region Properties

		#region Public Members

		#region Row

		/// <summary>
		/// Gets/sets the row for the control.
		/// </summary>
		public GanttRow Row
		{
			get
			{
				return (GanttRow)this.GetValue(GanttRowPresenter.RowProperty);
			}
			set
			{
				this.SetValue(GanttRowPresenter.RowProperty, value);
			}
		}
		#endregion //Row

		#endregion //Public Members

		#endregion //Properties

		#region IPropertyChangeListener

		/// <summary>
		/// Only the three flags that map to visual states are handled. Other notifications from the
		/// row, such as Position, leave the states unchanged.
		/// </summary>
		void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object subObject, string property, object extraInfo)
		{
			GanttRow row = subObject as GanttRow;

			if ( row != null)
			{
				switch ( property )
				{
					case "IsActive":
					case "IsSelected":
					case "IsMouseOver":
						this.ChangeVisualState( true );
						break;
				}
			}
		}

		#endregion //IPropertyChangeListener
	}
}
