using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Defines the behavior and properties for a <see cref="XamProjectGrid.Columns">column of data</see>.
	/// </summary>
	public class ProjectColumnDefinition : PropertyChangeNotifierExtended
	{
		internal const bool DefaultAllowCaseSensitiveSort = true;

		private bool _isUnbound;
		private bool? _allowCaseSensitiveSort;
		private Type _dataType;
		private string _displayName;
		private bool? _isFilterable;
		private bool? _isReadOnly;
		private bool? _isSortable;
		private string _key;
		private object _sortComparer;
		private IValueConverter _valueConverter;
		private object _valueConverterParameter;
		private IValueConverter _editorValueConverter;
		private object _editorValueConverterParameter;
		private DataTemplate _unboundItemTemplate;
		private Func<IProjectTask, IProjectTask, int> _taskSortComparison;
		private bool _isCustom = true;

		/// <summary>
		/// Initializes a new instance of <see cref="ProjectColumnDefinition"/>.
		/// </summary>
		public ProjectColumnDefinition()
		{
		}

		/// <summary>
		///  Named event for handling sub-object changes.
		/// </summary>
		internal override void OnSubObjectPropertyChanged(object sender, string property, object extraInfo)
		{
			if (sender == (object)this)
			{
				switch (property)
				{
					case "IsCustom":
					case "Key":
					case "SortComparer":
						{
							this.TaskSortComparison = null;
							break;
						}

				}
			}

			base.OnSubObjectPropertyChanged(sender, property, extraInfo);
		}

		/// <summary>
		/// Gets or sets whether case sensitive sorting is allowed for the column.
		/// If not defined this will default to the value specified by <see cref="XamProjectGrid.IsSortingCaseSensitive"/>.
		/// </summary>
		/// <seealso cref="IsSortingCaseSensitive"/>
		/// <seealso cref="CanBeSorted"/>
		/// <seealso cref="SortComparer"/>
		[DefaultValue(null)]
		public bool? AllowCaseSensitiveSort
		{
			get
			{
				return _allowCaseSensitiveSort;
			}
			set
			{
				this.SetField<bool?>(ref _allowCaseSensitiveSort, value, "AllowCaseSensitiveSort");
			}
		}

		/// <summary>
		/// Gets or sets the data type to use for the column, if not defined then it will be calculated based on the <see cref="Key"/>. 
		/// For columns that cannot calculate the data type this defaults to <see cref="String"/>.
		/// </summary>
		/// <seealso cref="Key"/>
		/// <seealso cref="ValueConverter"/>
		/// <seealso cref="ValueConverterParameter"/>
		[Browsable(false)]
		[DefaultValue(null)]
		public Type DataType
		{
			get
			{
				return _dataType;
			}
			set
			{
				this.SetField<Type>(ref _dataType, value, "DataType");
			}
		}

		/// <summary>
		/// Gets or sets the display name of the column as shown in the header area for the column, if not specified then the <see cref="Key">name of the column</see> will be used.
		/// </summary>
		[DefaultValue(null)]
		public string DisplayName
		{
			get
			{
				return _displayName;
			}
			set
			{
				if (this.SetField<string>(ref _displayName, value, "DisplayName"))
				{
					this.OnPropertyChanged("DisplayNameResolved");
				}
			}
		}

		/// <summary>
		/// Returns the <see cref="DisplayName"/> if set, otherwise the <see cref="Key"/>.
		/// </summary>
		public string DisplayNameResolved
		{
			get { return _displayName ?? _key; }
		}

		/// <summary>
		/// Gets or sets a converter to convert the value to use in the EditTemplate.
		/// </summary>
		/// <seealso cref="EditorValueConverterParameter"/>
		[DefaultValue(null)]
		public IValueConverter EditorValueConverter
		{
			get
			{
				return _editorValueConverter;
			}
			set
			{
				this.SetField<IValueConverter>(ref _editorValueConverter, value, "EditorValueConverter");
			}
		}

		/// <summary>
		/// Gets or sets a paramater that is provided to the <see cref="EditorValueConverter"/> when converting the value to display in the EditTemplate.
		/// </summary>
		/// <seealso cref="EditorValueConverter"/>
		[DefaultValue(null)]
		public object EditorValueConverterParameter
		{
			get
			{
				return _editorValueConverterParameter;
			}
			set
			{
				this.SetField<object>(ref _editorValueConverterParameter, value, "EditorValueConverterParameter");
			}
		}

		/// <summary>
		/// Gets whether the column is a custom column (coming from the <see cref="XamProjectGrid.Columns"/> collection) rather than a
		/// built-in one (coming from one of the <see cref="XamProjectGrid.BuiltInColumnSettings"/> collections).
		/// </summary>
		/// <seealso cref="XamProjectGrid.Columns"/>
		/// <seealso cref="XamProjectGrid.BuiltInColumnSettings"/>
		/// <seealso cref="ProjectColumnSettingsBase.ColumnKey"/>
		/// <seealso cref="ProjectColumnSettingsBase.IsVisible"/>
		[Browsable(false)]
		public bool IsCustom
		{
			get
			{
				return _isCustom;
			}
			internal set
			{
				this.SetField<bool>(ref _isCustom, value, "IsCustom");
			}
		}

		/// <summary>
		/// Gets or sets a value determining whether the custom column is a filterable column. 
		/// If not specified this will default to the <see cref="AutoGenerateFilterableColumns"/> value on the  Grid.
		/// Note for built-in columns this value is ignored as they are not filterable.
		/// </summary>
		/// <seealso cref="AutoGenerateFilterableColumns"/>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsSortable"/>
		[DefaultValue(null)]
		internal bool? IsFilterable
		{
			get
			{
				return _isFilterable;
			}
			set
			{
				this.SetField<bool?>(ref _isFilterable, value, "IsFilterable");
			}
		}
		
		/// <summary>
		/// Gets or sets a value determining whether the column is read/only.
		/// If no set this will default to the <see cref="XamProjectGrid.IsReadOnly"/> value on the grid or <see cref="ProjectTasks.IsReadOnly"/> value if for the source <see cref="ProjectTasksList"/>.
		/// </summary>
		/// <seealso cref="XamProjectGrid.IsReadOnly"/>
		/// <seealso cref="ProjectTasks.IsReadOnly"/>
		/// <seealso cref="ProjectTasksList.EditSettings"/>
		/// <seealso cref="IProjectTask.IsReadOnly"/>
		/// <seealso cref="ProjectColumnSettingsBase.IsReadOnly"/>
		/// <seealso cref="AutoGenerateFilterableColumns"/>
		/// <seealso cref="IsFilterable"/>
		[DefaultValue(null)]
		public bool? IsReadOnly
		{
			get
			{
				return _isReadOnly;
			}
			set
			{
				this.SetField<bool?>(ref _isReadOnly, value, "IsReadOnly");
			}
		}

		/// <summary>
		/// Gets or sets a value determining whether the column is sortable.
		/// This property is only considered for non read-only columns and if the value has not be defined
		/// then it will default to the <see cref="AutoGenerateSortableColumns"/> value on the Grid.
		/// </summary>
		/// <seealso cref="SortComparer"/>
		/// <seealso cref="IsSortingCaseSensitive"/>
		/// <seealso cref="AutoGenerateSortableColumns"/>
		/// <seealso cref="IsReadOnly"/>
		/// <seealso cref="IsFilterable"/>
		[DefaultValue(null)]
		public bool? IsSortable
		{
			get
			{
				return _isSortable;
			}
			set
			{
				this.SetField<bool?>(ref _isSortable, value, "IsSortable");
			}
		}

		/// <summary>
		/// Gets or sets the key that identifies a property on <see cref="IProjectTask"/> to which the column is bound.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This property is required and cannot be <see langword="null"/> or an empty string.
		/// </para>
		/// </remarks>
		/// <seealso cref="ValueConverter"/>
		/// <seealso cref="ValueConverterParameter"/>
		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				if (this.SetField<string>(ref _key, value, "Key"))
				{
					this.OnPropertyChanged("DisplayNameResolved");

				}
			}
		}

		/// <summary>
		/// Gets or sets an implementation of <see cref="IComparer"/>, <see cref="IComparer{T}"/> or <see cref="Comparison{T}"/> used to compare values in the column.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note: </b>The delegate should accept <see cref="IProjectTask"/> or an <see cref="IComparer"/> should be provider with a type constraint of <see cref="IProjectTask"/>.</para>
		/// </remarks>
		/// <seealso cref="Key"/>
		/// <seealso cref="ValueConverter"/>
		/// <seealso cref="ValueConverterParameter"/>
		/// <seealso cref="AllowCaseSensitiveSort"/>
		[DefaultValue(null)]
		public object SortComparer
		{
			get
			{
				return _sortComparer;
			}
			set
			{
				this.SetField<object>(ref _sortComparer, value, "SortComparer");
			}
		}

		/// <summary>
		/// Gets or sets a converter to use for displaying and editing the value.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// Because the grid's sorting, grouping and filtering do not use the Binding, it is important
		/// to provide value converters for displaying values other than natively as they are represented in the underlying data.
		/// </para>
		/// </remarks>
		/// <seealso cref="Key"/>
		/// <seealso cref="ValueConverterParameter"/>
		/// <seealso cref="DataType"/>
		/// <seealso cref="EditorValueConverter"/>
		[DefaultValue(null)]
		public IValueConverter ValueConverter
		{
			get
			{
				return _valueConverter;
			}
			set
			{
				this.SetField<IValueConverter>(ref _valueConverter, value, "ValueConverter");
			}
		}

		/// <summary>
		/// Gets or sets a paramater that is provided to <see cref="ValueConverter"/>.
		/// </summary>
		/// <seealso cref="Key"/>
		/// <seealso cref="ValueConverter"/>
		/// <seealso cref="DataType"/>
		[DefaultValue(null)]
		public object ValueConverterParameter
		{
			get
			{
				return _valueConverterParameter;
			}
			set
			{
				this.SetField<object>(ref _valueConverterParameter, value, "ValueConverterParameter");
			}
		}

		#region Internal Properties

		[Browsable(false)]
		internal bool IsUnbound
		{
			get
			{
				return _isUnbound;
			}
			set
			{
				this.SetField<bool>(ref _isUnbound, value, "IsUnbound");
			}
		}

		internal Func<IProjectTask, IProjectTask, int> TaskSortComparison
		{
			get
			{
				if (_taskSortComparison == null)
					_taskSortComparison = this.CreateTaskSortComparison();

				return _taskSortComparison;
			}
			private set
			{
				this.SetField<Func<IProjectTask, IProjectTask, int>>(ref _taskSortComparison, value, "TaskSortComparison");
			}
		}

		internal DataTemplate UnboundItemTemplate
		{
			get
			{
				return _unboundItemTemplate;
			}
			set
			{
				this.SetField<DataTemplate>(ref _unboundItemTemplate, value, "UnboundItemTemplate");
			}
		}

		#endregion // Internal Properties

		#region Methods

		#region Internal Methods

		internal void InitializeValueConverter(IValueConverter converter, bool displayConverter, bool editConverter)
		{
			if (displayConverter && converter != _valueConverter)
			{
				_valueConverter = converter;
				this.OnPropertyChanged("ValueConverter");
			}

			if (editConverter && converter != _editorValueConverter)
			{
				_editorValueConverter = converter;
				this.OnPropertyChanged("EditorValueConverter");
			}
		}

		#endregion // Internal Methods

		#region Protected Methods

		/// <summary>
		/// Sets the value of an OwnedProperty and raises the <see cref="E:PropertyChanged"/> event if the value of the field has changed.
		/// </summary>
		/// <typeparam name="T">The type of the field to change.</typeparam>
		/// <param name="member">The field to change.</param>
		/// <param name="value">The desired value for the field.</param>
		/// <param name="propertyName">The name of the field that is being changed.</param>
		/// <returns>True if the field has changed, otherwise False</returns>
		protected override bool SetField<T>(ref T member, T value, string propertyName)
		{
			if (!this.IsCustom)
			{
				switch (propertyName)
				{
					case "Key":
					case "ValueConverter":
					case "ValueConverterParameter":
						{
							throw new InvalidOperationException(Project.GetString("LE_InvalidBuiltInColumnDefinitionChange", propertyName));
						}
				}
			}

			return base.SetField<T>(ref member, value, propertyName);
		}

		#endregion // Protected Methods

		#region Private Methods

		private Func<IProjectTask, IProjectTask, int> CreateTaskSortComparison()
		{
			if (this.IsCustom == false)
			{
				if (this.SortComparer == null)
				{
					switch (this.Key)
					{
						case "PredecessorsIdText": return ProjectTaskDependencyStringSortComparer.Predecessors.Compare;
						case "SuccessorsIdText": return ProjectTaskDependencyStringSortComparer.Successors.Compare;
						case "ResourcesText": return ProjectTaskResourceStringSortComparer.Instance.Compare;
					}
				}

				return ComparerHelper.CreateComparison<IProjectTask>(this.Key, this.SortComparer);
			}

			return null;
		}

		#endregion // Private Methods

		#endregion // Methods
	}
}
