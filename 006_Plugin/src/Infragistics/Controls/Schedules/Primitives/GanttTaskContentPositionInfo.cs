/*
 * Holds the layout results that a task content panel computes while measuring its bar and
 * adorners, plus minimum heights that feed back into its arrange pass. The panel's measure writes
 * the shape and middle-bar rectangles and the desired top, middle and bottom heights. Its arrange
 * reads MiddleBarPosition and the top and bottom minimums.
 */
using System.Windows;
using Infragistics;


namespace Infragistics.Controls.Schedules.Primitives
{
	#region GanttTaskContentPositionInfo class

	internal class GanttTaskContentPositionInfo : PropertyChangeNotifierExtended
	{
		private Rect _leftShapePosition;
		private Rect _rightShapePosition;
		private Rect _middleBarPosition;
		private double _desiredHeightTop;
		private double _desiredHeightMiddle;
		private double _desiredHeightBottom;
		/// <summary>
		/// The panel's arrange uses these as floors on its measured adorner extents via Math.Max: a
		/// measured top extent of 4 with MinHeightTop 10 reserves 10.
		/// </summary>
		private double _minHeightTop;
		private double _minHeightMiddle;
		private double _minHeightBottom;

		internal GanttTaskContentPositionInfo()
		{
			// Empty until the first measure, so arrange treats the middle bar as not overlapping
			// the shapes and centers top and bottom adorners over the shapes.
			_leftShapePosition = _rightShapePosition = _middleBarPosition = Rect.Empty;
		}

		public Rect LeftShapePosition
		{
			get { return _leftShapePosition; }
			internal set { this.SetField(ref _leftShapePosition, value, "LeftShapePosition"); }
		}

		public Rect MiddleBarPosition
		{
			get { return _middleBarPosition; }
			internal set { this.SetField(ref _middleBarPosition, value, "MiddleBarPosition"); }
		}

		public Rect RightShapePosition
		{
			get { return _rightShapePosition; }
			internal set { this.SetField(ref _rightShapePosition, value, "RightShapePosition"); }
		}

		public double DesiredHeightTop
		{
			get { return _desiredHeightTop; }
			internal set { this.SetField(ref _desiredHeightTop, value, "DesiredHeightTop"); }
		}

		public double DesiredHeightMiddle
		{
			get { return _desiredHeightMiddle; }
			internal set { this.SetField(ref _desiredHeightMiddle, value, "DesiredHeightMiddle"); }
		}

		public double DesiredHeightBottom
		{
			get { return _desiredHeightBottom; }
			internal set { this.SetField(ref _desiredHeightBottom, value, "DesiredHeightBottom"); }
		}

		public double MinHeightTop
		{
			get { return _minHeightTop; }
			// The name strings must match the panel's listener, which calls InvalidateArrange only
			// for the three MinHeight names.
			internal set { this.SetField(ref _minHeightTop, value, "MinHeightTop"); }
		}

		public double MinHeightMiddle
		{
			get { return _minHeightMiddle; }
			internal set { this.SetField(ref _minHeightMiddle, value, "MinHeightMiddle"); }
		}

		public double MinHeightBottom
		{
			get { return _minHeightBottom; }
			internal set { this.SetField(ref _minHeightBottom, value, "MinHeightBottom"); }
		}
	}

	#endregion // GanttTaskContentPositionInfo class
}
