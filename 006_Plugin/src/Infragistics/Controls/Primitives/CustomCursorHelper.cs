using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace Infragistics.Controls.Primitives
{
	#region CustomCursorHelper

    /// <summary>
	/// Initialization support class for custom cursors.
	/// </summary>
	internal class CustomCursorHelper 
	{
		#region Enums

		#region CursorSource
		private enum CursorSource 
		{
			OriginalElement,
			Fallback,
			CustomCursorTemplate,
			CustomCursorFile,
		}
		#endregion

		#endregion

		#region Member Variables
		
		private Cursor						_customCursor;
		private Cursor						_fallbackCursor;
		private FrameworkElement			_element;
		private CursorSource				_currentSource;
		private DataTemplate				_cursorTemplate;
		private ContentControl				_cursorControl;
        private double?                     _horizontalOffset;
        private double?                     _verticalOffset;
        private bool                        _watchElementEvents;
		private Popup						_popup;
		private object						_oldLocalValue = UnsetValue;

        // We keep track of what Popup is being shown currently so we can ensure that it
        // only shows one at a time.
        [ThreadStatic]
        private static CustomCursorHelper _currentlyShownCursor;

		#endregion

		#region Constructor

		internal CustomCursorHelper(FrameworkElement element, bool watchElementEvents = true) {
			Infragistics.CoreUtilities.ValidateNotNull(element, "element");
			this._element = element;
            this._watchElementEvents = watchElementEvents;
		}

		#endregion

		#region Properties

		#region Public Properties

		#region CurrentSource
		private CursorSource CurrentSource
		{
			get { return this._currentSource; }
		}
		#endregion

		#region CursorTemplate
		/// <summary>
		/// Template used to initialize the cursor.
		/// </summary>
		public DataTemplate CursorTemplate 
		{
			get { return this._cursorTemplate; }
			set 
			{
				if (this._cursorTemplate != value) 
				{
					this._cursorTemplate = value;
					this.VerifyCursorSource();
				}
			}
		} 
		#endregion

		#region CustomCursor
		/// <summary>
		/// Contains the initial cursor file or resource.
		/// </summary>
		public Cursor CustomCursor 
		{
			get { return this._customCursor; }
			set 
			{
				if (this._customCursor != value) 
				{
					this._customCursor = value;
					this.VerifyCursorSource();
				}
			}
		}
		#endregion

		#region FallbackCursor

        /// <summary>
        /// The fallback cursor to use if no custom cursor or template is specifed or the template is invalid.
        /// </summary>
        public Cursor FallbackCursor
        {
            get { return this._fallbackCursor; }
            set 
            {
                if (value != this._fallbackCursor)
                {
                    this._fallbackCursor = value;
                    this.VerifyCursorSource();
                }
            }
        }

        #endregion // FallbackCursor

		#region HorizontalOffset

        /// <summary>
        /// The horizontal offset of the cursor template from the mouse cursor.
        /// </summary>
        /// <remarks>
        /// <para><b>Note: </b>If not set this defaults to horizontal center of the template</para>
        /// </remarks>
        public double? HorizontalOffset
		{
			get { return this._horizontalOffset; }
			set { this._horizontalOffset = value; }
		}

        #endregion // HorizontalOffset

		#region NeedsToShowCustomTemplate

        private bool NeedsToShowCustomTemplate
        {
            get 
            {
                return this._currentSource == CursorSource.CustomCursorTemplate && (_popup == null || _popup.IsOpen == false);
            }
        }

        #endregion

		#region VerticalOffset

        /// <summary>
        /// The vertical offset of the cursor template from the mouse cursor.
        /// </summary>
        /// <remarks>
        /// <para><b>Note: </b>If not set this defaults to vertical center of the template</para>
        /// </remarks>
        public double? VerticalOffset
		{
			get { return this._verticalOffset; }
			set { this._verticalOffset = value; }
		}
        #endregion // VerticalOffset


		#endregion // Public Properties

		#endregion

		#region Methods

		#region Public Methods

		#region Clear
		/// <summary>
		/// Resets the faux cursor information.
		/// </summary>
		internal void Clear() 
		{
			this.FallbackCursor = null;
			this.CursorTemplate = null;
			this.CustomCursor = null;
		}
		#endregion

		#region HideTemplate
		/// <summary>
		/// Hides the custom cursor template.
		/// </summary>
		internal void HideTemplate() 
		{
			if (this._popup != null) 
			{
                // Do not let the cursor assume it is still the shown cursor when it isn't.
                //
                if (_currentlyShownCursor == this)
                    _currentlyShownCursor = null;

                this._popup.IsOpen = false;
			}
		} 
		#endregion

		#region Initialize
		/// <summary>
		/// Initializes the cursor to the current values
		/// </summary>
		/// <param name="customCursor"><see cref="CustomCursor"/></param>
		/// <param name="cursorTemplate"><see cref="CursorTemplate"/></param>
		/// <param name="fallbackCursor"><see cref="FallbackCursor"/></param>
		/// <returns>True if the cursor settings have changed and a mouse move will have to be generated.</returns>
		internal bool Initialize(Cursor customCursor, DataTemplate cursorTemplate, Cursor fallbackCursor) 
		{
			CursorSource oldSource = this._currentSource;

			this._customCursor = customCursor;
			this._cursorTemplate = cursorTemplate;
			this._fallbackCursor = fallbackCursor;

			this.VerifyCursorSource(); // in case all are set at this point

			return (oldSource != this._currentSource || this.NeedsToShowCustomTemplate);
		} 
		#endregion

		#region ProcessMouseMove
		internal void ProcessMouseMove(MouseEventArgs e) 
		{
			if (this._currentSource == CursorSource.CustomCursorTemplate) 
			{
                if (this.NeedsToShowCustomTemplate)
                    this.ShowTemplate();

				this.InitializeOffset(e);
			}
		}
		#endregion

		#region ShowTemplate
		/// <summary>
		/// Shows the custom cursor template
		/// </summary>
		internal void ShowTemplate() 
		{
			if (this._currentSource == CursorSource.CustomCursorTemplate) 
			{
				if (this._popup != null) 
				{
                    // Ensure that only one cursor's popup is displayed at a time.
                    //
                    if (_currentlyShownCursor != null && _currentlyShownCursor != this)
                        _currentlyShownCursor.HideTemplate();

                    _currentlyShownCursor = this;
                    this._popup.IsOpen = true;
                }

				// we may need the measurement info
				this._cursorControl.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			}
		}
		#endregion

		#endregion // Public Methods

		#region Private Methods

		#region CacheOriginalCursor
		private void CacheOriginalCursor() 
		{
			if (this._oldLocalValue != UnsetValue) 
				return;

			BindingExpression expression = this._element.GetBindingExpression(FrameworkElement.CursorProperty);

			if (expression != null)
				this._oldLocalValue = expression;
			else
				this._oldLocalValue = this._element.ReadLocalValue(FrameworkElement.CursorProperty);
		} 
		#endregion

		#region HookMouseEvents
		private void HookMouseEvents(bool hook) 
		{
            if (hook && this._watchElementEvents)
            {
                this._element.MouseEnter += OnElementMouseEnter;
                this._element.MouseMove += OnElementMouseMove;
                this._element.MouseLeave += OnElementMouseLeave;
            }
            else
            {
                this._element.MouseEnter -= OnElementMouseEnter;
                this._element.MouseMove -= OnElementMouseMove;
                this._element.MouseLeave -= OnElementMouseLeave;
            }
		} 
		#endregion

		#region InitializeCursorTemplate
		private void InitializeCursorTemplate() 
		{
			if (this._cursorControl == null) 
			{
				ContentControl cursorControl = new ContentControl();
				cursorControl.Margin = new Thickness(0);
				cursorControl.Padding = new Thickness(0);
				cursorControl.BorderThickness = new Thickness(0);
				cursorControl.IsHitTestVisible = false;
				this._cursorControl = cursorControl;
			}

			bool initializePopup = true;
			
			if (this._popup == null) 
			{
				this.HookMouseEvents(true);
				this._popup = new Popup();

				// Since this class can be used in a lot of different popups
				// we need to do a run time check and only set
				// the window if running out of the browser
				// (Silverlight only: WPF popups open over the window of their placement target)
				// if (Application.Current.IsRunningOutOfBrowser)
				//	this._popup.SetWindow(Window.GetWindow(_element));

				this._popup.Child = this._cursorControl;
			}

			this._cursorControl.ContentTemplate = this._cursorTemplate;

			if (initializePopup) 
			{
				// if we're showing a custom cursor template then we want to hide the original one
				this._element.Cursor = Cursors.None;
			}
		} 
		#endregion

		#region InitializeOffset
		private void InitializeOffset(MouseEventArgs e) 
		{
			// get the current mouse position relative to the element with the custom cursor
			Point location = e.GetPosition(this._element);

            double horizontalOffset = this._horizontalOffset != null ? 
                                       this._horizontalOffset.GetValueOrDefault() : 
                                       _cursorControl == null ? 0d : _cursorControl.DesiredSize.Width / 2d;

            double verticalOffset = this._verticalOffset != null ?
                                     this._verticalOffset.GetValueOrDefault() :
                                      _cursorControl == null ? 0d : _cursorControl.DesiredSize.Height / 2d;

            // apply the cursor offset
			location.X -= horizontalOffset;
			location.Y -= verticalOffset;

			// snap the location to the pixel where possible.
			location.X = Math.Floor(location.X + 0.5);
			location.Y = Math.Floor(location.Y + 0.5);

			// if the control uses a scale transform, the popup will not automatically move 
			// correctly i.e. the popup appears to be in the correct position if the cursor offset 
			// is 0,0 but when there is an offset the popup is positioned at a point calculated 
			// based on the offset value rather than the scaled value. so the solution is to 
			// transform the point we calculated to a point based on unscaled units.

			// transform the element from the root
			DependencyObject rootVisual = PresentationUtilities.GetRootVisual(this._element);
			location = this._element.TransformToVisual(rootVisual as UIElement).Transform(location);

			if (this._popup != null) 
			{
				this._popup.HorizontalOffset = location.X;
				this._popup.VerticalOffset = location.Y;
			}
		}
		#endregion

		#region Event Handling
		private void OnElementLoaded(object sender, RoutedEventArgs e) 
		{
			this._element.Loaded -= OnElementLoaded;
			this.VerifyCursorSource();
		}

		private void OnElementMouseEnter(object sender, MouseEventArgs e) 
		{
			// Split up initialize offset and show (in case moving to a different cursor being shown).
			this.InitializeOffset(e);
			this.ShowTemplate();
		}

		private void OnElementMouseLeave(object sender, MouseEventArgs e) 
		{
			this.HideTemplate();
		}

		private void OnElementMouseMove(object sender, MouseEventArgs e)
		{
            this.InitializeOffset(e);
		}
		#endregion

		#region Output
		[Conditional("DEBUG_TEMPLATE")]
		private static void Output(string message, params object[] args) 
		{
		} 
		#endregion

		#region RemoveCursorTemplate
		private void RemoveCursorTemplate() 
		{
			this.HookMouseEvents(false);

			this.HideTemplate();

			if (this._cursorControl != null) 
			{
				this._cursorControl = null;
			}

			if (this._popup != null) 
			{
				this._popup = null;
			}
		} 
		#endregion

		#region RestoreOriginalCursor
		private void RestoreOriginalCursor() 
		{
			if (this._oldLocalValue == UnsetValue) 
				return;

			object oldCursor = this._oldLocalValue;
			this._oldLocalValue = UnsetValue;

			if (oldCursor == DependencyProperty.UnsetValue) 
				this._element.ClearValue(FrameworkElement.CursorProperty);
			else if (oldCursor is BindingExpressionBase)
			{
				BindingExpressionBase be = oldCursor as BindingExpressionBase;
				this._element.SetBinding(FrameworkElement.CursorProperty, be.ParentBindingBase);
			}
			else
				this._element.Cursor = oldCursor as Cursor;
		} 
		#endregion

		#region SetCurrentSource
		private void SetCurrentSource(CursorSource source) 
		{
			this._currentSource = source;

			switch (source) 
			{
				case CursorSource.OriginalElement:
					this.RemoveCursorTemplate();
					this.RestoreOriginalCursor();
					break;
				case CursorSource.CustomCursorFile:
					this.CacheOriginalCursor();
					this.RemoveCursorTemplate();
					this._element.Cursor = this._customCursor;
					break;
				case CursorSource.CustomCursorTemplate:
					this.CacheOriginalCursor();
					this.InitializeCursorTemplate();
					break;
				case CursorSource.Fallback:
					this.CacheOriginalCursor();
					this.RemoveCursorTemplate();
					this._element.Cursor = this._fallbackCursor;
					break;
			}
		}
		#endregion

		#region VerifyCursorSource
		private void VerifyCursorSource() 
		{
			CursorSource source;

			if (this._customCursor != null) 
				source = CursorSource.CustomCursorFile;
			else if (this._cursorTemplate != null) 
				source = CursorSource.CustomCursorTemplate;
			else if (this._fallbackCursor != null) 
				source = CursorSource.Fallback;
			else 
				source = CursorSource.OriginalElement;

			this.SetCurrentSource(source);
		}
		#endregion

		#endregion // Private Methods

		#endregion

		#region Constants
		private static readonly object UnsetValue = new object();
		#endregion // Constants
	} 
	#endregion
}
