using System;
using System.ComponentModel;
using System.Windows;
using Infragistics.Controls.Schedules;


namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// The default data context object for context menus in a <see cref="XamGantt"/>.
	/// </summary>
	public class GanttMenuDataContext : PropertyChangeNotifier
	{
		#region Member Variables

		/// <summary>
		/// Held weakly so an open or cached menu context does not keep the gantt alive; Gantt
		/// returns null once the gantt has been collected.
		/// </summary>
		private WeakReference						_gantt;
		private WeakReference						_targetElement;
		private GanttContextMenuArea				_menuArea;
		private IProjectTask						_task;
		private object								_oldDataContext;

		#endregion Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="GanttMenuDataContext"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GanttMenuDataContext()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GanttMenuDataContext"/> class.
		/// </summary>
		public GanttMenuDataContext(XamGantt gantt, GanttContextMenuArea menuArea, UIElement targetElement, IProjectTask task)
		{
			// Only the gantt is required; menuArea, targetElement and task may be left unset or
			// null.
			CoreUtilities.ValidateNotNull(gantt, "gantt");
			_gantt = new WeakReference(gantt);

			_menuArea = menuArea;
			// A null element stays a null reference rather than a WeakReference around null.
			_targetElement = targetElement != null ? new WeakReference(targetElement) : null;
			_task = task;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets the gantt to which the menu instance is associated.
		/// </summary>
		public XamGantt Gantt
		{
			get { return CoreUtilities.GetWeakReferenceTargetSafe(_gantt) as XamGantt; }
		}

		/// <summary>
		/// Returns the <see cref="GanttContextMenuArea"/> the menu is being displayed for.
		/// </summary>
		public GanttContextMenuArea MenuArea
		{
			get { return _menuArea; }
		}

		/// <summary>
		/// Returns the element with which the context menu is associated. The type may vary 
		/// depending on the value of <see cref="MenuArea"/>.
		/// </summary>
		public UIElement TargetElement
		{
			// Read through the weak reference, so this can return null even when an element was
			// passed in.
			get { return CoreUtilities.GetWeakReferenceTargetSafe(_targetElement) as UIElement; }
		}

		/// <summary>
		/// Returns the task associated with the <see cref="TargetElement"/> if the <see cref="MenuArea"/> is that of a task item.
		/// </summary>
		public IProjectTask Task
		{
			get { return _task; }
		}

		internal object OldDataContext
		{
			get { return _oldDataContext; }
			set { _oldDataContext = value; }
		}

		#endregion Properties
	}
}
