using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// The band of an axis: draws its pane, tick marks, labels and the events of its visible entries,
	/// each at the position the axis gives it.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class AxisPane : Grid
	{
		#region Members

		private RangeAxis _axis;
		private readonly Mark _pane;
		private readonly Canvas _tickMarksPanel = new Canvas();
		private readonly Canvas _labelsPanel = new Canvas();
		private readonly Canvas _axisEventsPanel = new Canvas();

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="AxisPane"/> class.
		/// </summary>
		public AxisPane()
		{
			this._pane = new Mark();
			this._pane.VerticalAlignment = VerticalAlignment.Center;

			this.Children.Add(this._pane);
			this.Children.Add(this._tickMarksPanel);
			this.Children.Add(this._labelsPanel);
			this.Children.Add(this._axisEventsPanel);

			this.SizeChanged += new SizeChangedEventHandler(this.AxisPane_SizeChanged);
		}

		#endregion //Constructor

		#region Properties

		internal RangeAxis Axis
		{
			get { return this._axis; }
			set
			{
				this._axis = value;
				if (value != null && value.PaneStyle != null)
				{
					this._pane.Style = value.PaneStyle;
				}
			}
		}

		internal Mark Pane
		{
			get { return this._pane; }
		}

		internal Canvas AxisEventsPanel
		{
			get { return this._axisEventsPanel; }
		}

		#endregion //Properties

		#region Methods

		private void AxisPane_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.ArrangeElements();
		}

		internal void ArrangeElements()
		{
			this.DrawTickMarks();
			this.DrawLabels();
			this.DrawEvents();
		}

		internal void Clear()
		{
			this._tickMarksPanel.Children.Clear();
			this._labelsPanel.Children.Clear();
			this._axisEventsPanel.Children.Clear();
		}

		internal void DrawTickMarks()
		{
			this._tickMarksPanel.Children.Clear();
			if (this.Axis == null || !this.Axis.IsValid)
			{
				return;
			}

			if (this.Axis.ShowMinorTickMarks)
			{
				this.AddTickMarks(this.Axis.GetMinorTickMarkIntervals(), this.Axis.MinorTickMarkStyle);
			}

			if (this.Axis.ShowMajorTickMarks)
			{
				this.AddTickMarks(this.Axis.GetMajorTickMarkIntervals(), this.Axis.MajorTickMarkStyle);
			}
		}

		private void AddTickMarks(IEnumerable<double> values, Style style)
		{
			foreach (double value in values)
			{
				if (value < this.Axis.WindowMinimum || value > this.Axis.WindowMaximum)
				{
					continue;
				}

				Mark mark = new Mark();
				if (style != null)
				{
					mark.Style = style;
				}
				mark.MarkValue = value;

				this._tickMarksPanel.Children.Add(mark);
				this.Place(mark, value, false);
			}
		}

		internal void DrawLabels()
		{
			this._labelsPanel.Children.Clear();
			if (this.Axis == null || !this.Axis.IsValid || !this.Axis.ShowLabels)
			{
				return;
			}

			foreach (double value in this.Axis.GetLabelIntervals())
			{
				if (value < this.Axis.WindowMinimum || value > this.Axis.WindowMaximum)
				{
					continue;
				}

				AxisLabel label = new AxisLabel();
				label.LabelValue = value;
				object dataContext = this.Axis.DataType == DataType.DateTime ? (object)DateTimeHelper.FromDouble(value) : value;
				this.Axis.SetLabelProperties(label, dataContext);

				this._labelsPanel.Children.Add(label);
				label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				Canvas.SetLeft(label, this.Axis.GetWindowBasedPosition(value) - label.DesiredSize.Width / 2);
				Canvas.SetTop(label, this.ActualHeight - label.DesiredSize.Height);
			}
		}

		private void DrawEvents()
		{
			this._axisEventsPanel.Children.Clear();
			if (this.Axis == null || !this.Axis.IsValid || this.Axis.VisibleEntries == null)
			{
				return;
			}

			bool preview = this.Axis is PreviewAxis;
			foreach (EventEntry entry in this.Axis.VisibleEntries)
			{
				EventControl control = preview ? entry.PreviewAxisEvent : entry.Control;
				if (control == null)
				{
					control = entry.IsSpan ? (EventControl)new EventSpan() : new EventPoint();
					if (preview)
					{
						entry.PreviewAxisEvent = control;
					}
					else
					{
						entry.Control = control;
					}
				}

				Scene.ClearParent(control);
				control.SetProperties(entry, this.Axis);

				// the title layout gives the point back the fill it was drawn with
				IActualFill actualFill = control as IActualFill;
				if (actualFill != null)
				{
					actualFill.ActualFill = control.Fill;
				}

				if (entry.IsSpan)
				{
					double start = this.Axis.GetWindowBasedPosition(entry.TimeValue);
					control.Width = Math.Max(1, this.Axis.GetWindowBasedPosition(entry.EndTimeValue) - start);
				}

				this._axisEventsPanel.Children.Add(control);
				this.Place(control, entry.TimeValue, entry.IsSpan);
			}
		}

		private void Place(FrameworkElement element, double value, bool fromStart)
		{
			element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			double left = this.Axis.GetWindowBasedPosition(value);
			if (!fromStart)
			{
				left -= element.DesiredSize.Width / 2;
			}

			Canvas.SetLeft(element, left);
			Canvas.SetTop(element, (this.ActualHeight - element.DesiredSize.Height) / 2);
		}

		#endregion //Methods
	}
}
