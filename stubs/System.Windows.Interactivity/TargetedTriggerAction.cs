// Stand-in for the Blend SDK's TargetedTriggerAction (outside code): an action on a target element, the one named by
// TargetName in the attached element's name scope, or else the attached element itself.
namespace System.Windows.Interactivity
{
    public abstract class TargetedTriggerAction<T> : TriggerAction<DependencyObject> where T : class
    {
        public static readonly DependencyProperty TargetNameProperty =
            DependencyProperty.Register("TargetName", typeof(string), typeof(TargetedTriggerAction<T>), new PropertyMetadata(null));

        public string TargetName
        {
            get { return (string)GetValue(TargetNameProperty); }
            set { SetValue(TargetNameProperty, value); }
        }

        protected T Target
        {
            get
            {
                if (string.IsNullOrEmpty(TargetName))
                {
                    return AssociatedObject as T;
                }
                FrameworkElement element = AssociatedObject as FrameworkElement;
                return element == null ? null : element.FindName(TargetName) as T;
            }
        }
    }
}
