/*
 * Renders a map element as filled polygons and places caption labels on them. GetPointCollection
 * filters, clips and simplifies each MapPolyline into a point list. GetGeometry turns every list
 * into a closed, filled PathFigure and, when labels are wanted, collects one centroid per large
 * enough polygon that ShouldAddTextBlock accepts. RefreshTextBlocks then resizes Visual.TextBlocks
 * to that count, with AddTextBlocks creating any new labels. RefreshTextBloksOrigins repeats the
 * label pass on the geometry already held by Visual.Shape without rebuilding it. GetGeometry may
 * create Visual before RenderOverride assigns its Shape.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics;
using System.Windows.Controls;

namespace Infragistics.Controls.Maps
{
    #region SurfaceElement
    /// <summary>
    /// Defines a MapElement to plot Polygon shapes or 'Surface' shapes.
    /// </summary>
	public class SurfaceElement : MapElement
	{
        #region ActualZIndex
        /// <summary>
        /// Gets the z-index used when rendering the element.
        /// </summary>
        public override int ActualZIndex
        {
            get
            {
                // Adds MapElement.SurfaceZIndexBase to the user ZIndex; labels later sit at this
                // value plus 4 and plus 5.
                return ZIndex + MapElement.SurfaceZIndexBase;
            }
        }
        #endregion

        #region Polylines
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
        /// Gets or sets the world rect, which is an area from which the element renders itself. Generally, the world rect is automatically computed by a <see cref="XamMap"/> from geographical properties of an element: see <see cref="SurfaceElement.Polylines"/>.
        /// </summary>
        public override Rect WorldRect
        {
            get;
            set;
        }
        #endregion

        #region Contains

        /// <summary>
        /// Determines whether a Point is within the boundary of a SurfaceElement.
        /// </summary>
        /// <param name="pt">A Point whose containment in the element is tested.</param>
        /// <returns>True if pt is wihtin the element's boundary.</returns>
		public override bool Contains(Point pt)
		{
			// The polygon tests run only when base.Contains accepts the point; then a hit in any
			// one polyline is enough, and an empty Polylines collection yields false.
			if (base.Contains(pt))
			{
				foreach (MapPolyline polyline in Polylines)
				{
					if (PolygonUtil.PolygonContainsPoint(polyline, pt))
						return true;
				}
			}
			return false;
		}
        #endregion // Contains

        #region RefreshTextBloksOrigins

        internal void RefreshTextBloksOrigins()
        {
            // Works only on an existing Path with a caption. It reads back the figures GetGeometry
            // built, so each figure is expected to hold a PolyLineSegment as its first segment.
            if (!string.IsNullOrEmpty(ActualCaption) && Visual != null && Visual.Shape != null)
            {
                bool AllowDuplicates = Layer != null && Layer.CanHaveDuplicateInnerLabels;

                Geometry geom = ((Path)Visual.Shape).Data;
                if (geom != null)
                {
                    PathGeometry geometry = (PathGeometry)geom;
                    // Arrays are sized to the figure count, the most centroids and recorded
                    // polygons this loop can produce.
                    Point[] points = new Point[geometry.Figures.Count];
                    Tuple<PointCollection, Rect>[] pointsData = new Tuple<PointCollection, Rect>[geometry.Figures.Count];
                    int count = 0;
                    int pointsDataCount = 0;
                    foreach(PathFigure figure in geometry.Figures)
                    {
                        PointCollection pointCollection = ((PolyLineSegment)figure.Segments[0]).Points;
                        // Uses the same area threshold as GetGeometry, so both passes label the
                        // same polygons.
                        if (PolygonUtil.GetPolygonArea(pointCollection) > Layer.k1)
                        {
                            Rect polygonBounds = PointCollectionUtil.GetBounds(pointCollection);
                            bool addTextBlockToList = ShouldAddTextBlock(pointCollection, pointsData, pointsDataCount, polygonBounds, AllowDuplicates);
                            if (addTextBlockToList)
                            {
                                points[count] = PolygonUtil.GetPolygonCentroid(pointCollection);
                                count++;
                            }
                            // Every polygon above the threshold is recorded, labelled or not, so
                            // later polygons are also checked against it for nesting.
                            pointsData[pointsDataCount] = new Tuple<PointCollection, Rect>(pointCollection, polygonBounds);
                            pointsDataCount++;
                        }
                    }
                    // isFullRender is false here, so any new labels are created with text, styling
                    // and a place on Layer.TextCanvas.
                    RefreshTextBlocks(points, count, false);
                }
            }
        }

        #endregion // RefreshTextBloksOrigins

        #region GetGeometry

        internal override Geometry GetGeometry()
        {
            // This override builds shape only: with both flags false, AddTextBlock is false and
            // labels are left as they are.
            return GetGeometry(false, false);
        }
        internal Geometry GetGeometry(bool isFullRender, bool refreshTextBlocksOrigins)
        {
            // Labels are collected on a full render only while the layer is not animating, or
            // whenever an origin refresh is asked for, and never without a caption.
            bool AddTextBlock = !string.IsNullOrEmpty(ActualCaption) &&
                                ((isFullRender && !Layer.IsAnimationRunning) || refreshTextBlocksOrigins);

            bool AllowDuplicates = Layer != null && Layer.CanHaveDuplicateInnerLabels;

            PathGeometry geometry = null;

            Point[] points = null;
            Tuple<PointCollection, Rect>[] pointsData = null;
            if (AddTextBlock == true)
            {
                // Polylines.Count bounds the arrays because GetPointCollection yields at most one
                // point list per polyline.
                points = new Point[Polylines.Count];
                pointsData = new Tuple<PointCollection, Rect>[Polylines.Count];
            }
            int count = 0;
            int pointsDataCount = 0;
            foreach (PointCollection pointCollection in GetPointCollection())
            {
                if (geometry == null)
                {
                    geometry = new PathGeometry();
                }

                PolyLineSegment polyline = new PolyLineSegment
                {
                    Points = pointCollection
                };

                PathFigure figure = new PathFigure
                {
                    IsFilled = true,
                    IsClosed = true,
                    StartPoint = pointCollection[0]
                };
                figure.Segments.Add(polyline);

                geometry.Figures.Add(figure);

                // Polygons at or below Layer.k1 in area are still drawn, but they take no label
                // and are not recorded for nesting checks.
                if (AddTextBlock  && PolygonUtil.GetPolygonArea(pointCollection) > Layer.k1)
                {
                    Rect polygonBounds = PointCollectionUtil.GetBounds(pointCollection);
                    bool addTextBlockToList = ShouldAddTextBlock(pointCollection, pointsData, pointsDataCount, polygonBounds, AllowDuplicates);
                    if (addTextBlockToList)
                    {
                        points[count] = PolygonUtil.GetPolygonCentroid(pointCollection);
                        count++;
                    }
                    pointsData[pointsDataCount] = new Tuple<PointCollection, Rect>(pointCollection, polygonBounds);
                    pointsDataCount++;
                }
            }

            if (AddTextBlock)
            {                
                // Runs even when count is zero, which removes any labels left from a previous
                // pass.
                RefreshTextBlocks(points, count, isFullRender);
            }

            return geometry;
        }

        /// <summary>
        /// With duplicates disallowed, this rejects a polygon that lies inside one recorded
        /// earlier. For each of the first index entries whose bounds meet polygonBounds, every
        /// vertex is tested with PolygonHoldsPoint, and one earlier polygon holding all the
        /// vertices is enough to return false. Only earlier polygons are checked, so when an island
        /// is listed before its enclosing ring, both get labels.
        /// </summary>
        private bool ShouldAddTextBlock(PointCollection pointCollection, Tuple<PointCollection, Rect>[] pointsData, int index, Rect polygonBounds, bool allowDuplicates)
        {
            if (allowDuplicates)
            {
                return true;
            }
            bool addTextBlockToList = true;
            for (int i = 0; i < index; i++)
            {
                Rect textBlockPolygonBounds = pointsData[i].Item2;
                if (PolygonUtil.RectIntersectsRect(polygonBounds, textBlockPolygonBounds))
                {
                    bool internalContainsExternal = true;
                    //determine if the external polygon contains this internal polygon
                    foreach (Point pt in pointCollection)
                    {
                        if (!PolygonUtil.PolygonHoldsPoint(pointsData[i].Item1, pt, textBlockPolygonBounds))
                        {
                            internalContainsExternal = false;
                            break;
                        }
                    }
                    if (internalContainsExternal)
                    {
                        addTextBlockToList = false;
                        break;
                    }
                }
            }
            return addTextBlockToList;
        }

        /// <summary>
        /// Lazily yields the point lists to draw, one per surviving polyline. A polyline is skipped
        /// when its bounding-box area is below Layer.Resolution, when it lies wholly outside the
        /// grown clip rectangle, when its polygon area after clipping is below Layer.Resolution, or
        /// when fewer than three points remain after flattening.
        /// </summary>
        private IEnumerable<PointCollection> GetPointCollection()
        {
            double strokeThicknessWeight = this.ActualStrokeThickness / GetCurrentViewportScale();
            Rect inflatedClipRect = Infragistics.RectUtil.Inflate(Layer.ClipRect, strokeThicknessWeight, strokeThicknessWeight);

            // Flattening tolerance is 0.25 world units at ViewportScale 1; at ViewportScale 4 it
            // is 0.0625, which FlattenTo squares to 0.00390625 for its distance test.
            double sWeightToResolution = 0.25 / this.Layer.ViewportScale;

            // iterate polylines
            for (int j = 0; j < this.Polylines.Count; j++)
            {
                MapPolyline polyline = this.Polylines[j];
                Rect polylineRect = PointCollectionUtil.GetBounds(polyline);

                // do not render when too small
                if (RectUtil.GetArea(polylineRect) < Layer.Resolution)
                    continue;

                // clip
                if (CullFlag == MapCullFlag.Clipped)
                {
                    if (!Infragistics.RectUtil.IntersectsWith(inflatedClipRect, polylineRect))
                        continue;

                    // Clipping writes into a new MapPolyline, leaving Polylines untouched; the
                    // area check below then applies to the clipped shape.
                    if (!Infragistics.RectUtil.Contains(inflatedClipRect, polylineRect))
                    {
                        MapPolyline clippedPolyline = new MapPolyline();
                        PolygonUtil.ClipPolygonTo(polyline, clippedPolyline, polylineRect, inflatedClipRect);
                        polyline = clippedPolyline;
                    }
                }

                double dPolygonArea = PolygonUtil.GetPolygonArea(polyline);
                if (dPolygonArea < Layer.Resolution)
                    continue;

                PointCollection pointCollection = new PointCollection();
                FlattenUtil.FlattenTo(polyline, pointCollection, sWeightToResolution);
                // A closed filled figure needs at least three vertices; FlattenTo always keeps the
                // first and last point, so two-point results are dropped here.
                if (pointCollection.Count < 3)
                    continue;

                yield return pointCollection;
            }
        }

        /// <summary>
        /// Makes Visual.TextBlocks hold exactly textBlocksNumber labels at the given origins. A
        /// missing array is created and filled; a longer one has its extra labels derendered and is
        /// cut down; a shorter one keeps its labels and gets new ones appended; an equal one only
        /// has its origins reset. For example, 5 existing labels and 3 origins derender labels 3
        /// and 4 and keep labels 0 to 2. Zero origins derender all labels.
        /// </summary>
        private void RefreshTextBlocks(Point[] textBlocksOrigins, int textBlocksNumber, bool isFullRender)
        {
            if (textBlocksNumber > 0)
            {
                // Can create Visual before RenderOverride does, which is why RenderOverride reuses
                // an existing Visual.
                if (Visual == null)
                {
                    Visual = new MapElementVisual();
                }

                if (Visual.TextBlocks == null)
                {
                    Visual.TextBlocks = new SmartTextBlock[textBlocksNumber];

                    AddTextBlocks(isFullRender, textBlocksOrigins, 0, textBlocksNumber);

                    return;
                }

                if (Visual.TextBlocks.Length > textBlocksNumber)
                {
                    for(int i=textBlocksNumber; i<Visual.TextBlocks.Length; i++)
                    {
                        DerenderTextBlock(Visual.TextBlocks[i]);
                    }
                    SmartTextBlock[] newArray = Visual.TextBlocks;
                    Visual.TextBlocks = new SmartTextBlock[textBlocksNumber];
                    // Copies only the first textBlocksNumber entries; the derendered tail is
                    // dropped.
                    Array.Copy(newArray, Visual.TextBlocks, textBlocksNumber);
                    SetTextBlockOrigins(textBlocksOrigins, textBlocksNumber);                        
                    return;
                }

                if (Visual.TextBlocks.Length < textBlocksNumber)
                {
                    SmartTextBlock[] newArray = Visual.TextBlocks;
                    Visual.TextBlocks = new SmartTextBlock[textBlocksNumber];
                    // Keeps the existing labels at their indexes; AddTextBlocks resets their
                    // origins and fills the rest.
                    Array.Copy(newArray, Visual.TextBlocks, newArray.Length);
                    AddTextBlocks(isFullRender, textBlocksOrigins, newArray.Length, textBlocksNumber);
                    return;
                }

                SetTextBlockOrigins(textBlocksOrigins, textBlocksNumber);

                return;
            }
            DerenderTextBlocks();
        }

        private void SetTextBlockOrigins(Point[] textBlocksOrigins, int textBlocksNumber)
        {
            for (int i = 0; i < textBlocksNumber; i++)
            {
                Visual.TextBlocks[i].Origin = textBlocksOrigins[i];
                // Each repositioned label is set back to SmartPosition.Start, the same as a newly
                // styled label.
                Visual.TextBlocks[i].SmartPosition = SmartPosition.Start;
            }
        }

        /// <summary>
        /// Fills TextBlocks from startIndex up to endIndex with new labels and moves the labels
        /// before startIndex to their new origins. With isFullRender true, a new label gets only
        /// its Origin; text, styling, canvas insertion and SmartPosition are set only when
        /// isFullRender is false.
        /// </summary>
        private void AddTextBlocks(bool isFullRender, Point[] textBlocksOrigins, int startIndex, int endIndex)
        {
            String text = null;
            double textBlockScale = 0;
            Point shadowOffset = new Point();
            Brush shadowFill = null;
            bool  showShadow = false;

            if (!isFullRender)
            {
                shadowOffset = this.ActualShadowOffset;
                shadowFill = this.ActualShadowFill;

                text = StringFormatUtil.Format(ActualCaption, this, ElementPropertyValue);
                // This is the inverse of the viewport scale; a viewport scale of 2 gives labels
                // half size in world units.
                textBlockScale = 1 / GetCurrentViewportScale();
                // A shadow is shown only when the offset is a real, non-zero vector and the fill
                // exists and is not fully transparent.
                showShadow = (!double.IsNaN(shadowOffset.X) && !double.IsNaN(shadowOffset.Y) && (shadowOffset.X != 0 || shadowOffset.Y != 0) && (shadowFill != null && shadowFill.Opacity != 0));
            }

            for (int i = 0; i < startIndex; i++)
            {
                Visual.TextBlocks[i].Origin = textBlocksOrigins[i];
                Visual.TextBlocks[i].SmartPosition = SmartPosition.Start;
            }

            for (int i = startIndex; i < endIndex; i++)
            {
                SmartTextBlock label = new SmartTextBlock();
                Visual.TextBlocks[i] = label;
                Visual.TextBlocks[i].Origin = textBlocksOrigins[i];

                if (!isFullRender)
                {
                    label.Element.Text             = text;
                    label.Element.IsHitTestVisible = false;
                    label.Element.FontFamily       = ActualFontFamily;
                    label.Element.FontWeight       = ActualFontWeight;
                    label.Element.Foreground       = ActualForeground;
                    label.Element.FontSize         = ActualFontSize;

                    Layer.TextCanvas.Children.Add(label.Element);
                    var scaleTransform = new ScaleTransform();
                    // RenderTransform
                    scaleTransform.ScaleX = scaleTransform.ScaleY = textBlockScale;
                    // Measured after text and font are set, so the scale centre reflects the
                    // label's own size.
                    Size labelSize = label.GetSmartElementSize();
                    scaleTransform.CenterX = labelSize.Width / 2;
                    scaleTransform.CenterY = labelSize.Height / 2;
                    label.Element.RenderTransform = scaleTransform;
                    label.Element.Visibility = ActualVisibility;
                    Canvas.SetZIndex(label.Element, ActualZIndex + 5);

                    if (showShadow)
                    {
                        label.ShadowElement = new TextBlock();                        
                        label.ShadowElement.IsHitTestVisible = false;
                        label.ShadowElement.FontFamily = label.Element.FontFamily;
                        label.ShadowElement.FontWeight = label.Element.FontWeight;
                        label.ShadowElement.Text = label.Element.Text;
                        label.ShadowElement.FontSize = label.Element.FontSize;
                        // Shares the label's ScaleTransform, so both scale about the same centre.
                        label.ShadowElement.RenderTransform = label.Element.RenderTransform;
                        Layer.TextCanvas.Children.Add(label.ShadowElement);
                        // The offset is converted by the same scale: (2, 2) at viewport scale 4
                        // becomes (0.5, 0.5).
                        label.ShadowOffset = new Point(shadowOffset.X * textBlockScale, shadowOffset.Y * textBlockScale);                        
                        label.ShadowElement.Foreground = shadowFill;
                        label.ShadowElement.Visibility = ActualVisibility;
                        // One below the label's z-index, so the shadow draws beneath the text.
                        Canvas.SetZIndex(label.ShadowElement, ActualZIndex + 4);
                    }
                    Visual.TextBlocks[i].SmartPosition = SmartPosition.Start;
                }
            }
        }

        #endregion GetGeometry

        #region RenderOverride

        internal override void RenderOverride()
        {
            Geometry geometry = GetGeometry(true, false);
            if (geometry != null)
            {
                // GetGeometry may already have created Visual and its TextBlocks; making a new one
                // here would lose those labels.
                if (Visual == null)
                {
                    Visual = new MapElementVisual();
                }

                Visual.Shape = new Path { Data = geometry };
            }
        }
        #endregion  RenderOverride
    }
    #endregion Surface Element
}
