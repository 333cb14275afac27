using System;
using Infragistics;
using Infragistics.Controls.Grids;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// A column of a <see cref="ProjectTable"/>: the key of the task property it shows (see <see cref="ProjectColumnDefinition"/>), its header text and width.
	/// </summary>
	public class ProjectColumn : PropertyChangeNotifierExtended
	{
		#region Member Variables

		private string _key;
		private string _headerText;
		private ColumnWidth? _width;
		private object _dataItem; // value or token
		private IPropertyStorage<ProjectColumn, int> _storage = StorageProps.Info.Instance._defaultStorage;

		#endregion // Member Variables

		#region Base Class Overrides

		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == this)
				StorageProps.Info.Instance.SyncPropToStorage(this, property);

			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		#endregion // Base Class Overrides

		#region Properties

		/// <summary>
		/// Gets the data object associated with the column (null when it was not made from one).
		/// </summary>
		public object DataItem
		{
			get
			{
				var idToken = _dataItem as ViewItemManager<ProjectColumn>.IdToken;

				if (idToken == null)
					return _dataItem;

				return idToken.DataItem;
			}
			internal set
			{
				_dataItem = value;
			}
		}

		/// <summary>
		/// Returns or sets the text of the column header (null: the display name of the column definition).
		/// </summary>
		public string HeaderText
		{
			get { return _headerText; }
			set { this.SetField(ref _headerText, value, "HeaderText"); }
		}

		/// <summary>
		/// Returns or sets the key of the column definition the column shows.
		/// </summary>
		public string Key
		{
			get { return _key; }
			set { this.SetField(ref _key, value, "Key"); }
		}

		/// <summary>
		/// Returns or sets the width of the column (null: the grid's default).
		/// </summary>
		public ColumnWidth? Width
		{
			get { return _width; }
			set { this.SetField(ref _width, value, "Width"); }
		}

		#endregion // Properties

		#region Methods

		internal ProjectColumn Copy()
		{
			return new ProjectColumn { Key = this.Key, HeaderText = this.HeaderText, Width = this.Width };
		}

		internal void InitializeStorage(IPropertyStorage<ProjectColumn, int> storage)
		{
			_storage = storage;
			StorageProps.Info.Instance.CopyValues(this, _storage, this, StorageProps.Info.Instance._defaultStorage, null, null);
		}

		#endregion // Methods

		#region StorageProps class

		internal static class StorageProps
		{
			internal const int Id = 0;
			internal const int Key = 1;
			internal const int HeaderText = 2;
			internal const int Width = 3;

			internal class Info : GanttStoragePropsInfo<ProjectColumn>
			{
				private static Info g_instance = new Info();

				protected override void Initialize(IMap<int, PropInfo> map)
				{
					_storageRetriever = i => i._storage;

					PropInfo[] infos = new PropInfo[] {
						new TypedPropInfo<ProjectColumn, string>(Id, "Id", _storageRetriever, ProjectColumnProperty.Id),
						new TypedPropInfo<ProjectColumn, string>(Key, "Key", _storageRetriever, ProjectColumnProperty.Key),
						new TypedPropInfo<ProjectColumn, string>(HeaderText, "HeaderText", _storageRetriever, ProjectColumnProperty.HeaderText),
						new TypedPropInfo<ProjectColumn, ColumnWidth?>(Width, "Width", _storageRetriever, ProjectColumnProperty.Width),
					};

					StoragePropsInfo.FillMap(infos, map);

					IMap<int, IPropertyStore> stores = MapsFactory.CreateMapHelper<int, IPropertyStore>();

					// the id a table's column ids refer to is only kept
					stores[Id] = new DictionaryPropertyStore<ProjectColumn, string>();
					stores[Key] = new DelegatePropertyStore<ProjectColumn, string>(i => i.Key, (i, v) => i.Key = v);
					stores[HeaderText] = new DelegatePropertyStore<ProjectColumn, string>(i => i.HeaderText, (i, v) => i.HeaderText = v);
					stores[Width] = new DelegatePropertyStore<ProjectColumn, ColumnWidth?>(i => i.Width, (i, v) => i.Width = v);

					_defaultStorage = new PropertyStorage<ProjectColumn, int>(stores, this);
				}

				internal static Info Instance
				{
					get { return g_instance; }
				}

				internal static object GetDataItemInternal(ProjectColumn item)
				{
					return item._dataItem;
				}

				internal static void RaisePropertyChangedEvent(ProjectColumn item, string propName)
				{
					item.RaisePropertyChangedEvent(propName);
				}
			}
		}

		#endregion StorageProps class
	}
}
