using System.Windows;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Provides custom resource strings to the XamMap.
    /// </summary>
    public class MapSRProvider : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapSRProvider"/> class.
        /// </summary>
        public MapSRProvider()
        {
            base.ToString();
        }
	
	    
        #region SRShortcut

       

        /// <summary>
        /// ZoomIn
        /// </summary>
        public static string ZoomIn
        {
            // Static and storing nothing in this class, so every instance returns the same value,
            // and each read does a new lookup.
            get
            {
                // The key is a literal that matches the property name. Renaming this property or
                // its siblings leaves the key unchanged, so the key and name must be edited
                // together.
                return SR.GetString("ZoomIn");
            }
        }

        /// <summary>
        /// ZoomOut
        /// </summary>
        public static string ZoomOut
        {
            get
            {
                return SR.GetString("ZoomOut");
            }
        }

        /// <summary>
        /// PanNorth
        /// </summary>
        public static string PanNorth
        {
            get
            {
                return SR.GetString("PanNorth");
            }
        }

        /// <summary>
        /// PanWest
        /// </summary>
        public static string PanWest
        {
            get
            {
                return SR.GetString("PanWest");
            }
        }

        /// <summary>
        /// PanSouth
        /// </summary>
        public static string PanSouth
        {
            get
            {
                return SR.GetString("PanSouth");
            }
        }

        /// <summary>
        /// PanEast
        /// </summary>
        public static string PanEast
        {
            get
            {
                return SR.GetString("PanEast");
            }
        }

        /// <summary>
        /// Back
        /// </summary>
        public static string Back
        {
            get
            {
                return SR.GetString("Back");
            }
        }

        /// <summary>
        /// FitWindow
        /// </summary>
        public static string FitWindow
        {
            get
            {
                return SR.GetString("FitWindow");
            }
        }

        #endregion //SRShortcut

    }
}
