using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Controls.Menus;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// Represents the selected group content.
	/// </summary>
	[TemplatePart(Name = "SelectedGroupContentPopup", Type = typeof(Popup))]
	[TemplateVisualState(Name = "PopupOpened", GroupName = "PopupStates")]
	[TemplateVisualState(Name = "Expanded", GroupName = "MinimizedStates")]
	[TemplateVisualState(Name = "Minimized", GroupName = "MinimizedStates")]
	[TemplatePart(Name = "SelectedGroupContentPresenterMinimized", Type = typeof(ContentPresenter))]
	[TemplatePart(Name = "SelectedGroupContentPresenterNormal", Type = typeof(ContentPresenter))]
	[TemplatePart(Name = "PopupResizeThumb", Type = typeof(Thumb))]
	[TemplatePart(Name = "ShowPopupToggleButton", Type = typeof(ToggleButton))]
	[TemplateVisualState(Name = "PopupClosed", GroupName = "PopupStates")]
	[TemplateVisualState(Name = "PopupLeft", GroupName = "PopupLocationStates")]
	[TemplateVisualState(Name = "PopupRight", GroupName = "PopupLocationStates")]
	[TemplateVisualState(Name = "Expanded", GroupName = "MinimizedStates")]
	[TemplateVisualState(Name = "Minimized", GroupName = "MinimizedStates")]
	public class SelectedGroupContent : Control
	{
		internal static readonly DependencyProperty OutlookBarProperty =
			DependencyProperty.Register("OutlookBar", typeof(XamOutlookBar), typeof(SelectedGroupContent),
			new PropertyMetadata(null, OnOutlookBarChanged));

		/// <summary>
		/// Identifies the <see cref="PopupIsOpen"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty PopupIsOpenProperty =
			DependencyProperty.Register("PopupIsOpen", typeof(bool), typeof(SelectedGroupContent),
			new PropertyMetadata(false, OnPopupIsOpenChanged));

		private Popup _popupShowSelectedGroupContent;
		private bool _popupWidthChanged;
		private Thumb _popupResizeThumb;
		private ContentPresenter _popupContent;
		private double _popupDragWidth;

		private bool _ignoreChanges;
		private bool _cancelPopupChange;

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SelectedGroupContent"/> class.
		/// </summary>
		public SelectedGroupContent()
		{
			this.DefaultStyleKey = typeof(SelectedGroupContent);
		}
		#endregion Constructor

		#region Events

		#region OutlookBarChanged
		private static void OnOutlookBarChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			SelectedGroupContent selectedGroupContent = target as SelectedGroupContent;
			if (selectedGroupContent != null)
			{
				selectedGroupContent.OnOutlookBarChanged(e.OldValue as XamOutlookBar, e.NewValue as XamOutlookBar);
			}
		}

		private void OnOutlookBarChanged(XamOutlookBar oldOutlookBar, XamOutlookBar newOutlookBar)
		{
			if (newOutlookBar != null && !_ignoreChanges && oldOutlookBar != newOutlookBar)
			{
				this.SetupMinimized(newOutlookBar.IsMinimized);
			}
		}

		/// <summary>
		/// Gets the outlook bar
		/// </summary>
		public XamOutlookBar OutlookBar
		{
			get { return (XamOutlookBar)GetValue(OutlookBarProperty); }
			internal set { SetValue(OutlookBarProperty, value); }
		}


		#endregion OutlookBarChanged

		#endregion

		private double PopupWidth
		{
			
			get { return _popupContent.ActualWidth; }
			set { _popupContent.Width = value; }

		}

		/// <summary>
		/// Arranges the control and clips its content to the final size.
		/// </summary>
		/// <param name="finalSize">The final area available to the control.</param>
		/// <returns>
		/// The size actually used.
		/// </returns>
		protected override System.Windows.Size ArrangeOverride(Size finalSize)
		{
			Size s = base.ArrangeOverride(finalSize);

			// Clip child content to the size of the parent
			RectangleGeometry r = new RectangleGeometry();
			r.Rect = new Rect(0, 0, finalSize.Width, finalSize.Height);
			this.Clip = r;

			return s;
		}

		/// <summary>
		/// Applies the template and hooks up the template parts.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (_popupShowSelectedGroupContent != null)
			{
				_popupShowSelectedGroupContent.Opened -= PopupShowSelectedGroupContent_Opened;
				_popupShowSelectedGroupContent.Closed -= PopupShowSelectedGroupContent_Closed;
				Control childControl = _popupShowSelectedGroupContent.Child as Control;
				if (childControl != null)
				{
					childControl.LostFocus -= PopupContent_LostFocus;
				}
			}

			if (_popupResizeThumb != null)
			{
				_popupResizeThumb.DragDelta -= PopupResizeThumb_DragDelta;
				_popupResizeThumb.DragStarted -= PopupResizeThumb_DragStarted;
			}

			if (_popupContent != null)
			{
				_popupContent.SizeChanged -= PopupContent_SizeChanged;
			}

			_popupShowSelectedGroupContent = this.GetTemplateChild("SelectedGroupContentPopup") as Popup;
			_popupResizeThumb = this.GetTemplateChild("PopupResizeThumb") as Thumb;
			_popupContent = this.GetTemplateChild("SelectedGroupContentPresenterMinimized") as ContentPresenter;

			if (_popupContent != null)
			{
				_popupContent.SizeChanged += PopupContent_SizeChanged;
			}
			

			if (_popupResizeThumb != null)
			{
				_popupResizeThumb.DragDelta += PopupResizeThumb_DragDelta;
				_popupResizeThumb.DragStarted += PopupResizeThumb_DragStarted;
			}

			if (_popupShowSelectedGroupContent != null)
			{
				_popupShowSelectedGroupContent.Opened += PopupShowSelectedGroupContent_Opened;
				_popupShowSelectedGroupContent.Closed += PopupShowSelectedGroupContent_Closed;
				Control childControl = _popupShowSelectedGroupContent.Child as Control;
				if (childControl != null)
				{
					childControl.LostFocus += PopupContent_LostFocus;
				}
			}

			if (this.OutlookBar != null && this.OutlookBar.IsMinimized)
			{
				this.SetupMinimized(this.OutlookBar.IsMinimized);
			}
		}

		/// <summary>
		/// Called when the control loses focus; closes the popup if focus left it.
		/// </summary>
		/// <param name="e">
		/// The <see cref="T:System.Windows.RoutedEventArgs"/>.
		/// </param>
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);

			ClosePopupWhenLostFocus();
		}

		#region PopupIsOpenChanged

		private static void OnPopupIsOpenChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			SelectedGroupContent selectedGroupContent = target as SelectedGroupContent;
			if (selectedGroupContent != null)
			{
				selectedGroupContent.OnPopupIsOpenChanged((bool)e.OldValue, (bool)e.NewValue);
			}
		}

		private void OnPopupIsOpenChanged(bool oldValue, bool newValue)
		{
			if (_cancelPopupChange)
			{
				_ignoreChanges = true;
				_cancelPopupChange = false;
				this.PopupIsOpen = oldValue;
				_ignoreChanges = true;
			}

			if (_ignoreChanges)
			{
				_ignoreChanges = false;
				return;
			}

			_ignoreChanges = true;
			bool b = this.ShowPopup(newValue);
			if (b == oldValue)
			{
				this.PopupIsOpen = b;
			}
			_ignoreChanges = false;
		}

		/// <summary>
		/// Gets/Sets if the context menu is open
		/// </summary>
		/// <seealso cref="PopupIsOpenProperty"/>
		/// <seealso cref="SelectedGroupContent"/>
		public bool PopupIsOpen
		{
			get
			{
				return (bool)GetValue(PopupIsOpenProperty);
			}
			set
			{
				SetValue(PopupIsOpenProperty, value);
			}
		}

		

		#endregion

		#region SetupMinimized

		internal void SetupMinimized(bool isMinimized)
		{
			this.PopupIsOpen = false;

			string state = isMinimized ? "Minimized" : "Expanded";
			GotoState(state);
		}

		#endregion

		#region ShowPopup

		internal bool ShowPopup(bool showOpen)
		{
			if (_popupShowSelectedGroupContent == null)
			{
				return false;
			}

			if (_popupShowSelectedGroupContent.IsOpen == showOpen)
				return showOpen;


			XamOutlookBar bar = this.OutlookBar;
			if (bar != null)
			{
				CancellableEventArgs e = new CancellableEventArgs();
				if (showOpen)
				{
					bar.RaiseSelectedGroupPopupOpening(e);

					if ( e.Cancel )
						return false;

					this.PopupIsOpen = showOpen;

					//set to 0 because we want it to resize once it is open to get desired width
					_popupContent.MinWidth = 0;
					_popupContent.MaxWidth = bar.MaxWidth;
					this.PopupWidth = bar.LastExpandedActualWidth;
					// update layout to ensure the ActualWidth gets recalculated
					_popupContent.UpdateLayout();
					_popupContent.MaxHeight = bar.PopupHeight;
					_popupContent.MinHeight = bar.PopupHeight;
					_popupContent.Height = bar.PopupHeight;
				}
				else
				{
					bar.RaiseSelectedGroupPopupClosing(e);
					if ( e.Cancel )
						return true;
					if (_popupWidthChanged)
					{
						bar.LastExpandedActualWidth = this.PopupWidth;

					}

					this.GotoState("PopupClosed");
				}
			}

			this.PopupIsOpen = showOpen;

			// make sure layout updates to ensure correct sizing of content (HorizontalAlignment="Stretch" won't resize if this isn't called)
			_popupContent.UpdateLayout();
			return showOpen;
		}

		#endregion

		private void PopupContent_LostFocus(object sender, RoutedEventArgs e)
		{
			ClosePopupWhenLostFocus();
		}

		#region Popup Events

		#region PopupShowSelectedGroupContent_Closed

		private void PopupShowSelectedGroupContent_Closed(object sender, EventArgs e)
		{
			if (Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.RemoveHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)RootVisual_MouseLeftButtonDown);
				Application.Current.MainWindow.RemoveHandler(UIElement.MouseLeftButtonUpEvent, (MouseButtonEventHandler)RootVisual_MouseLeftButtonUp);
			}

			if (this.OutlookBar != null)
				this.OutlookBar.RaiseSelectedGroupPopupClosed(new SelectedGroupPopupClosedEventArgs(_popupContent.Width));
		}

		#endregion PopupShowSelectedGroupContent_Closed

		#region PopupShowSelectedGroupContent_Opened

		private void PopupShowSelectedGroupContent_Opened(object sender, EventArgs e)
		{

			// hook in to root visual events to detect clicks outside of the popup
			if (Application.Current.MainWindow != null)
			{
				Application.Current.MainWindow.AddHandler(UIElement.MouseLeftButtonDownEvent, (MouseButtonEventHandler)RootVisual_MouseLeftButtonDown, true);
				Application.Current.MainWindow.AddHandler(UIElement.MouseLeftButtonUpEvent, (MouseButtonEventHandler)RootVisual_MouseLeftButtonUp, true);
			}

			XamOutlookBar bar = this.OutlookBar;
			if (bar != null)
			{
				if (bar.PopupLocation == PopupLocation.Left)
				{
					this.GotoState("PopupLeft");
				}
				else
				{
					this.GotoState("PopupRight");
				}

				this.GotoState("PopupOpened");

				this.PopupWidth = bar.LastExpandedActualWidth;

				// update layout to ensure the ActualWidth gets recalculated
				_popupContent.UpdateLayout();
				_popupShowSelectedGroupContent.UpdateLayout();
				Control childControl = _popupShowSelectedGroupContent.Child as Control;

				if (bar.PopupLocation == PopupLocation.Left && childControl != null)
				{
					_popupShowSelectedGroupContent.HorizontalOffset = -childControl.ActualWidth - 1;
				}
				else
				{
					_popupShowSelectedGroupContent.HorizontalOffset = this.ActualWidth + 1;
				}

				bar.RaiseSelectedGroupPopupOpened(EventArgs.Empty);
				// set focus on the first item in the popup
				if ( childControl != null )
					childControl.Focus();
			}
		}

		#endregion PopupShowSelectedGroupContent_Opened

		#region PopupContent_SizeChanged

		private void PopupContent_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			Control childControl = _popupShowSelectedGroupContent.Child as Control;
			if (OutlookBar.PopupLocation == PopupLocation.Left && childControl != null)
			{
				_popupShowSelectedGroupContent.HorizontalOffset = -childControl.ActualWidth - 1;
			}
		}

		#endregion PopupContent_SizeChanged

		#region RootVisual_MouseLeftButtonDown

		private void RootVisual_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (PopupIsOpen)
			{
				// check if the currently focused element is a child of the show selected group content control
				DependencyObject origSourceObject = Keyboard.FocusedElement as DependencyObject;

				while (origSourceObject != null)
				{
					if (origSourceObject == this)
					{
						// the item clicked on was a child of a SelectedGroupContentControl
						break;
					}
					origSourceObject = VisualTreeHelper.GetParent(origSourceObject);
				}

				// close the popup since the user clicked in a different spot
				PopupIsOpen = false;

				// if the user clicked on this selected group content
				// then don't reopen the popup when OnIsPopupOpenChanged is called
				if (origSourceObject == this)
				{
					_cancelPopupChange = true;
				}
			}
		}

		#endregion RootVisual_MouseLeftButtonDown

		#region RootVisual_MouseLeftButtonUp

		private void RootVisual_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			_cancelPopupChange = false;
		} 

		#endregion

		#endregion Popup Events

		#region Thumb events

		#region DragStarted

		private void PopupResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
		{
		 
			_popupContent.UpdateLayout();
			_popupDragWidth = this.PopupWidth;
			
		}

		#endregion DragStarted

		#region Drag

		private void PopupResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			// _popupContent is the parent popup child of _popupShowSelectedGroupContent
			if (this._popupContent == null || this._popupShowSelectedGroupContent == null)
				return;

			// there was no change, so do nothing
			if (e.HorizontalChange == 0)
				return;

			XamOutlookBar bar = this.OutlookBar;
			if ( bar == null )
				return;


			double change = bar.PopupLocation == PopupLocation.Right ? e.HorizontalChange : -e.HorizontalChange;
			double width = change + this.PopupWidth;
			_popupDragWidth += change;

			if (width != _popupDragWidth)
			{
				//When word warp is being used the width can jump from 245 to 246 even if the text box
				//that the popup is stretched over was only increased by 1 pt to 245. (it should still be 245 until
				// it is able to fit the text on the previous line). The text box and the first label get the correct
				// size becuase the grid row size was only increased by one Pt. But the actual popup will now match
				// the width of the right column of the grid, which will be 246.
				// There is something odd when the Horizontal change is 1pt while using word warp it can jump onto
				// the next line even the size of the textbox hasn't changed (81).
				width = _popupDragWidth;
			}
			if (width > _popupContent.MinWidth)
			{
				_popupWidthChanged = !(this.PopupWidth == width);

				this.PopupWidth = width;

				// update layout to ensure the ActualWidth gets recalculated
				_popupContent.UpdateLayout();
			}
			else
			{
				if (bar.PopupLocation == PopupLocation.Left)
				{
					_popupDragWidth -= change;
					_popupDragWidth -= e.HorizontalChange;
				}
			}
		}

		
		#endregion

		#endregion Thumb events

		private void ClosePopupWhenLostFocus()
		{
			if (PopupIsOpen)
			{
				DependencyObject childItem = Keyboard.FocusedElement as DependencyObject;
				DependencyObject lastChildItem = null;

				while (childItem != null)
				{
					if (childItem == _popupShowSelectedGroupContent.Child)
					{
						lastChildItem = childItem;
						break;
					}

					lastChildItem = VisualTreeHelper.GetParent(childItem);
					if (lastChildItem == null)
					{
						FrameworkElement element = childItem as FrameworkElement;
						if (element != null)
						{
							lastChildItem = element.Parent;
						}
					}

					if (lastChildItem == _popupShowSelectedGroupContent.Child)
					{
						break;
					}

					childItem = lastChildItem;
				}

				if (lastChildItem == null)
				{
					PopupIsOpen = false;
				}
			}
		}

		private void GotoState(string visualState)
		{
			this._ignoreChanges = true;
			
			VisualStateManager.GoToState(this, visualState, true);
			this._ignoreChanges = false;
		}
	}
}
