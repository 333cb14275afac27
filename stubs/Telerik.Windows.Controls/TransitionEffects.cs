// Stand-in for Telerik's transition effects (outside code): Telerik drew them with pixel shaders; here each is a plain
// WPF animation of opacity, scale, position or angle of the new content, with the settings the program gives.
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls.TransitionControl;

namespace Telerik.Windows.Controls.TransitionEffects
{
    // The new content fades in.
    public class FadeTransition : TransitionProvider
    {
        internal override void Play(UIElement content, Duration duration)
        {
            AnimateOpacity(content, 0, duration);
        }
    }

    // The new content fades in while sliding in at the given Angle (turns of a circle); Darker is how dark it starts
    // (0 to 1), Thickness how far it slides (a share of its width).
    public class LinearFadeTransition : TransitionProvider
    {
        public double Angle { get; set; }

        public double Darker { get; set; }

        public double Thickness { get; set; }

        internal override void Play(UIElement content, Duration duration)
        {
            AnimateOpacity(content, 1 - System.Math.Max(0, System.Math.Min(1, Darker)), duration);
            double width = content.RenderSize.Width;
            double radians = Angle * 2 * System.Math.PI;
            TranslateTransform move = new TranslateTransform();
            AnimateTransform(content, move, TranslateTransform.XProperty, -System.Math.Cos(radians) * Thickness * width, 0, duration);
        }
    }

    // The new content grows from a point while it fades in.
    public class MotionBlurredZoomTransition : TransitionProvider
    {
        internal override void Play(UIElement content, Duration duration)
        {
            AnimateOpacity(content, 0, duration);
            ScaleTransform scale = new ScaleTransform();
            AnimateTransform(content, scale, ScaleTransform.ScaleXProperty, 0.2, 1, duration);
            scale.BeginAnimation(ScaleTransform.ScaleYProperty, new System.Windows.Media.Animation.DoubleAnimation(0.2, 1, duration));
        }
    }

    // The new content slides in from the right, growing to its size.
    public class SlideAndZoomTransition : TransitionProvider
    {
        internal override void Play(UIElement content, Duration duration)
        {
            TranslateTransform move = new TranslateTransform();
            AnimateTransform(content, move, TranslateTransform.XProperty, content.RenderSize.Width, 0, duration);
        }
    }

    // The new content turns over about its vertical axis.
    public class FlipWarpTransition : TransitionProvider
    {
        internal override void Play(UIElement content, Duration duration)
        {
            ScaleTransform scale = new ScaleTransform();
            AnimateTransform(content, scale, ScaleTransform.ScaleXProperty, -1, 1, duration);
        }
    }

    // The new content rolls down from the top.
    public class RollTransition : TransitionProvider
    {
        internal override void Play(UIElement content, Duration duration)
        {
            ScaleTransform scale = new ScaleTransform();
            AnimateTransform(content, scale, ScaleTransform.ScaleYProperty, 0, 1, duration);
        }
    }

    // The new content swings in at the given Angle (turns of a circle) by Amplitude (a share of a half turn).
    public class WaveTransition : TransitionProvider
    {
        public double Angle { get; set; }

        public double Amplitude { get; set; }

        internal override void Play(UIElement content, Duration duration)
        {
            RotateTransform rotate = new RotateTransform();
            AnimateTransform(content, rotate, RotateTransform.AngleProperty, Amplitude * 180 * (Angle >= 0.5 ? -1 : 1), 0, duration);
        }
    }
}
