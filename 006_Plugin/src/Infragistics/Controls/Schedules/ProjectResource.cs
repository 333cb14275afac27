using Infragistics;

namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Represents a resource that is assigned to a project task.
    /// </summary>    
    public class ProjectResource : PropertyChangeNotifierExtended
    {
        #region Member Variables

        private string _uniqueId;
        private string _displayName;
        private object _dataItem;
        /// <summary>
        /// Every instance starts on the one default storage shared through the Info singleton. That
        /// storage reads and writes this object's own fields through the public properties.
        /// InitializeStorage replaces it per instance.
        /// </summary>
        private IPropertyStorage<ProjectResource, int> _storage = ProjectResource.StorageProps.Info.Instance._defaultStorage;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="ProjectResource"/>
        /// </summary>
        public ProjectResource()
        {
        }

        #endregion Constructors

        #region Base Class Overrides

        /// <summary>
        /// Only changes raised by this instance itself are pushed into the storage. Notifications
        /// bubbling up from other senders go to the base handler unchanged.
        /// </summary>
        internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
        {
            if (object.ReferenceEquals(this, sender))
                StorageProps.Info.Instance.SyncPropToStorage(this, property);

            base.OnSubObjectPropertyChanged(sender, property, extraInfo);
        }

        #endregion Base Class Overrides

        #region Properties

        #region Public Properties
        /// <summary>
        /// Gets the data object associated with the <see cref="ProjectResource"/>.
        /// </summary>
        /// <remarks>
        /// <para class="note"><b>Note:</b> This will be null if the <see cref="ProjectResource"/> was not derived from a data object.</para>
        /// </remarks>
        public object DataItem
        {
            get 
            { 
                // The stored value may be an IdToken that wraps the real data object. The getter
                // unwraps it, so callers never see the token.
                var idToken = _dataItem as ViewItemManager<ProjectResource>.IdToken;

                if (idToken == null)
                    return _dataItem;

                return idToken.DataItem;
            }
            // The raw value is stored as given, token or not. GetDataItemInternal returns it
            // without unwrapping.
            internal set
            {
                _dataItem = value;
            }
        }

        /// <summary>
        /// Gets or sets the name that is used to display the <see cref="ProjectResource"/> in the UI.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property defines the name that is used to display the <see cref="ProjectResource"/>, e.g. in the resource column of a <see cref="XamGantt"/> control. If this property is not set, the <see cref="UniqueId"/> property, if set, will be used for displaying the resource.
        /// </para>
        /// </remarks>
        public string DisplayName
        {
             set
             {
                 
                 this.SetField(ref _displayName, value, "DisplayName");
             }
             get
             {
                 return _displayName;
                 
             }
        }

        /// <summary>
        /// Gets or sets an application-defined unique identifier for the <see cref="ProjectResource"/>, e.g. the name as displayed.
        /// </summary>
        /// <remarks>
        /// If <see cref="DisplayName"/> is empty, the name displayed by XamGantt is taken from this property.
        /// <para class="note"><b>Note:</b> Resource assignments of tasks are defined as comma-separated list of resource identifiers, e.g. "Resource A, Resource B". All characters except from commas and new-line characters are allowed for resource names. To avoid conflicts and to ensure correct deserialization of these strings into resource assignments, it is recommended that you avoid using commas and new-line characters in the <see cref="UniqueId"/> property.</para>
        /// </remarks>
        public string UniqueId
        {
             set
             {
                 
                 this.SetField(ref _uniqueId, value, "UniqueId");
             }
             get
             {
                 return _uniqueId;
                 
             }
        }

        #endregion Public Properties

        #region Internal Properties

        /// <summary>
        /// Once the new storage is assigned, the values held so far are copied over from the
        /// default storage. Values set before this call are therefore not lost.
        /// </summary>
        internal void InitializeStorage(IPropertyStorage<ProjectResource, int> storage)
        {
            _storage = storage;

            // copy the current values to the new storage
            StorageProps.Info.Instance.CopyValues(this, _storage, this, ProjectResource.StorageProps.Info.Instance._defaultStorage, null, null);
        }
        #endregion Internal Properties

        #endregion Properties

        #region StorageProps class
        internal static class StorageProps
        {
            #region Index

            // !!NOTE!! we use the assumption that the enums used for the itemproperty store ids
            // is 0 based - we map the properties to the delegates using the propid as an index
            // and we need to be able to use the first included property so we cannot define it with
            // InvalidPropStorageId since that is a negative number

            internal const int UniqueId = 0;  // String
            /// <summary>
            /// The ids are 0-based and index the property maps. A new property must take the next
            /// free number, and no id may be reused or skipped.
            /// </summary>
            internal const int DisplayName = 1;  // String
            #endregion

            #region Info class
            /// <summary>
            /// Describes how ProjectResource properties map to storage. One shared instance serves
            /// every resource.
            /// </summary>
            internal class Info : GanttStoragePropsInfo<ProjectResource>
            {
                #region Member Variables

                /// <summary>
                /// Created once per AppDomain when the type is first touched. Every resource's
                /// default storage comes from this object.
                /// </summary>
                private static Info g_instance = new Info();

                #endregion Member Variables

                #region Constructor

                /// <summary>
                /// _storageRetriever must be set before the PropInfo array is built, because each
                /// entry captures it.
                /// </summary>
                protected override void Initialize(IMap<int, PropInfo> map)
                {
                    // This reads the per-instance _storage field, so the PropInfos follow whatever
                    // storage InitializeStorage installs later.
                    _storageRetriever = i => i._storage;

                    PropInfo[] infos = new PropInfo[] {
                        new TypedPropInfo<ProjectResource, 
                                          string>(UniqueId,
                                                  "UniqueId",
                                                  _storageRetriever,
                                                  ProjectResourceProperty.UniqueId),
                        new TypedPropInfo<ProjectResource, 
                                          string>(DisplayName,
                                                  "DisplayName",
                                                  _storageRetriever,
                                                  ProjectResourceProperty.DisplayName),
                    };

                    StoragePropsInfo.FillMap(infos, map);

                    // Runs after FillMap. The default storage is built with this Info, so it needs
                    // the finished map.
                    InitDefaultStorage();
                }

                #endregion Constructor

                #region Properties

                internal static Info Instance
                {
                    get { return g_instance; }
                }

                #endregion Properties

                #region Methods

                #region InitDefaultStorage
                private void InitDefaultStorage()
                {
                    // Each delegate store goes through the public setter. Writing through the
                    // default storage therefore raises the normal change notification via
                    // SetField.
                    IMap<int, IPropertyStore> stores = MapsFactory.CreateMapHelper<int, IPropertyStore>();

                    // properties are assumed to not be included only if they impact performance
                    stores[UniqueId] = new DelegatePropertyStore<ProjectResource, string>(
                        i=>i.UniqueId, 
                        (i,v)=>i.UniqueId = v);

                    stores[DisplayName] = new DelegatePropertyStore<ProjectResource, string>(
                        i => i.DisplayName,
                        (i, v) => i.DisplayName = v);

                    // This single storage is shared by all resources that have not been given
                    // their own.
                    _defaultStorage = new PropertyStorage<ProjectResource, int>(stores, this);
                }

                #endregion // InitDefaultStorage
                #endregion // Methods

                #region Internal Methods

                /// <summary>
                /// Returns the raw field, which may be an IdToken, unlike the public DataItem
                /// getter.
                /// </summary>
                internal static object GetDataItemInternal(ProjectResource item)
                {
                    return item._dataItem;
                }

                /// <summary>
                /// Gives the storage code access to the instance's change notification.
                /// </summary>
                internal static void RaisePropertyChangedEvent(ProjectResource item, string propName)
                {
                    item.RaisePropertyChangedEvent(propName);
                }

                #endregion Internal Methods
            }
            #endregion Info class
        }
        #endregion StorageProps class
    }
}
