/*
 * Hosts a map's visual surface: a multi-scale tile image under a root canvas, which holds each map
 * layer with its text and shape canvases, a grid canvas, and the drag and zoom-preview rectangles.
 * Setting LogicalParent binds the control to the nearest ancestor map, subscribing to its layer,
 * window, zoom and drag rectangle events and forwarding mouse and key input to the map's state
 * machine. OnApplyTemplate sets ContentPresenter, which builds the visual tree; the map event
 * handlers then keep layers, rectangles and the tile viewport in step. CreateGridContent rebuilds
 * the grid whenever a grid brush, thickness, shadow offset or display mode changes, clipping to a
 * rectangle that grows over successive windows.
 */
using Infragistics;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Windows.Shapes;
using Infragistics.Controls;
using System.Windows.Media.Animation;
namespace Infragistics.Controls.Maps
{
	// Summary:
	///     Represents a rendered geographic area map.
	[TemplatePart(Name = "RootElement",
		Type = typeof(ContentPresenter))]
	[StyleTypedPropertyAttribute(Property = "DragStyle", StyleTargetType = typeof(Path))]
	[StyleTypedPropertyAttribute(Property = "PreviewStyle", StyleTargetType = typeof(Path))]
	[DesignTimeVisible(false)]
	public sealed class MapViewport : Control, ILogicalObject
	{
		#region Members

		/// <summary>
		/// Name of the template part looked up in OnApplyTemplate; the template must supply a
		/// ContentPresenter under this name for any content to be built.
		/// </summary>
		private const string ContentPresenterName = "RootElement";
		/// <summary>
		/// Holds the grid's shadow path and grid path; CreateGridContent empties and refills it on
		/// every rebuild, and it is added to RootCanvas once, when the content presenter is first
		/// assigned.
		/// </summary>
		Canvas GridCanvas;
		Path GridPath;
		Path GridShadowPath;

		List<TextBlock> GridTexts;
		List<TextBlock> GridShadowTexts;
		#endregion // Members
		#region Constructor
		// Summary:
		///     Creates a new instance of a MapViewport. 
		public MapViewport()
		{
			// The paths are created here, before any template is applied, so that the
			// ContentPresenter setter can add them to RootCanvas. Going through the private
			// setters also applies their current style and z-order.
			DefaultStyleKey = typeof(MapViewport);
			DragPath = new Path();
			PreviewPath = new Path();
			GridCanvas = new Canvas();
			GridPath = new Path();
			GridShadowPath = new Path();
			GridTexts = new List<TextBlock>();
			GridShadowTexts = new List<TextBlock>();

			// create zoom animator
			windowAnimator = new WindowAnimator(this);

			// Starting with ResetClip true makes the first grid build use the current window as
			// its clip instead of a union with the empty default rectangle.
			ResetClip = true;
			this.GotFocus += (o, e) =>
				VisualStateManager.GoToState(this, FocusedState, true);
			this.LostFocus += (o, e) =>
				VisualStateManager.GoToState(this, UnfocusedState, true);
			this.SizeChanged += new SizeChangedEventHandler(this.MapViewport_SizeChanged);


		}
		#endregion // Constructor


		/// <summary>
		/// NaN acts as a sentinel that makes GetCurrentViewportScale fall back to the map's own
		/// viewport and window scales.
		/// </summary>
		internal double CurrentViewportScale { get; set; }
		internal bool ResetClip { get; set; }

		/// <summary>
		/// Accumulated clip region for the grid. It is replaced by the map's window when ResetClip
		/// is set, and otherwise only grows as a union of windows.
		/// </summary>
		internal System.Windows.Rect ClipRect { get; private set; }

		#region GridStroke

		/// <summary>
		/// Identifies the GridStroke dependency property.
		/// </summary>
		public static readonly DependencyProperty GridStrokeProperty = DependencyProperty.Register(

			"GridStroke",
			typeof(Brush),
			typeof(MapViewport),
			new PropertyMetadata(
				   new SolidColorBrush(System.Windows.Media.Color.FromArgb(128, 255, 255, 255)),
				(d, e) =>
				{
					// Any change to the grid brush rebuilds the whole grid, because
					// CreateGridContent copies brush values onto the paths instead of binding
					// them.
					MapViewport viewport = d as MapViewport;
					viewport.CreateGridContent();
				}
			)
		);

