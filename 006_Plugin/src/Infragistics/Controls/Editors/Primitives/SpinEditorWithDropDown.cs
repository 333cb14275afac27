using System;
namespace Infragistics.Controls.Editors.Primitives
{
    using System.ComponentModel;
    
    using System.Windows;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Infragistics.AutomationPeers;
    using Infragistics.Controls.Primitives;


    /// <summary>
    /// Represents a spin editor with a drop down.
    /// </summary>
    [TemplatePart(Name = PopupPart, Type = typeof(Popup))]
    [TemplatePart(Name = DropDownButtonPart, Type = typeof(ToggleButton))]
    public abstract class SpinEditorWithDropDown<T> : SpinEditor<T>
    {
        #region Constants

        private const string PopupPart = "Popup";
        private const string DropDownButtonPart = "DropDownButton";

        #endregion Constants
        #region Members

        private ControlDropDownManager _dropDownManager;
        private bool _isClosePending;
        private bool _isInitialized;
        private Popup _popup;
        private ToggleButton _dropDownButton;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Creates an instance of <see cref="SpinEditorWithDropDown<T>"/>.
        /// </summary>
        protected SpinEditorWithDropDown()
        {
        }
        #endregion Constructor

        #region Overrides

        #region ArrangeOverride

        /// <summary>
        /// Handles the positioning of the child <see cref="System.Windows.UIElement"/> in the drop down and performs the layout of that drop down
        /// </summary>
        /// <param name="finalSize">The size allotted for arrangement.</param>
        /// <returns>The rendered size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The base layout runs first so that the popup is positioned against the control's
            // final arrangement.
            Size retValue = base.ArrangeOverride(finalSize);

            // Position the popup.
            if (_dropDownManager!=null)
                _dropDownManager.PositionPopup();

            return retValue;
        }

        #endregion // ArrangeOverride

        #region OnCreateAutomationPeer

