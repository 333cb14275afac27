// Stand-in for the Blend SDK's System.Windows.Interactivity (outside code): what can be attached to an element.
namespace System.Windows.Interactivity
{
    internal interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }
}