		/// <summary>
		/// Gets or sets the GridStroke.
		/// </summary>
		public Brush GridStroke
		{
			get
			{
				return (Brush)this.GetValue(GridStrokeProperty);
			}
			set
			{
				this.SetValue(GridStrokeProperty, value);
			}
		}
		#endregion

		#region GridStrokeThickness

		/// <summary>
		/// Identifies the GridStrokeThickness dependency property.
		/// </summary>
		public static readonly DependencyProperty GridStrokeThicknessProperty = DependencyProperty.Register(

			"GridStrokeThickness",
			typeof(double),
			typeof(MapViewport),
			new PropertyMetadata(0.5,
				(d, e) =>
				{
					// The thickness is stored unscaled; CreateGridContent divides it by the
					// current scale each time it rebuilds.
					MapViewport viewport = d as MapViewport;
					viewport.CreateGridContent();
				}
			)
		);

		/// <summary>
		/// Gets or sets the GridStrokeThickness.
		/// </summary>
		public double GridStrokeThickness
		{
			get
			{
				return (double)this.GetValue(GridStrokeThicknessProperty);
			}
			set
			{
				this.SetValue(GridStrokeThicknessProperty, value);
			}
		}
		#endregion


		#region GridShadowStroke

		/// <summary>
		/// Identifies the GridShadowStroke dependency property.
		/// </summary>
		public static readonly DependencyProperty GridShadowStrokeProperty = DependencyProperty.Register(

			"GridShadowStroke",
			typeof(Brush),
			typeof(MapViewport),
			new PropertyMetadata(
				   new SolidColorBrush(System.Windows.Media.Color.FromArgb(64, 0, 0, 0)),
				(d, e) =>
				{
					MapViewport viewport = d as MapViewport;
					viewport.CreateGridContent();
				}
			)
		);

		/// <summary>
		/// Gets or sets the GridShadowStroke.
		/// </summary>
		public Brush GridShadowStroke
		{
			get
			{
				return (Brush)this.GetValue(GridShadowStrokeProperty);
			}
			set
			{
				this.SetValue(GridShadowStrokeProperty, value);
			}
		}
		#endregion

		#region GridShadowOffset

		/// <summary>
		/// Identifies the GridShadowOffset dependency property.
		/// </summary>
		public static readonly DependencyProperty GridShadowOffsetProperty = DependencyProperty.Register(

			"GridShadowOffset",
			typeof(System.Windows.Point),
			typeof(MapViewport),
			new PropertyMetadata(
				new System.Windows.Point(1.2, 1.2),
				(d, e) =>
				{
					// The offset is in unscaled units and is divided by the scale during the
					// rebuild, the same way as the thickness.
					MapViewport viewport = d as MapViewport;
					viewport.CreateGridContent();
				}
			)
		);

		/// <summary>
		/// Gets or sets the GridShadowOffset.
		/// </summary>
		public System.Windows.Point GridShadowOffset
		{
			get
			{
				return (System.Windows.Point)this.GetValue(GridShadowOffsetProperty);
			}
			set
			{
				this.SetValue(GridShadowOffsetProperty, value);
			}
		}
		#endregion
		/// <summary>
		/// Switching to None only collapses the canvas and keeps its children. Leaving None
		/// rebuilds the grid and shows it. Any other change only moves the canvas between z-index
		/// 1000 (Front) and 0, so with Front the grid ties with the preview rectangle at 1000 and
		/// stays below the drag rectangle at 1001.
		/// </summary>
		internal MapGridDisplayMode GridDisplayMode
		{
			get
			{
				return gridDisplayMode;
			}
			set
			{
				var oldValue = gridDisplayMode;
				gridDisplayMode = value;

				if (gridDisplayMode == MapGridDisplayMode.None)
				{
					this.GridCanvas.Visibility = Visibility.Collapsed;
					return;
				}

				if (oldValue == MapGridDisplayMode.None)
				{
					this.CreateGridContent();
					this.GridCanvas.Visibility = Visibility.Visible;
				}
				Canvas.SetZIndex(this.GridCanvas, GridDisplayMode == MapGridDisplayMode.Front ? 1000 : 0);
			}
		}

