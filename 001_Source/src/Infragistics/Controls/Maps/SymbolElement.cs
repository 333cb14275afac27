using Infragistics;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Media;

namespace Infragistics.Controls.Maps
{
    #region SymbolElement

    /// <summary>
    /// A MapElement which is rendered as a symbol at a point.
    /// </summary>
    public class SymbolElement : MapElement
    {
        #region Fields

        /// <summary>
        /// Null symbolType and NaN symbolSize mean "not set"; the layer's values are used instead.
        /// </summary>
        private System.Nullable<MapSymbolType> symbolType;
        private Geometry symbolGeometry;
        private double symbolSize = double.NaN;

        #endregion Fields

        #region WorldRect

        /// <summary>
        /// Gets or sets the world rect, which is an area from which the element renders itself. Generally, the world rect is automatically computed by a <see cref="XamMap"/> from geographical properties of an element: see <see cref="SymbolElement.SymbolOrigin"/>.
        /// </summary>
        public override Rect WorldRect
        {
            get
            {
                Point Origin = SymbolOrigin;
                // Always a zero-size rect at the origin. The setter keeps only the centre: setting
                // (0,0,10,10) moves the origin to (5,5), and reading back gives (5,5,0,0).
                return new Rect(Origin.X, SymbolOrigin.Y, 0, 0);
            }
            set
            {
                SymbolOrigin = Infragistics.RectUtil.GetCenter(value);
            }
        }
        #endregion

        #region GetCull
        /// <summary>
        /// Gets a MapCullFlag value, which result from applying the passed rectangle to the element.
        /// </summary>
        /// <param name="rect">A rectangle that state of the element is compared to.</param>
        /// <returns>A MapCullFlag describing element's state in relation to the passed rectangle.</returns>
        internal override MapCullFlag GetCull(Rect rect)
        {
            // Only the origin is tested. The drawn extent of the symbol is ignored, and there is
            // no clipped state.
            if (rect.Contains(SymbolOrigin))
                return MapCullFlag.Visible;

            return MapCullFlag.Culled;
        }
        #endregion

        #region ActualZIndex
        /// <summary>
        /// Gets the z-index used when rendering the element.
        /// </summary>
        public override int ActualZIndex
        {
            get
            {
                return ZIndex + MapElement.SymbolZIndexBase;
            }
        }
        #endregion ActualZIndex

        #region SymbolType
        /// <summary>
        /// A value indicating which of the built-in MapSymbolType overrides the map's SymbolType setting.
        /// </summary>
        public virtual MapSymbolType? SymbolType
        {
            get { return symbolType; }
            set
            {
                symbolType = value;
                // Without a layer the value is just stored; it takes effect when the element is
                // next rendered.
                if (this.Layer != null)
                {
                    this.Layer.RenderElement(this);
                    this.Layer.PlaceWindow();
                }
            }
        }
        /// <summary>
        /// A value indicating which SymbolType is used for rendering an element. When SymbolType on a SymbolElement, or SymbolGeometry are null, XamMap's SymbolType or SymbolGeometry are used.
        /// </summary>
        public virtual MapSymbolType ActualSymbolType
        {
            get
            {
                MapSymbolType? type = SymbolType;
                // Layer must be set when no own SymbolType is given.
                return type.HasValue ? type.Value : Layer.SymbolType;
            }
        }
        #endregion  SymbolType

        #region SymbolSize
        /// <summary>
        /// A user-controlled value to indicate the size of the rendered symbol for this element.
        /// </summary>
        public virtual double SymbolSize
        {
            get { return symbolSize; }
            set
            {
                symbolSize = value;
                if (this.Layer != null)
                {
                    this.Layer.RenderElement(this);
                    this.Layer.PlaceWindow();
                }
            }
        }

        /// <summary>
        /// A value indicating what the SymbolSize is. 
        /// Uses the <see cref="XamMap.SymbolSize"/> when this element doesn't define its own <see cref="SymbolSize"/>.
        /// </summary>
        public double ActualSymbolSize
        {
            get
            {
                // NaN is the only "unset" value; any other value, including 0, overrides the
                // layer.
                return double.IsNaN(SymbolSize) ? Layer.SymbolSize : SymbolSize;
            }
        }
        #endregion SymbolSize

