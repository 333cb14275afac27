// Stand-in for Infragistics' XamDialogWindow (outside code): the layer that blocks the program while a modal dialog is shown.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Infragistics.Controls.Interactions
{
	/// <summary>
	/// Covers the main window's content with a translucent layer that takes the mouse, but where the dialog stands.
	/// </summary>
	internal class ModalBackgroundAdorner : Adorner
	{
		private static readonly Brush LayerBrush = CreateLayerBrush();
		private readonly XamDialogWindow _dialog;

		public ModalBackgroundAdorner(UIElement adornedElement, XamDialogWindow dialog)
			: base(adornedElement)
		{
			_dialog = dialog;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			drawingContext.DrawRectangle(LayerBrush, null, new Rect(AdornedElement.RenderSize));
		}

		protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
		{
			// a dialog shown in place (not in a popup of its own) stands under this layer: let its clicks through
			if (_dialog.IsDescendantOf(AdornedElement))
			{
				Rect dialogBounds = _dialog.TransformToAncestor(AdornedElement).TransformBounds(new Rect(_dialog.RenderSize));
				if (dialogBounds.Contains(hitTestParameters.HitPoint))
					return null;
			}
			return new PointHitTestResult(this, hitTestParameters.HitPoint);
		}

		private static Brush CreateLayerBrush()
		{
			var brush = new SolidColorBrush(Color.FromArgb(0x40, 0x80, 0x80, 0x80));
			brush.Freeze();
			return brush;
		}
	}
}
