using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// A custom <see cref="Panel"/> implementation for hosting the a <see cref="GanttBar"/> content and the shapes bound to its start end end.
	/// </summary>
	public class GanttTaskContentPanel : Panel
	{
		#region Member Variables

		private Thickness _adornerExtents;
		private PropertyChangeListener<GanttTaskContentPanel> _listener;
		private GanttTaskContentPositionInfo _positionInfo;

		#endregion // Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="GanttTaskContentPanel"/> class.
		/// </summary>
		public GanttTaskContentPanel()
		{
			_listener = new PropertyChangeListener<GanttTaskContentPanel>(this, new Action<GanttTaskContentPanel, object, string, object>(OnSubObjectPropertyChanged), false);
			_positionInfo = new GanttTaskContentPositionInfo();
			_positionInfo.AddListener(_listener, false);
		}

		#endregion // Constructor

		#region AdornerLocation

		/// <summary>
		/// Identifies the Attached <see cref="AdornerLocation"/> dependency property
		/// </summary>
		/// <seealso cref="GetAdornerLocation"/>
		/// <seealso cref="SetAdornerLocation"/>
		public static readonly DependencyProperty AdornerLocationProperty = DependencyPropertyUtilities.RegisterAttached("AdornerLocation",
			typeof(GanttTaskBarAdornerLocation?), typeof(GanttTaskContentPanel),
			DependencyPropertyUtilities.CreateMetadata(null, OnAdornerLocationChanged));

		private static void OnAdornerLocationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			UIElement element = d as UIElement;

			GanttTaskContentPanel panel = element != null ? VisualTreeHelper.GetParent(element) as GanttTaskContentPanel : null;
			if (panel != null)
				panel.InvalidateMeasure();
		}


		/// <summary>
		/// Gets the value of the Attached <see cref="AdornerLocationProperty"/>
		/// </summary>
		/// <seealso cref="AdornerLocationProperty"/>
		/// <seealso cref="SetAdornerLocation"/>
		public static GanttTaskBarAdornerLocation? GetAdornerLocation(DependencyObject d)
		{
			return (GanttTaskBarAdornerLocation?)d.GetValue(AdornerLocationProperty);
		}


		/// <summary>
		/// Sets the value of the Attached <see cref="AdornerLocationProperty"/>
		/// </summary>
		/// <seealso cref="AdornerLocationProperty"/>
		/// <seealso cref="GetAdornerLocation"/>
		public static void SetAdornerLocation(DependencyObject d, GanttTaskBarAdornerLocation? value)
		{
			d.SetValue(AdornerLocationProperty, value);
		}


		#endregion AdornerLocation
		#region BarHeight

		/// <summary>
		/// Identifies the <see cref="BarHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty BarHeightProperty = DependencyPropertyUtilities.Register("BarHeight",
			typeof(double), typeof(GanttTaskContentPanel),
			DependencyPropertyUtilities.CreateMetadata(12.0, OnBarHeightChanged));

		private static void OnBarHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTaskContentPanel panel = (GanttTaskContentPanel)d;
			panel.InvalidateMeasure();
		}


		/// <summary>
		/// Gets or sets the height of the bar area, where it will be vertically centered.
		/// </summary>
		/// <remarks>
		/// <p class="body">Not also that the panel is capable of adding/adjust the height of its area to the largest 
		/// adorner 
		/// which is not centered if that value exceeds this height.</p>
		/// </remarks>
		/// <seealso cref="BarHeightProperty"/>
		public double BarHeight
		{
			get
			{
				return (double)this.GetValue(BarHeightProperty);
			}
			
			set
			{
				this.SetValue(BarHeightProperty, value);
			}
		}


		#endregion //BarHeight
		#region LeftShape

		/// <summary>
		/// Identifies the <see cref="LeftShape"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LeftShapeProperty = DependencyPropertyUtilities.Register("LeftShape",
			typeof(FrameworkElement), typeof(GanttTaskContentPanel),
			DependencyPropertyUtilities.CreateMetadata(null, OnShapePropertyChanged));

		/// <summary>
		/// Gets or sets the optional UI element used to represent the start of the <see cref="GanttBar"/>
		/// </summary>
		public FrameworkElement LeftShape
		{
			get
			{
				return (FrameworkElement)this.GetValue(LeftShapeProperty);
			}
			
			set
			{
				this.SetValue(LeftShapeProperty, value);
			}
		}


		#endregion // LeftShape
		#region LeftShapeAlignment

		/// <summary>
		/// Identifies the <see cref="LeftShapeAlignment"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LeftShapeAlignmentProperty = DependencyPropertyUtilities.Register("LeftShapeAlignment",
			typeof(GanttTaskBarShapeAlignment), typeof(GanttTaskContentPanel),
				DependencyPropertyUtilities.CreateMetadata(GanttTaskBarShapeAlignment.OverEdge, OnShapePropertyChanged ) );

		/// <summary>
		/// Gets or sets the alignment of <see cref="LeftShape"/> with the content area of the <see cref="GanttBar"/>
		/// </summary>
		public GanttTaskBarShapeAlignment LeftShapeAlignment
		{
			get
			{
				return (GanttTaskBarShapeAlignment)this.GetValue( LeftShapeAlignmentProperty); 
			}
			
			set
			{
				this.SetValue( LeftShapeAlignmentProperty, value);
			}
		}


		#endregion // LeftShapeAlignment
		#region RightShape

		/// <summary>
		/// Identifies the <see cref="RightShape"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RightShapeProperty = DependencyPropertyUtilities.Register("RightShape",
			typeof(FrameworkElement), typeof(GanttTaskContentPanel),
			DependencyPropertyUtilities.CreateMetadata(null, OnShapePropertyChanged));

		/// <summary>
		/// Gets or sets the optional UI element used to represent the end of the <see cref="GanttBar"/>
		/// </summary>
		public FrameworkElement RightShape
		{
			get
			{
				return (FrameworkElement)this.GetValue(RightShapeProperty);
			}
			
			set
			{
				this.SetValue(RightShapeProperty, value);
			}
		}


		#endregion // RightShape
		#region RightShapeAlignment

		/// <summary>
		/// Identifies the <see cref="RightShapeAlignment"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RightShapeAlignmentProperty = DependencyPropertyUtilities.Register("RightShapeAlignment",
			typeof(GanttTaskBarShapeAlignment), typeof(GanttTaskContentPanel),
				DependencyPropertyUtilities.CreateMetadata(GanttTaskBarShapeAlignment.OverEdge, OnShapePropertyChanged));

		/// <summary>
		/// Gets or sets the alignment of <see cref="RightShape"/> with the content area of the <see cref="GanttBar"/>
		/// </summary>
		public GanttTaskBarShapeAlignment RightShapeAlignment
		{
			get
			{
				return (GanttTaskBarShapeAlignment)this.GetValue(RightShapeAlignmentProperty);
			}
			
			set
			{
				this.SetValue(RightShapeAlignmentProperty, value);
			}
		}


		#endregion // RightShapeAlignment
		#region PositionInfo

		internal GanttTaskContentPositionInfo PositionInfo
		{
			get { return _positionInfo; }
		}

		#endregion // PositionInfo
		#region Methods

		#region OnShapePropertyChanged
		private static void OnShapePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			GanttTaskContentPanel panel = (GanttTaskContentPanel)d;

			if (e.Property == LeftShapeProperty || e.Property == RightShapeProperty)
			{
				if (null != e.OldValue)
					panel.Children.Remove(e.OldValue as UIElement);

				if (null != e.NewValue)
					panel.Children.Add(e.NewValue as UIElement);
			}

			panel.InvalidateMeasure();
		}
		#endregion // OnShapePropertyChanged

		#region OnSubObjectPropertyChanged
		private void OnSubObjectPropertyChanged(object dataItem, string propertyName, object extraInfo)
		{
			if (dataItem == _positionInfo)
			{
				switch (propertyName)
				{
					case "MinHeightTop":
					case "MinHeightBottom":
					case "MinHeightMiddle":
						this.InvalidateArrange();
						break;
				}
			}
		}

		private static void OnSubObjectPropertyChanged(GanttTaskContentPanel owner, object dataItem, string propertyName, object extraInfo)
		{
			owner.OnSubObjectPropertyChanged(dataItem, propertyName, extraInfo);
		}
		#endregion // OnSubObjectPropertyChanged

		#endregion // Methods

		#region Base Class Overrides

		#region ArrangeOverride
		/// <summary>
		/// Positions child elements and determines a size for a System.Windows.Controls.Panel derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>The actual size that is used after the element is arranged in layout.</returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			// Include the min heights to ensure we allocate any necessary room for them.
			Thickness adornerExtents = _adornerExtents;
			adornerExtents.Bottom = Math.Max( adornerExtents.Bottom, _positionInfo.MinHeightBottom );
			adornerExtents.Top = Math.Max( adornerExtents.Top, _positionInfo.MinHeightTop );

			// The height of the middle shape should not be greater than the space it has available now.
			//
			double maxHeightMiddle = Math.Max(finalSize.Height - (adornerExtents.Top + adornerExtents.Bottom), 0);
			double middleHeight = maxHeightMiddle;

			// Use the BarHeight for the middle shape when it is a finite value.
			//
			double bh = this.BarHeight;
			if (false == double.IsNaN(bh) && false == double.IsInfinity(bh))
				middleHeight = bh;

			double middleShapeYOffset = (maxHeightMiddle - middleHeight) / 2.0;

			FrameworkElement left = this.LeftShape;
			FrameworkElement right = this.RightShape;
			Rect barContentArea = new Rect(0, 0, finalSize.Width, finalSize.Height);
			Rect unionRect = Rect.Empty;

			// We need to know if the middle bar will overlap the left/right shapes.
			//
			bool lcmOverlapsBarShape = false == _positionInfo.MiddleBarPosition.IsEmpty;

			if(left != null)
			{
				Rect result = new Rect(0, 
					adornerExtents.Top + middleShapeYOffset, 
					left.DesiredSize.Width, 
					middleHeight);

				// Support setting the alignment of the shape to adjust its position
				// accordingly.
				//
				switch (this.LeftShapeAlignment)
				{
					case GanttTaskBarShapeAlignment.OutsideEdge:
						result.X = -left.DesiredSize.Width;
						break;
					case GanttTaskBarShapeAlignment.OverEdge:
						result.X = -left.DesiredSize.Width / 2.0;
						break;
					case GanttTaskBarShapeAlignment.InsideEdgeReserveSpace:
						barContentArea.X += result.Width;
						barContentArea.Width = Math.Max(barContentArea.Width - result.Width, 0);
						break;
				}

				left.Arrange(result);

				// Only include the shape in the union rect if its visible
				//
				if (left.Visibility != Visibility.Collapsed)
					unionRect = ProjectUtilities.Union(unionRect, result);
			}

			if(right != null)
			{
				Rect result = new Rect(0, 
					adornerExtents.Top + middleShapeYOffset, 
					right.DesiredSize.Width, 
					middleHeight);

				// Support setting the alignment of the shape to adjust its position
				// accordingly.
				//
				switch (this.RightShapeAlignment)
				{
					case GanttTaskBarShapeAlignment.InsideEdge:
						result.X = barContentArea.Right - right.DesiredSize.Width;
						break;
					case GanttTaskBarShapeAlignment.OverEdge:
						result.X = barContentArea.Right - right.DesiredSize.Width / 2.0;
						break;
					case GanttTaskBarShapeAlignment.OutsideEdge:
						result.X = barContentArea.Right;
						break;
					case GanttTaskBarShapeAlignment.InsideEdgeReserveSpace:
						result.X = barContentArea.Right - right.DesiredSize.Width;
						barContentArea.Width = Math.Max(barContentArea.Width - result.Width, 0);
						break;
				}

				right.Arrange(result);

				// Only include the shape in the union rect if its visible
				//
				if (right.Visibility != Visibility.Collapsed)
					unionRect = ProjectUtilities.Union(unionRect, result);
			}

			// Arrange the remaining children based on their adorner location.
			foreach (UIElement child in this.Children)
			{
				if (child == left || child == right)
					continue;

				GanttTaskBarAdornerLocation? location = GetAdornerLocation(child);

				Rect adornerRect;

				// if there is no attachment point then the item is just left to be arranged
				if (null == location)
				{
					adornerRect = new Rect(barContentArea.X,
					adornerExtents.Top + middleShapeYOffset,
					barContentArea.Width,
					middleHeight);
				}
				else
				{
					switch (location.Value)
					{
						case GanttTaskBarAdornerLocation.Inside:
							adornerRect = new Rect(0,
								adornerExtents.Top,
								finalSize.Width,
								maxHeightMiddle);
							break;
						case GanttTaskBarAdornerLocation.Left:
							adornerRect = new Rect(-adornerExtents.Left,
								adornerExtents.Top,
								adornerExtents.Left,
								maxHeightMiddle);

							// position the adorner relative to the left/right shapes
							if (false == unionRect.IsEmpty)
								adornerRect.X += unionRect.X;
							break;
						default:
							adornerRect = new Rect(finalSize.Width,
								adornerExtents.Top,
								adornerExtents.Right,
								maxHeightMiddle);

							// position the adorner relative to the left/right shapes
							if (false == unionRect.IsEmpty)
								adornerRect.X = unionRect.Right;
							break;
						case GanttTaskBarAdornerLocation.Top:
							adornerRect = new Rect(
								(finalSize.Width - child.DesiredSize.Width) / 2.0,
								0,
								child.DesiredSize.Width,
								adornerExtents.Top);

							// If the lcm doesn't overlap the left/right shapes we need to center 
							// the adorner over the shapes instead of just the row.
							//
							if (lcmOverlapsBarShape == false && false == unionRect.IsEmpty)
								adornerRect.X = unionRect.X + (unionRect.Width - adornerRect.Width) / 2;
							break;
						case GanttTaskBarAdornerLocation.Bottom:
							adornerRect = new Rect(
								(finalSize.Width - child.DesiredSize.Width) / 2.0,
								finalSize.Height - adornerExtents.Bottom,
								child.DesiredSize.Width,
								adornerExtents.Bottom);

							// If the lcm doesn't overlap the left/right shapes we need to center 
							// the adorner under the shapes instead of just the row.
							//
							if (lcmOverlapsBarShape == false && false == unionRect.IsEmpty)
								adornerRect.X = unionRect.X + (unionRect.Width - adornerRect.Width) / 2;
							break;
					}
				}

				child.Arrange(adornerRect);
			}
			return finalSize;
		}

		#endregion //ArrangeOverride
		#region MeasureOverride

		/// <summary>
		/// Measures the child elements of a <see cref="Panel"/> in anticipation of arranging them during the <see cref="Panel.ArrangeOverride"/> pass.
		/// </summary>
		/// <param name="availableSize"></param>
		/// <returns></returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			double leftShapeWidth = 0, rightShapeWidth = 0;

			Size result = new Size();

			// We want the height property to determine the height of the middle shape
			// and specify a fixed value. We'll only permit it to grow larger than this
			// based on the adorners which would cause it to fall out of alignment.
			//
			double barHeight = this.BarHeight;
			FrameworkElement left = this.LeftShape;
			FrameworkElement right = this.RightShape;

			// these are the union of the sizes of all the adorners
			double maxHeight = 0;
			double maxHeightTop = 0;
			double maxHeightBottom = 0;

			Rect leftShapeRect = Rect.Empty;
			Rect rightShapeRect = Rect.Empty;
			Rect middleBarRect = Rect.Empty;

			if(left != null)
			{
				left.Measure(new Size(double.PositiveInfinity, barHeight));

				// Only if its visible though.
				//
				if (left.Visibility != Visibility.Collapsed)
				{
					Size size = left.DesiredSize;

					switch (this.LeftShapeAlignment)
					{
						case GanttTaskBarShapeAlignment.InsideEdge:
							leftShapeRect = new Rect(0, 0, size.Width, 0);
							break;
						case GanttTaskBarShapeAlignment.InsideEdgeReserveSpace:
							leftShapeRect = new Rect(0, 0, size.Width, 0);
                            leftShapeWidth = size.Width;
                            availableSize.Width = Math.Max(availableSize.Width - size.Width, 0);
							break;
						case GanttTaskBarShapeAlignment.OutsideEdge:
							leftShapeRect = new Rect(-size.Width, 0, size.Width, 0);
							break;
						case GanttTaskBarShapeAlignment.OverEdge:
							double leftOffset = size.Width / 2.0;
							leftShapeRect = new Rect(-leftOffset, 0, size.Width, 0);
							break;
					}

					maxHeight = Math.Max(size.Height, maxHeight);
					result.Height = Math.Max(size.Height, result.Height);
				}
			}

			if(right != null)
			{
				right.Measure(new Size(double.PositiveInfinity, barHeight));

				// Only if its visible though.
				//
				if (right.Visibility != Visibility.Collapsed)
				{
					Size size = right.DesiredSize;

					// We need to take into account the fact that the empty space 
					// needs to be added to the left side when working with the 
					// right shape.
					//
					switch (this.RightShapeAlignment)
					{
						case GanttTaskBarShapeAlignment.InsideEdge:
							rightShapeRect = new Rect(-size.Width, 0, size.Width, 0);
							break;
						case GanttTaskBarShapeAlignment.InsideEdgeReserveSpace:
							rightShapeRect = new Rect(-size.Width, 0, size.Width, 0);
                            rightShapeWidth = size.Width;
							
                            availableSize.Width = Math.Max(availableSize.Width - size.Width, 0);
							break;
						case GanttTaskBarShapeAlignment.OutsideEdge:
							rightShapeRect = new Rect(0, 0, size.Width, 0);
							break;
						case GanttTaskBarShapeAlignment.OverEdge:
							double rightOffset = size.Width / 2.0;
							rightShapeRect = new Rect(-rightOffset, 0, size.Width, 0);
							break;
					}

					maxHeight = Math.Max(size.Height, maxHeight);
					result.Height = Math.Max(size.Height, result.Height);
				}
			}

			// Let's avoid the width constraint when measuring the adorners that aren't
			// vertically aligned.
			//
			Size heightConstrainedSize = new Size(double.PositiveInfinity, availableSize.Height);

			Thickness adornerExtents = new Thickness();

			bool hasMiddleAdorner = false;

			// Let's give the number of pixels for height directly here.
			//
			Size inMiddleMeasureSize = availableSize;

			if (false == double.IsNaN(barHeight))
			{
				inMiddleMeasureSize.Height = barHeight;
			}

			foreach (UIElement child in this.Children)
			{
				if (child == left || child == right)
					continue;

				// Grab its attached associated location
				//
				GanttTaskBarAdornerLocation? adornerLocation = GetAdornerLocation(child);

				if (null == adornerLocation)
				{
					child.Measure(inMiddleMeasureSize);
				}
				else if (adornerLocation == GanttTaskBarAdornerLocation.Inside)
				{
					child.Measure(availableSize);
				}
				else
				{
					child.Measure(heightConstrainedSize);
				}

				// Only include it in the resulting size calc when its displayed.
				//
				if (child.Visibility != Visibility.Collapsed)
				{
					Size childDesiredSize = child.DesiredSize;

					if (adornerLocation == null)
					{
						hasMiddleAdorner = true;
						result.Width = Math.Max(childDesiredSize.Width, result.Width);
						result.Height = Math.Max(childDesiredSize.Height, result.Height);
						maxHeight = Math.Max(childDesiredSize.Height, maxHeight);
					}
					else
					{
						switch (adornerLocation.Value)
						{
							case GanttTaskBarAdornerLocation.Inside:
								maxHeight = Math.Max(childDesiredSize.Height, maxHeight);
								break;
							case GanttTaskBarAdornerLocation.Left:
								adornerExtents.Left = Math.Max(childDesiredSize.Width, adornerExtents.Left);
								maxHeight = Math.Max(childDesiredSize.Height, maxHeight);
								break;
							case GanttTaskBarAdornerLocation.Right:
								adornerExtents.Right = Math.Max(childDesiredSize.Width, adornerExtents.Right);
								maxHeight = Math.Max(childDesiredSize.Height, maxHeight);
								break;
							case GanttTaskBarAdornerLocation.Top:
								maxHeightTop = Math.Max(childDesiredSize.Height, maxHeightTop);
								adornerExtents.Top = Math.Max(childDesiredSize.Height, adornerExtents.Top);
								break;
							case GanttTaskBarAdornerLocation.Bottom:
								maxHeightBottom = Math.Max(childDesiredSize.Height, maxHeightBottom);
								adornerExtents.Bottom = Math.Max(childDesiredSize.Height, adornerExtents.Bottom);
								break;
						}
					}
				}
			}

			// If there is at least one adorner with a location of null then we need to 
			// take the bar height into account when determining the height of that row.
			//
			if (hasMiddleAdorner && false == double.IsNaN(barHeight))
			{
				result.Height = Math.Max(barHeight, result.Height);
				maxHeight = Math.Max(barHeight, maxHeight);
			}

			if(hasMiddleAdorner)
			{
				middleBarRect = new Rect(leftShapeWidth, 0, 
                    Math.Max(availableSize.Width - (leftShapeWidth + rightShapeWidth), 0),
					result.Height);
			}

			if (false == leftShapeRect.IsEmpty)
			{
				leftShapeRect.Height = Math.Max(result.Height, leftShapeRect.Height);
			}

			if (false == rightShapeRect.IsEmpty)
			{
				rightShapeRect.Height = Math.Max(result.Height, rightShapeRect.Height);
			}

			// include the heights of the shapes and the adorners of the middle row
			result.Height = Math.Max(maxHeight, result.Height);

			if (false == double.IsNaN(barHeight) && false == double.IsInfinity(barHeight))
				result.Height = Math.Max(barHeight, result.Height);

			_adornerExtents = adornerExtents;

			// Now we want the resulting height to incorporate the heights of the up/down adorners.
			//
			result.Height += adornerExtents.Top + adornerExtents.Bottom;

			// Include the space reserved for the shapes.
			result.Width += leftShapeWidth + rightShapeWidth;

			_positionInfo.LeftShapePosition = leftShapeRect;
			_positionInfo.RightShapePosition = rightShapeRect;
			_positionInfo.MiddleBarPosition = middleBarRect;
			_positionInfo.DesiredHeightBottom = maxHeightBottom;
			_positionInfo.DesiredHeightTop = maxHeightTop;
			_positionInfo.DesiredHeightMiddle = maxHeight;

			return result;
		}

		#endregion //MeasureOverride

		#endregion //Base Class Overrides
	}
}
