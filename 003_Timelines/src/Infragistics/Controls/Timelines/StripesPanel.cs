using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;

namespace Infragistics.Controls.Timelines
{
    /// <summary>
    /// Panel for showing Stripes of a XamTimeline
    /// </summary>
    [DesignTimeVisible(false)]
    public class StripesPanel : Panel
    {
        private XamTimeline _timeline;

        /// <summary>
        /// Constructs instance of a StripesPanel
        /// </summary>
        public StripesPanel()
        {
            this.SizeChanged += new SizeChangedEventHandler(StripesPanel_SizeChanged);
        }

        internal XamTimeline Timeline
        {
            get
            {
                return _timeline;
            }
            set
            {
                _timeline = value;
            }
        }

        void StripesPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Create the clip region when the size of this panel changes.
            RectangleGeometry geometry = new RectangleGeometry();
            geometry.Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
            this.Clip = geometry;
        }

        /// <summary>
        /// Overrides the default Measure behavior to lay out the elements
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            base.MeasureOverride(availableSize);
            if (double.IsInfinity(availableSize.Width))
            {
                availableSize.Width = 0.0;
            }
            if (double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = 0.0;
            }
            Size size = new Size(double.MaxValue, double.MaxValue);
            foreach (Stripe child in base.Children)
            {
                child.Measure(size);
            }
            return availableSize;
        }

        /// <summary>
        /// Overrides the default Arrange behavior to lay out the elements
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.Timeline == null)
            {
                return finalSize;
            }

            double top = 0.0;
            double start = 0.0;
            double end = 0.0;
            double h = finalSize.Height;
            TimelineAxis axis = this.Timeline.Axis;
            if ((axis == null) || (axis.Timeline == null) || !axis.IsValid)
            {
                return finalSize;
            }
            foreach (Stripe stripe in base.Children)
            {
                start = axis.GetWindowBasedPosition(stripe.StripeValue);
                end = axis.GetWindowBasedPosition(stripe.StripeValue + stripe.ActualUnit);
                Rect finalRect = new Rect(start, top, end - start, h);
                stripe.Arrange(finalRect);
            }
            return finalSize;
        }


    }
}
