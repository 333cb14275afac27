using System.Windows;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents column settings for a column with a custom <see cref="ColumnKey"/>.
	/// </summary>
	/// <seealso cref="XamProjectGrid.BuiltInColumnSettings"/>
	/// <seealso cref="ProjectColumnSettings"/>
	public class ProjectKeyedColumnSettings : ProjectColumnSettingsBase
	{
		#region Private Members

		/// <summary>
		/// Mirrors ColumnKeyProperty and is written only by the constructor and OnColumnKeyChanged.
		/// Null means no key has been set.
		/// </summary>
		private string _columnKey;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ProjectKeyedColumnSettings"/>.
		/// </summary>
		public ProjectKeyedColumnSettings()
			: base()
		{
			// The base constructor seeds the inherited mirrors first. This line then seeds the
			// key, which starts null because the registered default is null.
			_columnKey = (string)this.GetValue(ProjectKeyedColumnSettings.ColumnKeyProperty);
		}

		#endregion // Constructor

		#region Properties

		#region Column Key

		/// <summary>
		/// As with the base class callbacks, the mirror field is updated before the notification.
		/// Any string, including null or empty, is stored without a check.
		/// </summary>
		private static void OnColumnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectKeyedColumnSettings control = (ProjectKeyedColumnSettings)d;
			control._columnKey = (string)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Identifies the <see cref="ColumnKey"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnKeyProperty = DependencyPropertyUtilities.Register("ColumnKey",
			typeof(string),
			typeof(ProjectKeyedColumnSettings),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnColumnKeyChanged)));
		/// <summary>
		/// Gets or sets the key that identifies the column to which the settings are applied.
		/// </summary>
		public string ColumnKey
		{
			get
			{
				return (string)this.GetValue(ProjectKeyedColumnSettings.ColumnKeyProperty);
			}
			// Goes through SetValue so OnColumnKeyChanged keeps _columnKey in step. Setting the
			// same key again raises no callback.
			set
			{
				this.SetValue(ProjectKeyedColumnSettings.ColumnKeyProperty, value);
			}
		}
		#endregion // Column Key

		#endregion // Properties

	}
}
