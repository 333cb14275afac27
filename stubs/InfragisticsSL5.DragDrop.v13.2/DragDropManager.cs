// Stand-in for Infragistics' drag and drop framework (outside code): an element with a DragSource is dragged with
// the left mouse button; released over an element with a DropTarget, the source's Drop event is raised.
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.DragDrop
{
	/// <summary>Holds the attached DragSource and DropTarget properties and carries out the drags.</summary>
	public static class DragDropManager
	{
		public static readonly DependencyProperty DragSourceProperty = DependencyProperty.RegisterAttached("DragSource",
			typeof(DragSource), typeof(DragDropManager), new PropertyMetadata(null, OnDragSourceChanged));

		public static readonly DependencyProperty DropTargetProperty = DependencyProperty.RegisterAttached("DropTarget",
			typeof(DropTarget), typeof(DragDropManager), new PropertyMetadata(null));

		private static Point _pressPoint;
		private static UIElement _pressed;
		private static bool _dragging;

		public static DragSource GetDragSource(DependencyObject element)
		{
			return (DragSource)element.GetValue(DragSourceProperty);
		}

		public static void SetDragSource(DependencyObject element, DragSource value)
		{
			element.SetValue(DragSourceProperty, value);
		}

		public static DropTarget GetDropTarget(DependencyObject element)
		{
			return (DropTarget)element.GetValue(DropTargetProperty);
		}

		public static void SetDropTarget(DependencyObject element, DropTarget value)
		{
			element.SetValue(DropTargetProperty, value);
		}

		private static void OnDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = d as UIElement;

			if (element == null)
				return;

			element.PreviewMouseLeftButtonDown -= OnMouseDown;
			element.PreviewMouseMove -= OnMouseMove;
			element.PreviewMouseLeftButtonUp -= OnMouseUp;

			if (e.NewValue != null)
			{
				element.PreviewMouseLeftButtonDown += OnMouseDown;
				element.PreviewMouseMove += OnMouseMove;
				element.PreviewMouseLeftButtonUp += OnMouseUp;
			}
		}

		private static void OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			_pressed = (UIElement)sender;
			_pressPoint = e.GetPosition(null);
			_dragging = false;
		}

		private static void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_pressed != sender || _dragging || e.LeftButton != MouseButtonState.Pressed)
				return;

			Vector moved = e.GetPosition(null) - _pressPoint;

			if (System.Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && System.Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
				return;

			DragSource source = GetDragSource(_pressed);

			if (source == null || !source.IsDraggable || !source.OnDragStart(_pressed))
			{
				_pressed = null;
				return;
			}

			_dragging = true;
			_pressed.CaptureMouse();
		}

		private static void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			UIElement pressed = _pressed;
			bool dragging = _dragging;

			_pressed = null;
			_dragging = false;

			if (pressed == null || !dragging)
				return;

			pressed.ReleaseMouseCapture();

			UIElement target = FindDropTarget(pressed, e);
			DragSource source = GetDragSource(pressed);

			if (target != null && source != null)
				source.OnDrop(pressed, new DropEventArgs { Data = source.DataObject, DragSource = pressed, DropTarget = target });
		}

		/// <summary>The element under the mouse, or its nearest ancestor, that is a drop target.</summary>
		private static UIElement FindDropTarget(UIElement pressed, MouseEventArgs e)
		{
			Window window = Window.GetWindow(pressed);

			if (window == null)
				return null;

			HitTestResult hit = VisualTreeHelper.HitTest(window, e.GetPosition(window));
			DependencyObject current = hit != null ? hit.VisualHit : null;

			while (current != null)
			{
				DropTarget target = GetDropTarget(current);

				if (target != null && target.IsDropTarget && current is UIElement)
					return (UIElement)current;

				current = VisualTreeHelper.GetParent(current);
			}

			return null;
		}
	}
}
