using System.Collections.Generic;
using System.Windows;
namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Representation of a row of shapefile content.
    /// </summary>
    public class ShapefileRow
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ShapefileRow()
        {
            // Attributes starts as an empty list, so rows never carry a null list. Order is kept
            // and duplicate names are allowed.
            this.Attributes = new List<KeyValuePair<string, object>>();
        }

        /// <summary>
        /// Possible types of data contained by a row.
        /// </summary>
        public enum RowType
        {
            /// <summary>
            /// No shapefile content.
            /// </summary>
            None = 0,
            /// <summary>
            /// Point content.
            /// </summary>
            Point = 1,
            /// <summary>
            /// PolyLine content.
            /// </summary>
            PolyLine = 3,
            /// <summary>
            /// Polygon content.
            /// </summary>
            Polygon = 5,
            /// <summary>
            /// Multipoint content.
            /// </summary>
            PolyPoint = 8,
            /// <summary>
            /// Point with Z content.
            /// </summary>
            PointZ = 11,
            /// <summary>
            /// Polyline with Z content.
            /// </summary>
            PolyLineZ = 13,
            /// <summary>
            /// Polygon with Z content.
            /// </summary>
            PolygonZ = 15,
            /// <summary>
            /// Multipoint with Z content.
            /// </summary>
            PolyPointZ = 18,
            /// <summary>
            /// Point with M content
            /// </summary>
            PointM = 21,
            /// <summary>
            /// Polyline with M content.
            /// </summary>
            PolyLineM = 23,
            /// <summary>
            /// Polygon with M content.
            /// </summary>
            PolygonM = 25,
            /// <summary>
            /// Multipoint with M content.
            /// </summary>
            PolyPointM = 28,
            /// <summary>
            /// Patched polygon content.
            /// </summary>
            PolyPatch = 31
        }

        /// <summary>
        /// Gets and sets the type of content in the row.
        /// </summary>
        public RowType Type { get; set; }

        /// <summary>
        /// Gets and sets the constructing origin.
        /// </summary>
        public Point Origin { get; set; }

        /// <summary>
        /// Gets and sets the constructing bounds.
        /// </summary>
        public Rect Bounds { get; set; }

        /// <summary>
        /// Gets and sets the sub-polygon collection.
        /// </summary>
        public MapPolylineCollection PointCollections { get; set; }

        /// <summary>
        /// Gets and sets the shapefile attributes.
        /// </summary>
        public List<KeyValuePair<string, object>> Attributes { get; set; }
    }
}
