/*
 * Value converter that decides whether the row selector icon's tooltip is shown, from the
 * DisplayState of the row's business object. It returns a Boolean: true for InProcess, Modified,
 * BrokenRules, New and BrokenRulesModified, and false for Unchanged, an unlisted state or a null
 * value.
 */
using System;
using System.Windows.Data;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Presentation.GridManager.Converters
{
    public class RowSelectorIconToolTipVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Boolean visibility = false;
            if (value != null)
            {
                // value must be a Row with a BusinessObject in Data, or the casts throw.
                switch (((BusinessObject)((Row)value).Data).DisplayState)
                {
                    case DisplayStateEnum.InProcess:
                        visibility = true;
                        break;
                    case DisplayStateEnum.Modified:
                        visibility = true;
                        break;
                    case DisplayStateEnum.BrokenRules:
                        visibility = true;
                        break;
                    case DisplayStateEnum.New:
                        visibility = true;
                        break;
                    case DisplayStateEnum.BrokenRulesModified:
                        visibility = true;
                        break;
                    case DisplayStateEnum.Unchanged:
                        visibility = false;
                        break;
                    default:
                        break;
                }
            }

            return visibility;
        }

        /// <summary>
        /// Converting back returns the value unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
