// Stand-in for Infragistics' shared base library (outside code): the culture used to convert data values.
using System.Globalization;

namespace Infragistics
{
    /// <summary>
    /// Gives the culture used when data values are converted.
    /// </summary>
    public static class CultureInfoHelper
    {
        /// <summary>
        /// Gets the culture to use: the culture of the current thread.
        /// </summary>
        public static CultureInfo CultureToUse
        {
            get { return CultureInfo.CurrentCulture; }
        }
    }
}
