using System.Windows.Markup;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// A control that can be used to zoom an XamMap.
    /// </summary>
    public class MapZoomPane : MapNavigationPane
    {

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MapZoomPane"/> class.
        /// </summary>
        public MapZoomPane()
            : base()
        {
            // Own style key, so the theme can supply a separate template; behaviour is inherited
            // unchanged.
            DefaultStyleKey = typeof(MapZoomPane);
        }

        #endregion Constructor
    }
}
