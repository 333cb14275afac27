/*
 * Enter and move both run the same move callback with the event args, so a pointer arriving over
 * the element is handled like a move; leave runs a separate callback that takes no arguments.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls.Schedules.Primitives
{
	// helper that forwards the mouse enter, move and leave notifications of an element to callbacks
	internal class MouseMoveHelper
	{
		private Action<MouseEventArgs> _moveAction;
		private Action _leaveAction;
		private UIElement _source;

		internal MouseMoveHelper(UIElement sourceElement, Action<MouseEventArgs> moveAction, Action leaveAction)
		{
			_source = sourceElement;
			_moveAction = moveAction;
			_leaveAction = leaveAction;
			sourceElement.MouseEnter += new MouseEventHandler(OnMouseEnter);
			sourceElement.MouseLeave += new MouseEventHandler(OnMouseLeave);
			sourceElement.MouseMove += new MouseEventHandler(OnMouseMove);
		}

		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			// Entering reuses the move callback, so whatever depends on the pointer position is
			// updated at once rather than after the first move.
			_moveAction(e);
		}

		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			_leaveAction();
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			_moveAction(e);
		}
	}
}
