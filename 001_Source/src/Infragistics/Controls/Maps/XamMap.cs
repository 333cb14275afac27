using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A map: its <see cref="Layers"/> of elements drawn in a <see cref="MapViewport"/> through a window
	/// (a center and a scale over the world the layers cover) that the user pans and zooms, and the panes
	/// placed over it (<see cref="LogicalChildren"/>: navigation, thumbnail, color swatch).
	/// </summary>
	[TemplatePart(Name = RootElementName, Type = typeof(Panel))]
	[ContentProperty("LogicalChildren")]
	public class XamMap : Control, ILogicalObject, INotifyPropertyChanged
	{
		private const string RootElementName = "RootElement";

		/// <summary>Part of the window's size moved by one pan step.</summary>
		private const double PanStep = 0.25;

		private readonly Canvas panesCanvas = new Canvas();
		private readonly List<MapLayer> attachedLayers = new List<MapLayer>();
		private readonly Stack<KeyValuePair<Point, double>> windowHistory = new Stack<KeyValuePair<Point, double>>();
		private Point windowCenter = new Point(double.NaN, double.NaN);
		private double windowScale = 1;
		private double windowZoomMaximum = 20;
		private Rect actualWorldRect = Rect.Empty;
		private Rect dragRect = Rect.Empty;
		private Rect zoomRect = Rect.Empty;
		private MapGridDisplayMode gridDisplayMode;

		public XamMap()
		{
			this.DefaultStyleKey = typeof(XamMap);
			this.IsPannable = true;
			this.IsZoomable = true;
			this.IsSelectable = true;
			this.ElementHoverBehavior = MapElementHoverBehavior.DefaultStoryboard;
			this.WindowAnimationMode = MapWindowAnimationMode.Trigonometric;
			this.MapProjection = ProjectionType.SphericalMercator.Projection();
			this.StateMachine = new MapStateMachine(this);
			this.Layers = new MapLayerCollection();
			this.Layers.CollectionChanged += this.Layers_CollectionChanged;
			this.LogicalChildren = new ObservableCollection<FrameworkElement>();
			this.LogicalChildren.CollectionChanged += this.LogicalChildren_CollectionChanged;
			this.Viewport = new MapViewport();
			this.Viewport.LogicalParent = this;
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			Panel root = this.GetTemplateChild(RootElementName) as Panel;
			if (root != null && this.Viewport.Parent == null)
			{
				root.Children.Add(this.Viewport);
				root.Children.Add(this.panesCanvas);
			}
		}

		#region ILogicalObject, INotifyPropertyChanged

		/// <summary>The map is the root of its logical objects.</summary>
		public ILogicalObject LogicalParent { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string name)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		#endregion

		#region Parts

		/// <summary>The panes placed over the map (Canvas.Left/Top place them).</summary>
		public new ObservableCollection<FrameworkElement> LogicalChildren { get; private set; }

		private void LogicalChildren_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
			{
				foreach (FrameworkElement element in e.OldItems)
				{
					this.panesCanvas.Children.Remove(element);
					if (element is ILogicalObject)
						((ILogicalObject)element).LogicalParent = null;
				}
			}
			if (e.Action == NotifyCollectionChangedAction.Reset)
				this.panesCanvas.Children.Clear();
			if (e.NewItems != null)
			{
				foreach (FrameworkElement element in e.NewItems)
				{
					this.panesCanvas.Children.Add(element);
					if (element is ILogicalObject)
						((ILogicalObject)element).LogicalParent = this;
				}
			}
		}

		/// <summary>The control the layers are drawn in.</summary>
		public MapViewport Viewport { get; private set; }

		internal MapStateMachine StateMachine { get; private set; }

		/// <summary>Tiles shown behind the map when it has no layers.</summary>
		public XamMultiScaleTileSource MapTileSource { get; set; }

		/// <summary>The projection layers import their geographic data with.</summary>
		public Projection MapProjection { get; set; }

		/// <summary>Whether and where the graticule is drawn.</summary>
		public MapGridDisplayMode GridDisplayMode
		{
			get { return this.gridDisplayMode; }
			set
			{
				this.gridDisplayMode = value;
				this.Viewport.GridDisplayMode = value;
			}
		}

		#endregion

		#region Layers

		/// <summary>The map's layers, drawn in order.</summary>
		public MapLayerCollection Layers { get; private set; }

		/// <summary>Raised when layers are added or removed.</summary>
		public event MapLayersChangedEventHandler LayersChanged;

		private void Layers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			List<MapLayer> oldLayers = new List<MapLayer>();
			foreach (MapLayer layer in this.attachedLayers)
				if (!this.Layers.Contains(layer))
					oldLayers.Add(layer);
			List<MapLayer> newLayers = new List<MapLayer>();
			foreach (MapLayer layer in this.Layers)
				if (!this.attachedLayers.Contains(layer))
					newLayers.Add(layer);
			foreach (MapLayer layer in oldLayers)
			{
				this.attachedLayers.Remove(layer);
				layer.LogicalParent = null;
			}
			foreach (MapLayer layer in newLayers)
			{
				this.attachedLayers.Add(layer);
				layer.LogicalParent = this;
			}
			if (this.LayersChanged != null)
				this.LayersChanged(this, new MapLayersChangedEventArgs(oldLayers, newLayers));
			this.RefreshWorldRect();
			foreach (MapLayer layer in newLayers)
				layer.RenderElements();
		}

		/// <summary>The area (world coordinates) the layers cover.</summary>
		public Rect ActualWorldRect
		{
			get { return this.actualWorldRect; }
		}

		/// <summary>Raised when the area the layers cover changes.</summary>
		public event MapWorldRectChangedEventHandler ActualWorldRectChanged;

		/// <summary>Sets <see cref="ActualWorldRect"/> from the layers; the first time, shows it whole.</summary>
		internal void RefreshWorldRect()
		{
			Rect world = Rect.Empty;
			foreach (MapLayer layer in this.Layers)
				if (!layer.WorldRect.IsEmpty)
					world.Union(layer.WorldRect);
			if (world == this.actualWorldRect)
				return;
			Rect old = this.actualWorldRect;
			this.actualWorldRect = world;
			if (this.ActualWorldRectChanged != null)
				this.ActualWorldRectChanged(this, new MapWorldRectChangedEventArgs(old, world));
			if (!world.IsEmpty && double.IsNaN(this.windowCenter.X))
				this.SetWindow(world.GetCenter(), 1, false);
		}

		#endregion

		#region Viewport

		/// <summary>The viewport's area, in its pixels.</summary>
		public Rect ViewportRect
		{
			get { return new Rect(0, 0, this.Viewport.ActualWidth, this.Viewport.ActualHeight); }
		}

		/// <summary>Pixels per world unit when the whole world fits the viewport (window scale 1).</summary>
		public double ViewportScale
		{
			get
			{
				Rect world = this.ActualWorldRect;
				Rect viewport = this.ViewportRect;
				if (world.IsEmpty || viewport.Width <= 0 || viewport.Height <= 0 || (world.Width <= 0 && world.Height <= 0))
					return 0;
				double scaleX = world.Width > 0 ? viewport.Width / world.Width : double.PositiveInfinity;
				double scaleY = world.Height > 0 ? viewport.Height / world.Height : double.PositiveInfinity;
				return Math.Min(scaleX, scaleY);
			}
		}

		/// <summary>Whether world coordinates can be turned into viewport pixels (the viewport has a size and there is a world).</summary>
		public bool HasViewportMatrix
		{
			get
			{
				double scale = this.ViewportScale;
				return scale > 0 && !double.IsInfinity(scale) && !double.IsNaN(this.windowCenter.X);
			}
		}

		/// <summary>
		/// The matrix that takes world coordinates to viewport pixels for a window centered at center with
		/// the given window scale; its inverse when inverse is true.
		/// </summary>
		public Matrix ViewportMatrix(Point center, double scale, bool inverse)
		{
			double s = this.ViewportScale * scale;
			Rect viewport = this.ViewportRect;
			Matrix matrix = new Matrix(s, 0, 0, s, viewport.Width / 2 - s * center.X, viewport.Height / 2 - s * center.Y);
			return inverse ? matrix.GetInverse() : matrix;
		}

		#endregion

		#region Window

		/// <summary>The world point at the center of the viewport.</summary>
		public Point WindowCenter
		{
			get { return this.windowCenter; }
			set { this.SetWindow(value, this.windowScale, false); }
		}

		/// <summary>How many times the world is magnified (1: the whole world fits the viewport).</summary>
		public double WindowScale
		{
			get { return this.windowScale; }
		}

		/// <summary>The area (world coordinates) the viewport shows.</summary>
		public Rect WindowRect
		{
			get
			{
				if (!this.HasViewportMatrix)
					return Rect.Empty;
				return this.WindowRectFor(this.windowCenter, this.windowScale);
			}
			set
			{
				if (value.IsEmpty || !this.HasViewportMatrix)
					return;
				this.SetWindow(value.GetCenter(), this.ScaleFor(value), true);
			}
		}

		/// <summary>Raised when the window moves or zooms.</summary>
		public event MapWindowRectChangedEventHandler WindowRectChanged;

		/// <summary>The area the viewport would show if the window were set to rect (whole rect in view, zoom limits kept).</summary>
		public Rect AdjustWindowRect(Rect rect)
		{
			if (rect.IsEmpty || !this.HasViewportMatrix)
				return rect;
			return this.WindowRectFor(rect.GetCenter(), this.ClampScale(this.ScaleFor(rect)));
		}

		/// <summary>The zoom level: the window scale's power of two.</summary>
		public double WindowZoom
		{
			get { return Math.Log(this.windowScale, 2); }
			set
			{
				if (double.IsNaN(this.windowCenter.X))
					return;
				this.SetWindow(this.windowCenter, Math.Pow(2, value), true);
			}
		}

		/// <summary>The lowest zoom level (the whole world).</summary>
		public double WindowZoomMinimum
		{
			get { return 0; }
		}

		/// <summary>The highest zoom level.</summary>
		public double WindowZoomMaximum
		{
			get { return this.windowZoomMaximum; }
			set
			{
				this.windowZoomMaximum = value;
				this.OnPropertyChanged("WindowZoomMaximum");
				if (this.WindowZoom > this.ClampedWindowZoomMaximum())
					this.WindowZoom = this.ClampedWindowZoomMaximum();
			}
		}

		/// <summary>The highest zoom level, never below the lowest.</summary>
		public double ClampedWindowZoomMaximum()
		{
			return Math.Max(this.WindowZoomMinimum, this.WindowZoomMaximum);
		}

		/// <summary>How window changes are animated.</summary>
		public MapWindowAnimationMode WindowAnimationMode { get; set; }

		public bool IsPannable { get; set; }

		public bool IsZoomable { get; set; }

		public bool IsSelectable { get; set; }

		public void WindowPanNorth()
		{
			this.Pan(0, -1);
		}

		public void WindowPanSouth()
		{
			this.Pan(0, 1);
		}

		public void WindowPanEast()
		{
			this.Pan(1, 0);
		}

		public void WindowPanWest()
		{
			this.Pan(-1, 0);
		}

		public void ZoomIn()
		{
			this.WindowZoom = this.WindowZoom + 1;
		}

		public void ZoomOut()
		{
			this.WindowZoom = this.WindowZoom - 1;
		}

		/// <summary>Shows the whole world; clearHistory also forgets the windows <see cref="WindowPop"/> goes back to.</summary>
		public void WindowHome(bool clearHistory)
		{
			if (this.ActualWorldRect.IsEmpty)
				return;
			if (clearHistory)
				this.windowHistory.Clear();
			this.SetWindow(this.ActualWorldRect.GetCenter(), 1, !clearHistory);
		}

		/// <summary>Goes back to the window shown before the last pan or zoom step.</summary>
		public void WindowPop()
		{
			if (this.windowHistory.Count == 0)
				return;
			KeyValuePair<Point, double> window = this.windowHistory.Pop();
			this.SetWindow(window.Key, window.Value, false);
		}

		private void Pan(double x, double y)
		{
			Rect window = this.WindowRect;
			if (window.IsEmpty)
				return;
			this.SetWindow(new Point(this.windowCenter.X + x * PanStep * window.Width, this.windowCenter.Y + y * PanStep * window.Height), this.windowScale, true);
		}

		private double ScaleFor(Rect rect)
		{
			Rect viewport = this.ViewportRect;
			double s = this.ViewportScale;
			double scaleX = rect.Width > 0 ? viewport.Width / (rect.Width * s) : double.PositiveInfinity;
			double scaleY = rect.Height > 0 ? viewport.Height / (rect.Height * s) : double.PositiveInfinity;
			return Math.Min(scaleX, scaleY);
		}

		private double ClampScale(double scale)
		{
			double zoom = MathUtil.Clamp(Math.Log(scale, 2), this.WindowZoomMinimum, this.ClampedWindowZoomMaximum());
			return Math.Pow(2, zoom);
		}

		private Rect WindowRectFor(Point center, double scale)
		{
			Rect viewport = this.ViewportRect;
			double s = this.ViewportScale * scale;
			return new Rect(center.X - viewport.Width / (2 * s), center.Y - viewport.Height / (2 * s), viewport.Width / s, viewport.Height / s);
		}

		private void SetWindow(Point center, double scale, bool remember)
		{
			if (double.IsNaN(center.X) || double.IsNaN(center.Y) || double.IsNaN(scale))
				return;
			scale = this.ClampScale(scale);
			if (center == this.windowCenter && scale == this.windowScale)
				return;
			if (remember && !double.IsNaN(this.windowCenter.X))
				this.windowHistory.Push(new KeyValuePair<Point, double>(this.windowCenter, this.windowScale));
			this.windowCenter = center;
			this.windowScale = scale;
			if (this.WindowRectChanged != null)
				this.WindowRectChanged(this, new MapWindowRectChangedEventArgs(this.WindowRect, center, scale));
		}

		/// <summary>Renders every layer for the current window.</summary>
		internal void RenderLayers()
		{
			foreach (MapLayer layer in this.Layers)
				layer.RenderElements();
		}

		#endregion

		#region Drag and zoom rectangles

		/// <summary>The rectangle (world coordinates) being dragged out; empty when none.</summary>
		public Rect DragRect
		{
			get { return this.dragRect; }
			set
			{
				this.dragRect = value;
				if (this.DragRectChanged != null)
					this.DragRectChanged(this, new MapRectChangedEventArgs(value));
			}
		}

		public event MapRectChangedEventHandler DragRectChanged;

		/// <summary>The rectangle (world coordinates) a drag zoom will show; empty when none.</summary>
		public Rect ZoomRect
		{
			get { return this.zoomRect; }
			set
			{
				this.zoomRect = value;
				if (this.ZoomRectChanged != null)
					this.ZoomRectChanged(this, new MapRectChangedEventArgs(value));
			}
		}

		public event MapRectChangedEventHandler ZoomRectChanged;

		#endregion

		#region Mouse and element events

		public event MapMouseButtonEventHandler MapMouseLeftButtonDown;

		public event MapMouseEventHandler MapMouseMove;

		public event MapMouseButtonEventHandler MapMouseLeftButtonUp;

		public event MapElementHoverEventHandler ElementHover;

		public event MapElementHoverEventHandler ElementUnhover;

		public event MapElementClickEventHandler ElementClick;

		/// <summary>What an element does when the mouse is over it.</summary>
		public MapElementHoverBehavior ElementHoverBehavior { get; set; }

		internal void OnMapMouseLeftButtonDown(MapMouseButtonEventArgs e)
		{
			if (this.MapMouseLeftButtonDown != null)
				this.MapMouseLeftButtonDown(this, e);
		}

		internal void OnMapMouseMove(MapMouseEventArgs e)
		{
			if (this.MapMouseMove != null)
				this.MapMouseMove(this, e);
		}

		internal void OnMapMouseLeftButtonUp(MapMouseButtonEventArgs e)
		{
			if (this.MapMouseLeftButtonUp != null)
				this.MapMouseLeftButtonUp(this, e);
		}

		internal void OnElementHover(MapElementHoverEventArgs e)
		{
			if (this.ElementHover != null)
				this.ElementHover(this, e);
			if (e.Element != null && this.ElementHoverBehavior == MapElementHoverBehavior.DefaultStoryboard)
				e.Element.HoverStoryboard.Forward();
		}

		internal void OnElementUnhover(MapElementHoverEventArgs e)
		{
			if (this.ElementUnhover != null)
				this.ElementUnhover(this, e);
			if (e.Element != null && this.ElementHoverBehavior == MapElementHoverBehavior.DefaultStoryboard)
				e.Element.HoverStoryboard.Reverse();
		}

		internal void OnElementClick(MapElementClickEventArgs e)
		{
			if (this.ElementClick != null)
				this.ElementClick(this, e);
		}

		#endregion
	}
}
