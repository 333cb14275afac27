// Stand-in for Infragistics' shared base library (outside code): visual tree, focus, keyboard and XAML helpers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace Infragistics.Controls
{
	/// <summary>Helpers for the visual tree, focus, the keyboard, bindings and XAML.</summary>
	public static class PresentationUtilities
	{
		/// <summary>Adds the element to (or removes it from) the panel's children, taking it from a previous panel.</summary>
		public static void ReparentElement(Panel panel, UIElement element, bool add = true)
		{
			if (panel == null || element == null)
				return;

			if (add)
			{
				DependencyObject parent = VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);

				if (parent == panel)
					return;

				Panel oldPanel = parent as Panel;

				if (oldPanel != null)
					oldPanel.Children.Remove(element);

				panel.Children.Add(element);
			}
			else if (panel.Children.Contains(element))
				panel.Children.Remove(element);
		}

		public static Binding CreateBinding(string path)
		{
			return new Binding(path);
		}

		/// <summary>The nearest ancestor (or the element itself) of type T that matches the filter, not going above stopAt.</summary>
		public static T GetVisualAncestor<T>(this DependencyObject descendant, Predicate<T> filter = null, DependencyObject stopAt = null) where T : DependencyObject
		{
			for (DependencyObject d = descendant; d != null; d = GetParent(d))
			{
				T typed = d as T;

				if (typed != null && (filter == null || filter(typed)))
					return typed;

				if (d == stopAt)
					break;
			}

			return null;
		}

		public static DependencyObject GetTemplatedParent(DependencyObject element)
		{
			FrameworkElement fe = element as FrameworkElement;

			if (fe != null)
				return fe.TemplatedParent;

			FrameworkContentElement fce = element as FrameworkContentElement;
			return fce != null ? fce.TemplatedParent : null;
		}

		public static bool IsAncestorOf(DependencyObject ancestor, DependencyObject descendant)
		{
			if (ancestor == null || descendant == null)
				return false;

			for (DependencyObject d = descendant; d != null; d = GetParent(d))
			{
				if (d == ancestor)
					return true;
			}

			return false;
		}

		private static DependencyObject GetParent(DependencyObject d)
		{
			if (d is Visual || d is System.Windows.Media.Media3D.Visual3D)
			{
				DependencyObject parent = VisualTreeHelper.GetParent(d);

				if (parent != null)
					return parent;
			}

			return LogicalTreeHelper.GetParent(d);
		}

		public static object LoadXaml(string xaml)
		{
			return XamlReader.Parse(xaml);
		}

		public static Key GetKey(KeyEventArgs e)
		{
			return e.Key == Key.System ? e.SystemKey : e.Key;
		}

		public static bool IsModifierPressed(ModifierKeys modifier)
		{
			return (Keyboard.Modifiers & modifier) == modifier;
		}

		/// <summary>True when no modifier key other than the given ones is pressed.</summary>
		public static bool HasNoOtherModifiers(ModifierKeys allowed)
		{
			return (Keyboard.Modifiers & ~allowed) == ModifierKeys.None;
		}

		public static bool Focus(UIElement element)
		{
			return element != null && element.Focus();
		}

		public static DependencyObject GetElementWithKeyboardFocus()
		{
			return Keyboard.FocusedElement as DependencyObject;
		}

		/// <summary>The root of the visual tree that holds the element.</summary>
		public static DependencyObject GetRootVisual(DependencyObject element)
		{
			DependencyObject root = element;

			for (DependencyObject d = element; d != null; d = GetParent(d))
				root = d;

			return root;
		}

		/// <summary>Gets the transform from the element to the root of its visual tree (or to the given root).</summary>
		public static bool TryTransformToRoot(UIElement element, UIElement root, out GeneralTransform transform)
		{
			transform = null;

			if (element == null)
				return false;

			Visual target = root as Visual ?? GetRootVisual(element) as Visual;

			if (target == null)
				return false;

			try
			{
				transform = element.TransformToVisual(target);
				return true;
			}
			catch (InvalidOperationException)
			{
				return false;
			}
		}

		/// <summary>The deepest element of type T under the point (relative to the element) in the element's visual tree.</summary>
		public static T GetVisualDescendantFromRelativePoint<T>(UIElement element, Point point) where T : DependencyObject
		{
			if (element == null)
				return null;

			T found = null;

			VisualTreeHelper.HitTest(element, null, result =>
			{
				T typed = GetVisualAncestor<T>(result.VisualHit, null, element);

				if (typed != null)
				{
					found = typed;
					return HitTestResultBehavior.Stop;
				}

				return HitTestResultBehavior.Continue;
			}, new PointHitTestParameters(point));

			return found;
		}

		public static MessageBoxResult ShowMessageBox(DependencyObject owner, string message, string caption, MessageBoxButton button)
		{
			Window window = owner != null ? Window.GetWindow(owner) : null;

			return window != null
				? MessageBox.Show(window, message, caption, button)
				: MessageBox.Show(message, caption, button);
		}
	}
}
