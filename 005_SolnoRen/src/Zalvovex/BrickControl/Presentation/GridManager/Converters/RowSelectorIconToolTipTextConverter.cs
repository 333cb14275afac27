/*
 * Value converter that builds the tooltip for the row selector icon from the DisplayState of the
 * row's business object. InProcess, Modified and New rows get a fixed translated word, and rows
 * with broken rules list every rule translated, one per line. Unchanged, unlisted states or a null
 * value give an empty string.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;
namespace Zalvovex.BrickControl.Presentation.GridManager.Converters
{
    public class RowSelectorIconToolTipTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String toolTip = String.Empty;
            if (value != null)
            {
                // The casts throw unless value is a Row whose Data is a BusinessObject.
                BusinessObject obj = (BusinessObject)((Row)value).Data;
                switch (obj.DisplayState)
                {
                    case DisplayStateEnum.InProcess:
                        toolTip = Utility.Translator.Translate("Espere...");
                        break;
                    case DisplayStateEnum.Modified:
                        toolTip = Utility.Translator.Translate("Modificado");
                        break;
                    case DisplayStateEnum.BrokenRules:
                    // Both broken-rule states share the same rule list text.
                    case DisplayStateEnum.BrokenRulesModified:
                        StringBuilder builder = new StringBuilder();
                        List<String> brokenRules = obj.GetListAllBrokenRules();

                        for (int i = 0; i < brokenRules.Count; i++)
                        {
                            // Every rule but the last is followed by a line break, so rules "A"
                            // and "B" give "A", a newline, then "B" with no trailing break; an
                            // empty list leaves the tooltip empty.
                            if (brokenRules.Count == 1 || i == brokenRules.Count - 1)
                            {
                                builder.Append(Utility.Translator.Translate(brokenRules[i]));
                            }
                            else
                            {
                                builder.AppendLine(Utility.Translator.Translate(brokenRules[i]));
                            }
                        }
                        toolTip = builder.ToString();
                        break;
                    case DisplayStateEnum.New:
                        toolTip = Utility.Translator.Translate("Nuevo");
                        break;
                    case DisplayStateEnum.Unchanged:
                        toolTip = String.Empty;
                        break;
                    default:
                        break;
                }
            }

            return toolTip;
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
