using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// Base class for data readers.
    /// </summary>
    public abstract class Reader : DependencyObject
    {
        /// <summary>
        /// Identifies the DataMapping dependency property.
        /// </summary>
        public static readonly DependencyProperty DataMappingProperty = DependencyProperty.Register(
            "DataMapping", typeof(DataMapping), typeof(Reader), new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Constructor.
        /// </summary>
        public Reader()
        {
            // Each reader gets its own DataMapping. The property's metadata default is null, so no
            // instance is shared between readers.
            DataMapping = new DataMapping();
        }

        /// <summary>
        /// Layer being imported into.
        /// </summary>
        public virtual MapLayer Layer { get; protected set; }

        /// <summary>
        /// Optional coordinate system for the imported shapes.
        /// </summary>
        public virtual CoordinateSystem CoordinateSystem { get; set; }

        /// <summary>
        /// Describes the mapping between a (shape) and (style, opacity) pair.
        /// </summary>
        public DataMapping DataMapping
        {
            get { return (DataMapping)GetValue(DataMappingProperty); }
            set { SetValue(DataMappingProperty, value); }
        }

        /// <summary>
        /// Projects a point from a coordinate system to a projection.
        /// </summary>
        /// <param name="pt">Point to transform.</param>
        /// <param name="dst">Type of projection for the destination.</param>
        /// <param name="src">Type of coordinate system of the point.</param>
        /// <returns>Transformed point.</returns>
        protected virtual Point ProjectToMap(Point pt, Projection dst, CoordinateSystem src)
        {
            // A null source means the point is passed to the projection unchanged.
            if (src != null)
            {
                pt = src.Unproject(pt);
            }
            return dst.ProjectToMap(pt);
        }

        /// <summary>
        /// Projects a rectangle from a coordinate system to a projection.
        /// </summary>
        /// <param name="rc">Rectangle to transform.</param>
        /// <param name="dst">Type of projection for the destination.</param>
        /// <param name="src">Type of coordinate system of the rectangle.</param>
        /// <returns>Transformed rectangle.</returns>
        protected virtual Rect ProjectToMap(Rect rc, Projection dst, CoordinateSystem src)
        {
            // The four corners are projected separately and their bounds are returned. The
            // projected rectangle need not stay axis-aligned, so projecting only two corners would
            // not be enough.
            return PointCollectionUtil.GetBounds(new List<Point>()
            {
                ProjectToMap(new Point(rc.Left, rc.Top), dst, src),
                ProjectToMap(new Point(rc.Left, rc.Bottom), dst, src),
                ProjectToMap(new Point(rc.Right, rc.Bottom), dst, src),
                ProjectToMap(new Point(rc.Right, rc.Top), dst, src)
            });
        }

        /// <summary>
        /// Loads or sets up an asynchronous import into a map layer.
        /// </summary>
        /// <param name="layer">Layer to import into.</param>
        public virtual void ImportAsync(MapLayer layer)
        {
        }
    }
}
