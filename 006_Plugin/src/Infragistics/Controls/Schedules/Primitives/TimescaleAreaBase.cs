#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules.Primitives;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Infragistics.AutomationPeers;
using System.Windows.Automation.Peers;
#endregion

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Represents the area in a <see cref="XamGantt"/> control that shows the timescale.
	/// </summary>
	/// <remarks>
	/// <para class="body"><see cref="TimescaleAreaBase"/> is an abstract class.</para>
	/// </remarks>
	/// <seealso cref="XamGantt"/>
	[TemplatePart(Name = PartRootPanel, Type = typeof(Grid))]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Matches similar class.")]
    public abstract class TimescaleAreaBase : Control, IDateTimeCoordinateProvider, ISupportPropertyChangeNotifications,
        ITypedSupportPropertyChangeNotifications<object, string>
	{
		#region Constants
		internal const string PartRootPanel = "RootPanel";
		#endregion //Constants

		#region Fields
		private PropertyChangeListener<TimescaleAreaBase> _subObjectListener;
		private PropertyChangeListenerList _listeners;
        private DesiredSizePanel _headerContainer;
        private TimescaleHeaderPresenter _header;
		private Grid _rootPanel;
		private ElementLayerManager<TimescaleAreaBase> _contentLayerManager;
		private TimescaleManager _timescaleManager;
		private Dictionary<Tuple<TimescaleBandBase, int>, TimescaleIntervalPresenter> _measuredTimescales;
		private Dictionary<Tuple<TimescaleBandBase, int>, double> _timescaleExtents;
		private System.Nullable<double> _preferredTicksPerPixel;
		private MeasureHelper _measureHelper;
		private TimescaleBase _timescale;
        private TimescaleData _timescaleData;
        private Size _lastAvailableSize;
		private ScrollInfoTouchHelper _timelineTouchHelper;
		private ScrollInfo _verticalScrollInfo;
        #endregion //Fields

        #region Events

        private EventHandler HeaderPresenterDesiredSizedChanged;
        #endregion //Events

        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="LocalTimeZoneToken"/> dependency property.
        /// </summary>
        /// <seealso cref="LocalTimeZoneToken"/>
        /// <seealso cref="XamGantt.LocalTimeZoneToken"/>
        /// <seealso cref="XamCalendar.LocalTimeZoneToken"/>
        public static readonly DependencyProperty LocalTimeZoneTokenProperty = DependencyPropertyUtilities.Register("LocalTimeZoneToken",
            typeof(TimeZoneToken), typeof(GanttTimescaleArea),
            DependencyPropertyUtilities.CreateMetadata(
                null, OnLocalTimeZoneTokenChanged));

        /// <summary>
        /// Identifies the <see cref="MinTimescaleHeaderHeight"/> dependency property.
        /// </summary>
        /// <seealso cref="MinTimescaleHeaderHeight"/>
        public static readonly DependencyProperty MinTimescaleHeaderHeightProperty = DependencyPropertyUtilities.Register("MinTimescaleHeaderHeight",
            typeof(double), typeof(TimescaleAreaBase),
            DependencyPropertyUtilities.CreateMetadata(0.0));

        private static readonly DependencyPropertyKey TimescalePropertyKey =
            DependencyPropertyUtilities.RegisterReadOnly("Timescale", typeof(TimescaleBase), typeof(TimescaleAreaBase),
            null, OnTimescaleChanged);

        /// <summary>
        /// Identifies the <see cref="Timescale"/> dependency property
        /// </summary>
        /// <seealso cref="Timescale"/>
        public static readonly DependencyProperty TimescaleProperty =
            TimescalePropertyKey.DependencyProperty;

        /// <summary>
        /// Identifies the <see cref="TimescaleIntervalExtraSpace"/> dependency property
        /// </summary>
        /// <seealso cref="TimescaleIntervalExtraSpace"/>
        public static readonly DependencyProperty TimescaleIntervalExtraSpaceProperty = DependencyPropertyUtilities.Register("TimescaleIntervalExtraSpace",
            typeof(double), typeof(TimescaleAreaBase),
            DependencyPropertyUtilities.CreateMetadata(4.0,
                OnTimescaleIntervalExtraSpaceChanged));

        #endregion //Dependency Properties

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TimescaleAreaBase"/> class.
        /// </summary>
        protected TimescaleAreaBase()
		{
            // Receives change notifications from the manager, the timescale, its bands and the
            // visible bands collection.
            _subObjectListener = new PropertyChangeListener<TimescaleAreaBase>(this, OnSubObjectPropertyChanged);
			_listeners = new PropertyChangeListenerList();
			_measuredTimescales = new Dictionary<Tuple<TimescaleBandBase, int>, TimescaleIntervalPresenter>();
			_timescaleExtents = new Dictionary<Tuple<TimescaleBandBase, int>, double>();
			// The measure helper reports measured extents through SetTemplateItemExtent.
			_measureHelper = new MeasureHelper(this.SetTemplateItemExtent);
			// Layer panels are created through the virtual CreateLayerPanel so derived areas can
			// supply their own panel type.
			_contentLayerManager = new ElementLayerManager<TimescaleAreaBase>(this, this.CreateLayerPanel);
		}
		#endregion //Constructor

		#region Base Class Overrides

		#region OnCreateAutomationPeer
		/// <summary>
		/// Creates an automation peer for this element.
		/// </summary>
		/// <returns>The automation peer.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
		{
            return new TimescaleAreaBaseAutomationPeer( this );
		} 
		#endregion //OnCreateAutomationPeer

        #region MeasureOverride

        /// <summary>
        /// Determines the desired size of the control.
        /// </summary>
        /// <param name="availableSize">The available size that was given by the layout system.</param>
        /// <returns>The desired size.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
            // Stores the size as passed in, before any infinite extent is replaced. The
            // VisibleDateRange handler and TryConstrainRect test this stored value for infinity.
            _lastAvailableSize = availableSize;

			TimescaleManager mgr = this.TimescaleManager;

			bool isHorizontal = this.IsHorizontal;
			double availableExtent = isHorizontal ? availableSize.Width : availableSize.Height;
			bool noAvailableExtent = double.IsInfinity(availableExtent);

			// Verify the space and visible date range
			VerifyVisibleDateRange(availableSize);

			// Verify the timescale data (build the table cells that hold the timescale and formatted text)
			VerifyTimescaleData();

			// With an unconstrained extent (for example inside a scroll viewer), the desired
			// extent is derived from the visible date range. Example: a 7-day range
			// (6,048,000,000,000 ticks) at 19,636,363,637 ticks per pixel gives about 308 px. With
			// no manager or no visible range, the size stays infinite and base measure decides.
			if (noAvailableExtent && mgr != null)
			{
				// Calculate the area needed to span the visible date range
				DateRange? visibleDateRange = mgr.VisibleDateRange;
				if (visibleDateRange.HasValue)
				{
					long ticks = visibleDateRange.Value.End.Subtract(visibleDateRange.Value.Start).Ticks;
					double extent = ticks / this.PreferredTicksPerPixel;

					if (isHorizontal)
						availableSize.Width = extent;
					else
						availableSize.Height = extent;
				}
			}

			Size size = base.MeasureOverride(availableSize);

			// Reports the derived extent instead of the base result, so the layout system sees the
			// width that spans the visible range.
			if (noAvailableExtent)
			{
				if ( isHorizontal && !double.IsInfinity( availableSize.Width ))
				{
					size.Width = availableSize.Width;
				}
				else if ( !isHorizontal & !double.IsInfinity( availableSize.Height ))
				{
					size.Height = availableSize.Height;
				}

			}

			return size;
		}
        #endregion // MeasureOverride

        #region OnApplyTemplate

        /// <summary>
        /// Called when the template for the control has been applied.
        /// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

            // Removes the measure panel and header container from the previous root panel before
            // the new template part is looked up. Otherwise they would still be parented to the
            // old panel.
            PresentationUtilities.ReparentElement(_rootPanel, _measureHelper.Panel);
            PresentationUtilities.ReparentElement( _rootPanel, _headerContainer );
            if( _headerContainer != null )
            {
                // The header container is rebuilt for each template. Unhooking the event, clearing
                // the MinHeight binding and dropping the child frees the reused header presenter
                // for the new container.
                DesiredSizePanel headerContainer = _headerContainer;
                _headerContainer = null;
                headerContainer.ChildDesiredSizeChanged -= this.OnHeaderPresenterDesiredSizeChanged;
                headerContainer.ClearValue(FrameworkElement.MinHeightProperty);
                headerContainer.Child = null;
            }

            // Detaches the layer manager from the old content container. This also applies when
            // the new template has no root panel.
            _contentLayerManager.InitializePanel(null);
            _rootPanel = this.GetTemplateChild(PartRootPanel) as Grid;

			if (_rootPanel != null)
			{
				// Add row/column definitions to auto-size the header vs. the timeline content
				_rootPanel.ColumnDefinitions.Clear();

				_rootPanel.RowDefinitions.Clear();
				// Row 0 sizes to the header container, which has no row set and so lands in row 0.
				// Row 1 takes the remaining space for content.
				_rootPanel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				_rootPanel.RowDefinitions.Add(new RowDefinition());

				// Add a container to host the content panel so we're doing the appropriate measures 
				// for the space we've padded above
				var contentContainer = new ElementLayerContainer<TimescaleAreaBase>();
                Grid.SetRow(contentContainer, 1);

				_rootPanel.Children.Add(contentContainer);

				// Let the layer manager know what the panel is that's going to host the content.
                _contentLayerManager.InitializePanel(contentContainer);
            }

            if (_measureHelper.Panel == null)
            {
                _measureHelper.Panel = new MeasurePanel();
            }
            PresentationUtilities.ReparentElement(_rootPanel, _measureHelper.Panel, true);

            // The header presenter survives template changes and keeps its data and coordinate
            // provider.
            if (_header == null)
            {
                _header = new TimescaleHeaderPresenter();
                _header.TimescaleData = _timescaleData;
                _header.CoordinateProvider = this;
            }

            if (_headerContainer == null)
            {
                _headerContainer = new DesiredSizePanel();
                // Binds the container's MinHeight to MinTimescaleHeaderHeight so the header row
                // never drops below that value.
                _headerContainer.SetBinding(FrameworkElement.MinHeightProperty, new Binding(DependencyPropertyUtilities.GetName(MinTimescaleHeaderHeightProperty)) { Source = this });
                _headerContainer.ChildDesiredSizeChanged += this.OnHeaderPresenterDesiredSizeChanged;
            }

            PresentationUtilities.ReparentElement(_rootPanel, _headerContainer, true);

            _headerContainer.Child = _header;

            if( _timelineTouchHelper != null )
            {
                // Points the touch helper at the new root panel, keeping its enabled state.
                ScrollInfoTouchHelper.InitializeTouchScrollAreaHelper(_timelineTouchHelper, _rootPanel, _timelineTouchHelper.IsEnabled);
            }

            // Runs after the measure panel is back in the tree so queued presenters can be
            // measured.
            this.VerifyTimescaleMeasurements();
        }

        #endregion // OnApplyTemplate

        #endregion //Base Class Overrides

        #region Delegates

        #region OnLocalTimeZoneTokenChanged
        private static void OnLocalTimeZoneTokenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTimescaleArea instance = (GanttTimescaleArea)d;

			instance.NotifyListenersHelper(e);
		}
        #endregion //OnLocalTimeZoneTokenChanged

        #region OnTimescaleChanged
        private static void OnTimescaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TimescaleAreaBase instance = (TimescaleAreaBase)d;
			instance.OnTimescaleChanged(e.OldValue as TimescaleBase, e.NewValue as TimescaleBase);
			instance.NotifyListenersHelper(e);
		}
        #endregion //OnTimescaleChanged

		#region OnTimescaleIntervalExtraSpaceChanged
		private static void OnTimescaleIntervalExtraSpaceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TimescaleAreaBase instance = (TimescaleAreaBase)d;
			// Extra space feeds into the estimate, so cached measurements and the estimate are
			// recalculated.
			instance.ClearTimescaleMeasurements();
		}
		#endregion //OnTimescaleIntervalExtraSpaceChanged
        #endregion //Delegates

        #region Properties

        #region Public Properties

        #region LocalTimeZoneToken

        /// <summary>
        /// Gets or sets the time zone used when rendering the Timeline's content.
        /// </summary>
        /// <remarks>
        /// <p class="body">By default, values from the <see cref="Task"/>'s <see cref="Task.StartDate"/>, <see cref="Task.EndDate"/>, and <see cref="Task.EffectiveEndDate"/> will be
        /// used directly when rendering the Timeline's content.</p>
        /// <p class="body">It may be the case in some applications that the underlying <see cref="Task"/> items do not contain the correct time zone, or it may
        /// be desired to display tasks in the Timeline that originated from a different time zone or that originated from the local system (when using the
        /// current culture).</p>
        /// <p class="body">To override the time zone used to render the times from a <see cref="Task"/>'s <see cref="Task.StartDate"/>, <see cref="Task.EndDate"/>, and
        /// <see cref="Task.EffectiveEndDate"/>, set this property to a specific <see cref="TimeZoneToken"/>.</p>
        /// </remarks>
        /// <seealso cref="TimeZoneTokens"/>
        /// <seealso cref="LocalTimeZoneTokenProperty"/>
        /// <seealso cref="XamGantt.LocalTimeZoneToken"/>
        /// <seealso cref="XamCalendar.LocalTimeZoneToken"/>
		[Browsable(false)]
		public TimeZoneToken LocalTimeZoneToken
		{
			get { return (TimeZoneToken)this.GetValue(LocalTimeZoneTokenProperty); }
			set { this.SetValue(LocalTimeZoneTokenProperty, value); }
		}

        #endregion //LocalTimeZoneToken

        #region MinTimescaleHeaderHeight

        /// <summary>
        /// Gets or sets the minumum height of the timescale header area.
        /// </summary>
        /// <seealso cref="MinTimescaleHeaderHeightProperty"/>
        public double MinTimescaleHeaderHeight
        {
            get { return (double)this.GetValue(MinTimescaleHeaderHeightProperty); }
            set { this.SetValue(MinTimescaleHeaderHeightProperty, value); }
        }

        #endregion //MinTimescaleHeaderHeight

        #region Timescale

        /// <summary>
        /// Gets the definition of the timescale for displayed time marks.
        /// </summary>
        /// <seealso cref="TimescaleProperty"/>
        public TimescaleBase Timescale
        {
            get { return (TimescaleBase)this.GetValue(TimescaleProperty); }
            private set { this.SetValue(TimescalePropertyKey, value); }
        }

        #endregion //Timescale

        #region TimescaleIntervalExtraSpace

        /// <summary>
        /// Gets or sets the additional whitespace to use between timescale intervals.
        /// </summary>
        /// <remarks>
        /// <p class="body">In some cases, it may be desired to have a little additional whitespace between portions of the timescale, such as between
        /// days, months, etc, even when showing a detailed timescale with a small scale. This property enables to ability to pad out timescale
        /// elements and add to the overall space the timescale occupies.</p>
        /// </remarks>
        /// <seealso cref="TimescaleIntervalExtraSpaceProperty"/>
        public double TimescaleIntervalExtraSpace
		{
			get { return (double)this.GetValue(TimescaleIntervalExtraSpaceProperty); }
			set { this.SetValue(TimescaleIntervalExtraSpaceProperty, value); }
		}

        #endregion //TimescaleIntervalExtraSpace

        #endregion //Public Properties

        #region Internal Properties

        #region AvailableSize

        internal Size AvailableSize
        {
            get { return _lastAvailableSize; }
        }

        #endregion //AvailableSize

        #region ContentLayerManager

        internal ElementLayerManager<TimescaleAreaBase> ContentLayerManager
        {
            get { return _contentLayerManager; }
        }

        #endregion //ContentLayerManager

        #region MeasureHelper

        internal MeasureHelper MeasureHelper
        {
            get { return _measureHelper; }
        }

        #endregion //MeasureHelper

        #region PreferredTicksPerPixel
        /// <summary>
        /// Returns the preferred number of ticks per pixel for the current timescale. 
        /// Estimates a value based on the the displayed resolution to pixel ratios.
        /// Useful to define the visible range when the available size is infinite (not constrained).
        /// </summary>
        internal double PreferredTicksPerPixel
        {
            get
            {
                if (_preferredTicksPerPixel == null)
                {
                    double estimate = double.MaxValue;

                    // Queues presenters for measuring if none are pending. The unconstrained
                    // measure below makes the helper report their extents back through
                    // SetTemplateItemExtent.
                    this.VerifyTimescaleMeasurements();

                    if (_measureHelper.Panel != null)
                    {
                        // An un-constrained measure to get unconstrained nominal measurements of timescale intervals
                        _measureHelper.Panel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    }

                    // Scale is treated as a percentage, so 100 means 1:1. Without a timescale the
                    // factor is 1.
                    double scale = _timescale == null ? 1 : _timescale.Scale / 100d;
                    // Negative extra space is clamped to zero so it can never shrink a measured
                    // interval.
                    double intervalExtraSpace = Math.Max(TimescaleIntervalExtraSpace, 0);

                    // The task extents may in fact be bigger than what was measured in the unconstrained pass earlier. 
                    // With infinite width task extents there will not be any width constraints, so we need to re-measure 
                    // using an estimate derived from the measured interval widths with some added additional extra space.
                    foreach (KeyValuePair<Tuple<TimescaleBandBase, int>, double> timescaleExtent in _timescaleExtents)
                    {
                        TimescaleIntervalPresenter timescalePresenter;
                        // Only entries with a positive extent and a live presenter count. Entries
                        // removed by ClearTimescaleMeasurements drop out.
                        if (timescaleExtent.Value > 0 && _measuredTimescales.TryGetValue(timescaleExtent.Key, out timescalePresenter))
                        {
                            DateRange range = timescalePresenter.IntervalInfo.Interval;

                            double ticks = range.End.Subtract(range.Start).Ticks;
                            double extent = timescaleExtent.Value + intervalExtraSpace;
                            // Takes the smallest ticks-per-pixel over all bands, so every interval
                            // gets at least its measured width plus the extra space. Example: a
                            // one-day interval (864,000,000,000 ticks) measured at 40 px with
                            // extra space 4 and Scale 100 gives ceil(864e9 / 44 / 1) =
                            // 19,636,363,637. At Scale 200 the value halves and intervals draw
                            // twice as wide.
                            estimate = Math.Min(Math.Ceiling(ticks / extent / scale), estimate);
                        }
                    }

                    // The fallback applies when no interval has a positive measured extent yet:
                    // 600,000,000 ticks per pixel, which is one minute per pixel since a tick is
                    // 100 ns. The result is cached until a measurement, the scale or the timescale
                    // changes.
                    _preferredTicksPerPixel = estimate == double.MaxValue ? (600 * 1000 * 1000) : estimate;
                }

                return (double)_preferredTicksPerPixel;
            }
        }

        #endregion //PreferredTicksPerPixel

        #region PropChangeListeners

        internal PropertyChangeListenerList PropChangeListeners
        {
            get { return _listeners; }
        }

        #endregion //PropChangeListeners

        #region RootPanel

        internal Grid RootPanel
        {
            get { return _rootPanel; }
        }

        #endregion //RootPanel

        #region SubObjectListener

        internal IPropertyChangeListener SubObjectListener
        {
            get { return _subObjectListener; }
        }

        #endregion //SubObjectListener

        #region TimelineTouchHelper

        internal ScrollInfoTouchHelper TimelineTouchHelper
        {
            get 
            { 
                return _timelineTouchHelper; 
            }
            set
            {
                if( value != _timelineTouchHelper )
                {
                    // The old helper is cleared only if it still points at this root panel, so an
                    // assignment made by someone else is not undone.
                    if( _timelineTouchHelper != null && //  we disconnect from the info we previously created so it does not receive updates
                        _timelineTouchHelper.ScrollAreaElement == _rootPanel)    // if another action has already changed it then don't do anything
                    {
                        _timelineTouchHelper.ScrollAreaElement = null;
                    }
                    _timelineTouchHelper = value;

                    // Before a template is applied there is no root panel. OnApplyTemplate
                    // attaches the helper later.
                    if (_timelineTouchHelper != null && _rootPanel != null)
                    {
                        _timelineTouchHelper.ScrollAreaElement = _rootPanel;
                    }
                }
            }
        }

        #endregion //TimelineTouchHelper

        #region TimelineData

        internal TimescaleData TimescaleData
        {
            get { return _timescaleData; }
        }

        #endregion  //TimelineData

        #region TimescaleHeaderDesiredSize

        internal Size TimescaleHeaderDesiredSize
        {
            get
            {
                if (_headerContainer == null)
                    return Size.Empty;

                // Before a template is applied this returns Size.Empty, whose dimensions are
                // negative infinity, so callers should check IsEmpty.
                return _headerContainer.ChildDesiredSize;
            }
        }

        #endregion //TimelineHeaderDesiredSize

        #region TimescaleManager
        internal TimescaleManager TimescaleManager
		{
			get { return _timescaleManager; }
			set
			{
				if (value != _timescaleManager)
				{
					// Connect/disconnect the timescale from the manager's timescale
					ScheduleUtilities.ManageListenerHelper(ref _timescaleManager, value, this.SubObjectListener, true);
					this.Timescale = _timescaleManager != null ? _timescaleManager.Timescale : null;
					// The visible range and ticks-per-pixel depend on the manager, so layout must
					// rerun.
					this.InvalidateMeasure();
				}
			}
		}
        #endregion //TimescaleManager

        #region VerticalScrollInfo
        internal ScrollInfo VerticalScrollInfo
		{
			get { return _verticalScrollInfo; }
			set { _verticalScrollInfo = value; }
		}
        #endregion //VerticalScrollInfo

        #endregion //Internal Properties

        #region Private/Internal Properties

        private bool IsHorizontal
        {
            // Reads the explicit interface implementation, which returns Horizontal in this class.
            get { return ((IDateTimeCoordinateProvider)this).Orientation == Orientation.Horizontal; }
        }

        #endregion //Private/Internal Properties

        #endregion //Properties        

        #region Methods

        #region Public Methods
        /// <summary>
        /// Gets the rectangle within the time-scale artifacts for the given DateTime range.
        /// </summary>
        /// <param name="range">The date range.</param>
        /// <param name="minExtent">The minimum extent.</param>
        /// <param name="constrain">If true, then the returned coordinates are constrained to the visible area. Set to false if the returned item position will be used for intersection within impartial items.</param>
        /// <returns>An ItemPosition with the absolute position within a time-scale artifact.</returns>
        internal ItemPosition? GetPosition(DateRange range, double minExtent = 0, bool constrain = true)
        {
            // Without a manager or any visible range there is no origin, so no position can be
            // computed.
            if (_timescaleManager == null || _timescaleManager.VisibleRanges.Count == 0)
                return default(ItemPosition?);

            // Offsets are relative to the start of the first visible range. Dates before it
            // produce a negative offset. Example: a start two days later (1,728,000,000,000 ticks)
            // at 19,636,363,637 ticks per pixel gives about 88 px.
            long start = range.Start.Subtract(_timescaleManager.VisibleRanges[0].Start).Ticks;
            long ticks = range.End.Subtract(range.Start).Ticks;
            double extent = ticks / this.PreferredTicksPerPixel;

            // minExtent only widens non-empty ranges. An empty range keeps its zero extent.
            if (!range.IsEmpty && CoreUtilities.LessThan(extent, minExtent))
                extent = minExtent;

            double offset = start / this.PreferredTicksPerPixel;

            if (constrain)
            {
                // The Y and height values are placeholders. Only X and Width are read back.
                Rect rect = new Rect(offset, 0, extent, 1);

                // When the rect cannot be constrained, the unconstrained offset and extent are
                // returned unchanged.
                if (this.TryConstrainRect(ref rect))
                {
                    offset = rect.X;
                    extent = rect.Width;
                }
            }

            return new ItemPosition(offset, extent);
        }
        /// <summary>
        /// Gets the <see cref="System.DateTime"/> at the specified offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <returns></returns>
        public System.DateTime? GetPosition(double offset)
        {
            if (_timescaleManager == null || _timescaleManager.VisibleRanges.Count == 0)
                return default(System.DateTime?);

        	// The inverse of the range overload. The cast truncates toward zero, so a fractional
        	// tick is dropped.
        	long ticks = (long)(offset * this.PreferredTicksPerPixel);

            return _timescaleManager.VisibleRanges[0].Start.AddTicks(ticks);
        }
        #endregion //Public Methods

        #region Internal Methods

        internal virtual ElementLayerPanel<TimescaleAreaBase> CreateLayerPanel(ElementLayerInfo layerInfo)
        {
            return new ElementLayerPanel<TimescaleAreaBase>(layerInfo);
        }

        internal event EventHandler HeaderPresenterDesiredSizeChanged
        {
            add { this.HeaderPresenterDesiredSizedChanged += value; }
            remove { this.HeaderPresenterDesiredSizedChanged -= value; }
        }

        internal void NotifyListenersHelper(string propertyName)
		{
            this._listeners.OnPropertyValueChanged(this, propertyName, null);
		}

		internal void NotifyListenersHelper(DependencyPropertyChangedEventArgs e)
		{
			ScheduleUtilities.NotifyListenersHelper(this, e, this._listeners);
		}

        internal abstract LayerContentGenerator<TimescaleAreaBase> CreateDragLayerGenerator();
        internal abstract LayerContentGenerator<TimescaleAreaBase> CreateNonWorkingTimeGenerator();

        internal virtual void OnSubObjectPropertyChanged(object dataItem, string property, object extraInfo)
		{
			// The timescale is checked first. A Scale change only affects the division in
			// PreferredTicksPerPixel, so measured extents are kept and only the estimate is reset.
			if (dataItem == _timescale)
			{
				if (property == "Scale")
				{
					_preferredTicksPerPixel = null;
					this.InvalidateMeasure();
				}
				return;
			}
			else if (_timescale != null && _timescale.VisibleBands == dataItem && extraInfo is NotifyCollectionChangedEventArgs)
			{
				// Visible bands changed, and new toggled band information may affect content extents
				this.ClearTimescaleMeasurements();
				return;
			}
            else if (dataItem is TimescaleBandBase)
            {
                switch (property)
                {
                    case "IntervalsVersion":
                        // Visible intervals are changing, and this requires visual updates
                        this.ClearTimescaleMeasurements();
                        return;
                }
			}
			else if (dataItem == _timescaleManager)
			{
				switch (property)
				{
					case "AnchorDate":
						{
							// Verify the visual intervals
							this.ClearTimescaleMeasurements();
							break;
						}
					case "Timescale":
						{
							// Update the cached timescale value
							this.Timescale = _timescaleManager.Timescale;
							break;
						}
					case "TimescaleInfo":
						{
							// Clear out measurements because calendar visibility 
							// and display cultures may change
							this.ClearTimescaleMeasurements();
							break;
						}
					case "VisibleDateRange":
						{
							// Invalidate layout for constrained behavior
                            this.ContentLayerManager.InvalidateMeasure(null);

                            // The layers always re-measure for the new range. This control
                            // re-measures only when its last extent was unconstrained, because
                            // only then does its desired size depend on the visible range.
                            var size = this.IsHorizontal ? _lastAvailableSize.Width : _lastAvailableSize.Height;
							if (Double.IsInfinity(size))
								this.InvalidateMeasure();

							break;
						}
				}
				return;
			}
		}

        private static void OnSubObjectPropertyChanged(TimescaleAreaBase owner, object dataItem, string propertyName, object extraInfo)
        {
            owner.OnSubObjectPropertyChanged( dataItem, propertyName, extraInfo );
        }

        internal virtual void OnTimescaleChanged(TimescaleBase oldValue, TimescaleBase newValue)
        {
            // The field mirrors the dependency property for quick reads in change handlers.
            // Measurements belong to the old timescale's bands, so they are discarded.
            _timescale = newValue;
            this.ClearTimescaleMeasurements();
        }

		internal bool TryConstrainRect(ref Rect rect)
		{
            double width = Double.IsInfinity(_lastAvailableSize.Width) ? 
                            0 : _lastAvailableSize.Width;

            // Be sure to constrain to at least 3x our current size otherwise when we are not
            // able to fit 2x the range we won't invalidate if we need to. Since we won't be 
            // constraining that there is a chance we'll miss the invalidation and then we'll 
            // end up showing tasks that are not actually visible.
            double extra = Math.Max(width * 3, 10000);
            ItemPosition visibleExtent = new ItemPosition(-extra, width + extra * 2);

            return ProjectUtilities.TryConstrainRectHorizontal(visibleExtent, ref rect);
		}

        #endregion //Internal Methods

        #region Private Methods

        private void ClearTimescaleMeasurements()
        {
            MeasureHelper measureHelper = this.MeasureHelper;

            foreach (KeyValuePair<Tuple<TimescaleBandBase, int>, TimescaleIntervalPresenter> measuredTimescale in _measuredTimescales)
            {
                // Presenters must be removed from the measure helper before the caches are
                // cleared. Otherwise stale items could keep reporting extents for keys that no
                // longer exist.
                measureHelper.Remove(measuredTimescale.Value);
            }

            _measuredTimescales.Clear();
            _timescaleExtents.Clear();

            // Forces the next PreferredTicksPerPixel read to re-queue measurements and recompute
            // the estimate.
            _preferredTicksPerPixel = null;

            this.InvalidateMeasure();
        }

        /// <summary>
        /// Forwards the header container's size change with this control as sender.
        /// </summary>
        private void OnHeaderPresenterDesiredSizeChanged(object sender, EventArgs e)
        {
            var handler = this.HeaderPresenterDesiredSizedChanged;
            if( handler != null )
            {
                handler(this, e);
            }            
        }

		/// <summary>
		/// Listens to measure panel track item size notifications and updates the template item cache used to 
		/// measure the timescale intervals.
		/// </summary>
		/// <param name="itemId"></param>
		/// <param name="value"></param>
		private void SetTemplateItemExtent(object itemId, double value)
		{
            if (itemId is Tuple<TimescaleBandBase, int>)
            {
                // Each reported extent overwrites the previous one for that band and sample. The
                // cached estimate is dropped so the next measure uses it. Ids of any other type
                // are ignored.
                _timescaleExtents[itemId as Tuple<TimescaleBandBase, int>] = value;
                _preferredTicksPerPixel = null;
                this.InvalidateMeasure();
            }
		}

		private void VerifyTimescaleData()
		{
            // The cache is valid only while both the timescale and the manager are the same
            // instances it was built from.
            if (_timescaleData != null && _timescaleData.Timescale == _timescale && _timescaleData.Manager == _timescaleManager)
            {
                // Is cached and current
                return;
            }

            // Data exists only when both a timescale and a manager are set. Otherwise header and
            // listeners see null.
            if (_timescale != null && _timescaleManager != null)
            {
                _timescaleData = new TimescaleData(_timescale, _timescaleManager);
            }
            else
            {
                _timescaleData = null;
            }

            if (_header != null)
                _header.TimescaleData = _timescaleData;

			// Raised whenever the data is rebuilt, including when it becomes null.
			this.NotifyListenersHelper("TimescaleData");
		}

		/// <summary>
		/// Checks the template item data and presenter measurements. It uses a sample date time to examine 
		/// the measurement for each timescale atom in the current timescale.
		/// </summary>
		private void VerifyTimescaleMeasurements()
		{
			TimescaleBase ts = _timescale;

			MeasureHelper measureHelper = _measureHelper;

			// No timescale info or measures still in progress
			if (ts == null || measureHelper.TemplateItemCount > 0)
				return;

            if (ts != null)
            {
                // We have to calculate the maximum extent of the timescale intervals.
                // Some time spans are identified starting with the second duplicated sample;
                Tuple<System.DateTime, System.DateTime>[] dates = new Tuple<System.DateTime, System.DateTime>[] {
                                                               new Tuple<System.DateTime, System.DateTime>(new System.DateTime(2012, 09, 30, 12, 59, 59), new System.DateTime(2008, 09, 30)),
                                                               new Tuple<System.DateTime, System.DateTime>(new System.DateTime(2012, 10, 30, 12, 59, 59), new System.DateTime(2008, 10, 30)) 
                                                           };

                for (int i = 0; i < dates.Length; i++)
                {
                    System.DateTime rangeDate = dates[i].Item1;
                    System.DateTime anchorDate = dates[i].Item2;

                    foreach (TimescaleBandBase band in ts.VisibleBands)
                    {
                        TimescaleIntervalPresenter presenter = new TimescaleIntervalPresenter();
                        // Without a manager, intervals are measured with the current culture's
                        // timescale info.
                        TimescaleInfo timescaleInfo = _timescaleManager != null ? _timescaleManager.TimescaleInfo : TimescaleInfo.CurrentCulture;
                        DateRange range = band.GetStart(rangeDate, anchorDate, timescaleInfo);
                        presenter.IntervalInfo.Initialize(band, range, anchorDate, timescaleInfo);
                        // Explicity assign parent to inherit styles
                        presenter.Tag = this;

                        // The key pairs the band with the sample index, so each band keeps one
                        // presenter and one extent per sample date.
                        Tuple<TimescaleBandBase, int> itemId = new Tuple<TimescaleBandBase, int>(band, i);

                        // The measured extent comes back asynchronously through
                        // SetTemplateItemExtent, keyed by this tuple.
                        measureHelper.TrackTemplateItem(presenter, itemId);

                        // Cache the presenter
                        _measuredTimescales[itemId] = presenter;
                    }
                }
            }
		}

        private void VerifyVisibleDateRange(Size availableSize)
		{
			double availableExtent = this.IsHorizontal ? availableSize.Width : availableSize.Height;

			TimescaleManager mgr = _timescaleManager;
			if (mgr != null)
			{
				// The extent may be infinite. The manager receives it together with the current
				// ticks-per-pixel estimate.
				mgr.InitializeExtents(availableExtent, this.PreferredTicksPerPixel);
			}
		}
        #endregion //Private Methods

        #endregion //Methods

        #region DesiredSizePanel class

        private class DesiredSizePanel : Panel
        {
            #region Member Vars

            private FrameworkElement _child;

            private EventHandler _childDesiredSizeChanged;

            #endregion //Member Vars

            #region Events

            #region ChildDesiredSizeChanged

            public event EventHandler ChildDesiredSizeChanged
            {
                add { this._childDesiredSizeChanged += value; }
                remove { this._childDesiredSizeChanged -= value; }
            }

            #endregion //ChildDesiredSizeChanged

            #endregion //Events

            #region Dependency Properties

            #region ChildDesiredSize

            #region Member Vars

            private static readonly DependencyPropertyKey ChildDesiredSizePropertyKey =
                DependencyPropertyUtilities.RegisterReadOnly("ChildDesiredSize", typeof(Size), typeof(DesiredSizePanel),
                    Size.Empty, OnChildDesiredSizeChanged);
            
            public static readonly DependencyProperty ChildDesiredSizeProperty = ChildDesiredSizePropertyKey.DependencyProperty;

            #endregion //Member Vars

            #region OnChildDesiredSizeChanged
            /// <summary>
            /// Raises ChildDesiredSizeChanged, which TimescaleAreaBase forwards as
            /// HeaderPresenterDesiredSizeChanged.
            /// </summary>
            private static void OnChildDesiredSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                DesiredSizePanel panel = d as DesiredSizePanel;
                var handler = panel._childDesiredSizeChanged;
                if (handler != null)
                {
                    handler(panel, EventArgs.Empty);
                }
            }
            #endregion //OnChildDesiredSizeChanged

            #endregion //ChildDesiredSize

            #endregion //Dependency Properties

            #region Constructor

            public DesiredSizePanel()
            {
            }

            #endregion //Constructor

            #region Base class overrides

            #region ArrangeOverride

            protected override Size ArrangeOverride(Size finalSize)
            {
                Rect rect = new Rect(0, 0, finalSize.Width, finalSize.Height);

                foreach (UIElement element in this.Children)
                {
                    // Every child is arranged over the full final size and overlaps the others.
                    element.Arrange( rect );
                }

                return finalSize;
            }

            #endregion //ArrangeOverride

            #region MeasureOverride

            /// <summary>
            /// Desired size is the largest width and largest height among the children, each
            /// measured with the full available size.
            /// </summary>
            protected override Size MeasureOverride(Size availableSize)
            {
                Size size = new Size();

                foreach (UIElement element in this.Children)
                {
                    element.Measure(availableSize);

                    Size s = element.DesiredSize;

                    size.Width = Math.Max(s.Width, size.Width);
                    size.Height = Math.Max(s.Height, size.Height);
                }

                if( _child != null )
                {
                    // Only the hosted child's desired size is published. Because it is a
                    // dependency property, the change event fires only when the size actually
                    // differs.
                    this.ChildDesiredSize = _child.DesiredSize; 
                }

                return size;
            }

            #endregion //MeasureOverride

            #endregion //Base class overrides

            #region Properties

            #region Public Properties

            #region Child

            public FrameworkElement Child
            {
                get { return _child; }
                set
                {
                    if( value != _child )
                    {
                        // The old child is detached before the new one is attached, so an element
                        // is never parented twice.
                        PresentationUtilities.ReparentElement(this, _child);
                        _child = value;
                        PresentationUtilities.ReparentElement(this, _child, true);
                    }
                }
            }

            #endregion //Child

            #endregion //Public Properties

            #region Internal Properties

            #region ChildDesiredSize

            public Size ChildDesiredSize
            {
                get { return (Size)this.GetValue(ChildDesiredSizeProperty); }
                private set { this.SetValue(ChildDesiredSizePropertyKey, value); }
            }

            #endregion //ChildDesiredSize

            #endregion //Internal Properties

            #endregion //Properties
        }

        #endregion //DesiredSizePanel class

        #region ISupportPropertyChangeNotifications members

        void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
        {
            this._listeners.Add(listener, useWeakReference);
        }

        void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
        {
            this._listeners.Remove(listener);
        }

        #endregion // ISupportPropertyChangeNotifications members

        #region IDateTimeCoordinateProvider members

        Orientation IDateTimeCoordinateProvider.Orientation
        {
            get { return Orientation.Horizontal; }
        }

        Nullable<ItemPosition> IDateTimeCoordinateProvider.GetPosition(DateRange range, bool constrain)
        {
            return this.GetPosition(range, 0, constrain);
        }

        Nullable<System.DateTime> IDateTimeCoordinateProvider.GetPosition(double offset)
        {
            return this.GetPosition(offset);
        }

        #endregion // IDateTimeCoordinateProvider members
    }
}
