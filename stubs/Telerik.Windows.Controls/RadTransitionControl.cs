// Stand-in for Telerik's RadTransitionControl (outside code): shows its content; when the content changes, the new one
// comes in with the Transition over Duration (no animation without a transition or with a zero duration).
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TransitionControl;

namespace Telerik.Windows.Controls
{
    public class RadTransitionControl : ContentControl
    {
        public static readonly DependencyProperty TransitionProperty =
            DependencyProperty.Register("Transition", typeof(TransitionProvider), typeof(RadTransitionControl), new PropertyMetadata(null));

        public static readonly DependencyProperty DurationProperty =
            DependencyProperty.Register("Duration", typeof(TimeSpan), typeof(RadTransitionControl), new PropertyMetadata(TimeSpan.Zero));

        public TransitionProvider Transition
        {
            get { return (TransitionProvider)GetValue(TransitionProperty); }
            set { SetValue(TransitionProperty, value); }
        }

        public TimeSpan Duration
        {
            get { return (TimeSpan)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            UIElement element = newContent as UIElement;
            if (element != null && Transition != null && Duration > TimeSpan.Zero)
            {
                Transition.Play(element, new Duration(Duration));
            }
        }
    }
}
