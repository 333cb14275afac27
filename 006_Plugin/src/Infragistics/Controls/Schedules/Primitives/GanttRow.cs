using System;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Grids;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// An object that represents a GanttRow in a Project's table grid.
	/// </summary>
	public class GanttRow : PropertyChangeNotifierExtended
	{
		#region Constructor

		/// <summary>
		/// The task is checked here and never reassigned, so each row stays bound to one task for
		/// its whole life.
		/// </summary>
		internal GanttRow(IProjectTask task)
		{
			CoreUtilities.ValidateNotNull(task);
			_task = task;
		}

		#endregion //Constructor

		#region Members

		private IProjectTask _task;
		private bool _isAlternate;
		private ItemPosition? _position;
		private bool _isActive;
		private bool _isSelected;
		private bool _isMouseOver;
		/// <summary>
		/// Held weakly so this row does not keep a grid row alive after the grid stops using it.
		/// </summary>
		private WeakReference _gridRow;

		#endregion //Members

		#region Properties

		/// <summary>
		/// Gets whether the row is active
		/// </summary>
		public bool IsActive
		{
			get { return _isActive; }
			// The name string raised here must match the cases in GanttRowPresenter's listener, or
			// the presenter will not refresh when this changes.
			internal set { this.SetField(ref _isActive, value, "IsActive"); }
		}

		/// <summary>
		/// Gets whether the row is alternate.
		/// </summary>
		public bool IsAlternate
		{
			get { return _isAlternate; }
			internal set { this.SetField(ref _isAlternate, value, "IsAlternate"); }
		}

		/// <summary>
		/// Gets whether the row contains the mouse.
		/// </summary>
		public bool IsMouseOver
		{
			get { return _isMouseOver; }
			internal set { this.SetField(ref _isMouseOver, value, "IsMouseOver"); }
		}

		/// <summary>
		/// Gets whether the row is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			internal set { this.SetField(ref _isSelected, value, "IsSelected"); }
		}

		/// <summary>
		/// Gets the IProjectTask underlying this row.
		/// </summary>
		public IProjectTask Task { get { return _task; } }

		internal RowBase GridRow
		{
			// Returns null when no grid row was set or it has since been collected.
			get { return CoreUtilities.GetWeakReferenceTargetSafe(_gridRow) as RowBase; }
			set
			{
				// Null clears the field rather than wrapping null in a WeakReference.
				if (null == value)
					_gridRow = null;
				else
					_gridRow = new WeakReference(value);
			}
		}

		internal ItemPosition? Position
		{
			get { return _position; }
			set { this.SetField(ref _position, value, "Position"); }
		}

		#endregion //Properties
	}
}
