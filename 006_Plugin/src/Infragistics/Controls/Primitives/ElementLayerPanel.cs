using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Collections;
using Infragistics.Controls.Editors;

namespace Infragistics.Controls.Primitives
{
	#region ElementLayerContainer<TControl> class

	/// <summary>
	/// Internal panel used to arrange the ElementLayer panels according to the PositionOrder for those panels.
	/// </summary>
	/// <typeparam name="TControl">The type of control to which the panels apply.</typeparam>
	internal class ElementLayerContainer<TControl> : Panel where TControl : class
	{
		#region Member Variables

		private WeakList<UIElement> _lastVerifiedChildren;
		private WeakList<UIElement> _measureOrderChildren;

		#endregion //Member Variables

		#region Constructor
		internal ElementLayerContainer()
		{
			_lastVerifiedChildren = new WeakList<UIElement>();
			_measureOrderChildren = new WeakList<UIElement>();
		}
		#endregion //Constructor

		#region Base class overrides

		protected override Size ArrangeOverride(Size finalSize)
		{
			Rect totalRect = new Rect(0, 0, finalSize.Width, finalSize.Height);

			foreach (UIElement item in base.Children)
			{
				// Every layer gets the whole area, so the layers stack on top of one another.
				item.Arrange(totalRect);
			}

			return finalSize;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size result = new Size();
			// The measure order is rebuilt only when the children differ from the snapshot taken
			// at the last rebuild; otherwise the cached order is reused.
			if (CoreUtilities.AreEqual(_lastVerifiedChildren, new CoreUtilities.TypedList<UIElement>(base.Children)) == false)
				this.BuildMeasureOrderChildren();

			foreach (UIElement child in _measureOrderChildren)
			{
				child.Measure(availableSize);
				var desiredSize = child.DesiredSize;
				// Because the layers overlap, the desired size is the largest child, not the sum
				// of the children.
				result.Width = Math.Max(result.Width, desiredSize.Width);
				result.Height = Math.Max(result.Height, desiredSize.Height);
			}

			return result;
		}

		#endregion //Base class overrides

		#region Methods

		#region Private

		private void BuildMeasureOrderChildren()
		{
			_lastVerifiedChildren.Clear();
			_measureOrderChildren.Clear();

			// create two lists - one of position order information we'll feed to
			// the sorter while the second will maintain the position information
			// which we'll pass to the sorter. if successful, we'll use the
			// update the latter to use the information from the former
			List<ISupportPositioning> sortPositionList = new List<ISupportPositioning>();
			List<ISupportPositioning> originalPositionList = new List<ISupportPositioning>();

			Dictionary<ISupportPositioning, UIElement> lookup = new Dictionary<ISupportPositioning, UIElement>();

			foreach (UIElement child in base.Children)
			{
				_lastVerifiedChildren.Add(child);

				ElementLayerPanel<TControl> panel = child as ElementLayerPanel<TControl>;
				// Children that are not layer panels get their own EmptySortPosition instance, so
				// each one is a distinct dictionary key and still gets measured.
				ISupportPositioning sortPosition = panel == null ? new EmptySortPosition() : panel.LayerInfo.MeasureOrderPositioning;
				sortPositionList.Add(sortPosition);
				originalPositionList.Add(sortPosition);
				lookup[sortPosition] = child;
			}

			bool successful;
			PositionSorter.Sort(sortPositionList, out successful, new DefaultMeasureComparer(originalPositionList));

			// If the positioning sort fails, children are measured in their plain Children order.
			if (successful == false)
				sortPositionList = originalPositionList;

			// The measure order is the sorted order. The dictionary maps each sort position back
			// to the child it came from.
			foreach (ISupportPositioning sortPosition in sortPositionList)
			{
				_measureOrderChildren.Add(lookup[sortPosition]);
			}
		}

		#endregion //Private

		#endregion //Methods

