/*
 * Shows a drag preview while a task bar or a dependency link is being dragged in a Gantt timescale
 * area. The constructor subscribes to the drag manager, and a change of its DragInfo toggles
 * IsInDrag. IsInDrag in turn subscribes to the visible rows and timescale managers and invalidates
 * measure. MeasureOverride keeps at most one preview: either a cloned bar element added to the
 * panel or a TaskLinkGenerator, and it removes the other. ArrangeOverride then places the bar from
 * the row position and the target time, reusing the width stored during measure for resizes, and
 * lays the link generator over the whole area.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Infragistics;
using Infragistics.Controls.Primitives;
using Infragistics.Controls.Schedules;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Generator for the drag layer.
	/// </summary>
	internal class GanttDragLayerGenerator : LayerContentGenerator<TimescaleAreaBase>
	{
		#region Member Variables

		/// <summary>
		/// Changed only through IsInDrag. MeasureOverride reads it to decide whether DragInfo
		/// applies at all; while it is false, both previews are removed.
		/// </summary>
		private bool										_isInDrag;
		/// <summary>
		/// Created lazily by the bar overload of MeasureOverride and kept as a child of Panel until
		/// RemoveBarElement clears it.
		/// </summary>
		private GanttTaskPresenterBase						_draggedBarElement;
		/// <summary>
		/// Created lazily by the link overload of MeasureOverride and dropped by RemoveLinkElement.
		/// </summary>
		private TaskLinkGenerator							_linkGenerator;
		/// <summary>
		/// One listener serves the drag manager and, while a drag is active, the visible rows and
		/// timescale managers. Every notification lands in OnSubObjectPropertyChanged.
		/// </summary>
		private PropertyChangeListener<GanttDragLayerGenerator> _itemsListener;

		
		// Keeps track of the last size used to measure the dragged bar.
		//
		private Size _lastBarMeasureSize;

		#endregion Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="GanttDragLayerGenerator"/>.
		/// </summary>
		/// <param name="ganttArea">The <see cref="GanttTimescaleArea"/> that owns this generator.</param>
		/// <param name="layerInfo">The <see cref="ElementLayerInfo"/> instance of the layer corresponding to this generator.</param>
		public GanttDragLayerGenerator( GanttTimescaleArea ganttArea, ElementLayerInfo layerInfo )
			: base( ganttArea, layerInfo )
		{
			// The drag manager is observed from the start, because its DragInfo notification is
			// what switches IsInDrag on.
			_itemsListener	= new PropertyChangeListener<GanttDragLayerGenerator>( this, OnSubObjectPropertyChanged, false );
			ganttArea.DragManager.AddListener( _itemsListener, true );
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
			// Starts as the full final rectangle and is widened by the bar and link bounds.
			Rect result = new Rect( 0, 0, finalSize.Width, finalSize.Height );

			if ( _draggedBarElement != null )
			{
				GanttTimescaleArea gantt = Gantt;
				IProjectTask task = _draggedBarElement.Task;

				// get the y for the row
				VisibleRowsManager visibleRows = gantt.VisibleRowsManager;
				// When the row is not positioned or there is no target time, the bar is moved out
				// of view rather than left where it was.
				ItemPosition? rowPos = visibleRows.GetRowPosition( task );

				// get the x for the task's target time
				if ( rowPos.HasValue && gantt.DragManager.TargetDateTime.HasValue )
				{
					var projTimeZone		= task.Project.CalculationTimeZoneToken;
					DateTime? dragToTarget	= gantt.DragManager.TargetDateTime;

					// A bar element only exists after a measure with a TaskBarDragOperationInfo,
					// so DragInfo is expected to be that type here.
					GanttTaskBarDragManager.TaskBarDragOperationInfo dragInfo = gantt.DragManager.DragInfo as GanttTaskBarDragManager.TaskBarDragOperationInfo;
					TimeZoneToken localTimeZoneToken = dragInfo.LocalTimeZoneToken;
					double elementExtent = dragInfo.SourceElementExtent;

					ItemPosition? barPos = null;

					// With the target at x=300 and an extent of 80, MoveFinishOnly spans 220..300
					// so the right edge follows the pointer. MoveStartOnly spans 300..380.
					switch ( dragInfo.DragTypeInternal )
					{
						case GanttTaskBarDragOperation.MoveFinishOnly:
							barPos = gantt.GetPosition( new DateRange( dragToTarget.Value ), 0, true );
							barPos = new ItemPosition( barPos.Value.Start - elementExtent, elementExtent );
							break;
						default:
						// Any other drag type is treated like MoveStartOnly: the left edge sits at
						// the target and the original width is kept.
						case GanttTaskBarDragOperation.MoveStartOnly:
							barPos = gantt.GetPosition( new DateRange( dragToTarget.Value ), 0, true );
							barPos = new ItemPosition( barPos.Value.Start, elementExtent );
							break;
						// The bar keeps the task's own primary range; only the progress drawn
						// inside it changes.
						case GanttTaskBarDragOperation.ChangePercentComplete:
							{
								DateRange ?barRange = GanttTaskBarGeneratorBase.GetPrimaryBarRange( task, localTimeZoneToken, gantt );
								barPos = gantt.GetPosition( barRange.Value, 0, true );
							}
							break;
						// The end is replaced by the target time. The width comes from
						// _lastBarMeasureSize, so the arranged width matches the size the element
						// was measured with.
						case GanttTaskBarDragOperation.ResizeTask:
							{
								DateRange ?barRange = GanttTaskBarGeneratorBase.GetPrimaryBarRange( task, localTimeZoneToken, gantt );
								barRange = new DateRange( barRange.Value.Start, dragToTarget.Value );
								barPos = gantt.GetPosition( barRange.Value, 0, true );
								barPos = new ItemPosition( barPos.Value.Start, _lastBarMeasureSize.Width );
							}
							break;
					}

					// The x and width come from the timescale, the y and height from the task's
					// row.
					Rect barRect = new Rect( barPos.Value.Start, rowPos.Value.Start, barPos.Value.Extent, rowPos.Value.Extent );
					_draggedBarElement.Arrange( barRect );
					result.Union( barRect );
				}
				else
				{
					PanelHelper.ArrangeOutOfView( _draggedBarElement );
				}
			}

			if ( _linkGenerator != null )
			{
				// The link preview is arranged across the whole area, and its bounds are merged
				// into the result.
				Rect linkBounds = _linkGenerator.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
				result = ProjectUtilities.Union(linkBounds, result);
			}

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
			// The returned size stays empty; only the preview elements themselves are measured.
			Size result = new Size();

			GanttTimescaleArea gantt = Gantt;
			// When not in a drag, dragInfo is null even if the manager still holds one, so the
			// final branch removes both previews.
			GanttTaskBarDragManager.DragOperationInfoBase dragInfo = _isInDrag ? gantt.DragManager.DragInfo : null;

			if ( dragInfo is GanttTaskBarDragManager.TaskBarDragOperationInfo )
			{
				// Only one kind of preview exists at a time, so the link preview is removed before
				// measuring the bar.
				RemoveLinkElement();
				MeasureOverride( dragInfo as GanttTaskBarDragManager.TaskBarDragOperationInfo );
			}
			else if ( dragInfo is GanttTaskBarDragManager.TaskLinkDragOperationInfo )
			{
				RemoveBarElement();
				MeasureOverride( dragInfo as GanttTaskBarDragManager.TaskLinkDragOperationInfo, availableSize );
			}
			else
			{
				RemoveBarElement();
				RemoveLinkElement();
			}

			return result;
		}

		private void MeasureOverride( GanttTaskBarDragManager.TaskLinkDragOperationInfo dragInfo, Size availableSize )
		{
			GanttTimescaleArea gantt = Gantt;
			var dragManager = gantt.DragManager;

			var targetDependency = dragManager.TargetDependency;

			// The generator is created on the first measure of a link drag and reused until
			// RemoveLinkElement.
			if ( _linkGenerator == null )
				_linkGenerator = new TaskLinkGenerator( this );

			// When the pointer is over a target dependency, that dependency is drawn. Otherwise a
			// line runs from the source task to the pointer, converted into panel coordinates.
			if ( targetDependency != null )
			{
				_linkGenerator.Measure(availableSize, gantt.TaskDependencyLineType, targetDependency, this.CreateLinkElement);
			}
			else
			{
				// Use the visual tree because elements between the panel and gantt may affect the coordinate system.
				//
				Point targetPoint = gantt.TransformToVisual(this.Panel).Transform(dragManager.TargetPoint);

				// DragType Start anchors the line at the task's start; any other value anchors it
				// at the finish.
				_linkGenerator.Measure( availableSize, gantt.TaskDependencyLineType, dragInfo.SourceTask as ProjectTask,
					dragInfo.DragType == GanttTaskDependencyDragAreaType.Start, targetPoint, this.CreateLinkElement );
			}
		}

		private void MeasureOverride( GanttTaskBarDragManager.TaskBarDragOperationInfo dragInfo )
		{
			GanttTimescaleArea gantt = Gantt;
			var dragManager = gantt.DragManager;

			IProjectTask task = dragInfo.SourceTask;
			Size barSize;
			// Captured before the element is created, so the minimum heights are copied only on
			// the first measure.
			bool isNewElement = _draggedBarElement == null;

			if ( _draggedBarElement == null )
			{
				GanttTaskPresenterBase copyElement = dragInfo.SourceElement;

				// A percent-complete drag needs a progress presenter. If the source is not one, a
				// new one is built from its task, states and bar height; otherwise the source is
				// cloned.
				if ( dragInfo.DragTypeInternal == GanttTaskBarDragOperation.ChangePercentComplete && !( copyElement is GanttTaskProgressPresenter ) )
				{
					_draggedBarElement = new GanttTaskProgressPresenter()
					{
						Task = task,
						TaskStates = copyElement.TaskStates,
						BarHeight = copyElement.BarHeight,
					};
				}
				else
					_draggedBarElement = copyElement.CloneForDragOperation();

				// don't forget to initialize it with some settings from the original

				_draggedBarElement.IsHitTestVisible		= false;
				// Adornments are collapsed and the element is marked as a preview. The line above
				// keeps it from taking hit tests during the drag.
				_draggedBarElement.TaskAdornmentVisibility = System.Windows.Visibility.Collapsed;
				_draggedBarElement.IsDragPreview		= true;

				// The last measured size of the preview is the default; only the percent-complete
				// and resize cases replace its width.
				barSize = _draggedBarElement.LastMeasureSize;

				Panel.Children.Add(_draggedBarElement);
			}
			else
			{
				barSize = _draggedBarElement.LastMeasureSize;
			}

			GanttTaskBarDragOperation dragType = dragInfo.DragTypeInternal;

			switch ( dragType )
			{
				case GanttTaskBarDragOperation.ChangePercentComplete:
				{
					// The target time is in the drag's local zone and is converted to UTC. Without
					// a target, the task's current CompleteThrough is used instead.
					DateTime? completeThrough = dragManager.TargetDateTime;

					if ( completeThrough.HasValue )
						completeThrough = ScheduleUtilities.ConvertToUtc( dragInfo.LocalTimeZoneToken, completeThrough.Value );
					else
					{
						completeThrough = task.CompleteThrough;
					}

					// set the progress
					DateTime? barStart = task.ActualStart ?? task.CalculatedStart;

					// Without any complete-through value there is nothing to draw. The preview is
					// removed, and the null check below skips measuring it.
					if (!completeThrough.HasValue)
					{
						this.RemoveBarElement();
						break;
					}

					// Progress is drawn from the actual start, or from the calculated start when
					// there is no actual start.
					TypeSpecificTaskBarGenerator.InitializeProgressPresenter( _draggedBarElement as GanttTaskProgressPresenter, gantt, dragInfo.LocalTimeZoneToken, barStart, completeThrough.Value, false );

					// determine the size based on the dates
					DateRange? barRange = GanttTaskBarGeneratorBase.GetPrimaryBarRange( task, dragInfo.LocalTimeZoneToken, gantt );
					// If the range cannot be positioned, the preview is removed rather than
					// measured at a stale width.
					ItemPosition? pos = barRange != null ? gantt.GetPosition( barRange.Value, 3, true ) : null;

					if ( pos != null )
						barSize.Width = pos.Value.Extent;
					else
					{
						this.RemoveBarElement();
					}
					break;
				}
				case GanttTaskBarDragOperation.ResizeTask:
				{
					DateRange? barRange = GanttTaskBarGeneratorBase.GetPrimaryBarRange( task, dragInfo.LocalTimeZoneToken, gantt );
					
					// adjust the end of the primary bar to be the place on which the mouse was dropped
					if ( barRange != null && dragManager.TargetDateTime != null )
					{
						// The primary bar keeps its start, and its end follows the pointer's
						// target time.
						barRange = new DateRange( barRange.Value.Start, dragManager.TargetDateTime.Value );
					}

					ItemPosition ?barPos = barRange != null ? gantt.GetPosition( barRange.Value, 3, true ) : null;

					if ( barPos != null )
						barSize.Width = barPos.Value.Extent;
					else
					{
						this.RemoveBarElement();
					}

					break;
				}
	
	
			}

			// the last thing we do is update the draggedElement based on the size
			if ( _draggedBarElement != null )
			{
				// We need to keep track of the last barSize so we can then later use it if needed to override the size.
				//
				_lastBarMeasureSize = barSize;

				// The size was just stored in _lastBarMeasureSize, and ArrangeOverride reuses it
				// for resize drags.
				_draggedBarElement.Measure( barSize );

				// On first creation the source's minimum heights are copied, then the element is
				// measured again so the copied values take effect.
				if ( isNewElement )
				{
					GanttTaskContentPositionInfo srcInfo = dragInfo.SourceElement.PositionInfo;
					GanttTaskContentPositionInfo destInfo = _draggedBarElement.PositionInfo;

					if ( srcInfo != null && destInfo != null )
					{
						destInfo.MinHeightTop		= srcInfo.MinHeightTop;
						destInfo.MinHeightBottom	= srcInfo.MinHeightBottom;
						destInfo.MinHeightMiddle	= srcInfo.MinHeightMiddle; 
						_draggedBarElement.Measure( barSize );
					}
				}
			}
		}

		#endregion // MeasureOverride

		#region OnUnloaded
		/// <summary>
		/// Method invoked when removed from the visual tree.
		/// </summary>
		protected internal override void OnUnloaded()
		{
			// don't reset the IsInDrag check because while dragging the area can get removed
		}

		#endregion // OnUnloaded

		#endregion Base class overrides

		#region Properties

		#region Gantt
		/// <summary>
		/// Null if the owning control is not a GanttTimescaleArea.
		/// </summary>
		private GanttTimescaleArea Gantt
		{
			get { return this.Control as GanttTimescaleArea; }
		}
		#endregion // Gantt

		#region IsInDrag
		private bool IsInDrag
		{
			get { return _isInDrag; }
			set
			{
				// Listeners are added or removed only on an actual change, so no duplicate
				// subscriptions arise.
				if ( value != _isInDrag )
				{
					_isInDrag = value;

					ISupportPropertyChangeNotifications visibleRowsManager	= Gantt.VisibleRowsManager;
					ISupportPropertyChangeNotifications timescale			= Gantt.TimescaleManager;

					if ( value )
					{
						visibleRowsManager.AddListener( _itemsListener, true );
						timescale.AddListener( this._itemsListener, true );
					}
					else
					{
						visibleRowsManager.RemoveListener( _itemsListener );
						timescale.RemoveListener( this._itemsListener );
					}

					// Forces a measure that creates the preview or tears it down.
					this.InvalidateMeasure();
				}
			}
		}
		#endregion // IsInDrag

		#endregion Properties

		#region Methods

		#region CreateLinkElement
		/// <summary>
		/// Passed to the link generator as the factory for its preview dependency elements.
		/// </summary>
		GanttTaskDependencyPresenter CreateLinkElement()
		{
			return new GanttTaskDependencyPresenter()
			{
				IsDragPreview = true,
			};
		}
		#endregion // CreateLinkElement

		#region OnSubObjectPropertyChanged
		private void OnSubObjectPropertyChanged( object dataItem, string propertyName, object extraInfo )
		{
			if ( dataItem is GanttTaskBarDragManager )
			{
				var dragManager			= dataItem as GanttTaskBarDragManager;

				switch ( propertyName )
				{
					case "DragInfo":
						// A non-null DragInfo means a drag is in progress.
						IsInDrag = dragManager.DragInfo != null;
						break;
					// TargetDateTime only affects bar drags; TargetDependency and TargetPoint only
					// affect link drags.
					case "TargetDateTime":
						if ( dragManager.DragInfo is GanttTaskBarDragManager.TaskBarDragOperationInfo )
							InvalidateMeasure();
						break;
					case "TargetDependency":
					case "TargetPoint":
						if (dragManager.DragInfo is GanttTaskBarDragManager.TaskLinkDragOperationInfo)
							InvalidateMeasure();
						break;
				}
			}
			else if ( dataItem is GanttRow )
			{
				// A row move changes the y at which the bar preview must be placed.
				if ( propertyName == "Position" )
					this.InvalidateMeasure();
			}
			else if ( dataItem is System.Collections.Generic.IList<GanttRow> )
			{
				// Added or removed rows can shift the dragged task's row.
				if ( extraInfo is System.Collections.Specialized.NotifyCollectionChangedEventArgs )
					this.InvalidateMeasure();
			}
			else if ( dataItem is TimescaleManager )
			{
				// Scrolling or zooming the timescale changes the x positions computed from the
				// dates.
				if ( propertyName == "VisibleDateRange" )
				{
					this.InvalidateMeasure();
				}
			}
		}
		#endregion // OnSubObjectPropertyChanged

        // Static wrapper used by the property change listener
        private static void OnSubObjectPropertyChanged(GanttDragLayerGenerator owner, object dataItem, string propertyName, object extraInfo)
        {
            owner.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
        }

		#region RemoveBarElement
		private void RemoveBarElement()
		{
			var bar = _draggedBarElement;
			if (bar != null)
			{
				// The field is cleared before the element leaves the panel, so the next bar
				// measure builds a fresh clone.
				_draggedBarElement = null;

				Panel.Children.Remove(bar);
			}
		}
		#endregion // RemoveBarElement

		#region RemoveLinkElement
		private void RemoveLinkElement()
		{
			if (_linkGenerator != null)
			{
				var generator = _linkGenerator;
				// The field is cleared first, and OnRemoved is then called on the detached
				// generator.
				_linkGenerator = null;

				generator.OnRemoved();
			}
		}
		#endregion // RemoveLinkElement

		#endregion Methods
	}
}
