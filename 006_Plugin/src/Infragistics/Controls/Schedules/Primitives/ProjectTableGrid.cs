/*
 * Drives a grid whose root columns come from a set of column definitions, ordered, shown and
 * configured according to an attached ProjectTable and layered column settings. Property-change
 * callbacks and the shared listener turn changes into pending bits in _flags through
 * QueueInvalidation, which asks a deferred operation to run VerifyState later. VerifyState clears
 * and handles those bits in a fixed order: date format, root column check, rebuild from
 * definitions, reorder by the table, then per-column synchronizers and finally a cell panel reset.
 * Each grid column carries a nested ProjectColumnSynchronizer in an attached property. The
 * synchronizer records dirty column properties and pushes resolved values onto its column when the
 * grid verifies. A version counter, bumped by settings, date format and time zone changes, makes
 * every synchronizer re-push all of its properties.
 */
#pragma warning disable 219 

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Collections;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
    // typed property attributes for resources
    [StyleTypedProperty( Property = "TextBoxStyle", StyleTargetType = typeof( System.Windows.Controls.TextBox ) )]
    [StyleTypedProperty( Property = "ComboBoxStyle", StyleTargetType = typeof( System.Windows.Controls.ComboBox ) )]
    [StyleTypedProperty( Property = "RowSelectorHeaderStyle", StyleTargetType = typeof( RowSelectorHeaderCellControl ) )]
    [StyleTypedProperty( Property = "RowSelectorCellStyle", StyleTargetType = typeof( RowSelectorCellControl ) )]
    public class ProjectTableGrid : XamGrid
    {
        #region Member Variables

        /// <summary>
        /// Wraps VerifyState. QueueAsyncVerification starts it, and VerifyState cancels any pending
        /// run so that a synchronous verification is not followed by a redundant deferred one.
        /// </summary>
        private DeferredOperation                                   _deferredValidationOperation;
        /// <summary>
        /// Holds two kinds of InternalFlags bits. The low bits mark pending work that VerifyState
        /// clears as it handles it. The high bits are status markers that are saved and restored
        /// around verification, column rebuilds, reordering and column drops.
        /// </summary>
        private InternalFlags                                       _flags;
        /// <summary>
        /// Shared listener passed to NotifyListenersHelper whenever ColumnDefinitions,
        /// ColumnSettings, DefaultColumnSettings or ProjectTable changes. Its notifications are
        /// routed to OnSubObjectPropertyChanged.
        /// </summary>
        private PropertyChangeListener<ProjectTableGrid>            _listener;
        /// <summary>
        /// The layout that ApplyColumnDefinitions and ApplyTableSettings rebuild. It is assigned
        /// only through InitializeColumnLayout, which also moves the collection and property change
        /// handlers from the old layout to the new one.
        /// </summary>
        private ColumnLayout                                        _rootColumnLayout;
        /// <summary>
        /// Maps each definition to the grid column built for it by the last ApplyColumnDefinitions.
        /// OnSubObjectPropertyChanged uses it to tell whether a changed definition needs a full
        /// rebuild or can be left to that column's synchronizer.
        /// </summary>
        private WeakDictionary<ProjectColumnDefinition, ColumnBase> _definitionToColumn;
        private int                                                 _columnSynchronizerVersion = -1; // Note: We start at an invalid value so the first column synchronizer gets initialized properly.
        /// <summary>
        /// Field copy of DateStringFormatResolved, kept current by its change callback.
        /// ResolveValueConverter reads it when it wraps date converters.
        /// </summary>
        private string                                              _dateStringFormatResolved;
        /// <summary>
        /// Optional hooks assigned through the internal properties below. Each one is invoked only
        /// when it is non-null, so leaving them unset keeps the base grid behaviour.
        /// </summary>
        private Action<RowBase>                                     _beforeRenderRowCallback;
        private Func<RowBase, Size, Size>                           _afterRenderRowCallback;
        private Action                                              _afterRowsPanelMeasure;
        private Action<MouseButtonEventArgs, RoutedEvent, bool>     _mouseButtonEventCallback;
        private Func<IDisposable>                                   _removeRangeDisposeCreator;
        private Action<ProjectTableGrid>                            _onTemplateAppliedCallback;

        /// <summary>
        /// Bindings to this grid's own properties, created once in the constructor.
        /// OnColumnAutoGenerated reuses the text box and combo box ones to bind each generated
        /// column's ColumnEditorStyle attached property.
        /// </summary>
        internal readonly Binding                                   DateStringFormatResolvedBinding;
        internal readonly Binding                                   TextBoxStyleBinding;
        internal readonly Binding                                   ComboBoxStyleBinding;
        #endregion //Member Variables

        #region Static Fields

        #region ColumnDefinitions

        /// <summary>
        /// Identifies the <see cref="ColumnDefinitions"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnDefinitionsProperty = DependencyPropertyUtilities.Register( "ColumnDefinitions",
            typeof( IKeyedList<ProjectColumnDefinition, string> ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, OnColumnDefinitionsChanged ) );
        #endregion //ColumnDefinitions

        #region ColumnSettings

        /// <summary>
        /// Identifies the <see cref="ColumnSettings"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnSettingsProperty = DependencyPropertyUtilities.Register( "ColumnSettings",
            typeof( IKeyedList<ProjectKeyedColumnSettings, string> ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, OnColumnSettingsChanged ) );

        #endregion //ColumnSettings

        #region ComboBoxStyle

        /// <summary>
        /// Identifies the <see cref="ComboBoxStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ComboBoxStyleProperty = DependencyPropertyUtilities.Register( "ComboBoxStyle",
            typeof( Style ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null ) );

        #endregion //ComboBoxStyle

        #region DateStringFormatResolved

        /// <summary>
        /// Key identifying the <see cref="DateStringFormatResolved"/> dependency property.
        /// </summary>
        private static readonly DependencyPropertyKey DateStringFormatResolvedPropertyKey = DependencyPropertyUtilities.RegisterReadOnly( "DateStringFormatResolved",
            typeof( string ), typeof( ProjectTableGrid ),
            null, OnDateStringFormatResolvedChanged );
        /// <summary>
        /// Identifies the <see cref="DateStringFormatResolved"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DateStringFormatResolvedProperty = DateStringFormatResolvedPropertyKey.DependencyProperty;

        #endregion // DateStringFormatResolved
        
        #region DefaultColumnSettings

        /// <summary>
        /// Identifies the <see cref="DefaultColumnSettings"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultColumnSettingsProperty = DependencyPropertyUtilities.Register( "DefaultColumnSettings",
            typeof( ProjectColumnSettings ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, OnDefaultColumnSettingsChanged ) );

        #endregion //DefaultColumnSettings

        #region DefaultDateStringFormat

        /// <summary>
        /// Identifies the <see cref="DefaultDateStringFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultDateStringFormatProperty = DependencyPropertyUtilities.Register( "DefaultDateStringFormat",
            typeof( string ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, OnDefaultDateStringFormatChanged ) );

        #endregion //DefaultDateStringFormat

        #region LocalTimeZoneToken

        /// <summary>
        /// Identifies the <see cref="LocalTimeZoneToken"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty LocalTimeZoneTokenProperty = DependencyPropertyUtilities.Register( "LocalTimeZoneToken",
            typeof( TimeZoneToken ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, OnLocalTimeZoneTokenChanged ) );

        #endregion //LocalTimeZoneToken

        #region ProjectTable

        /// <summary>
        /// Identifies the <see cref="ProjectTable"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ProjectTableProperty = DependencyPropertyUtilities.Register( "ProjectTable",
            typeof( ProjectTable ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, OnProjectTableChanged ) );
        #endregion // ProjectTable

        #region RowSelectorCellStyle

        /// <summary>
        /// Identifies the <see cref="RowSelectorCellStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowSelectorCellStyleProperty = DependencyPropertyUtilities.Register( "RowSelectorCellStyle",
            typeof( Style ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null ) );

        #endregion //RowSelectorCellStyle

        #region RowSelectorHeaderStyle

        /// <summary>
        /// Identifies the <see cref="RowSelectorHeaderStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty RowSelectorHeaderStyleProperty = DependencyPropertyUtilities.Register( "RowSelectorHeaderStyle",
            typeof( Style ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null ) );

        #endregion //RowSelectorHeaderStyle

        #region TextBoxStyle

        /// <summary>
        /// Identifies the <see cref="TextBoxStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextBoxStyleProperty = DependencyPropertyUtilities.Register( "TextBoxStyle",
            typeof( Style ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null ) );

        #endregion //TextBoxStyle

        #region ToolTipStyle

        /// <summary>
        /// Identifies the <see cref="ToolTipStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolTipStyleProperty = DependencyPropertyUtilities.Register( "ToolTipStyle",
            typeof( Style ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, OnToolTipStyleChanged ) );

        #endregion //ToolTipStyle

        #region Attached Properties

        #region ColumnEditorStyle

        /// <summary>
        /// Binding target for editor styles. The change callback copies the new value into
        /// EditableColumn.EditorStyle, so a bound column's editor style follows TextBoxStyle or
        /// ComboBoxStyle. On targets that are not editable columns the value is stored but has no
        /// effect.
        /// </summary>
        internal static readonly DependencyProperty ColumnEditorStyleProperty = DependencyPropertyUtilities.RegisterAttached( "ColumnEditorStyle",
            typeof( Style ), typeof( ProjectTableGrid ),
            DependencyPropertyUtilities.CreateMetadata( null, new PropertyChangedCallback( ( d, o ) =>
                {
                    EditableColumn column = d as EditableColumn;
                    if ( column != null )
                        column.EditorStyle = o.NewValue as Style;
                } ) ) );

        #endregion //ColumnEditorStyle

        #region ColumnSynchronizer

        /// <summary>
        /// Stores at most one ProjectColumnSynchronizer per grid column. The key is private, so
        /// only GetColumnSynchronizer can attach one.
        /// </summary>
        private static readonly DependencyPropertyKey ColumnSynchronizerPropertyKey = DependencyPropertyUtilities.RegisterAttachedReadOnly( "ColumnSynchronizer",
            typeof( ProjectColumnSynchronizer ), typeof( ProjectTableGrid ), null, null );
        private static readonly DependencyProperty ColumnSynchronizerProperty = ColumnSynchronizerPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns the column's synchronizer and attaches a new one only when createIfNull is true.
        /// Readers such as GetColumnDefinition, GetTableColumn and the synchronizer loop in
        /// VerifyState pass false, so columns the grid never configured get null and are skipped.
        /// </summary>
        private static ProjectColumnSynchronizer GetColumnSynchronizer( ColumnBase column, bool createIfNull = false )
        {
            var synchronizer = column.GetValue( ColumnSynchronizerProperty ) as ProjectColumnSynchronizer;

            if ( synchronizer == null && createIfNull )
                column.SetValue( ColumnSynchronizerPropertyKey, synchronizer = new ProjectColumnSynchronizer( column ) );

            return synchronizer;
        }

        #endregion //ColumnSynchronizer

        #endregion //Attached Properties 
        
        #endregion //Static Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectTableGrid"/> class.
        /// </summary>
        public ProjectTableGrid()
        {
            this.DefaultStyleKey = typeof(ProjectTableGrid);

            // Changes from any sub-object registered with this listener end up in
            // OnSubObjectPropertyChanged.
            _listener = new PropertyChangeListener<ProjectTableGrid>( this, OnSubObjectPropertyChanged, false );
            // The deferred operation's only work is VerifyState. All queued invalidations are
            // applied through it.
            _deferredValidationOperation = new DeferredOperation( VerifyState );
            _definitionToColumn = new WeakDictionary<ProjectColumnDefinition, ColumnBase>( true, true );

            // Setup bindings for some default sub-objects.
            var rowSelectorSettings = this.RowSelectorSettings;
            // Binds the base row selector settings to RowSelectorCellStyle and
            // RowSelectorHeaderStyle so that setting those grid properties restyles the selectors.
            // Both blocks do nothing if the base returns no settings object.
            if ( rowSelectorSettings != null )
            {
                BindingOperations.SetBinding( rowSelectorSettings, StyleSettingsBase.StyleProperty, new Binding( "RowSelectorCellStyle" ) { Source = this } );
                BindingOperations.SetBinding( rowSelectorSettings, RowSelectorSettings.HeaderStyleProperty, new Binding( "RowSelectorHeaderStyle" ) { Source = this } );
            }

            // The filler column follows the grid's CellStyle and HeaderStyle, so the empty space
            // after the last column looks like the other columns.
            var fillerColumnSettings = this.FillerColumnSettings;
            if ( fillerColumnSettings != null )
            {
                BindingOperations.SetBinding( fillerColumnSettings, StyleSettingsBase.StyleProperty, new Binding( "CellStyle" ) { Source = this } );
                BindingOperations.SetBinding( fillerColumnSettings, FillerColumnSettings.HeaderStyleProperty, new Binding( "HeaderStyle" ) { Source = this } );
            }

            // Create some default bindings.
            this.DateStringFormatResolvedBinding = PresentationUtilities.CreateBinding("DateStringFormatResolved");
            // The source is set explicitly so the binding resolves against this grid whatever the
            // DataContext of the element it is later applied to.
            this.DateStringFormatResolvedBinding.Source = this;

            this.TextBoxStyleBinding = PresentationUtilities.CreateBinding("TextBoxStyle");
            this.TextBoxStyleBinding.Source = this;

            this.ComboBoxStyleBinding = PresentationUtilities.CreateBinding( "ComboBoxStyle" );
            this.ComboBoxStyleBinding.Source = this;
        }
        #endregion //Constructor

        #region Base class overrides

        /// <summary>
        /// Supplies the project rows manager. TableRowsManager casts RowsManager back to this type,
        /// and ApplyColumnDefinitions creates its bound columns through it.
        /// </summary>
        internal override XamGridRowsManager CreateRootRowsManager()
        {
            return new ProjectTableRowsManager( this );
        }

        /// <summary>
        /// A style resolved by the base for the column wins. ToolTipStyle is only the fallback when
        /// the base returns null.
        /// </summary>
        internal override Style GetToolTipStyle(Column column)
        {
            return base.GetToolTipStyle(column) ?? this.ToolTipStyle;
        }

        /// <summary>
        /// Override invoked by the default parts association logic.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Runs after the base has applied the template, so the callback sees the template
            // parts.
            base.OnApplyTemplate();
            if ( _onTemplateAppliedCallback != null )
                _onTemplateAppliedCallback.Invoke( this );
        }

        /// <summary>
        /// Raised after the grid generates a column. 
        /// </summary>
        /// <remarks>
        /// <para>This event will be raised after the grid or column layout has finished auto generating a column. A handler can be added for this event on the <see cref="XamGridBase.ColumnLayouts"/> collection or directly on a grid.</para>
        /// </remarks>
        /// <seealso cref="IsAutoGenerateColumns"/>
        /// <seealso cref="ColumnAutoGeneratedEventArgs"/>
        protected internal override void OnColumnAutoGenerated( ColumnAutoGeneratedEventArgs e )
        {
            // Only editable columns without an explicit EditorStyle are bound. Text columns follow
            // TextBoxStyle and combo box columns follow ComboBoxStyle, while other editable
            // columns and columns with a style already set are left alone. ApplyColumnDefinitions
            // also calls this for every column it builds.
            var editableColumn = e.Column as EditableColumn;
            if ( editableColumn != null && editableColumn.EditorStyle == null )
            {
                if ( editableColumn is TextColumn )
                    BindingOperations.SetBinding( editableColumn, ColumnEditorStyleProperty, this.TextBoxStyleBinding );
                else if ( editableColumn is ComboBoxColumn )
                    BindingOperations.SetBinding( editableColumn, ColumnEditorStyleProperty, this.ComboBoxStyleBinding );
            }

            base.OnColumnAutoGenerated( e );
        }

        // Overrode OnColumnDropped and update the ProjectTable
        /// <summary>
        /// Raised after a column has been dropped after moving or a column resizer has been dragged
        /// </summary>
        /// <param name="column">The column that was dropped</param>
        /// <param name="type">The operation type</param>
        /// <param name="newIndex">The new index in the collection</param>
        /// <param name="previousIndex">The original index in the collection</param>
        protected internal override void OnColumnDropped( Column column, DropOperationType type, int newIndex, int previousIndex )
        {
            // Saves and restores the flag instead of clearing it so a nested drop keeps the outer
            // value. While the flag is set, OnSubObjectPropertyChanged ignores the table column
            // list notifications raised by the Remove and Insert below. The grid therefore does
            // not queue a reorder for a move the user has already made.
            var oldValue = GetFlag( InternalFlags.ProcessingColumnDropped );
            try
            {
                this.SetFlag( InternalFlags.ProcessingColumnDropped, true );
                switch ( type )
                {
                    case DropOperationType.ColumnMove:
                        {
                            var table = this.ProjectTable;
                            // Finds the table column through the synchronizer attached to the
                            // dragged grid column. It is then removed and reinserted at the grid's
                            // new index so that the table's column order follows the drag.
                            var projectColumn = GetTableColumn(column);
                            table.Columns.Remove(projectColumn);
                            table.Columns.Insert(newIndex, projectColumn);
                        }
                        break;
                    // Resizes need no work here. Width changes reach the table column through the
                    // synchronizer's OnGridColumnPropertyChanged.
                    case DropOperationType.ColumnResize :
                        break;
                    case DropOperationType.ColumnSplitterMove :
                        break;
                }
            }
            finally
            {
                this.SetFlag( InternalFlags.ProcessingColumnDropped, oldValue );
            }

            // The base runs after the flag has been restored, so any table notifications it causes
            // are processed normally.
            base.OnColumnDropped(column, type, newIndex, previousIndex);
        }

        /// <summary>
        /// Called when a data object is being requested.
        /// </summary>
        /// <param name="args">Defines some properties that determine the type of object to return</param>
        /// <param name="columnLayout">The column layout associated with the new object.</param>
        /// <param name="parentRow">The parent row of the row being created.</param>
        /// <param name="typeOfRowPopulated">Identifies the type of row to populate. If null then this is a data record.</param>
        /// <remarks>
        /// <para class="note"><b>Note:</b> This method may be called on a background thread.</para>
        /// </remarks>
        protected internal override void OnDataObjectRequested( HandleableObjectGenerationEventArgs args, ColumnLayout columnLayout, Row parentRow, RowType? typeOfRowPopulated )
        {
            // open up the base
            base.OnDataObjectRequested( args, columnLayout, parentRow, typeOfRowPopulated );

            // Fills in only when nothing else handled the request or created an object, and only
            // for IProjectTask requests. A new ProjectTask becomes the row's data object.
            if (!args.Handled && 
                 args.NewObject == null &&
                 args.ObjectType == typeof( IProjectTask ) )
            {
                args.NewObject = new ProjectTask();
                args.Handled = true;
            }
        }

        /// <summary>
        /// Overridden - Called before the KeyDown event occurs
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
        protected override void OnKeyDown( KeyEventArgs e )
        {
            // Subscribers of KeyDownInternal see each key before the base grid handles it.
            this.OnKeyDownInternal( e );
            base.OnKeyDown( e );
        }

        internal override void OnGridMouseLeftButtonDown( MouseButtonEventArgs e )
        {
            // The callback runs twice per press: with true before the base handling and with false
            // after it. The routed event tells the callback whether it was a button down or a
            // button up.
            if ( _mouseButtonEventCallback != null )
                _mouseButtonEventCallback( e, UIElement.MouseLeftButtonDownEvent, true );

            base.OnGridMouseLeftButtonDown( e );

            if ( _mouseButtonEventCallback != null )
                _mouseButtonEventCallback( e, UIElement.MouseLeftButtonDownEvent, false );
        }

        internal override void OnGridMouseLeftButtonUp( MouseButtonEventArgs e )
        {
            if ( _mouseButtonEventCallback != null )
                _mouseButtonEventCallback( e, UIElement.MouseLeftButtonUpEvent, true );

            base.OnGridMouseLeftButtonUp( e );

            if ( _mouseButtonEventCallback != null )
                _mouseButtonEventCallback( e, UIElement.MouseLeftButtonUpEvent, false );
        }

        /// <summary>
        /// Declines every column layout offered by the base, so the grid's columns come only from
        /// the definition and table logic in this class.
        /// </summary>
        internal override bool ShouldAddColumnLayouts( ColumnLayout columnLayout )
        {
            return false;
        }
        #endregion //Base class overrides

        #region Public Properties

        #region ColumnDefinitions

        private static void OnColumnDefinitionsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // A new definitions collection always needs a full column rebuild on the next
            // verification. The listener is moved to the new value so changes inside it are
            // reported.
            ProjectTableGrid instance = (ProjectTableGrid)d;
            instance.QueueInvalidation( InternalFlags.ColumnDefinitionsChanged );

            ScheduleUtilities.NotifyListenersHelper( d, e, instance._listener,
                true,	// manage the listener
                false	// manageDirectNotification
                );
        }

        /// <summary>
        /// Returns or sets a read-only strongly-typed collection of <see cref="ProjectColumnDefinition"/>s defining how <see cref="ProjectTask"/> items are mapped to a <see cref="ProjectTable"/>.
        /// </summary>
        /// <seealso cref="ColumnDefinitionsProperty"/>
        public IKeyedList<ProjectColumnDefinition, string> ColumnDefinitions
        {
            get
            {
                return (IKeyedList<ProjectColumnDefinition, string>)this.GetValue( ProjectTableGrid.ColumnDefinitionsProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.ColumnDefinitionsProperty, value );
            }
        }
        
        #endregion //ColumnDefinitions
        
        #region ColumnSettings

        private static void OnColumnSettingsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ProjectTableGrid instance = (ProjectTableGrid)d;
            // Column settings affect only properties that the synchronizers push. A version bump
            // makes every synchronizer re-resolve all of its properties without rebuilding any
            // columns.
            instance.BumpColumnSynchronizerVersion();

            ScheduleUtilities.NotifyListenersHelper( d, e, instance._listener,
                true,	// manage the listener
                false	// manageDirectNotification
                );
        }

        /// <summary>
        /// Returns or sets a read-only strongly-typed collection of <see cref="ProjectColumnSettings"/> keyed based on their <see cref="ProjectColumnSettings.ColumnKey"/> values.
        /// </summary>
        /// <remarks>
        /// <para class="note">Note: While the grid uses its own column generator, the <see cref="ProjectColumnSettings.AllowCaseSensitiveSort"/>, <see cref="ProjectColumnSettings.IsFilterable"/>, and <see cref="ProjectColumnSettings.IsSortable"/> settings will be used to initialize similar values on the resulting grid columns.</para>
        /// </remarks>
        /// <seealso cref="ColumnSettingsProperty"/>
        public IKeyedList<ProjectKeyedColumnSettings, string> ColumnSettings
        {
            get
            {
                return (IKeyedList<ProjectKeyedColumnSettings, string>)this.GetValue( ProjectTableGrid.ColumnSettingsProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.ColumnSettingsProperty, value );
            }
        }

        #endregion //ColumnSettings

        #region ComboBoxStyle

        /// <summary>
        /// Gets or sets the style to be applied to a <see cref="ComboBox"/> <see cref="ColumnBase.EditorStyle"/> for automatically generated columns.
        /// </summary>
        /// <seealso cref="ComboBoxStyleProperty"/>
        ///	<seealso cref="TextBoxStyle"/>
        public Style ComboBoxStyle
        {
            get
            {
                return (Style)this.GetValue( ProjectTableGrid.ComboBoxStyleProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.ComboBoxStyleProperty, value );
            }
        }
        
        #endregion //ComboBoxStyle

        #region DateStringFormatResolved

        private static void OnDateStringFormatResolvedChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ProjectTableGrid g = (ProjectTableGrid)d;
            // Converters for date columns capture the format when they are created. The bump makes
            // every synchronizer rebuild its converters with the new format.
            g._dateStringFormatResolved = (string)e.NewValue;
            g.BumpColumnSynchronizerVersion();
        }

        /// <summary>
        /// Returns the resolved <see cref="ProjectTable.DateStringFormat"/> setting for this <see cref="ProjectTableGrid"/>.
        /// </summary>
        /// <seealso cref="DateStringFormatResolvedProperty"/>
        /// <seealso cref="ProjectTable.DateStringFormat"/>
        /// <seealso cref="DefaultDateStringFormat"/>
        public string DateStringFormatResolved
        {
            get
            {
                return (string)this.GetValue( ProjectTableGrid.DateStringFormatResolvedProperty );
            }
            private set
            {
                this.SetValue( ProjectTableGrid.DateStringFormatResolvedPropertyKey, value );
            }
        } 
        #endregion // DateStringFormatResolved

        #region DefaultColumnSettings

        private static void OnDefaultColumnSettingsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // No need doing work if the property has not really changed.
            if ( e.OldValue == e.NewValue )
                return;

            // A real change of the grid-level defaults affects every column's resolved settings,
            // so all synchronizers are re-run through a version bump.
            ProjectTableGrid instance = (ProjectTableGrid)d;
            instance.BumpColumnSynchronizerVersion();

            ScheduleUtilities.NotifyListenersHelper( d, e, instance._listener,
                true,	// manage the listener
                false	// manageDirectNotification
                );
        }


        /// <summary>
        /// Gets or sets the <see cref="ProjectColumnSettings"/> that should be used as the default settings for each column unless otherwise specified via its owning <see cref="ProjectTable"/>.
        /// </summary>
        /// <seealso cref="DefaultColumnSettingsProperty"/>
        public ProjectColumnSettings DefaultColumnSettings
        {
            get
            {
                return (ProjectColumnSettings)this.GetValue( ProjectTableGrid.DefaultColumnSettingsProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.DefaultColumnSettingsProperty, value );
            }
        }

        #endregion //DefaultColumnSettings

        #region DefaultDateStringFormat

        private static void OnDefaultDateStringFormatChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ProjectTableGrid g = (ProjectTableGrid)d;
            // Only queues the recalculation. VerifyState prefers a non-empty
            // ProjectTable.DateStringFormat and falls back to this value.
            g.QueueInvalidation( InternalFlags.DateStringFormatChanged );
        }
        /// <summary>
        /// Gets or sets the default string format to be used when displaying date based data if a <see cref="ProjectTable.DateStringFormat"/> has not been assigned.
        /// </summary>
        /// <seealso cref="ProjectTable.DateStringFormat"/>
        /// <seealso cref="DefaultDateStringFormatProperty"/>
        public string DefaultDateStringFormat
        {
            get
            {
                return (string)this.GetValue( ProjectTableGrid.DefaultDateStringFormatProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.DefaultDateStringFormatProperty, value );
            }
        }

        #endregion //DefaultDateStringFormat

        #region LocalTimeZoneToken

        private static void OnLocalTimeZoneTokenChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ProjectTableGrid g = (ProjectTableGrid)d;
            // The token is captured by each ProjectDateTimeConverter when it is created, so a bump
            // forces every synchronizer to rebuild its converters.
            g.BumpColumnSynchronizerVersion();
        }

        /// <summary>
        /// Gets or sets the token used to resolve the local time (i.e. <see cref="DateTime"/>) to <see cref="ManualDateTime"/>.  
        /// </summary>
        /// <remarks>
        /// <para>Used only if <see cref="DateTime"/> based values are being assigned to the data objects being mapped to <see cref="ManualDateTime"/> fields or types. </para>
        /// <para>Defaults to the <see cref="TimeZoneInfoProvider.LocalToken">Local</see> (computer) <see cref="TimeZoneToken"/>.</para>
        /// </remarks>
        /// <seealso cref="LocalTimeZoneTokenProperty"/>
        [Browsable( false )]
        public TimeZoneToken LocalTimeZoneToken
        {
            get
            {
                return (TimeZoneToken)this.GetValue( ProjectTableGrid.LocalTimeZoneTokenProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.LocalTimeZoneTokenProperty, value );
            }
        }

        #endregion //LocalTimeZoneToken

        #region ProjectTable

        private static void OnProjectTableChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            // A different table can order the columns differently and can carry a different
            // DateStringFormat, so both recalculations are queued.
            var grid = d as ProjectTableGrid;
            
            // Mark the table columns as needing to be synchronized by the next verifyState call.
            grid.QueueInvalidation( InternalFlags.ProjectTableChanged | InternalFlags.DateStringFormatChanged );

            ScheduleUtilities.NotifyListenersHelper( d, e, grid._listener,
                true,	// manage the listener
                false	// manageDirectNotification
                );
        }

        /// <summary>
        /// Gets or sets the <see cref="ProjectTable"/> that is used to define the column setup for this <see cref="ProjectTableGrid"/>.
        /// </summary>
        /// <seealso cref="ProjectTableProperty"/>
        public ProjectTable ProjectTable
        {
            get
            {
                return (ProjectTable)this.GetValue( ProjectTableGrid.ProjectTableProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.ProjectTableProperty, value );
            }
        }
        #endregion // ProjectTable

        #region RowSelectorCellStyle

        /// <summary>
        /// Gets or sets the style to be applied to the <see cref="RowSelectorCellControl"/> instances.
        /// </summary>
        /// <seealso cref="RowSelectorCellStyleProperty"/>
        /// <seealso cref="RowSelectorHeaderStyle"/>
        public Style RowSelectorCellStyle
        {
            get
            {
                return (Style)this.GetValue( ProjectTableGrid.RowSelectorCellStyleProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.RowSelectorCellStyleProperty, value );
            }
        }

        #endregion //RowSelectorCellStyle

        #region RowSelectorHeaderStyle

        /// <summary>
        /// Gets or sets the style for the <see cref="RowSelectorHeaderCellControl"/> elements.
        /// </summary>
        /// <seealso cref="RowSelectorHeaderStyleProperty"/>
        /// <seealso cref="RowSelectorCellStyle"/>
        public Style RowSelectorHeaderStyle
        {
            get
            {
                return (Style)this.GetValue( ProjectTableGrid.RowSelectorHeaderStyleProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.RowSelectorHeaderStyleProperty, value );
            }
        }

        #endregion //RowSelectorHeaderStyle

        #region TextBoxStyle

        /// <summary>
        /// Gets or set the style to be applied to a <see cref="TextBox"/> <see cref="ColumnBase.EditorStyle"/> for automatically generated columns.
        /// </summary>
        /// <seealso cref="TextBoxStyleProperty"/>
        /// <seealso cref="ComboBoxStyle"/>
        public Style TextBoxStyle
        {
            get
            {
                return (Style)this.GetValue( ProjectTableGrid.TextBoxStyleProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.TextBoxStyleProperty, value );
            }
        }

        #endregion //TextBoxStyle

        #region ToolTipStyle

        private static void OnToolTipStyleChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ProjectTableGrid g = (ProjectTableGrid)d;
        }

        /// <summary>
        /// Gets or sets the style to be applied to the ToolTip element.
        /// </summary>
        /// <remarks>
        /// <para class="body">This property sets the value of <see cref="XamGrid.ToolTipControlStyle"/> for the underlying <see cref="XamGrid"/>.</para>
        /// </remarks>
        /// <seealso cref="ToolTipStyleProperty"/>
        public Style ToolTipStyle
        {
            get
            {
                return (Style)this.GetValue( ProjectTableGrid.ToolTipStyleProperty );
            }
            set
            {
                this.SetValue( ProjectTableGrid.ToolTipStyleProperty, value );
            }
        }

        #endregion //ToolTipStyle
        #endregion //Public Properties

        #region Properties

        #region Private Properties

        #region AfterRenderRowCallback

        /// <summary>
        /// Called by OnAfterRenderRow. The returned size replaces the row's desired size.
        /// </summary>
        internal Func<RowBase, Size, Size> AfterRenderRowCallback
        {
            get { return _afterRenderRowCallback; }
            set { _afterRenderRowCallback = value; }
        }

        #endregion //AfterRenderRowCallback

        #region AfterRowsPanelMeasure
        /// <summary>
        /// Invoked from OnAfterRowsPanelMeasure, and only for the grid's own Panel.
        /// </summary>
        internal Action AfterRowsPanelMeasure
        {
            get { return _afterRowsPanelMeasure; }
            set { _afterRowsPanelMeasure = value; }
        }
        #endregion //AfterRowsPanelMeasure

        #region BeforeRenderRowCallback

        internal Action<RowBase> BeforeRenderRowCallback
        {
            get { return _beforeRenderRowCallback; }
            set { _beforeRenderRowCallback = value; }
        }

        #endregion //BeforeRenderRowCallback
        
        #region IsVerifyingState

        /// <summary>
        /// True while VerifyState runs. QueueAsyncVerification uses it so that invalidations raised
        /// during a pass do not schedule another run.
        /// </summary>
        internal bool IsVerifyingState
        {
            get { return this.GetFlag( InternalFlags.IsVerifyingState ); }
        } 
        #endregion // IsVerifyingState

        #region MouseButtonEventCallback

        internal Action<MouseButtonEventArgs, RoutedEvent, bool> MouseButtonEventCallback
        {
            get { return _mouseButtonEventCallback; }
            set { _mouseButtonEventCallback = value; }
        }

        #endregion //MouseButtonEventCallback

        #region OnTemplateAppliedCallback

        internal Action<ProjectTableGrid> OnTemplateAppliedCallback
        {
            get { return _onTemplateAppliedCallback; }
            set { _onTemplateAppliedCallback = value; }
        }

        #endregion //OnTemplateAppliedCallback

        #region RemoveRangeDisposeCreator

        /// <summary>
        /// Only stored and returned here.
        /// </summary>
        internal Func<IDisposable> RemoveRangeDisposeCreator
        {
            get { return _removeRangeDisposeCreator; }
            set { _removeRangeDisposeCreator = value; }
        }

        #endregion //RemoveRangeDisposeCreator

        #region TableRowsManager

        /// <summary>
        /// Null if RowsManager is not a ProjectTableRowsManager. CreateRootRowsManager normally
        /// supplies one.
        /// </summary>
        internal ProjectTableRowsManager TableRowsManager
        {
            get
            {
                return this.RowsManager as ProjectTableRowsManager;
            }
        }
        #endregion //TableRowsManager
        
        #endregion //Private Properties

        #endregion //Properties

        #region Methods

        #region Private Methods

        #region ApplyColumnDefinitions

        /// <summary>
        /// Rebuilds the layout's columns from scratch: one grid column per definition, in
        /// definition order, each with a synchronizer holding its definition. A column is visible
        /// only if the current table has a column with the same key. Ordering and table column
        /// assignment are left to ApplyTableSettings through the flag queued at the end.
        /// </summary>
        private void ApplyColumnDefinitions(ColumnLayout layout)
        {
            // if we don't have a layout yet then bail out
            if (layout == null)
                return;

            // get the current value of the applying flag
            var oldValue = this.GetFlag( InternalFlags.ApplyingColumnDefinitions );
            try
            {
                // set the flag
                this.SetFlag( InternalFlags.ApplyingColumnDefinitions, true );

                // A null ColumnDefinitions is treated as an empty collection, so the layout ends
                // up with no columns.
                var keyedColumnDefinitions = this.ColumnDefinitions ?? new KeyedAggregateCollection<ProjectColumnDefinition, string>();
                // The layout's columns and the definition-to-column map are cleared together, so
                // the map never refers to columns from an earlier build.
                var columns = layout.Columns;
                var table = this.ProjectTable;
                
                // clear the column index
                _definitionToColumn.Clear();

                // clear the column collection
                columns.Clear();

                // loop over the column definitions to populate the layout
                foreach ( var d in keyedColumnDefinitions )
                {
                    // Custom definitions bind through a Metadata indexer path. For example, a
                    // custom key Owner becomes Metadata[Owner], while a plain key is used
                    // unchanged. Unbound columns keep the plain definition key and display the
                    // definition's UnboundItemTemplate.
                    var key = GetGridColumnKey(d);
                    var column = d.IsUnbound 
                        ? new UnboundColumn() { Key = d.Key, ItemTemplate = d.UnboundItemTemplate }
                        : this.TableRowsManager.CreateColumn( key, d.DataType );
                        
                    // re-use the OnColumnAutoGenerated logic for each user defined column
                    var args = new ColumnAutoGeneratedEventArgs() { Column = column };
                    this.OnColumnAutoGenerated( args );
                    column = args.Column;

                    // if we have one set up some properties
                    if ( column != null )
                    {
                        // get the synchronizer for the column and set the column definition on it
                        var synchronizer = GetColumnSynchronizer( column, true );
                        // Assigning the definition subscribes the synchronizer to it and marks all
                        // definition-driven properties dirty.
                        synchronizer.ColumnDefinition = d;

                        // hide/show the column based on whether the table has a corresponding table column with the same key.
                        column.Visibility = table != null && table.Columns.ContainsKey( d.Key ) ? Visibility.Visible : Visibility.Collapsed;

                        // add the column to the collection
                        columns.Add( column );

                        // save the association off in an index so that we can remove the synchronizer if the column is ever removed
                        _definitionToColumn[ d ] = column;
                    }
                }

                // When this runs inside VerifyState, the table settings block comes later in the
                // same pass. The new columns are therefore ordered and given their table columns
                // before the pass ends.
                this.QueueInvalidation( InternalFlags.ProjectTableChanged );
            }
            finally
            {
                // restore the flag
                this.SetFlag( InternalFlags.ApplyingColumnDefinitions, oldValue );
            }
        }
        #endregion //ApplyColumnDefinitions

        #region ApplyTableSettings

        /// <summary>
        /// Reorders the layout's columns to follow the table's column order and moves columns
        /// without a table match to the end. It also sets each column's visibility and gives its
        /// synchronizer the matching table column, or null.
        /// </summary>
        private void ApplyTableSettings( ColumnLayout layout, ProjectTable table )
        {
            // if we don't have a layout yet then bail out
            if ( layout == null )
                return;

            // get the current value of the applying flag 
            var oldValue = this.GetFlag( InternalFlags.ApplyingTableSettings );
            try
            {
                // set the flag
                this.SetFlag( InternalFlags.ApplyingTableSettings, true );
                
                // IsMoving is set on every column before the collection is reshuffled and reset as
                // each column is added back.
                var columns = layout.Columns;

                // Columns are copied out so they can be sorted and re-added. The layout itself, if
                // it appears in its own collection, is left in place.
                var tableColumns = new List<ColumnBase>();

                // loop over the columns to clean up the UI a bit
                foreach ( var column in columns )
                {
                    // skip the layout itself
                    if ( column == layout )
                        continue;

                    // freeze UI updates as much as possible
                    column.IsMoving = true;

                    // cache the remaining columns
                    tableColumns.Add( column );
                }

                // init a function to compare the columns based on the table 
                Comparison<ColumnBase> func = ( c1, c2 ) =>
                {
                    // don't do anything if no table
                    if ( table == null )
                        return 0;

                    // Get the indices of both column definitions
                    var i1 = table.Columns.IndexOfKey( GetColumnDefinitionKey( c1 ) );
                    var i2 = table.Columns.IndexOfKey( GetColumnDefinitionKey( c2 ) );
                    // Example: with table order Name, Start, Finish, grid columns Finish, X (no
                    // table column) and Name get indices 2, -1 and 0 and sort to Name, Finish, X.
                    if ( i1 >= 0 && i2 >= 0 )
                        return i1.CompareTo( i2 );

                    // column without corresponding table column is considered larger
                    if ( i1 >= 0 )
                        return -1;
                    if ( i2 >= 0 )
                        return 1;

                    // otherwise consider them equal
                    return 0;
                };

                // sort the array 
                CoreUtilities.SortMergeGeneric( tableColumns, CoreUtilities.CreateComparer( func ) );

                // remove the old columns in reverse order
                for ( int i = columns.Count - 1; i >= 0; i-- )
                {
                    // Removes from the end so the remaining indices stay valid, keeping only the
                    // layout entry.
                    if ( columns[ i ] != layout )
                        columns.RemoveAt( i );
                }

                // loop over the columns to add them back in sorted order
                foreach ( var column in tableColumns )
                {
                    // assume no table column
                    ProjectColumn tableColumn = null;

                    // try to resolve the corresponding column based on the definition key
                    var hasColumn = table != null && table.Columns.TryGetItem( GetColumnDefinitionKey( column ), out tableColumn );

                    // toggle visibility based on whether there is a corresponding table column
                    column.Visibility = hasColumn ? Visibility.Visible : Visibility.Collapsed;
                    // A null table column is also assigned, so a column that lost its table match
                    // drops the table-driven values on its next verification.
                    GetColumnSynchronizer( column, true ).TableColumn = tableColumn;

                    // add it back into the collection
                    columns.Add( column );

                    // reset ui update suppression
                    column.IsMoving = false;
                }
            }
            finally
            {
                // restore the flag
                this.SetFlag( InternalFlags.ApplyingTableSettings, oldValue );
            }

            #region Debug Code
            // Runs after the flag is restored and only when a table is present, comparing the
            // table's column keys with the definitions.
            if ( table != null )
                ProjectUtilities.DebugColumnKeys<ProjectColumn>( table.Columns, this.ColumnDefinitions, c => c.Key, "Columns", "ProjectTable", table.Key );
            #endregion
        } 
        #endregion //ApplyTableSettings

        #region GetColumnDefinitionKey

        /// <summary>
        /// Prefers the key of the definition attached through the synchronizer. Without one, it
        /// reverses GetGridColumnKey by taking the text between the first [ and the last ], so
        /// Metadata[Owner] gives Owner. A key with no [ or no later ] is returned unchanged.
        /// </summary>
        private static string GetColumnDefinitionKey( ColumnBase column )
        {
            ProjectColumnDefinition definition = GetColumnDefinition( column );
            if ( definition != null )
                return definition.Key;

            var key = column.Key;
            // take off the leading "Metadata[" and trailing "]"
            var start = key.IndexOf('[');
            if (start >= 0)
            {
                var end = key.LastIndexOf(']');
                if (end > start)
                    key = key.Substring(start + 1, end - start - 1);
            }

            return key;
        }
        #endregion //GetColumnDefinitionKey

        #region GetFlag
        /// <summary>
        /// True when any of the given bits is set, not only when all are.
        /// OnRootLayoutColumnsChanged relies on this when it tests two flags at once.
        /// </summary>
        private bool GetFlag( InternalFlags flag )
        {
            return (InternalFlags)0 != ( _flags & flag );
        } 
        #endregion //GetFlag

        #region GetGridColumnKey

        /// <summary>
        /// Builds the key used for the grid column and its binding path. Only custom definitions
        /// are wrapped in the Metadata indexer.
        /// </summary>
        internal static string GetGridColumnKey( ProjectColumnDefinition definition )
        {
            string key = definition.Key;
            if (definition.IsCustom)
                key = "Metadata[" + key + "]";

            return key;
        }
        #endregion //GetGridColumnKey

        #region OnAfterRowsPanelMeasure
        internal void OnAfterRowsPanelMeasure( ProjectTableGridRowsPanel rowsPanel, Size desiredSize )
        {
            // Measures of other rows panels, such as nested ones, do not trigger the callback.
            if ( rowsPanel == this.Panel && _afterRowsPanelMeasure != null )
                _afterRowsPanelMeasure();
        } 
        #endregion //OnAfterRowsPanelMeasure

        #region OnRootLayoutPropertyChanged
        private void OnRootLayoutPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
        } 
        #endregion //OnRootLayoutPropertyChanged

        #region OnRootLayoutColumnsChanged
        /// <summary>
        /// ApplyColumnDefinitions and ApplyTableSettings clear and re-add columns themselves.
        /// Without this check, each of those edits would queue another root column check.
        /// </summary>
        private void OnRootLayoutColumnsChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
        {
            // We only care about this if we aren't responsible for adding and removing columns ourselves.
            if ( !this.GetFlag( InternalFlags.ApplyingColumnDefinitions | InternalFlags.ApplyingTableSettings ) )
                this.QueueInvalidation( InternalFlags.RootColumnsChanged );
        } 
        #endregion //OnRootLayoutColumnsChanged

        #region OnSubObjectPropertyChanged
        /// <summary>
        /// Translates a change on any listened object into pending flags, chosen by the type of the
        /// object that changed. A null or empty property name counts as a change of anything.
        /// </summary>
        private void OnSubObjectPropertyChanged( object dataItem, string propertyName, object extraInfo )
        {
            InternalFlags flags = (InternalFlags)0;

            if ( dataItem is IList<ProjectColumn> )
            {
                // Table column list changes mean a reorder, except those caused by this grid's own
                // OnColumnDropped.
                if (!this.GetFlag(InternalFlags.ProcessingColumnDropped))
                    flags |= InternalFlags.ProjectTableChanged;
            }
            else if ( dataItem is ProjectColumn )
            {
                // The key shouldn't change but even if it does all we can do is call ProjectTableChanged to regenerate the columns.
                if ( string.IsNullOrEmpty(propertyName) || propertyName == "Key" )
                    flags |= InternalFlags.ProjectTableChanged;
            }
            else if ( dataItem is IList<ProjectColumnDefinition> )
            {
                // Adding or removing definitions always rebuilds the columns.
                flags |= InternalFlags.ColumnDefinitionsChanged;
            }
            else if ( dataItem is ProjectColumnDefinition )
            {
                // Other edits to a known definition are handled by that column's synchronizer,
                // which listens to the definition directly. A rebuild is queued only when the
                // definition is not in the map, or when its data type or key no longer match the
                // built column.
                ProjectColumnDefinition columnDefinition = dataItem as ProjectColumnDefinition;

                ColumnBase column = null;
                if ( !_definitionToColumn.TryGetValue( columnDefinition, out column ) )
                {
                    flags |= InternalFlags.ColumnDefinitionsChanged;
                }
                else
                {
                    ProjectColumnSynchronizer synchronizer = GetColumnSynchronizer( column, true );
                    // Example: a definition whose DataType changes from string to DateTime leaves
                    // the column's DataType at string, so the comparison fails and the column is
                    // recreated by the rows manager with the new type.
                    if ( column.DataType != synchronizer.GetResolvedDataType() || !string.Equals( GetColumnDefinitionKey( column ), columnDefinition.Key ) )
                        flags |= InternalFlags.ColumnDefinitionsChanged;
                }
            }
            else if ( dataItem is ProjectTable && dataItem == this.ProjectTable )
            {
                // respond to propertyName being null in case we miss a property changed notification
                if ( string.IsNullOrEmpty(propertyName) || propertyName == "DateStringFormat" )
                    flags |= InternalFlags.DateStringFormatChanged;
                // Table-level default settings feed every column's resolved settings, so the
                // synchronizers are re-run.
                if ( string.IsNullOrEmpty(propertyName) || propertyName == "DefaultColumnSettings" )
                    flags |= InternalFlags.ColumnSynchronizerChanged;
            }
            else if ( dataItem is ProjectColumnSettingsBase || dataItem is IKeyedList<ProjectKeyedColumnSettings, string> )
            {
                // Any settings object or keyed settings list change is handled by the
                // synchronizers, not by a rebuild.
                flags |= InternalFlags.ColumnSynchronizerChanged;
            }

            // The version bump also queues ColumnSynchronizerChanged, but that bit is already set
            // here, so no second verification request is made.
            if ( (InternalFlags)0 != flags )
            {
                this.QueueInvalidation( flags );

                // If we need to re-initialize the synchronizers on some columns, update the version which will force the synchronizer to perform its initialization logic at the next verification.
                if ( (flags & InternalFlags.ColumnSynchronizerChanged) != 0 )
                    this.BumpColumnSynchronizerVersion();
            }
        }

        /// <summary>
        /// Static form with the owner first, which forwards to the instance handler above.
        /// </summary>
        private static void OnSubObjectPropertyChanged( ProjectTableGrid owner, object dataItem, string propertyName, object extraInfo )
        {
            owner.OnSubObjectPropertyChanged( dataItem, propertyName, extraInfo );
        }
        #endregion //OnSubObjectPropertyChanged

        #region QueueInvalidation
        /// <summary>
        /// A verification is requested only when at least one of the given bits is newly set.
        /// Example: with ColumnDefinitionsChanged already pending, queuing it again does nothing,
        /// while queuing it together with ProjectTableChanged sets the new bit and requests a run.
        /// Bits queued during VerifyState are picked up by any of its later blocks in the same
        /// pass.
        /// </summary>
        private void QueueInvalidation( InternalFlags flag )
        {
            // Set the flags and make the request for a future verification only if they were not all already set.
            if ( ( _flags & flag ) != flag )
            {
                this.SetFlag( flag, true );
                this.QueueAsyncVerification();
            }
        } 
        #endregion //QueueInvalidation

        #region ResolveValueConverter
        /// <summary>
        /// Date columns, including nullable ones because Nullable&lt;DateTime&gt; is unwrapped
        /// first, get the given converter wrapped in a ProjectDateTimeConverter. The wrapper
        /// carries the grid's local time zone token, or the default provider's local token when
        /// none is set, and the resolved date format. Converters for other types are returned
        /// unchanged, and a null converter is wrapped too.
        /// </summary>
        private IValueConverter ResolveValueConverter( ProjectColumnSynchronizer synchronizer, IValueConverter converter )
        {
            ColumnBase gridColumn = synchronizer.GridColumn;
            // Back off to the underlying type if this type is a Nullable<T>.
            Type dataType = gridColumn.DataType;
            if (dataType != null)
                dataType = Nullable.GetUnderlyingType(dataType) ?? dataType;

            // We should be converting DateTime (not just the manual type)
            if ( dataType == typeof( DateTime ) ||
                 dataType == typeof( ManualDateTime ) )
            {
                // if the data type is DateTime or a ManualDateTime
                // wrap the converter with an internal one needed to resolve the local time zone
                converter = new ProjectDateTimeConverter(this.LocalTimeZoneToken ?? TimeZoneInfoProvider.DefaultProvider.LocalToken, converter, _dateStringFormatResolved);
               
            }

            return converter;
        }
        #endregion //ResolveValueConverter
        
        #region SetFlag
        /// <summary>
        /// Sets or clears every bit in the given mask at once.
        /// </summary>
        private void SetFlag( InternalFlags flag, bool set )
        {
            if ( set )
                _flags |= flag;
            else
                _flags &= ~flag;
        } 
        #endregion //SetFlag

        #endregion //Private Methods

        #region Internal Methods

        #region BumpColumnSynchronizerVersion

        /// <summary>
        /// Every synchronizer compares this counter with the version it last applied in its own
        /// VerifyState. After a bump all of them mark every property dirty.
        /// </summary>
        private void BumpColumnSynchronizerVersion()
        {
            _columnSynchronizerVersion++;
            this.QueueInvalidation( InternalFlags.ColumnSynchronizerChanged );
        }

        #endregion //BumpColumnSynchronizerVersion

        #region GetColumnDefinition

        /// <summary>
        /// Returns null for columns that never got a synchronizer, that is, columns not built or
        /// reordered by this grid.
        /// </summary>
        internal static ProjectColumnDefinition GetColumnDefinition(ColumnBase column)
        {
            var synchronizer = GetColumnSynchronizer( column, false);
            if ( synchronizer == null )
                return null;

            return synchronizer.ColumnDefinition;
        }
        #endregion //GetColumnDefinition

        #region GetTableColumn

        /// <summary>
        /// Same rule as GetColumnDefinition: null when no synchronizer is attached, or when the
        /// synchronizer has no table column.
        /// </summary>
        internal static ProjectColumn GetTableColumn(ColumnBase column)
        {
            var synchronizer = GetColumnSynchronizer( column, false);
            if ( synchronizer == null )
                return null;

            return synchronizer.TableColumn;
        }
        #endregion //GetTableColumn

        #region InitializeColumnLayout
        /// <summary>
        /// Assigning the same layout again does nothing. Otherwise the handlers are moved and a
        /// root column check is queued, so the next verification can decide whether the new
        /// layout's columns still match the definitions.
        /// </summary>
        internal void InitializeColumnLayout( ColumnLayout layout )
        {
            if ( _rootColumnLayout == layout )
                return;

            if ( _rootColumnLayout != null )
            {
                _rootColumnLayout.Columns.CollectionChanged -= OnRootLayoutColumnsChanged;
                _rootColumnLayout.PropertyChanged -= OnRootLayoutPropertyChanged;
            }

            _rootColumnLayout = layout;

            if ( _rootColumnLayout != null )
            {
                _rootColumnLayout.Columns.CollectionChanged += OnRootLayoutColumnsChanged;
                _rootColumnLayout.PropertyChanged += OnRootLayoutPropertyChanged;
            }

            QueueInvalidation( InternalFlags.RootColumnsChanged );
        }
        #endregion //InitializeColumnLayout

        #region OnBeforeRenderRow
        internal void OnBeforeRenderRow( RowBase row )
        {
            if ( _beforeRenderRowCallback != null )
                _beforeRenderRowCallback( row );
        } 
        #endregion //OnBeforeRenderRow

        #region OnAfterRenderRow
        /// <summary>
        /// Without a callback the measured size is returned unchanged.
        /// </summary>
        internal Size OnAfterRenderRow( RowBase row, Size desiredSize )
        {
            if ( _afterRenderRowCallback != null )
                desiredSize = _afterRenderRowCallback( row, desiredSize );

            return desiredSize;
        } 
        #endregion //OnAfterRenderRow

        #region OnItemsSourceChanged
        internal void OnItemsSourceChanged()
        {
            // Verify the grid state synchronously vs. async
            // to avoid an extra measure/arrange if the scrollbars need to be shown/hidden
            this.VerifyState();
        } 
        #endregion //OnItemsSourceChanged

        #region ProcessRootColumnsChanged

        /// <summary>
        /// Queues a rebuild unless the root columns correspond one to one with the definitions.
        /// Counts must match, each column must have a definition, and no definition may be claimed
        /// twice. Example: three definitions and three columns where two columns share definition A
        /// fails on the second Remove. A null definitions collection with no columns passes.
        /// </summary>
        private void ProcessRootColumnsChanged()
        {
            // Compare the definitions to the columns since we don't always receive a definition change if a column is dropped.
            if ( _rootColumnLayout != null )
            {
                ICollection<ProjectColumnDefinition> columnDefinitions = this.ColumnDefinitions;
                // Example: two definitions and three columns fails immediately without checking
                // individual columns.
                bool isInvalid = (columnDefinitions == null ? 0 : columnDefinitions.Count) != _rootColumnLayout.Columns.Count;

                if ( !isInvalid )
                {
                    HashSet<ProjectColumnDefinition> definitions = new HashSet<ProjectColumnDefinition>( columnDefinitions ?? new ProjectColumnDefinition[0] );

                    foreach ( var column in _rootColumnLayout.Columns )
                    {
                        ProjectColumnDefinition definition = GetColumnDefinition( column );
                        if ( definition == null || !definitions.Remove( definition ) )
                        {
                            isInvalid = true;
                            break;
                        }
                    }
                }

                if ( isInvalid )
                    QueueInvalidation( InternalFlags.ColumnDefinitionsChanged );
            }
        }

        #endregion //ProcessRootColumnsChanged

        #region QueueAsyncVerification
        /// <summary>
        /// During a VerifyState pass no new deferred run is started.
        /// </summary>
        internal void QueueAsyncVerification()
        {
            // Only queue up another verification if we are not already
            // currently doing one.
            if (!this.IsVerifyingState && _deferredValidationOperation != null)
                _deferredValidationOperation.StartAsyncOperation();
        } 
        #endregion //QueueAsyncVerification

        #region ReleaseCellPanelsAsync
        /// <summary>
        /// The panel reset happens at the end of the next verification rather than immediately.
        /// </summary>
        internal void ReleaseCellPanelsAsync()
        {
            this.QueueInvalidation( InternalFlags.ReleaseCellPanels );
        } 
        #endregion //ReleaseCellPanelsAsync

        #region VerifyState
        /// <summary>
        /// Applies all pending work synchronously. Nothing is processed until the rows manager has
        /// an ItemsSource; the bits stay set until a later call, such as the one from
        /// OnItemsSourceChanged. The block order matters: the date format can bump the synchronizer
        /// version, and a definition rebuild queues a reorder, and both are handled by later blocks
        /// of the same pass.
        /// </summary>
        internal void VerifyState()
        {
            if ( _deferredValidationOperation != null )
                _deferredValidationOperation.CancelPendingOperation();

            bool wasVerifying = this.IsVerifyingState;
            this.SetFlag( InternalFlags.IsVerifyingState, true );
            try
            {
                // Only verify the state if an items source has been set
                if (this.RowsManager.ItemsSource != null)
                {
                    // Example: with DefaultDateStringFormat g and a table format d, the resolved
                    // format is d; with an empty or null table format it is g. A changed value
                    // runs OnDateStringFormatResolvedChanged, which queues the synchronizer block
                    // below.
                    if (this.GetFlag(InternalFlags.DateStringFormatChanged))
                    {
                        this.SetFlag(InternalFlags.DateStringFormatChanged, false);
                        var table = this.ProjectTable;

                        string resolvedFormat = this.DefaultDateStringFormat;

                        if (table != null && !string.IsNullOrEmpty(table.DateStringFormat))
                            resolvedFormat = table.DateStringFormat;

                        this.DateStringFormatResolved = resolvedFormat;
                    }

                    // Do these first as ProjectTableChanged and ColumnDefinitionChanged can fix up the flag otherwise.
                    if (this.GetFlag(InternalFlags.RootColumnsChanged))
                    {
                        this.SetFlag(InternalFlags.RootColumnsChanged, false);
                        // This check runs before the definition rebuild because the rebuild would
                        // otherwise make the root columns look consistent again.
                        this.ProcessRootColumnsChanged();
                    }

                    if (this.GetFlag(InternalFlags.ColumnDefinitionsChanged))
                    {
                        this.SetFlag(InternalFlags.ColumnDefinitionsChanged, false);
                        // Clearing RootColumnsChanged afterwards drops any root column check
                        // raised during the rebuild, because the columns now come straight from
                        // the definitions.
                        this.ApplyColumnDefinitions(_rootColumnLayout);

                        // The root columns were just rebuilt from the definitions so they don't need to be processed again.
                        this.SetFlag(InternalFlags.RootColumnsChanged, false);
                    }

                    // Apply table settings after any columns were added/removed by the column definition block.
                    if (this.GetFlag(InternalFlags.ProjectTableChanged))
                    {
                        this.SetFlag(InternalFlags.ProjectTableChanged, false);
                        // Uses the current ProjectTable, which may be null. In that case every
                        // column is collapsed and keeps its order.
                        this.ApplyTableSettings(_rootColumnLayout, this.ProjectTable);
                    }

                    if (this.GetFlag(InternalFlags.ColumnSynchronizerChanged))
                    {
                        this.SetFlag(InternalFlags.ColumnSynchronizerChanged, false);

                        // Columns without a synchronizer are skipped. Each synchronizer pushes
                        // only its dirty properties, or all of them after a version bump.
                        var layout = this.RowsManager.ColumnLayout;
                        if (layout != null)
                        {
                            foreach (var column in layout.Columns)
                            {
                                var synchronizer = GetColumnSynchronizer(column, false);
                                if (synchronizer != null)
                                    synchronizer.VerifyState();
                            }
                        }
                    }

                    if (this.GetFlag(InternalFlags.ReleaseCellPanels))
                    {
                        this.SetFlag(InternalFlags.ReleaseCellPanels, false);

                        // Runs last so that converters changed by the synchronizer block above are
                        // already in place when the cell panels are reset.
                        this.ResetPanelRows(true);
                    }
                }
            }
            finally
            {
                // Restores the previous value rather than clearing it, so a nested VerifyState
                // does not end the outer pass's verifying state.
                this.SetFlag( InternalFlags.IsVerifyingState, wasVerifying );
            }
        }
        #endregion //VerifyState

        #region OnKeyDownInternal

        /// <summary>
        /// Handles the KeyDownInternal event.
        /// </summary>
        /// <param name="e">The KeyEventArgs instance containing the event data.</param>
        internal void OnKeyDownInternal( KeyEventArgs e )
        {
            // Copies the delegate to a local first so the null check and the call use the same
            // handler list.
            KeyEventHandler h = KeyDownInternal;
            if ( h != null )
            {
                h( this, e );
            }
        }

        /// <summary>
        /// Event raised when the KeyDown event occurs before the main KeyDown event.
        /// </summary>
        internal event KeyEventHandler KeyDownInternal; 
        #endregion //OnKeyDownInternal

        #endregion //Internal Methods

        #endregion //Methods

        #region ProjectColumnSynchronizer
        /// <summary>
        /// Keeps one grid column in step with its definition and its table column. It listens to
        /// both, records which column properties are dirty, and asks the owning grid to verify.
        /// During verification it resolves and assigns only those properties. It also writes grid
        /// width changes back to the table column.
        /// </summary>
        private class ProjectColumnSynchronizer : IPropertyChangeListener, ITypedPropertyChangeListener<object, string>
        {
            #region ProjectColumnPropertyFlag enum
            /// <summary>
            /// Each bit names one column property that Initialize can push. TableColumnProps and
            /// ColumnDefinitionProps are the sets marked dirty when the table column or the
            /// definition is replaced. All has every bit set.
            /// </summary>
            [Flags]
            internal enum ProjectColumnPropertyFlag
            {
                //Note: Header properties should occur before other properties to ensure they get initialized first.
                FixedIndicatorDirection                 = 1 << 0,
                HeaderTemplate                          = 1 << 1,
                HeaderText                              = 1 << 2,
                HeaderTextHorizontalAlignment           = 1 << 3,
                HeaderTextVerticalAlignment             = 1 << 4,
                IsReadOnly                              = 1 << 5,
                Width                                   = 1 << 6,

                // Grid (ColumnBase) properties
                AllowCaseSensitiveSort                  = 1 << 7,
                DataType                                = 1 << 8,
                IsFilterable                            = 1 << 9,
                IsSortable                              = 1 << 10,
                SortComparer                            = 1 << 11,
                ValueConverter                          = 1 << 12,
                ValueConverterParameter                 = 1 << 13,
                EditorValueConverter                    = 1 << 14,
                EditorValueConverterParameter           = 1 << 15,
                MinWidth                                = 1 << 16,
                MaxWidth                                = 1 << 17,
                AllowMove                               = 1 << 18,
                AllowResize                             = 1 << 19,

                /// <summary>
                /// Example: assigning a new table column marks header, read-only, width, width
                /// limits and move/resize bits dirty, but not the sort or converter bits.
                /// </summary>
                TableColumnProps                        = FixedIndicatorDirection | HeaderTemplate | HeaderText | HeaderTextHorizontalAlignment | HeaderTextVerticalAlignment | IsReadOnly | Width | 
                                                            MinWidth | MaxWidth | AllowMove | AllowResize,

                ColumnDefinitionProps                   = HeaderText | IsReadOnly | AllowCaseSensitiveSort | DataType | IsFilterable | IsSortable | SortComparer |
                                                            ValueConverter | ValueConverterParameter | EditorValueConverter | EditorValueConverterParameter,

                All                                     = -1
            }
            #endregion //ProjectColumnPropertyFlag enum

            #region Member Variables

            /// <summary>
            /// The converter-related bits. OnPropertiesChanged tests this same set to decide
            /// whether cell panels must be reset.
            /// </summary>
            private const ProjectColumnPropertyFlag ResetCellsPanelFlags = ProjectColumnPropertyFlag.ValueConverter | ProjectColumnPropertyFlag.ValueConverterParameter |
                ProjectColumnPropertyFlag.EditorValueConverter | ProjectColumnPropertyFlag.EditorValueConverterParameter;

            /// <summary>
            /// Lower bound for MinimumWidth: a resolved MinWidth of 0 gives 5, and 20 gives 20.
            /// </summary>
            private const double MinColumnWidth = 5.0;

            /// <summary>
            /// The grid's synchronizer version last applied. A mismatch in VerifyState marks every
            /// property dirty.
            /// </summary>
            private int                             _verifiedGridVersion;
            private ColumnBase           _gridColumn;
            private ProjectColumnDefinition        _columnDefinition;
            private ProjectColumn                   _tableColumn;
            /// <summary>
            /// Properties still to push. VerifyState clears it before calling Initialize.
            /// </summary>
            private ProjectColumnPropertyFlag      _dirtyProperties;

            #endregion //Member Variables

            #region Constructor
            /// <summary>
            /// A null column is rejected. The column's PropertyChanged is observed for the width
            /// write-back in OnGridColumnPropertyChanged.
            /// </summary>
            internal ProjectColumnSynchronizer( ColumnBase gridColumn )
            {
                CoreUtilities.ValidateNotNull( gridColumn );
                _gridColumn = gridColumn;
                _gridColumn.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler( OnGridColumnPropertyChanged );
            } 
            #endregion //Constructor

            #region Properties

            #region ColumnDefinition

            internal ProjectColumnDefinition ColumnDefinition
            {
                get { return _columnDefinition; }
                set 
                {
                    // Assigning the same definition again does nothing. Otherwise the listener is
                    // moved from the old definition to the new one and the definition-driven
                    // properties are marked dirty.
                    if ( value != _columnDefinition )
                    {
                        ScheduleUtilities.ManageListenerHelper( 
                            ref _columnDefinition, value, this, 
                            true);   // manageDirectNotification

                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.ColumnDefinitionProps);
                    }
                }
            } 
            #endregion //ColumnDefinition

            #region Grid

            /// <summary>
            /// Found through the column's layout. It is null while the column is in no layout, and
            /// OnPropertiesChanged then only records dirty bits without queuing a verification.
            /// </summary>
            private ProjectTableGrid Grid
            {
                get
                {
                    var layout = _gridColumn.ColumnLayout;
                    if (layout == null)
                        return null;

                    return layout.Grid as ProjectTableGrid;
                }
            }

            #endregion // Grid 
            #region GridColumn
            public ColumnBase GridColumn
            {
                get { return _gridColumn; }
            } 
            #endregion //GridColumn

            #region IsDirty

            /// <summary>
            /// True while any property is still waiting to be pushed to the column.
            /// </summary>
            internal bool IsDirty
            {
                get { return _dirtyProperties != (ProjectColumnPropertyFlag)0; }
            }

            #endregion //IsDirty

            #region TableColumn

            internal ProjectColumn TableColumn
            {
                get { return _tableColumn; }
                set 
                {
                    // Same pattern as ColumnDefinition: only a different table column moves the
                    // listener and marks the table-driven properties dirty.
                    if ( value != _tableColumn )
                    {
                        ScheduleUtilities.ManageListenerHelper( 
                            ref _tableColumn, value, this, 
                            true);   // manageDirectNotification

                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.TableColumnProps);
                    }
                }
            }

            #endregion //TableColumn

            #endregion //Properties

            #region Methods

            #region Private Methods

            #region Initialize

            /// <summary>
            /// Pushes each flagged property to the grid column. Most properties exist only on
            /// Column and some only on EditableColumn, so flags for properties the column type
            /// lacks are consumed without effect.
            /// </summary>
            private void Initialize( ProjectColumnPropertyFlag properties)
            {
                ProjectTableGrid grid = this.Grid;

                // The header text comes from the table column first, then from the definition
                if ((properties & ProjectColumnPropertyFlag.HeaderText) != 0)
                {
                    // Example: a table column with no HeaderText and a definition with key Owner
                    // and no DisplayName gives the header Owner. With neither a table column nor a
                    // definition, the grid column's own key is used.
                    _gridColumn.HeaderText = (_tableColumn != null ? _tableColumn.HeaderText : null) ??
                                             (_columnDefinition != null ? (_columnDefinition.DisplayName ?? _columnDefinition.Key) : null) ??
                                             _gridColumn.Key;
                }

                if ((properties & ProjectColumnPropertyFlag.HeaderTemplate) != 0)
                    _gridColumn.HeaderTemplate = this.ResolveColumnSetting<DataTemplate>(s => s.HeaderTemplate);

                if ((properties & ProjectColumnPropertyFlag.DataType) != 0)
                    _gridColumn.DataType = this.GetResolvedDataType();

                var dynamicGridColumn = _gridColumn as Column;
                if (dynamicGridColumn != null)
                {
                    if ((properties & ProjectColumnPropertyFlag.AllowMove) != 0)
                        dynamicGridColumn.IsMovable = this.ResolveColumnSettingWithDefault<bool>(s => s.AllowMove, true);

                    if ((properties & ProjectColumnPropertyFlag.AllowResize) != 0)
                        dynamicGridColumn.IsResizable = this.ResolveColumnSettingWithDefault<bool>(s => s.AllowResize, true);

                    // Adding Width to the flags makes the width block below re-clamp the current
                    // width against the new limits in this same call.
                    if ((properties & ProjectColumnPropertyFlag.MinWidth) != 0)
                    {
                        // Note: MinWidth synchronization also requires a Width synchronization.
                        properties |= ProjectColumnPropertyFlag.Width;

                        dynamicGridColumn.MinimumWidth = ScheduleUtilities.Max(this.ResolveColumnSettingWithDefault<double>(s => s.MinWidth, 0d), MinColumnWidth);
                    }

                    if ((properties & ProjectColumnPropertyFlag.MaxWidth) != 0)
                    {
                        // Note: MaxWidth synchronization also requires a Width synchronization.
                        properties |= ProjectColumnPropertyFlag.Width;

                        dynamicGridColumn.MaximumWidth = this.ResolveColumnSettingWithDefault<double>(s => s.MaxWidth, double.PositiveInfinity);
                    }

                    if ((properties & ProjectColumnPropertyFlag.Width) != 0)
                    {
                        // The width comes from the table column; a null width is assigned as null.
                        // An InitialAuto width is turned into a plain numeric width clamped
                        // between the column limits. Example: 300 with limits 5 and 200 becomes
                        // 200, and 2 becomes 5.
                        ColumnWidth? width = _tableColumn != null ? _tableColumn.Width : null;
                        
                        // Range checks if the width type is initial auto
                        if ( width != null && width.Value.WidthType == ColumnWidthType.InitialAuto)
                        {
                            width = new ColumnWidth(Math.Max(Math.Min(width.Value.Value, dynamicGridColumn.MaximumWidth), dynamicGridColumn.MinimumWidth), false);
                        }
                        dynamicGridColumn.Width = width;
                    }

                    if ((properties & ProjectColumnPropertyFlag.HeaderTextHorizontalAlignment) != 0)
                        dynamicGridColumn.HeaderTextHorizontalAlignment = this.ResolveColumnSetting<HorizontalAlignment?>(s => s.HeaderTextHorizontalAlignment);

                    if ((properties & ProjectColumnPropertyFlag.HeaderTextVerticalAlignment) != 0)
                        dynamicGridColumn.HeaderTextVerticalAlignment = this.ResolveColumnSetting<VerticalAlignment?>(s => s.HeaderTextVerticalAlignment);

                    // Each of these three takes the definition's value when it has one, and true
                    // otherwise.
                    if ((properties & ProjectColumnPropertyFlag.AllowCaseSensitiveSort) != 0)
                        dynamicGridColumn.AllowCaseSensitiveSort = ( _columnDefinition != null ? _columnDefinition.AllowCaseSensitiveSort : null ) ?? true;

                    if ((properties & ProjectColumnPropertyFlag.IsFilterable) != 0)
                        dynamicGridColumn.IsFilterable = ( _columnDefinition != null ? _columnDefinition.IsFilterable : null ) ?? true;

                    if ((properties & ProjectColumnPropertyFlag.IsSortable) != 0)
                        dynamicGridColumn.IsSortable = ( _columnDefinition != null ? _columnDefinition.IsSortable : null ) ?? true;

                    // Without a definition the comparer is cleared.
                    if ((properties & ProjectColumnPropertyFlag.SortComparer) != 0)
                        dynamicGridColumn.SortComparer = _columnDefinition != null ? _columnDefinition.SortComparer : null;

                    // The definition's converter is wrapped for date columns. It is assigned only
                    // when it differs from the current one, and each assignment queues a cell
                    // panel reset so cells are re-created with it.
                    if ((properties & ProjectColumnPropertyFlag.ValueConverter) != 0)
                    {
                        IValueConverter converter = _columnDefinition != null ? _columnDefinition.ValueConverter : null;

                        if (grid != null)
                            converter = grid.ResolveValueConverter(this, converter);

                        if ( !object.Equals(converter, dynamicGridColumn.ValueConverter))
                        {
                            dynamicGridColumn.ValueConverter = converter;
                            grid.QueueInvalidation(InternalFlags.ReleaseCellPanels);
                        }
                    }

                    if ((properties & ProjectColumnPropertyFlag.ValueConverterParameter) != 0)
                        dynamicGridColumn.ValueConverterParameter = _columnDefinition != null ? _columnDefinition.ValueConverterParameter : null;

                    var dynamicEditableGirdColumn = dynamicGridColumn as EditableColumn;
                    if (dynamicEditableGirdColumn != null)
                    {
                        // Read-only is resolved from the settings with false as the default. The
                        // definition's IsReadOnly is passed as an extra source for the resolution.
                        if ((properties & ProjectColumnPropertyFlag.IsReadOnly) != 0)
                            dynamicEditableGirdColumn.IsReadOnly = this.ResolveColumnSettingWithDefault<bool>(s => s.IsReadOnly, false, c => c.IsReadOnly);

                        // Same rule as the display converter: wrap for date columns, assign only
                        // when different, and queue a cell panel reset on change.
                        if ((properties & ProjectColumnPropertyFlag.EditorValueConverter) != 0)
                        {
                            IValueConverter converter = _columnDefinition != null ? _columnDefinition.EditorValueConverter : null;

                            // Resolve the local time zone converter
                            if (grid != null)
                                converter = grid.ResolveValueConverter(this, converter);
    
                            if (!object.Equals(converter, dynamicEditableGirdColumn.EditorValueConverter))
                            {
                                dynamicEditableGirdColumn.EditorValueConverter = converter;
                                grid.QueueInvalidation(InternalFlags.ReleaseCellPanels);
                            }
                        }

                        if ((properties & ProjectColumnPropertyFlag.EditorValueConverterParameter) != 0)
                            dynamicEditableGirdColumn.EditorValueConverterParameter = _columnDefinition != null ? _columnDefinition.EditorValueConverterParameter : null;
                    }
                }
            }

            /// <summary>
            /// Only width is written back, so a resize made in the grid is stored on the table
            /// column. Other grid column property changes are ignored.
            /// </summary>
            void OnGridColumnPropertyChanged( object sender, PropertyChangedEventArgs e )
            {
                switch ( e.PropertyName )
                {
                    // Need to sync width changes from the grid back to the ProjectTable
                    case "Width":
                        if (_tableColumn != null)
                        {
                            _tableColumn.Width = (_gridColumn as Column).Width;
                        }
                        break;
                }
            }

            /// <summary>
            /// Records the bits even when the column has no grid. With a grid it queues a
            /// synchronizer pass, plus a cell panel reset when any converter or converter parameter
            /// is involved.
            /// </summary>
            private void OnPropertiesChanged( ProjectColumnPropertyFlag properties )
            {
                _dirtyProperties |= properties;

                var grid = this.Grid;
                if ( grid != null )
                {
                    InternalFlags flags = InternalFlags.ColumnSynchronizerChanged;

                    if ( ( properties & ( ProjectColumnPropertyFlag.ValueConverter | ProjectColumnPropertyFlag.ValueConverterParameter | ProjectColumnPropertyFlag.EditorValueConverter | ProjectColumnPropertyFlag.EditorValueConverterParameter ) ) != 0 )
                        flags |= InternalFlags.ReleaseCellPanels;

                    grid.QueueInvalidation( flags );
                }
            } 
            #endregion //Initialize

            #region ResolveColumnSetting
            /// <summary>
            /// Hands the table column, owning grid and definition to the shared resolver, which
            /// decides which source supplies the value.
            /// </summary>
            private T ResolveColumnSetting<T>( Func<ProjectColumnSettingsBase, T> settingGetter, Func<ProjectColumnDefinition, T> definitionSettingGetter = null)
            {
                return ProjectUtilities.ResolveColumnSetting( settingGetter, this.TableColumn, this.Grid, this.ColumnDefinition, definitionSettingGetter );
            }

            /// <summary>
            /// For value settings: a null resolved value gives the default. Example: an unset
            /// MaxWidth resolves to null and gives positive infinity.
            /// </summary>
            private T ResolveColumnSettingWithDefault<T>( Func<ProjectColumnSettingsBase, T?> settingGetter, T defaultValue, Func<ProjectColumnDefinition, T?> definitionSettingGetter = null ) where T : struct
            {
                return this.ResolveColumnSetting( settingGetter, definitionSettingGetter ).GetValueOrDefault( defaultValue );
            } 
            #endregion //ResolveColumnSetting
            #endregion //Private Methods
            #region Internal Methods
            #region GetResolvedDataType
            /// <summary>
            /// A missing definition or a definition without a DataType both give object.
            /// </summary>
            internal Type GetResolvedDataType()
            {
                Type dataType = null;
                if ( _columnDefinition != null )
                    dataType = _columnDefinition.DataType;

                return dataType ?? typeof( object );
            } 
            #endregion //GetResolvedDataType

            #region VerifyState
            /// <summary>
            /// A grid version newer than the one last applied marks everything dirty. The dirty set
            /// is cleared before Initialize runs, so properties dirtied during Initialize are kept
            /// for the next pass.
            /// </summary>
            internal void VerifyState()
            {
                ProjectTableGrid grid = this.Grid;
                if ( grid != null && grid._columnSynchronizerVersion != _verifiedGridVersion )
                {
                    _verifiedGridVersion = grid._columnSynchronizerVersion;

                    // Update all of the settings at the next opportunity.
                    _dirtyProperties |= ProjectColumnPropertyFlag.All;
                }

                if ( (ProjectColumnPropertyFlag)0 != _dirtyProperties )
                {
                    ProjectColumnPropertyFlag propertiesToVerify = _dirtyProperties;
                    _dirtyProperties = 0;
                    Initialize( propertiesToVerify );
                }
            }
            #endregion //VerifyState
            #endregion //Internal Methods
            #endregion //Methods

            #region ITypedPropertyChangeListener<object,string> Members

            /// <summary>
            /// Receives changes from both the definition and the table column. A null or empty name
            /// and a Settings change mark every property dirty, each listed name marks its single
            /// property, and any other name is ignored.
            /// </summary>
            void ITypedPropertyChangeListener<object, string>.OnPropertyValueChanged(object dataItem, string property, object extraInfo)
            {
                if (string.IsNullOrEmpty(property))
                {
                    this.OnPropertiesChanged(ProjectColumnPropertyFlag.All);
                    return;
                }

                switch (property)
                {
                    default:
                        break;
                    case "HeaderText":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.HeaderText);
                        break;
                    case "FixedIndicatorDirection":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.FixedIndicatorDirection);
                        break;
                    case "HeaderTemplate":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.HeaderTemplate);
                        break;
                    case "HeaderTextHorizontalAlignment":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.HeaderTextHorizontalAlignment);
                        break;
                    case "HeaderTextVerticalAlignment":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.HeaderTextVerticalAlignment);
                        break;
                    case "IsReadOnly":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.IsReadOnly);
                        break;
                    case "Width":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.Width);
                        break;
                    case "AllowCaseSensitiveSort":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.AllowCaseSensitiveSort);
                        break;
                    case "DataType":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.DataType);
                        break;
                    case "IsFilterable":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.IsFilterable);
                        break;
                    case "IsSortable":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.IsSortable);
                        break;
                    case "SortComparer":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.SortComparer);
                        break;
                    case "ValueConverter":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.ValueConverter);
                        break;
                    case "ValueConverterParameter":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.ValueConverterParameter);
                        break;
                    case "EditorValueConverter":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.EditorValueConverter);
                        break;
                    case "EditorValueConverterParameter":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.EditorValueConverterParameter);
                        break;
                    case "AllowMove":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.AllowMove);
                        break;
                    case "AllowResize":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.AllowResize);
                        break;
                    case "MinWidth":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.MinWidth);
                        break;
                    case "MaxWidth":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.MaxWidth);
                        break;
                    case "Settings":
                        this.OnPropertiesChanged(ProjectColumnPropertyFlag.All);
                        break;
                }
            }

            #endregion
        }
        #endregion //ProjectColumnSynchronizer

        #region InternalFlags enum
        /// <summary>
        /// Backed by long because the status bits sit at positions 33 to 36, beyond the range of an
        /// int.
        /// </summary>
        [Flags]
        private enum InternalFlags : long
        {
            /// <summary>
            /// Pending-work bits. VerifyState clears each one before it does the matching work.
            /// </summary>
            ColumnDefinitionsChanged = 1 << 0,
            ProjectTableChanged = 1 << 1,
            ColumnSynchronizerChanged = 1 << 2,
            RootColumnsChanged = 1 << 3,
            ReleaseCellPanels = 1 << 4,
            DateStringFormatChanged = 1 << 5,

            /// <summary>
            /// Status bits. They are saved and restored around operations and never processed as
            /// work.
            /// </summary>
            IsVerifyingState = 1L << 33,
            ApplyingColumnDefinitions = 1L << 34,
            ApplyingTableSettings = 1L << 35,
            ProcessingColumnDropped = 1L << 36
        }
        #endregion //InternalFlags enum
    }
}
