/*
 * Shows or hides the visible parts of a control tree. It picks what to toggle from the simple name
 * of the runtime type. Panels are walked recursively, and charts have only their legend toggled.
 * The timeline has one template element toggled and the map has its logical children toggled.
 * Every other element gets the visibility itself. The public entry swallows every exception, so a
 * failure midway leaves earlier children already changed.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Controls.Maps;
using Infragistics.Controls.Charts;
using Infragistics.Controls.Timelines;
using Zalvovex.BrickControl.Presentation.Util;
using Zalvovex.Renrerix.Utils;
using Zalvovex.Renrerix.Utils.WCF;
using System.Windows.Resources;
using System.Windows.Markup;

namespace Zalvovex.BrickControl.Presentation.Controls
{
    public class GraficoManager
    {
        /// <summary>
        /// Any exception from the recursive walk is discarded, so callers get no signal that part
        /// of the tree was left unchanged.
        /// </summary>
        public static void setNuevoEstadoGrafico(UIElement objControl, Visibility visibility)
        {
            try
            {
                setEstadoGrafico(objControl, visibility);
            }
            catch
            { }
        }
        
        private static void setEstadoGrafico(UIElement objControl, Visibility visibility)
        {
            // Matching is by exact type name. A subclass with another name falls to the default
            // case and is toggled as a whole instead of being walked.
            switch (objControl.GetType().Name)
            {
                case "ZalvovexGrid":
                case "Grid":
                case "Canvas":
                case "StackPanel":
                    // The panel itself keeps its visibility, and each child is handled by its own
                    // case.
                    foreach (System.Windows.UIElement item in (objControl as Panel).Children)
                    {
                        setEstadoGrafico(item, visibility);
                    }
                    break;
                case "XamTimeline":
                    {
                        // A timeline without a style is left untouched.
                        if ((objControl as XamTimeline).Style == null) return;

                        // The template is walked by fixed positions. The first child of the first
                        // child is the border, and the second child of the border's second child
                        // is the element toggled. Any other template shape ends in an exception,
                        // which the public entry swallows.
                        var border = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(objControl, 0), 0);
                        if (border == null) break;

                        var timedom = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(border, 1), 1);
                        if (timedom is UIElement)
                        {
                            (timedom as UIElement).Visibility = visibility;
                            return;
                        }
                        break;
                    }
                case "XamDataChart":
                    var datachart = objControl as XamDataChart;

                    // A chart without a legend is left as it is. The chart itself is never hidden
                    // in this case.
                    if (datachart.Legend == null) break;

                    datachart.Legend.Visibility = visibility;

                    return;
                case "XamPieChart":
                    var piechart = objControl as XamPieChart;

                    if (piechart.Legend == null) break;

                    piechart.Legend.Visibility = visibility;

                    return;
                case "XamMap":
                    var map = objControl as XamMap;
                    // Each logical child is cast to FrameworkElement, and the map itself keeps its
                    // visibility.
                    foreach (FrameworkElement element in map.LogicalChildren)
                    {
                        element.Visibility = visibility;
                    }

                    break;
                default:
                    objControl.Visibility = visibility;
                    break;
            }
        }
    }
}