		private MapGridDisplayMode gridDisplayMode;
		/// <summary>
		/// The canvas is always cleared first. It is repopulated only when the mode is not None, a
		/// map with a projection exists, and the scale is positive; otherwise the grid is left
		/// empty.
		/// </summary>
		internal void CreateGridContent()
		{
			if (this.GridCanvas == null)
			{
				return;
			}
			this.GridCanvas.Children.Clear();

			double scale = GetCurrentViewportScale();

			if (GridDisplayMode != MapGridDisplayMode.None)
			{
				if (this.Map != null
					&& this.Map.MapProjection != null
					&& scale > 0)
				{
					// Consuming the flag here means the next rebuild unions with this window. For
					// example, a clip of (0,0,10,10) with a window of (5,5,10,10) becomes
					// (0,0,15,15).
					if (this.ResetClip == true)
					{
						this.ResetClip = false;
						this.ClipRect = this.Map.WindowRect;
					}
					else
					{
						// make certain the clipRect holds the union of all the views for this panel
						var left = Math.Min(this.ClipRect.Left, this.Map.WindowRect.Left);
						var top = Math.Min(this.ClipRect.Top, this.Map.WindowRect.Top);
						// A NaN or infinite corner leaves the canvas cleared and keeps the
						// previous ClipRect unchanged.
						if (Double.IsInfinity(left) || Double.IsInfinity(top) ||
							Double.IsNaN(left) || Double.IsNaN(top))
							return;
						this.ClipRect = new Rect(left,
							top,
							Math.Max(this.ClipRect.Right, this.Map.WindowRect.Right) - left,
							Math.Max(this.ClipRect.Bottom, this.Map.WindowRect.Bottom) - top);
					}
					// The projection writes the grid geometry into GridPath itself, bounded by the
					// world rectangle and clipped by the accumulated ClipRect.
					this.Map.MapProjection.RenderGrid(this.GridPath, this.Map.ActualWorldRect, this.ClipRect);


					this.GridPath.Stroke = GridStroke;
					// The thickness is divided by the scale to counter it. For example, 0.5 at
					// scale 4 gives a stroke of 0.125.
					this.GridPath.StrokeThickness = GridStrokeThickness / scale;

					double offsetX = this.GridShadowOffset.X / scale;
					double offsetY = this.GridShadowOffset.Y / scale;

					this.GridShadowPath.RenderTransform = new TranslateTransform() { X = offsetX, Y = offsetY };      //GridShadowOffset

					this.GridShadowPath.Stroke = GridShadowStroke;
					this.GridShadowPath.StrokeThickness = this.GridPath.StrokeThickness;
					// The shadow gets a copy of the grid geometry, not a shared instance, so each
					// path owns its own Data while drawing the same lines shifted by the scaled
					// offset.
					this.GridShadowPath.Data = GeometryUtil.Duplicate(this.GridPath.Data);

					// The shadow is added before the grid path, so with equal z-index it draws
					// underneath the grid lines.
					this.GridCanvas.Children.Add(this.GridShadowPath);
					this.GridCanvas.Children.Add(this.GridPath);
				}



			}
		}

		/// <summary>
		/// Uses CurrentViewportScale unless it is NaN, in which case it returns the product of the
		/// map's viewport and window scales. This dereferences Map, so callers check Map first.
		/// </summary>
		private double GetCurrentViewportScale()
		{
			if (double.IsNaN(CurrentViewportScale))
			{
				return Map.ViewportScale * Map.WindowScale;
			}
			else
			{
				return CurrentViewportScale;
			}
		}