		#region DefaultMeasureComparer class
		private class DefaultMeasureComparer : IComparer<ISupportPositioning>
		{
			private IList<ISupportPositioning> _originalOrderList;
			internal DefaultMeasureComparer(IList<ISupportPositioning> originalOrder)
			{
				_originalOrderList = originalOrder;
			}


			public int Compare(ISupportPositioning x, ISupportPositioning y)
			{
				// This is a reference check, so an item compared with itself returns zero without
				// any lookups.
				if (x == y)
					return 0;

				bool xHasUnsortedItems = CoreUtilities.HasItems(x.After) || CoreUtilities.HasItems(x.Before);
				bool yHasUnsortedItems = CoreUtilities.HasItems(y.After) || CoreUtilities.HasItems(y.Before);

				// if either one has items without a specified order, put that
				// one at the end of the sorted list
				if (xHasUnsortedItems != yHasUnsortedItems)
					return yHasUnsortedItems.CompareTo(xHasUnsortedItems);

				// Ties fall back to each item's index in the child order, keeping the order
				// stable. Each IndexOf call is a linear scan.
				return _originalOrderList.IndexOf(x).CompareTo(_originalOrderList.IndexOf(y));
			}
		}
		#endregion //DefaultMeasureComparer class

		#region EmptySortPosition class
		/// <summary>
		/// This has no Before or After entries, so the comparer places it only by its child index.
		/// </summary>
		private class EmptySortPosition : ISupportPositioning
		{
			public IEnumerable<string> After
			{
				get { return null; }
			}

			public IEnumerable<string> Before
			{
				get { return null; }
			}

			public string Key
			{
				get { return string.Empty; }
			}
		}
		#endregion //EmptySortPosition class
	}
	#endregion //ElementLayerContainer<TControl> class

	#region ElementLayerPanel<TControl> class

	/// <summary>
	/// Content panel for a specific ElementLayer.
	/// </summary>
	/// <typeparam name="TControl">The type of control to which the panel applies.</typeparam>
	internal class ElementLayerPanel<TControl> : Panel where TControl : class
	{
		#region Member Variables

		private ElementLayerInfo _layerInfo;
		private List<LayerContentGenerator<TControl>> _generators;
		#endregion //Member Variables

		#region Constructor
		internal ElementLayerPanel(ElementLayerInfo layerInfo)
		{
			CoreUtilities.ValidateNotNull(layerInfo);
			_layerInfo = layerInfo;
			_generators = new List<LayerContentGenerator<TControl>>();
		} 
		#endregion //Constructor

		#region Base class overrides
		protected override Size ArrangeOverride(Size finalSize)
		{
			// The result starts at the final size and only grows. A generator that uses space
			// outside it enlarges the returned size.
			Rect occupiedRect = new Rect(0, 0, finalSize.Width, finalSize.Height);
			foreach (LayerContentGenerator<TControl> generator in _generators)
			{
				Rect rectUsed = generator.ArrangeOverride(finalSize);
				occupiedRect.Union(rectUsed);
			}

			// we want the size used so that we use make the item presenter header ignore the widths of the
			// element layer panels
			return new Size(occupiedRect.Width, occupiedRect.Height);
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			Size result = new Size();
			foreach (LayerContentGenerator<TControl> generator in _generators)
			{
				Size used = generator.MeasureOverride(availableSize);
				result.Width = Math.Max(result.Width, used.Width);
				result.Height = Math.Max(result.Height, used.Height);
			}

			return result;
		}

		#endregion //Base class overrides

		#region Properties

		#region LayerInfo

		internal ElementLayerInfo LayerInfo
		{
			get { return _layerInfo; }
		}
		#endregion //LayerInfo
		#endregion //Properties

		#region Methods

		#region Internal

		#region AddGenerator
		internal void AddGenerator(LayerContentGenerator<TControl> generator)
		{
			_generators.Add(generator);
			// The new generator contributes nothing until the next measure pass.
			this.InvalidateMeasure();
		}
		#endregion //AddGenerator

		#endregion //Internal

		#endregion //Methods
	}
	#endregion //ElementLayerPanel<TControl> class
}
