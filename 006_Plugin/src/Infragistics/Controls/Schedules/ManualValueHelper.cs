/*
 * Classifies a manual text and value pair and hashes it, with text taking precedence over the
 * value.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics;
using Infragistics.Controls;
using Infragistics.Controls.Grids;

namespace Infragistics.Controls.Schedules
{
    internal class ManualValueHelper<T> where T : struct
    {
        /// <summary>
        /// Text wins even when a value is also present; an empty string still counts as Text
        /// because only null is tested.
        /// </summary>
        public static ManualValueType GetType(string text, T? value)
        {
            if (text != null)
                return ManualValueType.Text;
            if (value.HasValue)
                return ManualValueType.Value;
            return ManualValueType.Null;
        }

        public static int GetHashCode(string text, T? value)
        {
            if (text != null)
                return text.GetHashCode();
            if (value.HasValue)
                return value.GetHashCode();

            // Follows the same precedence: null text and no value hash to 0.
            return 0;
        }
    }
}
