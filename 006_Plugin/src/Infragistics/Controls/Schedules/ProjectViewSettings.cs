using System;
using System.Windows;
using System.Collections.Generic;
using Infragistics;
using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Stores the view settings of a project.
    /// </summary>
    public class ProjectViewSettings : ProjectSettingsBase
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectViewSettings()
        {
            // The getters return these cached fields, so each one is seeded with the property's
            // current value at construction.
            _areCriticalTasksHighlighted = (bool?)this.GetValue(AreCriticalTasksHighlightedProperty);
            _areSummaryTasksVisible = (bool?)this.GetValue(AreSummaryTasksVisibleProperty);
            _isSlackVisible = (bool?)this.GetValue(IsSlackVisibleProperty);
            _isOutlineStructurePreservedWhenSorting = (bool?)this.GetValue(IsOutlineStructurePreservedWhenSortingProperty);
            _nonWorkingTimeHighlightStyle = (NonWorkingTimeHighlightStyle?)this.GetValue(AreSummaryTasksVisibleProperty);
            // The default is null, so there is no timescale to listen to yet.
            _timescale = (TimescaleBase)this.GetValue(TimescaleProperty);
        }
        #endregion Constructor

        #region Member Variables
        /// <summary>
        /// These fields mirror the dependency properties. The changed callbacks are the only place
        /// they are updated after construction.
        /// </summary>
        private bool? _isOutlineStructurePreservedWhenSorting;
        private TimescaleBase _timescale;
        private bool? _areSummaryTasksVisible;
        private bool? _areCriticalTasksHighlighted;

        private bool? _isSlackVisible;
        
        private NonWorkingTimeHighlightStyle? _nonWorkingTimeHighlightStyle;

        #endregion Member Variables

        #region Properties

        #region Public Properties

        #region AreCriticalTasksHighlighted

        /// <summary>
        /// Identifies the <see cref="AreCriticalTasksHighlighted"/> property.
        /// </summary>
        public static readonly DependencyProperty AreCriticalTasksHighlightedProperty =
            DependencyPropertyUtilities.Register("AreCriticalTasksHighlighted",
                                                 typeof(bool?),
                                                 typeof(ProjectViewSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null,
                                                    OnAreCriticalTasksHighlightedChanged));

        /// <summary>
        /// The field is updated before notifying, so listeners see the new value through the
        /// getter.
        /// </summary>
        private static void OnAreCriticalTasksHighlightedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectViewSettings that = (ProjectViewSettings)d;

            // directly assign in case we are called during the ctor
            that._areCriticalTasksHighlighted = (bool?)e.NewValue;

            that.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a <see cref="Boolean"/> value indicating whether critical tasks are highlighted.
        /// </summary>
        public bool? AreCriticalTasksHighlighted
        {
            set
            {
                this.SetValue(AreCriticalTasksHighlightedProperty, value);
            }
            get
            {
                return _areCriticalTasksHighlighted;
            }
        }
        #endregion AreCriticalTasksHighlighted
        #region AreSummaryTasksVisible

        /// <summary>
        /// Identifies the <see cref="AreSummaryTasksVisible"/> property.
        /// </summary>
        public static readonly DependencyProperty AreSummaryTasksVisibleProperty =
            DependencyPropertyUtilities.Register("AreSummaryTasksVisible",
                                                 typeof(bool?),
                                                 typeof(ProjectViewSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null,
                                                    OnAreSummaryTasksVisibleChanged));

        private static void OnAreSummaryTasksVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectViewSettings that = (ProjectViewSettings)d;

            // directly assign in case we are called during the ctor
            that._areSummaryTasksVisible = (bool?)e.NewValue;

            that.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a <see cref="Boolean"/> value indicating whether summary tasks are visible.
        /// </summary>
        public bool? AreSummaryTasksVisible
        {
            set
            {
                this.SetValue(AreSummaryTasksVisibleProperty, value);
            }
            get
            {
                return _areSummaryTasksVisible;
            }
        }
        #endregion AreSummaryTasksVisible
        #region IsOutlineStructurePreservedWhenSorting

        /// <summary>
        /// Identifies the <see cref="IsOutlineStructurePreservedWhenSorting"/> property.
        /// </summary>
        public static readonly DependencyProperty IsOutlineStructurePreservedWhenSortingProperty =
            DependencyPropertyUtilities.Register("IsOutlineStructurePreservedWhenSorting",
                                                 typeof(bool?),
                                                 typeof(ProjectViewSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnIsOutlineStructurePreservedWhenSortingChanged));

        /// <summary>
        /// The field is updated before notifying, so listeners see the new value through the
        /// getter.
        /// </summary>
        private static void OnIsOutlineStructurePreservedWhenSortingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectViewSettings that = (ProjectViewSettings)d;

            // directly assign in case we are called during the ctor
            that._isOutlineStructurePreservedWhenSorting = (bool?)e.NewValue;

            that.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the chart preserves the original order of sibling tasks when sorting tasks.
        /// </summary>
        public bool? IsOutlineStructurePreservedWhenSorting
        {
            set
            {
                this.SetValue(IsOutlineStructurePreservedWhenSortingProperty, value);
            }
            get
            {
                return _isOutlineStructurePreservedWhenSorting;
            }
        }
        #endregion IsOutlineStructurePreservedWhenSorting
        #region IsSlackVisible

        /// <summary>
        /// Identifies the <see cref="IsSlackVisible"/> property.
        /// </summary>
        public static readonly DependencyProperty IsSlackVisibleProperty =
            DependencyPropertyUtilities.Register("IsSlackVisible",
                                                 typeof(bool?),
                                                 typeof(ProjectViewSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, 
                                                    OnIsSlackVisibleChanged));

        private static void OnIsSlackVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectViewSettings that = (ProjectViewSettings)d;

            // directly assign in case we are called during the ctor
            that._isSlackVisible = (bool?)e.NewValue;

            that.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets a <see cref="Boolean"/> valuie that indicates whether the Gantt chart visualizes the slack of a member of a project task.
        /// </summary>
        public bool? IsSlackVisible
        {
            set
            {
                this.SetValue(IsSlackVisibleProperty, value);
            }
            get
            {
                return _isSlackVisible;
            }
        }
        #endregion IsSlackVisible
        #region NonWorkingTimeHighlightStyle

        /// <summary>
        /// Identifies the <see cref="NonWorkingTimeHighlightStyle"/> property.
        /// </summary>
        public static readonly DependencyProperty NonWorkingTimeHighlightStyleProperty =
            DependencyPropertyUtilities.Register("NonWorkingTimeHighlightStyle",
                                                 typeof(NonWorkingTimeHighlightStyle?),
                                                 typeof(ProjectViewSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null,
                                                    OnNonWorkingTimeHighlightStyleChanged));

        /// <summary>
        /// The field is updated before notifying, so listeners see the new value through the
        /// getter.
        /// </summary>
        private static void OnNonWorkingTimeHighlightStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectViewSettings that = (ProjectViewSettings)d;

            // directly assign in case we are called during the ctor
            that._nonWorkingTimeHighlightStyle = (NonWorkingTimeHighlightStyle?)e.NewValue;

            that.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the value indicating how non-working time periods in the timescale are highlighted.
        /// </summary>
        public NonWorkingTimeHighlightStyle? NonWorkingTimeHighlightStyle
        {
            set
            {
                this.SetValue(NonWorkingTimeHighlightStyleProperty, value);
            }
            get
            {
                return _nonWorkingTimeHighlightStyle;
            }
        }
        #endregion NonWorkingTimeHighlightStyle
        #region Timescale

        /// <summary>
        /// Identifies the <see cref="Timescale"/> property.
        /// </summary>
        public static readonly DependencyProperty TimescaleProperty =
            DependencyPropertyUtilities.Register("Timescale",
                                                 typeof(TimescaleBase),
                                                 typeof(ProjectViewSettings),
                                                 DependencyPropertyUtilities.CreateMetadata(null, OnTimescaleChanged));

        /// <summary>
        /// The helper both replaces the cached field and is given this object's listener list.
        /// Changes inside a newly assigned timescale can then reach the same listeners as the
        /// settings' own properties.
        /// </summary>
        private static void OnTimescaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProjectViewSettings that = (ProjectViewSettings)d;
            
            // directly assign in case we are called during the ctor
            PropertyChangeListenerList.ManageListenerHelper<TimescaleBase>(
                ref that._timescale
                , (TimescaleBase)e.NewValue
                , that.PropChangeListeners, true);

             // Listeners are told about the Timescale swap only after the field and hookups are
             // updated.
             that.NotifyPropertyChanged(e);
        }

        /// <summary>
        /// Gets or sets the <see cref="TimescaleBase"/> that contains the view settings for the timescale.
        /// </summary>
        public TimescaleBase Timescale
        {
            set
            {
                this.SetValue(TimescaleProperty, value);
            }
            get
            {
                return _timescale;
            }
        }
        #endregion Timescale

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// The precedence is viewSettings, then defaultViewSettings, then fallbackValue. A value
        /// equal to default(T) counts as unset. Example with bool?: null here, false in the
        /// defaults and a fallback of true gives false. With a non-nullable T, an explicit false or
        /// 0 can never win.
        /// </summary>
        internal static T ResolveProperty<T>(ProjectViewSettings viewSettings, ProjectViewSettings defaultViewSettings, DependencyProperty property, T fallbackValue)
        {
            T defaultValue = default(T);

            T result;

            EqualityComparer<T> comparer = EqualityComparer<T>.Default;

            if (viewSettings != null)
            {
                // Reads the dependency property, not the cached field. T must match the property's
                // registered type, or the cast throws.
                result = (T)viewSettings.GetValue(property);

                if (!comparer.Equals(result, defaultValue))
                    return result;
            }

            // A null settings object is simply skipped, so either argument or both may be null.
            if (defaultViewSettings != null)
            {
                result = (T)defaultViewSettings.GetValue(property);

                if (!comparer.Equals(result, defaultValue))
                    return result;
            }

            return fallbackValue;
        }
        #endregion Internal Properties

        #endregion Properties
    }
}
