/*
 * Forwards dependency property changes to subscribed listeners through one shared
 * PropertyChangeListenerList. Derived settings classes call NotifyPropertyChanged from their
 * property-changed callbacks, and listeners subscribe or unsubscribe only through the explicit
 * ITypedSupportPropertyChangeNotifications members.
 */
using System.Windows;
using Infragistics;


namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Represents the base class for project settings.
    /// </summary>
    public abstract class ProjectSettingsBase : DependencyObject, ISupportPropertyChangeNotifications, ITypedSupportPropertyChangeNotifications<object, string>
    {
        #region Constructor
        #region ProjectSettingsBase
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectSettingsBase"/> class.
        /// </summary>
        protected ProjectSettingsBase()
        {
            // Created in the base constructor so the list already exists before any derived
            // constructor or property-changed callback reaches it.
            _propChangeListeners = new PropertyChangeListenerList();
        }
        #endregion ProjectSettingsBase
        #endregion Constructor

        #region Member Variables
        #region PropertyChangedNotification
        private PropertyChangeListenerList _propChangeListeners;
        #endregion
        #endregion Member Variables

        #region Base class overrides
        #region PropertyChangedNotification

        /// <summary>
        /// Lets derived classes attach nested objects, such as a timescale, to the same listener
        /// list.
        /// </summary>
        internal PropertyChangeListenerList PropChangeListeners
        {
            get	{ return _propChangeListeners; }
        }

        internal void NotifyPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // The name is resolved from the changed DependencyProperty, and the original event
            // args travel along as extra information.
            this._propChangeListeners.OnPropertyValueChanged(this, DependencyPropertyUtilities.GetName(e.Property), e);
        }
        #endregion


        #region ISupportPropertyChangeNotifications

        void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
        {
            // The caller's weak-reference choice is passed to the list unchanged.
            this._propChangeListeners.Add(listener, useWeakReference);
        }

        void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
        {
            this._propChangeListeners.Remove(listener);
        }
        #endregion
        #endregion
    }
}
