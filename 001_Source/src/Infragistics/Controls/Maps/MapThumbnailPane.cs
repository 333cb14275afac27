/*
 * Draws a miniature of a XamMap on a clipped canvas placed in the template's RootElement
 * presenter. A rounded world rectangle shows the map's full extent, a window path marks the
 * visible window, and a preview path marks a pending zoom rectangle. Update builds a matrix from
 * world coordinates to canvas pixels whenever the map's world or window rect or the canvas size
 * changes. Mouse drags use the inverse of that matrix to move the map's WindowCenter, and Escape
 * restores the center saved at the press. The map is found through the LogicalParent chain, and
 * its events are only hooked when LogicalParent is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Automation = System.Windows.Automation;

namespace Infragistics.Controls.Maps
{
	[TemplatePartAttribute(Name = "RootElement", Type = typeof(ContentPresenter))]
	[TemplateVisualStateAttribute(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualStateAttribute(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Panning", GroupName = "ActionStates")]
	[TemplateVisualState(Name = "Idle", GroupName = "ActionStates")]
	[StyleTypedPropertyAttribute(Property = "WorldStyle", StyleTargetType = typeof(Path))]
	[StyleTypedPropertyAttribute(Property = "WindowStyle", StyleTargetType = typeof(Path))]
	[StyleTypedPropertyAttribute(Property = "PreviewStyle", StyleTargetType = typeof(Path))]
	public sealed class MapThumbnailPane : ContentControl, ILogicalObject
	{
		/// <summary>
		/// The paths are created before any template is applied. The window and preview paths each
		/// hold two rectangles: child 0 covers the pane and child 1 is the marked area. With
		/// GeometryGroup's default even-odd fill rule, a fill paints everything except the inner
		/// rectangle.
		/// </summary>
		public MapThumbnailPane()
		{
			DefaultStyleKey = typeof(MapThumbnailPane);
			matrix = new Matrix();
			worldPath = new Path
			{
				Data = new RectangleGeometry { RadiusX = 3, RadiusY = 3 },
				Style = WorldStyle
			};
			// Later WorldBackground values are applied by OnWorldBackgroundChanged.
			if (WorldBackground != null)
			{
				worldPath.Fill = WorldBackground;
			}
			windowPath = new Path { Data = new GeometryGroup(), Style = WindowStyle };
			((GeometryGroup)windowPath.Data).Children.Add(new RectangleGeometry());
			((GeometryGroup)windowPath.Data).Children.Add(new RectangleGeometry());
			previewPath = new Path { Data = new GeometryGroup(), Visibility = Visibility.Collapsed, Style = PreviewStyle };
			((GeometryGroup)previewPath.Data).Children.Add(new RectangleGeometry());
			((GeometryGroup)previewPath.Data).Children.Add(new RectangleGeometry());
			this.MouseLeftButtonDown += new MouseButtonEventHandler(MapThumbnail_MouseLeftButtonDown);
			this.MouseMove += new MouseEventHandler(MapThumbnail_MouseMove);
			this.MouseLeftButtonUp += new MouseButtonEventHandler(MapThumbnail_MouseLeftButtonUp);
			this.KeyDown += new KeyEventHandler(MapThumbnail_KeyDown);
			this.GotFocus += delegate
			{
				VisualStateManager.GoToState(this, FocusedState, true);
			};
			this.LostFocus += delegate
			{
				VisualStateManager.GoToState(this, UnfocusedState, true);
			};
			this.MouseEnter += delegate(object o, MouseEventArgs e)
			{
				VisualStateManager.GoToState(this, MouseOverState, true);
			};
			this.MouseLeave += delegate(object o, MouseEventArgs e)
			{
				VisualStateManager.GoToState(this, NormalState, true);
			};
			// Clearing the flag here stops MouseMove from panning even when capture is lost
			// without a button-up.
			this.LostMouseCapture += delegate(object o, MouseEventArgs e)
			{
				isMouseCaptured = false;
				VisualStateManager.GoToState(this, IdleState, true);
			};
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			// With no map or an empty world rect the ratio stays MathUtil.PHI. Otherwise the world
			// aspect ratio is rounded up to the next whole multiple of PHI, so the pane's shape
			// changes in steps rather than continuously.
			double ratio = MathUtil.PHI;
			if (this.Map != null)
			{
				Rect worldRect = this.Map.ActualWorldRect;
				if (!worldRect.IsEmpty)
				{
					ratio = this.Map.ActualWorldRect.Width / this.Map.ActualWorldRect.Height;
					// A zero-height world gives infinity and 0/0 gives NaN; both fall back to a
					// square ratio.
					if (double.IsNaN(ratio) || double.IsInfinity(ratio))
					{
						ratio = 1;
					}
					ratio = MathUtil.PHI * Math.Ceiling(ratio / MathUtil.PHI);
				}
			}
			// With unbounded height, the height follows from the width, and the width falls back
			// to 128 if it is unbounded too. Example: width 128 and ratio 2 give height 64.
			if (availableSize.Height == double.PositiveInfinity)
			{
				if (availableSize.Width == double.PositiveInfinity)
				{
					availableSize.Width = 128;
				}
				availableSize.Height = availableSize.Width / ratio;
			}
			// Only the width is unbounded here, so it is derived from the given height.
			if (availableSize.Width == double.PositiveInfinity)
			{
				availableSize.Width = availableSize.Height * ratio;
			}
			return availableSize;
		}

		private static readonly string NormalState = "Normal";
		private static readonly string MouseOverState = "MouseOver";
		private static readonly string PanningState = "Panning";
		private static readonly string IdleState = "Idle";
		private static readonly string FocusedState = "Focused";
		private static readonly string UnfocusedState = "Unfocused";

		public static readonly DependencyProperty WorldBackgroundProperty = DependencyProperty.Register("WorldBackground", typeof(Brush), typeof(MapThumbnailPane), new PropertyMetadata(OnWorldBackgroundChanged));
		public static readonly DependencyProperty WorldStyleProperty = DependencyProperty.Register("WorldStyle", typeof(Style), typeof(MapThumbnailPane), new PropertyMetadata(null, OnWorldStyleChanged));
		public static readonly DependencyProperty WindowStyleProperty = DependencyProperty.Register("WindowStyle", typeof(Style), typeof(MapThumbnailPane), new PropertyMetadata(null, OnWindowStyleChanged));
		public static readonly DependencyProperty PreviewStyleProperty = DependencyProperty.Register("PreviewStyle", typeof(Style), typeof(MapThumbnailPane), new PropertyMetadata(null, OnPreviewStyleChanged));
		public static readonly DependencyProperty DragCursorProperty = DependencyProperty.Register("DragCursor", typeof(Cursor), typeof(MapThumbnailPane), new PropertyMetadata(Cursors.Hand, OnDragCursorChanged));

		public const string ContentPresenterName = "RootElement";

		private ContentPresenter contentPresenter;
		private ILogicalObject logicalParent;
		/// <summary>
		/// Control that had keyboard focus before a drag began; focus is handed back to it when the
		/// drag ends or is cancelled.
		/// </summary>
		private Control focussedElement;
		private bool isMouseCaptured;
		private Canvas RootCanvas;
		/// <summary>
		/// World-to-canvas transform written by Update; its inverse turns mouse points into world
		/// coordinates.
		/// </summary>
		private Matrix matrix;
		private Path worldPath;
		private Path windowPath;
		private Path previewPath;

		public ContentPresenter ContentPresenter
		{
			get { return contentPresenter; }
			set
			{
				// The canvas is detached from the old presenter first, because an element can have
				// only one visual parent.
				if (this.contentPresenter != null)
				{
					this.contentPresenter.Content = null;
				}
				this.contentPresenter = value;
				if (this.contentPresenter != null)
				{
					// The canvas is built once and reused. Children are added in the order world,
					// window, preview, so the later ones draw on top.
					if (this.RootCanvas == null)
					{
						this.RootCanvas = new Canvas();
						this.RootCanvas.Clip = new RectangleGeometry();
						this.RootCanvas.Children.Add(worldPath);
						this.RootCanvas.Children.Add(windowPath);
						this.RootCanvas.Children.Add(previewPath);
						this.RootCanvas.SizeChanged += new SizeChangedEventHandler(RootCanvas_SizeChanged);
					}
					this.contentPresenter.Content = this.RootCanvas;
					Update();
				}
			}
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			ContentPresenter = GetTemplateChild(ContentPresenterName) as ContentPresenter;
			VisualStateManager.GoToState(this, NormalState, true);
			Update();
		}

		public ILogicalObject LogicalParent
		{
			get { return this.logicalParent; }
			set
			{
				// Map is derived from logicalParent, so handlers are removed from the old map
				// before the assignment and added to the new one after it.
				if (this.Map != null)
				{
					this.Map.ActualWorldRectChanged -= new MapWorldRectChangedEventHandler(Map_WorldRectChanged);
					this.Map.WindowRectChanged -= new MapWindowRectChangedEventHandler(Map_WindowRectChanged);
					this.Map.ZoomRectChanged -= new MapRectChangedEventHandler(Map_ZoomRectChanged);
				}
				this.logicalParent = value;
				if (this.Map != null)
				{
					this.Map.ActualWorldRectChanged += new MapWorldRectChangedEventHandler(Map_WorldRectChanged);
					this.Map.WindowRectChanged += new MapWindowRectChangedEventHandler(Map_WindowRectChanged);
					this.Map.ZoomRectChanged += new MapRectChangedEventHandler(Map_ZoomRectChanged);
				}
				Update();
			}
		}

		public XamMap Map
		{
			get
			{
				ILogicalObject logicalObject = LogicalParent;
				// Walks up the chain until a XamMap or the top is reached; returns null when no
				// ancestor is a map.
				while (logicalObject != null && !(logicalObject is XamMap))
				{
					logicalObject = logicalObject.LogicalParent;
				}
				return (XamMap)logicalObject;
			}
		}

		public Brush WorldBackground
		{
			get { return (Brush)GetValue(WorldBackgroundProperty); }
			set { SetValue(WorldBackgroundProperty, value); }
		}

		private static void OnWorldBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var instance = d as MapThumbnailPane;
			if (instance.worldPath != null)
			{
				instance.worldPath.Fill = instance.WorldBackground;
			}
		}

		public Style WorldStyle
		{
			get { return (Style)GetValue(WorldStyleProperty); }
			set { SetValue(WorldStyleProperty, value); }
		}

		private static void OnWorldStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapThumbnailPane thumbnailPane = d as MapThumbnailPane;
			if (thumbnailPane != null && thumbnailPane.worldPath != null)
			{
				thumbnailPane.worldPath.Style = (Style)e.NewValue;
			}
		}

		public Style WindowStyle
		{
			get { return (Style)GetValue(WindowStyleProperty); }
			set { SetValue(WindowStyleProperty, value); }
		}

		private static void OnWindowStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapThumbnailPane thumbnailPane = d as MapThumbnailPane;
			if (thumbnailPane != null && thumbnailPane.windowPath != null)
			{
				thumbnailPane.windowPath.Style = (Style)e.NewValue;
			}
		}

		public Style PreviewStyle
		{
			get { return (Style)GetValue(PreviewStyleProperty); }
			set { SetValue(PreviewStyleProperty, value); }
		}

		private static void OnPreviewStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapThumbnailPane thumbnailPane = d as MapThumbnailPane;
			if (thumbnailPane != null && thumbnailPane.previewPath != null)
			{
				thumbnailPane.previewPath.Style = (Style)e.NewValue;
			}
		}

		public Cursor DragCursor
		{
			get { return (Cursor)GetValue(DragCursorProperty); }
			set { SetValue(DragCursorProperty, value); }
		}

		private static void OnDragCursorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as MapThumbnailPane).windowPath.Cursor = (Cursor)e.NewValue;
		}

		/// <summary>
		/// Map window center captured at mouse-down so that Escape can restore it.
		/// </summary>
		private Point WindowCenter { get; set; }

		private void MapThumbnail_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (this.Map != null && RootCanvas != null)
			{
				// CaptureMouse can fail, in which case the press is ignored.
				this.isMouseCaptured = this.CaptureMouse();
				if (this.isMouseCaptured)
				{
					this.WindowCenter = this.Map.WindowCenter;
					// The window jumps so that it is centered on the clicked point.
					this.Map.WindowCenter = matrix.GetInverse().Transform(e.GetPosition(RootCanvas));
					e.Handled = true;
					// Taking focus lets the pane receive the Escape key that cancels the drag.
					focussedElement = Keyboard.FocusedElement as Control;
					this.Focus();

					VisualStateManager.GoToState(this, PanningState, true);
				}
			}
		}

		private void MapThumbnail_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.isMouseCaptured && this.Map != null && RootCanvas != null)
			{
				this.Map.WindowCenter = matrix.GetInverse().Transform(e.GetPosition(RootCanvas));
			}
		}

		private void MapThumbnail_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (this.isMouseCaptured)
			{
				this.ReleaseMouseCapture();
				VisualStateManager.GoToState(this, IdleState, true);
				if (focussedElement != null)
				{
					focussedElement.Focus();
					focussedElement = null;
				}
				e.Handled = true;
			}
		}

		private void MapThumbnail_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape during a drag cancels it. ReleaseMouseCapture raises LostMouseCapture, whose
			// handler clears isMouseCaptured, and the saved center is restored. Any other key is
			// left unhandled.
			if (this.isMouseCaptured && e.Key == Key.Escape)
			{
				this.ReleaseMouseCapture();
				VisualStateManager.GoToState(this, IdleState, true);
				this.Map.WindowCenter = this.WindowCenter;
				if (focussedElement != null)
				{
					focussedElement.Focus();
					focussedElement = null;
				}
				e.Handled = true;
			}
			else
			{
				e.Handled = false;
			}
		}

		private void Map_ZoomRectChanged(object sender, MapRectChangedEventArgs e)
		{
			// An empty zoom rect hides the preview. Otherwise the map-adjusted rect is converted
			// to canvas coordinates and kept at least 4×4 so it stays visible.
			if (e.Rect.IsEmpty)
			{
				previewPath.Visibility = Visibility.Collapsed;
			}
			else
			{
				Rect rc = matrix.Transform(this.Map.AdjustWindowRect(e.Rect));
				((RectangleGeometry)((GeometryGroup)previewPath.Data).Children[1]).Rect = MinimumRect(rc, 4, 4);
				previewPath.Visibility = Visibility.Visible;
			}
		}

		private void Map_WindowRectChanged(object sender, MapWindowRectChangedEventArgs e)
		{
			Update();
		}

		private void Map_WorldRectChanged(object sender, MapWorldRectChangedEventArgs e)
		{
			Update();
		}

		private void RootCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			((RectangleGeometry)this.RootCanvas.Clip).Rect = new Rect(0, 0, this.RootCanvas.ActualWidth, this.RootCanvas.ActualHeight);
			Rect rc = new Rect(0, 0, this.ActualWidth, this.ActualHeight).GetInflated(2, 2);
			((RectangleGeometry)((GeometryGroup)previewPath.Data).Children[0]).Rect = rc;
			((RectangleGeometry)((GeometryGroup)windowPath.Data).Children[0]).Rect = rc;
			Update();
		}

		private Rect MinimumRect(Rect rc, double minimumWidth, double minimumHeight)
		{
			// When either side is at or below its minimum, the rect is scaled up about its center
			// by the smaller of the two side ratios, which keeps its aspect ratio. Example: a 2×8
			// rect with a 4×4 minimum gives scale min(0.5, 2) = 0.5, so it becomes 4×16, moved 1
			// left and 4 up.
			if (rc.Width <= minimumWidth || rc.Height <= minimumHeight)
			{
				double axisScale = Math.Min(rc.Width / minimumWidth, rc.Height / minimumHeight);
				double width = rc.Width / axisScale;
				double height = rc.Height / axisScale;
				return new Rect(rc.Left + 0.5 * (rc.Width - width), rc.Top + 0.5 * (rc.Height - height), width, height);
			}
			return rc;
		}

		private void Update()
		{
			// Needs a map, non-empty world, window and viewport rects, and a canvas wider and
			// taller than 4. Otherwise the previous geometry stays as it is.
			if (this.Map != null)
			{
				Rect worldRect = this.Map.ActualWorldRect;
				if (!worldRect.IsEmpty)
				{
					Rect windowRect = this.Map.WindowRect;
					if (!windowRect.IsEmpty)
					{
						if (!this.Map.ViewportRect.IsEmpty && RootCanvas != null && RootCanvas.ActualWidth > 4 && RootCanvas.ActualHeight > 4)
						{
							Rect mapWorldRect = this.Map.ActualWorldRect;
							// Leaves a 2-pixel margin on every side of the canvas.
							Rect panelRect = new Rect(2, 2, RootCanvas.ActualWidth - 4, RootCanvas.ActualHeight - 4);
							// A uniform scale fits the whole world inside the panel, and the
							// offsets place the world's center on the panel's center. Example: a
							// 204×104 canvas gives a 200×100 panel. A 400×100 world gives scale
							// min(0.5, 1) = 0.5; with world center (200, 50), OffsetX = −100 + 102
							// = 2 and OffsetY = −25 + 52 = 27.
							double axisScale = Math.Min(panelRect.Width / mapWorldRect.Width, panelRect.Height / mapWorldRect.Height);
							Point panelCenter = panelRect.GetCenter();
							Point worldCenter = mapWorldRect.GetCenter();
							matrix.M11 = axisScale;
							matrix.M21 = 0;
							matrix.OffsetX = -axisScale * worldCenter.X + panelCenter.X;
							matrix.M12 = 0;
							matrix.M22 = axisScale;
							matrix.OffsetY = -axisScale * worldCenter.Y + panelCenter.Y;
							// The window marker is kept at least 6×6 so it stays visible when the
							// map is zoomed in far.
							Rect rc = MinimumRect(matrix.Transform(this.Map.WindowRect), 6, 6);
							((RectangleGeometry)worldPath.Data).Rect = matrix.Transform(mapWorldRect);
							((RectangleGeometry)((GeometryGroup)windowPath.Data).Children[1]).Rect = rc;
						}
					}
				}
			}
		}

		#region AutomationPeer ...
		protected override Automation.Peers.AutomationPeer OnCreateAutomationPeer()
		{
			return new AutomationPeers.MapThumbnailPaneAutomationPeer(this);
		}
		#endregion
	}
}
