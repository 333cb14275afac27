using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Controls.Primitives;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;
namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// Determines how <see cref="GanttRowPresenter"/> objects are to be created and parented to the GanttArea broken up into rows.
	/// </summary>
	internal class GanttRowBackgroundGenerator : LayerContentGenerator<TimescaleAreaBase>
	{
		#region Member Variables

		private PropertyChangeListener<GanttRowBackgroundGenerator> _itemsListener;
		private RecyclingListWrapper<GanttRow, GanttRowPresenter> _items;
		#endregion Member Variables

		#region Constructor
		public GanttRowBackgroundGenerator(GanttTimescaleArea ganttArea, ElementLayerInfo layerInfo)
			: base(ganttArea, layerInfo)
		{
			_itemsListener = new PropertyChangeListener<GanttRowBackgroundGenerator>(this, OnSubObjectPropertyChanged, false);
			ganttArea.VisibleRowsManager.VisibleRows.AddListener(_itemsListener, true);
			_items = new RecyclingListWrapper<GanttRow, GanttRowPresenter>(null, this.AttachContainer, this.DetachContainer);
			_items.Initialize(ganttArea.VisibleRowsManager.VisibleRows);
			ganttArea.AddListener(_itemsListener, true);
		}
		#endregion Constructor

		#region Methods

		#region Public Methods

		#region ArrangeOverride
		/// <summary>
		/// Positions the row presenters and determines the size they occupy.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected internal override Rect ArrangeOverride(Size finalSize)
		{
			Rect aggregateRect = new Rect(0, 0, finalSize.Width, finalSize.Height);

			Rect elemRect = new Rect(0, 0, finalSize.Width, 0);

			IProjectTask taskRowUnderMouse = ((GanttTimescaleArea)this.Control).TaskRowUnderMouse;

			for (int i = _items.Count - 1; i >= 0; i--)
			{
				// Get the corresponding presenter. It may have been created this layout pass.
				ISupportRecycling recyclingElement = _items[i];
				FrameworkElement elem = recyclingElement.AttachedElement;

				if (null != elem)
				{
					GanttRow gr = _items.GetItem(i);
					gr.IsMouseOver = gr.Task == taskRowUnderMouse;
					if (gr.Position != null)
					{
						ItemPosition elemPos = (ItemPosition)gr.Position;
						elemRect.Y = elemPos.Start;
						elemRect.Height = elemPos.Extent;
					}
					else
						// This should never happen...
						elemRect.Height = elem.DesiredSize.Height;

					elem.Arrange(elemRect);
					aggregateRect.Union(elemRect);
					elemRect.Y += elemRect.Height;
				}
			}

			PanelHelper.ArrangeReleasedElements(this.Panel);

			return aggregateRect;
		}
		#endregion //ArrangeOverride

		#region MeasureOverride

		/// <summary>
		/// Measures the row presenters of the visible rows.
		/// </summary>
		/// <param name="availableSize">The size available to the presenters.</param>
		/// <returns>An empty size.</returns>
		protected internal override Size MeasureOverride(Size availableSize)
		{
			Size desiredSize = availableSize;

			IProjectTask taskRowUnderMouse = ((GanttTimescaleArea)this.Control).TaskRowUnderMouse;

			for (int i = _items.Count - 1; i >= 0; i--)
			{
				// Get the corresponding presenter. It may have been created this layout pass.
				ISupportRecycling recyclingElement = _items[i];
				FrameworkElement elem = recyclingElement.AttachedElement;

				if (null == elem)
				{
					RecyclingManager.Manager.AttachElement(recyclingElement, this.Panel);
					elem = recyclingElement.AttachedElement;
				}

				if (elem.Visibility != Visibility.Collapsed)
				{
					GanttRow gr = _items.GetItem(i);
					gr.IsMouseOver = gr.Task == taskRowUnderMouse;
					ItemPosition? elemPos = _items.GetItem(i).Position;
					desiredSize.Height = elemPos == null ? double.PositiveInfinity : elemPos.Value.Extent;
					elem.Measure(desiredSize);
				}
			}
			return new Size();
		}
		#endregion //MeasureOverride

		#region OnUnloaded

		/// <summary>
		/// Releases all the child elements.
		/// </summary>
		protected internal override void OnUnloaded()
		{
			GanttTimescaleArea ganttArea = (GanttTimescaleArea)this.Control;
			ganttArea.VisibleRowsManager.VisibleRows.RemoveListener(_itemsListener);
			_items.Initialize(new GanttRow[] { });
			ganttArea.RemoveListener(_itemsListener);
		}



		#endregion //OnUnloaded

		#endregion Public Methods

		#region Private Methods
		private bool AttachContainer(GanttRowPresenter presenter, GanttRow data)
		{
			presenter.Row = data;
			return false;
		}

		private void DetachContainer(GanttRowPresenter presenter, GanttRow data)
		{
			presenter.Row = null;
		}

		private void OnSubObjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			if (dataItem is GanttRow && propertyName == "Position")
			{
				this.InvalidateMeasure();
			}
			else if (dataItem is IList<GanttRow> && extraInfo is System.Collections.Specialized.NotifyCollectionChangedEventArgs)
			{
				this.InvalidateMeasure();
			}
			else if (dataItem is GanttTimescaleArea && propertyName == "TaskRowUnderMouse")
			{
				this.InvalidateArrange();
			}
		}
		private static void OnSubObjectPropertyChanged(GanttRowBackgroundGenerator owner, object dataItem, string propertyName, object extraInfo)
		{
			owner.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
		}

		#endregion //Private Methods

		#endregion Methods
	}

	/// <summary>
	/// Creates a GanttRowBackgroundGenerator when the presenter passed to the
	/// CreateContentGenerator method is a GanttTimescaleArea
	/// </summary>
	internal class GanttRowBackgroundGeneratorProvider : LayerContentGeneratorProvider<TimescaleAreaBase>
	{
		/// <summary>
		/// Overridden to create a GanttRowBackgroundGenerator only for GanttTimescaleArea presenters.
		/// </summary>
		/// <param name="presenter">The presenter for the generator.</param>
		/// <returns>A GanttRowBackgroundGenerator instance</returns>
		public override LayerContentGenerator<TimescaleAreaBase> CreateContentGenerator(TimescaleAreaBase presenter)
		{
			GanttTimescaleArea ganttArea = presenter as GanttTimescaleArea;
			if (null == ganttArea)
				throw new NotSupportedException(string.Format("The generator is only supported for a '{0}'.", typeof(GanttTimescaleArea).Name));
			return new GanttRowBackgroundGenerator(ganttArea, PredefinedGanttLayers.GanttRows);
		}
	}
}
