using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using Infragistics.Collections;
using System.Windows.Threading;
using System.Windows.Data;
using System.Collections;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// An object provides abstract representations of the project's data source, including its
    /// tables and views.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// An instance of a class deriving from this one, such as the <see cref="ListBackedProjectViewProvider"/>,
    /// is often set on the <see cref="XamGantt.Project"/> property. When unset, the <see cref="XamGantt"/> uses a default instance of an
    /// object deriving from this class.
    /// </para>
    /// </remarks>
    /// <seealso cref="ListBackedProjectViewProvider"/>
    /// <seealso cref="XamGantt.Project"/>
    public abstract class ProjectViewProviderBase : FrameworkElement, ISupportPropertyChangeNotifications, ITypedSupportPropertyChangeNotifications<object, string>, ISupportInitialize
    {
        // these fields are 'touched' often, are hot, and so are placed furthest from the top of the allocated memory block.
        PropertyChangeListenerList _listeners;
        IKeyedList<ProjectTable, String> _tables;
        IKeyedList<ProjectView, String> _views;
        PropertyChangeListener<ProjectViewProviderBase> _listener;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectViewProviderBase"/> class.
        /// </summary>
        protected ProjectViewProviderBase()
        {
            _listener = new PropertyChangeListener<ProjectViewProviderBase>(this, OnSubObjectPropertyChangedHandler, true);
            _listeners = new PropertyChangeListenerList();
            _listeners.Add(_listener);

            var dispatcher = Dispatcher;
            if (dispatcher != null)
            {
                _isInitializing = true;

                _dispatcherOperation_isInitializing = dispatcher.BeginInvoke(() =>
                {
                    if (null != _dispatcherOperation_isInitializing)
                    {
                        _dispatcherOperation_isInitializing = null;
                        IsInitializing = false;
                    }
                });
            }
        }

        #endregion //Constructor

        /// <summary>
        /// Gets a collection of <see cref="ProjectTable"/> objects describing the project's data source.
        /// </summary>
        /// <value>
        /// An <see cref="IKeyedList{ProjectTable,String}"/> where TValue is <see cref="ProjectTable"/> and 
        /// TKey is <see cref="String"/> containing the table objects and which may be empty.
        /// </value>
        [Browsable(false)]
        public IKeyedList<ProjectTable, String> Tables
        {
            get
            {
                if (_tables == null)
                {
                    _tables = CreateTablesCollection();
                    ScheduleUtilities.AddListenerHelper(_tables, _listeners);
                }
                return _tables;
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="ProjectView"/> objects, describing each view's settings and relation
        /// to each underlying table.
        /// </summary>
        /// <value>
        /// An <see cref="IKeyedList{ProjectView,String}"/> where TValue is <see cref="ProjectView"/> and 
        /// TKey is <see cref="String"/> containing the view objects and which may be empty.
        /// </value>
        [Browsable(false)]
        public IKeyedList<ProjectView, String> Views
        {
            get
            {
                if (_views == null)
                {
                    _views = CreateViewsCollection();
                    ScheduleUtilities.AddListenerHelper(_views, _listeners);
                }
                return _views;
            }
        }

        #region BlockingError

        private static readonly DependencyPropertyKey BlockingErrorPropertyKey =
            DependencyPropertyUtilities.RegisterReadOnly("BlockingError", typeof(DataErrorInfo), typeof(ProjectViewProviderBase),
            null, OnBlockingErrorChanged);

        internal static readonly DependencyProperty BlockingErrorProperty = BlockingErrorPropertyKey.DependencyProperty;

        DataErrorInfo _cachedBlockingError;
        private static void OnBlockingErrorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = (ProjectViewProviderBase)d;
            owner._cachedBlockingError = (DataErrorInfo)e.NewValue;
            ScheduleUtilities.NotifyListenersHelper(d, e, owner._listeners);
        }

        internal DataErrorInfo BlockingError
        {
            get
            {
                return _cachedBlockingError;
            }
            private set
            {
                this.SetValue(BlockingErrorPropertyKey, value);
                // the following is done in OnBlockingErrorChanged
            }
        }

        #endregion //BlockingError

        #region IsInitializing

        bool _isInitializing;
        private DispatcherOperation _dispatcherOperation_isInitializing;
        internal bool IsInitializing
        {
            get { return _isInitializing; }
            private set
            {
                if (value != _isInitializing)
                {
                    _isInitializing = value;

                    _listeners.OnPropertyValueChanged(this, "IsInitializing", null);
                }
            }
        }

        #endregion

        protected internal ProjectColumn CreateColumn(string key)
        {
            ProjectColumn column = GetColumn(key);
            
            // if we have a default column (an object providing
            // data members with values pre-set), return that.
            if (column != null)
                return column;

            // otherwise, create a new column with the key.
            return new ProjectColumn { Key = key };
        }

        /// <summary>
        /// Override creates the actual list of tables that the view gives the <see cref="XamGantt"/>.
        /// </summary>
        /// <seealso cref="ProjectViewProviderBase.Tables"/>
        protected virtual IKeyedList<ProjectTable, String> CreateTablesCollection()
        {
            return new KeyedObservableCollection<ProjectTable, String>("Key", null, null, Project.KeyCollectionComparer);
        }

        /// <summary>
        /// Override creates the actual list of views that the view gives the <see cref="XamGantt"/>.
        /// </summary>
        /// <seealso cref="ProjectViewProviderBase.Views"/>
        protected virtual IKeyedList<ProjectView, String> CreateViewsCollection()
        {
            return new KeyedObservableCollection<ProjectView, String>("Key", null, null, Project.KeyCollectionComparer);
        }

        /// <summary>
        /// Returns the column for the given key or null if not available.
        /// </summary>
        /// <param name="key">The unique identifier for the column.</param>
        /// <returns></returns>
        protected internal virtual ProjectColumn GetColumn(string key)
        {
            return null;
        }

        /// <summary>
        /// If overridden and implemented in a derived class, this method should fill out the list with any
        /// errors that are currently detected.
        /// </summary>
        protected virtual void GetErrors(List<DataErrorInfo> errors)
        {
        }

        /// <summary>
        /// This method is called when any item (like a <see cref="ProjectTable"/> within the project has changed
        /// and should cause the Gantt to re-evaluate its state.
        /// </summary>
        protected internal void InvalidateErrors()
        {
            var errors = new List<DataErrorInfo>();

            GetErrors(errors);

            if (errors.Count == 0)
            {
                this.ClearValue(BlockingErrorPropertyKey);
            }
            else
            {
                var info = DataErrorInfo.CreateFromList(errors);
                this.BlockingError = ScheduleUtilities.FindBlockingErrors(info);
            }
        }

		#region ISupportInitialize Implementation
		/// <summary>
		/// Puts the provider into a state where it is considered to be initializing.
		/// </summary>
		public virtual void BeginInit()
        {
            _dispatcherOperation_isInitializing = null;
            this.IsInitializing = true;
        }

		/// <summary>
		/// Takes the provider out of a state where it is considered to be initializing. 
		/// </summary>
		public virtual void EndInit()
        {
            this.IsInitializing = false;
        }

		#endregion //ISupportInitialize Implementation

        private static void OnSubObjectPropertyChangedHandler(ProjectViewProviderBase owner, object sender, String prop, object extraInfo)
        {
            owner.OnSubObjectPropertyChanged(sender, prop, extraInfo);
        }

        internal virtual void OnSubObjectPropertyChanged(object sender, String prop, Object extraInfo)
        {
        }

        #region ISupportPropertyChangeNotifications Members

        void ITypedSupportPropertyChangeNotifications<object, string>.AddListener(ITypedPropertyChangeListener<object, string> listener, bool useWeakReference)
        {
            _listeners.Add(listener, useWeakReference);
        }

        void ITypedSupportPropertyChangeNotifications<object, string>.RemoveListener(ITypedPropertyChangeListener<object, string> listener)
        {
            _listeners.Remove(listener);
        }

        #endregion
    }

    /// <summary>
    /// An object mapping a project's data items into a source of table and view objects used by the gantt.
    /// </summary>
    public class ListBackedProjectViewProvider : ProjectViewProviderBase
    {
        #region Private Members

        readonly ProjectTableListManager _tablesListManager;
        readonly ProjectViewListManager _viewsListManager;
        internal readonly ProjectColumnListManager _columnsListManager;

        IPropertyChangeListener _listManagerListener;
        #endregion //Private Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBackedProjectViewProvider"/> class.
        /// </summary>
        public ListBackedProjectViewProvider()
        {
            _listManagerListener = new PropertyChangeListener<ListBackedProjectViewProvider>(this, OnListManagerSubObjPropChanged);
            ScheduleUtilities.ManageListenerHelper(ref _tablesListManager, new ProjectTableListManager(this), _listManagerListener);
            ScheduleUtilities.ManageListenerHelper(ref _viewsListManager, new ProjectViewListManager(this), _listManagerListener);
            ScheduleUtilities.ManageListenerHelper(ref _columnsListManager, new ProjectColumnListManager(this), _listManagerListener);
        }

        #endregion //Constructor

        #region Base Class Overrides

        #region CreateTablesCollection

        /// <summary>
        /// Creates the actual list of tables that the view gives the <see cref="XamGantt"/>.
        /// </summary>
        /// <seealso cref="ProjectViewProviderBase.Tables"/>
        protected override IKeyedList<ProjectTable, string> CreateTablesCollection()
        {
            return (IKeyedList<ProjectTable, string>)_tablesListManager.Items;
        }

        #endregion //CreateTablesCollection

        #region CreateViewsCollection

        /// <summary>
        /// Creates the actual list of views that the view gives the <see cref="XamGantt"/>
        /// </summary>
        /// <seealso cref="ProjectViewProviderBase.Views"/>
        protected override IKeyedList<ProjectView, string> CreateViewsCollection()
        {
            return (IKeyedList<ProjectView, string>)_viewsListManager.Items;
        }

        #endregion //CreateViewsCollection

        #region GetColumn

        /// <summary>
        /// Returns a column that has the specified key or null if none could be found.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected internal override ProjectColumn GetColumn(string key)
        {
            ProjectColumn column;

            _columnsListManager.Items.TryGetItem(key, out column);

            return column;
        }

        #endregion //GetColumn

        #region GetErrors

        /// <summary>
        /// Fills the list of errors with any errors that are currently detected.
        /// </summary>
        protected override void GetErrors(List<DataErrorInfo> errors)
        {
            base.GetErrors(errors);

            ProjectUtilities.GetListManagerErrors(_viewsListManager, errors);
            ProjectUtilities.GetListManagerErrors(_tablesListManager, errors);
            ProjectUtilities.GetListManagerErrors(_columnsListManager, errors);
        }

        #endregion //GetErrors

        #region OnSubObjectPropertyChanged

        internal override void OnSubObjectPropertyChanged(object sender, String prop, Object extraInfo)
        {
            base.OnSubObjectPropertyChanged(sender, prop, extraInfo);

            if (sender == this)
            {
                switch (prop)
                {
                    case "IsInitializing":
                        {
                            if (!this.IsInitializing)
                                _columnsListManager.EnsureItemsCollectionVerified();
                        } break;
                }
            }
        }

        #endregion //OnSubObjectPropertyChanged

        #endregion //Base Class Overrides

        #region Dependency properties

        #region ColumnItemsSource

        /// <summary>
        /// Identifies the <see cref="ColumnItemsSource"/> dependency property.
        /// </summary>
        /// <seealso cref="ColumnItemsSource"/>
        public static readonly DependencyProperty ColumnItemsSourceProperty =
            DependencyPropertyUtilities.Register("ColumnItemsSource"
            , typeof(IEnumerable), typeof(ListBackedProjectViewProvider),
            DependencyPropertyUtilities.CreateMetadata(default(IEnumerable),
                new PropertyChangedCallback(OnColumnItemsSourceChanged)));

        private static void OnColumnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBackedProjectViewProvider instance = (ListBackedProjectViewProvider)d;
            instance._columnsListManager.List = (IEnumerable)e.NewValue;
        }

        /// <summary>
        /// Returns or sets the IEnumerable source of <see cref="ProjectColumn"/> objects.
        /// </summary>
        /// <seealso cref="ColumnItemsSourceProperty"/>
        /// <seealso cref="ColumnItemsSource"/>
        public System.Collections.IEnumerable ColumnItemsSource
        {
            get
            {
                return (System.Collections.IEnumerable)this.GetValue(ColumnItemsSourceProperty);
            }
            set
            {
                this.SetValue(ColumnItemsSourceProperty, value);
            }
        }

        #endregion //ColumnItemsSource

        #region ColumnPropertyMappings

        /// <summary>
        /// Identifies the <see cref="ColumnPropertyMappings"/> dependency property.
        /// </summary>
        /// <seealso cref="ColumnPropertyMappings"/>
        public static readonly DependencyProperty ColumnPropertyMappingsProperty =
            DependencyPropertyUtilities.Register("ColumnPropertyMappings"
            , typeof(ProjectColumnPropertyMappingCollection), typeof(ListBackedProjectViewProvider),
            DependencyPropertyUtilities.CreateMetadata(default(ProjectColumnPropertyMappingCollection),
                new PropertyChangedCallback(OnColumnPropertyMappingsChanged)));

        private static void OnColumnPropertyMappingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBackedProjectViewProvider instance = (ListBackedProjectViewProvider)d;
            instance._columnsListManager.Mappings = (IPropertyMappingCollection<ProjectColumnProperty>)e.NewValue;
        }

        /// <summary>
        /// Returns or sets the collection of mappings between project properties of <see cref="ProjectColumn"/>
        /// and data objects within the <see cref="ColumnItemsSource"/>.
        /// </summary>
        /// <seealso cref="ColumnPropertyMappingsProperty"/>
        /// <seealso cref="ColumnItemsSource"/>
		public ProjectColumnPropertyMappingCollection ColumnPropertyMappings
        {
            get
            {
                return (ProjectColumnPropertyMappingCollection)this.GetValue(ColumnPropertyMappingsProperty);
            }
            set
            {
                this.SetValue(ColumnPropertyMappingsProperty, value);
            }
        }

        #endregion //ColumnPropertyMappings

        #region TableItemsSource

        /// <summary>
        /// Identifies the <see cref="TableItemsSource"/> dependency property.
        /// </summary>
        /// <seealso cref="TableItemsSource"/>
        public static readonly DependencyProperty TableItemsSourceProperty =
            DependencyPropertyUtilities.Register("TableItemsSource"
            , typeof(IEnumerable), typeof(ListBackedProjectViewProvider),
            DependencyPropertyUtilities.CreateMetadata(default(IEnumerable),
                new PropertyChangedCallback(OnTableItemsSourceChanged)));

        private static void OnTableItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBackedProjectViewProvider instance = (ListBackedProjectViewProvider)d;
            instance._tablesListManager.List = (IEnumerable)e.NewValue;
        }

        /// <summary>
        /// Returns or sets the IEnumerable source of <see cref="ProjectTable"/> objects.
        /// </summary>
        /// <seealso cref="TableItemsSourceProperty"/>
        /// <seealso cref="TableItemsSource"/>
		public System.Collections.IEnumerable TableItemsSource
        {
            get
            {
                return (System.Collections.IEnumerable)this.GetValue(TableItemsSourceProperty);
            }
            set
            {
                this.SetValue(TableItemsSourceProperty, value);
            }
        }

        #endregion //TableItemsSource

        #region TablePropertyMappings

        /// <summary>
        /// Identifies the <see cref="TablePropertyMappings"/> dependency property.
        /// </summary>
        /// <seealso cref="TablePropertyMappings"/>
        public static readonly DependencyProperty TablePropertyMappingsProperty =
            DependencyPropertyUtilities.Register("TablePropertyMappings"
            , typeof(ProjectTablePropertyMappingCollection), typeof(ListBackedProjectViewProvider),
            DependencyPropertyUtilities.CreateMetadata(default(ProjectTablePropertyMappingCollection),
                new PropertyChangedCallback(OnTablePropertyMappingsChanged)));

        private static void OnTablePropertyMappingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBackedProjectViewProvider instance = (ListBackedProjectViewProvider)d;
            instance._tablesListManager.Mappings = (IPropertyMappingCollection<ProjectTableProperty>)e.NewValue;
        }

        /// <summary>
        /// Returns or sets the collection of mappings between project properties of <see cref="ProjectTable"/>
        /// and data objects within the <see cref="TableItemsSource"/>.
        /// </summary>
        /// <seealso cref="TablePropertyMappingsProperty"/>
        /// <seealso cref="TableItemsSource"/>
		public ProjectTablePropertyMappingCollection TablePropertyMappings
        {
            get
            {
                return (ProjectTablePropertyMappingCollection)this.GetValue(TablePropertyMappingsProperty);
            }
            set
            {
                this.SetValue(TablePropertyMappingsProperty, value);
            }
        }

        #endregion //TablePropertyMappings

        #region ViewItemsSource

        /// <summary>
        /// Identifies the <see cref="ViewItemsSource"/> dependency property.
        /// </summary>
        /// <seealso cref="ViewItemsSource"/>
        public static readonly DependencyProperty ViewItemsSourceProperty =
            DependencyPropertyUtilities.Register("ViewItemsSource"
            , typeof(IEnumerable), typeof(ListBackedProjectViewProvider),
            DependencyPropertyUtilities.CreateMetadata(default(IEnumerable),
                new PropertyChangedCallback(OnViewItemsSourceChanged)));

        private static void OnViewItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBackedProjectViewProvider instance = (ListBackedProjectViewProvider)d;
            instance._viewsListManager.List = (IEnumerable)e.NewValue;
        }

        /// <summary>
        /// Returns or sets the IEnumerable source of <see cref="ProjectView"/> objects.
        /// </summary>
        /// <seealso cref="ViewItemsSourceProperty"/>
        /// <seealso cref="ViewItemsSource"/>
		public System.Collections.IEnumerable ViewItemsSource
        {
            get
            {
                return (System.Collections.IEnumerable)this.GetValue(ViewItemsSourceProperty);
            }
            set
            {
                this.SetValue(ViewItemsSourceProperty, value);
            }
        }

        #endregion //ViewItemsSource

        #region ViewPropertyMappings

        /// <summary>
        /// Identifies the <see cref="ViewPropertyMappings"/> dependency property.
        /// </summary>
        /// <seealso cref="ViewPropertyMappings"/>
        public static readonly DependencyProperty ViewPropertyMappingsProperty =
            DependencyPropertyUtilities.Register("ViewPropertyMappings"
            , typeof(ProjectViewPropertyMappingCollection), typeof(ListBackedProjectViewProvider),
            DependencyPropertyUtilities.CreateMetadata(default(ProjectViewPropertyMappingCollection),
                new PropertyChangedCallback(OnViewPropertyMappingsChanged)));

        private static void OnViewPropertyMappingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ListBackedProjectViewProvider instance = (ListBackedProjectViewProvider)d;
            instance._viewsListManager.Mappings = (IPropertyMappingCollection<ProjectViewProperty>)e.NewValue;
        }

        /// <summary>
        /// Returns or sets the collection of mappings between project properties of <see cref="ProjectView"/>
        /// and data objects within the <see cref="ViewItemsSource"/>.
        /// </summary>
        /// <seealso cref="ViewPropertyMappingsProperty"/>
        /// <seealso cref="ViewItemsSource"/>
		public ProjectViewPropertyMappingCollection ViewPropertyMappings
        {
            get
            {
                return (ProjectViewPropertyMappingCollection)this.GetValue(ViewPropertyMappingsProperty);
            }
            set
            {
                this.SetValue(ViewPropertyMappingsProperty, value);
            }
        }

        #endregion //ViewPropertyMappings

        #endregion //Dependency properties

        #region Property Change Related

        private static void OnListManagerSubObjPropChanged(ListBackedProjectViewProvider provider, object sender, String property, object extraInfo)
        {
            if (sender is IListManager)
            {
                switch (property)
                {
                    case "InvalidateErrors":
                        {
                            provider.InvalidateErrors();
                        } break;
                    case "Error":
                        {
                            var newValue = extraInfo as DataErrorInfo;

                            if (null != newValue)
                            {
                                ScheduleUtilities.LogDebuggerError("Data Binding", newValue);
                            }
                        } break;
                }
            }
        }

        #endregion //Property Change Related
    }

    internal class DefaultProjectViewProvider : ProjectViewProviderBase
    {
        public DefaultProjectViewProvider()
        {
            foreach (var table in ProjectTable.CreateTables())
                this.Tables.Add(table);

            this.Views.Add(new ProjectView { Key = "Gantt Chart", TableKey = "Entry", Settings = new ProjectViewSettings() });
        }
    }
}
