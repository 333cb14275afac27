using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// A panel that arranges its children according to 
	/// the positioning of the lines they represent.
	/// </summary>
	[System.ComponentModel.DesignTimeVisible(false)]
	public class GridLinesPanel : Panel
	{
		#region Members

		private XamTimeline _timeline;

		#endregion // Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the GridLinesPanel class
		/// </summary>
		public GridLinesPanel()
		{
		}

		#endregion // Constructor

		#region Properties

		internal XamTimeline Timeline { get { return _timeline; } set { _timeline = value; } }

		#endregion // Properties

		#region Overrides

		protected override Size MeasureOverride(Size availableSize)
		{
			base.MeasureOverride(availableSize);

			// A measure result must be finite, so an unbounded side is reported as 0; the panel
			// then asks for no space in that direction and takes whatever it is given.
			if (Double.IsInfinity(availableSize.Width))
				availableSize.Width = 0.0;
			if (Double.IsInfinity(availableSize.Height))
				availableSize.Height = 0.0;

			// Children get unbounded room so each DesiredSize.Width is the mark's natural width,
			// which arrange uses to centre it.
			Size calcSize = new Size(Double.MaxValue, Double.MaxValue);
			// Every child is cast to Mark; any other child type throws here.
			foreach (Mark element in this.Children)
				element.Measure(calcSize);
			
			return availableSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Without a timeline there is no axis, so the children are left unarranged.
			if (this.Timeline == null)
			{
				return finalSize;
			}

			// Decide the rest of the setup
			double yPos = 0;
			double xPos = 0;
			double lineWidth = 0;
			double lineHeight = finalSize.Height;

			TimelineAxis axis = this.Timeline.Axis;

			// Position all the children
			foreach (Mark mark in this.Children)
			{
				// Each line is centred on its axis position and spans the full height: a mark 4
				// wide at position 100 is placed from 98 to 102.
				lineWidth = mark.DesiredSize.Width;

				// Decide where this line starts
				xPos = axis.GetWindowBasedPosition(mark.MarkValue) - lineWidth/2;

				// Position this line
				mark.Arrange(new Rect(xPos, yPos, lineWidth, lineHeight));
			}
			
			return finalSize;
		}

		#endregion // Overrides
	}
}
