/*
 * Renders a map element as open polylines. GetGeometry walks each MapPolyline and drops or clips
 * it against the layer's clip rectangle grown by the stroke thickness. It skips short lines,
 * simplifies the rest with FlattenUtil at a tolerance shrunk by the viewport scale, and turns each
 * survivor into an unfilled, open PathFigure. RenderOverride wraps that geometry in a Path on a
 * new MapElementVisual, and leaves Visual alone when nothing survives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics;

namespace Infragistics.Controls.Maps
{
    #region PathElement
    /// <summary>
    /// Defines a MapElement to plot Polyline Shapes.
    /// </summary>
    public class PathElement : MapElement
    {

        #region PolylinesProperty
        /// <summary>
        /// Identifies the <see cref="MapPolyline"/> points of a <see cref="MapElement"/>.
        /// </summary>
        public MapPolylineCollection Polylines
        {
            get;
            set;
        }
        #endregion

        #region WorldRect
        /// <summary>
        /// Gets or sets the world rect, which is an area from which the element renders itself. Generally, the world rect is automatically computed by a <see cref="XamMap"/> from geographical properties of an element: see <see cref="PathElement.Polylines"/>.
        /// </summary>
        public override Rect WorldRect
        {
            get;
            set;
        }
        #endregion

        #region ActualZIndex
        /// <summary>
        /// Gets the z-index used when rendering the element.
        /// </summary>
        public override int ActualZIndex
        {
            get
            {
                // Adds MapElement.PathZIndexBase to the user ZIndex, so path z-order is set
                // relative to that base rather than from zero.
                return ZIndex + MapElement.PathZIndexBase;
            }
        }
        #endregion

        #region label private helper


        private void label(PointCollection pointCollection)
        {
            for (int i = 1; i < pointCollection.Count; i++)
            {
                double dX = pointCollection[i].X - pointCollection[i - 1].X;
                double dY = pointCollection[i].Y - pointCollection[i - 1].Y;
                double length = Math.Sqrt(dX * dX + dY * dY);
                if (length > 10)
                {
                    double orientation = Math.Atan2(dY, dX);
                }
            }
        }

        #endregion label private helper


        #region GetGeometry

        internal override Geometry GetGeometry()
        {
            List<PointCollection> pointCollections = new List<PointCollection>();

            // Tolerance in world units. FlattenTo squares it and keeps points whose squared
            // distance from the current chord is at least that square, so doubling ViewportScale
            // halves the allowed deviation.
            double flatteningResolution = FLATTENING_RESOLUTION / Layer.ViewportScale;

            // Stroke thickness converted to world units; inflating the clip rectangle by it keeps
            // lines just outside the clip area whose stroke would still reach into it.
            double halfStrokeThickness = ActualStrokeThickness / GetCurrentViewportScale();
            Rect inflatedClipRect = Infragistics.RectUtil.Inflate(Layer.ClipRect, halfStrokeThickness, halfStrokeThickness);

            // iterate polylines
            for (int j = 0; j < this.Polylines.Count; j++)
            {
                MapPolyline polyline = this.Polylines[j];
                Rect polylineRect = PointCollectionUtil.GetBounds(polyline);

                // clip
                if (CullFlag == MapCullFlag.Clipped)
                {
                    // The bounds lie entirely outside the grown clip rectangle, so nothing of this
                    // polyline can show.
                    if (!Infragistics.RectUtil.IntersectsWith(inflatedClipRect, polylineRect))
                        continue;

                    // Partly outside: clip into a new MapPolyline so the element's own Polylines
                    // stay unchanged.
                    if (!Infragistics.RectUtil.Contains(inflatedClipRect, polylineRect))
                    {
                        MapPolyline clippedPolyline = new MapPolyline();
                        PolylineUtil.ClipPolylineTo(polyline, clippedPolyline, polylineRect, inflatedClipRect);
                        polyline = clippedPolyline;

                        // nothing left after clipping
                        if (polyline.Count == 0)
                            continue;
                    }
                }

                // Only polylines for which PolylineLengthExceeds returns true against Layer.k2 are
                // flattened and drawn; the rest are dropped silently.
                if (PolylineUtil.PolylineLengthExceeds(polyline, Layer.k2))
                {
                    PointCollection pointCollection = new PointCollection();
                    FlattenUtil.FlattenTo(polyline, pointCollection, flatteningResolution);

                    pointCollections.Add(pointCollection);
                }
            }

            if (pointCollections.Count > 0)
            {
                PathGeometry geometry = new PathGeometry();

                foreach (PointCollection pointCollection in pointCollections)
                {
                    var segment = new PolyLineSegment
                    {
                        Points = pointCollection
                    };

                    // StartPoint repeats the first point of the segment, so the figure begins
                    // there; IsFilled false keeps the line open and unpainted inside.
                    var figure = new PathFigure
                    {
                        IsFilled = false,
                        IsClosed = false,
                        StartPoint = pointCollection[0]
                    };

                    figure.Segments.Add(segment);

                    geometry.Figures.Add(figure);
                }

                return geometry;
            }

            // Null when every polyline was culled, emptied or too short; RenderOverride then
            // builds no Visual.
            return null;
        }

        #endregion GetGeometry

        #region RenderOverride

        internal override void RenderOverride()
        {
            Geometry geometry = GetGeometry();
            if (geometry != null)
            {
                Visual = new MapElementVisual();
                Visual.Shape = new Path { Data = geometry };
            }
        }
        #endregion RenderOverride
    }
    #endregion PathElement
}
