/*
 * Value converter that turns a grid row into the icon for its row selector, chosen by the
 * DisplayState of the business object in the row's data. BrokenRules, InProcess, New, Modified and
 * BrokenRulesModified each map to a relative resource URI under the GridManager images. Unchanged,
 * an unlisted state or a null value give null.
 */
using System;
using System.Windows.Data;
using Infragistics.Controls.Grids;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Presentation.GridManager.Converters
{
    public class RowSelectorConverters : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Uri ImagenSource = null;
            if (value != null)
            {
                // value must be a Row whose Data is a BusinessObject; anything else makes the
                // casts throw.
                switch (((BusinessObject)((Row)value).Data).DisplayState)
                {
                    case DisplayStateEnum.Unchanged:
                        break;
                    case DisplayStateEnum.BrokenRules:
                        ImagenSource = new Uri(@"/SolnoRen;component/Imagenes/GridManager/error.png", UriKind.Relative);
                        break;
                    case DisplayStateEnum.InProcess:
                        ImagenSource = new Uri(@"/SolnoRen;component/Imagenes/GridManager/run.png", UriKind.Relative);
                        break;
                    case DisplayStateEnum.New:
                        ImagenSource = new Uri(@"/SolnoRen;component/Imagenes/GridManager/new.png", UriKind.Relative);
                        break;
                    case DisplayStateEnum.Modified:
                        ImagenSource = new Uri(@"/SolnoRen;component/Imagenes/GridManager/edit.png", UriKind.Relative);
                        break;
                    case DisplayStateEnum.BrokenRulesModified:
                        ImagenSource = new Uri(@"/SolnoRen;component/Imagenes/GridManager/warning.png", UriKind.Relative);
                        break;
                    default:
                        break;
                }
            }
            return ImagenSource;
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