		/// <summary>
		/// Replaces each unbounded dimension with a finite one based on MathUtil.PHI. If both are
		/// infinite, the width becomes 320 and the height 320 / PHI. If only the width is infinite,
		/// it becomes height * PHI. Finite sizes are returned unchanged.
		/// </summary>
		protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
		{
			var PHI = MathUtil.PHI;
			if (availableSize.Height == double.PositiveInfinity)
			{
				if (availableSize.Width == double.PositiveInfinity)
					availableSize.Width = 320;
				availableSize.Height = availableSize.Width / PHI;
			}
			if (availableSize.Width == double.PositiveInfinity)
				availableSize.Width = availableSize.Height * PHI;

			return availableSize;
		}



		#region ILogicalObject Members

		/// <summary>
		/// Map is found by walking up this parent chain, so the old map's events, input handlers
		/// and layer visuals must be detached before logicalParent is replaced. The equality check
		/// stops a repeated assignment from subscribing the handlers twice.
		/// </summary>
		public ILogicalObject LogicalParent
		{
			get
			{
				return logicalParent;
			}
			set
			{
				if (logicalParent == value)
					return;
				if (Map != null)
				{
					Map.LayersChanged -= new MapLayersChangedEventHandler(Map_LayersChanged);
					Map.WindowRectChanged -= new MapWindowRectChangedEventHandler(Map_WindowRectChanged);
					Map.ZoomRectChanged -= new MapRectChangedEventHandler(Map_ZoomRectChanged);
					Map.DragRectChanged -= new MapRectChangedEventHandler(Map_DragRectChanged);

					this.MouseLeftButtonDown -= Viewport_MouseLeftButtonDown;
					this.MouseMove -= Viewport_MouseMove;
					this.MouseLeftButtonUp -= Viewport_MouseLeftButtonUp;
					this.MouseLeave -= Viewport_MouseLeave;
					this.MouseEnter -= Viewport_MouseEnter;
					this.MouseWheel -= Viewport_MouseWheel;

					this.KeyDown -= Viewport_KeyDown;
					this.KeyUp -= Viewport_KeyUp;

					// Only layers actually present in RootCanvas are removed, together with their
					// text and shape canvases.
					if (RootCanvas != null && Map.Layers != null)
					{
						foreach (MapLayer layer in Map.Layers)
						{
							if (RootCanvas.Children.Contains(layer))
							{
								RootCanvas.Children.Remove(layer);
								RootCanvas.Children.Remove(layer.TextCanvas);
								RootCanvas.Children.Remove(layer.ShapeCanvas);
							}
						}
					}

				}
				logicalParent = value;
				if (Map != null)
				{
					Map.LayersChanged += new MapLayersChangedEventHandler(Map_LayersChanged);
					Map.WindowRectChanged += new MapWindowRectChangedEventHandler(Map_WindowRectChanged);
					Map.ZoomRectChanged += new MapRectChangedEventHandler(Map_ZoomRectChanged);
					Map.DragRectChanged += new MapRectChangedEventHandler(Map_DragRectChanged);

					if (RootCanvas != null && Map.Layers != null)
					{
						foreach (MapLayer layer in Map.Layers)
						{
							if (!RootCanvas.Children.Contains(layer))
							{
								RootCanvas.Children.Add(layer);
								RootCanvas.Children.Add(layer.TextCanvas);
								RootCanvas.Children.Add(layer.ShapeCanvas);
								// Binds each shape canvas's Effect to its layer's Effect. This
								// happens only on this path, not when the ContentPresenter setter
								// or Map_LayersChanged adds layers.
								layer.ShapeCanvas.SetBinding(Canvas.EffectProperty, new System.Windows.Data.Binding("Effect") { Source = layer });
							}
						}
					}

					// Input handlers are attached only while a map exists, since each one
					// dispatches through Map.StateMachine without a null check.
					this.MouseLeftButtonDown += Viewport_MouseLeftButtonDown;
					this.MouseMove += Viewport_MouseMove;
					this.MouseLeftButtonUp += Viewport_MouseLeftButtonUp;
					this.MouseLeave += Viewport_MouseLeave;
					this.MouseEnter += Viewport_MouseEnter;
					this.MouseWheel += Viewport_MouseWheel;

					this.KeyDown += Viewport_KeyDown;
					this.KeyUp += Viewport_KeyUp;


				}
			}
		}

