// Stand-in for Telerik's RadHorizontalBulletGraph (outside code): a horizontal bar filled with FeaturedMeasureBrush in
// proportion to FeaturedMeasure between Minimum and Maximum, with tick marks of the scale unless
// QuantitativeScaleVisibility hides them.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadHorizontalBulletGraph : Control
    {
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(double), typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(double), typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(100.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FeaturedMeasureProperty =
            DependencyProperty.Register("FeaturedMeasure", typeof(double), typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty FeaturedMeasureBrushProperty =
            DependencyProperty.Register("FeaturedMeasureBrush", typeof(Brush), typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(Brushes.Black, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty QuantitativeScaleVisibilityProperty =
            DependencyProperty.Register("QuantitativeScaleVisibility", typeof(Visibility), typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.AffectsRender));

        private const int Ticks = 5;

        static RadHorizontalBulletGraph()
        {
            BackgroundProperty.OverrideMetadata(typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            BorderBrushProperty.OverrideMetadata(typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            BorderThicknessProperty.OverrideMetadata(typeof(RadHorizontalBulletGraph), new FrameworkPropertyMetadata(new Thickness(), FrameworkPropertyMetadataOptions.AffectsRender));
        }

        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public double FeaturedMeasure
        {
            get { return (double)GetValue(FeaturedMeasureProperty); }
            set { SetValue(FeaturedMeasureProperty, value); }
        }

        public Brush FeaturedMeasureBrush
        {
            get { return (Brush)GetValue(FeaturedMeasureBrushProperty); }
            set { SetValue(FeaturedMeasureBrushProperty, value); }
        }

        public Visibility QuantitativeScaleVisibility
        {
            get { return (Visibility)GetValue(QuantitativeScaleVisibilityProperty); }
            set { SetValue(QuantitativeScaleVisibilityProperty, value); }
        }

        // The share of the bar that the measure fills, from 0 to 1.
        internal double FilledFraction()
        {
            double range = Maximum - Minimum;
            if (range <= 0 || double.IsNaN(FeaturedMeasure))
            {
                return 0;
            }
            return Math.Max(0, Math.Min(1, (FeaturedMeasure - Minimum) / range));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            Rect bounds = new Rect(0, 0, ActualWidth, ActualHeight);
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }

            Thickness border = BorderThickness;
            Pen pen = BorderBrush != null && border.Left > 0 ? new Pen(BorderBrush, border.Left) : null;
            drawingContext.DrawRectangle(Background, pen, bounds);

            Rect inner = new Rect(border.Left, border.Top,
                Math.Max(0, bounds.Width - border.Left - border.Right), Math.Max(0, bounds.Height - border.Top - border.Bottom));
            Rect measure = new Rect(inner.X, inner.Y + inner.Height / 4, inner.Width * FilledFraction(), inner.Height / 2);
            drawingContext.DrawRectangle(FeaturedMeasureBrush, null, measure);

            if (QuantitativeScaleVisibility == Visibility.Visible)
            {
                Pen tick = new Pen(Brushes.Gray, 1);
                for (int i = 1; i < Ticks; i++)
                {
                    double x = inner.X + inner.Width * i / Ticks;
                    drawingContext.DrawLine(tick, new Point(x, inner.Bottom - inner.Height / 4), new Point(x, inner.Bottom));
                }
            }
        }
    }
}
