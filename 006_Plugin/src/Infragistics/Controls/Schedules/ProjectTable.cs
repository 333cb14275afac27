/*
 * ProjectTable is a named set of project columns with table-wide settings: a date format, a menu
 * flag and default column settings. Its values are reached through an IPropertyStorage keyed by
 * the integer IDs in StorageProps. Every new table starts on one shared default storage, built
 * once by StorageProps.Info, whose stores read and write the table's own properties.
 * InitializeStorage installs another storage and copies the current values into it. After that,
 * change notifications from the table or its DefaultColumnSettings are pushed into that storage,
 * and the static Create and CreateTables methods build preset tables with fixed column keys and
 * widths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Infragistics.Collections;
using Infragistics.Controls.Grids;


namespace Infragistics.Controls.Schedules
{
    [ContentProperty("Columns")]
    public class ProjectTable : PropertyChangeNotifierExtended
    {
        #region Storage Property IDs
        /// <summary>
        /// Integer IDs for every storable property. The same ID keys the PropInfo map built in
        /// Initialize and the store map built in InitDefaultStorage, so each constant must be
        /// unique and used the same way in both places.
        /// </summary>
        internal static class StorageProps
        {
            internal const int Key = 0;
            internal const int Columns = 1;
            internal const int ColumnIds = 2;
            internal const int DateStringFormat = 3;
            internal const int ShowInMenu = 4;
            internal const int DefaultColumnSettings = 5;
            internal const int AllowHideColumn = 6;
            internal const int AllowMoveColumn = 7;
            internal const int AllowResizeColumn = 8;
            internal const int AllowShowColumn = 9;
            /// <summary>
            /// IDs 6 through 15 have no field on ProjectTable itself; InitDefaultStorage routes
            /// them to members of the DefaultColumnSettings object.
            /// </summary>
            internal const int ColumnHeaderTemplate = 10;
            internal const int ColumnHeaderTextHorizontalAlignment = 11;
            internal const int ColumnHeaderTextVerticalAlignment = 12;
            internal const int IsColumnReadOnly = 13;
            internal const int MaxColumnWidth = 14;
            internal const int MinColumnWidth = 15;

            internal class Info : GanttStoragePropsInfo<ProjectTable>
            {
                #region Static fields

                /// <summary>
                /// The one Info instance, created when the type is initialised. Its _defaultStorage
                /// is read by the field initializer of every ProjectTable, so all tables share that
                /// single default storage until InitializeStorage replaces it.
                /// </summary>
                private static StorageProps.Info g_instance = new StorageProps.Info();
               
                #endregion Static fields

                #region Member fields
                /// <summary>
                /// Registers the stores for the column-setting properties (IDs 6–15) that live on
                /// the table's DefaultColumnSettings rather than on the table.
                /// </summary>
                private SubObjectDelegateStoreFactory<ProjectTable, ProjectColumnSettings> _colSettingsProps;
                #endregion Member fields

                #region Methods

                /// <summary>
                /// Builds the PropInfo description for each storage ID, then the default stores.
                /// The default stores must be built here as well, because the shared default
                /// storage only exists once InitDefaultStorage has run.
                /// </summary>
                protected override void Initialize(IMap<int, StoragePropsInfo.PropInfo> map)
                {
                    #region PropInfos

                    // The retriever reads each instance's current _storage field rather than
                    // capturing one storage. Lookups therefore follow whatever storage
                    // InitializeStorage has installed. The lambda is also kept in
                    // _storageRetriever.
                    Func<ProjectTable, IPropertyStorage<ProjectTable, int>> storageRetriever = _storageRetriever = (i) => i._storage;

                    // Columns and DefaultColumnSettings are the only entries given no
                    // ProjectTableProperty value. Columns, being a collection, is also registered
                    // with CopyMethod.Complex.
                    var propInfos = new StoragePropsInfo.PropInfo[]
                    {
                        // Properties - ones based on underlying members
                        new StoragePropsInfo.TypedPropInfo<ProjectTable, string>(
                            StorageProps.Key,
                            "Key",
                            storageRetriever,
                            ProjectTableProperty.Key),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, string>(
                            StorageProps.ColumnIds,
                            "ColumnIds",
                            storageRetriever,
                            ProjectTableProperty.ColumnIds),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, KeyedObservableCollection<ProjectColumn, string>>(
                            StorageProps.Columns,
                            "Columns",
                            storageRetriever, null, false, null, StoragePropsInfo.CopyMethod.Complex),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, string>(
                            StorageProps.DateStringFormat,
                            "DateStringFormat",
                            storageRetriever,
                            ProjectTableProperty.DateStringFormat),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, bool>(
                            StorageProps.ShowInMenu,
                            "ShowInMenu",
                            storageRetriever,
                            ProjectTableProperty.ShowInMenu),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, ProjectColumnSettings>(
                            StorageProps.DefaultColumnSettings,
                            "DefaultColumnSettings",
                            storageRetriever, null),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, bool?>(
                            StorageProps.AllowHideColumn,
                            "AllowHideColumn",
                            storageRetriever,
                            ProjectTableProperty.AllowHideColumn),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, bool?>(
                            StorageProps.AllowMoveColumn,
                            "AllowMoveColumn",
                            storageRetriever,
                            ProjectTableProperty.AllowMoveColumn),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, bool?>(
                            StorageProps.AllowResizeColumn,
                            "AllowResizeColumn",
                            storageRetriever,
                            ProjectTableProperty.AllowResizeColumn),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, bool?>(
                            StorageProps.AllowShowColumn,
                            "AllowShowColumn",
                            storageRetriever,
                            ProjectTableProperty.AllowShowColumn),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, DataTemplate>(
                            StorageProps.ColumnHeaderTemplate,
                            "ColumnHeaderTemplate",
                            storageRetriever,
                            ProjectTableProperty.ColumnHeaderTemplate),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, HorizontalAlignment?>(
                            StorageProps.ColumnHeaderTextHorizontalAlignment,
                            "ColumnHeaderTextHorizontalAlignment",
                            storageRetriever,
                            ProjectTableProperty.ColumnHeaderTextHorizontalAlignment),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, VerticalAlignment?>(
                            StorageProps.ColumnHeaderTextVerticalAlignment,
                            "ColumnHeaderTextVerticalAlignment",
                            storageRetriever,
                            ProjectTableProperty.ColumnHeaderTextVerticalAlignment),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, bool?>(
                            StorageProps.IsColumnReadOnly,
                            "IsColumnReadOnly",
                            storageRetriever,
                            ProjectTableProperty.IsColumnReadOnly),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, double?>(
                            StorageProps.MaxColumnWidth,
                            "MaxColumnWidth",
                            storageRetriever,
                            ProjectTableProperty.MaxColumnWidth),

                        new StoragePropsInfo.TypedPropInfo<ProjectTable, double?>(
                            StorageProps.MinColumnWidth,
                            "MinColumnWidth",
                            storageRetriever,
                            ProjectTableProperty.MinColumnWidth)
                    };

                    // Adds every PropInfo in the array to the map under its StorageProps ID.
                    StoragePropsInfo.FillMap(propInfos, map);

                    #endregion // PropInfos

                    #region Default storage

                    // Runs after the map is filled, so both structures describe the same set of
                    // IDs.
                    InitDefaultStorage();
                    #endregion // Default storage
                }

                internal static StorageProps.Info Instance
                {
                    get { return g_instance; }
                }

                private void InitDefaultStorage()
                {
                    // Store map keyed by the same StorageProps IDs as the PropInfo map.
                    IMap<int, IPropertyStore> stores = MapsFactory.CreateMapHelper<int, IPropertyStore>();

                    // top-level ones
                    stores[StorageProps.Key] = new DelegatePropertyStore<ProjectTable, string>(
                        target => { return target.Key; },
                        (target, val) => { target.Key = val; });

                    // Unlike its neighbours, ColumnIds has no member on ProjectTable. Its value
                    // lives only in this dictionary store, not in a field of the table.
                    stores[StorageProps.ColumnIds] = new DictionaryPropertyStore<ProjectTable, string>();

                    // The getter returns the collection created in the constructor. Writing
                    // through this store throws InvalidOperationException, so no storage copy can
                    // replace the collection instance.
                    stores[StorageProps.Columns] = new DelegatePropertyStore<ProjectTable, KeyedObservableCollection<ProjectColumn, string>>(
                        target => { return target.Columns; },
                        (target, val) => { throw new InvalidOperationException("Property is read-only."); },
                        null);

                    stores[StorageProps.DateStringFormat] = new DelegatePropertyStore<ProjectTable, string>(
                        target => { return target.DateStringFormat; },
                        (target, val) => { target.DateStringFormat = val; });

                    stores[StorageProps.ShowInMenu] = new DelegatePropertyStore<ProjectTable, bool>(
                        target => { return target.ShowInMenu; },
                        (target, val) => { target.ShowInMenu = val; });

                    // Kept in a local as well as in the map, because the sub-object factory below
                    // needs it as the store of the parent settings object.
                    var colsSettingsProp = new DelegatePropertyStore<ProjectTable, ProjectColumnSettings>(
                        delegate(ProjectTable target) { return target.DefaultColumnSettings; },
                        delegate(ProjectTable target, ProjectColumnSettings val) { target.DefaultColumnSettings = val; });

                    stores[StorageProps.DefaultColumnSettings] = colsSettingsProp;

                    // The factory builds its stores on top of colsSettingsProp and adds them to
                    // stores. The last argument supplies a fresh ProjectColumnSettings for an
                    // owner.
                    _colSettingsProps = new SubObjectDelegateStoreFactory<ProjectTable, ProjectColumnSettings>(this, stores, colsSettingsProp, (owner) => new ProjectColumnSettings());

                    // Each Create call registers a store under a table-level ID that reads and
                    // writes one member of ProjectColumnSettings. For example, AllowHideColumn
                    // maps to AllowHide and MaxColumnWidth maps to MaxWidth.
                    _colSettingsProps.Create<bool?>(StorageProps.AllowHideColumn, (target) => target.AllowHide, (target, val) => target.AllowHide = val);
                    _colSettingsProps.Create<bool?>(StorageProps.AllowMoveColumn, (target) => target.AllowMove, (target, val) => target.AllowMove = val);
                    _colSettingsProps.Create<bool?>(StorageProps.AllowResizeColumn, (target) => target.AllowResize, (target, val) => target.AllowResize = val);
                    _colSettingsProps.Create<bool?>(StorageProps.AllowShowColumn, (target) => target.AllowShow, (target, val) => target.AllowShow = val);
                    _colSettingsProps.Create<DataTemplate>(StorageProps.ColumnHeaderTemplate, (target) => target.HeaderTemplate, (target, val) => target.HeaderTemplate = val);
                    _colSettingsProps.Create<HorizontalAlignment?>(StorageProps.ColumnHeaderTextHorizontalAlignment, (target) => target.HeaderTextHorizontalAlignment, (target, val) => target.HeaderTextHorizontalAlignment = val);
                    _colSettingsProps.Create<VerticalAlignment?>(StorageProps.ColumnHeaderTextVerticalAlignment, (target) => target.HeaderTextVerticalAlignment, (target, val) => target.HeaderTextVerticalAlignment = val);
                    _colSettingsProps.Create<bool?>(StorageProps.IsColumnReadOnly, (target) => target.IsReadOnly, (target, val) => target.IsReadOnly = val);
                    _colSettingsProps.Create<double?>(StorageProps.MaxColumnWidth, (target) => target.MaxWidth, (target, val) => target.MaxWidth = val);
                    _colSettingsProps.Create<double?>(StorageProps.MinColumnWidth, (target) => target.MinWidth, (target, val) => target.MinWidth = val);

                    // Wraps the finished store map. This becomes the shared default storage picked
                    // up by every new table's _storage field.
                    _defaultStorage = new PropertyStorage<ProjectTable, int>(stores, this);
                }

                /// <summary>
                /// Static access to the raw _dataItem, which may still be an IdToken; the DataItem
                /// getter would unwrap it.
                /// </summary>
                internal static object GetDataItemInternal(ProjectTable item)
                {
                    return item._dataItem;
                }

                /// <summary>
                /// Static entry point so storage code can raise this table's change notification
                /// for a given property name.
                /// </summary>
                internal static void RaisePropertyChangedEvent(ProjectTable item, string propName)
                {
                    item.RaisePropertyChangedEvent(propName);
                }

                #endregion Methods
            }
        }
        #endregion Storage Property IDs

        #region Member Variables

        private string _key;
        private KeyedObservableCollection<ProjectColumn, string> _columns;
        private bool _showInMenu;
        private string _dateStringFormat;
        /// <summary>
        /// Holds either the data item itself or a ViewItemManager IdToken; the DataItem getter
        /// tells the two apart.
        /// </summary>
        private object _dataItem; // value or token
        private ProjectColumnSettings _defaultColumnSettings;

        /// <summary>
        /// Starts on the shared default storage; InitializeStorage replaces it per instance.
        /// </summary>
        private Infragistics.IPropertyStorage<ProjectTable, int> _storage = StorageProps.Info.Instance._defaultStorage;
        #endregion //Member Variables

        #region Constructor
        public ProjectTable()
        {
            // Columns are indexed by each column's Key, with keys compared by
            // Project.KeyCollectionComparer.
            _columns = new KeyedObservableCollection<ProjectColumn, string>("Key", (a) => a.Key, null, Project.KeyCollectionComparer);
            
            // Registers the table as a listener on the collection, so notifications from the
            // collection reach the table.
            ScheduleUtilities.AddListener(_columns, this, false);
        }
        #endregion //Constructor

        #region Base Class Overrides

        #region OnSubObjectPropertyChanged
        /// <summary>
        /// Sends only changes whose sender is the table itself or its current DefaultColumnSettings
        /// into the active storage. Notifications from other senders, such as the columns
        /// collection, go straight to the base class unsynced.
        /// </summary>
        internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
        {
            if (sender == this || sender == _defaultColumnSettings)
                StorageProps.Info.Instance.SyncPropToStorage(this, property);

            base.OnSubObjectPropertyChanged(sender, property, extraInfo);
        }
        #endregion //OnSubObjectPropertyChanged

        #endregion //Base Class Overrides

        #region Properties

        #region Public Properties


        #endregion //Public Properties

        #region Internal Properties

        public Infragistics.Collections.KeyedObservableCollection<ProjectColumn, string> Columns
        {
            get { return _columns; }
        }

        public object DataItem
        {
            get 
            {
                // If the stored value is an IdToken, the token's DataItem is returned. Any other
                // value, including null, is returned as stored.
                ViewItemManager<ProjectTable>.IdToken idToken = _dataItem as ViewItemManager<ProjectTable>.IdToken;
                if ( null == idToken )
                    return _dataItem;
                return idToken.DataItem;
            }
            internal set
            {
                // Stores the value as given, without unwrapping, so a token set here stays a token
                // until read.
                _dataItem = value;
            }
        }

        public string DateStringFormat
        {
            get { return _dateStringFormat; }
            set { this.SetField( ref _dateStringFormat, value, "DateStringFormat" ); }
        }

        public ProjectColumnSettings DefaultColumnSettings
        {
            get { return _defaultColumnSettings; }
            set 
            {
                // Compares references, so assigning the instance already held does nothing and
                // raises no notification.
                if ( _defaultColumnSettings != value )
                {
                    // Updates the field through ManageListenerHelper so the table stays registered
                    // for change notifications from the current settings object.
                    // OnSubObjectPropertyChanged relies on that to sync column-setting changes
                    // into storage.
                    ScheduleUtilities.ManageListenerHelper( ref _defaultColumnSettings, value, this, true );
                    this.OnPropertyChanged( "DefaultColumnSettings" );
                }
            }
        }

        [System.ComponentModel.DefaultValue( null )]
        public string Key
        {
            get { return _key; }
            set { this.SetField( ref _key, value, "Key" ); }
        }
        
        [System.ComponentModel.DefaultValue( false )]
        public bool ShowInMenu
        {
            get { return _showInMenu; }
            set { this.SetField( ref _showInMenu, value, "ShowInMenu" ); }
        }
        #endregion //Internal Properties

        #endregion //Properties

        #region Methods

        #region CreateMacroviewColumnTables


        /// <summary>
        /// Builds a preset table for the given type. It sets Key and ShowInMenu, then adds columns
        /// in display order, each with a fixed ColumnWidth number. For example, EntryTaskTable
        /// yields nine columns starting with ID at 43 and ending with ResourcesText at 124.
        /// </summary>
        public static ProjectTable Create(ProjectTableCreationType type)
        {
            ProjectTable t = new ProjectTable();

            switch (type)
            {
                // Each case returns right after filling the table, so cases never fall through.
                case ProjectTableCreationType.EntryTaskTable:
                    t.Key = "Entry";
                    t.ShowInMenu = true;

                    t.Columns.Add(new ProjectColumn() { Key = "ID", Width = new ColumnWidth(43, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "Indicators", Width = new ColumnWidth(43, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "IsManual", Width = new ColumnWidth(58, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "TaskName", Width = new ColumnWidth(174, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ManualDuration", Width = new ColumnWidth(80, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ManualStart", Width = new ColumnWidth(94, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ManualFinish", Width = new ColumnWidth(94, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "PredecessorsIdText", Width = new ColumnWidth(102, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ResourcesText", Width = new ColumnWidth(124, false) });

                    return t;

                // The only preset created with ShowInMenu false.
                case ProjectTableCreationType.ConstraintDatesTaskTable:
                    t.Key = "Constraint Dates";
                    t.ShowInMenu = false;

                    t.Columns.Add(new ProjectColumn() { Key = "ID", Width = new ColumnWidth(43, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "TaskName", Width = new ColumnWidth(174, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ManualDuration", Width = new ColumnWidth(80, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ConstraintType", Width = new ColumnWidth(138, false) });                    
                    t.Columns.Add(new ProjectColumn() { Key = "ConstraintDate", Width = new ColumnWidth(109, false) });
                    return t;

                case ProjectTableCreationType.ScheduleTaskTable:
                    t.Key = "Schedule";
                    t.ShowInMenu = true;

                    t.Columns.Add(new ProjectColumn() { Key = "ID", Width = new ColumnWidth(43, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "IsManual", Width = new ColumnWidth(58, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "TaskName", Width = new ColumnWidth(174, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ManualStart", Width = new ColumnWidth(94, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "ManualFinish", Width = new ColumnWidth(94, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "LateStart", Width = new ColumnWidth(87, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "LateFinish", Width = new ColumnWidth(87, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "TotalSlack", Width = new ColumnWidth(87, false) });
                    t.Columns.Add(new ProjectColumn() { Key = "FreeSlack", Width = new ColumnWidth(87, false) });

                    return t;

            }

           

            // A type with no case here gets null, not an empty table; the instance created above
            // is discarded.
            return null;

        }

        /// <summary>
        /// Returns one table per ProjectTableCreationType value, in the order GetEnumValues gives
        /// them. An enum value with no case in Create leaves null in that slot of the array.
        /// </summary>
        public static IEnumerable<ProjectTable> CreateTables()
        {
            List<ProjectTableCreationType> ctypes = ScheduleUtilities.GetEnumValues<ProjectTableCreationType>();
            // The array length equals the enum value count, so each index i holds the table for
            // ctypes[i].
            ProjectTable[] ret = new ProjectTable[ctypes.Count];
            for (int i = 0; i < ctypes.Count; i++)
            {
                ret[i] = ProjectTable.Create(ctypes[i]);
            }
            return ret;
        }


        #endregion CreateMacroviewColumnTables

        #region Copy
        /// <summary>
        /// Produces a new table on the default storage with the same Key, ShowInMenu and a
        /// per-column Copy of each column, in the same order. DateStringFormat,
        /// DefaultColumnSettings, ColumnIds and DataItem are not carried over.
        /// </summary>
        internal ProjectTable Copy()
        {
            ProjectTable t = new ProjectTable();

            t.Key = this.Key;
            t.ShowInMenu = this.ShowInMenu;

            foreach (ProjectColumn c in this.Columns)
            {
                // Each column is copied rather than shared, so editing a column of the copy leaves
                // this table's columns unchanged.
                t.Columns.Add(c.Copy());
            }

            return t;
        }
        #endregion //Copy

        #region InitializeStorage

        /// <summary>
        /// Switches to the given storage and copies the current property values into it.
        /// </summary>
        internal void InitializeStorage(IPropertyStorage<ProjectTable, int> storage)
        {
            // The assignment comes first: after it, property reads through the retriever go to the
            // new storage. The copy then takes this table's values from the default storage, which
            // reads the table's own fields, and writes them into the new storage.
            _storage = storage;
            StorageProps.Info.Instance.CopyValues(this, _storage,
                this, StorageProps.Info.Instance._defaultStorage, null, null);
        }
        #endregion //InitializeStorage

        #endregion //Methods
    }
}
