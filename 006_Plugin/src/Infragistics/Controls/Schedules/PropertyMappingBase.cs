using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>Maps a property of a schedule object (<typeparamref name="TKey"/>) to a property of the bound data objects.</summary>
	public abstract class PropertyMappingBase<TKey> : PropertyChangeNotifier
	{
		private TKey _scheduleProperty;
		private string _dataObjectProperty;

		/// <summary>The property of the schedule object.</summary>
		protected internal TKey ScheduleProperty
		{
			get { return _scheduleProperty; }
			set { this.SetField(ref _scheduleProperty, value, "ScheduleProperty"); }
		}

		/// <summary>The name of the property of the data objects.</summary>
		public string DataObjectProperty
		{
			get { return _dataObjectProperty; }
			set { this.SetField(ref _dataObjectProperty, value, "DataObjectProperty"); }
		}
	}
}
