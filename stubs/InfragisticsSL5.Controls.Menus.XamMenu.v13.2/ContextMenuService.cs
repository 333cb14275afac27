// Stand-in for Infragistics' XamMenu (outside code): attaches a ContextMenuManager to an element and opens its menu
// on the manager's click.
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls.Menus
{
	/// <summary>Attached <c>Manager</c> property: the context menu an element opens.</summary>
	public static class ContextMenuService
	{
		public static readonly DependencyProperty ManagerProperty = DependencyProperty.RegisterAttached(
			"Manager", typeof(ContextMenuManager), typeof(ContextMenuService), new PropertyMetadata(null, OnManagerChanged));

		public static ContextMenuManager GetManager(DependencyObject element)
		{
			return (ContextMenuManager)element.GetValue(ManagerProperty);
		}

		public static void SetManager(DependencyObject element, ContextMenuManager manager)
		{
			element.SetValue(ManagerProperty, manager);
		}

		private static void OnManagerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = d as UIElement;
			if (element == null)
				return;
			// handledEventsToo: a button marks its own left click handled
			element.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseUp));
			element.RemoveHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnMouseUp));
			if (e.NewValue != null)
			{
				element.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnMouseUp), true);
				element.AddHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnMouseUp), true);
			}
		}

		private static void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			UIElement element = (UIElement)sender;
			ContextMenuManager manager = GetManager(element);
			if (manager == null || manager.ContextMenu == null)
				return;
			MouseButton button = manager.OpenMode == OpenMode.LeftClick ? MouseButton.Left : MouseButton.Right;
			if (e.ChangedButton != button || Keyboard.Modifiers != manager.ModifierKeys)
				return;
			manager.ContextMenu.OpenOver(element);
			e.Handled = true;
		}
	}
}
