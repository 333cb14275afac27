using System.Windows.Controls;
using System.Windows.Markup;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// A control that can be used to pan an XamMap.
    /// </summary>
    public class MapPanPane : MapNavigationPane
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MapPanPane"/> class.
        /// </summary>
        public MapPanPane()
            : base()
        {
            // Own style key, so the theme can supply a separate template; all behaviour is
            // inherited unchanged.
            DefaultStyleKey = typeof(MapPanPane);
        }

        #endregion Constructor
    }
}
