// Stand-in for Infragistics' XamDialogWindow (outside code): a window drawn inside the program, written from its callers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace Infragistics.Controls.Interactions
{
	/// <summary>
	/// A dialog window drawn inside the program: a header that drags it, a close button and its content.
	/// Placed as the child of a <see cref="Popup"/> it floats over the main window and its <see cref="Left"/>/<see cref="Top"/>
	/// are taken from the main window's content; placed anywhere else it stands in place, moved by its margin.
	/// </summary>
	[TemplatePart(Name = "HeaderThumb", Type = typeof(Thumb))]
	[TemplatePart(Name = "CloseButton", Type = typeof(ButtonBase))]
	public class XamDialogWindow : ContentControl
	{
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object),
				typeof(XamDialogWindow), new PropertyMetadata(null));

		public static readonly DependencyProperty IsModalProperty = DependencyProperty.Register("IsModal", typeof(bool),
				typeof(XamDialogWindow), new PropertyMetadata(false, OnIsModalChanged));

		public static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double),
				typeof(XamDialogWindow), new PropertyMetadata(0.0, OnPositionChanged));

		public static readonly DependencyProperty TopProperty = DependencyProperty.Register("Top", typeof(double),
				typeof(XamDialogWindow), new PropertyMetadata(0.0, OnPositionChanged));

		public static readonly DependencyProperty WindowStateProperty = DependencyProperty.Register("WindowState", typeof(WindowState),
				typeof(XamDialogWindow), new PropertyMetadata(WindowState.Normal, OnWindowStateChanged));

		private Thumb _headerThumb;
		private ButtonBase _closeButton;
		private ModalBackgroundAdorner _modalLayer;

		public XamDialogWindow()
		{
			DefaultStyleKey = typeof(XamDialogWindow);
		}

		/// <summary>Raised after the window is shown or hidden.</summary>
		public event EventHandler<WindowStateChangedEventArgs> WindowStateChanged;

		/// <summary>Raised while the header is dragged, with the window at its new place; canceling it puts the window back.</summary>
		public event EventHandler<MovingEventArgs> Moving;

		/// <summary>Gets or sets the caption of the window.</summary>
		public object Header
		{
			get { return GetValue(HeaderProperty); }
			set { SetValue(HeaderProperty, value); }
		}

		/// <summary>Gets or sets whether the rest of the program takes no mouse input while the window is shown.</summary>
		public bool IsModal
		{
			get { return (bool)GetValue(IsModalProperty); }
			set { SetValue(IsModalProperty, value); }
		}

		/// <summary>Gets or sets the distance of the window from the left of its container.</summary>
		public double Left
		{
			get { return (double)GetValue(LeftProperty); }
			set { SetValue(LeftProperty, value); }
		}

		/// <summary>Gets or sets the distance of the window from the top of its container.</summary>
		public double Top
		{
			get { return (double)GetValue(TopProperty); }
			set { SetValue(TopProperty, value); }
		}

		/// <summary>Gets or sets whether the window is shown.</summary>
		public WindowState WindowState
		{
			get { return (WindowState)GetValue(WindowStateProperty); }
			set { SetValue(WindowStateProperty, value); }
		}

		private Popup HostPopup
		{
			get { return Parent as Popup; }
		}

		/// <summary>The element the window is placed in: the main window's content when it floats, else its parent.</summary>
		private FrameworkElement Container
		{
			get
			{
				if (HostPopup != null)
					return Application.Current != null && Application.Current.MainWindow != null ? Application.Current.MainWindow.Content as FrameworkElement : null;
				return System.Windows.Media.VisualTreeHelper.GetParent(this) as FrameworkElement;
			}
		}

		/// <summary>Shows the window.</summary>
		public void Show()
		{
			WindowState = WindowState.Normal;
		}

		/// <summary>Hides the window.</summary>
		public void Close()
		{
			WindowState = WindowState.Hidden;
		}

		/// <summary>Places the window at the middle of its container.</summary>
		public void CenterDialogWindow()
		{
			FrameworkElement container = Container;
			if (container == null)
				return;
			Left = Math.Max(0.0, (container.ActualWidth - ActualWidth) / 2);
			Top = Math.Max(0.0, (container.ActualHeight - ActualHeight) / 2);
		}

		public override void OnApplyTemplate()
		{
			if (_headerThumb != null)
				_headerThumb.DragDelta -= HeaderThumb_DragDelta;
			if (_closeButton != null)
				_closeButton.Click -= CloseButton_Click;

			base.OnApplyTemplate();

			_headerThumb = GetTemplateChild("HeaderThumb") as Thumb;
			_closeButton = GetTemplateChild("CloseButton") as ButtonBase;

			if (_headerThumb != null)
				_headerThumb.DragDelta += HeaderThumb_DragDelta;
			if (_closeButton != null)
				_closeButton.Click += CloseButton_Click;
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			ApplyWindowState();
			ApplyPosition();
		}

		private void HeaderThumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			double oldLeft = Left, oldTop = Top;
			Left = oldLeft + e.HorizontalChange;
			Top = oldTop + e.VerticalChange;

			var args = new MovingEventArgs();
			if (Moving != null)
				Moving(this, args);
			if (args.Cancel)
			{
				Left = oldLeft;
				Top = oldTop;
			}
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void ApplyWindowState()
		{
			bool shown = WindowState != WindowState.Hidden;
			Visibility = shown ? Visibility.Visible : Visibility.Collapsed;

			Popup popup = HostPopup;
			if (popup != null)
			{
				ApplyPosition();
				popup.IsOpen = shown;
			}
			ApplyModalLayer();
		}

		private void ApplyPosition()
		{
			Popup popup = HostPopup;
			if (popup != null)
			{
				UIElement target = Container;
				if (target != null)
					popup.PlacementTarget = target;
				popup.Placement = PlacementMode.Relative;
				popup.HorizontalOffset = Left;
				popup.VerticalOffset = Top;
			}
			else
			{
				HorizontalAlignment = HorizontalAlignment.Left;
				VerticalAlignment = VerticalAlignment.Top;
				Margin = new Thickness(Left, Top, 0, 0);
			}
		}

		private void ApplyModalLayer()
		{
			bool wanted = IsModal && WindowState != WindowState.Hidden;
			if (wanted && _modalLayer == null)
			{
				UIElement content = Application.Current != null && Application.Current.MainWindow != null ? Application.Current.MainWindow.Content as UIElement : null;
				AdornerLayer layer = content != null ? AdornerLayer.GetAdornerLayer(content) : null;
				if (layer != null)
				{
					_modalLayer = new ModalBackgroundAdorner(content, this);
					layer.Add(_modalLayer);
				}
			}
			else if (!wanted && _modalLayer != null)
			{
				AdornerLayer layer = AdornerLayer.GetAdornerLayer(_modalLayer.AdornedElement);
				if (layer != null)
					layer.Remove(_modalLayer);
				_modalLayer = null;
			}
		}

		private static void OnIsModalChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			((XamDialogWindow)target).ApplyModalLayer();
		}

		private static void OnPositionChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			((XamDialogWindow)target).ApplyPosition();
		}

		private static void OnWindowStateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			var window = (XamDialogWindow)target;
			window.ApplyWindowState();
			if (window.WindowStateChanged != null)
				window.WindowStateChanged(window, new WindowStateChangedEventArgs((WindowState)e.OldValue, (WindowState)e.NewValue));
		}
	}
}
