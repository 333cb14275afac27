using System;
using System.Windows;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Base class for <see cref="ProjectColumnSettings"/> and <see cref="ProjectKeyedColumnSettings"/>
	/// </summary>
	/// <seealso cref="XamProjectGrid.BuiltInColumnSettings"/>
	public abstract class ProjectColumnSettingsBase : ProjectSettingsBase
	{
		#region Private Members

		/// <summary>
		/// Each field mirrors the dependency property of the same name. Within this class, only the
		/// constructor and that property's change callback write it, so the field always holds the
		/// last effective value. Null means nothing is set at column level, and the grid-level
		/// value applies as the property remarks describe.
		/// </summary>
		private bool? _allowHide;
		private bool? _allowMove;
		private bool? _allowResize;
		private bool? _allowShow;
		private bool? _isReadOnly;
		private double? _maxWidth;
		private double? _minWidth;
		/// <summary>
		/// This is the only mirror that is a reference type. Null means no header template, and the
		/// alignment settings then apply.
		/// </summary>
		private DataTemplate _headerTemplate;
		private HorizontalAlignment? _headerTextHorizontalAlignment;
		private VerticalAlignment? _headerTextVerticalAlignment;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ProjectColumnSettingsBase"/>.
		/// </summary>
		protected ProjectColumnSettingsBase()
			: base()
		{
			// Change callbacks do not fire for a property's registered default, so each mirror
			// field is seeded here from GetValue. With every default registered as null, each
			// field starts out null. The base constructor has already run by this point.
			_allowHide = (bool?)this.GetValue(AllowHideProperty);
			_allowMove = (bool?)this.GetValue(AllowMoveProperty);
			_allowResize = (bool?)this.GetValue(AllowResizeProperty);
			_allowShow = (bool?)this.GetValue(AllowShowProperty);
			_headerTemplate = (DataTemplate)this.GetValue(HeaderTemplateProperty);
			_headerTextHorizontalAlignment = (HorizontalAlignment?)this.GetValue(HeaderTextHorizontalAlignmentProperty);
			_headerTextVerticalAlignment = (VerticalAlignment?)this.GetValue(HeaderTextVerticalAlignmentProperty);
			_isReadOnly = (bool?)this.GetValue(IsReadOnlyProperty);
			_maxWidth = (double?)this.GetValue(MaxWidthProperty);
			_minWidth = (double?)this.GetValue(MinWidthProperty);
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// The mirror field is updated before NotifyPropertyChanged runs, so anything reacting to
		/// the notification reads the new value from the field. A null NewValue unboxes to a bool?
		/// with no value.
		/// </summary>
		private static void OnAllowHideChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._allowHide = (bool?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets whether the user can hide this column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowHiddenColumns"/>.
        /// </remarks>
        /// <seealso cref="IsVisible"/>
        /// <seealso cref="IsVisibleProperty"/>
        /// <seealso cref="DependencyProperty.UnsetValue"/>
        public static readonly DependencyProperty AllowHideProperty = DependencyPropertyUtilities.Register("AllowHide",
			typeof(bool?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnAllowHideChanged)));
		/// <summary>
		/// Gets or sets whether the user can hide this column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowHiddenColumns"/>.
		/// </remarks>
		/// <seealso cref="IsVisible"/>
		/// <seealso cref="IsVisibleProperty"/>
		/// <seealso cref="DependencyProperty.UnsetValue"/>
		public bool? AllowHide
		{
			// Reads the dependency property store rather than the mirror field. The callback keeps
			// the two equal, so either gives the same answer.
			get
			{
				return (bool?)this.GetValue(ProjectColumnSettingsBase.AllowHideProperty);
			}
			// Goes through SetValue so the change callback runs and the mirror field follows.
			// Assigning the value already held raises no callback and no notification.
			set
			{
				this.SetValue(ProjectColumnSettingsBase.AllowHideProperty, value);
			}
		}

		/// <summary>
		/// Same order as OnAllowHideChanged: mirror field first, then the notification.
		/// </summary>
		private static void OnAllowMoveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._allowMove = (bool?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets whether the user can move this column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowColumnMoving"/>.
        /// </remarks>
        /// <seealso cref="IsVisible"/>
        /// <seealso cref="IsVisibleProperty"/>
        /// <seealso cref="DependencyProperty.UnsetValue"/>
        /// <seealso cref="XamProjectGrid.AllowChildColumnMoving"/>
        public static readonly DependencyProperty AllowMoveProperty = DependencyPropertyUtilities.Register("AllowMove",
			typeof(bool?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnAllowMoveChanged)));
		/// <summary>
		/// Gets or sets whether the user can move this column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowColumnMoving"/>.
		/// </remarks>
		/// <seealso cref="IsVisible"/>
		/// <seealso cref="IsVisibleProperty"/>
		/// <seealso cref="DependencyProperty.UnsetValue"/>
		/// <seealso cref="XamProjectGrid.AllowChildColumnMoving"/>
		public bool? AllowMove
		{
			get
			{
				return (bool?)this.GetValue(ProjectColumnSettingsBase.AllowMoveProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.AllowMoveProperty, value);
			}
		}

		/// <summary>
		/// Same order as OnAllowHideChanged: mirror field first, then the notification.
		/// </summary>
		private static void OnAllowResizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._allowResize = (bool?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets whether the user can resize the column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowColumnResizing"/>.
        /// </remarks>
        /// <seealso cref="IsVisible"/>
        /// <seealso cref="IsVisibleProperty"/>
        /// <seealso cref="DependencyProperty.UnsetValue"/>
        public static readonly DependencyProperty AllowResizeProperty = DependencyPropertyUtilities.Register("AllowResize",
			typeof(bool?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnAllowResizeChanged)));
		/// <summary>
		/// Gets or sets whether the user can resize the column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowColumnResizing"/>.
		/// </remarks>
		/// <seealso cref="IsVisible"/>
		/// <seealso cref="IsVisibleProperty"/>
		/// <seealso cref="DependencyProperty.UnsetValue"/>
		public bool? AllowResize
		{
			get
			{
				return (bool?)this.GetValue(ProjectColumnSettingsBase.AllowResizeProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.AllowResizeProperty, value);
			}
		}

		/// <summary>
		/// AllowShow is stored independently of AllowHide, even though both fall back to the same
		/// grid setting. One can be true while the other is false.
		/// </summary>
		private static void OnAllowShowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._allowShow = (bool?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets whether the user can show this column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowHiddenColumns"/>.
        /// </remarks>
        /// <seealso cref="IsVisible"/>
        /// <seealso cref="IsVisibleProperty"/>
        /// <seealso cref="DependencyProperty.UnsetValue"/>
        public static readonly DependencyProperty AllowShowProperty = DependencyPropertyUtilities.Register("AllowShow",
			typeof(bool?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnAllowShowChanged)));
		/// <summary>
		/// Gets or sets whether the user can show this column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="AllowHiddenColumns"/>.
		/// </remarks>
		/// <seealso cref="IsVisible"/>
		/// <seealso cref="IsVisibleProperty"/>
		/// <seealso cref="DependencyProperty.UnsetValue"/>
		public bool? AllowShow
		{
			get
			{
				return (bool?)this.GetValue(ProjectColumnSettingsBase.AllowShowProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.AllowShowProperty, value);
			}
		}

		/// <summary>
		/// HeaderTemplate is registered with a default and a callback passed directly, not through
		/// CreateMetadata. Its callback still follows the same order: mirror field first, then the
		/// notification.
		/// </summary>
		private static void OnHeaderTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._headerTemplate = (DataTemplate)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets a template for rendering the column header cell.
        /// </summary>
        /// <seealso cref="DataTemplate"/>
        public static readonly DependencyProperty HeaderTemplateProperty = DependencyPropertyUtilities.Register("HeaderTemplate",
			typeof(DataTemplate),
			typeof(ProjectColumnSettingsBase),
			null,
			new PropertyChangedCallback(OnHeaderTemplateChanged));
		/// <summary>
		/// Gets or sets a template for rendering the column header cell.
		/// </summary>
		/// <seealso cref="DataTemplate"/>
		public DataTemplate HeaderTemplate
		{
			get
			{
				return (DataTemplate)this.GetValue(ProjectColumnSettingsBase.HeaderTemplateProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.HeaderTemplateProperty, value);
			}
		}

		/// <summary>
		/// A boxed HorizontalAlignment unboxes straight into the nullable, and null gives a value
		/// with HasValue false. Both vertical and horizontal alignment are stored even when a
		/// HeaderTemplate is set.
		/// </summary>
		private static void OnHeaderTextHorizontalAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._headerTextHorizontalAlignment = (HorizontalAlignment?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets the horizontal alignment for the header text in this column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{HorizontalAlignment}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.HeaderTextHorizontalAlignment"/>.
        /// This setting does not apply if a <see cref="HeaderTemplate"/> has been specified as the template cell maintains the control over it's appearance.
        /// </remarks>
        /// <seealso cref="HeaderTextVerticalAlignmentProperty"/>
        /// <seealso cref="HeaderTemplate"/>
        public static readonly DependencyProperty HeaderTextHorizontalAlignmentProperty = DependencyPropertyUtilities.Register("HeaderTextHorizontalAlignment",
			typeof(HorizontalAlignment?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnHeaderTextHorizontalAlignmentChanged)));
		/// <summary>
		/// Gets or sets the horizontal alignment for the header text in this column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{HorizontalAlignment}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.HeaderTextHorizontalAlignment"/>.
		/// This setting does not apply if a <see cref="HeaderTemplate"/> has been specified as the template cell maintains the control over it's appearance.
		/// </remarks>
		/// <seealso cref="TaskTextVerticalAlignment"/>
		/// <seealso cref="HeaderTextVerticalAlignmentProperty"/>
		/// <seealso cref="HeaderTemplate"/>
		public HorizontalAlignment? HeaderTextHorizontalAlignment
		{
			get
			{
				return (HorizontalAlignment?)this.GetValue(ProjectColumnSettingsBase.HeaderTextHorizontalAlignmentProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.HeaderTextHorizontalAlignmentProperty, value);
			}
		}

		private static void OnHeaderTextVerticalAlignmentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._headerTextVerticalAlignment = (VerticalAlignment?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets the vertical alignment for the header text in this column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{VerticalAlignment}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.HeaderTextVerticalAlignment"/>.
        /// This setting does not apply if a <see cref="HeaderTemplate"/> has been specified as the template cell maintains the control over it's appearance.
        /// </remarks>
        /// <seealso cref="HeaderTextHorizontalAlignmentProperty"/>
        /// <seealso cref="HeaderTemplate"/>
        public static readonly DependencyProperty HeaderTextVerticalAlignmentProperty = DependencyPropertyUtilities.Register("HeaderTextVerticalAlignment",
			typeof(VerticalAlignment?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnHeaderTextVerticalAlignmentChanged)));
		/// <summary>
		/// Gets or sets the vertical alignment for the header text in this column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{VerticalAlignment}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.HeaderTextVerticalAlignment"/>.
		/// This setting does not apply if a <see cref="HeaderTemplate"/> has been specified as the template cell maintains the control over it's appearance.
		/// </remarks>
		/// <seealso cref="TaskTextHorizontalAlignment"/>
		/// <seealso cref="HeaderTextHorizontalAlignmentProperty"/>
		/// <seealso cref="HeaderTemplate"/>
		public VerticalAlignment? HeaderTextVerticalAlignment
		{
			get
			{
				return (VerticalAlignment?)this.GetValue(ProjectColumnSettingsBase.HeaderTextVerticalAlignmentProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.HeaderTextVerticalAlignmentProperty, value);
			}
		}

		/// <summary>
		/// Only the column-level value is kept here. The task-level IsReadOnly described in the
		/// remarks is not consulted in this class.
		/// </summary>
		private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._isReadOnly = (bool?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets whether the column is read/only.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.IsReadOnly"/>.
        /// In addition, the <see cref="IProjectTask.IsReadOnly">task settings</see> have the final say in determining if the column is read only. 
        /// For example if <see cref="IProjectTask.IsReadOnly"/> is <b>true</b> then regardless of the command settings all the columns for that row will be read only.
        /// </para>
        /// <para class="note"><b>Note:</b> For <see cref="ProjectKeyedColumnSettings"/> the <see cref="XamProjectGrid.Columns"/> collection takes precedence over the settings defined on the grid.</para>
        /// </remarks>
        /// <seealso cref="XamProjectGrid.Columns"/>
        /// <seealso cref="RowSeparatorIsReadOnly"/>
        /// <seealso cref="IProjectTask.IsReadOnly"/>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyUtilities.Register("IsReadOnly",
			typeof(bool?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnIsReadOnlyChanged)));
		/// <summary>
		/// Gets or sets whether the column is read/only.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// When <see cref="System.Nullable{Boolean}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.IsReadOnly"/>.
		/// In addition, the <see cref="IProjectTask.IsReadOnly">task settings</see> have the final say in determining if the column is read only. 
		/// For example if <see cref="IProjectTask.IsReadOnly"/> is <b>true</b> then regardless of the command settings all the columns for that row will be read only.
		/// </para>
		/// <para class="note"><b>Note:</b> For <see cref="ProjectKeyedColumnSettings"/> the <see cref="XamProjectGrid.Columns"/> collection takes precedence over the settings defined on the grid.</para>
		/// </remarks>
		/// <seealso cref="IsReadOnlyProperty"/>
		/// <seealso cref="XamProjectGrid.Columns"/>
		/// <seealso cref="RowSeparatorIsReadOnly"/>
		/// <seealso cref="IProjectTask.IsReadOnly"/>
		public bool? IsReadOnly
		{
			get
			{
				return (bool?)this.GetValue(ProjectColumnSettingsBase.IsReadOnlyProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.IsReadOnlyProperty, value);
			}
		}
		
		/// <summary>
		/// No range check is made. Negative values, NaN, infinity, or a MaxWidth below MinWidth are
		/// stored as given.
		/// </summary>
		private static void OnMaxWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._maxWidth = (double?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets the maximum width for the column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{Double}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.MaxColumnWidth"/>.
        /// </remarks>
        /// <seealso cref="MinWidth"/>
        public static readonly DependencyProperty MaxWidthProperty = DependencyPropertyUtilities.Register("MaxWidth",
			typeof(double?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnMaxWidthChanged)));
		/// <summary>
		/// Gets or sets the maximum width for the column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{Double}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamProjectGrid.MaxColumnWidth"/>.
		/// </remarks>
		/// <seealso cref="MinWidth"/>
		public double? MaxWidth
		{
			get
			{
				return (double?)this.GetValue(ProjectColumnSettingsBase.MaxWidthProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.MaxWidthProperty, value);
			}
		}

		/// <summary>
		/// As with MaxWidth, the value is stored as given. For example, MinWidth 200 with MaxWidth
		/// 100 is accepted here.
		/// </summary>
		private static void OnMinWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ProjectColumnSettingsBase control = (ProjectColumnSettingsBase)d;
			control._minWidth = (double?)e.NewValue;
			control.NotifyPropertyChanged(e);
		}
        /// <summary>
        /// Gets or sets the minimum width for the column.
        /// </summary>
        /// <remarks>
        /// When <see cref="System.Nullable{Double}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamScheduleGridBase.MinColumnWidth"/>.
        /// </remarks>
        /// <seealso cref="MaxWidth"/>
        public static readonly DependencyProperty MinWidthProperty = DependencyPropertyUtilities.Register("MinWidth",
			typeof(double?),
			typeof(ProjectColumnSettingsBase),
			DependencyPropertyUtilities.CreateMetadata(null,
				new PropertyChangedCallback(OnMinWidthChanged)));
		/// <summary>
		/// Gets or sets the minimum width for the column.
		/// </summary>
		/// <remarks>
		/// When <see cref="System.Nullable{Double}.HasValue"/> is <b>false</b> then the value will be inheritted from <see cref="XamScheduleGridBase.MinColumnWidth"/>.
		/// </remarks>
		/// <seealso cref="MaxWidth"/>
		public double? MinWidth
		{
			get
			{
				return (double?)this.GetValue(ProjectColumnSettingsBase.MinWidthProperty);
			}
			set
			{
				this.SetValue(ProjectColumnSettingsBase.MinWidthProperty, value);
			}
		}
		#endregion // Properties

		#region Methods

		#region Internal Methods

		/// <summary>
		/// MemberwiseClone makes a shallow copy without running a constructor, so the mirror fields
		/// carry over unchanged and the HeaderTemplate reference is shared, not duplicated. The
		/// cast succeeds only when this instance is a ProjectColumnSettings; on a
		/// ProjectKeyedColumnSettings it throws InvalidCastException.
		/// </summary>
		internal ProjectColumnSettings Copy()
		{
			return (ProjectColumnSettings)this.MemberwiseClone();
		}

		#endregion // Internal Methods

		#endregion // Methods
	}
}
