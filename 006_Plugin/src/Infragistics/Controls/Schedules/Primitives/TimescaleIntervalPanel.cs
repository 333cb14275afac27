/*
 * Lays out one TimescaleIntervalPresenter per date interval of the assigned band data, placing
 * each on the time axis where the coordinate provider says. A recycling list wraps the band's
 * intervals. Attaching a container fills its presenter's interval info from the band data, and
 * detaching clears the band and timescale references. Measure attaches presenters for positioned
 * intervals and releases the rest; arrange places them and moves unpositioned or zero-size ones
 * out of view. Changes to the intervals or the coordinate provider invalidate measure.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics;
using Infragistics.Collections;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules;
using System.Collections.Specialized;

namespace Infragistics.Controls.Schedules.Primitives
{
	public class TimescaleIntervalPanel : Panel
	{
		private IDateTimeCoordinateProvider _coordinateProvider;
		private RecyclingListWrapper<DateRange, TimescaleIntervalPresenter> _viewItems;
		private TimescaleBandData _bandData;

		public TimescaleIntervalPanel()
		{
			// The wrapper starts with no items, which BandData supplies. Its change notifications
			// invalidate measure, so presenters are attached or released on the next pass.
			this._viewItems = new RecyclingListWrapper<DateRange, TimescaleIntervalPresenter>(
				null,
				new Func<TimescaleIntervalPresenter, DateRange, bool>(this.AttachContainer),
				new Action<TimescaleIntervalPresenter, DateRange>(this.DetachContainer));
			this._viewItems.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnViewItemsCollectionChanged);
		}

		protected sealed override Size ArrangeOverride(Size finalSize)
		{
			IDateTimeCoordinateProvider coordinateProvider = this._coordinateProvider;
			bool isVertical = (coordinateProvider != null) && (coordinateProvider.Orientation == Orientation.Vertical);
			// Each interval gets the full cross-axis size; only its position and extent along the
			// time axis come from the provider.
			Rect aggregateRect = new Rect(0.0, 0.0, finalSize.Width, finalSize.Height);
			Rect preArrangedIntervalBounds = aggregateRect;
			Rect arrangeRect = aggregateRect;

			for (int i = 0, count = this._viewItems.Count; i < count; i++)
			{
				FrameworkElement element = this._viewItems[i].AttachedElement;
				if (element != null)
				{
					DateRange viewItem = this._viewItems.GetItem(i);
					ItemPosition? itemPosition = (coordinateProvider != null) ? coordinateProvider.GetPosition(viewItem, true) : null;
					if (itemPosition.HasValue)
					{
						ItemPosition value = itemPosition.Value;
						if (isVertical)
						{
							arrangeRect.Y = value.Start;
							arrangeRect.Height = value.Extent;
						}
						else
						{
							arrangeRect.X = value.Start;
							arrangeRect.Width = value.Extent;
						}

						if (arrangeRect.IsEmpty || arrangeRect.Width == 0.0 || arrangeRect.Height == 0.0)
						{
							PanelHelper.ArrangeOutOfView(element);
						}
						else
						{
							element.Arrange(arrangeRect);
							preArrangedIntervalBounds.Union(arrangeRect);
						}
					}
					else
					{
						PanelHelper.ArrangeOutOfView(element);
					}
				}
			}

			PanelHelper.ArrangeReleasedElements(this);

			// The union starts from the full final rectangle, so the returned size is never
			// smaller than finalSize; intervals arranged beyond it enlarge it.
			return new Size(preArrangedIntervalBounds.Width, preArrangedIntervalBounds.Height);
		}

		protected sealed override Size MeasureOverride(Size availableSize)
		{
			Size itemsDesiredSize = default(Size);
			IDateTimeCoordinateProvider coordinateProvider = this._coordinateProvider;
			bool isVertical = coordinateProvider != null && coordinateProvider.Orientation == Orientation.Vertical;

			// Without a coordinate provider nothing can be positioned, so every presenter is
			// released and the desired size stays zero.
			if (coordinateProvider == null)
			{
				RecyclingManager.Manager.ReleaseAll(this);
			}
			else
			{
				// Only the time-axis extent is set per interval, and the cross axis stays
				// unbounded. The widest or tallest presenter sets the panel's cross-axis desired
				// size, while the time-axis desired size stays zero.
				Size intervalAvailableSize = new Size(double.PositiveInfinity, double.PositiveInfinity);

				TimescaleBandBase band = this._bandData != null ? this._bandData.Band : null;
				DateTime anchorDate = this._bandData != null ? this._bandData.Intervals.AnchorDate : DateTime.Today;
				TimescaleInfo timescaleInfo = this._bandData != null ? this._bandData.Manager.TimescaleInfo : null;

				for (int i = 0, count = this._viewItems.Count; i < count; i++)
				{
					DateRange interval = this._viewItems.GetItem(i);

					ISupportRecycling container = this._viewItems[i];

					ItemPosition? itemPosition = coordinateProvider.GetPosition(interval, true);
					if (!itemPosition.HasValue)
					{
						RecyclingManager.Manager.ReleaseElement(container, this);
					}
					else if (container.AttachedElement == null)
					{
						RecyclingManager.Manager.AttachElement(container, this);
					}

					TimescaleIntervalPresenter intervalElement = container.AttachedElement as TimescaleIntervalPresenter;

					if (intervalElement != null)
					{
						if (isVertical)
							intervalAvailableSize.Height = itemPosition.Value.Extent;
						else
							intervalAvailableSize.Width = itemPosition.Value.Extent;

						// Reinitialized on every measure so a recycled presenter shows the current
						// band, anchor date and timescale values.
						intervalElement.IntervalInfo.Initialize(band, interval, anchorDate, timescaleInfo);

						intervalElement.Measure(intervalAvailableSize);

						if (isVertical)
						{
							itemsDesiredSize.Width = Math.Max(itemsDesiredSize.Width, intervalElement.DesiredSize.Width);
						}
						else
						{
							itemsDesiredSize.Height = Math.Max(itemsDesiredSize.Height, intervalElement.DesiredSize.Height);
						}
					}
				}
			}
			return itemsDesiredSize;
		}

		internal TimescaleBandData BandData
		{
			get
			{
				return this._bandData;
			}
			set
			{
				if (value != this._bandData)
				{
					this._bandData = value;

					// A new band replaces the recycling list's source with its intervals, or
					// empties the list when the band is null.
					this._viewItems.Initialize(value != null ? value.Intervals : null);
				}
			}
		}

		internal IDateTimeCoordinateProvider CoordinateProvider
		{
			get
			{
				return this._coordinateProvider;
			}
			set
			{
				if (value != this._coordinateProvider)
				{
					this._coordinateProvider = value;

					this.RecycleAll();
				}
			}
		}

		private bool AttachContainer(TimescaleIntervalPresenter presenter, DateRange dataItem)
		{
			presenter.IntervalInfo.Initialize(
								this._bandData != null ? this._bandData.Band : null,
								dataItem,
								this._bandData != null ? this._bandData.Intervals.AnchorDate : DateTime.Today,
								this._bandData != null ? this._bandData.Manager.TimescaleInfo : null);

			return false;
		}

		private void DetachContainer(TimescaleIntervalPresenter presenter, DateRange dataItem)
		{
			TimescaleIntervalInfo intervalInfo = presenter.IntervalInfo;

			// Keeps the interval and anchor date but drops the band and timescale info while the
			// presenter is not in use.
			intervalInfo.Initialize(null, intervalInfo.Interval, intervalInfo.AnchorDate, null);
		}

		private void OnViewItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			this.InvalidateMeasure();
		}

		private void RecycleAll()
		{
			// Releasing is skipped when every child is already available in the recycling pool.
			// Otherwise each attached container is released, so the next measure re-attaches them
			// against the new provider.
			if (RecyclingManager.Manager.GetAvailableElements(this).Count != this.Children.Count)
			{
				foreach (ISupportRecycling recyclable in this._viewItems)
				{
					if (recyclable.AttachedElement != null)
						RecyclingManager.Manager.ReleaseElement(recyclable, this);
				}
			}

			this.InvalidateMeasure();
		}
	}
}
