using System.Linq;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>The property mappings of a project list (tasks, calendars, resources, ...).</summary>
	public class PropertyMappingCollection<TKey, TMapping> : ObservableCollectionExtended<TMapping>, IPropertyMappingCollection<TKey>
		where TMapping : PropertyMappingBase<TKey>, new()
	{
		private bool _useDefaultMappings;

		public PropertyMappingCollection()
			: base(true, false)
		{
		}

		/// <summary>Whether the properties without a mapping map to the data property of the same name.</summary>
		public bool UseDefaultMappings
		{
			get { return _useDefaultMappings; }
			set
			{
				_useDefaultMappings = value;
				this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UseDefaultMappings"));
			}
		}

		/// <summary>Creates a mapping of the property to the data property.</summary>
		protected TMapping CreateNew(TKey scheduleProperty, string dataObjectProperty)
		{
			TMapping mapping = new TMapping();
			mapping.ScheduleProperty = scheduleProperty;
			mapping.DataObjectProperty = dataObjectProperty;
			return mapping;
		}

		public string GetDataObjectProperty(TKey key)
		{
			TMapping mapping = this.LastOrDefault(m => object.Equals(m.ScheduleProperty, key));
			return mapping != null ? mapping.DataObjectProperty : null;
		}
	}
}
