/*
 * Builds a horizontal color legend for a map layer's value scale: a colored bar with value labels,
 * text shadows and leader lines, all held as children of this panel. Each size change calls
 * Update, which clears every child and, when the layer, its scale and brushes exist and the panel
 * has area, runs UpdateHorizontal. That method takes value stops from GetValueStops, creates
 * labels with the Get*Labels method for the display mode, fits and stacks them into rows kept in
 * Rows, then adds text, leaders and the bar built by the matching Update*Paths method.
 * ArrangeOverride later reads Rows and each label's Center to place text, and stretches every Path
 * over the panel. Each shadow child is added before the element it shadows.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics.Controls.Maps
{
    /// <summary>
    /// This control is used for displaying a map's MapColorSwatchPaneControl.
    /// </summary>
    internal class MapColorSwatchContent : Panel
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public MapColorSwatchContent()
        {
            // Every resize rebuilds the whole legend, because the label layout and bar geometry
            // depend on ActualWidth and ActualHeight. Update reads ColorSwatchPane without a null
            // check, so it must be set before the first size change.
            this.SizeChanged += (o, e) => { Update(); };
        }

        #endregion // Constructor

        /// <summary>
        /// The color swatch pane this content belongs to.
        /// </summary>
        public MapColorSwatchPane ColorSwatchPane { get; set; }

        #region Methods

        /// <summary>
        /// Override the <see cref="MeasureOverride"/> method.
        /// </summary>
        /// <param name="availableSize">The available space for for the control.</param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Children get unbounded space so each reports its natural size. Labels are placed by
            // their own size and are never clipped by the measure pass.
            base.MeasureOverride(availableSize);
            Size infinitySize = new Size(double.MaxValue, double.MaxValue);
            foreach (UIElement child in this.Children)
            {
                child.Measure(infinitySize);
            }
            // Whenever a dimension is unbounded, the legend keeps a fixed aspect ratio: width is 4
            // * MathUtil.PHI times the height.
            double phi = 4.0 * MathUtil.PHI;
            if (availableSize.Height == double.PositiveInfinity)
            {
                if (availableSize.Width == double.PositiveInfinity)
                {
                    // With both dimensions unbounded, the width falls back to 256 and the height
                    // is derived from it, giving 256 / (4 * PHI).
                    availableSize.Width = 256.0;
                }
                availableSize.Height = availableSize.Width / phi;
            }
            if (availableSize.Width == double.PositiveInfinity)
            {
                // The height is bounded but the width is not, so the width is derived from the
                // height at the same ratio. A bounded size in both dimensions is returned
                // unchanged.
                availableSize.Width = availableSize.Height * phi;
            }
            return availableSize;
        }

        /// <summary>
        /// Override the <see cref="ArrangeOverride"/> method.
        /// </summary>
        /// <param name="finalSize">The final size of the control.</param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            for (int i = 0; i < this.Children.Count; i++)
            {
                // Label text blocks are placed by their label's Center and assigned row. Any other
                // child that is not a Path is left unarranged.
                LabelTextBlock labelChild = this.Children[i] as LabelTextBlock;
                if (labelChild != null)
                {
                    MapLabel label = labelChild.Label;
                    double x = label.Center - 0.5 * label.Size.Width;
                    double y = 0.0;
                    // Rows is null until UpdateHorizontal has run, so labels fall back to the top
                    // edge. Once it has run, Rows holds the top y of each row.
                    if (Rows != null && Rows.Count > label.Row)
                    {
                        y = Rows[label.Row];
                    }
                    // The shadow copy of a label shares the same MapLabel, so the two are told
                    // apart by reference. Only the shadow is shifted by ShadowOffset.
                    if (label.ShadowTextBlock == labelChild)
                    {
                        x += ColorSwatchPane.ShadowOffset.X;
                        y += ColorSwatchPane.ShadowOffset.Y;
                    }
                    labelChild.Arrange(new Rect(x, y, label.Size.Width, label.Size.Height));
                }
                else
                {
                    Path path = this.Children[i] as Path;
                    if (path != null)
                    {
                        double x = 0.0;
                        double y = 0.0;
                        // Shadow paths are recognised by their Style reference being ShadowStyle.
                        // Their geometry is already in panel coordinates, so every path covers the
                        // full final size and only shadows are offset.
                        if (path.Style == ColorSwatchPane.ShadowStyle)
                        {
                            x = ColorSwatchPane.ShadowOffset.X;
                            y = ColorSwatchPane.ShadowOffset.Y;
                        }
                        path.Arrange(new Rect(new Point(x, y), finalSize));
                    }
                }
            }

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Swatch labels sit at their stop's position along a continuous bar. For example, a stop
        /// whose scaled value is 0.25, over a label rect starting at 10 with width 200, is centered
        /// at 10 + 0.25 * 200 = 60.
        /// </summary>
        private MapLabel[] GetSwatchLabels(Rect labelRect, System.Windows.Media.DoubleCollection valueStops, ValueScale scale)
        {
            MapLabel[] labels = new MapLabel[valueStops.Count];
            for (int i = 0; i < valueStops.Count; i++)
            {
                MapLabel label = new MapLabel();
                TextBlock textBlock = new TextBlock() { Style = ColorSwatchPane.TextStyle, Text = string.Format(ColorSwatchPane.LabelFormatString, valueStops[i]) };
                label.TextBlock = new LabelTextBlock(label, textBlock);
                TextBlock shadowTextBlock = new TextBlock() { Style = ColorSwatchPane.TextShadowStyle, Text = textBlock.Text };
                label.ShadowTextBlock = new LabelTextBlock(label, shadowTextBlock);
                double scaledValue = scale.GetScaledValue(valueStops[i]);
                label.ScaledValue = scaledValue;
                label.Center = labelRect.Left + scaledValue * labelRect.Width;
                labels[i] = label;
            }
            return labels;
        }

        /// <summary>
        /// Draws a continuous bar as many narrow slices clipped from one rounded rectangle.
        /// Children are added in this order: shadow, then slices, then the outline on top.
        /// </summary>
        private void UpdateSwatchPaths(Rect rect, System.Windows.Media.DoubleCollection valueStops, ValueScale scale)
        {
            // A gradient between neighbouring colors can only be built from solid brushes. If any
            // layer brush is not a SolidColorBrush, each slice uses a single brush instead.
            bool solidBrushes = true;
            foreach (Brush brush in this.ColorSwatchPane.Layer.Brushes)
            {
                if ((brush as SolidColorBrush) == null)
                {
                    solidBrushes = false;
                    break;
                }
            }

            // Insetting by half the stroke thickness keeps the outline's stroke inside rect rather
            // than spilling outside it.
            Path outline = new Path() { Style = this.ColorSwatchPane.SwatchStyle };
            Rect outlineRect = rect.GetInflated(
                -outline.StrokeThickness * 0.5, -outline.StrokeThickness * 0.5);
            outline.Data = new RectangleGeometry()
            {
                Rect = outlineRect,
                RadiusX = this.ColorSwatchPane.CornerRadius.X,
                RadiusY = this.ColorSwatchPane.CornerRadius.Y
            };
            this.Children.Add(new Path()
            {
                Data = outline.Data.Duplicate(),
                Style = this.ColorSwatchPane.ShadowStyle
            });

            if (rect.Width > 0)
            {
                // There is about one slice per 4 pixels, capped at 100. A 150-wide bar gives
                // ceil(37.5) = 38 slices, and a 1000-wide bar gives 100.
                int steps = Math.Min(100, (int)Math.Ceiling(rect.Width / 4.0));
                for (int i = 0; i < steps; i++)
                {
                    double left = (double)i / steps;
                    double right = (double)(i + 1) / steps;
                    // Each slice is one pixel wider than its share, so it overlaps its right
                    // neighbour and no gaps show between slices. Clipping the full rounded
                    // rectangle keeps the corner radii on the end slices.
                    Rect stepRect = new Rect(
                        outlineRect.Left + left * outlineRect.Width,
                        outlineRect.Top,
                        (right - left) * outlineRect.Width + 1,
                        outlineRect.Height);

                    Brush brush;
                    // The slice edges left and right are fractions along the bar. They are turned
                    // back into data values so the gradient runs from the color at the left edge
                    // to the color at the right edge.
                    if (solidBrushes)
                    {
                        double leftValue = scale.GetUnscaledValue(left);
                        double rightValue = scale.GetUnscaledValue(right);
                        brush = new LinearGradientBrush()
                        {
                            StartPoint = new Point(0.0, 0.0),
                            EndPoint = new Point(1.0, 0.0)
                        };
                        (brush as LinearGradientBrush).GradientStops.Add(new GradientStop()
                        {
                            Offset = 0.0,
                            Color = (this.ColorSwatchPane.Layer.GetScaledBrush(leftValue) as SolidColorBrush).Color
                        });
                        (brush as LinearGradientBrush).GradientStops.Add(new GradientStop()
                        {
                            Offset = 1.0,
                            Color = (this.ColorSwatchPane.Layer.GetScaledBrush(rightValue) as SolidColorBrush).Color
                        });
                    }
                    else
                    {
                        // Non-solid brushes cannot be blended, so the whole slice takes the brush
                        // for the value at its midpoint.
                        double value = scale.GetUnscaledValue(0.5 * (left + right));
                        brush = this.ColorSwatchPane.Layer.GetScaledBrush(value);
                    }

                    this.Children.Add(new Path()
                    {
                        Data = outline.Data.Duplicate(),
                        Fill = brush,
                        Clip = new RectangleGeometry() { Rect = stepRect }
                    });
                }
            }

            this.Children.Add(outline);
        }

        /// <summary>
        /// Sample labels are centered in equal cells, one per stop, whatever the stop values are.
        /// With 4 stops over a width of 200 starting at 0, the centers are 25, 75, 125 and 175.
        /// </summary>
        private MapLabel[] GetSampleLabels(Rect labelRect, System.Windows.Media.DoubleCollection valueStops, ValueScale scale)
        {
            MapLabel[] labels = new MapLabel[valueStops.Count];
            for (int i = 0; i < valueStops.Count; i++)
            {
                MapLabel label = new MapLabel();
                TextBlock textBlock = new TextBlock() { Style = ColorSwatchPane.TextStyle, Text = string.Format(ColorSwatchPane.LabelFormatString, valueStops[i]) };
                label.TextBlock = new LabelTextBlock(label, textBlock);
                TextBlock shadowTextBlock = new TextBlock() { Style = ColorSwatchPane.TextShadowStyle, Text = textBlock.Text };
                label.ShadowTextBlock = new LabelTextBlock(label, shadowTextBlock);
                double scaledValue = scale.GetScaledValue(valueStops[i]);
                label.ScaledValue = scaledValue;
                label.Center = labelRect.Left + (i + 0.5) * (labelRect.Width / valueStops.Count);
                labels[i] = label;
            }
            return labels;
        }

        /// <summary>
        /// Draws one separate rounded box per stop, each filled with the layer brush for that stop
        /// value. Each box is preceded by its shadow and followed by its outline.
        /// </summary>
        private void UpdateSamplePaths(Rect rect, System.Windows.Media.DoubleCollection valueStops, ValueScale scale)
        {
            Rect innerRect = rect.Duplicate();
            if (rect.Width > 0)
            {
                for (int i = 0; i < valueStops.Count; i++)
                {
                    double left = (double)i / valueStops.Count;
                    double right = (double)(i + 1) / valueStops.Count;
                    Path outline = new Path() { Style = this.ColorSwatchPane.SwatchStyle };
                    // A gap of 2 pixels is left on each side of a cell. The width is floored at 0
                    // so very narrow cells do not get negative widths.
                    Rect outlineRect = new Rect(
                        innerRect.Left + left * innerRect.Width + 2.0,
                        innerRect.Top,
                        Math.Max((right - left) * innerRect.Width - 4.0, 0.0),
                        innerRect.Height);
                    outlineRect = outlineRect.GetInflated(
                        -outline.StrokeThickness * 0.5, -outline.StrokeThickness * 0.5);
                    outline.Data = new RectangleGeometry()
                    {
                        Rect = outlineRect,
                        RadiusX = this.ColorSwatchPane.CornerRadius.X,
                        RadiusY = this.ColorSwatchPane.CornerRadius.Y
                    };

                    Path fill = new Path()
                    {
                        Data = outline.Data.Duplicate(),
                        Fill = ColorSwatchPane.Layer.GetScaledBrush(valueStops[i])
                    };
                    Path shadow = new Path()
                    {
                        Data = outline.Data.Duplicate(),
                        Style = this.ColorSwatchPane.ShadowStyle
                    };
                    this.Children.Add(shadow);
                    this.Children.Add(fill);
                    this.Children.Add(outline);
                }
            }
        }
        /// <summary>
        /// Range labels mark the boundaries between cells, so the first stop sits at the left edge
        /// and the last at the right. With 3 stops over 200 starting at 0, the centers are 0, 100
        /// and 200.
        /// </summary>
        private MapLabel[] GetRangeLabels(Rect labelRect, System.Windows.Media.DoubleCollection valueStops, ValueScale scale)
        {
            MapLabel[] labels = new MapLabel[valueStops.Count];
            for (int i = 0; i < valueStops.Count; i++)
            {
                double x = (double)i / (double)(valueStops.Count - 1);
                MapLabel label = new MapLabel();
                TextBlock textBlock = new TextBlock() { Style = ColorSwatchPane.TextStyle, Text = string.Format(ColorSwatchPane.LabelFormatString, valueStops[i]) };
                label.TextBlock = new LabelTextBlock(label, textBlock);
                TextBlock shadowTextBlock = new TextBlock() { Style = ColorSwatchPane.TextShadowStyle, Text = textBlock.Text };
                label.ShadowTextBlock = new LabelTextBlock(label, shadowTextBlock);
                double scaledValue = scale.GetScaledValue(valueStops[i]);
                label.ScaledValue = scaledValue;
                label.Center = labelRect.Left + x * labelRect.Width;
                labels[i] = label;
            }
            return labels;
        }
        /// <summary>
        /// Draws one box for each pair of neighbouring stops, so n stops give n - 1 boxes. There
        /// are no boxes when there are fewer than 2 stops.
        /// </summary>
        private void UpdateRangePaths(Rect rect, System.Windows.Media.DoubleCollection valueStops, ValueScale scale)
        {
            Rect innerRect = rect.Duplicate();
            if (rect.Width > 0)
            {
                // i is fixed at the number of intervals, and j walks through the intervals one at
                // a time.
                for (int i = valueStops.Count - 1, j = 0; j < i; j++)
                {
                    double left = (double)j / (double)i;
                    double right = (double)(j + 1) / (double)i;
                    Path outline = new Path() { Style = this.ColorSwatchPane.SwatchStyle };
                    Rect outlineRect = new Rect(
                        innerRect.Left + left * innerRect.Width + 2.0,
                        innerRect.Top,
                        Math.Max((right - left) * innerRect.Width - 4.0, 0.0),
                        innerRect.Height);
                    // Each range box is filled with the brush for the value midway between its two
                    // bounding stops. For example, stops 0, 10 and 30 give boxes colored for 5 and
                    // 20.
                    Brush brush = ColorSwatchPane.Layer.GetScaledBrush(0.5 * (valueStops[j] + valueStops[j + 1]));
                    outlineRect = outlineRect.GetInflated(
                        -outline.StrokeThickness * 0.5, -outline.StrokeThickness * 0.5);
                    outline.Data = new RectangleGeometry()
                    {
                        Rect = outlineRect,
                        RadiusX = this.ColorSwatchPane.CornerRadius.X,
                        RadiusY = this.ColorSwatchPane.CornerRadius.Y
                    };

                    Path fill = new Path()
                    {
                        Data = outline.Data.Duplicate(),
                        Fill = brush
                    };
                    Path shadow = new Path()
                    {
                        Data = outline.Data.Duplicate(),
                        Style = this.ColorSwatchPane.ShadowStyle
                    };
                    this.Children.Add(shadow);
                    this.Children.Add(fill);
                    this.Children.Add(outline);
                }
            }
        }
        /// <summary>
        /// Returns null when there is no layer or scale, or when either scale limit is NaN. In
        /// those cases UpdateHorizontal draws nothing.
        /// </summary>
        private System.Windows.Media.DoubleCollection GetValueStops()
        {
            MapLayer layer = ColorSwatchPane.Layer;
            ValueScale scale = layer != null ? layer.ValueScale : null;
            System.Windows.Media.DoubleCollection valueStops = null;
            if (scale != null &&
                !double.IsNaN(scale.MinimumValue) &&
                !double.IsNaN(scale.MaximumValue))
            {
                valueStops = scale.ValueStops;
                // A DistributionScale supplies its own stops, which are returned as they are, even
                // if null or few.
                if (scale is DistributionScale)
                {
                    return valueStops;
                }
                // Explicit stops are kept when there are at least 3. Otherwise, once the panel has
                // area, evenly spaced rounded stops are generated. With no area, the scale's own
                // stops are returned as they are.
                if (valueStops == null ||
                    valueStops.Count < 3)
                {
                    if (this.ActualWidth > 0.0 &&
                        this.ActualHeight > 0.0)
                    {
                        // A stop count below 3 is replaced by one stop per 16 pixels, clamped to
                        // between 2 and 10. The count is therefore at least 2, and count - 1 is
                        // never zero.
                        int count = scale.ValueStopCount;
                        if (count < 3)
                        {
                            count = (int)MathUtil.Clamp(
                                Math.Ceiling(this.ActualWidth / 16.0), 2.0, 10.0);
                        }
                        double minimum = scale.MinimumValue;
                        double maximum = scale.MaximumValue;
                        double delta = MathUtil.NiceCeiling(maximum - minimum);
                        double spacing = MathUtil.NiceRound(delta / (count - 1));
                        // The stops are the multiples of spacing that lie inside the range. With
                        // minimum 3, maximum 97 and spacing 20, left is 20 and right is 80.
                        double left = Math.Ceiling(minimum / spacing) * spacing;
                        double right = Math.Floor(maximum / spacing) * spacing;
                        valueStops = new System.Windows.Media.DoubleCollection();
                        // The exact limits are added at the ends when they are not multiples
                        // themselves. The example gives 3, 20, 40, 60, 80, 97.
                        if (minimum < left)
                        {
                            valueStops.Add(minimum);
                        }
                        for (double position = left; position <= right; position += spacing)
                        {
                            valueStops.Add(position);
                        }
                        if (maximum > right)
                        {
                            valueStops.Add(maximum);
                        }
                    }
                }
            }

            return valueStops;
        }

        #endregion // Methods

        #region Properties

        /// <summary>
        /// During row packing each entry holds the right edge of the last label placed in that row.
        /// Afterwards it is overwritten with the row's top y, which ArrangeOverride reads.
        /// </summary>
        private List<double> Rows { get; set; }

        #endregion // Properties

        /// <summary>
        /// Lays out the whole legend along the horizontal axis. It builds the labels, shrinks the
        /// usable span so the end labels fit, packs the labels into rows, places those rows above
        /// or below the bar, then adds the leaders and the bar itself.
        /// </summary>
        private void UpdateHorizontal()
        {
            MapLayer layer = ColorSwatchPane.Layer;
            ValueScale scale = layer != null ? ColorSwatchPane.Layer.ValueScale : null;
            System.Windows.Media.DoubleCollection stops = GetValueStops();
            ColorSwatchPaneDisplayMode mode = ColorSwatchPane.DisplayMode;
            if (scale == null || stops == null)
            {
                return;
            }
            // The label area is reduced so shadows stay inside the panel. A positive offset
            // shrinks the width or height by that amount, and a negative one moves the origin
            // inward. For example, an offset of (3, 2) removes 3 from the width and 2 from the
            // height.
            Rect labelRect = new Rect(0.0, 0.0, this.ActualWidth, this.ActualHeight);
            labelRect.X -= Math.Min(0.0, ColorSwatchPane.ShadowOffset.X);
            labelRect.Y -= Math.Min(0.0, ColorSwatchPane.ShadowOffset.Y);
            labelRect.Width -= Math.Max(0.0, ColorSwatchPane.ShadowOffset.X);
            labelRect.Height -= Math.Max(0.0, ColorSwatchPane.ShadowOffset.Y);

            MapLabel[] labels = null;
            switch (mode)
            {
                case ColorSwatchPaneDisplayMode.Swatch:
                    labels = GetSwatchLabels(labelRect, stops, scale);
                    break;
                case ColorSwatchPaneDisplayMode.Sample:
                    labels = GetSampleLabels(labelRect, stops, scale);
                    break;
                case ColorSwatchPaneDisplayMode.Range:
                    labels = GetRangeLabels(labelRect, stops, scale);
                    break;
            }

            // The span is widened to cover how far any label extends past either edge of
            // labelRect.
            double minimum = labelRect.Left;
            double maximum = labelRect.Right;
            foreach (MapLabel label in labels)
            {
                minimum = Math.Min(
                    minimum, label.Center - 
                    0.5 * label.Size.Width);
                maximum = Math.Max(
                    maximum, label.Center + 
                    0.5 * label.Size.Width);
            }
            // Each end is mirrored inward by its overhang, so the span shrinks by the same amount
            // the labels stuck out. For example, over 0..200 with 40-wide labels at 0 and 200, the
            // extents are -20 and 220, and the new span becomes 20..180.
            minimum = 2.0 * labelRect.Left - minimum;
            maximum = 2.0 * labelRect.Right - maximum;
            if (minimum > maximum)
            {
                double swap = minimum;
                minimum = maximum;
                maximum = swap;
            }
            // Centers are remapped linearly from the old span to the new one, so the end labels
            // now sit flush with the panel edges.
            foreach (MapLabel label in labels)
            {
                double t = (label.Center - labelRect.Left) / (labelRect.Width);
                label.Center = minimum + t * (maximum - minimum);
            }
            labelRect = new Rect(minimum, labelRect.Top, maximum - minimum, labelRect.Height);

            // A fresh list is used on each update, so no rows are carried over from an earlier
            // layout.
            this.Rows = new List<double>();

            bool outside;
            // Each pass adds one more row and deals the labels round-robin into the rows. If any
            // label would start before the previous label in its row ends, the pass is retried
            // with another row. When there are as many rows as labels, no row holds two labels, so
            // the loop ends by then at the latest.
            do
            {
                outside = false;
                for (int j = 0; j < this.Rows.Count; j++)
                {
                    this.Rows[j] = double.MinValue;
                }
                this.Rows.Add(double.MinValue);
                for (int i = 0; i < labels.Length; i++)
                {
                    // With 5 labels that overlap only their direct neighbours, one row fails. With
                    // two rows, labels 0, 2 and 4 go in row 0 and labels 1 and 3 in row 1.
                    labels[i].Row = i % this.Rows.Count;
                    if (labels[i].Center - 0.5 * labels[i].Size.Width < this.Rows[labels[i].Row])
                    {
                        outside = true;
                        break;
                    }
                    this.Rows[labels[i].Row] = labels[i].Center + 0.5 * labels[i].Size.Width;
                }
            }
            while (outside);

            int rowCount = this.Rows.Count;
            // All rows take the first label's height. With no labels the height is 0, so the bar
            // keeps the full height.
            double height = labels.Length == 0 ? 0.0 : labels.First().Size.Height;
            Rect barRect = labelRect.Duplicate();
            switch (ColorSwatchPane.LabelMode)
            {
                // Even rows stack downward from the top and odd rows stack upward from the bottom.
                // Row 0 is at the top, row 1 at the bottom, row 2 at the top plus one height, and
                // so on. Each top row pushes the bar down.
                case MapColorSwatchPaneLabelMode.Alternate:
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        if ((i & 1) == 0)
                        {
                            this.Rows[i] = labelRect.Top + Math.Floor(i * 0.5) * height;
                            barRect.Y += height;
                        }
                        else
                        {
                            this.Rows[i] = labelRect.Bottom - (1 + Math.Floor(i * 0.5)) * height;
                        }
                    }
                    break;
                // All rows stack downward from the top, and the bar starts below them.
                case MapColorSwatchPaneLabelMode.Top:
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        this.Rows[i] = labelRect.Top + i * height;
                        barRect.Y += height;
                    }
                    break;
                // All rows stack upward from the bottom, so the bar keeps its top edge.
                case MapColorSwatchPaneLabelMode.Bottom:
                    for (int i = 0; i < this.Rows.Count; i++)
                    {
                        this.Rows[i] = labelRect.Bottom - (i + 1) * height;
                    }
                    break;
            }
            // The bar gets whatever height the label rows leave. If the rows take all of it, the
            // bar's height is 0 and no bar is drawn.
            barRect.Height = Math.Max(0, barRect.Height - (this.Rows.Count * height));

            Path leaderPath = null;
            foreach (MapLabel label in labels)
            {
                double y = this.Rows[label.Row];
                if (label.ShadowTextBlock != null)
                {
                    this.Children.Add(label.ShadowTextBlock);
                }
                this.Children.Add(label.TextBlock);
                // Labels in the highest-numbered row get no leader. Every other label gets a
                // vertical line joining it to the bar, and all of these lines are collected in one
                // shared GeometryGroup.
                if (label.Row < (rowCount - 1))
                {
                    if (leaderPath == null)
                    {
                        leaderPath = new Path()
                        {
                            Style = ColorSwatchPane.LeaderStyle,
                            Data = new GeometryGroup()
                        };
                    }
                    Geometry line = null;
                    // A label above the bar is joined from its bottom edge to the bar's top. A
                    // label below the bar is joined from its top edge to the bar's bottom.
                    if (y < barRect.Top)
                    {
                        line = new LineGeometry()
                        {
                            StartPoint = new Point(label.Center, y + height),
                            EndPoint = new Point(label.Center, barRect.Top)
                        };
                    }
                    else
                    {
                        line = new LineGeometry()
                        {
                            StartPoint = new Point(label.Center, y),
                            EndPoint = new Point(label.Center, barRect.Bottom)
                        };
                    }
                    ((GeometryGroup)leaderPath.Data).Children.Add(line);
                }
            }
            if (leaderPath != null)
            {
                // The leader shadow copies the geometry and is added first, so it is drawn beneath
                // the leaders.
                Path shadowLeaderPath = new Path()
                {
                    Data = leaderPath.Data.Duplicate(),
                    Style = ColorSwatchPane.ShadowStyle
                };
                this.Children.Add(shadowLeaderPath);
                this.Children.Add(leaderPath);
            }

            // The bar paths use the same stops and scale as the labels, so the bar lines up with
            // the label positions.
            if (barRect.Height > 0.0)
            {
                switch (mode)
                {
                    case ColorSwatchPaneDisplayMode.Swatch:
                        UpdateSwatchPaths(barRect, stops, scale);
                        break;
                    case ColorSwatchPaneDisplayMode.Sample:
                        UpdateSamplePaths(barRect, stops, scale);
                        break;
                    case ColorSwatchPaneDisplayMode.Range:
                        UpdateRangePaths(barRect, stops, scale);
                        break;
                }
            }
        }
        
        /// <summary>
        /// Update the control.
        /// </summary>
        public void Update()
        {
            // The legend is rebuilt from nothing each time. When the early return below is taken,
            // the panel is left empty.
            this.Children.Clear();

            if (ColorSwatchPane.Layer == null ||
                ColorSwatchPane.Layer.ValueScale == null ||
                ColorSwatchPane.Layer.Brushes == null ||
                this.ActualWidth == 0.0 ||
                this.ActualHeight == 0.0)
            {
                return;
            }
            Thickness margin = this.Margin;
            // The clip is widened by the margin on every side. Shadows and labels may spill into
            // the margin, but nothing is drawn beyond it.
            this.Clip = new RectangleGeometry()
            {
                Rect = new Rect(
                    -margin.Left,
                    -margin.Top,
                    this.ActualWidth + margin.Left + margin.Right,
                    this.ActualHeight + margin.Top + margin.Bottom)
            };
            // Every display mode goes through UpdateHorizontal, which picks the mode-specific
            // label and path methods itself. Any other mode draws nothing.
            switch (ColorSwatchPane.DisplayMode)
            {
                case ColorSwatchPaneDisplayMode.Range:
                    UpdateHorizontal();
                    break;
                case ColorSwatchPaneDisplayMode.Sample:
                    UpdateHorizontal();
                    break;
                case ColorSwatchPaneDisplayMode.Swatch:
                    UpdateHorizontal();
                    break;
            }
        }
    }
}
