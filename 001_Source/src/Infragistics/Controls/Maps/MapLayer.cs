using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A layer of a <see cref="XamMap"/>: the elements its <see cref="Reader"/> imports (or that are set in
	/// <see cref="Elements"/>), drawn on the map's viewport, colored by a <see cref="ValueScale"/> over
	/// <see cref="Brushes"/>.
	/// </summary>
	public class MapLayer : Control, ILogicalObject
	{
		private ILogicalObject logicalParent;
		private MapElementCollection elements;
		private Rect worldRect = Rect.Empty;
		private string layerName;
		private ValueScale valueScale;
		private BrushCollection brushes;

		public MapLayer()
		{
			this.ShapeCanvas = new Canvas();
			this.TextCanvas = new Canvas();
			this.ResetClip = true;
			this.ClipRect = Rect.Empty;
			this.ViewportScale = double.NaN;
			this.SymbolType = MapSymbolType.Bubble;
			this.SymbolSize = 8;
			this.Fill = new SolidColorBrush(Colors.LightGray);
			this.Stroke = new SolidColorBrush(Colors.DimGray);
			this.Elements = new MapElementCollection();
		}

		#region ILogicalObject

		/// <summary>The map holding the layer.</summary>
		public ILogicalObject LogicalParent
		{
			get { return this.logicalParent; }
			set
			{
				this.logicalParent = value;
				if (this.Map != null && this.Reader != null && this.Elements.Count == 0)
					this.Reader.ImportAsync(this);
			}
		}

		#endregion

		/// <summary>The map holding the layer.</summary>
		public XamMap Map
		{
			get
			{
				ILogicalObject o = this.LogicalParent;
				while (o != null && !(o is XamMap))
					o = o.LogicalParent;
				return o as XamMap;
			}
		}

		/// <summary>The layer's name, unique in its map.</summary>
		public string LayerName
		{
			get { return this.layerName; }
			set
			{
				if (this.Map != null)
					this.Map.Layers.ThrowIfLayerNameIsDuplicated(this, value);
				this.layerName = value;
			}
		}

		/// <summary>What fills the layer's elements when the layer joins a map.</summary>
		public Reader Reader { get; set; }

		/// <summary>Raised as an import starts, goes on, ends or fails.</summary>
		public event MapLayerImportEventHandler Imported;

		internal void OnImported(MapLayerImportEventArgs e)
		{
			if (this.Imported != null)
				this.Imported(this, e);
		}

		/// <summary>The layer's elements.</summary>
		public MapElementCollection Elements
		{
			get { return this.elements; }
			set
			{
				if (this.elements != null)
				{
					this.elements.CollectionChanged -= this.Elements_CollectionChanged;
					foreach (MapElement element in this.elements)
						this.Detach(element);
				}
				this.elements = value ?? new MapElementCollection();
				this.elements.CollectionChanged += this.Elements_CollectionChanged;
				foreach (MapElement element in this.elements)
					element.Layer = this;
				this.OnElementsChanged();
			}
		}

		private void Elements_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
				foreach (MapElement element in e.OldItems)
					this.Detach(element);
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				this.ShapeCanvas.Children.Clear();
				this.TextCanvas.Children.Clear();
			}
			if (e.NewItems != null)
				foreach (MapElement element in e.NewItems)
					element.Layer = this;
			this.OnElementsChanged();
		}

		private void OnElementsChanged()
		{
			if (this.ValueScale != null && this.ValueScale.IsAutoRange)
				this.ValueScale.DoAutoRange();
			this.RenderElements();
		}

		private void Detach(MapElement element)
		{
			this.Derender(element);
			element.Layer = null;
		}

		/// <summary>The area (world coordinates) the layer's data covers.</summary>
		public Rect WorldRect
		{
			get { return this.worldRect; }
			set
			{
				this.worldRect = value;
				if (this.Map != null)
					this.Map.RefreshWorldRect();
			}
		}

		/// <summary>The default fill of the layer's elements.</summary>
		public Brush Fill { get; set; }

		/// <summary>The stroke of the layer's elements.</summary>
		public Brush Stroke { get; set; }

		/// <summary>The symbol drawn for symbol elements that set none.</summary>
		public MapSymbolType SymbolType { get; set; }

		/// <summary>A custom symbol geometry (unit size) used instead of <see cref="SymbolType"/>.</summary>
		public Geometry SymbolGeometry { get; set; }

		/// <summary>The symbol geometry used.</summary>
		public Geometry ActualSymbolGeometry
		{
			get { return this.SymbolGeometry ?? GetSymbolGeometry(this.SymbolType); }
		}

		/// <summary>The size (pixels) of symbols that set none.</summary>
		public double SymbolSize { get; set; }

		/// <summary>Whether a surface made of several polygons labels each of them, also one inside another.</summary>
		public bool CanHaveDuplicateInnerLabels { get; set; }

		#region Color scale

		/// <summary>The colors the value scale picks from, lowest value first.</summary>
		public BrushCollection Brushes
		{
			get { return this.brushes; }
			set
			{
				if (this.brushes != null)
					this.brushes.CollectionChanged -= this.Brushes_CollectionChanged;
				this.brushes = value;
				if (this.brushes != null)
					this.brushes.CollectionChanged += this.Brushes_CollectionChanged;
				this.OnBrushesChanged(new MapBrushesChangedEventArgs(this.brushes));
			}
		}

		private void Brushes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.OnBrushesChanged(new MapBrushesChangedEventArgs(this.brushes, e));
		}

		/// <summary>Raised when the brushes change.</summary>
		public event MapBrushesChangedEventHandler BrushesChanged;

		private void OnBrushesChanged(MapBrushesChangedEventArgs e)
		{
			this.RefreshAppearance();
			if (this.BrushesChanged != null)
				this.BrushesChanged(this, e);
		}

		/// <summary>The scale that turns element values into positions among the brushes.</summary>
		public ValueScale ValueScale
		{
			get { return this.valueScale; }
			set
			{
				if (this.valueScale != null)
				{
					this.valueScale.ValueScaleChanged -= this.ValueScale_ValueScaleChanged;
					this.valueScale.LogicalParent = null;
				}
				this.valueScale = value;
				if (this.valueScale != null)
				{
					this.valueScale.ValueScaleChanged += this.ValueScale_ValueScaleChanged;
					this.valueScale.LogicalParent = this;
				}
				this.ValueScale_ValueScaleChanged(this, new MapValueScaleChangedEventArgs());
			}
		}

		private void ValueScale_ValueScaleChanged(object sender, MapValueScaleChangedEventArgs e)
		{
			this.RefreshAppearance();
			if (this.ValueScaleChanged != null)
				this.ValueScaleChanged(this, e);
		}

		/// <summary>Raised when the value scale or its range changes.</summary>
		public event MapValueScaleChangedEventHandler ValueScaleChanged;

		/// <summary>The brush the value scale gives a value; null without a scale or brushes.</summary>
		internal Brush GetScaledBrush(double value)
		{
			if (this.ValueScale == null || this.Brushes == null || this.Brushes.Count == 0)
				return null;
			return this.ValueScale.GetScaledBrush(value, this.Brushes);
		}

		private void RefreshAppearance()
		{
			if (this.elements != null)
				foreach (MapElement element in this.elements)
					element.RefreshAppearance();
		}

		#endregion

		#region Rendering

		/// <summary>Holds the elements' shapes, in world coordinates.</summary>
		internal Canvas ShapeCanvas { get; private set; }

		/// <summary>Holds the elements' labels, in world coordinates.</summary>
		internal Canvas TextCanvas { get; private set; }

		/// <summary>Pixels per world unit at the last render.</summary>
		public double ViewportScale { get; private set; }

		/// <summary>The area (world coordinates) the layer renders: the windows shown since the clip was reset.</summary>
		internal Rect ClipRect { get; private set; }

		/// <summary>Starts the clip anew at the next render.</summary>
		internal bool ResetClip { get; set; }

		/// <summary>Whether the map's window is moving (labels wait for it to stop).</summary>
		internal bool IsAnimationRunning { get; set; }

		/// <summary>Smallest polygon area (world units) drawn: a square pixel.</summary>
		internal double Resolution
		{
			get { return 1.0 / (this.ViewportScale * this.ViewportScale); }
		}

		/// <summary>Smallest polygon area (world units) that gets a label: about 32 by 32 pixels.</summary>
		internal double k1
		{
			get { return 1024.0 / (this.ViewportScale * this.ViewportScale); }
		}

		/// <summary>Shortest polyline (world units) drawn: a pixel.</summary>
		internal double k2
		{
			get { return 1.0 / this.ViewportScale; }
		}

		/// <summary>Renders all elements for the map's window.</summary>
		internal void RenderElements()
		{
			XamMap map = this.Map;
			if (map == null || !map.HasViewportMatrix)
				return;
			Rect window = map.WindowRect;
			if (window.IsEmpty)
				return;
			this.ClipRect = this.ResetClip || this.ClipRect.IsEmpty ? window : Rect.Union(this.ClipRect, window);
			this.ResetClip = false;
			this.ViewportScale = map.ViewportScale * map.WindowScale;
			foreach (MapElement element in this.elements)
				this.RenderCore(element);
			this.PlaceWindow();
		}

		/// <summary>Renders one element again.</summary>
		internal void RenderElement(MapElement element)
		{
			XamMap map = this.Map;
			if (map == null || !map.HasViewportMatrix || double.IsNaN(this.ViewportScale))
				return;
			this.RenderCore(element);
		}

		/// <summary>Places the labels of the window where their positions say, now that their sizes are known.</summary>
		internal void PlaceWindow()
		{
			this.TextCanvas.UpdateLayout();
			foreach (MapElement element in this.elements)
			{
				if (element.Visual == null || element.Visual.TextBlocks == null)
					continue;
				foreach (SmartTextBlock label in element.Visual.TextBlocks)
				{
					if (label == null)
						continue;
					ScaleTransform transform = label.Element.RenderTransform as ScaleTransform;
					if (transform != null)
					{
						transform.CenterX = label.Element.ActualWidth / 2;
						transform.CenterY = label.Element.ActualHeight / 2;
					}
					label.SmartPosition = label.SmartPosition;
				}
			}
		}

		private void RenderCore(MapElement element)
		{
			this.Derender(element);
			element.CullFlag = element.GetCull(this.ClipRect);
			if (element.CullFlag == MapCullFlag.Culled)
				return;
			element.RenderOverride();
			MapElementVisual visual = element.Visual;
			if (visual == null || visual.Shape == null)
				return;
			Shape shape = visual.Shape;
			this.Wire(shape, element);
			element.RefreshAppearance();
			Canvas.SetZIndex(shape, element.ActualZIndex);
			if (visual.ShadowShape != null)
				this.ShapeCanvas.Children.Add(visual.ShadowShape);
			this.ShapeCanvas.Children.Add(shape);
			element.RenderTextBlocks();
		}

		private void Derender(MapElement element)
		{
			if (element.Visual == null)
				return;
			element.DerenderTextBlocks();
			if (element.Visual.Shape != null)
				this.ShapeCanvas.Children.Remove(element.Visual.Shape);
			if (element.Visual.ShadowShape != null)
				this.ShapeCanvas.Children.Remove(element.Visual.ShadowShape);
			element.Visual = null;
		}

		private void Wire(Shape shape, MapElement element)
		{
			shape.MouseEnter += (o, e) => this.Dispatch(MapStateTrigger.Element_MouseEnter, element, e);
			shape.MouseLeave += (o, e) => this.Dispatch(MapStateTrigger.Element_MouseLeave, element, e);
			shape.MouseMove += (o, e) => this.Dispatch(MapStateTrigger.Element_MouseMove, element, e);
			shape.MouseLeftButtonDown += (o, e) => this.Dispatch(MapStateTrigger.Element_MouseLeftButtonDown, element, e);
			shape.MouseLeftButtonUp += (o, e) => this.Dispatch(MapStateTrigger.Element_MouseLeftButtonUp, element, e);
			shape.LostMouseCapture += (o, e) => this.Dispatch(MapStateTrigger.Element_LostMouseCapture, element, e);
		}

		private void Dispatch(MapStateTrigger trigger, MapElement element, EventArgs e)
		{
			if (this.Map != null)
				this.Map.StateMachine.Dispatch(trigger, element, e);
		}

		#endregion

		#region Symbols

		/// <summary>The geometry (unit size, centered on 0,0) of a symbol type; null for none.</summary>
		public static Geometry GetSymbolGeometry(MapSymbolType? type)
		{
			switch (type ?? MapSymbolType.None)
			{
				case MapSymbolType.Bubble: return new EllipseGeometry(new Point(0, 0), 0.5, 0.5);
				case MapSymbolType.Pyramid:
				case MapSymbolType.Triangle: return Polygon(3, 0.5, 0.5);
				case MapSymbolType.Square: return Polygon(4, 0.5 * Math.Sqrt(2), 0.5 * Math.Sqrt(2), Math.PI / 4);
				case MapSymbolType.Diamond: return Polygon(4, 0.5, 0.5);
				case MapSymbolType.Pentagon: return Polygon(5, 0.5, 0.5);
				case MapSymbolType.Hexagon: return Polygon(6, 0.5, 0.5);
				case MapSymbolType.Tetragram: return Polygon(8, 0.5, 0.2);
				case MapSymbolType.Pentagram: return Polygon(10, 0.5, 0.19);
				case MapSymbolType.Star: return Polygon(12, 0.5, 0.3);
				case MapSymbolType.Thermometer: return Geometry.Parse("M -0.1,0.2 L -0.1,-0.4 A 0.1,0.1 0 0 1 0.1,-0.4 L 0.1,0.2 A 0.2,0.2 0 1 1 -0.1,0.2 Z");
				case MapSymbolType.Hourglass: return Geometry.Parse("M -0.35,-0.5 L 0.35,-0.5 L -0.35,0.5 L 0.35,0.5 Z");
				case MapSymbolType.Tube: return new RectangleGeometry(new Rect(-0.2, -0.5, 0.4, 1), 0.2, 0.2);
				case MapSymbolType.Raindrop: return Geometry.Parse("M 0,0.5 A 0.3,0.3 0 0 1 -0.3,0 L 0,-0.5 L 0.3,0 A 0.3,0.3 0 0 1 0,0.5 Z");
				case MapSymbolType.Smiley: return Geometry.Parse("M -0.5,0 A 0.5,0.5 0 1 1 0.5,0 A 0.5,0.5 0 1 1 -0.5,0 Z M -0.3,0.1 A 0.3,0.3 0 0 0 0.3,0.1 M -0.2,-0.15 A 0.05,0.05 0 1 1 -0.1,-0.15 M 0.1,-0.15 A 0.05,0.05 0 1 1 0.2,-0.15");
				default: return null;
			}
		}

		private static Geometry Polygon(int corners, double outer, double inner, double rotation = 0)
		{
			List<Point> points = new List<Point>();
			for (int i = 0; i < corners; i++)
			{
				double radius = i % 2 == 0 ? outer : inner;
				double angle = rotation - Math.PI / 2 + 2 * Math.PI * i / corners;
				points.Add(new Point(radius * Math.Cos(angle), radius * Math.Sin(angle)));
			}
			PathFigure figure = new PathFigure { StartPoint = points[0], IsClosed = true, IsFilled = true };
			figure.Segments.Add(new PolyLineSegment(points, true));
			PathGeometry geometry = new PathGeometry();
			geometry.Figures.Add(figure);
			return geometry;
		}

		#endregion
	}
}
