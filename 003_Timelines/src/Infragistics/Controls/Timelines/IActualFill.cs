using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// An element that exposes the brush it is actually filled with.
    /// </summary>
    internal interface IActualFill
    {
        /// <summary>
        /// Settable as well, so callers can assign the brush, not only read it.
        /// </summary>
        Brush ActualFill { get; set; }
    }
}
