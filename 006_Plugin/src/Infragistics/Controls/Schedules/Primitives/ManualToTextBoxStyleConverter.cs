/*
 * Chooses one of two settable styles for a text box. The manual style is used when a bound manual
 * date or duration holds free text, and the default style is used for every other value, including
 * null. Converting back yields no value.
 */
using System.Windows.Data;
using System;
using System.Globalization;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ManualToTextBoxStyleConverter : IValueConverter
	{
		public System.Windows.Style DefaultStyle
		{
			get { return _defaultStyle; }
			set { _defaultStyle = value; }
		}

		public System.Windows.Style ManualStyle
		{
			get { return _manualStyle; }
			set { _manualStyle = value; }
		}

		#region IValueConverter Members

		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is ManualDateTime)
			{
				if (((ManualDateTime)value).Type == ManualValueType.Text)
				{
					return _manualStyle;
				}
			}
			if (value is ManualProjectDuration)
			{
				if (((ManualProjectDuration)value).Type == ManualValueType.Text)
				{
					return _manualStyle;
				}
			}

			// Reached for manual values holding a date, a duration or null, and for any other
			// input type.
			return _defaultStyle;
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}

		#endregion

		private System.Windows.Style _manualStyle;
		private System.Windows.Style _defaultStyle;
	}
}
