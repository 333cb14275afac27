/*
 * Connects template buttons and a range control to the XamMap found above it in the logical tree.
 * Button clicks become map pan and zoom calls, and range changes become WindowZoom writes. Map
 * window and WindowZoomMaximum changes are pushed back into the range. Template parts are resolved
 * in two steps: OnApplyTemplate fetches the horizontal and vertical roots, then UpdateParts looks
 * up each named part inside whichever root matches Orientation. Every part setter moves its event
 * handler from the old element to the new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Automation.Peers;

using Infragistics.Controls.Maps.AutomationPeers;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// A control that can be used to pan and zoom a XamMap.
	/// </summary>
	/// <remarks>
    /// <para class="body">
    /// This control is used to provide pan and zoom functionality for the XamMap. It provides buttons to pan in the West, South, 
    /// East and North directions, to zoom in, zoom out, fit the map and go back, and a range control to set the zoom level.
    /// </para>
    /// </remarks>
    [TemplatePart(Name = "HorizontalRoot", Type = typeof(FrameworkElement))]
	[TemplatePart(Name = "VerticalRoot", Type = typeof(FrameworkElement))]
	public class MapNavigationPane : Control, ILogicalObject
	{
		/// <summary>
		/// These names are never passed to GetTemplateChild directly. UpdateParts prefixes each
		/// with "Horizontal" or "Vertical" and searches the active root with FindName, so the
		/// vertical pan-west button must be named "VerticalPanWestButton".
		/// </summary>
		private const string PanWestButtonName = "PanWestButton";
		private const string PanSouthButtonName = "PanSouthButton";
		private const string PanEastButtonName = "PanEastButton";
		private const string PanNorthButtonName = "PanNorthButton";

		private const string BackButtonName = "BackButton";
		private const string ForwardButtonName = "ForwardButton";
		private const string ZoomInButtonName = "ZoomInButton";
		private const string ZoomOutButtonName = "ZoomOutButton";
		private const string FitButtonName = "FitButton";

		private const string ZoomRangeName = "ZoomRange";

		/// <summary>
		/// The two roots are the only parts fetched with GetTemplateChild; the others are found
		/// inside them.
		/// </summary>
		private const string HorizontalRootName = "HorizontalRoot";
		private const string VerticalRootName = "VerticalRoot";
		#region Member Variables

		private ILogicalObject logicalParent;
		/// <summary>
		/// Set only while Update writes into ZoomRange, so that the ValueChanged raised by those
		/// writes is not sent back to the map as a new WindowZoom.
		/// </summary>
		private bool ignore_Range_ValueChanged = false;

		private ButtonBase panWestButton;
		private ButtonBase panSouthButton;
		private ButtonBase panEastButton;
		private ButtonBase panNorthButton;

		private ButtonBase backButton;
		private ButtonBase forwardButton;
		private ButtonBase zoomInButton;
		private ButtonBase zoomOutButton;
		private ButtonBase fitButton;

		private RangeBase zoomRange;

		private FrameworkElement horizontalRoot;
		private FrameworkElement verticalRoot;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MapNavigationPane"/> class.
		/// </summary>
		public MapNavigationPane()
			: base()
		{
			new BrushCollection();
			DefaultStyleKey = typeof(MapNavigationPane);
		}

		#endregion Constructor

		#region Properties

		#region Public Properties

		#region Map

		/// <summary>
		/// Walks the LogicalParent chain until a XamMap is found and returns null if none is. It is
		/// recomputed on every read, so it always follows the current parent.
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

		#endregion Map

		#region ILogicalObject

		public ILogicalObject LogicalParent
		{
			get
			{
				return this.logicalParent;
			}
			// Map depends on logicalParent, so handlers are removed from the old map before the
			// field changes and added to the new map afterwards. Reversing this order would leave
			// the old map still calling into this pane.
			set
			{
				if (this.Map != null)
				{
					this.Map.WindowRectChanged -= this.Map_WindowRectChanged;
					this.Map.PropertyChanged -= this.Map_PropertyChanged;
				}
				this.logicalParent = value;
				if (this.Map != null)
				{
					this.Map.WindowRectChanged += this.Map_WindowRectChanged;
					this.Map.PropertyChanged += this.Map_PropertyChanged;
					// Syncs the range with the new map's zoom right away rather than waiting for
					// its first window change.
					this.Update();
				}
			}
		}

		private void Map_WindowRectChanged(object sender, MapWindowRectChangedEventArgs e)
		{
			this.Update();
		}

		/// <summary>
		/// Only WindowZoomMaximum refreshes the range, because Update reads the maximum from the
		/// map; other property names are ignored.
		/// </summary>
		private void Map_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "WindowZoomMaximum")
				this.Update();
		}

		#endregion ILogicalObject		

		public Orientation Orientation
		{
			get
			{
				return (Orientation)this.GetValue(OrientationProperty);
			}
			set
			{
				this.SetValue(OrientationProperty, value);
			}
		}

		/// <summary>
		/// Defaults to Vertical. Changing it reruns UpdateParts, which moves every part to the
		/// other root's elements and swaps which root is visible.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register("Orientation", typeof(Orientation), typeof(MapNavigationPane),
			new PropertyMetadata(Orientation.Vertical, (sender, e) => (sender as MapNavigationPane).UpdateParts()));

		/// <summary>
		/// If the active root is null, every part is set to null, and the part setters unhook their
		/// handlers. Each lookup uses the "as" cast, so an element of the wrong type counts as
		/// missing. The inactive root is collapsed, not removed.
		/// </summary>
		private void UpdateParts()
		{
			FrameworkElement root = this.Orientation == Orientation.Horizontal ? this.HorizontalRoot : this.VerticalRoot;
			string prefix = this.Orientation == Orientation.Horizontal ? "Horizontal" : "Vertical";
			this.PanWestButton = root == null ? null : root.FindName(prefix + PanWestButtonName) as ButtonBase;
			this.PanSouthButton = root == null ? null : root.FindName(prefix + PanSouthButtonName) as ButtonBase;
			this.PanEastButton = root == null ? null : root.FindName(prefix + PanEastButtonName) as ButtonBase;
			this.PanNorthButton = root == null ? null : root.FindName(prefix + PanNorthButtonName) as ButtonBase;
			this.BackButton = root == null ? null : root.FindName(prefix + BackButtonName) as ButtonBase;
			this.ForwardButton = root == null ? null : root.FindName(prefix + ForwardButtonName) as ButtonBase;
			this.FitButton = root == null ? null : root.FindName(prefix + FitButtonName) as ButtonBase;
			this.ZoomInButton = root == null ? null : root.FindName(prefix + ZoomInButtonName) as ButtonBase;
			this.ZoomOutButton = root == null ? null : root.FindName(prefix + ZoomOutButtonName) as ButtonBase;
			this.ZoomRange = root == null ? null : root.FindName(prefix + ZoomRangeName) as RangeBase;
			if (this.HorizontalRoot != null)
				this.HorizontalRoot.Visibility = this.Orientation == Orientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
			if (this.VerticalRoot != null)
				this.VerticalRoot.Visibility = this.Orientation == Orientation.Vertical ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Does nothing when no map is reachable. The sender is compared by reference with each
		/// current part, and a sender that matches no branch is ignored. FitButton calls
		/// WindowHome(false) and BackButton calls WindowPop.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			if (this.Map == null)
				return;
			if (sender == this.PanWestButton)
				this.Map.WindowPanWest();
			if (sender == this.PanSouthButton)
				this.Map.WindowPanSouth();
			if (sender == this.PanEastButton)
				this.Map.WindowPanEast();
			if (sender == this.PanNorthButton)
				this.Map.WindowPanNorth();
			if (sender == this.ZoomInButton)
				this.Map.ZoomIn();
			if (sender == this.ZoomOutButton)
				this.Map.ZoomOut();
			if (sender == this.FitButton)
				this.Map.WindowHome(false);
			if (sender == this.BackButton)
				this.Map.WindowPop();
		}

		/// <summary>
		/// Only the current ZoomRange is handled, and only when the rounded value changes. Moving
		/// from 3.2 to 3.4 rounds to 3 both times, so nothing happens. Moving from 3.4 to 3.6
		/// rounds from 3 to 4, so WindowZoom is set to the unrounded 3.6.
		/// </summary>
		private void Range_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if (sender == this.ZoomRange && !this.ignore_Range_ValueChanged && Math.Round(e.OldValue) != Math.Round(e.NewValue) && this.Map != null)
				this.Map.WindowZoom = e.NewValue;
		}

		/// <summary>
		/// The old button is unhooked before the new one is stored, so repeated template or
		/// orientation changes leave only one Click handler on each element. The other button
		/// setters follow the same pattern.
		/// </summary>
		public ButtonBase PanWestButton
		{
			get
			{
				return this.panWestButton;
			}
			private set
			{
				if (this.panWestButton != null)
					this.panWestButton.Click -= this.Button_Click;
				this.panWestButton = value;
				if (this.panWestButton != null)
					this.panWestButton.Click += this.Button_Click;
			}
		}

		public ButtonBase PanSouthButton
		{
			get
			{
				return this.panSouthButton;
			}
			private set
			{
				if (this.panSouthButton != null)
					this.panSouthButton.Click -= this.Button_Click;
				this.panSouthButton = value;
				if (this.panSouthButton != null)
					this.panSouthButton.Click += this.Button_Click;
			}
		}

		public ButtonBase PanEastButton
		{
			get
			{
				return this.panEastButton;
			}
			private set
			{
				if (this.panEastButton != null)
					this.panEastButton.Click -= this.Button_Click;
				this.panEastButton = value;
				if (this.panEastButton != null)
					this.panEastButton.Click += this.Button_Click;
			}
		}

		public ButtonBase PanNorthButton
		{
			get
			{
				return this.panNorthButton;
			}
			private set
			{
				if (this.panNorthButton != null)
					this.panNorthButton.Click -= this.Button_Click;
				this.panNorthButton = value;
				if (this.panNorthButton != null)
					this.panNorthButton.Click += this.Button_Click;
			}
		}

		public ButtonBase BackButton
		{
			get
			{
				return this.backButton;
			}
			private set
			{
				if (this.backButton != null)
					this.backButton.Click -= this.Button_Click;
				this.backButton = value;
				if (this.backButton != null)
					this.backButton.Click += this.Button_Click;
			}
		}

		public ButtonBase ForwardButton
		{
			get
			{
				return this.forwardButton;
			}
			private set
			{
				if (this.forwardButton != null)
					this.forwardButton.Click -= this.Button_Click;
				this.forwardButton = value;
				if (this.forwardButton != null)
					this.forwardButton.Click += this.Button_Click;
			}
		}

		public ButtonBase ZoomInButton
		{
			get
			{
				return this.zoomInButton;
			}
			private set
			{
				if (this.zoomInButton != null)
					this.zoomInButton.Click -= this.Button_Click;
				this.zoomInButton = value;
				if (this.zoomInButton != null)
					this.zoomInButton.Click += this.Button_Click;
			}
		}

		public ButtonBase ZoomOutButton
		{
			get
			{
				return this.zoomOutButton;
			}
			private set
			{
				if (this.zoomOutButton != null)
					this.zoomOutButton.Click -= this.Button_Click;
				this.zoomOutButton = value;
				if (this.zoomOutButton != null)
					this.zoomOutButton.Click += this.Button_Click;
			}
		}

		public ButtonBase FitButton
		{
			get
			{
				return this.fitButton;
			}
			private set
			{
				if (this.fitButton != null)
					this.fitButton.Click -= this.Button_Click;
				this.fitButton = value;
				if (this.fitButton != null)
					this.fitButton.Click += this.Button_Click;
			}
		}

		/// <summary>
		/// Calls Update after hooking the new range, so it takes the map's bounds and zoom at once;
		/// Update does nothing when no map is reachable.
		/// </summary>
		public RangeBase ZoomRange
		{
			get
			{
				return this.zoomRange;
			}
			private set
			{
				if (this.zoomRange != null)
					this.zoomRange.ValueChanged -= this.Range_ValueChanged;
				this.zoomRange = value;
				if (this.zoomRange != null)
				{
					this.zoomRange.ValueChanged += this.Range_ValueChanged;
					this.Update();
				}
			}
		}

		/// <summary>
		/// Each root setter calls UpdateParts. When only the horizontal root has been replaced, the
		/// vertical root still holds the previous template's element. The final UpdateParts call in
		/// OnApplyTemplate therefore settles the parts against both new roots.
		/// </summary>
		public FrameworkElement HorizontalRoot
		{
			get
			{
				return this.horizontalRoot;
			}
			private set
			{
				this.horizontalRoot = value;
				this.UpdateParts();
			}
		}

		public FrameworkElement VerticalRoot
		{
			get
			{
				return this.verticalRoot;
			}
			private set
			{
				this.verticalRoot = value;
				this.UpdateParts();
			}
		}

		#endregion Public Properties

		#endregion Properties

		#region Methods

		#region Public Methods

        #region OnApplyTemplate

        /// <summary>
        /// A method that gets called when the template has been applied to the element.
        /// </summary>
        public override void OnApplyTemplate()
		{
			// The base call comes first, then both roots are fetched and the parts are resolved
			// one last time.
			base.OnApplyTemplate();
			this.HorizontalRoot = this.GetTemplateChild(HorizontalRootName) as FrameworkElement;
			this.VerticalRoot = this.GetTemplateChild(VerticalRootName) as FrameworkElement;
			this.UpdateParts();
		}

		#endregion // OnApplyTemplate

		/// <summary>
		/// Skips the sync when there is no range, no map, or the map's WindowZoom is NaN. Minimum
		/// and Maximum are set before Value, so the range keeps the zoom within the new bounds. The
		/// flag is cleared afterwards, so later user changes reach the map again.
		/// </summary>
		private void Update()
		{
			if (this.ZoomRange != null && this.Map != null && !double.IsNaN(this.Map.WindowZoom))
			{
				this.ignore_Range_ValueChanged = true;
				this.ZoomRange.SmallChange = 1;
				this.ZoomRange.Minimum = this.Map.WindowZoomMinimum;
				this.ZoomRange.Maximum = this.Map.ClampedWindowZoomMaximum();
				this.ZoomRange.Value = this.Map.WindowZoom;
				this.ignore_Range_ValueChanged = false;
			}
		}

		/// <summary>
		/// Returns class-specific <see cref="AutomationPeer"/> implementations for the Silverlight automation infrastructure.
		/// </summary>
		/// <returns><see cref="AutomationPeer"/> implementation specific to this pane.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new MapNavigationPaneAutomationPeer(this);
		}

		#endregion // Public Methods

		#endregion Methods
	}
}
