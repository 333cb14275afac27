using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Globalization;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// Determines the margin indentation between <see cref="XamTreeItem"/>s. 
	/// </summary>
	public class XamTreeLeftMarginIndentationValueConverter : IValueConverter
	{
		#region Methods

		#region Public

			#region IValueConverter Members

				/// <summary>
				/// Converts a lvel and an indentation value to a <see cref="Thickness"/>.
				/// </summary>
				/// <param name="value">The <see cref="System.Int32"/> level to use to create a <see cref="Thickness"/>.</param>
				/// <param name="targetType">This is not used - it can be null.</param>
				/// <param name="parameter">A string for the length by which items will be indented.</param>
				/// <param name="culture">This is not used - it can be null.</param>
				/// <returns>The resulting <see cref="Thickness"/>.</returns>
				public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
				{
					// Only a boxed int level and a string parameter yield an indent; any other
					// input, including null, gives a zero Thickness.
					if (value is int && parameter is string)
					{
						int levelValue = (int)value;

						// Parsed with the current culture, so a decimal separator in markup must
						// match it, and an unparsable string throws. Example: level 3 with "16"
						// gives a left margin of 48.
						double indentation = double.Parse(parameter.ToString(), CultureInfo.CurrentCulture);

						// Return a new Thickness
						return new Thickness(levelValue * indentation, 0, 0, 0);
					}

					return new Thickness();
				}

				/// <summary>
				/// Converting back is not supported.
				/// </summary> 
				/// <param name="value">The <see cref="Thickness"/> value to convert back.</param>
				/// <param name="targetType">The <see cref="Type"/> value to convert back to.</param>
				/// <param name="parameter">Additional parameter that gets passed in when called.</param>
				/// <param name="culture">The <see cref="CultureInfo"/> class to format the value.</param>
				/// <returns>Never returns.</returns>
				public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
				{
					// Only one-way bindings are supported.
					throw new NotImplementedException();
				}

			#endregion // IValueConverter Members

		#endregion // Public

		#endregion // Methods
	}
}
