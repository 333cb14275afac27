using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A shape on a <see cref="MapLayer"/>: a surface (polygons), a path (polylines) or a symbol (a point).
	/// Its values (shapefile attributes, data row fields) are set by name with <see cref="SetProperty"/>.
	/// </summary>
	public abstract class MapElement : DependencyObject
	{
		internal const int SurfaceZIndexBase = 0;
		internal const int PathZIndexBase = 1000;
		internal const int SymbolZIndexBase = 2000;

		/// <summary>Largest error (pixels) allowed when simplifying the element's lines for drawing.</summary>
		internal const double FLATTENING_RESOLUTION = 0.5;

		private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		private double value = double.NaN;
		private HoverStoryboard hoverStoryboard;

		/// <summary>Identifies the <see cref="Fill"/> dependency property.</summary>
		public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(MapElement),
			new PropertyMetadata(null, (d, e) => ((MapElement)d).RefreshAppearance()));

		/// <summary>Identifies the <see cref="StrokeThickness"/> dependency property.</summary>
		public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(MapElement),
			new PropertyMetadata(1.0, (d, e) => ((MapElement)d).RefreshAppearance()));

		protected MapElement()
		{
			this.IsClickable = true;
		}

		/// <summary>The layer holding the element.</summary>
		public MapLayer Layer { get; internal set; }

		/// <summary>The element's own fill; null to color it by its value or take the layer's fill.</summary>
		public Brush Fill
		{
			get { return (Brush)GetValue(FillProperty); }
			set { SetValue(FillProperty, value); }
		}

		/// <summary>
		/// The fill used: the element's own, else the layer's color scale brush for the element's value,
		/// else the layer's fill.
		/// </summary>
		public Brush ActualFill
		{
			get
			{
				if (this.Fill != null || this.Layer == null)
					return this.Fill;
				Brush scaled = double.IsNaN(this.Value) ? null : this.Layer.GetScaledBrush(this.Value);
				return scaled ?? this.Layer.Fill;
			}
		}

		/// <summary>The stroke thickness (pixels).</summary>
		public double StrokeThickness
		{
			get { return (double)GetValue(StrokeThicknessProperty); }
			set { SetValue(StrokeThicknessProperty, value); }
		}

		/// <summary>The stroke thickness used (pixels).</summary>
		public double ActualStrokeThickness
		{
			get { return this.StrokeThickness; }
		}

		/// <summary>The value the layer's color scale colors the element by; NaN when it has none.</summary>
		public double Value
		{
			get { return this.value; }
			set
			{
				this.value = value;
				this.RefreshAppearance();
			}
		}

		/// <summary>The label format, e.g. "{NAME}"; null for no label.</summary>
		public string Caption { get; set; }

		/// <summary>The label format used.</summary>
		public string ActualCaption
		{
			get { return this.Caption; }
		}

		/// <summary>The drawing order within the element's kind (surfaces below paths below symbols).</summary>
		public int ZIndex { get; set; }

		/// <summary>The z-index used when rendering the element.</summary>
		public virtual int ActualZIndex
		{
			get { return this.ZIndex; }
		}

		/// <summary>The area (world coordinates) the element covers.</summary>
		public abstract Rect WorldRect { get; set; }

		/// <summary>The point (world coordinates) a symbol stands at.</summary>
		public Point SymbolOrigin { get; set; }

		/// <summary>Whether a click on the element raises the map's ElementClick.</summary>
		public bool IsClickable { get; set; }

		/// <summary>Whether a click on the element raises the map's ElementClick.</summary>
		public bool ActualIsClickable
		{
			get { return this.IsClickable; }
		}

		/// <summary>Brush of the labels' shadow; null for no shadow.</summary>
		public Brush ShadowFill { get; set; }

		/// <summary>Offset (pixels) of the labels' shadow.</summary>
		public Point ShadowOffset { get; set; }

		internal Brush ActualShadowFill
		{
			get { return this.ShadowFill; }
		}

		internal Point ActualShadowOffset
		{
			get { return this.ShadowOffset; }
		}

		internal FontFamily ActualFontFamily
		{
			get { return this.Layer.FontFamily; }
		}

		internal FontWeight ActualFontWeight
		{
			get { return this.Layer.FontWeight; }
		}

		internal Brush ActualForeground
		{
			get { return this.Layer.Foreground; }
		}

		internal double ActualFontSize
		{
			get { return this.Layer.FontSize; }
		}

		internal Visibility ActualVisibility
		{
			get { return this.Layer != null ? this.Layer.Visibility : Visibility.Visible; }
		}

		/// <summary>How the element stands against the area being rendered.</summary>
		internal MapCullFlag CullFlag { get; set; }

		/// <summary>What the element last rendered.</summary>
		internal MapElementVisual Visual { get; set; }

		internal HoverStoryboard HoverStoryboard
		{
			get
			{
				if (this.hoverStoryboard == null)
					this.hoverStoryboard = new HoverStoryboard(this);
				return this.hoverStoryboard;
			}
		}

		/// <summary>Whether the point (world coordinates) is on the element.</summary>
		public virtual bool Contains(Point pt)
		{
			return this.WorldRect.Contains(pt);
		}

		/// <summary>
		/// Sets a value by name: the element's public property of that name when it has one (converted to
		/// its type), else a value kept by name for captions.
		/// </summary>
		public void SetProperty(string name, object value)
		{
			PropertyInfo property = this.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
			if (property != null && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0)
				property.SetValue(this, TypeUtil.ChangeType(property.PropertyType, value), null);
			else
				this.properties[name] = value;
		}

		/// <summary>A value set by name with <see cref="SetProperty"/>; null when there is none.</summary>
		internal object ElementPropertyValue(string name)
		{
			object result;
			return this.properties.TryGetValue(name, out result) ? result : null;
		}

		/// <summary>Captures the mouse to the element's shape.</summary>
		public bool CaptureMouse()
		{
			return this.Visual != null && this.Visual.Shape != null && this.Visual.Shape.CaptureMouse();
		}

		/// <summary>Releases the mouse from the element's shape.</summary>
		public void ReleaseMouseCapture()
		{
			if (this.Visual != null && this.Visual.Shape != null)
				this.Visual.Shape.ReleaseMouseCapture();
		}

		/// <summary>Pixels per world unit the element is shown at now (while the window moves, too).</summary>
		internal double GetCurrentViewportScale()
		{
			XamMap map = this.Layer != null ? this.Layer.Map : null;
			double scale = map != null ? map.Viewport.CurrentViewportScale : double.NaN;
			return double.IsNaN(scale) || scale <= 0 ? this.Layer.ViewportScale : scale;
		}

		/// <summary>How the element stands against rect (world coordinates).</summary>
		internal virtual MapCullFlag GetCull(Rect rect)
		{
			Rect worldRect = this.WorldRect;
			if (worldRect.IsEmpty || rect.IsEmpty)
				return MapCullFlag.Culled;
			if (rect.Contains(worldRect))
				return MapCullFlag.Visible;
			return rect.IntersectsWith(worldRect) ? MapCullFlag.Clipped : MapCullFlag.Culled;
		}

		internal abstract Geometry GetGeometry();

		/// <summary>Builds <see cref="Visual"/> for the layer's current clip and scale.</summary>
		internal abstract void RenderOverride();

		/// <summary>Brings what depends on the scale (stroke, label size) up to the current scale.</summary>
		internal virtual void RefreshScaleDependentProperties()
		{
			if (this.Visual == null)
				return;
			double scale = this.GetCurrentViewportScale();
			if (this.Visual.Shape != null)
				this.Visual.Shape.StrokeThickness = this.ActualStrokeThickness / scale;
			if (this.Visual.TextBlocks != null)
			{
				foreach (SmartTextBlock label in this.Visual.TextBlocks)
				{
					ScaleTransform transform = label.Element.RenderTransform as ScaleTransform;
					if (transform != null)
						transform.ScaleX = transform.ScaleY = 1 / scale;
				}
			}
		}

		/// <summary>Applies the fill and stroke to the rendered shape.</summary>
		internal void RefreshAppearance()
		{
			if (this.Visual == null || this.Visual.Shape == null || this.Layer == null)
				return;
			this.Visual.Shape.Fill = this.ActualFill;
			this.Visual.Shape.Stroke = this.Layer.Stroke;
			this.Visual.Shape.StrokeThickness = this.ActualStrokeThickness / this.GetCurrentViewportScale();
		}

		/// <summary>
		/// Fills and puts on the layer's text canvas the labels that rendering left unfilled (a full render
		/// only sets where they stand).
		/// </summary>
		internal void RenderTextBlocks()
		{
			if (this.Visual == null || this.Visual.TextBlocks == null || string.IsNullOrEmpty(this.ActualCaption))
				return;
			double scale = 1 / this.GetCurrentViewportScale();
			string text = StringFormatUtil.Format(this.ActualCaption, this, this.ElementPropertyValue);
			foreach (SmartTextBlock label in this.Visual.TextBlocks)
			{
				if (label == null || label.Element.Parent != null)
					continue;
				label.Element.Text = text;
				label.Element.IsHitTestVisible = false;
				label.Element.FontFamily = this.ActualFontFamily;
				label.Element.FontWeight = this.ActualFontWeight;
				label.Element.Foreground = this.ActualForeground;
				label.Element.FontSize = this.ActualFontSize;
				label.Element.Visibility = this.ActualVisibility;
				label.Element.RenderTransform = new ScaleTransform { ScaleX = scale, ScaleY = scale };
				Canvas.SetZIndex(label.Element, this.ActualZIndex + 5);
				this.Layer.TextCanvas.Children.Add(label.Element);
			}
		}

		/// <summary>Takes a label off the layer.</summary>
		internal void DerenderTextBlock(SmartTextBlock label)
		{
			if (label == null || this.Layer == null)
				return;
			this.Layer.TextCanvas.Children.Remove(label.Element);
			if (label.ShadowElement != null)
				this.Layer.TextCanvas.Children.Remove(label.ShadowElement);
		}

		/// <summary>Takes all the element's labels off the layer.</summary>
		internal void DerenderTextBlocks()
		{
			if (this.Visual == null || this.Visual.TextBlocks == null)
				return;
			foreach (SmartTextBlock label in this.Visual.TextBlocks)
				this.DerenderTextBlock(label);
			this.Visual.TextBlocks = null;
		}
	}
}
