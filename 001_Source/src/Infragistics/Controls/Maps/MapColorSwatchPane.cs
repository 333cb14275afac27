using Infragistics;
using Infragistics.Controls.Maps.AutomationPeers;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Shapes;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// An element that draws a legend of the colors used in an XamMap.
	/// </summary>
	[TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Focused", GroupName = "FocusStates")]
	[TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
	[TemplateVisualState(Name = "Unfocused", GroupName = "FocusStates")]
	[TemplatePart(Name = "RootElement", Type = typeof(ContentPresenter))]
	[StyleTypedProperty(Property = "LeaderStyle", StyleTargetType = typeof(Path))]
	[StyleTypedProperty(Property = "ShadowStyle", StyleTargetType = typeof(Path))]
	[StyleTypedProperty(Property = "SwatchStyle", StyleTargetType = typeof(Path))]
	[StyleTypedProperty(Property = "TextShadowStyle", StyleTargetType = typeof(TextBlock))]
	[StyleTypedProperty(Property = "TextStyle", StyleTargetType = typeof(TextBlock))]
    public sealed class MapColorSwatchPane : ContentControl, ILogicalObject
	{
        /// <summary>
        /// Name of the template part looked up in OnApplyTemplate. It must match the TemplatePart
        /// attribute on the class and the name used in the control template, or no presenter is
        /// found and the content is never hosted.
        /// </summary>
        private const string ContentPresenterName = "RootElement";

        #region Member Variables

        /// <summary>
        /// Backing field for LogicalParent. Map walks up from here, so this is the only link from
        /// the pane to its XamMap.
        /// </summary>
        private ILogicalObject logicalParent;
        private ContentPresenter contentPresenter;
        /// <summary>
        /// Created the first time a content presenter is assigned and then kept. Re-applying the
        /// template moves the same instance into the new presenter. Until then it is null, which is
        /// why every change handler checks it before calling Update.
        /// </summary>
        private MapColorSwatchContent ColorSwatchContent;

        #endregion Member Variables

        #region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MapColorSwatchPane"/> class.
		/// </summary>
		public MapColorSwatchPane()
			: base()
		{
			new BrushCollection();
            DefaultStyleKey = typeof(MapColorSwatchPane);
            // These handlers drive the visual states declared on the class. MouseOver and Normal
            // belong to CommonStates, while Focused and Unfocused belong to FocusStates, so hover
            // and focus change independently. State names that do not match the template are
            // simply not applied.
            MouseEnter += delegate(object o, MouseEventArgs e) { VisualStateManager.GoToState(this, MouseOverState, true); };
            MouseLeave += delegate(object o, MouseEventArgs e) { VisualStateManager.GoToState(this, NormalState, true); };
            GotFocus += delegate(object o, RoutedEventArgs e) { VisualStateManager.GoToState(this, FocusedState, true); };
            LostFocus += delegate(object o, RoutedEventArgs e) { VisualStateManager.GoToState(this, UnfocusedState, true); };
        }

        #endregion Constructor

        #region ILogicalObject

        /// <summary>
        /// Changing the parent rewires everything that depends on the map. Map is computed from
        /// logicalParent, so unsubscribing must happen before the field is replaced. Reversing the
        /// order would detach from the new map and leave the old one holding a handler on this
        /// pane.
        /// </summary>
        public ILogicalObject LogicalParent
        {
            get
            {
                return logicalParent;
            }
            set
            {
                if (Map != null)
                {
                    Map.LayersChanged -= Map_LayersChanged;

                    // A layer chosen by name belongs to the old map, so it is dropped. A Layer set
                    // directly, with no LayerName, is kept across the change.
                    if (LayerName != null)
                        Layer = null;
                }
                logicalParent = value;
                if (Map != null)
                {
                    // LayersChanged is watched so that a named layer is looked up again whenever
                    // the new map's layer collection changes.
                    Map.LayersChanged += Map_LayersChanged;

                    // This assignment raises OnLayerChanged, which moves the scale and brush
                    // subscriptions onto the layer found under LayerName.
                    if (Map != null && LayerName != null)
                        Layer = Map.Layers[LayerName];
                }
                // The refresh runs on every parent change, including a change to null or to a
                // parent with no map above it.
                if (ColorSwatchContent != null)
                    ColorSwatchContent.Update();
            }
        }

        #endregion ILogicalObject

        #region Properties

        #region Public Properties


        /// <summary>
        /// Walks the LogicalParent chain until an XamMap is found, so the pane can sit inside other
        /// logical objects. Returns null when no ancestor is a map. It is evaluated on each access
        /// rather than cached, so it always follows the current chain.
        /// </summary>
        public XamMap Map
        {
            get
            {
                ILogicalObject o = LogicalParent;
                while (o != null && !(o is XamMap))
                    o = o.LogicalParent;
                return o as XamMap;
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.LabelMode"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty LabelModeProperty = DependencyProperty.Register(
            "LabelMode", typeof(MapColorSwatchPaneLabelMode), typeof(MapColorSwatchPane), new PropertyMetadata(MapColorSwatchPaneLabelMode.Top, OnPropertyChanged));

        /// <summary>
        /// Shared change callback for the appearance properties. Before the template creates the
        /// content it does nothing; values set earlier take effect through the Update call made
        /// when the presenter is assigned.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { if ((d as MapColorSwatchPane).ColorSwatchContent != null) (d as MapColorSwatchPane).ColorSwatchContent.Update(); }

        /// <summary>
        /// Gets or sets the label mode on the <see cref="MapColorSwatchPane"/>.
        /// </summary>
        /// <value>The labelmode.</value>
        /// <remarks>
        /// <para class="body">This property sets or gets where the labels will appear on the pane.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, the <see cref="LabelMode"/> property is set to "none" meaning the labels will not be displayed on this pane.</para>
        /// <para class="body">
        /// <b>XAML:</b>
        /// <br/><br/>
        /// <code lang="xaml">&lt;map:MapColorSwatchPane x:Name="ColorSwatchPane1" Layer="{Binding ElementName=ShadingLayer1}" Canvas.Left="20" Canvas.Top="20" LabelMode="None"/&gt;</code>
        /// </para>
        /// </example>
        public MapColorSwatchPaneLabelMode LabelMode
        {
            get
            {
                return (MapColorSwatchPaneLabelMode)GetValue(LabelModeProperty);
            }
            set
            {
                SetValue(LabelModeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.LabelFormatString"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty LabelFormatStringProperty = DependencyProperty.Register(
            "LabelFormatString", typeof(string), typeof(MapColorSwatchPane), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets a string that is used to format the text labels next to the swatches.
        /// </summary>
        /// <value>The label format string.</value>
        /// <remarks>
        /// <para class="body">This is the format by which the legend will use to draw the labels on the pane.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, the <see cref="LabelFormatString"/> property is set to "$0.00" which sets the text for each label to be formatted in dollars, to 2 decimal points.</para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane x:Name="ColorSwatchPane1" Canvas.Left="20" Canvas.Top="20" Layer="{Binding ElementName=BindingLayer1}"
        /// LabelFormatString="$0.00" Style="{StaticResource MapColorSwatchPaneRoadStyle}"/&gt;</code>
        /// </example>
        public string LabelFormatString
        {
            get
            {
                // No default is registered, so this is null until a format string is set.
                return GetValue(LabelFormatStringProperty) as string;
            }
            set
            {
                SetValue(LabelFormatStringProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.DisplayMode"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty DisplayModeProperty = DependencyProperty.Register(
            "DisplayMode", typeof(ColorSwatchPaneDisplayMode), typeof(MapColorSwatchPane), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the display mode on the <see cref="MapColorSwatchPane"/>.
        /// </summary>
        /// <value>The displaymode.</value>
        /// <remarks>
        /// <para class="body">This property sets or gets how the values will be displayed on the pane.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, the <see cref="DisplayMode"/> property is set to "range" meaning the labels will be displayed as a max/min.</para>
        /// <para class="body">
        /// <b>XAML:</b>
        /// <br/><br/>
        /// <code lang="xaml">&lt;map:MapColorSwatchPane x:Name="ColorSwatchPane1" Layer="{Binding ElementName=ShadingLayer1}" Canvas.Left="20" Canvas.Top="20" DisplayMode="Range"/&gt;</code>
        /// </para>
        /// </example>
        public ColorSwatchPaneDisplayMode DisplayMode
        {
            get
            {
                // No default is registered, so an unset DisplayMode reads as the enum's zero
                // value.
                return (ColorSwatchPaneDisplayMode)GetValue(DisplayModeProperty);
            }
            set
            {
                SetValue(DisplayModeProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.ShadowOffset"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ShadowOffsetProperty = DependencyProperty.Register(
            "ShadowOffset", typeof(Point), typeof(MapColorSwatchPane), new PropertyMetadata(new Point(2, 2), OnPropertyChanged));

        /// <summary>
        /// Gets or sets the coordinate offset to use to determine the position of the shadow.
        /// </summary>
        /// <value>The shadow offset.</value>
        /// <remarks>
        /// <para class="body">This property gets or sets the offset for the shadow to use to determine the position of the shadow.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, the legend will have a custom shadow with a 1 by 1 offset.</para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane Canvas.Left="20" Canvas.Top="20" Layer="{Binding ElementName=GridLayer1}"
        /// ShadowOffset="1,1" Style="{StaticResource MapColorSwatchPaneRoadStyle}"/&gt;</code>
        /// </example>
        public Point ShadowOffset
        {
            get
            {
                // Unset, this reads as the registered default of (2, 2), one offset per axis.
                return (Point)GetValue(ShadowOffsetProperty);
            }
            set
            {
                SetValue(ShadowOffsetProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.CornerRadius"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
            "CornerRadius", typeof(Point), typeof(MapColorSwatchPane), new PropertyMetadata(new Point(3, 3), OnPropertyChanged));

        /// <summary>
        /// Gets or sets the corner radius used to describe rounded corners.
        /// </summary>
        /// <value>The corner radius.</value>
        /// <remarks>
        /// <para class="body">This property is used to get or sets a point that describes the radius of an ellipse that defines rounded corners. The first value is the x radius and the second value is the y radius.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, the legend will have a custom radius with a 5 by 5 size.</para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane Canvas.Left="20" Canvas.Top="20" Layer="{Binding ElementName=GridLayer1}"
        /// CornerRadius="5,5" Style="{StaticResource MapColorSwatchPaneRoadStyle}"/&gt;</code>
        /// </example>
        public Point CornerRadius
        {
            get
            {
                // Unset, this reads as (3, 3). The Point is used as a pair of radii, X then Y, not
                // as a position.
                return (Point)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.LeaderStyle"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty LeaderStyleProperty = DependencyProperty.Register(
            "LeaderStyle", typeof(Style), typeof(MapColorSwatchPane), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the style to apply to the path element that represents the color swatch&apos;s leader.
        /// </summary>
        /// <value>The style to apply to the path element that represents the color swatch&apos;s leader.</value>
        /// <remarks>
        /// <para class="body">This property gets or sets style to apply to the path element that represents the leader portion of the legend.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, the style to be applied to the leader or the pane is teal with a dashed stroke.
        /// It is being set by the LeaderStyle property.</para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane.LeaderStyle&gt;
        ///		&lt;Style TargetType="Path"&gt;
        ///			&lt;Setter Property="Stroke" Value="Teal"/&gt;
        ///			&lt;Setter Property="StrokeThickness" Value="1"/&gt;
        ///			&lt;Setter Property="StrokeDashArray" Value="1 6" /&gt;
        ///		&lt;/Style&gt;
        ///	&lt;/maps:MapColorSwatchPane.LeaderStyle&gt;</code>
        /// </example>
        public Style LeaderStyle
        {
            get
            {
                // Null until a style is set, because no default is registered. The same holds for
                // the other style properties below.
                return GetValue(LeaderStyleProperty) as Style;
            }
            set
            {
                SetValue(LeaderStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.SwatchStyle"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty SwatchStyleProperty = DependencyProperty.Register(
            "SwatchStyle", typeof(Style), typeof(MapColorSwatchPane), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the style to apply to the path element that represents the color swatch&apos;s swatch.
        /// </summary>
        /// <value>The style to apply to the path element that represents the color swatch&apos;s swatch.</value>
        /// <remarks>
        /// <para class="body">This property sets or gets the style to apply to the path element that represents the color swatch's swatch.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, we are setting the <see cref="SwatchStyle"/> property to an orange path with Miter&apos;s for line joints.
        /// </para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane.SwatchStyle&gt;
        ///		&lt;Style TargetType="Path"&gt;
        ///			&lt;Setter Property="Fill" Value="Orange"/&gt;
        ///			&lt;Setter Property="StrokeLineJoin" Value="Miter"/&gt;
        ///		&lt;/Style&gt;
        ///	&lt;/maps:MapColorSwatchPane.SwatchStyle&gt;</code>
        /// </example>
        public Style SwatchStyle
        {
            get
            {
                return GetValue(SwatchStyleProperty) as Style;
            }
            set
            {
                SetValue(SwatchStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.ShadowStyle"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty ShadowStyleProperty = DependencyProperty.Register(
            "ShadowStyle", typeof(Style), typeof(MapColorSwatchPane), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the style to apply to the path element that represents the color swatch&apos;s drop shadow.
        /// </summary>
        /// <value>The style to apply to the path element that represents the color swatch&apos;s drop shadow.</value>
        /// <remarks>
        /// <para class="body">This property sets or gets the style to apply to the path element that represents the drop shadow.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, we are setting the <see cref="ShadowStyle"/> property to a gray opacity with Miter&apos;s for line joints.
        /// </para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane.ShadowStyle&gt;
        ///		&lt;Style TargetType="Path"&gt;
        ///			&lt;Setter Property="Fill" Value="Gray"/&gt;
        ///			&lt;Setter Property="StrokeLineJoin" Value="Miter"/&gt;
        ///			&lt;Setter Property="Opacity" Value="0.18"/&gt;
        ///		&lt;/Style&gt;
        ///	&lt;/maps:MapColorSwatchPane.ShadowStyle&gt;</code>
        /// </example>
        public Style ShadowStyle
        {
            get
            {
                return GetValue(ShadowStyleProperty) as Style;
            }
            set
            {
                SetValue(ShadowStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.TextStyle"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty TextStyleProperty = DependencyProperty.Register(
            "TextStyle", typeof(Style), typeof(MapColorSwatchPane), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the style to apply to the ColorSwatchPane&apos;s labels.
        /// </summary>
        /// <value>The style to apply to the ColorSwatchPane&apos;s labels.</value>
        /// <remarks>
        /// <para class="body">This property gets or sets the style to apply to the color swatch's labels.
        /// These will provide the legend with display values for their corresponding color swatch.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, we are setting the <see cref="TextStyle"/> property to a navy-colored TextBlock with a 12px font size.
        /// </para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane.TextStyle&gt;
        ///		&lt;Style TargetType="TextBlock"&gt;
        ///			&lt;Setter Property="Foreground" Value="Navy"/&gt;
        ///			&lt;Setter Property="FontSize" Value="12"/&gt;
        ///		&lt;/Style&gt;
        ///	&lt;/maps:MapColorSwatchPane.TextStyle&gt;</code>
        /// </example>
        public Style TextStyle
        {
            get
            {
                return GetValue(TextStyleProperty) as Style;
            }
            set
            {
                SetValue(TextStyleProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="MapColorSwatchPane.TextShadowStyle"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty TextShadowStyleProperty = DependencyProperty.Register(
            "TextShadowStyle", typeof(Style), typeof(MapColorSwatchPane), new PropertyMetadata(OnPropertyChanged));

        /// <summary>
        /// Gets or sets the style to apply to the label drop shadows.
        /// </summary>
        /// <value>The style to apply to the label drop shadows.</value>
        /// <remarks>
        /// <para class="body">This property sets or gets the style to apply to the label drop shadows.</para>
        /// </remarks>
        /// <example>
        /// <para class="body">In the following example, we are setting the <see cref="TextShadowStyle"/> property to a gray opacity.
        /// </para>
        /// <code lang="xaml">&lt;maps:MapColorSwatchPane.TextShadowStyle&gt;
        ///		&lt;Style TargetType="TextBlock"&gt;
        ///			&lt;Setter Property="Foreground" Value="Gray"/&gt;
        ///			&lt;Setter Property="Opacity" Value="0.18"/&gt;
        ///		&lt;/Style&gt;
        ///	&lt;/maps:MapColorSwatchPane.TextShadowStyle&gt;</code>
        /// </example>
        public Style TextShadowStyle
        {
            get
            {
                return GetValue(TextShadowStyleProperty) as Style;
            }
            set
            {
                SetValue(TextShadowStyleProperty, value);
            }
        }

        #endregion Public Properties

        #endregion Properties

        #region Methods

        #region Visual States

        /// <summary>
        /// The four state names must match the TemplateVisualState attributes on the class and the
        /// states defined in the template.
        /// </summary>
        private static readonly string NormalState = "Normal";

        private static readonly string MouseOverState = "MouseOver";

        private static readonly string FocusedState = "Focused";

        private static readonly string UnfocusedState = "Unfocused";

        #endregion // Visual States

        #region Protected/Internal Methods

		#region OnApplyTemplate
		/// <summary>
		/// Called when the UI element template is applied.
		/// </summary>
        public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

            // Assigning through the property setter first clears the previous presenter's Content.
            // An element can have only one parent, so the shared content could not be placed in
            // the new presenter while still held by the old one.
            ContentPresenter = GetTemplateChild(ContentPresenterName) as ContentPresenter;
            // Transitions are off so the initial state is applied immediately whenever a template
            // is applied.
            VisualStateManager.GoToState(this, NormalState, false);
            if (ColorSwatchContent != null)
                ColorSwatchContent.Update();
		}
        #endregion // OnApplyTemplate

        #region ContentPresenter

        /// <summary>
        /// Gets the content presenter template part.
        /// </summary>
        public ContentPresenter ContentPresenter
        {
            get { return contentPresenter; }
            // The pane owns the content and passes it from presenter to presenter. A null value
            // only releases it from the old presenter; the content itself is kept for the next
            // template.
            private set
            {
                if (contentPresenter != null)
                    contentPresenter.Content = null;

                contentPresenter = value;

                if (contentPresenter != null)
                {
                    // Built only for the first presenter. Later templates reuse it, so anything it
                    // holds survives a template change.
                    if (ColorSwatchContent == null)
                        ColorSwatchContent = new MapColorSwatchContent { ColorSwatchPane = this };

                    contentPresenter.Content = ColorSwatchContent;
                    ColorSwatchContent.Update();
                }
            }
        }

        #endregion

        /// <summary>
        /// Can be set directly or resolved from LayerName. When LayerName is set, a later name
        /// change or a change of map overwrites whatever was assigned here.
        /// </summary>
        public MapLayer Layer
        {
            get
            {
                return (MapLayer)GetValue(LayerProperty);
            }
            set
            {
                SetValue(LayerProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="Layer"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty LayerProperty =
            DependencyProperty.Register("Layer", typeof(MapLayer),
            typeof(MapColorSwatchPane), new PropertyMetadata(OnLayerChanged));
        /// <summary>
        /// Moves the scale and brush subscriptions from the old layer to the new one, so the pane
        /// listens only to the layer it shows. Without the removal, the old layer would keep a
        /// reference to this pane and keep triggering updates.
        /// </summary>
        private static void OnLayerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MapColorSwatchPane swatch = d as MapColorSwatchPane;
            MapLayer oldValue = e.OldValue == null ? null : e.OldValue as MapLayer;
            MapLayer newValue = e.NewValue == null ? null : e.NewValue as MapLayer;
            if (oldValue != null)
            {
                oldValue.ValueScaleChanged -= swatch.Layer_ValueScaleChanged;
                oldValue.BrushesChanged -= swatch.Layer_BrushesChanged;
            }
            if (newValue != null)
            {
                newValue.ValueScaleChanged += swatch.Layer_ValueScaleChanged;
                newValue.BrushesChanged += swatch.Layer_BrushesChanged;
            }
            if (swatch.ColorSwatchContent != null)
                swatch.ColorSwatchContent.Update();
        }

        /// <summary>
        /// Resolved against Map.Layers only while a map is reachable. A name set before the pane
        /// has a parent is stored and resolved later by the LogicalParent setter.
        /// </summary>
        public string LayerName
        {
            get
            {
                return (string)GetValue(LayerNameProperty);
            }
            set
            {
                SetValue(LayerNameProperty, value);
            }
        }

        /// <summary>
        /// Identifies the <see cref="LayerName"/> DependencyProperty.
        /// </summary>
        public static readonly DependencyProperty LayerNameProperty =
            DependencyProperty.Register("LayerName", typeof(string),
            typeof(MapColorSwatchPane), new PropertyMetadata(OnLayerNameChanged));
        /// <summary>
        /// Setting the name to null leaves Layer unchanged. Only a non-null name triggers a lookup.
        /// </summary>
        private static void OnLayerNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MapColorSwatchPane swatch = d as MapColorSwatchPane;
            if (swatch.Map != null && swatch.LayerName != null)
                swatch.Layer = swatch.Map.Layers[swatch.LayerName];
        }

        void Layer_ValueScaleChanged(object sender, MapValueScaleChangedEventArgs e)
        {
            if (ColorSwatchContent != null)
                ColorSwatchContent.Update();
        }

        void Layer_BrushesChanged(object sender, MapBrushesChangedEventArgs e)
        {
            if (ColorSwatchContent != null)
                ColorSwatchContent.Update();
        }

        /// <summary>
        /// Looks the name up again on any change to the layer collection, so Layer always follows
        /// the map's current collection.
        /// </summary>
        void Map_LayersChanged(object sender, MapLayersChangedEventArgs e)
        {
            if (Map != null && LayerName != null) Layer = Map.Layers[LayerName];
        }

        /// <summary>
        /// Returns class-specific <see cref="AutomationPeer"/> implementations for the Silverlight automation infrastructure.
        /// </summary>
        /// <returns>The class-specific <see cref="AutomationPeer"/> subclass to return.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new MapColorSwatchPaneAutomationPeer(this);
        }

        #endregion // Protected/Internal Methods

        #endregion Methods
    }
}
