/*
 * Hosts the timeline's axis and draws the layers around it: grid line marks, event titles on
 * either side of the axis, and event details on the timeline's details canvas. OnApplyTemplate
 * looks up the template panels, hands each the owning timeline, then assigns the axis, which moves
 * it into the axis pane and starts a full layout. ArrangeElements is that layout: it runs the axis
 * layout first and, only if the axis reports itself valid, draws stripes, thumb, grid lines,
 * details and titles in that order. Every size change clips the control to its bounds and reruns
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.CompilerServices;
using System.Collections;

namespace Infragistics.Controls.Timelines
{
	[TemplatePart(Name = AxisPaneElementName, Type = typeof(Panel))]
	[TemplatePart(Name = TitlesPanelTopOrLeftElementName, Type = typeof(EventTitlesPanel))]
	[TemplatePart(Name = TitlesPanelBottomOrRightElementName, Type = typeof(EventTitlesPanel))]
	[TemplatePart(Name = GridLinesPanelElementName, Type = typeof(GridLinesPanel))]
	[TemplatePart(Name = StripesPanelElementName, Type = typeof(StripesPanel))]
	[StyleTypedProperty(Property = "SceneGridStyle", StyleTargetType = typeof(Grid))]
	public class Scene : Control
	{
		#region Constants

		private const string AxisPaneElementName = "AxisPaneElement";
		private const string TitlesPanelTopOrLeftElementName = "TitlesPanelTopOrLeftElement";
		private const string TitlesPanelBottomOrRightElementName = "TitlesPanelBottomOrRightElement";
		private const string GridLinesPanelElementName = "GridLinesPanelElement";
		private const string StripesPanelElementName = "StripesPanelElement";

		#endregion //Constants

		#region Members
		
		private TimelineAxis _axis;
		private Panel _axisPane;
		private EventTitlesPanel _titlesPanelTopOrLeft;
		private EventTitlesPanel _titlesPanelBottomOrRight;
		private GridLinesPanel _gridLinesPanel;
		private StripesPanel _stripesPanel;
		private XamTimeline _timeline;
		private Canvas _detailsCanvas;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Constructor for Scene
		/// </summary>
		public Scene()
		{
			// Set the virtual default style key
			this.DefaultStyleKey = typeof(Scene);

			// Each resize clips the control and rebuilds all its layers through Scene_SizeChanged.
			this.SizeChanged += new SizeChangedEventHandler(Scene_SizeChanged);
		}

		#endregion // Constructor
		
		#region Properties

		#region SceneGridStyle

		/// <summary>
		/// Identifies the <see cref="SceneGridStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SceneGridStyleProperty = DependencyProperty.Register("SceneGridStyle", typeof(Style),
			typeof(Scene), null);

		/// <summary>
		/// Gets or sets The <see cref="Style"/> of the scene grid.
		/// </summary>
		public Style SceneGridStyle
		{
			get
			{
				return (Style)this.GetValue(SceneGridStyleProperty);
			}
			set
			{
				this.SetValue(SceneGridStyleProperty, value);
			}
		}
		#endregion // SceneGridStyle

		#region AxisPane

		internal TimelineAxis Axis
		{
			get { return _axis; }
			set
			{
				// Empties the previous axis's events panel before the axis is replaced, so events
				// drawn for it do not linger.
				if (this._axis != null 
					&& this._axis.AxisPane != null
					&& this._axis.AxisPane.AxisEventsPanel != null)
				{
					this._axis.AxisPane.AxisEventsPanel.Children.Clear();
				}

				_axis = value;
				// Before the template is applied there is no pane; the axis is only stored, and
				// OnApplyTemplate assigns it again once the pane exists.
				if (this.AxisPane == null)
				{
					return;
				}

				// When the pane already holds an axis, the title panels are cleared along with it,
				// since those titles were laid out against that axis.
				if (this.AxisPane.Children.Count > 0)
				{
					this.TitlesPanelBottomOrRight.Children.Clear();
					this.TitlesPanelTopOrLeft.Children.Clear();
					this.AxisPane.Children.Clear();
				}
				
				// may be the axis is assigned to the other scene previously, 
				// so we need to remove it from there first
				ClearParent(value);

				this.AxisPane.Children.Add(value);
				// The axis is laid out at once so that ArrangeElements, called next, reads its
				// current sizes and positions.
				this.AxisPane.UpdateLayout();
				this.ArrangeElements();
			}
		}

		private Panel AxisPane
		{
			get { return _axisPane; }
			set { _axisPane = value; }
		}

		#endregion // AxisPane

		#region TitlesPanelTopOrLeft

		internal EventTitlesPanel TitlesPanelTopOrLeft
		{
			get { return _titlesPanelTopOrLeft; }
			set { _titlesPanelTopOrLeft = value; }
		}

		#endregion // TitlesPanelTopOrLeft

		#region TitlesPanelBottomOrRight

		internal EventTitlesPanel TitlesPanelBottomOrRight
		{
			get { return _titlesPanelBottomOrRight; }
			set { _titlesPanelBottomOrRight = value; }
		}

		#endregion // TitlesPanelBottomOrRight

		#region GridLinesPanel

		internal GridLinesPanel GridLinesPanel
		{
			get { return _gridLinesPanel; }
			set { _gridLinesPanel = value; }
		}

		#endregion // GridLinesPanel

		#region StripesPanel

		internal StripesPanel StripesPanel
		{
			get { return _stripesPanel; }
			set { _stripesPanel = value; }
		}

		#endregion // StripesPanel

		#region Timeline

		internal XamTimeline Timeline
		{
			get { return _timeline; }
			set { _timeline = value; }
		}

		private Canvas DetailsCanvas
		{
			get { return _detailsCanvas; }
			set { _detailsCanvas = value; }
		}

		#endregion // Timeline

		#endregion // Properties

		#region Overrides

		/// <summary>
		/// Called when the template has been applied, and allows
		/// us to get references to all the parts of the template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Panels from an earlier template are emptied before the new parts are looked up; a
			// part not found in the template leaves its property null.
			if (this.AxisPane != null)
			{
				this.AxisPane.Children.Clear();
			}
			this.AxisPane = this.GetTemplateChild(AxisPaneElementName) as Panel;

			if (this.GridLinesPanel != null)
			{
				this.GridLinesPanel.Children.Clear();
			}
			this.GridLinesPanel = this.GetTemplateChild(GridLinesPanelElementName) as GridLinesPanel;

			if (this.GridLinesPanel != null)
			{
				// Each panel needs the timeline reference; GridLinesPanel, for one, skips
				// positioning its marks while its Timeline is null.
				this.GridLinesPanel.Timeline = this.Timeline;
			}


			if (this.StripesPanel != null)
			{
				this.StripesPanel.Children.Clear();
			}
			this.StripesPanel = this.GetTemplateChild(StripesPanelElementName) as StripesPanel;

			if (this.StripesPanel != null)
			{
				this.StripesPanel.Timeline = this.Timeline;
			}


			if (this.TitlesPanelTopOrLeft != null)
			{
				this.TitlesPanelTopOrLeft.Children.Clear();
			}
			this.TitlesPanelTopOrLeft = this.GetTemplateChild(TitlesPanelTopOrLeftElementName) as EventTitlesPanel;
			if (this.TitlesPanelTopOrLeft != null)
			{
				this.TitlesPanelTopOrLeft.Timeline = this.Timeline;
			}

			if (this.TitlesPanelBottomOrRight != null)
			{
				this.TitlesPanelBottomOrRight.Children.Clear();
			}
			this.TitlesPanelBottomOrRight = this.GetTemplateChild(TitlesPanelBottomOrRightElementName) as EventTitlesPanel;
			if (this.TitlesPanelBottomOrRight != null)
			{
				this.TitlesPanelBottomOrRight.Timeline = this.Timeline;
			}

			// sync children of axis with properties
			if (this.Timeline != null)
			{
				// Setting Axis last runs ArrangeElements, if the axis pane was found, only after
				// every panel is in place.
				this.Axis = this.Timeline.Axis;
				this.DetailsCanvas = this.Timeline.DetailsCanvas;
			}
		}
		#endregion // Overrides

		#region Scene Events

		void Scene_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Clipping to the control's own size keeps marks and titles placed outside the visible
			// window from drawing past its edges.
			RectangleGeometry rect = new RectangleGeometry();
			rect.Rect = new Rect(0, 0, this.ActualWidth, this.ActualHeight);
			this.Clip = rect;
			this.ArrangeElements();
		}

		#endregion // Scene Events

		#region Helpers

		internal void ArrangeElements()
		{
			// No layout runs while the timeline has flagged an exception or no axis is set.
			if (this.Timeline == null || this.Timeline.ExceptionOccured || this.Axis == null)
			{
				return;
			}

			// first we need to clear current active entries in the pool
			if (this.Timeline.Series != null)
			{
				foreach (TimelineSeries series in this.Timeline.Series)
				{
					this.Timeline.Series.Pool.ClearActiveEntries(series);
				}
			}
			
			// The axis must be arranged first: the validity check and the later steps read its
			// window bounds and unit.
			this.Axis.ArrangeElements();

			// if axis has failed to set its properties, then scene should stop too
			if (!this.Axis.IsValid)
			{
				return;
			}

			this.Axis.DrawStripes();
			this.Axis.ArrangeThumb();			

			// draw all the grid lines
			this.DrawGridLines();
			this.Timeline.ArrangeDetails();

			// arrange the event anchors
			this.AddEventEntries();
		}

		/// <summary>
		/// The thumb counts as visible only when shown, present and overlapping the axis
		/// horizontally; with an axis 500 wide, bounds from -40 to -10 or from 510 to 560 hide it,
		/// while -10 to 20 does not.
		/// </summary>
		private bool IsThumbVisible()
		{
			if (!this.Axis.ShowThumb)
			{
				return false;
			}

			AxisThumb thumb = this.Axis.Thumb;
			if (thumb == null)
			{
				return false;
			}

			Rect bounds = thumb.Bounds;
			if (bounds.Right < 0 || bounds.Left > this.Axis.ActualWidth)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Detaches an element from a Panel parent so it can be added elsewhere; an element whose
		/// parent is not a Panel is left where it is.
		/// </summary>
		internal static void ClearParent(FrameworkElement element)
		{
			if (element != null && element.Parent != null)
			{
				Panel panel = element.Parent as Panel;
				if (panel != null && panel.Children.Contains(element))
				{
					panel.Children.Remove(element);
				}
			}
		}

		internal void ArrangeDetailses(IList<EventEntry> entries)
		{
			// Skips the work while the control has no size yet.
			if (this.ActualWidth == 0 || this.ActualHeight == 0)
			{
				return;
			}

			// get the visible entries
			bool isThumbVisible = IsThumbVisible() && this.Axis.Visibility == Visibility.Visible;

			// remove all details of non visible entries
			for (int i = this.DetailsCanvas.Children.Count - 1; i >= 0; i--)
			{
				EventDetails eventDetails = this.DetailsCanvas.Children[i] as EventDetails;
				if (!isThumbVisible || !entries.Contains( eventDetails.EventEntry))
				{
					if (eventDetails != null)
					{
						eventDetails.EventEntry.EventDetails = null;
						eventDetails.Title = null;
						eventDetails.Details = null;
						ClearParent(eventDetails);
					}
				}
			}

			if (!isThumbVisible)
			{
				return;
			}

			// update visible entries
			foreach (EventEntry entry in entries)
			{
				ArrangeEntryDetails(entry);
			}
		}

		private void ArrangeEntryDetails(EventEntry entry)
		{
			// Entries whose details are null or an empty string get no details element.
			if (entry.Details == null)
			{
				return;
			}

			string s = entry.Details as string;
			if (s != null && s == string.Empty)
			{
				return;
			}

			// An entry keeps its EventDetails across passes; one is created on first use, or moved
			// back onto the canvas if it was detached from it.
			if (entry.EventDetails == null)
			{
				entry.EventDetails = new EventDetails();
				this.DetailsCanvas.Children.Add(entry.EventDetails);
			}
			else if (!this.DetailsCanvas.Children.Contains(entry.EventDetails))
			{
				ClearParent(entry.EventDetails);
				this.DetailsCanvas.Children.Add(entry.EventDetails);
			}

			EventDetails eventDetails = entry.EventDetails;
			eventDetails.SetProperties(entry, this.Axis);

			Panel parentPanel;
			Point point = this.Axis.GetThumbLocation();

			if (entry.Series.Position == Position.TopOrLeft)
			{
				parentPanel = this.TitlesPanelTopOrLeft;
				double centerY = point.Y;
				parentPanel.ActualHeight.ToString();

			}
			else
			{
				parentPanel = this.TitlesPanelBottomOrRight;
				double centerY = point.Y;
				this.Axis.Thumb.Height.ToString();

			}

			// Details take the height of the title panel on the side of the axis where the entry's
			// series is placed.
			eventDetails.Height = parentPanel.ActualHeight;
			eventDetails.EnsureLocation();
		}

		private void AddEventEntries()
		{		
			// Titles are gathered per side and handed over in one SwitchElements call per panel;
			// with no series, each panel receives an empty list.
			List<EventTitle> topTitles = new List<EventTitle>();
			List<EventTitle> bottomTitles = new List<EventTitle>();

			if (this.Timeline.Series != null)
			{
				foreach(EventEntry entry in this.Timeline.Series.TopTitles)
				{
					EventTitle title = AddEventTitle(entry);
					if (title != null)
					{
						topTitles.Add(title);
					}
				}

				foreach (EventEntry entry in this.Timeline.Series.BottomTitles)
				{
					EventTitle title = AddEventTitle(entry);
					if (title != null)
					{
						bottomTitles.Add(title);
					}
				}
			}

			this.TitlesPanelTopOrLeft.SwitchElements(topTitles);
			this.TitlesPanelBottomOrRight.SwitchElements(bottomTitles);
		}

		private EventTitle AddEventTitle(EventEntry entry)
		{
			if (!entry.HasTitle())
			{
				return null;
			}

			double paneWidth = this.ActualWidth;
			TimelineAxis axis = this.Timeline.Axis;
			
			// Titles are made only for entries whose position falls within the scene width: with
			// width 800, positions 0 and 800 get titles while -1 and 801 do not. A title, once
			// created, stays on its entry and is reused.
			double left = axis.GetWindowBasedPosition(entry.TimeValue);

			if (left >= 0 && left <= paneWidth)
			{
				EventTitle title = entry.EventTitle;

				if (title == null)
				{
					title = new EventTitle();
					title.EventEntry = entry;
					entry.EventTitle = title;
				}

				return title;
			}
			
			return null;
		}

		internal void ClearEventTitles()
		{
			if (this.TitlesPanelTopOrLeft != null)
			{
				this.TitlesPanelTopOrLeft.Children.Clear();
			}

			if (this.TitlesPanelBottomOrRight != null)
			{
				this.TitlesPanelBottomOrRight.Children.Clear();
			}
		}

		internal void DrawGridLines()
		{
			this.ClearGridLines();

			if (this.Axis.Visibility != Visibility.Visible)
			{
				return;
			}

			// draw minor grid lines at the minor offset
			if (this.Axis.ShowMinorGridLines)
			{
				// Values outside the axis window are skipped here and for major lines below, so
				// only lines inside the window become marks.
				IEnumerable<double> intervals = this.GetMinorGridLineIntervals();
				foreach (object hValue in intervals)
				{
					double value = (double)hValue;
					if (value < this.Axis.WindowMinimum || value > this.Axis.WindowMaximum)
					{
						continue;
					}

					Mark line = new Mark();
					line.MarkValue = value;

					if (this.Axis.MinorGridLineStyle != null)
					{
						line.Style = this.Axis.MinorGridLineStyle;
					}

					this.GridLinesPanel.Children.Add(line);
				}
			}

			// draw major grid lines at the major offset
			if (this.Axis.ShowMajorGridLines)
			{
				// Minor lines are added first, so major marks come later among the children and
				// draw over any minor mark at the same value.
				IEnumerable<double> intervals = GetMajorGridLineIntervals();

				foreach (object item in intervals)
				{
					double value = (double)item;
					if (value<this.Axis.WindowMinimum || value>this.Axis.WindowMaximum)
					{
						continue;
					}

					Mark line = new Mark();
					if (this.Axis.MajorGridLineStyle!=null)
					{
						line.Style = this.Axis.MajorGridLineStyle;
					}
					line.MarkValue = value;
					this.GridLinesPanel.Children.Add(line);
				}
			}
		}

		private IEnumerable<double> GetMajorGridLineIntervals()
		{
			// A throwaway Mark is styled only to read the Unit its style may set; a Unit of 0
			// means unset, and the axis unit is used instead.
			Mark gridLine = new Mark();

			if (this.Axis.MajorGridLineStyle != null)
			{
				gridLine.Style = this.Axis.MajorGridLineStyle;
			}

			double unit = gridLine.Unit != 0 ? gridLine.Unit : this.Axis.ActualUnit;

			return this.Axis.GetIntervals(unit);
		}

		private IEnumerable<double> GetMinorGridLineIntervals()
		{
			Mark gridLine = new Mark();

			if (this.Axis.MinorGridLineStyle != null)
			{
				gridLine.Style = this.Axis.MinorGridLineStyle;
			}

			// Without a styled unit, minor lines are spaced at half the axis unit; an ActualUnit
			// of 10 gives a spacing of 5.
			double unit = gridLine.Unit != 0 ? gridLine.Unit : this.Axis.ActualUnit/2;

			return this.Axis.GetIntervals(unit);
		}

		internal void ClearGridLines()
		{
			this.GridLinesPanel.Children.Clear();
		}

		/// <summary>
		/// Only requests a new arrange of the two title panels; nothing is rebuilt.
		/// </summary>
		internal void InvalidateLayout()
		{
			this.TitlesPanelTopOrLeft.InvalidateArrange();
			this.TitlesPanelBottomOrRight.InvalidateArrange();
		}

		/// <summary>
		/// Clears grid lines, titles and the axis events panel, but leaves the axis itself and the
		/// details canvas in place.
		/// </summary>
		internal void ClearElements()
		{
			this.ClearGridLines();
			this.ClearEventTitles();

			if (this.Axis != null && this.Axis.AxisPane != null)
			{
				this.Axis.AxisPane.AxisEventsPanel.Children.Clear();
			}
		}
		#endregion // Helpers
	}
}
