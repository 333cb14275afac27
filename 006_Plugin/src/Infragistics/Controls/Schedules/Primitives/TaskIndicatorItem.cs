using Infragistics.Collections;
namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Represents an available item in a <see cref="XamGantt.TaskIndicators"/> property.
	/// </summary>
	public class TaskIndicatorItem : PropertyChangeNotifier
	{
		#region Private Members

		/// <summary>
		/// Both fields are set only in the constructor and have getters only, so the item never
		/// changes after creation and raises no change notifications.
		/// </summary>
		private TaskIndicatorType _indicatorType;
		private string _description;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Creates a new instance of the <see cref="TaskIndicatorItem"/> class
		/// </summary>
		public TaskIndicatorItem(TaskIndicatorType indicatorType, string description)
		{
			_indicatorType = indicatorType;
			_description = description;
		}

		#endregion // Constructor

		#region Properties

		#region IndicatorType

		/// <summary>
		/// Gets the <see cref="TaskIndicatorType"/> associated with the item.
		/// </summary>
		public TaskIndicatorType IndicatorType
		{
			get { return _indicatorType; }
		}

		#endregion // IndicatorType

		#region Description

		/// <summary>
		/// Gets the description of the item.
		/// </summary>
		public string Description
		{
			get { return _description; }
		}

		#endregion // Description

		#endregion // Properties
	}
}
