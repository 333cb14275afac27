using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls
{
	/// <summary>
	/// A bar showing a preview of the whole range with a window over it: dragging the window scrolls,
	/// dragging its handles zooms; each change is reported through <see cref="ZoomChanged"/>.
	/// </summary>
	[TemplatePart(Name = WindowCanvasElementName, Type = typeof(Canvas))]
	[TemplatePart(Name = ScrollThumbElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = LeftHandleElementName, Type = typeof(Thumb))]
	[TemplatePart(Name = RightHandleElementName, Type = typeof(Thumb))]
	public class XamZoombar : Control
	{
		#region Members

		private const string WindowCanvasElementName = "WindowCanvasElement";
		private const string ScrollThumbElementName = "ScrollThumbElement";
		private const string LeftHandleElementName = "LeftHandleElement";
		private const string RightHandleElementName = "RightHandleElement";

		internal const double MinimumScale = 0.001;

		private readonly ZoomRange _range;
		private Canvas _windowCanvas;
		private Thumb _scrollThumb;
		private Thumb _leftHandle;
		private Thumb _rightHandle;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="XamZoombar"/> class.
		/// </summary>
		public XamZoombar()
		{
			this.DefaultStyleKey = typeof(XamZoombar);
			this._range = new ZoomRange(this);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Identifies the <see cref="HorizontalPreviewContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HorizontalPreviewContentProperty = DependencyProperty.Register("HorizontalPreviewContent",
			typeof(object), typeof(XamZoombar), new PropertyMetadata(null));

		/// <summary>
		/// Gets or sets the content shown under the window: a preview of the whole range.
		/// </summary>
		public object HorizontalPreviewContent
		{
			get { return this.GetValue(HorizontalPreviewContentProperty); }
			set { this.SetValue(HorizontalPreviewContentProperty, value); }
		}

		/// <summary>
		/// Gets the window of the zoombar.
		/// </summary>
		public ZoomRange Range
		{
			get { return this._range; }
		}

		#endregion //Properties

		#region Events

		/// <summary>
		/// Occurs when the window is scrolled or zoomed.
		/// </summary>
		public event EventHandler<ZoomChangedEventArgs> ZoomChanged;

		internal void OnRangeChanged()
		{
			this.ArrangeWindow();

			EventHandler<ZoomChangedEventArgs> handler = this.ZoomChanged;
			if (handler != null)
			{
				handler(this, new ZoomChangedEventArgs(this._range.Copy()));
			}
		}

		#endregion //Events

		#region Template

		/// <summary>
		/// Takes the window canvas and its thumbs from the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (this._scrollThumb != null) this._scrollThumb.DragDelta -= this.ScrollThumb_DragDelta;
			if (this._leftHandle != null) this._leftHandle.DragDelta -= this.LeftHandle_DragDelta;
			if (this._rightHandle != null) this._rightHandle.DragDelta -= this.RightHandle_DragDelta;
			if (this._windowCanvas != null) this._windowCanvas.SizeChanged -= this.WindowCanvas_SizeChanged;

			this._windowCanvas = this.GetTemplateChild(WindowCanvasElementName) as Canvas;
			this._scrollThumb = this.GetTemplateChild(ScrollThumbElementName) as Thumb;
			this._leftHandle = this.GetTemplateChild(LeftHandleElementName) as Thumb;
			this._rightHandle = this.GetTemplateChild(RightHandleElementName) as Thumb;

			if (this._scrollThumb != null) this._scrollThumb.DragDelta += this.ScrollThumb_DragDelta;
			if (this._leftHandle != null) this._leftHandle.DragDelta += this.LeftHandle_DragDelta;
			if (this._rightHandle != null) this._rightHandle.DragDelta += this.RightHandle_DragDelta;
			if (this._windowCanvas != null) this._windowCanvas.SizeChanged += this.WindowCanvas_SizeChanged;

			this.ArrangeWindow();
		}

		private void WindowCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.ArrangeWindow();
		}

		private void ArrangeWindow()
		{
			if (this._windowCanvas == null)
			{
				return;
			}

			double width = this._windowCanvas.ActualWidth;
			double height = this._windowCanvas.ActualHeight;
			double left = this._range.Start * width;
			double right = left + this._range.Scale * width;

			if (this._scrollThumb != null)
			{
				Canvas.SetLeft(this._scrollThumb, left);
				this._scrollThumb.Width = Math.Max(0, right - left);
				this._scrollThumb.Height = height;
			}

			if (this._leftHandle != null)
			{
				Canvas.SetLeft(this._leftHandle, left - this._leftHandle.ActualWidth);
				this._leftHandle.Height = height;
			}

			if (this._rightHandle != null)
			{
				Canvas.SetLeft(this._rightHandle, right);
				this._rightHandle.Height = height;
			}
		}

		#endregion //Template

		#region Dragging

		private double ToFraction(double pixels)
		{
			double width = this._windowCanvas != null ? this._windowCanvas.ActualWidth : 0;
			return width > 0 ? pixels / width : 0;
		}

		private void SetWindow(double start, double end)
		{
			double scale = end - start;
			double scroll = scale < 1 ? start / (1 - scale) : 0;
			this._range.FromScaleScroll(scale, scroll);
		}

		private void ScrollThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			double scale = this._range.Scale;
			double start = Math.Min(1 - scale, Math.Max(0, this._range.Start + this.ToFraction(e.HorizontalChange)));
			this.SetWindow(start, start + scale);
		}

		private void LeftHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			double end = this._range.Start + this._range.Scale;
			double start = Math.Min(end - MinimumScale, Math.Max(0, this._range.Start + this.ToFraction(e.HorizontalChange)));
			this.SetWindow(start, end);
		}

		private void RightHandle_DragDelta(object sender, DragDeltaEventArgs e)
		{
			double start = this._range.Start;
			double end = Math.Max(start + MinimumScale, Math.Min(1, start + this._range.Scale + this.ToFraction(e.HorizontalChange)));
			this.SetWindow(start, end);
		}

		#endregion //Dragging
	}
}