        /// <summary>
        /// Creates appropriate automation peer.
        /// </summary>
        /// <returns>Object of type <see cref="SpinEditorWithDropDown<T>AutomationPeer"/>.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // This peer type is the one RaisePeerExpandCollapseChange looks for.
            return new SpinEditorWithDropDownAutomationPeer<T>(this);
        }
        #endregion

        #region OnApplyTemplate

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // make sure to dispose of any managers
            if (_dropDownManager != null)
            {
                // Templates can be re-applied. The old manager is disposed so it no longer drives
                // the previous template's popup and button.
                _dropDownManager.Dispose();
                _dropDownManager = null;
            }

            _popup = this.GetTemplateChild(PopupPart) as Popup;
            _dropDownButton = this.GetTemplateChild(DropDownButtonPart) as ToggleButton;
            if (_dropDownButton != null)
                _dropDownButton.Width = 18d;

            // if no popup is provided, this control is no different than a client control
            if (_popup != null)
            {
                // initialize the drop down manager
                _dropDownManager = new ControlDropDownManager(this, _popup, _dropDownButton, OnPopopOpenedImpl, OnPopupClosedImpl);
            }

            // Initialization runs once; later template applications skip it.
            if (!_isInitialized)
                OnInitialized();
        }

        #endregion // OnApplyTemplate

        #region OnInitialized

        private void OnInitialized()
        {
            if (_isInitialized)
                return;

            _isInitialized = true;
        }
        #endregion // OnInitialized

        #region OnKeyDown
        /// <summary>
        /// Called before the KeyDown event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // toggle dropdown when F4 is pressed or alt + down or up
            this.OnKeyDownImpl(e);

            // The base handler always runs, even after a key was marked handled here.
            base.OnKeyDown(e);
        }
        #endregion // OnKeyDown
        #endregion // Overrides

        #region Methods

        #region Private

        #region RaiseDropDownClosedIfPending

        private void RaiseDropDownClosedIfPending()
        {
            if (_isClosePending)
            {
                // The flag is cleared before the virtual call, so a re-entrant call from
                // OnDropDownClosed cannot raise the close a second time.
                _isClosePending = false;

                this.OnDropDownClosed();
            }
        }
        #endregion // RaiseDropDownClosedIfPending

        #endregion // Private

        #region Internal

        #region ToggleDropDown

        internal void ToggleDropDown()
        {
            // Toggles through the dependency property so the change callback opens or closes the
            // popup and raises the notifications.
            this.IsDropDownOpen = !this.IsDropDownOpen;
        }
        #endregion // ToggleDropDown

        #endregion // Internal

        #endregion // Methods

        #region Properties

        #region Public
        #region IsDropDownOpen

        /// <summary>
        /// Identifies the <see cref="IsDropDownOpen"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyPropertyUtilities.Register(
                "IsDropDownOpen",
                typeof(bool),
                typeof(SpinEditorWithDropDown<T>),
                DependencyPropertyUtilities.CreateMetadata(
                KnownBoxes.FalseBox,
                new PropertyChangedCallback(SpinEditorWithDropDown<T>.OnIsDropDownOpenChanged),
                DependencyPropertyUtilities.MetadataOptionFlags.BindsTwoWayByDefault));

        /// <summary>
        /// Gets or sets whether the dropdown portion is currently visible.
        /// </summary>
        [Bindable(true)]
        [Browsable(false)]
        public bool IsDropDownOpen
        {
            get { return (bool)this.GetValue(IsDropDownOpenProperty); }
            set { this.SetValue(IsDropDownOpenProperty, value); }
        }
        #endregion // IsDropDownOpen

        #endregion // Public
        #endregion // Properties

        #region Methods

        #region Private

        #region OnKeyDownImpl
        private void OnKeyDownImpl(KeyEventArgs e)
        {
            Key key = PresentationUtilities.GetKey(e);
            switch (key)
            {
                    // Enter/Escape close an open dropdown
                case Key.Enter:
                case Key.Escape:
                    // Enter and Escape are consumed only while the dropdown is open; otherwise
                    // they are left for other handling.
                    if (this.IsDropDownOpen)
                    {
                        this.ToggleDropDown();
                        e.Handled = true;
                    }
                    break;

                    // F4/alt + Down/alt + Up means toggle up/down
                case Key.F4:
                    // F4 toggles only when no modifier is held.
                    if (PresentationUtilities.HasNoOtherModifiers(ModifierKeys.None))
                    {
                        this.ToggleDropDown();
                        e.Handled = true;
                    }
                    break;

                case Key.Down:
                case Key.Up:
                    // Up and Down toggle only together with Alt. Plain arrows are not handled
                    // here.
                    if (PresentationUtilities.HasNoOtherModifiers(ModifierKeys.Alt))
                    {
                        this.ToggleDropDown();
                        e.Handled = true;
                    }
                    break;
            }
        }
        #endregion // OnKeyDownImpl
        #endregion // Private

        #region Internal

        #region OnPopopOpenedImpl

        private void OnPopopOpenedImpl()
        {
            // Keeps the property in step when the popup opens itself. If the value is already
            // true, the change callback does not run again.
            this.IsDropDownOpen = true;
            this.OnPopupOpened();
        }
        #endregion // OnPopopOpenedImpl

        #region OnPopupClosedImpl

        private void OnPopupClosedImpl()
        {
            // Keeps the property in step when the popup closes itself, for example on a click
            // outside it.
            this.IsDropDownOpen = false;

            // The popup has now actually closed, so a close deferred by OnIsDropDownOpenChanged
            // can be raised.
            this.RaiseDropDownClosedIfPending();
        }
        #endregion // OnPopupClosedImpl

        #region RaisePeerExpandCollapseChange

        private void RaisePeerExpandCollapseChange()
        {
            // A peer exists only once automation has created one; otherwise nothing is raised.
            SpinEditorWithDropDownAutomationPeer<T> peer = FrameworkElementAutomationPeer.FromElement(this) as SpinEditorWithDropDownAutomationPeer<T>;
            if (peer != null)
                peer.RaiseExpandCollapseChanged();
        }
        #endregion // RaisePeerExpandCollapseChange

        #endregion // Internal
        #endregion // Methods

        #region Events

        #region DropDownClosed

        /// <summary>
        /// Called when the drop down portion is closed.
        /// </summary>
        protected virtual void OnDropDownClosed()
        {
        }
        #endregion // DropDownClosed

        #region DropDownOpened

        /// <summary>
        /// Called when the drop down portion is opened.
        /// </summary>
        protected virtual void OnDropDownOpened()
        {
        }
        #endregion // DropDownOpened

        #region PopupOpened

        /// <summary>
        /// Called when the drop down popup has been opened.
        /// </summary>
        protected virtual void OnPopupOpened()
        {
        }
        #endregion // PopupOpened

        #region OnIsDropDownOpenChanged

        private static void OnIsDropDownOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SpinEditorWithDropDown<T> owner = (SpinEditorWithDropDown<T>)d;
            bool isDropDownOpen = (bool)e.NewValue;

            // The automation peer is told about every expand or collapse change, whether or not a
            // popup exists.
            owner.RaisePeerExpandCollapseChange();

            
            // set the IsOpen property on the PopupDropDown
            if (owner._dropDownManager != null)
                owner._dropDownManager.IsOpen = isDropDownOpen;

            // if the editor is no longer open, then fire the DropDownClosed event (if there is a popup 
            // then we'll wait until we are notified that the popup has closed itself - this is because
            // we may value ourselves because the focus changed so we can't notify the listeners until 
            // the application pump is running because otherwise HTML popups will mess up)
            // note - we'll check for pending closed event when the dropdown has been opened again too
            // because we may not have the popup to tell us that the dropdown is closed
            if (isDropDownOpen == true)
            {
                // Flushes a close notification still pending from a popup that never reported
                // closing. This way listeners always see the close before the next open.
                owner.RaiseDropDownClosedIfPending();
                owner.OnDropDownOpened();
            }
            else if (isDropDownOpen == false)
            {

                // Focus returns to the editor before the pending flag is set. The order matters
                // because focus handlers may run before the close notification.
                owner.FocusEditor();
                // The closed notification is deferred rather than raised here. With a popup,
                // OnPopupClosedImpl raises it once the popup reports it has closed; this lets a
                // close caused by a focus change finish first.
                owner._isClosePending = true;

                // if we don't have the popup to raise the event for us later then do it
                // now (this can be because we don't have a popup or the popup isn't hosting
                // the dropdown)

                if (owner._popup==null)
                    owner.RaiseDropDownClosedIfPending();
            }
        }
        #endregion // OnIsDropDownOpenChanged

        #region OnCoerceIsDropDownOpen

        private static object OnCoerceIsDropDownOpen(DependencyObject dependencyObject, object valueAsObject)
        {
            bool value = (bool)valueAsObject;
            SpinEditorWithDropDown<T> owner = (SpinEditorWithDropDown<T>)dependencyObject;

            // Opening is refused until the control is initialized and while it is read-only.
            // Closing is always allowed.
            if (value == true)
            {
                if (owner._isInitialized == false)
                {
                    return KnownBoxes.FalseBox;
                }
                else
                {
                    if (owner.IsReadOnly)
                        return false;
                }
            }

            return value;
        }
        #endregion // OnCoerceIsDropDownOpen
        #endregion // Events

        #region Methods

        #region RegisterToOpenOnLoad
        private void RegisterToOpenOnLoad()
        {
            RoutedEventHandler onLoadReference = new RoutedEventHandler(this.OpenOnLoad);

            
            // Removing first keeps the handler from being attached twice when this is called more
            // than once.
            this.Loaded -= onLoadReference;
            this.Loaded += onLoadReference;

            return;
        }
        #endregion // RegisterToOpenOnLoad

        #region OpenOnLoad
        private void OpenOnLoad(object sender, RoutedEventArgs e)
        {
            // Detached on first load so the open check runs only once.
            this.Loaded -= new RoutedEventHandler(this.OpenOnLoad);

            // Deferred to the dispatcher so the check runs after the load pass has finished.
            Dispatcher.BeginInvoke(delegate
            {
                this.VerifyIsDropDownOpen();
            });
        }
        #endregion // OpenOnLoad

        #region VerifyIsDropDownOpen
        private void VerifyIsDropDownOpen()
        {
           
        }
        #endregion // VerifyIsDropDownOpen

        #endregion // Methods
    }
}
