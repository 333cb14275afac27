using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Infragistics;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Base class for layer generators that validate their visible content based on visible timescale bands and non-working times.
	/// </summary>
	internal abstract class TimescaleIntervalBasedGenerator : LayerContentGenerator<TimescaleAreaBase>
	{ 
		#region Member Variables

		private PropertyChangeListener<TimescaleIntervalBasedGenerator>	_itemsListener;
		private IList<TimescaleBandData>								_visibleBands;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a <see cref="TimescaleIntervalBasedGenerator"/>
		/// </summary>
		/// <param name="area">The area that owns the layer.</param>
		/// <param name="layerInfo">The <see cref="ElementLayerInfo"/> for the associated layer.</param>
		protected TimescaleIntervalBasedGenerator( TimescaleAreaBase area, ElementLayerInfo layerInfo )
			: base(area, layerInfo)
		{
			// The listener must exist before VerifyVisibleBands runs, because the VisibleBands
			// setter attaches this same listener to the new band list.
			_itemsListener = new PropertyChangeListener<TimescaleIntervalBasedGenerator>( this, OnSubObjectPropertyChanged, false );
			area.AddListener( _itemsListener, true );

			this.VerifyVisibleBands();
		} 
		#endregion // Constructor

		#region Base class overrides

		#region OnUnloaded
		/// <summary>
		/// Method invoked when removed from the visual tree.
		/// </summary>
		protected internal override void OnUnloaded()
		{
			TimescaleAreaBase area = this.Control;

			area.RemoveListener( _itemsListener );
			this.VisibleBands = null;
		}
		#endregion // OnUnloaded

		#endregion Base class overrides

		#region Properties

		#region SubObjectListener
		/// <summary>
		/// Returns the <see cref="IPropertyChangeListener"/> for subobjects
		/// </summary>
		protected IPropertyChangeListener SubObjectListener
		{
			get { return _itemsListener; }
		}
		#endregion // SubObjectListener

		#region VisibleBands
		internal IList<TimescaleBandData> VisibleBands
		{
			get { return _visibleBands; }
			set
			{
				if ( value != _visibleBands )
				{
					// Moves the listener from the old band list to the new one, so collection
					// changes on the current list reach OnSubObjectPropertyChanged.
					ScheduleUtilities.ManageListenerHelperObj( ref _visibleBands, value, _itemsListener, true );
					this.InvalidateMeasure();
				}
			}
		}
		#endregion // VisibleBands

		#endregion Properties

		#region Methods

		#region OnSubObjectPropertyChanged
		/// <summary>
		/// Invoked when a subobject has a property change.
		/// </summary>
		/// <param name="dataItem"></param>
		/// <param name="propertyName"></param>
		/// <param name="extraInfo"></param>
		protected virtual void OnSubObjectPropertyChanged( object dataItem, string propertyName, object extraInfo )
		{
			if ( dataItem is TimescaleAreaBase )
			{
				switch ( propertyName )
				{
					case "TimescaleData":
						this.VerifyVisibleBands();
						break;
				}
			}
		}
        // Static wrapper used by the property change listener
        private static void OnSubObjectPropertyChanged(TimescaleIntervalBasedGenerator owner, object dataItem, string propertyName, object extraInfo)
        {
            owner.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
        }

		#endregion // OnSubObjectPropertyChanged

		#region VerifyVisibleBands
		private void VerifyVisibleBands()
		{
			var timescaleData = this.Control.TimescaleData;
			// A null TimescaleData leaves VisibleBands null, and then no smallest band is found
			// and no highlights are produced.
			this.VisibleBands = timescaleData != null ? timescaleData.VisibleBands : null;
		}
		#endregion // VerifyVisibleBands

		#endregion Methods
	}

	/// <summary> 
	/// Base generator class used to highlight non-working time.
	/// </summary>
	internal abstract class NonWorkingTimeGenerator : TimescaleIntervalBasedGenerator
	{
		#region Member Variables

		private TimescaleBandData _smallestBand;
		private List<NonWorkingTimeArea> _elements;
		private RectangleGeometry _clipGeometry;
		private NonWorkingTimeHighlightStyle _nonWorkingTimeHighlightStyle;
		private TimeZoneToken _localTimeZoneToken;

		#endregion // Member Variables

		#region Constructor
		/// <summary>
		/// Initializes a new <see cref="NonWorkingTimeGenerator"/>
		/// </summary>
		/// <param name="timescaleArea">The associated <see cref="TimescaleAreaBase"/></param>
		/// <param name="layerInfo">The <see cref="ElementLayerInfo"/> for the associated layer.</param>
		public NonWorkingTimeGenerator( TimescaleAreaBase timescaleArea, ElementLayerInfo layerInfo )
			: base( timescaleArea, layerInfo )
		{
			_elements = new List<NonWorkingTimeArea>();
			this.LocalToken = timescaleArea.LocalTimeZoneToken;
		} 
		#endregion Constructor

		#region Base class overrides

		#region ArrangeOverride
		/// <summary>
		/// Positions the generator content.
		/// </summary>
		/// <param name="finalSize">The size allocated by the owning area.</param>
		/// <returns>The area occupied by the content.</returns>
		protected internal override Rect ArrangeOverride( Size finalSize )
		{
			TimescaleAreaBase owner = this.Control;

			Rect result = new Rect(0, 0, finalSize.Width, finalSize.Height);
			Rect clip = new Rect( 0, 0, finalSize.Width, finalSize.Height );
			Rect itemRect= new Rect(0,0,0,finalSize.Height);

			// arrange the existing elements
			for( int i = _elements.Count - 1; i >= 0; i-- )
			{
				NonWorkingTimeArea element = _elements[i];
				DateRange dateRange = element.DateRange;

				// get their position based on dates
				ItemPosition? pos = owner.GetPosition( dateRange, 0, true );

				// An unpositioned range is moved out of view rather than left at its last arranged
				// place.
				if ( pos == null )
				{
					// Make sure the element isn't partially visible
					PanelHelper.ArrangeOutOfView( element );
				}
				else
				{
					itemRect.X		= pos.Value.Start;
					itemRect.Width	= pos.Value.Extent;

					element.Arrange( itemRect );
					result.Union( itemRect );
				}
			}

			_clipGeometry.Rect = clip;

			PanelHelper.ArrangeReleasedElements( this.Panel );

			return result;
		}
		#endregion // ArrangeOverride

		#region MeasureOverride
		/// <summary>
		/// Provides the behavior for the Measure pass of Silverlight layout.
		/// </summary>
		/// <param name="availableSize">The size available to the layout area..</param>
		/// <returns>The size required by the content.</returns>
		protected internal override Size MeasureOverride( Size availableSize )
		{
			// The clip is created in the first measure pass, and ArrangeOverride relies on it
			// already existing when it sets the clip rectangle.
			if ( _clipGeometry == null )
				this.Panel.Clip = _clipGeometry = new RectangleGeometry();

			// This must run before SmallestBand is read, so that band listeners follow the band
			// currently visible.
			this.VerifySmallestBand();

			Size measureSize = availableSize;
			TimescaleBandData timescaleInfo = this.SmallestBand;
			Panel panel = this.Panel;
			TimescaleAreaBase timescaleArea = this.Control;
			int elementCount = 0;
			NonWorkingTimeHighlightStyle highlightStyle = _nonWorkingTimeHighlightStyle;

			// With no visible smallest band or a None style, elementCount stays 0 and the cleanup
			// loop below removes every element.
			if ( timescaleInfo != null && highlightStyle != NonWorkingTimeHighlightStyle.None )
			{
				if ( highlightStyle == NonWorkingTimeHighlightStyle.ActualNonWorkingHours )
				{
					// Adjacent intervals are merged before non-working times are requested; a null
					// result leaves no elements.
					DateRange[] dateRanges = DateRange.CombineRanges( timescaleInfo.Intervals );
					IList<DateRange> nonWorkingTimes = this.GetNonWorkingTimes( dateRanges );

					if ( nonWorkingTimes != null )
					{
						foreach ( DateRange nwt in nonWorkingTimes )
						{
							NonWorkingTimeArea element = GetNextElement( elementCount );

							element.DateRange = nwt;
							elementCount++;
						}
					}
				}
				else
				{
					// Holds the range of the highlight being extended. It is non-null only after
					// an element was assigned in this pass, so elementCount - 1 is valid below.
					DateRange? highStart = null;

					// go thru the intervals for the smallest interval band
					foreach ( DateRange current in timescaleInfo.Intervals )
					{
						// if the interval has work time then we don't need to highlight it
						if ( this.HasWorkingTime( current ) )
						{
							// A working interval breaks the run, so the next non-working interval
							// starts a new element.
							highStart = null;
							continue;
						}

						DateRange cur = current;

						NonWorkingTimeArea element = null;

						// if there's a highlight being defined and it ends where the current starts
						if ( highStart != null && highStart.Value.End == current.Start )
						{
							// use the existing highlight area
							element = _elements[elementCount - 1];

							// and its range starts where the highlight started
							cur.Start = highStart.Value.Start;
						}
						else
						{
							// Elements are reused by index, so elementCount must grow by exactly
							// one per new highlight.
							element = GetNextElement( elementCount );
							elementCount++;
						}

						// save the start of this hightlight in case the next interval isn't
						// highlighted either
						highStart = cur;

						// give it the range
						element.DateRange = cur;
					}
				}

				// Each element is measured at the width of its own date range; a range with no
				// position is measured at width 0.
				for ( int i = 0; i < elementCount; i++ )
				{
					NonWorkingTimeArea element = _elements[i];

					DateRange dateRange = element.DateRange;

					ItemPosition ? pos = timescaleArea.GetPosition( dateRange, 0, true );

					if ( pos != null )
						measureSize.Width = pos.Value.Extent;
					else
						measureSize.Width = 0;

					element.Measure( measureSize );
				}
			}

			// now go thru and remove any unused elements
			for ( int i = _elements.Count - 1; i >= elementCount; i-- )
			{
				var element = _elements[i];

				_elements.RemoveAt( i );
				panel.Children.Remove( element );
			}

			// Returns an empty size; the area actually covered is reported by ArrangeOverride.
			return new Size();
		}
		#endregion // MeasureOverride

		#region OnSubObjectPropertyChanged
		/// <summary> 
		/// Called when an object we depend on changes.
		/// </summary>
		/// <param name="dataItem">The object that has changed.</param>
		/// <param name="propertyName">The property that has changed or null if the entire object has changed.</param>
		/// <param name="extraInfo">Optional info related to the change.</param>
		protected override void OnSubObjectPropertyChanged( object dataItem, string propertyName, object extraInfo )
		{
			base.OnSubObjectPropertyChanged( dataItem, propertyName, extraInfo );

			// The visible band list changed, so the smallest band may have been added or removed
			// and must be found again during measure.
			if ( dataItem is IList<TimescaleBandData> )
			{
				if ( extraInfo is NotifyCollectionChangedEventArgs )
				{
					this.InvalidateMeasure();
				}
			}
			else if ( dataItem is TimescaleBand )
			{
				switch ( propertyName )
				{
					case "IntervalsVersion":
						this.InvalidateMeasure();
						break;
				}
			}
			else if ( dataItem is IList<DateRange> )
			{
				// Changes to the smallest band's intervals only trigger a re-arrange; new ranges
				// are only computed when IntervalsVersion changes.
				this.InvalidateArrange();
			}
			else if ( dataItem is TimescaleAreaBase )
			{
				switch ( propertyName )
				{
					case "LocalTimeZoneToken":
						// A change of local time zone remeasures through the LocalToken setter.
						this.LocalToken = ((TimescaleAreaBase)dataItem).LocalTimeZoneToken;
						break;
				}
			}
		}
		#endregion // OnSubObjectPropertyChanged
 
		#region OnUnloaded
		/// <summary>
		/// Method invoked when removed from the visual tree.
		/// </summary>
		protected internal override void OnUnloaded()
		{
			base.OnUnloaded();

			// Releasing the band also detaches the listeners from its Band and Intervals.
			this.SmallestBand = null;
		}
		#endregion // OnUnloaded

		#endregion Base class overrides

		#region Properties

		#region LocalToken
		protected TimeZoneToken LocalToken
		{
			get { return _localTimeZoneToken; }
			set
			{
				if ( value != _localTimeZoneToken )
				{
					_localTimeZoneToken = value;
					this.InvalidateMeasure();
				}
			}
		}
		#endregion // LocalToken

		#region NonWorkingTimeHighlightStyle
		protected NonWorkingTimeHighlightStyle NonWorkingTimeHighlightStyle
		{
			get { return _nonWorkingTimeHighlightStyle; }
			set 
			{
				if ( value != _nonWorkingTimeHighlightStyle )
				{
					_nonWorkingTimeHighlightStyle = value;
					this.InvalidateMeasure();
				}
			}
		}
		#endregion // NonWorkingTimeHighlightStyle

		#region SmallestBand
		private TimescaleBandData SmallestBand
		{
			get { return _smallestBand; }
			set
			{
				if ( value != _smallestBand )
				{
					// Listeners are removed from the old band before the field changes, so events
					// from a band that is no longer shown do not invalidate this generator.
					if ( _smallestBand != null )
					{
						ScheduleUtilities.RemoveListener( _smallestBand.Band, this.SubObjectListener );
						ScheduleUtilities.RemoveListener( _smallestBand.Intervals, this.SubObjectListener );
					}

					_smallestBand = value;

					if ( _smallestBand != null )
					{
						ScheduleUtilities.AddListener( _smallestBand.Band, this.SubObjectListener, true );
						ScheduleUtilities.AddListener( _smallestBand.Intervals, this.SubObjectListener, true );
					}
				}
			}
		}
		#endregion // SmallestBand

		#endregion Properties

		#region Methods

		#region GetNextElement
		private NonWorkingTimeArea GetNextElement( int elementIndex )
		{
			NonWorkingTimeArea result;

			// elementIndex is at most _elements.Count, because callers ask for indexes in
			// sequence; a new element is added to both _elements and the panel so indexes keep
			// matching.
			if ( elementIndex < _elements.Count )
			{
				result = _elements[ elementIndex ];
			}
			else
			{
				result = new NonWorkingTimeArea();
				_elements.Add( result );
				this.Panel.Children.Add( result );
			}

			return result;
		}
		#endregion // GetNextElement

		#region GetNonWorkingTimes
		/// <summary>
		/// Invoked when nonworking time highlights should be based on the user defined non working times.
		/// </summary>
		/// <param name="ranges">The working times</param>
		/// <returns>A <see cref="IList&lt;DateRange&gt;"/> containing non working times.</returns>
		protected abstract IList<DateRange> GetNonWorkingTimes( IList<DateRange> ranges );
		#endregion // GetNonWorkingTimes

		#region HasWorkingTime
		/// <summary>
		/// Invoked to determine if a range has working time.
		/// </summary>
		/// <param name="interval"></param>
		/// <returns></returns>
		protected abstract bool HasWorkingTime( DateRange interval );
		#endregion // HasWorkingTime

		#region VerifySmallestBand
		private void VerifySmallestBand()
		{
			TimescaleBandData smallestBand = null;
			var visibleBands	= this.VisibleBands;
			var timescale		= this.Control.Timescale;

			if ( visibleBands != null && timescale != null )
			{
				// Only the band data whose Band is the timescale's smallest interval band is used.
				// If that band is not among the visible bands, SmallestBand becomes null.
				var band = timescale.SmallestIntervalBand;

				foreach ( var info in visibleBands )
				{
					if ( info.Band == band )
					{
						smallestBand = info;
						break;
					}
				}
			}

			this.SmallestBand = smallestBand;
		}
		#endregion // VerifySmallestBand 

		#endregion Methods
	}
}
