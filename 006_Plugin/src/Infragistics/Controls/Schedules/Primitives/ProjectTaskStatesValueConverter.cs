using System;
using System.Diagnostics;
using Infragistics.Controls.Schedules;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Converter used for setting the DestinationValue based on matching ProjectTaskState(s).
	/// </summary>
    public class ProjectTaskStatesValueConverter : IValueConverter
    {
		/// <summary>
		/// Initializes a new instance of ProjectTaskStatesValueConverter.
		/// </summary>
		public ProjectTaskStatesValueConverter()
		{
    		// UnsetValue on a non-match makes the binding use its own fallback or default rather
    		// than a concrete value.
    		this.FallbackValue = DependencyProperty.UnsetValue;
		}

		/// <summary>
		/// Returns or sets the value that the property should be set to when no match is found.
		/// </summary>
        public object FallbackValue { get; set; }
		/// <summary>
		/// Returns or sets the value that the property should be set to when a match is found.
		/// </summary>
		public object DestinationValue { get; set; }
		/// <summary>
		/// Returns or sets the states that the task is required to have all of to result in a match.
		/// </summary>
		public ProjectTaskStates RequiredStates { get; set; }
		/// <summary>
		/// Returns or sets the states that the task must not have any of.
		/// </summary>
		public ProjectTaskStates DisallowedStates { get; set; }

		#region Convert
		#region IValueConverter Members
        /// <summary>
        /// Converts the value.
        /// </summary>
        /// <param name="value">ProjectTaskStates to be converted.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>The DestinationValue on a match, the FallbackValue otherwise, or UnsetValue if the value is not a ProjectTaskStates</returns>
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
			if ( value is ProjectTaskStates )
			{
				var states = (ProjectTaskStates)value;

				// Flag test: RequiredStates must all be present and no DisallowedStates bit may be
				// set. Example: Required A|B, Disallowed C, states A|B matches, but A|B|C does
				// not. With zero Required, any states pass; with zero Disallowed, nothing is
				// excluded.
				if ( (this.RequiredStates & states) == this.RequiredStates &&
					 (this.DisallowedStates & states) == 0 )
					return this.DestinationValue;

				return this.FallbackValue;
			}

			// Null or any non-ProjectTaskStates value gives UnsetValue, not FallbackValue.
			return DependencyProperty.UnsetValue;
		}
		#endregion //IValueConverter Members
        #endregion //Convert

		#region ConvertBack 
		#region IValueConverter Members
        /// <summary>
        /// Converts back the value.
        /// </summary>
        /// <param name="value">Value to be converted back.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Always UnsetValue</returns>
        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            // shouldn't be called
			Debug.Assert(false);
			// The converter is one-way, so nothing is pushed back to the source.
			return DependencyProperty.UnsetValue;
		}
		#endregion //IValueConverter Members
        #endregion //ConvertBack
	}

	/// <summary>
	/// Converter that allows binding to a property of type Visibility and controls the value based on the ProjectTaskStates of a task.
	/// </summary>
	public class ProjectTaskStatesVisibilityConverter : ProjectTaskStatesValueConverter
	{
		/// <summary>
		/// Initializes a new instance of ProjectTaskStatesVisibilityConverter.
		/// </summary>
		public ProjectTaskStatesVisibilityConverter()
		{
			// Visible on a match and Collapsed otherwise; both can still be replaced through the
			// properties.
			this.DestinationValue = Infragistics.KnownBoxes.VisibilityVisibleBox;
			this.FallbackValue = Infragistics.KnownBoxes.VisibilityCollapsedBox;
		}
	}			
}
