// Stand-in for Telerik's TransitionProvider (outside code): how RadTransitionControl brings in new content; each
// provider plays its own short WPF animation on the new content for the given duration.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Telerik.Windows.Controls.TransitionControl
{
    public abstract class TransitionProvider
    {
        // Animates the element that has just become the content, over the duration.
        internal abstract void Play(UIElement content, Duration duration);

        internal static void AnimateOpacity(UIElement content, double from, Duration duration)
        {
            content.BeginAnimation(UIElement.OpacityProperty, new DoubleAnimation(from, 1, duration));
        }

        internal static void AnimateTransform(UIElement content, Transform transform, DependencyProperty property, double from, double to, Duration duration)
        {
            content.RenderTransformOrigin = new Point(0.5, 0.5);
            content.RenderTransform = transform;
            transform.BeginAnimation(property, new DoubleAnimation(from, to, duration) { EasingFunction = new QuadraticEase() });
        }
    }
}