		private ILogicalObject logicalParent;

		/// <summary>
		/// Each input handler forwards its event unchanged to the map's state machine with a
		/// matching trigger, so panning, zooming and selection behaviour live there rather than
		/// here.
		/// </summary>
		private void Viewport_MouseLeftButtonDown(object o, System.Windows.Input.MouseButtonEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.MouseLeftButtonDown, Map, e);
		}

		private void Viewport_MouseMove(object o, System.Windows.Input.MouseEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.MouseMove, Map, e);
		}

		private void Viewport_MouseLeftButtonUp(object o, System.Windows.Input.MouseButtonEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.MouseLeftButtonUp, Map, e);
		}

		private void Viewport_MouseLeave(object o, System.Windows.Input.MouseEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.MouseLeave, Map, e);
		}

		private void Viewport_MouseEnter(object o, System.Windows.Input.MouseEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.MouseEnter, Map, e);
		}

		private void Viewport_MouseWheel(object o, System.Windows.Input.MouseWheelEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.MouseWheel, Map, e);
		}

		private void Viewport_KeyDown(object o, System.Windows.Input.KeyEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.KeyDown, Map, e);
		}

		private void Viewport_KeyUp(object o, System.Windows.Input.KeyEventArgs e)
		{
			Map.StateMachine.Dispatch(MapStateTrigger.KeyUp, Map, e);
		}

		#endregion

		#region Map
		// Summary:
		//     Gets the <see cref="T:Infragistics.Controls.Maps.XamMap"/> parent of
		//     the current instance.
		//
		// Returns:
		//     The parent of the current instance.
		public XamMap Map
		{
			get
			{
				// Returns the first XamMap found up the logical chain, or null when no ancestor is
				// one.
				ILogicalObject parent = LogicalParent;
				while (parent != null && !(parent is XamMap))
					parent = parent.LogicalParent;
				return (XamMap)parent;
			}
		}
		#endregion // Map
		private Rect _rect;
		public Rect Rect
		{
			// Only Width and Height are refreshed, from RootCanvas's actual size, so X and Y stay
			// at 0. Without a root canvas the size is 0 by 0, which makes Map_WindowRectChanged
			// skip its work.
			get
			{
				if (RootCanvas != null)
				{
					_rect.Width = RootCanvas.ActualWidth;
					_rect.Height = RootCanvas.ActualHeight;
				}
				else
				{
					_rect.Width = 0;
					_rect.Height = 0;
				}
				return _rect;
			}
		}

		#region DragPath
		public Path DragPath
		{
			get
			{
				return dragPath;
			}
			private set
			{
				// The assignment inside the condition stores the value first; a non-null path then
				// receives the current DragStyle and z-index 1001, above the preview rectangle.
				if ((dragPath = value) != null)
				{
					DragPath.Style = this.DragStyle;
					Canvas.SetZIndex(DragPath, 1001);
				}
			}
		}
		private Path dragPath;

		public static readonly DependencyProperty DragStyleProperty =
			DependencyProperty.Register("DragStyle", typeof(Style), typeof(MapViewport),
				new PropertyMetadata(OnDragStyleChanged));

		public Style DragStyle { get { return GetValue(DragStyleProperty) as Style; } set { SetValue(DragStyleProperty, value); } }

		/// <summary>
		/// Reapplies a new style straight to the existing path, because the path's style is copied
		/// rather than bound.
		/// </summary>
		private static void OnDragStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapViewport mapViewPort = d as MapViewport;
			if (mapViewPort != null && mapViewPort.DragPath != null)
				mapViewPort.DragPath.Style = e.NewValue as Style;
		}
		#endregion
		#region PreviewPath
		public Path PreviewPath
		{
			get
			{
				return previewPath;
			}
			private set
			{
				// The preview path is placed at z-index 1000, one below the drag rectangle.
				if ((previewPath = value) != null)
				{
					PreviewPath.Style = this.PreviewStyle;
					Canvas.SetZIndex(PreviewPath, 1000);
				}
			}
		}
		private Path previewPath;

		// Summary:
		//     Gets or sets the style for a shape that is drawn on top of the map control,
		//     representing the area that is currently being viewed .
		//
		public static readonly DependencyProperty PreviewStyleProperty =
			DependencyProperty.Register("PreviewStyle", typeof(Style), typeof(MapViewport),
				new PropertyMetadata(OnPreviewStyleChanged));

		public Style PreviewStyle { get { return GetValue(PreviewStyleProperty) as Style; } set { SetValue(PreviewStyleProperty, value); } }

		private static void OnPreviewStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapViewport mapViewPort = d as MapViewport;
			if (mapViewPort != null && mapViewPort.PreviewPath != null)
				mapViewPort.PreviewPath.Style = e.NewValue as Style;
		}
		#endregion

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			this.ContentPresenter = GetTemplateChild(ContentPresenterName) as ContentPresenter;

			// Map_WindowRectChanged checks this flag so that animation and tile updates wait until
			// the template has built the content.
			_isTemplateApplied = true;
		}
		private bool _isTemplateApplied;

		/// <summary>
		/// Visual state names for VisualStateManager; the constructor's focus handlers switch
		/// between Focused and Unfocused.
		/// </summary>
		internal static readonly string NormalState = "Normal";
		internal static readonly string MouseOverState = "MouseOver";
		private static readonly string FocusedState = "Focused";
		private static readonly string UnfocusedState = "Unfocused";
		internal static readonly string PanningState = "Panning";
		internal static readonly string SelectingState = "Selecting";
		internal static readonly string ZoomingState = "Zooming";
		internal static readonly string IdleState = "Idle";



		public ContentPresenter ContentPresenter
		{
			get { return contentPresenter; }
			set
			{
				// When a presenter already exists, its content is moved to the new one instead of
				// being rebuilt. The grid rebuild is queued on the dispatcher so that it runs
				// after the current call returns.
				if (contentPresenter != null)
				{
					var content = contentPresenter.Content;
					contentPresenter.Content = null;
					contentPresenter = value;
					contentPresenter.Content = content;
					this.Dispatcher.BeginInvoke(new Action(CreateGridContent));
					return;
				}
				contentPresenter = value;
				Grid grid = new Grid();
				// The multi-scale image is added to the grid before RootCanvas, so layers and
				// overlays draw above the tiles. It stays collapsed unless the map has a tile
				// source.
				if (MultiScaleImage == null)
				{
					MultiScaleImage = new XamMultiScaleImage();
					MultiScaleImage.ImageStreamValid += (o, e) =>
					{
						// With no subscriber every image stream counts as valid. Otherwise the
						// result comes from MapImageStreamValid, which for a multicast delegate is
						// the last handler's return value.
						return MapImageStreamValid == null ? true : MapImageStreamValid(o, e);
					};
					MultiScaleImage.Visibility = Visibility.Collapsed;
					if (this.Map != null)
					{
						MultiScaleImage.Source = this.Map.MapTileSource;
						this.MultiScaleImage.Visibility = this.Map.MapTileSource != null ? Visibility.Visible : Visibility.Collapsed;
					}
					grid.Children.Add(MultiScaleImage);
				}
				if (RootCanvas == null)
				{
					RootCanvas = new Canvas();

					if (contentPresenter.Parent is Border)
						RootCanvas.SizeChanged += (o, e) =>
						{
						};
					if (this.Map != null && this.Map.Layers != null)
					{
						foreach (MapLayer layer in Map.Layers)
						{
							if (!RootCanvas.Children.Contains(layer))
							{
								RootCanvas.Children.Add(layer);
								RootCanvas.Children.Add(layer.TextCanvas);
								RootCanvas.Children.Add(layer.ShapeCanvas);
							}
						}
					}
					// The grid canvas is added after the layers, and DragPath and PreviewPath
					// after it, so with equal z-index the rectangles draw over the grid and
					// layers.
					RootCanvas.Children.Add(this.GridCanvas);
					if (DragPath != null)
						RootCanvas.Children.Add(DragPath);
					if (PreviewPath != null)
						RootCanvas.Children.Add(PreviewPath);
					grid.Children.Add(RootCanvas);
				}
				contentPresenter.Content = grid;
			}
		}
		ContentPresenter contentPresenter;

		public Canvas RootCanvas
		{
			get;
			private set;
		}
		public XamMultiScaleImage MultiScaleImage { get; private set; }

		private readonly WindowAnimator windowAnimator;

		#region Event Handlers
		/// <summary>
		/// Keeps RootCanvas in step with the map's layer list. Each layer's own visual is removed
		/// or added together with its shape and text canvases, and duplicate additions are skipped
		/// by the Contains check.
		/// </summary>
		private void Map_LayersChanged(object sender, MapLayersChangedEventArgs e)
		{
			if (RootCanvas == null)
				return;

			if (e.OldLayers != null)
			{
				foreach (MapLayer layer in e.OldLayers)
				{
					if (RootCanvas.Children.Contains(layer))
					{
						RootCanvas.Children.Remove(layer);
						RootCanvas.Children.Remove(layer.ShapeCanvas);
						RootCanvas.Children.Remove(layer.TextCanvas);
					}

				}
			}

			if (e.NewLayers != null)
			{
				foreach (MapLayer layer in e.NewLayers)
				{
					if (!RootCanvas.Children.Contains(layer))
					{
						RootCanvas.Children.Add(layer);
						RootCanvas.Children.Add(layer.ShapeCanvas);
						RootCanvas.Children.Add(layer.TextCanvas);
					}
				}
			}
			// Springs on the tile image are turned on only when the map has no layers, the same
			// condition Map_WindowRectChanged uses before moving the tile viewport.
			this.MultiScaleImage.UseSprings = this.Map.Layers.Count == 0;
		}
		private void Map_DragRectChanged(object sender, MapRectChangedEventArgs e)
		{
			// An empty rectangle ends the drag and hides the overlay. Otherwise the existing
			// RectangleGeometry is reused, and one is created only the first time.
			if (e.Rect.IsEmpty)
			{
				if (DragPath != null)
					DragPath.Visibility = System.Windows.Visibility.Collapsed;
				return;
			}

			if (DragPath != null)
			{
				RectangleGeometry geometry = DragPath.Data as RectangleGeometry;
				if (geometry == null)
				{
					geometry = new RectangleGeometry();
					DragPath.Data = geometry;
				}
				geometry.Rect = e.Rect;

				DragPath.Visibility = System.Windows.Visibility.Visible;
				Canvas.SetZIndex(DragPath, 1001);
			}
		}
		private void Map_ZoomRectChanged(object sender, MapRectChangedEventArgs e)
		{

			// An empty rectangle hides the preview. Otherwise the requested rectangle is first
			// adjusted by the map before it is drawn.
			if (e.Rect.IsEmpty)
			{
				if (PreviewPath != null)
					PreviewPath.Visibility = System.Windows.Visibility.Collapsed;
				return;
			}
			Rect newRect = Map.AdjustWindowRect(e.Rect);
			if (PreviewPath != null)
			{
				// The group's first child always shows the current window and its second shows the
				// adjusted target, so the preview draws both outlines. The two children are
				// created once and reused.
				GeometryGroup group = PreviewPath.Data as GeometryGroup;
				if (group == null)
				{
					group = new GeometryGroup();
					group.Children.Add(new RectangleGeometry());
					group.Children.Add(new RectangleGeometry());
					PreviewPath.Data = group;
				}
				Rect winRect = Map.WindowRect;
				(group.Children[0] as RectangleGeometry).Rect = winRect;
				(group.Children[1] as RectangleGeometry).Rect = newRect;

				PreviewPath.Visibility = System.Windows.Visibility.Visible;
				Canvas.SetZIndex(PreviewPath, 1000);
			}
		}

		private void Map_WindowRectChanged(object sender, MapWindowRectChangedEventArgs e)
		{

			// Nothing happens until the template is applied and RootCanvas has a non-zero size,
			// since the window cannot be animated onto an unsized surface.
			if (!_isTemplateApplied || Rect.Width == 0 || Rect.Height == 0)
				return;
			if (Map != null)
				windowAnimator.Start(e.WindowCenter, e.WindowScale);

			if (Map != null && Map.HasViewportMatrix && Map.ViewportScale > 0)
			{
				// The overlay strokes use the inverse of the combined scale, so a product of 4
				// gives a thickness of 0.25.
				double value = 1 / (Map.ViewportScale * Map.WindowScale);
				if (PreviewPath != null)
					PreviewPath.StrokeThickness = value;
				if (DragPath != null)
					DragPath.StrokeThickness = value;
			}

			// The tile viewport is driven directly only when the map has a tile source and no
			// layers.
			if (Map != null && MultiScaleImage != null && Map.MapTileSource != null && Map.Layers.Count == 0)
				UpdateMultiScaleImageViewport(e.WindowRect);
		}
		#endregion

		private void MapViewport_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (windowAnimator != null)
			{
				// Restarts the window animation at the map's current centre and scale after a
				// resize. A NaN centre, which means no window has been set yet, skips it.
				System.Windows.Point point = this.Map.WindowCenter;
				if (!Double.IsNaN(point.X) && !Double.IsNaN(this.Map.WindowCenter.Y))
				{
					windowAnimator.Start(this.Map.WindowCenter, this.Map.WindowScale);
				}
			}
		}

		/// <summary>
		/// Projects the corners of the projection's longitude and latitude range to get the world
		/// rectangle. The projected Y of the minimum latitude is larger, so v2.Y is its top. It
		/// then expresses the window relative to that rectangle. For a world of (0,0,100,50) and a
		/// window at left 25, top 10, width 50: the zoom is 2, ViewportWidth is 0.5, the X origin
		/// is 0.25, and the Y origin is 10 / 50 / 2 = 0.1, so both offsets are in units of world
		/// width.
		/// </summary>
		internal void UpdateMultiScaleImageViewport(Rect windowRect)
		{
			var v1 = Map.MapProjection.ProjectToMap(new System.Windows.Point(Map.MapProjection.MinLongitude, Map.MapProjection.MinLatitude));
			var v2 = Map.MapProjection.ProjectToMap(new System.Windows.Point(Map.MapProjection.MaxLongitude, Map.MapProjection.MaxLatitude));
			var width = v2.X - v1.X;
			var height = v1.Y - v2.Y;

			if (width > 0 && height > 0)
			{
				Rect worldRect = new Rect(v1.X, v2.Y, v2.X - v1.X, v1.Y - v2.Y);
				var zoomScale = worldRect.Width / windowRect.Width;
				var zoomPositionX = windowRect.Left - worldRect.Left;
				var zoomPositionY = windowRect.Top - worldRect.Top;
				var offsetXn = zoomPositionX / worldRect.Width;
				var aspectRatio = worldRect.Width / worldRect.Height;
				var offsetYn = zoomPositionY / worldRect.Height / aspectRatio;

				MultiScaleImage.ViewportWidth = 1.0 / zoomScale;
				MultiScaleImage.ViewportOrigin = new System.Windows.Point(offsetXn, offsetYn);
				MultiScaleImage.Visibility = Visibility.Visible;
			}
			else
			{
				// A degenerate world rectangle with zero or negative width or height hides the
				// tiles instead of dividing by it.
				MultiScaleImage.Visibility = Visibility.Collapsed;
			}

		}

		/// <summary>
		/// Lets a host veto individual tile image streams; the handler wired in the
		/// ContentPresenter setter passes each check through to this event.
		/// </summary>
		public event ImageStreamValidEventHandler MapImageStreamValid;

	}
}
