/*
 * Lays out one task dependency link in a Gantt timescale area as a presenter on the generator's
 * panel. Measure creates or reuses a GanttTaskDependencyPresenter and works out where the link
 * leaves its source bar and where it enters its target bar, or a free point when no dependency is
 * given. It then routes a path of straight runs and small arcs between the two ends and places the
 * line paths and end caps on the canvas. Arrange later arranges the presenter and returns the
 * given rect grown to cover the lines and caps, using the rects Measure stored. Routed geometry is
 * kept between measures and rebuilt only when the offset between the ends or the line type
 * changes. RemoveElements, reached through OnRemoved or whenever the link can't be shown, takes
 * the presenter off the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using Infragistics.Controls.Primitives;
using System.Windows;
using System.Linq;
using Infragistics.Collections;
// using Infragistics.Controls.Schedules.Events.Internal; (no library holds this namespace; nothing the file uses lives there)
// using Infragistics.Dynamic; (no library holds this namespace; nothing the file uses lives there)

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Presenter for tracking a single instance of <see cref="GanttTaskDependencyPresenter"/>.
	/// </summary>
	internal class TaskLinkGenerator
	{
		#region Member Variables

		/// <summary>
		/// Supplies the panel the presenter is added to, and the control, which Measure expects to
		/// be a GanttTimescaleArea.
		/// </summary>
		private LayerContentGenerator<TimescaleAreaBase> _generator;
		/// <summary>
		/// Panel that currently holds the presenter; when the generator reports a different panel,
		/// Measure first removes the presenter so it is added to the new one.
		/// </summary>
		private Panel _panel;
		/// <summary>
		/// Created lazily by the creator delegate on the first measure where both ends have link
		/// rects, then reused until RemoveElements takes it off the panel.
		/// </summary>
		private GanttTaskDependencyPresenter _presenter;
		/// <summary>
		/// Offset fromPt minus toPt from the last layout of a real dependency; together with
		/// _lineType it decides whether the cached path geometry can be kept.
		/// </summary>
		private Point? m_lastLineDelta;
		/// <summary>
		/// Origin is the link's start point and size the absolute span to its end; every line is
		/// placed at this origin, and Arrange offsets each line's geometry bounds by it.
		/// </summary>
		private Rect _lineRect;
		/// <summary>
		/// Canvas boxes of the start and end caps, sized by their desired sizes; Arrange adds each
		/// one only when the matching cap exists.
		/// </summary>
		private Rect _startRect;
		private Rect _endRect;
		/// <summary>
		/// Line type of the last layout; RemoveElements resets it to None.
		/// </summary>
		private ProjectTaskDependencyLineType _lineType; 

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Rejects a null generator through CoreUtilities.ValidateNotNull; all other state is
		/// filled in by Measure.
		/// </summary>
		public TaskLinkGenerator(LayerContentGenerator<TimescaleAreaBase> generator)
		{
			CoreUtilities.ValidateNotNull(generator);
			this._generator = generator;
		}

		#endregion //Constructor

		#region Methods
		/// <summary>
		/// Arranges the presenter at finalRect and returns finalRect grown to enclose every line
		/// and any present cap, using the rects from the last Measure. With no presenter, finalRect
		/// comes back unchanged.
		/// </summary>
		internal Rect Arrange(Rect finalRect)
		{
			if (this._presenter != null)
			{
				this._presenter.Arrange(finalRect);
				Rect lineRect;
				foreach (Path linePath in this._presenter.GetLines())
				{
					// Bounds are shifted by the line origin from the last Measure, the same point
					// at which Measure placed each line on the canvas.
					lineRect = linePath.Data.Bounds;
					lineRect.X += this._lineRect.X;
					lineRect.Y += this._lineRect.Y;
					finalRect.Union(lineRect);
				}
				if (this._presenter.StartCap != null)
					finalRect.Union(this._startRect);
				if (this._presenter.EndCap != null)
					finalRect.Union(this._endRect);
			}
			return finalRect;
		}

		internal void OnRemoved()
		{
			this.RemoveElements();
		}



		/// <summary>
		/// Uses a plain new presenter as the factory.
		/// </summary>
		internal Size Measure(Size availableSize, ProjectTaskDependencyLineType lineType, ProjectTaskDependency dependency)
		{
			return this.Measure(availableSize, lineType, dependency, () => { return new GanttTaskDependencyPresenter(); });
		}

		/// <summary>
		/// Derives the source side from the link type: StartToFinish and StartToStart leave from
		/// the start of From, all other types from its finish. A null dependency gives no source
		/// task and no point, so the core Measure removes the presenter.
		/// </summary>
		internal Size Measure(Size availableSize, ProjectTaskDependencyLineType lineType, ProjectTaskDependency dependency, Func<GanttTaskDependencyPresenter> creator)
		{
			ProjectTask fromTask = dependency != null ? dependency.From : null;
			bool fromStart = false;
			if (dependency != null)
				fromStart = dependency.Link == ProjectTaskLinkType.StartToFinish || dependency.Link == ProjectTaskLinkType.StartToStart;

			return this.Measure(availableSize, lineType, dependency, fromTask, fromStart, null, creator);
		}

		/// <summary>
		/// Lays out a link with no dependency, from fromTask toward a free point; fromStart chooses
		/// a StartToStart exit instead of FinishToStart.
		/// </summary>
		internal Size Measure(Size availableSize, ProjectTaskDependencyLineType lineType, ProjectTask fromTask, bool fromStart, Point toPoint, Func<GanttTaskDependencyPresenter> creator)
		{
			return this.Measure(availableSize, lineType, null, fromTask, fromStart, toPoint, creator);
		}



		/// <summary>
		/// Core layout shared by all overloads. It always returns an empty Size, so its effects are
		/// the presenter being added or removed and the fields that Arrange reads.
		/// </summary>
		private Size Measure(Size availableSize, ProjectTaskDependencyLineType lineType, ProjectTaskDependency dependency, ProjectTask fromTask, bool fromStart, Point? toPoint, Func<GanttTaskDependencyPresenter> creator)
		{
			Panel panel = this._generator.Panel;

			// A task-to-point link has no dependency behind it; only this case may continue
			// without a dependency.
			bool isEphemeral = dependency == null && fromTask != null && toPoint != null;
			ProjectTask toTask = dependency != null ? dependency.To : null;

			// Nothing is shown, and any existing presenter is removed, when there is no panel,
			// when the line type is None, or when a real dependency has a hidden bar at either
			// end.
			if (panel == null ||
				lineType == ProjectTaskDependencyLineType.None ||
				(!isEphemeral && (dependency == null || dependency.From.IsBarHidden || dependency.To.IsBarHidden)))
			{
				this.RemoveElements();
			}
			else
			{
				// A panel switch takes the presenter off the old panel, which also clears _panel,
				// before the new panel is recorded.
				if (panel != this._panel)
					this.RemoveElements();
				this._panel = panel;

				// The control is cast with as and then used directly, so this path requires the
				// generator's control to be a GanttTimescaleArea.
				GanttTimescaleArea area = this._generator.Control as GanttTimescaleArea;
				VisibleRowsManager manager = area.VisibleRowsManager;

				Rect? fromRect = manager.GetDependencyLinkRect(fromTask, true);
				// A free target point becomes a zero-size rect, so its Left, Right and Top all
				// equal the point and its vertical center is the point's Y.
				Rect? toRect = toTask != null ? manager.GetDependencyLinkRect(toTask, true) : new Rect(toPoint.Value.X, toPoint.Value.Y, 0, 0);


				// If both the start and finish nodes are visible
				if (fromRect != null && toRect != null)
				{
					Size calculateTo = new Size(Double.PositiveInfinity, Double.PositiveInfinity);

					// Dependency is set on every pass, to null for a task-to-point link, so a
					// reused presenter always reflects the current link.
					if (this._presenter == null)
					{
						this._presenter = creator();
						this._presenter.Dependency = dependency;
						panel.Children.Add(this._presenter);
					}
					else
					{
						this._presenter.Dependency = dependency;                        
					}

					this._presenter.Measure(calculateTo); // kicks off the TemplateApplied handling logic

					Path[] lineBits = this._presenter.GetLines();
					int len = lineBits != null ? lineBits.Length : 0;
					// Only the first line's Data is checked for the cache; every line bit is given
					// geometry built from the same inputs.
					Path line = len > 0 ? lineBits.First() : null;
					FrameworkElement startCap = this._presenter.StartCap;
					FrameworkElement endCap = this._presenter.EndCap;

					bool isStraightLine = lineType == ProjectTaskDependencyLineType.Direct;
					// Corner arcs are a fixed 3 by 3, and the route offsets below are multiples of
					// this size.
					Size arcSize = new Size(3, 3);
					Size startCapSize = ProjectUtilities.GetDesiredSize(startCap);
					Size endCapSize = ProjectUtilities.GetDesiredSize(endCap);

					// For a real target the link rect is fetched again with false.
					// GetConnectionPoints uses it to choose the x at which a Direct FinishToStart
					// line drops onto the target, and falls back to toRect when it is empty.
					Rect? toIntersectRect = toTask != null ?
						manager.GetDependencyLinkRect(toTask, false) :
						toRect;



					// The union of both ends goes to the area's TryConstrainRect. When that
					// succeeds, each rect is squeezed horizontally into the constrained union, so
					// an end outside it becomes a 10 wide stub at its edge.
					Rect union = ProjectUtilities.Union(fromRect ?? Rect.Empty, toRect ?? Rect.Empty);

					if (area.TryConstrainRect(ref union))
					{
						TryShiftLinkRect(union, ref fromRect);
						TryShiftLinkRect(union, ref toRect);
						TryShiftLinkRect(union, ref toIntersectRect);
					}

					Point fromPt;
					Point toPt;
					double extraStart;
					double extraEnd;
					double startAngle;
					double endAngle;
					Point startCapPoint;
					Point endCapPoint;
					if (dependency != null)
					{
						// Real links are routed by their own type, and the Direct line type is
						// honored.
						GetConnectionPoints(dependency.Link, fromRect.Value, toRect.Value, toIntersectRect, arcSize, isStraightLine, startCapSize, endCapSize,
							out fromPt, out toPt, out extraStart, out extraEnd, out startAngle, out endAngle, out startCapPoint, out endCapPoint);
					}
					else
					{
						// A task-to-point link is routed as StartToStart or FinishToStart and
						// never straight; when it has an end cap, it is then aimed at the point.
						ProjectTaskLinkType linkType = fromStart ? ProjectTaskLinkType.StartToStart : ProjectTaskLinkType.FinishToStart;

						GetConnectionPoints(linkType, fromRect.Value, toRect.Value, toIntersectRect, arcSize, false, startCapSize, endCapSize,
							out fromPt, out toPt, out extraStart, out extraEnd, out startAngle, out endAngle, out startCapPoint, out endCapPoint);

						if (endCapSize.Width != 0 || endCapSize.Height != 0)
						{
							// The end cap is turned to face along the direct line from start to
							// target. Example: a start at (0, 0) and a target at (100, 100) give
							// 45 degrees.
							endAngle = (Math.Atan2(toPt.Y - fromPt.Y, toPt.X - fromPt.X) * 180 / Math.PI);

							// The cap spins about its center (w/2, h/2). This shift moves the box
							// so that, once turned, the middle of its right edge lands on the
							// point. Example: width 10 at 90 degrees gives a shift of (5, -5),
							// moving the center from (X - 5, Y) to (X, Y - 5); the turned edge
							// midpoint is then (X, Y).
							Point center = new Point(endCapSize.Width / 2, 0);
							Point rotatedPoint = RotatePoint(endAngle, center);
							Point delta = new Point(center.X - rotatedPoint.X, center.Y - rotatedPoint.Y);

							endCapPoint.X += delta.X;
							endCapPoint.Y += delta.Y;
							// The line now stops one cap width back from the point along the same
							// direction, where the cap's other end sits. At 0 degrees with width
							// 10, that is 10 units left of the point.
							Point rotatedOffset = RotatePoint(endAngle, new Point(-endCapSize.Width, 0));
							Rect toRectValue = toRect.Value;
							toPt = new Point(toRectValue.X + rotatedOffset.X, toRectValue.Y + rotatedOffset.Y);
						}
					}


					this._startRect = new Rect(startCapPoint.X, startCapPoint.Y, startCapSize.Width, startCapSize.Height);
					this._endRect = new Rect(endCapPoint.X, endCapPoint.Y, endCapSize.Width, endCapSize.Height);

					// Absolute differences are used, so the rect always starts at fromPt, even
					// when the end lies to the left of it or above it.
					this._lineRect = new Rect(fromPt.X, fromPt.Y, Math.Abs(fromPt.X - toPt.X), Math.Abs(fromPt.Y - toPt.Y));

					// Caps rotate about their centers by the angles from GetConnectionPoints, or
					// by the direct-line angle set above.
					this.InitializeRotation(startCap, startAngle, startCapSize);
					this.InitializeRotation(endCap, endAngle, endCapSize);

					if (dependency != null)
					{
						// Only the offset between the ends is compared. A link that moves without
						// changing shape keeps its geometry and is simply placed at the new
						// origin, while a change in offset or line type clears the geometry of
						// every line bit.
						Point lineDelta = new Point(fromPt.X - toPt.X, fromPt.Y - toPt.Y);
						if (line != null && line.Data != null && this.m_lastLineDelta != null)
						{
							if (!(CoreUtilities.AreClose(lineDelta.X, this.m_lastLineDelta.Value.X) &&
								CoreUtilities.AreClose(lineDelta.Y, this.m_lastLineDelta.Value.Y) &&
								lineType == this._lineType))
							{
								foreach (Path lineBit in lineBits)
									lineBit.Data = null;
							}
						}

						this.m_lastLineDelta = lineDelta;
						this._lineType = lineType;

						// Lazy initialize path data
						if (line != null && line.Data == null)
						{
							foreach (Path lineBit in lineBits)
							{
								// Row bounds give the gutters the route may run through; a task
								// without a row position falls back to its bar rect widened by one
								// unit above and below.
								var fromRowPosition = manager.GetRowPosition(dependency.From);
								var toRowPosition = manager.GetRowPosition(dependency.To);

								Path newPath;
								// Ends that share vertical space must detour through the gutter
								// above or below both rows; otherwise the route runs between
								// distinct rows.
								if (IntersectsVertically(fromRect.Value, toRect.Value))
								{
									newPath = CreateIntersectingLine(dependency.Link, arcSize,
										fromRowPosition == null ? fromRect.Value.Top - 1 : fromRowPosition.Value.Start,
										fromRowPosition == null ? fromRect.Value.Bottom + 1 : fromRowPosition.Value.End,
										toRowPosition == null ? toRect.Value.Top - 1 : toRowPosition.Value.Start,
										toRowPosition == null ? toRect.Value.Bottom + 1 : toRowPosition.Value.End,
										fromRect.Value, toRect.Value, fromPt, toPt,
										extraStart, extraEnd);
								}
								else
								{
									newPath = CreateNonIntersectingLine(dependency.Link, isStraightLine, arcSize,
										fromRowPosition == null ? fromRect.Value.Top - 1 : fromRowPosition.Value.Start,
										fromRowPosition == null ? fromRect.Value.Bottom + 1 : fromRowPosition.Value.End,
										fromPt, toPt,
										extraStart, extraEnd);
								}

								// Geometry is moved, not copied, out of the builder's path.
								TransferPathData(lineBit, newPath);
							}
						}
					}
					else
					{
						// This fixed offset makes a real dependency measured next compare unequal,
						// unless its offset happens to match, so the straight geometry set here is
						// replaced by a routed one.
						this.m_lastLineDelta = new Point(-10000, -10000);
						this._lineType = lineType;

						// A task-to-point link is rebuilt on every measure as a single straight
						// segment from fromPt to toPt.
						if (len > 0)
						{
							foreach (Path lineBit in lineBits)
							{
								var lp = new LinePathBuilder(fromPt, true);
								lp.AddLine(toPt);
								var newPath = lp.CreatePath();
								TransferPathData(lineBit, newPath);
							}
						}
					}


					// All line bits share the same origin, fromPt.
					if (len > 0)
					{
						foreach (Path lineBit in lineBits)
						{
							Canvas.SetLeft(lineBit, this._lineRect.Left);
							Canvas.SetTop(lineBit, this._lineRect.Top);
						}
					}

					if (startCap != null)
					{
						Canvas.SetLeft(startCap, this._startRect.Left);
						Canvas.SetTop(startCap, this._startRect.Top);
					}

					if (endCap != null)
					{
						Canvas.SetLeft(endCap, this._endRect.Left);
						Canvas.SetTop(endCap, this._endRect.Top);
					}

					// Final measure here.
					this._presenter.Measure(calculateTo);

				}
				else
				{
					// If either end has no link rect, the presenter is removed.
					this.RemoveElements();
				}

			}

			// The size is always empty, so the link takes no layout space of its own.
			return new Size();
		}

		/// <summary>
		/// Returns half the stroke thickness, but never less than 3. Example: a stroke 10 thick
		/// gives a 5 by 5 arc.
		/// </summary>
		private static Size CalculateArcSize(double strokeThickness)
		{
			double size = Math.Max(strokeThickness / 2d, 3d);
			return new Size(size, size);
		}

		/// <summary>
		/// Routes between ends whose bars share vertical space. The path leads out horizontally by
		/// extraHorizontalFrom and bends away from the bar, left for start links and right for
		/// finish links. It runs vertically into the gutter just past both rows, crosses
		/// horizontally toward the target's side, turns back to the target's row, and ends with a
		/// horizontal run into toPt. The path goes down when the start is level with or above the
		/// end.
		/// </summary>
		private static Path CreateIntersectingLine(ProjectTaskLinkType linkType, Size arcSize,
			double baselineAboveFrom, double baselineBelowFrom,
			double baselineAboveTo, double baselineBelowTo,
			Rect from, Rect to,
			Point fromPt, Point toPt,
			double extraHorizontalFrom, double extraHorizontalTo)
		{
			LinePathBuilder path = new LinePathBuilder(fromPt, true);

			bool isAbove = IsAbove(fromPt, toPt);

			path.AddLineHorizontal(fromPt.X + extraHorizontalFrom);

			switch (linkType)
			{
				case ProjectTaskLinkType.StartToFinish:
				case ProjectTaskLinkType.StartToStart:
					if (isAbove)
						path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
					else
						path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
					break;
				case ProjectTaskLinkType.FinishToFinish:
				case ProjectTaskLinkType.FinishToStart:
					if (isAbove)
						path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
					else
						path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
					break;
			}
			// Example: with both rows ending at 20 and a 3 by 3 arc, a downward route drops to 18
			// and its next arc ends at 21, one unit below the lower row. Max keeps the line from
			// moving back up if it is already past that point.
			if (isAbove)
				path.AddLineVertical(Math.Max(Math.Max(baselineBelowFrom, baselineBelowTo) + 1 - arcSize.Height, path.CurrentPoint.Y));
			else
				path.AddLineVertical(Math.Min(Math.Min(baselineAboveFrom, baselineAboveTo) - 1 + arcSize.Height, path.CurrentPoint.Y));

			// When the target lies further right, the crossing curves right. For finish-type
			// targets it stops at the target's extended x; for start-type targets it stops two arc
			// widths earlier, so the two closing right-hand arcs end at toPt.X plus its lead-in.
			if (fromPt.X + extraHorizontalFrom < toPt.X + extraHorizontalTo)
			{
				if (isAbove)
					path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
				else
					path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
				switch (linkType)
				{
					case ProjectTaskLinkType.FinishToFinish:
					case ProjectTaskLinkType.StartToFinish:
						path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, toPt.X + extraHorizontalTo));
						break;
					case ProjectTaskLinkType.FinishToStart:
					case ProjectTaskLinkType.StartToStart:
						path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, toPt.X + extraHorizontalTo - (arcSize.Width * 2)));
						break;
				}
				if (isAbove)
				{
					path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
					path.AddLineVertical(Math.Min(path.CurrentPoint.Y, toPt.Y + arcSize.Height));
				}
				else
				{
					path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
					path.AddLineVertical(Math.Max(path.CurrentPoint.Y, toPt.Y - arcSize.Height));
				}
			}
			else
			{
				// When the target lies to the left, this mirrors the branch above, and the
				// two-arc-width allowance moves to finish-type targets.
				if (isAbove)
					path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
				else
					path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
				switch (linkType)
				{
					case ProjectTaskLinkType.FinishToFinish:
					case ProjectTaskLinkType.StartToFinish:
						path.AddLineHorizontal(Math.Min(path.CurrentPoint.X, toPt.X + extraHorizontalTo + (arcSize.Width * 2)));
						break;
					case ProjectTaskLinkType.FinishToStart:
					case ProjectTaskLinkType.StartToStart:
						path.AddLineHorizontal(Math.Min(path.CurrentPoint.X, toPt.X + extraHorizontalTo));
						break;
				}
				if (isAbove)
				{
					path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
					path.AddLineVertical(Math.Min(path.CurrentPoint.Y, toPt.Y + arcSize.Height));
				}
				else
				{
					path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
					path.AddLineVertical(Math.Max(path.CurrentPoint.Y, toPt.Y - arcSize.Height));
				}
			}
			// The last arc turns toward the target's edge, leftward into a finish edge and
			// rightward into a start edge; the horizontal run after it ends exactly at toPt.X.
			switch (linkType)
			{
				case ProjectTaskLinkType.FinishToFinish:
				case ProjectTaskLinkType.StartToFinish:
					if (isAbove)
					{
						path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
					}
					else
					{
						path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
					}
					break;
				case ProjectTaskLinkType.FinishToStart:
				case ProjectTaskLinkType.StartToStart:
					if (isAbove)
					{
						path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
					}
					else
					{
						path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
					}
					break;
			}
			path.AddLineHorizontal(toPt.X);

			return path.CreatePath();
		}
		/// <summary>
		/// Routes between bars on different rows, with a shape for each link type. Vertical
		/// direction again follows IsAbove, and baselineAboveFrom and baselineBelowFrom are the
		/// start row's gutters, used whenever the path has to double back.
		/// </summary>
		private static Path CreateNonIntersectingLine(ProjectTaskLinkType linkType, bool isStraight,
			Size arcSize,
			double baselineAboveFrom, double baselineBelowFrom,
			Point fromPt, Point toPt,
			double extraHorizontalFrom, double extraHorizontalTo)
		{
			LinePathBuilder path = new LinePathBuilder(fromPt, true);

			bool isAbove = IsAbove(fromPt, toPt);
			switch (linkType)
			{
				// Runs right past whichever end reaches further, bends down or up to the target
				// row, and turns back left into the target's finish edge.
				case ProjectTaskLinkType.FinishToFinish:
					if (fromPt.X + extraHorizontalFrom < toPt.X + extraHorizontalTo)
					{
						path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, toPt.X + extraHorizontalTo));
					}
					else
					{
						path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, fromPt.X + extraHorizontalFrom));
					}
					if (isAbove)
					{
						path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
						path.AddLineVertical(toPt.Y - arcSize.Height);
						path.AddCurve(-arcSize.Width, +arcSize.Height, SweepDirection.Clockwise);
					}
					else // below
					{
						path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
						path.AddLineVertical(toPt.Y + arcSize.Height);
						path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
					}
					path.AddLineHorizontal(toPt.X);
					break;
				case ProjectTaskLinkType.FinishToStart:
					// Only a positive lead-out is drawn here; a finish-side start always gets a
					// non-negative one.
					if (extraHorizontalFrom > 0)
						path.AddLineHorizontal(fromPt.X + extraHorizontalFrom);
					// Elbow routing. If the first bend leaves no room before the target's extended
					// left edge, the path doubles back through the start row's gutter to that x.
					// Example: fromPt.X 150 with extraStart 3 ends the bend at 156, and a target
					// with toPt.X 150 and extraTo -3 gives a limit of 144, so the path doubles
					// back.
					if (!isStraight)
					{
						if (isAbove)
						{
							path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
							Point currentPoint = path.CurrentPoint;
							if (currentPoint.X >= toPt.X - arcSize.Width + extraHorizontalTo)
							{
								path.AddLineVertical(Math.Max(baselineBelowFrom - arcSize.Height, path.CurrentPoint.Y));
								path.AddCurve(-arcSize.Width, +arcSize.Height, SweepDirection.Clockwise);
								path.AddLineHorizontal(Math.Min(toPt.X + extraHorizontalTo, path.CurrentPoint.X));
								path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
							}
							path.AddLineVertical(Math.Max(path.CurrentPoint.Y, toPt.Y - arcSize.Height));
							path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
							path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, toPt.X));
						}
						else // below
						{
							path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
							Point currentPoint = path.CurrentPoint;
							if (currentPoint.X >= toPt.X - arcSize.Width + extraHorizontalTo)
							{
								path.AddLineVertical(Math.Min(baselineAboveFrom + arcSize.Height, path.CurrentPoint.Y));
								path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
								path.AddLineHorizontal(Math.Min(toPt.X + extraHorizontalTo, path.CurrentPoint.X));
								path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
							}
							path.AddLineVertical(Math.Min(path.CurrentPoint.Y, toPt.Y + arcSize.Height));
							path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
							path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, toPt.X));
						}
					}
					else if (fromPt.X + extraHorizontalFrom > toPt.X + extraHorizontalTo)
					{
						if (isAbove)
						{
							path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
							path.AddLineVertical(Math.Max(baselineBelowFrom - arcSize.Height, path.CurrentPoint.Y));
							path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
							path.AddLineHorizontal(toPt.X + extraHorizontalTo);
							path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
							path.AddLineVertical(toPt.Y - arcSize.Height);
							path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
						}
						else
						{
							path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
							path.AddLineVertical(Math.Min(baselineAboveFrom + arcSize.Height, path.CurrentPoint.Y));
							path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
							path.AddLineHorizontal(toPt.X + extraHorizontalTo);
							path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
							path.AddLineVertical(toPt.Y + arcSize.Height);
							path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
						}

						path.AddLineHorizontal(toPt.X);
					}
					else
					{
						// Otherwise a Direct line runs right to one arc width before toPt.X,
						// bends, and drops straight to toPt.Y, which GetConnectionPoints may have
						// moved onto the target's top or bottom edge.
						if (fromPt.X < toPt.X)
						{
							path.AddLineHorizontal(Math.Max(toPt.X - arcSize.Width, path.CurrentPoint.X));
						}

						if (isAbove)
						{
							path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
							path.AddLineVertical(Math.Max(toPt.Y, path.CurrentPoint.Y));
						}
						else
						{
							path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
							path.AddLineVertical(Math.Min(toPt.Y, path.CurrentPoint.Y));
						}
					}
					break;
				// Leads out left. When the start is right of the target's extended x and the line
				// is not Direct, a gap of more than two arc widths adds a detour through the start
				// row's gutter. The path then runs left to the target's x, turns to the target
				// row, and ends rightward into the start edge.
				case ProjectTaskLinkType.StartToStart:
					path.AddLineHorizontal(fromPt.X + extraHorizontalFrom);

					if (fromPt.X + extraHorizontalFrom > toPt.X + extraHorizontalTo)
					{
						if (!isStraight && fromPt.X - (arcSize.Width * 2) + extraHorizontalFrom > toPt.X + extraHorizontalTo)
						{
							if (isAbove)
							{
								path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
								path.AddLineVertical(Math.Max(baselineBelowFrom - arcSize.Height, path.CurrentPoint.Y));
								path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
							}
							else
							{
								path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
								path.AddLineVertical(Math.Min(baselineAboveFrom + arcSize.Height, path.CurrentPoint.Y));
								path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
							}
						}
						path.AddLineHorizontal(Math.Min(toPt.X + extraHorizontalTo, path.CurrentPoint.X));
					}

					if (isAbove)
					{
						path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
						path.AddLineVertical(toPt.Y - arcSize.Height);
						path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
					}
					else
					{
						path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
						path.AddLineVertical(toPt.Y + arcSize.Height);
						path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
					}
					path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, toPt.X));
					break;
				// Leads out left and drops into the start row's gutter, then adjusts horizontally
				// before the final leftward arc. It turns right when the target's extended x is
				// less than two arc widths away, left when it is at least three away, and not at
				// all in between.
				case ProjectTaskLinkType.StartToFinish:
					{
						path.AddLineHorizontal(fromPt.X + extraHorizontalFrom);
						if (isAbove)
						{
							path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
							path.AddLineVertical(Math.Max(baselineBelowFrom - arcSize.Height, path.CurrentPoint.Y));
						}
						else
						{
							path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
							path.AddLineVertical(Math.Min(baselineAboveFrom + arcSize.Height, path.CurrentPoint.Y));
						}


						Point currentPoint = path.CurrentPoint;
						if (currentPoint.X < toPt.X + extraHorizontalTo + (arcSize.Width * 2))
						{
							if (isAbove)
							{
								path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
							}

							else
							{
								path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
							}

							path.AddLineHorizontal(Math.Max(path.CurrentPoint.X, toPt.X + extraHorizontalTo));

							if (isAbove)
							{
								path.AddCurve(arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
							}
							else
							{
								path.AddCurve(arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
							}
						}
						else
						{
							Point point = path.CurrentPoint;
							if (point.X >= toPt.X + extraHorizontalTo + (arcSize.Width * 3))
							{
								if (isAbove)
								{
									path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
								}
								else
								{
									path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
								}

								path.AddLineHorizontal(Math.Min(path.CurrentPoint.X, toPt.X + extraHorizontalTo + (arcSize.Width * 2)));

								if (isAbove)
								{
									path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Counterclockwise);
								}
								else
								{
									path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Clockwise);
								}
							}

						}
						if (isAbove)
						{
							path.AddLineVertical(Math.Max(path.CurrentPoint.Y, toPt.Y - arcSize.Height));
							path.AddCurve(-arcSize.Width, arcSize.Height, SweepDirection.Clockwise);
						}
						else
						{
							path.AddLineVertical(Math.Min(path.CurrentPoint.Y, toPt.Y + arcSize.Height));
							path.AddCurve(-arcSize.Width, -arcSize.Height, SweepDirection.Counterclockwise);
						}

						path.AddLineHorizontal(toPt.X);
						break;
					}
			}

			return path.CreatePath();
		}

		/// <summary>
		/// Computes each end's line point, cap box, cap angle and lead-out. Finish sides attach at
		/// the bar's right edge plus the cap width, start sides at the left edge minus it, both at
		/// the bar's vertical center. Each lead-out makes cap plus line reach at least 3 units,
		/// with positive values pointing right. Example: a finish exit from rect (100, 20, 50, 20)
		/// with no cap gives fromPt (150, 30) and extraStart 3; a 5 wide cap gives (155, 30) and 0.
		/// </summary>
		private static void GetConnectionPoints(
			ProjectTaskLinkType linkType, Rect from, Rect to, Rect? middleOnly, Size arcSize, bool isStraight, Size startCapSize, Size endCapSize,
			out Point fromPt, out Point toPt,
			out double extraStart, out double extraEnd,
			out double startAngle, out double endAngle,
			out Point startCapPoint, out Point endCapPoint)
		{
			switch (linkType)
			{
				case ProjectTaskLinkType.FinishToFinish:
				case ProjectTaskLinkType.FinishToStart:
				default:
					extraStart = Math.Max(3 - startCapSize.Width, 0);
					fromPt = new Point(from.Right + startCapSize.Width, from.Top + from.Height / 2);
					startCapPoint = new Point(from.Right, fromPt.Y - startCapSize.Height / 2);
					startAngle = 0;
					break;
				case ProjectTaskLinkType.StartToFinish:
				case ProjectTaskLinkType.StartToStart:
					extraStart = -Math.Max(3 - startCapSize.Width, 0);
					fromPt = new Point(from.Left - startCapSize.Width, from.Top + from.Height / 2);
					startCapPoint = new Point(fromPt.X, fromPt.Y - startCapSize.Height / 2);
					startAngle = 180;
					break;
			}
			switch (linkType)
			{
				case ProjectTaskLinkType.StartToStart:
				case ProjectTaskLinkType.FinishToStart:
				default:
					extraEnd = -Math.Max(3 - endCapSize.Width, 0);
					toPt = new Point(to.Left - endCapSize.Width, to.Top + to.Height / 2);
					endCapPoint = new Point(toPt.X, toPt.Y - endCapSize.Height / 2);
					endAngle = 0;
					break;
				case ProjectTaskLinkType.StartToFinish:
				case ProjectTaskLinkType.FinishToFinish:
					extraEnd = Math.Max(3 - endCapSize.Width, 0);
					toPt = new Point(to.Right + endCapSize.Width, to.Top + to.Height / 2);
					endCapPoint = new Point(to.Right, toPt.Y - endCapSize.Height / 2);
					endAngle = 180;
					break;
			}

			// A Direct FinishToStart link between different rows may end on the target's top or
			// bottom edge, at middle's left x. This happens only when the start's lead-out plus
			// one arc width is at or left of that x; the end cap is then turned 90 or -90 degrees.
			if (isStraight
				&& linkType == ProjectTaskLinkType.FinishToStart)
			{
				Rect middle = (middleOnly == null || middleOnly.Value.IsEmpty)
					? to
					: middleOnly.Value;

				if (!IntersectsVertically(from, to))
				{
					if (fromPt.X + arcSize.Width + extraStart <= middle.Left)
					{
						extraEnd = 0;
						if (fromPt.Y < toPt.Y)
						{
							toPt = new Point(middle.Left, to.Top - endCapSize.Width);
							// The box is offset so that, after a 90 degree turn about its center,
							// it spans from toPt to the target's top. Example: a cap 6 wide and 10
							// high has its center at toPt.Y + 3, so the turned 10 by 6 shape
							// covers toPt.Y to toPt.Y + 6, which is to.Top.
							endCapPoint = new Point(toPt.X - endCapSize.Width / 2, toPt.Y - (endCapSize.Height - endCapSize.Width) / 2);
							endAngle = 90;
						}
						else
						{
							toPt = new Point(middle.Left, to.Bottom + endCapSize.Width);
							// Same placement mirrored below the target, anchored on to.Bottom.
							endCapPoint = new Point(toPt.X - endCapSize.Width / 2, to.Bottom - (endCapSize.Height - endCapSize.Width) / 2);
							endAngle = -90;
						}
					}
				}
			}
		}

		/// <summary>
		/// Rotates about the element's center.
		/// </summary>
		private void InitializeRotation(FrameworkElement element, double angle, Size elementSize)
		{
			this.InitializeRotation(element, angle, elementSize, new Point(elementSize.Width / 2, elementSize.Height / 2));
		}
		/// <summary>
		/// Reuses an existing RotateTransform; any other render transform is replaced by a new
		/// RotateTransform. A null element is ignored.
		/// </summary>
		private void InitializeRotation(FrameworkElement element, double angle, Size elementSize, Point centerPoint)
		{
			if (element != null)
			{
				RotateTransform rotateTransform = element.RenderTransform as RotateTransform;
				if (rotateTransform == null)
				{
					element.RenderTransform = rotateTransform = new RotateTransform();
				}

				rotateTransform.CenterX = centerPoint.X;
				rotateTransform.CenterY = centerPoint.Y;
				rotateTransform.Angle = angle;
			}
		}
		/// <summary>
		/// Tests whether the vertical ranges overlap by a positive height. The probe takes to's
		/// horizontal span with from's vertical span, so only the rows matter. Example: from at Y 0
		/// to 20 and to at Y 20 to 40 touch only at 20, so the result is false.
		/// </summary>
		private static bool IntersectsVertically(Rect from, Rect to)
		{
			// The mere presence of an intersected rect does not necessarily mean that the two rectangles intersect vertically enough to warrant a hard line. 

			var intersection = new Rect(to.X, from.Y, to.Width, from.Height);
			intersection.Intersect(to);
			return !intersection.IsEmpty && CoreUtilities.GreaterThan(intersection.Height, 0);
		}
		/// <summary>
		/// Y grows downward, so true means the start is at or above the end; equal heights count as
		/// above and route downward.
		/// </summary>
		private static bool IsAbove(Point fromPt, Point toPt)
		{
			return fromPt.Y <= toPt.Y;
		}

		/// <summary>
		/// Normalizes two corners into a rect with non-negative size; (10, 5) and (2, 8) give (2,
		/// 5, 8, 3).
		/// </summary>
		private static Rect RectFromPoints(Point point1, Point point2)
		{
			double left = Math.Min(point1.X, point2.X);
			double top = Math.Min(point1.Y, point2.Y);
			double width = Math.Abs(point2.X - point1.X);
			double height = Math.Abs(point2.Y - point1.Y);

			return new Rect(left, top, width, height);
		}

		/// <summary>
		/// The field is cleared before the element is removed from _panel, so the member is already
		/// null even if the removal throws.
		/// </summary>
		private void RemoveElement<T>(ref T member)
			where T : FrameworkElement
		{
			if (member != null)
			{
				T element = member;
				member = null;
				this._panel.Children.Remove(element);
			}
		}

		/// <summary>
		/// Takes the presenter off the panel and forgets the panel and line type; the next Measure
		/// that can show the link creates a fresh presenter through its creator.
		/// </summary>
		private void RemoveElements()
		{
			this.RemoveElement(ref this._presenter);

			this._panel = null;
			this._lineType = ProjectTaskDependencyLineType.None;
		}

		/// <summary>
		/// Rotates a point about the origin by degrees. With Y pointing down, a positive angle
		/// turns clockwise on screen: (1, 0) at 90 gives (0, 1).
		/// </summary>
		private static Point RotatePoint(double angle, Point pt)
		{
			double theta = angle * Math.PI / 180;

			var cos = Math.Cos(theta);
			var sin = Math.Sin(theta);

			return new Point(pt.X * cos - pt.Y * sin, pt.X * sin + pt.Y * cos);
		}

		/// <summary>
		/// The same geometry object moves to the target, and the source is left with no data.
		/// </summary>
		internal static void TransferPathData(Path targetPath, Path sourcePath)
		{
			// Rather than cloning the geometry, we'll just replace the geometry.

			Geometry data = sourcePath.Data;
			sourcePath.Data = null;
			targetPath.Data = data;
		}

		/// <summary>
		/// Squeezes a rect horizontally into screenRect while keeping its vertical span, so the
		/// link still meets the right row. A rect wholly to the left becomes 10 wide and ends at
		/// screenRect's left edge; one wholly to the right becomes 10 wide and starts at its right
		/// edge; any other keeps only its overlapping part. Example: with the screen at X 0 to 500,
		/// a rect at X 520 to 600 becomes X 500, width 10.
		/// </summary>
		private static void TryShiftLinkRect(Rect screenRect, ref Rect? rect)
		{
			if (rect == null)
				return;

			Rect theRect = rect.Value;

			if (theRect.Right <= screenRect.X)
			{
				theRect.X = screenRect.X - 10;
				theRect.Width = 10;
			}
			else if (theRect.Left >= screenRect.Right)
			{
				theRect.X = screenRect.Right;
				theRect.Width = 10;
			}
			else
			{
				Rect intersect = theRect;
				intersect.Intersect(screenRect);
				if (!intersect.IsEmpty)
				{
					theRect.X = intersect.X;
					theRect.Width = intersect.Width;
				}
			}
			rect = theRect;
		}


		#endregion //Methods
	}
}
