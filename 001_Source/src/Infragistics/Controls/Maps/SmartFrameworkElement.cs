using System.Windows;
// using Infragistics.Controls.Primitives; (nothing of it is used, and no assembly of this build holds it)
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Maps
{
    // This class is internal but created to avoid code duplication. It is safe to change 
    // the C#-code but without changing the public API contract.
    //
    // Must inherit with T from FrameworkElement to be able to use the underlying 
    // elements in the descendant 
    internal class SmartFrameworkElement<T> : ISmartPlaceable where T : FrameworkElement
    {
        private T _element;
        #region Public properties

        public T Element
        {
            get { return this._element; }
            set { this._element = value; }
        }

        public T ShadowElement { get; set; }

        public Point Origin { get; set; }

        public double SmartSize { get; set; }

        public Point ShadowOffset { get; set; }
        #endregion

        #region Smart placement
        private static SmartPosition[] smartPositions = new[] {
            SmartPosition.Centered, SmartPosition.LeftCenter, SmartPosition.BottomLeft,
            SmartPosition.BottomCenter, SmartPosition.TopLeft, SmartPosition.TopCenter,
            SmartPosition.BottomRight, SmartPosition.RightCenter, SmartPosition.TopRight
        };

        /// <summary>
        /// Gets the positions that are tried for smart placement.
        /// </summary>
        public virtual SmartPosition[] GetSmartPositions()
        {
            return SmartFrameworkElement<T>.smartPositions;
        }

        /// <summary>
        /// Gets the actual size of the element.
        /// </summary>
        internal Size GetSmartElementSize()
        {

            return new Size(Element.ActualWidth, Element.ActualHeight);
        }

        /// <summary>
        /// Gets the smart bounds.
        /// </summary>
        /// <param name="position">The position.</param>
        public Rect GetSmartBounds(SmartPosition position)
        {
            var actualElementSize = GetSmartElementSize();
            double w = actualElementSize.Width;
            double h = actualElementSize.Height;

            Point offset;

            if (Element.RenderTransform != null && Element.RenderTransform is ScaleTransform)
            {
                var scaleTransform = (ScaleTransform)Element.RenderTransform;
                // we need to apply the scale, as the width/height in the template AFAIK do not do apply
                w *= scaleTransform.ScaleX;
                h *= scaleTransform.ScaleY;

                offset = this.GetOffset(position, w, h);

                // center scaling
                offset.X += (w - actualElementSize.Width) / 2d;
                offset.Y += (h - actualElementSize.Height) / 2d;
            }
            else
            {
                offset = this.GetOffset(position, w, h);
            }

            return new Rect(Origin.X + offset.X, Origin.Y + offset.Y, w, h);
        }

        /// <summary>
        /// Gets or sets the opacity of the UI element.
        /// </summary>
        /// <value>The smart opacity.</value>
        public double Opacity
        {
            get
            {
                return Element.Opacity;
            }
            set
            {
                Element.Opacity = value;
                if (this.ShadowElement != null)
                {
                    ShadowElement.Opacity = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the associated UI element.
        /// </summary>
        /// <value>The smart visibility.</value>
        public Visibility Visibility
        {
            get
            {
                return Element.Visibility;
            }
            set
            {
                
                Element.Visibility = value;
                if (this.ShadowElement != null)
                {
                    ShadowElement.Visibility = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the smart position.
        /// </summary>
        /// <value>The smart position.</value>
        public SmartPosition SmartPosition
        {
            get
            {
                return this.smartPosition;
            }
            set
            {
                this.smartPosition = value;                
                var actualElementSize = GetSmartElementSize();
                Point offset;
                if (Element.RenderTransform != null && Element.RenderTransform is ScaleTransform)
                {
                    var scaleTransform = (ScaleTransform)Element.RenderTransform;

                    // we need to apply the scale, as the width/height in the template AFAIK do not do apply
                    var targetWidth = actualElementSize.Width * scaleTransform.ScaleX;
                    var targetHeight = actualElementSize.Height * scaleTransform.ScaleY;

                    offset = this.GetOffset(this.smartPosition, targetWidth, targetHeight);
                    // center scaling
                    offset.X += (targetWidth - actualElementSize.Width) / 2d;
                    offset.Y += (targetHeight - actualElementSize.Height) / 2d;
                }
                else
                {
                    offset = this.GetOffset(this.smartPosition, actualElementSize.Width, actualElementSize.Height);
                }

                // Note: SmartPosition is relative to the Origin
                Canvas.SetLeft(this.Element, this.Origin.X + offset.X);
                Canvas.SetTop(this.Element, this.Origin.Y + offset.Y);

                if (this.ShadowElement != null)
                {
                    Canvas.SetLeft(this.ShadowElement, this.Origin.X + offset.X + this.ShadowOffset.X);
                    Canvas.SetTop(this.ShadowElement, this.Origin.Y + offset.Y + this.ShadowOffset.Y);
                }
            }
        }

        private Point GetOffset(SmartPosition position, double w, double h)
        {
            switch (position)
            {
                case SmartPosition.BottomRight:
                    return new Point(-w - this.SmartSize, -h - this.SmartSize); //the callout is at the top right
                case SmartPosition.BottomCenter:
                    return new Point(-w * 0.5, -h - this.SmartSize); //the callout is directly on the top
                case SmartPosition.BottomLeft:
                    return new Point(this.SmartSize, -h - this.SmartSize); //the callout is at the top left
                case SmartPosition.RightCenter:
                    return new Point(-w - this.SmartSize, -h * 0.5); //the callout is on the right
                case SmartPosition.Centered:
                    return new Point(-w * 0.5, -h * 0.5); //the callout is centered at the datapoint position
                case SmartPosition.LeftCenter:
                    return new Point(this.SmartSize, -h * 0.5); //the callout is on the left
                case SmartPosition.TopRight:
                    return new Point(-w - this.SmartSize, this.SmartSize); //the callout is at the bottom right
                case SmartPosition.TopCenter:
                    return new Point(-w * 0.5, this.SmartSize); //the callout is at the bottom on the axis
                default:
                    return new Point(this.SmartSize, this.SmartSize); //the callout is at the bottom left
            }
        }

        private SmartPosition smartPosition;
        #endregion
    }
}