        #region SymbolGeometry
        /// <summary>
        /// A SymbolGeometry is a custom geometry drawn for this symbol. For your convenience, pre-defined MapSymbolTypeGeometry are implemented for the <see cref="XamMap"/> and for each element.
        /// </summary>
        public System.Windows.Media.Geometry SymbolGeometry
        {
            get { return symbolGeometry; }
            set
            {
                symbolGeometry = value;
                if (this.Layer != null)
                {
                    this.Layer.RenderElement(this);
                }
            }
        }

        /// <summary>
        /// The geometry which will be rendered by this element. Returns element's SymbolGeometry, if any - otherwise the geometry of its <see cref="SymbolType"/>, or the layer's symbol geometry.
        /// </summary>
        public System.Windows.Media.Geometry ActualSymbolGeometry
        {
            get
            {
                // Precedence: own geometry, then own SymbolType, then the layer's geometry.
                return symbolGeometry != null ?
                    symbolGeometry :
                    symbolType.HasValue ?
                        MapLayer.GetSymbolGeometry(SymbolType) :
                        Layer.ActualSymbolGeometry;
            }
        }
        #endregion SymbolGeometry

        #region RefreshScaleDependentProperties

		internal override void RefreshScaleDependentProperties()
		{
			// Visual must exist. The casts assume a Path whose Data carries a MatrixTransform, as
			// GetGeometry builds it.
			if (Visual.Shape != null)
			{
                Path path = (Path)Visual.Shape;
                MatrixTransform transform = (MatrixTransform)path.Data.Transform;
                // Example: size 10 at viewport scale 2 gives a scale of 5, then the symbol is
                // translated to SymbolOrigin.
                double scale = ActualSymbolSize / GetCurrentViewportScale();
                Matrix matrix = new Matrix() { M11 = scale, M12 = 0, OffsetX = SymbolOrigin.X, M21 = 0, M22 = scale, OffsetY = SymbolOrigin.Y };
				transform.Matrix = matrix;

				if(Visual.ShadowShape != null)
				{
					path = (Path)Visual.ShadowShape;
					transform = (MatrixTransform)path.Data.Transform;
					// The shadow takes the same matrix so it stays on the symbol.
					transform.Matrix = matrix;
				}
			}
			base.RefreshScaleDependentProperties();
		}
		#endregion RefreshScaleDependentProperties

        #region GetGeometry

		internal override Geometry GetGeometry()
		{
            Geometry geometry = ActualSymbolGeometry;
			double scale = ActualSymbolSize / GetCurrentViewportScale();
            if (geometry != null)
            {
                // Duplicated so that assigning Transform below leaves the source geometry
                // unchanged for other elements.
                geometry = Infragistics.GeometryUtil.Duplicate(geometry);
                geometry.Transform = new MatrixTransform()
                {
                    Matrix = new Matrix() 
                    { 
                        M11 = scale, 
                        M12 = 0, 
                        OffsetX = SymbolOrigin.X, 
                        M21 = 0, 
                        M22 = scale, 
                        OffsetY = SymbolOrigin.Y 
                    }
                };
            }
			return geometry;
		}
        #endregion GetGeometry

        #region RenderOverride

		internal override void RenderOverride()
		{
			Geometry symbolGeometry = GetGeometry();
			if (symbolGeometry != null)
			{
				// A fresh visual per render discards previous shapes and text blocks.
				Visual = new MapElementVisual();
				Visual.Shape = new Path() { Data = symbolGeometry };
				AddTextBlocks();
			}
		}
		private void AddTextBlocks()
		{
            if (!string.IsNullOrEmpty(ActualCaption))
            {
                // Uses the same scale as the symbol geometry so the label size follows the symbol
                // size.
                double textBlockScale = ActualSymbolSize / GetCurrentViewportScale();
                Visual.TextBlocks = new SmartTextBlock[] { new SmartTextBlock() 
                { 
                    Origin = SymbolOrigin, 
                    SmartSize = textBlockScale, 
                } };
            }
		}

        #endregion RenderOverride
    }
    #endregion SymbolElement
}
