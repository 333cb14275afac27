/*
 * Drives a XamGrid that shows a BusinessContainer of BusinessObject items. It turns
 * StructColumnInfo descriptions into grid columns built from generated XAML templates, shows each
 * row's persistence state as an icon in the row selector, and sends changes to a generic service.
 * Callers register columns with AddVisibleColumn, then call Start, SetSource and Refresh; all
 * three queue their work on the dispatcher, so it runs in call order. Grid events send edits to
 * RowEditExitSelector, which either saves at once under Autosave or paints state icons until
 * Confirm. Service callbacks copy returned errors onto rows, repaint them and rebuild the pager.
 */
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Infragistics;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Presentation.Controls;
using Zalvovex.BrickControl.Util;
using Zalvovex.BrickControl.Util.Constantes;
using Zalvovex.BrickControl.ViewModel;
using DecimalConverter = Zalvovex.BrickControl.ViewModel.DecimalConverter;
using Zalvovex.BrickControl.WCFClient;
using Zalvovex.ClientAccess.ServiceContracts;
using Zalvovex.Renrerix.Core;
using Zalvovex.Renrerix.Utils.WCF;
using SlBrickControl.GridManager;
using SlBrickControl.GridManager.ColumnComboBox;
using SlBrickControl.GridManager.ColumnSearch;
using SlBrickControl.GridManager.NumericEditor;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Windows.Threading;
using Zalvovex.WCFClientCommons;

namespace Zalvovex.Windows.Utils
{
    /// <summary>
    /// All grid state lives in instance fields, so one manager serves one XamGrid. Separate
    /// managers share only the application-level combo resources that GetSourceComboBox registers
    /// under each column name.
    /// </summary>
    public class ZalvovexXamWebGridManager
    {
        public const string IMG_SEARCH = "/SolnoRen;component/Imagenes/General/lupaNegro.png";

        private bool actionGrid;
        /// <summary>
        /// When true, every row that leaves edit mode is sent to the service on its own. When
        /// false, rows only get state icons until Confirm or ConfirmAnyway sends them together.
        /// </summary>
        private bool bAutosave;
        /// <summary>
        /// Set by Grid_RowAdding just before it inserts a row itself and cleared by Grid_RowAdded,
        /// so the handler lets through the row it is inserting instead of cancelling it again.
        /// </summary>
        private bool bAddNewRow;
        private bool bAllowFixedColumns;
        /// <summary>
        /// True only while ChangeStateRow drives a row through edit mode. Grid_RowEnteringEditMode
        /// checks it so that errors just copied from the service onto the object are not cleared.
        /// </summary>
        private bool bLoadGrid;
        /// <summary>
        /// Reset to false by Start. The first Refresh after that builds summaries and filter
        /// operands and then sets it, so that work happens once per Start.
        /// </summary>
        private bool bStarted;
        private bool bAvoidEditingKeys;
        private bool bUseAddRowFeature;
        private bool bUserAddRowEnd;
        private bool bAllowColumnMoving;
        private bool bAllowAlternateRows;
        private bool bAllowEditingCell;
        private bool bUseTemplateColumns;
        private bool bAllowRecordFilter;
        private bool bAllowGroupBy;
        private bool bAllowPagination;
        private bool bAllowSorting;
        private bool bAllowDelete;
        private bool bAutoDataCell;
        private bool bAllowSumary;
        private bool bValidateData;

        /// <summary>
        /// Total number of records across all pages; together with pageSize it gives TotalPages and
        /// so the number of page buttons.
        /// </summary>
        private int totalCount;
        private int endCount;
        /// <summary>
        /// Copies of the counters taken by ButtonPager_Click before a page change. UndoPagination
        /// restores them when HasDataError finds unsaved errors; before any page change they are
        /// all 0.
        /// </summary>
        private int endCountUndo;
        private int beginCountUndo;
        /// <summary>
        /// Zero-based index of the requested page. CurrentPageIndex exposes it one-based, and
        /// PaginationData uses it for the button window and the previous and next targets.
        /// </summary>
        private int currentPageIndex;
        /// <summary>
        /// Zero-based index of the page the pager treats as current: it decides which numbered
        /// button is disabled and whether first, previous, next and last are enabled.
        /// ButtonPager_Click keeps it equal to currentPageIndex.
        /// </summary>
        private int pageIndex;
        private int pageIndexUndo;

        /// <summary>
        /// The bound list. SetSource only accepts some BusinessContainer&lt;T&gt;, and every item
        /// is cast to BusinessObject wherever it is read.
        /// </summary>
        private IList datasource;

        /// <summary>
        /// Dialog last shown; every ShowMessage or ShowMessageQuestion call replaces it with a new
        /// one.
        /// </summary>
        private ChWinZalvovexMessageBox messageBox;
        /// <summary>
        /// Column descriptions keyed by column name. CreateColumns builds grid columns from them in
        /// enumeration order, and the event handlers read per-column flags such as IsKeyColumn,
        /// ReadOnly, MaxLength and IsTextSearch.
        /// </summary>
        private Dictionary<string, StructColumnInfo> objDicColumnInfo;
        /// <summary>
        /// Snapshot of the selected rows taken by DeleteRows. The confirmation close handler works
        /// on it, and DeleteObjectsCallback uses it again to restore the rows if the delete fails.
        /// </summary>
        private ObservableCollection<Row> rowCollectionDelete;

        /// <summary>
        /// Data object of the row last handled by Grid_RowAdding or RowEditExitSelector.
        /// </summary>
        private BusinessObject ActiveBO;
        private XamGrid objGrid;

        private GridSummaryLocation sumaryLocation;

        /// <summary>
        /// Double-click detector created by ActiveDoubleClick during Start. A second click while it
        /// is still running counts as a double click.
        /// </summary>
        private DispatcherTimer Timer;

        /// <summary>
        /// Length of the double-click window in milliseconds.
        /// </summary>
        private const int INTERVAL = 300;
        /// <summary>
        /// Height written into several generated templates as a number inside the XAML text.
        /// </summary>
        private const int DEFUALT_HEIGHT = 25;
        /// <summary>
        /// Prefix of the application resource key that holds each combo column's items, followed by
        /// the column name. The combo templates refer to the same key text.
        /// </summary>
        private const string COMBO_ITEMS_PROVIDER = "itemsProvider";
        private const string COMBOBOX = "ComboBoxItems";
        private const string EXISTING_IN_DDBB = "objeto existente en bbdd";
        private const string DUPLICATE_KEY_ERROR = "Clave duplicada, se ha intentado insertar un registro ya existente";
        private const string NEW_OBJECT = "objeto nuevo pendiente de grabar";
        private const string GROUP_AREA_CONTENT_TEXT_DEFAULT = "Arrastre una columna aquí para clasificar la información";

        private string sConexion = string.Empty;
        private string PropertyError = string.Empty;

        private int groupByHeight = 25;
        private int headerHeight = 25;
        private int addNewHeight = 25;
        private int beginCount = 1;
        private int pageSize = 10;
        private int pageInterval = 10;

        #region Declaraciones Privadas
        /// <summary>
        /// Container sent by ConfirmData. Every save path replaces it with a new container before
        /// filling it, so only the objects of the current save are sent.
        /// </summary>
        private BusinessContainer<BusinessObject> data = new BusinessContainer<BusinessObject>();

        /// <summary>
        /// Column keys in the order the grid had when ClearColumns last ran. CreateColumns reuses
        /// this order when it still covers every registered column.
        /// </summary>
        private List<string> ColumnsPosition = new List<string>();

        private const string ROWSELECTORVALID = "RowSelector";
        private const string ROWSELECTOR = "RowSelectorClear";
        private const string IMG_ACTION = "/SolnoRen;component/Imagenes/Tarea/";
        private const string SUMMARY_SUM = "Sum";

        /// <summary>
        /// Indices of rows sent for saving under Autosave; each index is stored once.
        /// </summary>
        private Dictionary<int, int> RowsValues = new Dictionary<int, int>();

        /// Constantes de controles
        private const string CONTROL_COMBOBOX = "ComboBox";
        private const string CONTROL_PASSWORD = "Password";
        private const string CONTROL_DATE = "Date";
        private const string CONTROL_NUMERIC = "Numeric";
        private const string CONTROL_CHECKBOX = "CheckBox";
        private const string CONTROL_GENERIC = "Control";
        private const string CONTROL_BUTTON = "Button";
        private const string CONTROL_TEXTBUTTON = "TextAndButton";
        private const string CONTROL_TEXTBOX = "TextBox";
        private const string CONTROL_IMAGEN = "Image";
        private const string CONTROL_COLOR = "Color";
        private const string CONTROL_COMBOBOXBUTTON = "ComboAndButton";
        private const string CONTROL_TEXTSEARCH = "TextSearch";
   
        /// Constantes de control de paginación
        private const string PAGEBUTTON = "BtnPaginador_Principal01";
        private const string PAGEBUTTONNEXT = "BtnPaginadorSig";
        private const string PAGEBUTTONNEXTDOBLE = "BtnPaginadorSigDoble";
        private const string PAGEBUTTONPREVIOUS = "BtnPaginadorAtras";
        private const string PAGEBUTTONPREVIOUSDOBLE = "BtnPaginadorAtrasDoble";

        /// <summary>
        /// Summary definitions that every Refresh re-applies to the grid. They are built by
        /// ActiveColumnsSummable, captured from the grid by GetSummaryDefinition, or set through
        /// SummaryDefinitionGridActive.
        /// </summary>
        private SummaryDefinitionCollection summaryDefinition = new SummaryDefinitionCollection();

        /// Filtros personalizados
        private ContainsOperand containsOperand = new ContainsOperand();

        #endregion

        #region Propiedades publicas

        /// Habilitar columnas fijas
        public bool AllowFixedColumns
        {
            // Read by Start: true gives FixedColumnType.Indicator, false gives
            // FixedColumnType.Both, and the fixing indicator is placed on the left in both cases.
            get { return bAllowFixedColumns; }
            set { bAllowFixedColumns = value; }
        }
      
        /// Habilitar ActionGrid
        public bool ActionGrid
        {
            get { return actionGrid; }
            set { actionGrid = value; }
        }
      
        /// Definir el alto del groupBy
        public int GroupByHeight
        {
            get { return groupByHeight; }
            set { groupByHeight = value; }
        }
        
        /// Definir el alto de las cabeceras
        public int HeaderHeight
        {
            get { return headerHeight; }
            set { headerHeight = value; }
        }

        /// Definir el alto de la nueva fila que se esta creando
        public int AddNewrHeight
        {
            // Applied by Start as the height of the add-new row.
            get { return addNewHeight; }
            set { addNewHeight = value; }
        }

        /// Habilitar el uso de nueva fila
        public bool UseAddRowFeature
        {
            // Read by Start: true shows the add-new row at the top, with editing by Enter or when
            // a cell becomes active; false hides it.
            get { return bUseAddRowFeature; }
            set { bUseAddRowFeature = value; }
        }
       
        /// Control para insertar una nueva fila al fin de la coleccioón de fialas
        public bool UserAddRowEnd
        {
            // When true, Grid_RowAdding lets the grid add the new row itself instead of inserting
            // it at index 0, and RowEditExitSelector looks for the new row at the end of the rows
            // rather than at the start.
            get { return bUserAddRowEnd; }
            set { bUserAddRowEnd = value; }
        }

        /// Habilitar el uso de edición de celda
        public bool AllowEditingCell
        {
            // Read by Start: false selects row editing, where saving happens when a whole row
            // leaves edit mode; true selects cell editing, where each cell that leaves edit mode
            // saves or repaints its row.
            get { return bAllowEditingCell; }
            set { bAllowEditingCell = value; }
        }

        /// Obtener las definecipnes de sumarios realizadas por el usuario que estan en su ejecución en la grilla
        public SummaryDefinitionCollection SummaryDefinitionGridActive
        {
            // Replaces the definitions that Refresh re-applies;
            // Refresh(SummaryDefinitionCollection) assigns it before binding.
            get { return summaryDefinition; }
            set { summaryDefinition = value; }
        }

        /// Habilitar movimiento de columnas
        public bool AllowColumnMoving
        {
            get { return bAllowColumnMoving; }
            set { bAllowColumnMoving = value; }
        }

        /// Habilitar el uso de template en las columnas
        public bool UseTemplateColumns
        {
            // Chooses in AddNewColumn between template columns with generated XAML and plain
            // TextColumn objects for numeric and plain text columns.
            get { return bUseTemplateColumns; }
            set { bUseTemplateColumns = value; }
        }
       
        /// Habilitar filtros de búsqueda en los registros
        public bool AllowRecordFilter
        {
            // Read by Start: true adds a filter row at the top that edits on Enter or when a cell
            // becomes active.
            get { return bAllowRecordFilter; }
            set { bAllowRecordFilter = value; }
        }
        
        /// Habilitar agrupación
        public bool AllowGroupBy
        {
            // Read by Start: true shows the group-by area at the top, already expanded.
            get { return bAllowGroupBy; }
            set { bAllowGroupBy = value; }
        }

        /// Habilitar paginación de grilla
        public bool AllowPagination
        {
            // Also set to true whenever a pager is assigned to PagerXamWebGrid.
            get { return bAllowPagination; }
            set { bAllowPagination = value; }
        }
        
        /// Habilitar ordenación
        public bool AllowSorting
        {
            // Read by Start, which switches single-column and multi-column sorting together.
            get { return bAllowSorting; }
            set { bAllowSorting = value; }
        }

        /// Habilitar sumario de columnas
        public bool AllowSumary
        {
            // Read by Start: true places the summary row at SummaryLocation with child-band scope;
            // false removes the summary row.
            get { return bAllowSumary; }
            set { bAllowSumary = value; }
        }

        /// Grilla autogenera los encabezados de las columnas
        public bool AutoDataCell
        {
            // When true, AddNewColumn gives each column a header template with a check box beside
            // the caption.
            get { return bAutoDataCell; }
            set { bAutoDataCell = value; }
        }

        /// Obtener la locación de la sumarización de la grilla
        public GridSummaryLocation SummaryLocation
        {
            // Only Top is told apart in Start; any other value puts the summary row at the bottom.
            get { return sumaryLocation; }
            set { sumaryLocation = value; }
        }

        /// Habilitar eliminar filas
        public bool AllowDelete
        {
            // Enables the Delete-key path in Grid_KeyDown that asks to remove the selected rows.
            get { return bAllowDelete; }
            set { bAllowDelete = value; }
        }
    
        /// Habilitar las validaciones de los controles en la grilla
        public bool ValidateData
        {
            // When false, ChangeDataGrid does nothing, and RowEditExitSelector and the check-box
            // click skip painting state icons.
            get { return bValidateData; }
            set { bValidateData = value; }
        }

        /// Control si se ha cambiado el estado del obj para no proceder con el proceso
        public bool HasDataError
        {
            get
            {
                // Scans every object. The first one that is changed (neither Unchanged nor
                // MarkedForDeletion) and has a nonblank Error restores the previous pagination
                // counters and makes the result true. Reading this property therefore has that
                // side effect, which Add and Remove rely on.
                foreach (BusinessObject list in datasource)
                {
                    if (list.PersistenceState != PersistenceStateEnum.Unchanged &
                        list.PersistenceState != PersistenceStateEnum.MarkedForDeletion &
                        list.Error.Trim() != String.Empty)
                    {
                        UndoPagination();
                        return true;
                    }
                }
                return false;
            }
        }

        /// Habilitar teclas de edición
        public bool AvoidEditingKeys
        {
            get { return bAvoidEditingKeys; }
            set { bAvoidEditingKeys = value; }
        }
       
        /// Habilitar el guardado automatico
        public bool Autosave
        {
            get { return bAutosave; }
            set { bAutosave = value; }
        }
     
        /// Habilita filas alternadas
        public bool AllowAlternateRows
        {
            get { return bAllowAlternateRows; }
            set { bAllowAlternateRows = value; }
        }

        /// Información de las columas agregadas al tree manager
        protected Dictionary<string, StructColumnInfo> ColumnInfo
        {
            get { return objDicColumnInfo; }
            set { objDicColumnInfo = value; }
        }

        /// Manejador de la grilla
        public XamGrid Grid
        {
            get { return objGrid; }
            set { objGrid = value; }
        }

        /// Entrecruzar este valor para saber si hay objetos insertados en modo autoguardado o no-autoguardado   
        public bool IsEntering
        {
            get
            {
                BusinessObject busisquedaLocal;
                // Under Autosave only the active row's object is checked; otherwise every object
                // in datasource is scanned for the New state. With no source the answer is false.
                if (Autosave)
                { return SelectedObjectIsInState(PersistenceStateEnum.New); }
                else
                {
                    if (datasource != null)
                    {
                        foreach (var item in datasource)
                        {
                            busisquedaLocal = (BusinessObject)item;
                            if (busisquedaLocal.PersistenceState == PersistenceStateEnum.New)
                            { return true; }
                        }

                    }
                    return false;
                }
            }
        }

        /// Entrecruzar este valor para saber si hay objetos eliminados en modo autoguardado o no-autoguardado   
        public bool IsDeleting
        {
            get
            {
                BusinessObject busisquedaLocal;
                // Same pattern as IsEntering, looking for MarkedForDeletion.
                if (Autosave)
                { return SelectedObjectIsInState(PersistenceStateEnum.MarkedForDeletion); }
                else
                {
                    if (datasource != null)
                    {
                        foreach (var item in datasource)
                        {
                            busisquedaLocal = (BusinessObject)item;
                            if (busisquedaLocal.PersistenceState == PersistenceStateEnum.MarkedForDeletion)
                            { return true; }
                        }

                    }
                    return false;
                }
            }
        }

        /// Entrecruzar este valor para saber si hay objetos editados en modo autoguardado o no-autoguardado 
        public bool IsEditing
        {
            get
            {
                BusinessObject busisquedaLocal;
                // Same pattern as IsEntering, looking for Updated.
                if (Autosave)
                { return SelectedObjectIsInState(PersistenceStateEnum.Updated); }
                else
                {
                    if (datasource != null)
                    {
                        foreach (var item in datasource)
                        {
                            busisquedaLocal = (BusinessObject)item;
                            if (busisquedaLocal.PersistenceState == PersistenceStateEnum.Updated)
                            { return true; }
                        }

                    }
                    return false;
                }
            }
        }

        /// Entrecruzar este valor para saber si hay objetos con cambios pendientes en modo autoguardado o no-autoguardado 
        public bool HasDataChanged
        {

            // Uses the non-short-circuit operator, so all three properties are evaluated on every
            // read.
            get { return IsEntering | IsEditing | IsDeleting; }
        }

        /// Realiza acciones insitu cuando la grilla cargue por primera vez
        private bool Started
        {
            get { return bStarted; }
            set { bStarted = value; }
        }

        
        public string UserConnectionString
        {
            get;
            set;
        }
       
        /// Manejador del paginador de la grilla
        public XamWebGridPager PagerXamWebGrid
        {
            get { return pagerXamWebGrid; }
            set
            {
                // Assigning a pager also turns AllowPagination on; nothing in this class turns it
                // off again.
                pagerXamWebGrid = value;
                AllowPagination = true;
            }
        }

        /// Numero intervalo de paginación que se mostraran en el paginador
        public int PageInterval
        {
            get { return pageInterval; }
            set { pageInterval = value; }
        }

        /// Objetos que contienen toda la pagniacón
        public int TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; }
        }
        
        public int BeginCount
        {
            get { return beginCount; }
            set { 
                beginCount = value;
                // Values of 1 or less also move the page back to the first: BeginPagination sets
                // 1, and UndoPagination may set 0 when no page change happened yet.
                if (beginCount <= 1)
                {
                    currentPageIndex = 0;
                }
            }
        }
        
        public int EndCount
        {
            get { return endCount; }
            set { endCount = value; }
        }
        
        /// Numero de registro por pagina
        public int PageSize
        {
            get { return pageSize; }
            set { 
                pageSize = value;
                // Setting the page size also moves EndCount to it, the end of the first page; e.g.
                // PageSize 10 gives EndCount 10.
                EndCount = pageSize;
            }
        }

        /// Obtener el pagina en la que se encuentra el puntero de la grilla
        private int CurrentPageIndex
        {
            // One-based view of currentPageIndex; e.g. a field value of 2 reads as 3.
            get { return currentPageIndex + 1; }
            // Clamped: setting 3 stores 2, setting 1, 0 or a negative number stores 0.
            set { currentPageIndex = Math.Max(value - 1, 0); }
        }

        /// Número máximo de pagianción que muestra el paginador
        private int PageIndex
        {
            get { return pageIndex; }
            set { pageIndex = value; }
        }
     
        /// Total de paginas
        private int TotalPages
        {
            get
            {
                try
                {
                    // Ceiling division: 25 records at 10 per page gives 2 + min(5, 1) = 3 pages,
                    // while 20 records give 2 + 0 = 2 pages.
                    return totalCount / pageSize + Math.Min(totalCount % pageSize, 1);
                }
                catch 
                {
                    // A page size of 0 makes the division throw, which is reported here as 0
                    // pages.
                    return 0;
                }
            }
        }

        /// Habilitar el control del paginador
        private bool IsPreviousPage
        {
            // Previous is available on every page after the first.
            get { return PageIndex > 0; }
        }
      
        /// Habilitar el control del paginador
        private bool IsNextPage
        {
            // With 3 pages, next is available on indices 0 and 1. With 0 pages the bound is
            // clamped to 0, so next is never available.
            get { return PageIndex < Math.Max(TotalPages - 1, 0); }
        }

        /// Habilitar el boton del paginador
        private bool IsFirst
        {
            // The first-page button is disabled on page 0.
            get { return PageIndex == 0; }
        }
       
        /// Habilitar el boton del paginador
        private bool IsLast
        {
            // With no records TotalPages is 0 and the bound clamps to 0, so index 0 counts as the
            // last page and the last-page button stays disabled.
            get { return PageIndex == Math.Max(TotalPages - 1, 0); }
        }
   
        /// Mantener el antenior registro si la grilla tiene error
        private int BeginCountUndo
        {
            get { return beginCountUndo; }
            set { beginCountUndo = value; }
        }
   
        /// Mantener el antenior registro si la grilla tiene error
        private int EndCountUndo
        {
            get { return endCountUndo; }
            set { endCountUndo = value; }
        }
        
        /// Mantener el antenior registro si la grilla tiene error
        private int PageIndexUndo
        {
            get { return pageIndexUndo; }
            set { pageIndexUndo = value; }
        }

        /// Obtener el control BusyIndicator desde el formulario principal
        public BusyIndicator TaskBusyIndicator
        {
            // Optional. Every save and refresh path checks for null before switching it on or off.
            get { return busyIndicator; }
            set { busyIndicator = value; }
        }

        private BusyIndicator busyIndicator;
        private XamWebGridPager pagerXamWebGrid;
        
        #endregion

        #region Eventos

        /// Evento para obtener las filas que se seleccionan
        public event GridDoubleClickRowEventHandler GridDoubleClickRow;
        
        /// Evento para notificar el cambio de página
        public event GridManagerPagination PaginationGridManager;
        
        /// Evento para obtener el dato que se ha seleccionado y enviarlo atraves del servicio
        public event CellButtonClickEventHandler CellGridButtonClick;
        
        /// Evento interceptar y realizar acciones cuando seleccione un registro del combobox
        public event CellComboBoxSelectionChangedEventHandler CellComboBoxSelectionChanged;
        
        /// Evento interceptar y realizar acciones cuando cierre el combobox
        public event AfterCellListCloseUpEventHandler AfterCellListCloseUp;
    
        /// Evento para obtener la caja de texto que se ha modificado y enviarlo atraves del servicio
        public event CellTextAndButtonClickEventHandler CellTextAndButtonClick;

        /// Evento para enviar filas que han sido eliminadas
        public event AfterRowsDeleteEventHandler AfterRowsDeleted;

        /// Evento para enviar filas que van a ser eliminadas
        public event BeforeRowsDeleteEventHandler BeforeRowsDeleted;
        #endregion

        #region Estructura StructColumAdd
        /// <summary>
        /// Value type, so AddNewColumn, CreateColumns, AddBandLayouts and the template builders all
        /// work on copies. Changes they make, such as IsComboBox, LayoutName or a default Width,
        /// never reach the entry stored in ColumnInfo.
        /// </summary>
        public struct StructColumnInfo
        {
            private string sLayoutName;

            private ItemsProvider eComboBoxItemsSource;
            private ObservableCollection<KeyValuePair<object, object>> eComboBoxItemsSourceGeneric;

            private bool bComboBox;
            private bool bPassword;
            private bool bIsKey;
            private bool bAllowFieldFixing;
            private string sColumnName;
            private string sColumnTypeObject;
            private string sColumnDescription;
            private string sCaptionButton;
            private string sColumnCaption;
            private string sImageSource;
            private System.Windows.HorizontalAlignment eHorizontalAlignment;
            private int iWidth;
            private int iMinWidth;
            private int iHeight;
            private int iMinHeight;
            /// <summary>
            /// Null means no limit; the templates only emit MaxLength when it is above zero.
            /// </summary>
            private int? iMaxLength;
            private bool bVisible;
            /// <summary>
            /// Stays 0 unless the Presicion setter runs, and that setter never stores less than 1.
            /// </summary>
            private int iPresicion;
            private bool bDecimal;
            private bool bNumeric;
            private bool bCurrency;
            private bool bColumnExtern;
            private bool bButton;
            private bool bTextAndButton;
            private bool bComboBoxAndButton;
            private bool bDate;
            private bool bCheckBox;
            private bool bImage;
            private bool bSummary;
            private bool bColor;
            private bool bTextSearch;
            private bool bReadOnly;
            private DataTemplate cellControl;

            public bool IsKeyColumn
            {
                get { return bIsKey; }
                set { bIsKey = value; }
            }
           
            public bool IsAllowFieldFixing
            {
                get { return bAllowFieldFixing; }
                set { bAllowFieldFixing = value; }
            }
           
            public int Presicion
            {
                get { return iPresicion; }
                set
                {
                    // Zero or negative input falls back to 2; e.g. setting 0 stores 2, while
                    // setting 4 stores 4.
                    if (value > 0)
                        iPresicion = value;
                    else
                        iPresicion = 2;
                }
            }
           
            public HorizontalAlignment HorizontalAlignment
            {
                get { return eHorizontalAlignment; }
                set { eHorizontalAlignment = value; }
            }
      
            public int Width
            {
                get { return iWidth; }
                set { iWidth = value; }
            }
            
            public int MinWidth
            {
                get { return iMinWidth; }
                set { iMinWidth = value; }
            }
          
            public bool IsColumnExtern
            {
                get { return bColumnExtern; }
                set { bColumnExtern = value; }
            }
           
            public bool IsButton
            {
                get { return bButton; }
                set { bButton = value; }
            }
          
            public bool IsTextAndButton
            {
                get { return bTextAndButton; }
                set { bTextAndButton = value; }
            }
           
            public bool IsComboBoxAndButton
            {
                get { return bComboBoxAndButton; }
                set { bComboBoxAndButton = value; }
            }
         
            public int Height
            {
                get { return iHeight; }
                set { iHeight = value; }
            }
       
            public int MinHeight
            {
                get { return iMinHeight; }
                set { iMinHeight = value; }
            }
         
            public bool IsDecimal
            {
                get { return bDecimal; }
                set { bDecimal = value; }
            }
        
            public bool IsNumeric
            {
                get { return bNumeric; }
                set { bNumeric = value; }
            }
        
            public bool ReadOnly
            {
                get { return bReadOnly; }
                set { bReadOnly = value; }
            }
         
            public bool IsCurrency
            {
                get { return bCurrency; }
                set { bCurrency = value; }
            }
           
            public bool IsDate
            {
                get { return bDate; }
                set
                {
                    // Date and combo box exclude each other: turning either one on turns the other
                    // off.
                    bDate = value;
                    if (bDate)
                        bComboBox = false;
                }
            }
            
            public bool IsPassword
            {
                get { return bPassword; }
                set { bPassword = value; }
            }
            
            public bool IsComboBox
            {
                get { return bComboBox; }
                set
                {
                    bComboBox = value;
                    if (bComboBox)
                        bDate = false;
                }
            }
       
            public bool IsImage
            {
                get { return bImage; }
                set
                {
                    bImage = value;
                }
            }
          
            public bool IsCheckBox
            {
                get { return bCheckBox; }
                set { bCheckBox = value; }
            }
     
            public DataTemplate CellControl
            {
                get { return cellControl; }
                set
                {
                    // A custom cell template switches off the date and currency flags, so
                    // AddNewColumn will not choose the date branch for this column.
                    cellControl = value;
                    if (value != null)
                    {
                        bDate = false;
                        bCurrency = false;
                    }
                }
            }
        
            public int? MaxLength
            {
                get { return iMaxLength; }
                set
                {
                    // Non-negative values are stored and negative ones throw with a translated
                    // message. Null satisfies neither comparison, so assigning null silently keeps
                    // the previous value.
                    if (value >= 0)
                        iMaxLength = value;
                    else
                    {
                        if (value < 0)
                            throw (new Exception(Utility.Translator.Translate("El largo máximo no puede ser negativo")));
                    }

                }
            }
          
            public string ImageSource
            {
                get { return sImageSource; }
                set { sImageSource = value; }
            }
       
            public string ColumnCaption
            {
                get { return sColumnCaption; }
                set { sColumnCaption = value; }
            }
          
            public string CaptionButton
            {
                get { return sCaptionButton; }
                set { sCaptionButton = value; }
            }
        
            public bool IsColor
            {
                get
                {
                    return bColor;
                }
                set { bColor = value; }
            }
         
            public bool IsTextSearch
            {
                get { return bTextSearch; }
                set { bTextSearch = value; }
            }
           
            public bool IsSummary
            {
                get { return bSummary; }
                set { bSummary = value; }
            }
          
            public ItemsProvider ComboBoxItemsSource
            {
                get { return eComboBoxItemsSource; }
                set { eComboBoxItemsSource = value; }
            }
    
            public ObservableCollection<KeyValuePair<object, object>> ComboBoxItemsSourceGeneric
            {
                get { return eComboBoxItemsSourceGeneric; }
                set { eComboBoxItemsSourceGeneric = value; }
            }
         
            public string LayoutName
            {
                get { return sLayoutName; }
                set { sLayoutName = value; }
            }
           
            public string ColumnName
            {
                get { return sColumnName; }
                set { sColumnName = value; }
            }
           
            public string ColumnDescription
            {
                get { return sColumnDescription; }
                set { sColumnDescription = value; }
            }
          
            public string ColumnTypeObject
            {
                get { return sColumnTypeObject; }
                set { sColumnTypeObject = value; }
            }
            
            public bool Visible
            {
                get { return bVisible; }
                set { bVisible = value; }
            }

        }
        #endregion

        /// Eventos para interceptar acciones durante la confirmación persistente de entidades
        public class CommitEventArgs
        {
            public enum eSaveAction
            {
                Write = 0,
                Update = 1
            };

            private eSaveAction eSave;
            private BusinessObject objBusinessObject;

            /// Entidad para guardar
            public BusinessObject BusinessObject
            {
                get { return objBusinessObject; }
            }

            /// Acción a ejecutar
            public eSaveAction SaveAction
            {
                get { return eSave; }
                internal set { eSave = value; }
            }

            /// <summary>
            /// Internal constructors: only code in this assembly can create these arguments, and
            /// the action is fixed at creation.
            /// </summary>
            internal CommitEventArgs(BusinessObject objBO, eSaveAction action)
            {
                objBusinessObject = objBO;
                SaveAction = action;
            }
        }

        /// Argumentos de eventos para obtener el comportamíento durante la confirmación persistente de la entidad antes de ejecutarse
        public class GridBeforeCommitSaveEventArgs : CommitEventArgs
        {
            private bool bCancel;

            public bool Cancel
            {
                get { return bCancel; }
                set { bCancel = value; }
            }

            internal GridBeforeCommitSaveEventArgs(BusinessObject objBO, eSaveAction action)
                : base(objBO, action)
            {

            }
        }

        /// Argumentos de eventos para obtener el comportamíento durante la confirmación persistente de la entidad después de ejecutarse
        public class GridAfterCommitSaveEventArgs : CommitEventArgs
        {
            internal GridAfterCommitSaveEventArgs(BusinessObject objBO, eSaveAction action)
                : base(objBO, action)
            {

            }
        }

       /// Argumento de eventos con datos tipo objBusinessObject
        public class CellButtonClickEventArgs : EventArgs
        {
            private BusinessObject objBusinessObject;

            public CellButtonClickEventArgs(BusinessObject objBO)
            {
                objBusinessObject = objBO;
            }

            public BusinessObject ObjectBusiness
            {
                get { return objBusinessObject; }
            }
        }

        /// Argumento de eventos con datos tipo objBusinessObject
        public class DoubleClickRowEventArgs : EventArgs
        {
            private BusinessObject objBusinessObject;

            public DoubleClickRowEventArgs(BusinessObject objBO)
            {
                objBusinessObject = objBO;
            }

            public BusinessObject ObjectBusiness
            {
                get { return objBusinessObject; }
            }
        }

  
        /// Argumento de eventos con datos tipo ObservableCollection<Row>
        public class CancellableRowsEventArgs : CancellableEventArgs
        {
            private ObservableCollection<Row> rows;

            /// <summary>
            /// Cancel comes from the base class. messageBox_OnChWinZalvovexMessageBoxClosed reads
            /// it after BeforeRowsDeleted returns and stops the deletion when it is set.
            /// </summary>
            public CancellableRowsEventArgs(ObservableCollection<Row> rows)
            {
                this.rows = rows;
            }
            
            public ObservableCollection<Row> Rows
            {
                get { return rows; }
            }
        }

        public delegate void GridDoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);

        /// <summary>
        /// Receives the zero-based index of the page the user chose.
        /// </summary>
        public delegate void GridManagerPagination(object sender, int PageIndex);
        
        public delegate void CellButtonClickEventHandler(object sender, CellButtonClickEventArgs e);

        public delegate void CellComboBoxSelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

        public delegate void AfterCellListCloseUpEventHandler(object sender, EventArgs e);

        public delegate void CellTextAndButtonClickEventHandler(object sender, CellButtonClickEventArgs e);

        /// <summary>
        /// Receives the same row snapshot that was confirmed for deletion.
        /// </summary>
        public delegate void AfterRowsDeleteEventHandler(object sender, ObservableCollection<Row> e);
      
        public delegate void BeforeRowsDeleteEventHandler(object sender, CancellableRowsEventArgs e);

        #region Constructor
        /// Constructor del manejador
        public ZalvovexXamWebGridManager(XamGrid objXamWebGridParam)
        {
            objGrid = objXamWebGridParam;
            // The empty group-by area text is translated and set before anything else.
            objGrid.GroupBySettings.EmptyGroupByAreaContent = Utility.Translator.Translate(GROUP_AREA_CONTENT_TEXT_DEFAULT);
            // Only defaults are set here. Columns, grid settings, event handlers and data come
            // later from AddVisibleColumn, Start, SetSource and Refresh.
            Initialize();
        }

        private void Initialize()
        {
            // Each manager starts with an empty column dictionary.
            ColumnInfo = new Dictionary<string, StructColumnInfo>();
            AvoidEditingKeys = true;
            UseAddRowFeature = true;
            UseTemplateColumns = false;
            AllowEditingCell = false;
            ValidateData = true;
            // By default rows save on their own, validation is on, the add-new row goes at the
            // top, and deletion, grouping and column moving are allowed. Sorting, filtering and
            // summaries stay off until the caller sets them.
            Autosave = true;
            AllowAlternateRows = true;
            AllowDelete = true;
            AllowColumnMoving = true;
            AllowFixedColumns = false;
            AllowGroupBy = true;
            UserAddRowEnd = false;
        }
        #endregion


        #region Eventos privados
        /// <summary>
        /// Habilitar-Deshabilitar eventos de la grilla uniformemente
        /// </summary>
        /// <param name="bActivar"></param>
        private void SetEvents(bool bActivar)
        {
            // The attach and detach lists cover the same twelve handlers. SetSource detaches
            // before it attaches, so repeated SetSource calls leave each handler attached once.
            if (bActivar)
            {
                Grid.KeyDown += Grid_KeyDown;
                Grid.KeyUp += Grid_KeyUp;
                Grid.ActiveCellChanging += Grid_ActiveCellChanging;
                Grid.CellEnteringEditMode += Grid_CellEnteringEditMode;
                Grid.CellEnteredEditMode += Grid_CellEnteredEditMode;
                Grid.CellExitedEditMode += Grid_CellExitedEditMode;
                Grid.CellClicked += Grid_CellClicked;
                Grid.MouseLeftButtonDown += Grid_MouseLeftButtonDown;
                Grid.RowAdded += Grid_RowAdded;
                Grid.RowAdding += Grid_RowAdding;
                Grid.RowEnteringEditMode += Grid_RowEnteringEditMode;
                Grid.RowExitedEditMode += Grid_RowExitedEditMode;
                
            }
            else
            {
                Grid.KeyDown -= Grid_KeyDown;
                Grid.KeyUp -= Grid_KeyUp;
                Grid.ActiveCellChanging -= Grid_ActiveCellChanging;
                Grid.CellEnteringEditMode -= Grid_CellEnteringEditMode;
                Grid.CellEnteredEditMode -= Grid_CellEnteredEditMode;
                Grid.CellExitedEditMode -= Grid_CellExitedEditMode;
                Grid.CellClicked -= Grid_CellClicked;
                Grid.RowAdded -= Grid_RowAdded;
                Grid.RowAdding -= Grid_RowAdding;
                Grid.MouseLeftButtonDown -= Grid_MouseLeftButtonDown;
                Grid.RowEnteringEditMode -= Grid_RowEnteringEditMode;
                Grid.RowExitedEditMode -= Grid_RowExitedEditMode;

            }
        }
        
        /// Evento mientras se agrega una fila
        private void Grid_RowAdding(object sender, CancellableRowAddingEventArgs e)
        {
            try
            {
                // The new row's data object is kept in ActiveBO.
                ActiveBO = (BusinessObject)e.Row.Data;

                // When the flag is set, this is the row the handler is inserting itself, so it
                // passes without checks.
                if (!bAddNewRow)
                {
                    // An invalid new object is refused outright by cancelling the add.
                    if (ActiveBO.IsValid())
                    {
                        // For top insertion, the grid's own add is cancelled, the flag is set, and
                        // the row is inserted at index 0 by hand. With UserAddRowEnd the grid's
                        // normal add goes ahead.
                        if (!UserAddRowEnd)
                        {
                            e.Cancel = true;
                            bAddNewRow = true;
                            Grid.Rows.Insert(0, e.Row);
                        }
                    }
                    else
                    { e.Cancel = true; }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
      
        /// /// Evento después de agregar una fila /// ///
        private void Grid_RowAdded(object sender, RowEventArgs e)
        {
            // Clears the flag set in Grid_RowAdding, so the next new row is checked again.
            bAddNewRow = false;
        }
     
        /// /// Evento de cambio de celda antes de ACTIVARSE ///
        private void Grid_ActiveCellChanging(object sender, ActiveCellChangingEventArgs e)
        {
            try
            {
                // Nothing is wired when there is no new cell or it has no realized control.
                if (e.NewActiveCell == null)
                { return; }

                if (e.NewActiveCell.Control == null)
                { return; }

                CellControl cellControl2 = e.NewActiveCell.Control as CellControl;

                // Only composite template cells are handled: the content is a layout Grid with two
                // or more children, and the first child is a text box or combo box, which gets
                // focus and selection handlers.
                if ((cellControl2.Content is System.Windows.Controls.Grid) && (cellControl2.Content as System.Windows.Controls.Grid).Children.Count > 1)
                {
                    if ((cellControl2.Content as System.Windows.Controls.Grid).Children[0] is TextBox || (cellControl2.Content as System.Windows.Controls.Grid).Children[0] is ComboBox)
                    {
                        Control controlFoco = (Control)((cellControl2.Content as System.Windows.Controls.Grid).Children[0]);
                        // ActiveEventControl detaches before it attaches, so activating the same
                        // cell again does not stack handlers.
                        ActiveEventControl(controlFoco);
                    }
                }

            }
            catch (Exception ex)
            {
                // Each handler in this class catches every exception and shows its stack trace
                // through ShowMessage, so failures end in a dialog instead of leaving the handler.
                ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }
        #region Evento de celda clickeada
        /// /// Evento de celda clickeada ///
        private void Grid_CellClicked(object sender, CellClickedEventArgs e)
        {
            try
            {
                if (e.Cell == null)
                { return; }

                // A cell whose content is a text box only gets its text selected; no
                // column-specific handling follows.
                if (e.Cell.Control != null)
                {
                    if (e.Cell.Control.Content is TextBox) //Valida que sea tipo textbox
                    {
                        (e.Cell.Control.Content as TextBox).SelectAll(); //Selecciona todo el texto del text box
                        return;
                    }
                }
                // Only template columns with a Tag get column-specific handling, and filter-row
                // cells are ignored. The Tag values are the CONTROL_ constants that AddNewColumn
                // assigns.
                if (e.Cell.Column is TemplateColumn && !(e.Cell is Infragistics.Controls.Grids.Primitives.FilterRowCell))
                {
                    BusinessObject busquedaLocal;
                    TemplateColumn columna = (TemplateColumn)e.Cell.Column;
                    if (columna.Tag != null)
                    {
                        busquedaLocal = (BusinessObject)e.Cell.Row.Data;
                        switch (columna.Tag.ToString())
                        {
                            // Button columns raise CellGridButtonClick through ButtonAction_Click,
                            // except in the add-new row.
                            case CONTROL_BUTTON://flujo de evento de control tipo Button
                                {
                                    if (!(e.Cell is Infragistics.Controls.Grids.Primitives.AddNewRowCell))
                                    {
                                        if ((Grid)((CellControl)e.Cell.Control).Content is Grid && ((Grid)((CellControl)e.Cell.Control).Content).Children[0] is Button)
                                        {
                                            // The column key is passed as sender with null
                                            // arguments; ButtonAction_Click reads the active row
                                            // on its own.
                                            ButtonAction_Click(e.Cell.Column.Key, null);
                                        }
                                    }
                                }
                                break;
                            case CONTROL_TEXTBUTTON:
                            case CONTROL_COMBOBOXBUTTON:
                                {
                                    if (e.Cell.Control.Content is Grid)
                                    {
                                        Grid gridLoacal = (Grid)e.Cell.Control.Content;

                                        // Child 1 is the search button from
                                        // DataTemplateTextAndButton or
                                        // DataTemplateComboBoxAndButton. A hidden button ends the
                                        // click handling before anything is wired.
                                        Button btnSearch = gridLoacal.Children[1] as Button;
                                        if (btnSearch.Visibility != Visibility.Visible)
                                        {
                                            return;
                                        }

                                        if (gridLoacal.Children[0] is ComboBox)
                                        {
                                            ComboBox comboBoxLocal = gridLoacal.Children[0] as ComboBox;
                                            // Preselects the combo item that matches the cell
                                            // value; SeletedIndex returns -1, meaning no
                                            // selection, when nothing matches.
                                            if (e.Cell.Value != null)
                                            { comboBoxLocal.SelectedIndex = SeletedIndex(comboBoxLocal, e.Cell.Value); }

                                            ActiveEventControl(comboBoxLocal);
                                        }

                                        // The button is wired to ButtonTextAction_Click, which
                                        // raises CellTextAndButtonClick with the active row's
                                        // object.
                                        ActiveEventControl(btnSearch);
                                    }
                                }
                                break;
                            case CONTROL_CHECKBOX:
                                {
                                    if (e.Cell.Control != null)
                                    {
                                        // DataTemplateCheckBox has no wrapper, so the cell content
                                        // is the check box itself. A click on a visible check box
                                        // repaints the row selector for objects not in the Deleted
                                        // state.
                                        CheckBox check = (CheckBox)e.Cell.Control.Content;

                                        if (check.Visibility == Visibility.Visible)
                                        {
                                            if (((BusinessObject)e.Cell.Row.Data).PersistenceState != PersistenceStateEnum.Deleted)
                                            {
                                                if (ValidateData)
                                                {
                                                    ValidateCells((Row)e.Cell.Row);
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case CONTROL_IMAGEN:
                                {
                                    if (e.Cell.Control != null)
                                    {
                                        Image imgControl = (Image)e.Cell.Control.Content;
                                        if (imgControl.Visibility == Visibility.Visible)
                                        {
                                            // Loaded is removed before it is added, so repeated
                                            // clicks keep one handler. When it fires,
                                            // ImgControl_ImageOpened runs RowEditExitSelector on
                                            // the active row.
                                            imgControl.Loaded -= new RoutedEventHandler(ImgControl_ImageOpened);
                                            imgControl.Loaded += new RoutedEventHandler(ImgControl_ImageOpened);
                                        }
                                    }
                                }
                                break;
                        } //End switch

                    }//End columna.Tag != null
                } //End if (e.Cell.Column is TemplateColumn)
            }
            catch (Exception ex)
            {
                ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
            }
        }
        #endregion
        #region Evento de celda entrando en edición
        /// /// Evento de celda entrando en edición ///
        private void Grid_CellEnteringEditMode(object sender, BeginEditingCellEventArgs e)
        {
            try
            {
                // Without an active cell nothing is checked and the edit goes ahead.
                if (Grid.ActiveCell == null)
                { return; }

                BusinessObject local = (BusinessObject)e.Cell.Row.Data;
                //Si el objeto existe y la columna es clave, solo se permite editarla en objetos nuevos
                if (local != null)
                {
                    if (ColumnInfo.ContainsKey(e.Cell.Column.Key))
                    {
                        // Key columns can be edited only while the object is New; for any other
                        // state the edit is cancelled.
                        if (ColumnInfo[e.Cell.Column.Key].IsKeyColumn)
                        {
                            e.Cancel = local.PersistenceState != PersistenceStateEnum.New;
                        }
                    }
                }

                if (e.Cancel)
                { return; }

                // In cell editing under Autosave, a row whose selector still shows the lock image,
                // set when the row is sent for saving, cannot be edited until a callback repaints
                // it.
                if ((Grid.EditingSettings.AllowEditing == EditingType.Cell) && Autosave)
                {
                    if (e.Cell.Row.Cells[Grid.Columns.RowSelectorColumn].Control == null)
                    { return; }

                    CellControlBase cellControlLocal = e.Cell.Row.Cells[Grid.Columns.RowSelectorColumn].Control;

                    if (cellControlLocal.Content is Image)
                    {
                        // Compares the selector image's source with the lock image path that
                        // ImageRowSelector builds from IMG_ACTION.
                        if (((BitmapImage)(cellControlLocal.Content as Image).Source).UriSource != null && ((BitmapImage)(cellControlLocal.Content as Image).Source).UriSource.Equals("/SolnoRen;component/Imagenes/Tarea/candado.png"))
                        { e.Cancel = true; }
                    }
                }

            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
        #endregion
        #region Evento celda que entro en edición
        /// /// Evento celda que entro en edición ///
        private void Grid_CellEnteredEditMode(object sender, EditingCellEventArgs e)
        {
            try
            {
                // Text and password editors get their content selected, so typing replaces it.
                if (e.Editor is TextBox) //Valida que sea tipo textbox
                {
                    ((TextBox)e.Editor).SelectAll(); //Seleccionar
                }

                if (e.Editor is PasswordBox) //Valida que sea tipo passwordbox
                {
                    ((PasswordBox)e.Editor).SelectAll(); //Seleccionar
                }

                // Direct combo editors are preset from the cell value and wired for selection and
                // drop-down events.
                if (e.Editor is ComboBox) //Si es editor control de tipo combobox
                {
                    ComboBox comboBox = (ComboBox)e.Editor;

                    if (e.Cell.Value != null)
                    {
                        comboBox.SelectedIndex = SeletedIndex(comboBox, e.Cell.Value);
                    }
                    ActiveEventControl(comboBox);
                }
                else
                {
                    if (e.Editor is Grid)
                    {
                        Grid grid = e.Editor as Grid;
                        // A one-child editor holds a combo box or the search control; a two-child
                        // editor holds a combo box or text box plus the search button in child 1.
                        if (grid.Children.Count == 1)
                        {
                            if (grid.Children[0] is ComboBox) //Editor control de tipo combobox
                            {
                                ComboBox comboBox = (ComboBox)grid.Children[0];
                                if (e.Cell.Value != null)
                                {
                                    comboBox.SelectedIndex = SeletedIndex(comboBox, e.Cell.Value);
                                }

                                ActiveEventControl(comboBox);
                            }

                            if (grid.Children[0] is UcCodeDescription) //Editor control de búsqueda
                            {
                                UcCodeDescription codigoDescripcion = (UcCodeDescription)grid.Children[0];
                                // Restores the text typed before the cell last left edit mode,
                                // which Grid_CellExitedEditMode stored in the cell Tag.
                                if (e.Cell.Tag != null)
                                {
                                    codigoDescripcion.AutoCompleteBox.Text = Convert.ToString(e.Cell.Tag);
                                }
                            }
                        }
                        else if (grid.Children.Count == 2)
                        {
                            if (grid.Children[0] is ComboBox) //Editor control de tipo combobox
                            {
                                ComboBox comboBox = (ComboBox)grid.Children[0];
                                if (e.Cell.Value != null)
                                {
                                    comboBox.SelectedIndex = SeletedIndex(comboBox, e.Cell.Value);
                                }

                                ActiveEventControl(comboBox);
                            }

                            if (grid.Children[1] is Button) //Botón de acción del editor
                            {
                                Button btn = (Button)grid.Children[1];
                                // The search button is wired only when it is visible.
                                if (btn.Visibility.Equals(Visibility.Visible))
                                {
                                    ActiveEventControl(btn);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
        #endregion

        #region Evento de celda que salió de la edición
        /// /// Evento de celda que salió de la edición ///
        private void Grid_CellExitedEditMode(object sender, CellExitedEditingEventArgs e)
        {
            try
            {
                if (ColumnInfo.ContainsKey(e.Cell.Column.Key))
                {
                    // For search columns the typed text is kept in the cell Tag, so the next edit
                    // of this cell starts with it.
                    if (ColumnInfo[e.Cell.Column.Key].IsTextSearch && e.Cell.Control != null)
                    {
                        if (e.Cell.Control.Content is Grid)
                        {
                            Grid gridRoot = e.Cell.Control.Content as Grid;
                            if (gridRoot.Children.Count == 1 && gridRoot.Children[0] is UcCodeDescription)
                            {
                                UcCodeDescription codigoDescripcion = (UcCodeDescription)gridRoot.Children[0];
                                e.Cell.Tag = codigoDescripcion.AutoCompleteBox.Text;
                            }

                        }
                    }
                }

                // Add-new row cells are skipped. In cell editing every other cell exit saves or
                // repaints its row at once; in row editing Grid_RowExitedEditMode does this
                // instead.
                if (!(e.Cell is Infragistics.Controls.Grids.Primitives.AddNewRowCell))
                {
                    if (Grid.EditingSettings.AllowEditing == EditingType.Cell)
                    {
                        RowEditExitSelector((Row)e.Cell.Row);
                    }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
        #endregion

        #region Evento de fila entra en edición
        /// /// Evento de fila entrando en edición
        private void Grid_RowEnteringEditMode(object sender, BeginEditingRowEventArgs e)
        {
            BusinessObject objetoBusiness = (BusinessObject)e.Row.Data;

            // Errors copied from the service are cleared when the user starts editing an invalid
            // row, but kept while ChangeStateRow paints rows, because bLoadGrid is then true.
            if (!bLoadGrid)
            {
                if (!objetoBusiness.IsValid())
                { objetoBusiness.CleanExternalErrors(); }
            }

            // For editable search columns, the description shown in the cell is stored in the cell
            // Tag so Grid_RowExitedEditMode can put it back. The same Tag also carries typed text
            // between the cell-level handlers.
            foreach (Cell cell in e.Row.Cells)
            {
                if (cell.Control != null)
                {
                    if (ColumnInfo.ContainsKey(cell.Column.Key))
                    {
                        if (!ColumnInfo[cell.Column.Key].ReadOnly)
                        {
                            if (ColumnInfo[cell.Column.Key].IsTextSearch && cell.Control.Content is Grid)
                            {
                                Grid gridRoot = cell.Control.Content as Grid;
                                if (gridRoot.Children[0] is UcCodeDescription) //Editor control de búsqueda
                                {
                                    if (gridRoot.Children[0] is UcCodeDescription)
                                    {
                                        UcCodeDescription codigoDescripcion = (UcCodeDescription)gridRoot.Children[0];
                                        cell.Tag = codigoDescripcion.TextBlockSearch.Text;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Under Autosave, a row still showing the lock image cannot enter edit mode.
            if (Autosave)
            {
                if (e.Row.Cells[Grid.Columns.RowSelectorColumn].Control != null)
                {
                    CellControlBase cellControlLocal = e.Row.Cells[Grid.Columns.RowSelectorColumn].Control;

                    if (cellControlLocal.Content is Image)
                    {
                        if (((BitmapImage)(cellControlLocal.Content as Image).Source).UriSource != null && ((BitmapImage)(cellControlLocal.Content as Image).Source).UriSource.Equals("/SolnoRen;component/Imagenes/Tarea/candado.png"))
                        { e.Cancel = true; }
                    }
                }
            }

        }
        #endregion
        #region Evento fila salió de la edición
        /// /// Evento de fila salió de la edición ///
        private void Grid_RowExitedEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                // The row is saved or repainted first; after that each search cell gets back the
                // description stored in its Tag when the row entered edit mode.
                RowEditExitSelector(e.Row);

                foreach (Cell cell in e.Row.Cells)
                {
                    if (ColumnInfo.ContainsKey(cell.Column.Key))
                    {
                        if (ColumnInfo[cell.Column.Key].IsTextSearch && cell.Control != null)
                        {
                            if (cell.Control.Content is Grid)
                            {
                                Grid gridRoot = cell.Control.Content as Grid;
                                // Only a non-null Tag is written back, so a search cell that never
                                // entered row editing keeps its text.
                                if (gridRoot.Children[0] is UcCodeDescription && cell.Tag != null) //Editor control de búsqueda
                                {
                                    ((UcCodeDescription)gridRoot.Children[0]).TextBlockSearch.Text = Convert.ToString(cell.Tag);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
        #endregion
        #region Evento de click del mouse sobre la grilla
        /// /// Evento de click del mouse sobre la grilla ///
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Relies on Timer, which ActiveDoubleClick creates during Start.
                if (Grid.ActiveCell != null)
                {
                    // A click while the timer runs is the second click of a double click. E.g.
                    // clicks 200 ms apart take this branch; clicks 400 ms apart each start the
                    // timer again, because Timer_Tick stopped it at 300 ms.
                    if (Timer.IsEnabled)
                    {
                        // Double clicks on the filter row or the add-new row do not raise
                        // GridDoubleClickRow.
                        Timer.Stop();
                        //Continue with any double-click processing here
                        if ((!(Grid.ActiveCell is Infragistics.Controls.Grids.Primitives.FilterRowCell)) && (!(Grid.ActiveCell is Infragistics.Controls.Grids.Primitives.AddNewRowCell)))
                        {
                            BusinessObject objTemp = (BusinessObject)GetSelectedObject();
                            if (GridDoubleClickRow != null)
                            { GridDoubleClickRow(this, new DoubleClickRowEventArgs(objTemp)); } //Evento doble clic row
                        }
                    }
                    else
                    { Timer.Start(); }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
        #endregion
        #region Evento de presion tecla de flecha
        /// /// Evento de presion tecla de flecha
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (Grid.ActiveCell != null)
                {
                    // Delete removes rows only when focus is on the cell itself, whose parent is
                    // the cells panel. Inside an editor the parent is a CellControl, so Delete
                    // still edits text there.
                    if (e.Key == Key.Delete && AllowDelete && ((Control)e.OriginalSource).Parent != null && ((Control)e.OriginalSource).Parent is Infragistics.Controls.Grids.Primitives.CellsPanel)
                    {
                        DeleteRows();
                        return;
                    }

                    Control control = (Control)e.OriginalSource;
                    if ((control != null) && (control.Parent is CellControl))
                    {
                        string columna = ((CellControl)control.Parent).Cell.Column.Key;
                        if (control is TextBox && !((TextBox)control).Text.Equals(string.Empty))
                        {
                            // A null MaxLength passes this test, but the lifted comparison below
                            // is then false, so no limit applies.
                            if (ColumnInfo[columna].MaxLength != 0)
                            {
                                int textLegth = ((TextBox)control).Text.Length;
                                // Blocks the key once the text box holds MaxLength characters and
                                // nothing is selected; e.g. with MaxLength 5, length 4 still
                                // accepts a key (4 > 4 is false) but length 5 does not. The test
                                // does not look at which key was pressed.
                                if (textLegth > ColumnInfo[columna].MaxLength - 1 && ((TextBox)control).SelectionLength < 1)
                                { e.Handled = true; }
                            }
                        }
                        // Password boxes use the same limit without the selection test.
                        if (control is PasswordBox && !((PasswordBox)control).Password.Equals(string.Empty))
                        {
                            if (ColumnInfo[columna].MaxLength != 0)
                            {
                                int textLegth = ((PasswordBox)control).Password.Length;
                                if (textLegth > ColumnInfo[columna].MaxLength - 1)
                                { e.Handled = true; }
                            }
                        }
                    }
                    // With no data rows, Tab makes the grid leave edit mode.
                    if (e.Key == Key.Tab && Grid.Rows.Count == 0)
                    {
                        Grid.ExitEditMode(false);
                    }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
        #endregion
        #region Evento de presion ultima tecla tipo flecha
        /// /// Evento de presion ultima tecla tipo flecha 
        private void Grid_KeyUp(object sender, KeyEventArgs e)
        {
            string defaultDecimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            int keyCode = KeyInterop.VirtualKeyFromKey(e.Key);
            // Key codes 110 and 190 are treated here as the dot keys. When the current culture's
            // decimal separator is not a dot, the dot just typed in a numeric column's text box is
            // replaced by that separator.
            if ((keyCode == 110 || keyCode == 190) && defaultDecimalSeparator != ".")
            {
                //Se sustituye el punto por el separador decimal de la configuración regional
                if (e.OriginalSource is TextBox)
                {
                    TextBox textBox = (TextBox)e.OriginalSource;
                    if (textBox.Parent != null && textBox.Parent is CellControl && ((Infragistics.Controls.Grids.Primitives.CellControlBase)(textBox.Parent as CellControl)).Cell.Column.Tag != null && ((Infragistics.Controls.Grids.Primitives.CellControlBase)(textBox.Parent as CellControl)).Cell.Column.Tag.Equals(CONTROL_NUMERIC))
                    {
                        // pos is the index of the typed dot, just left of the caret. E.g. text 12.
                        // with the caret at 3 gives pos 2 and becomes 12, with the caret back at 3
                        // for a comma culture. A dot typed as the first character (pos 0) is left
                        // as it is.
                        int pos = textBox.SelectionStart - 1;
                        if (pos > 0)
                        {
                            textBox.Text = textBox.Text.Substring(0, pos) + defaultDecimalSeparator + textBox.Text.Substring(pos + 1);
                            textBox.SelectionStart = pos + 1;
                        }
                    }
                }
            }
        }
        #endregion

#endregion

        #region Métodos privados

        /// Activa el tiempo de escucha de acción del doble click
        private void ActiveDoubleClick()
        {
            // Start creates a new timer each time it runs. The tick only stops the timer, so it
            // acts as a 300 ms window for Grid_MouseLeftButtonDown.
            Timer = new DispatcherTimer();
            Timer.Interval = new TimeSpan(0, 0, 0, 0, INTERVAL);
            Timer.Tick += Timer_Tick;
        }

        /// Activa el filtro en sus columnas tipo control
        private void ActiveColumnFilter()
        {
            // Only data columns with a Tag are touched. Numeric columns keep the grid's default
            // operand, and every other tagged column gets a contains test.
            foreach (Column column in Grid.Columns.DataColumns)
            {
                if (column.Tag != null)
                {
                    if (!column.Tag.Equals(CONTROL_NUMERIC))
                    {
                        column.FilterColumnSettings.FilteringOperand = new ContainsOperand();
                    }

                    // Combo columns replace the contains test just set with an equals test.
                    if (column.Tag.Equals(CONTROL_COMBOBOX)) //Para que no filtre mas de lo debido
                    {
                        column.FilterColumnSettings.FilteringOperand = new EqualsOperand();
                    }
                }
            }
        }

        /// Activa los sumarios de las columnas
        private void ActiveColumnsSummable()
        {
            try
            {
                // Runs from the first Refresh after Start, and only while no summary definitions
                // are stored; columns missing from ColumnInfo are skipped.
                foreach (Column column in Grid.Columns)
                {
                    if (ColumnInfo.ContainsKey(column.Key))
                    {
                        StructColumnInfo local = ColumnInfo[column.Key];
                        if (local.IsDecimal || local.IsNumeric)
                        {
                            // Decimal columns format every existing operand with their precision;
                            // e.g. Presicion 3 gives {0:#,##0.000}.
                            if (ColumnInfo[column.Key].IsDecimal)
                            {
                                foreach (SummaryOperandBase objSummary in column.SummaryColumnSettings.SummaryOperands)
                                {
                                    objSummary.FormatString = "{0:#,##0." + QuantityDecimal(ColumnInfo[column.Key].Presicion) + "}";
                                }
                            }

                            // Columns flagged IsSummary get a Sum definition stored in
                            // summaryDefinition, which ActiveSummaryGrid later adds to the grid.
                            // An integer column whose Presicion was never set (0) still gets two
                            // decimals, {0:#,##0.00}.
                            if (ColumnInfo[column.Key].IsSummary)
                            {
                                SummaryDefinition summaryTotal = new SummaryDefinition();

                                SumSummaryOperand sumSummaryOperand = new SumSummaryOperand();
                                summaryTotal.ColumnKey = column.Key;
                                sumSummaryOperand.FormatString = "{0:#,##0." + QuantityDecimal(ColumnInfo[column.Key].Presicion) + "}";
                                summaryTotal.SummaryOperand = sumSummaryOperand;

                                summaryDefinition.Add(summaryTotal);
                            }
                        }
                        else
                        {
                            // Non-numeric columns lose any existing operands and offer count,
                            // maximum and minimum instead.
                            SummaryOperandCollection sumaryOperands = column.SummaryColumnSettings.SummaryOperands;
                            sumaryOperands.Clear();
                            sumaryOperands.Add(new CountSummaryOperand());
                            sumaryOperands.Add(new MaximumSummaryOperand());
                            sumaryOperands.Add(new MinimumSummaryOperand());
                        }
                       
                    }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }

        /// Agrega el sumario si el usuario lo requiere
        private void ActiveSummaryGrid(SummaryDefinitionCollection summaryDefinitionCollectionList)
        {
            // Adds the given definitions to the grid. Refreshes after the first clear the grid's
            // collection just before this call, so the definitions are not added twice.
            if (summaryDefinitionCollectionList.Count > 0)
            {
                foreach (SummaryDefinition row in summaryDefinitionCollectionList)
                {
                    Grid.SummaryRowSettings.SummaryDefinitionCollection.Add(row);
                }
            }
        }

        /// Evento para inicializar el control de foco
        private void ActiveEventControl(Control control)
        {

            // Each handler is removed before it is added, so calling this again for the same
            // control keeps exactly one subscription.
            if (control is Button)
            {
                (control as Button).Click -= ButtonTextAction_Click;
                (control as Button).Click += ButtonTextAction_Click;
            }

            // Focus_Loaded gives the control focus, selecting a text box's text, once the control
            // has loaded.
            if (control is TextBox)
            {
                (control as TextBox).Loaded -= Focus_Loaded;
                (control as TextBox).Loaded += Focus_Loaded;
            }

            if (control is ComboBox)
            {
                (control as ComboBox).Loaded -= Focus_Loaded;
                (control as ComboBox).SelectionChanged -= ComboBoxCell_SelectionChanged;
                (control as ComboBox).DropDownClosed -= ComboBoxCell_DropDownClosed;

                (control as ComboBox).Loaded += Focus_Loaded;
                (control as ComboBox).SelectionChanged += ComboBoxCell_SelectionChanged;
                (control as ComboBox).DropDownClosed += ComboBoxCell_DropDownClosed;
            }

        }

        /// Invocar los servicio de confirmar datos para el guardado de acción no autogurdado
        private void ConfirmData()
        {
            // Ends the current edit first, then sends the shared container to the service's
            // ConfirmData operation; ConfirmDataCallback handles the reply.
            Grid.ExitEditMode(false);
            ServiceAccess.GenericService.Begin("ConfirmData", ConfirmDataCallback, null, data);
        }
 
        /// Crear columnas vivibles
        private void CreateColumns()
        {
            int ColumnsFinded = 0;
            StructColumnInfo objMap;

            Column columnaTemp = null;

            // Old columns and the data binding are removed; Refresh binds the data again later.
            Grid.Columns.Clear();
            Grid.ClearValue(XamGrid.ItemsSourceProperty);

            #region Agregar columnas movidas
            // Counts the saved keys that are still registered. E.g. saved [B, A] with registered
            // {A, B} gives 2 = 2 and the columns come back as B, A. Registered {A, B, C} gives 2 ≠
            // 3, keeps registration order and drops the stored summaries.
            foreach (string column in ColumnsPosition)
            {
                if (ColumnInfo.ContainsKey(column))
                { ColumnsFinded = ColumnsFinded + 1; }
            }

            if (ColumnsFinded.Equals(ColumnInfo.Count))
            {
                ColumnInfo = ColumnsMovePosition(ColumnInfo, ColumnsPosition);
            }
            else
            { summaryDefinition.Clear(); }


            #endregion

            foreach (KeyValuePair<string, StructColumnInfo> item in this.ColumnInfo)
            {
                objMap = item.Value;

                // objMap is a copy, so the empty layout name reaches only AddNewColumn, not
                // ColumnInfo.
                if (string.IsNullOrEmpty(objMap.LayoutName))
                { objMap.LayoutName = string.Empty; }

                columnaTemp = AddNewColumn(objMap);

                // A column already present under the same key is not added a second time.
                if (Grid.Columns[objMap.ColumnName] == null)
                { Grid.Columns.Add(columnaTemp); }
            }

        }
      
        /// Devolver la posición del nuevo diccionario
        private Dictionary<string, StructColumnInfo> ColumnsMovePosition(Dictionary<string, StructColumnInfo> ColumnInfo, List<string> ColumnsGridMove)
        {
            // Rebuilds the dictionary in the order of the saved key list, leaving out any key not
            // on the list. That is why CreateColumns calls it only when every registered key was
            // found. CreateColumns then enumerates the result to add columns, so this insertion
            // order becomes the column order.
            Dictionary<string, StructColumnInfo> ColumnInfoTemp = new Dictionary<string, StructColumnInfo>();
            foreach (string key in ColumnsGridMove)
            {
                foreach (KeyValuePair<string, StructColumnInfo> item in ColumnInfo)
                {
                    if (key.Equals(item.Key))
                    {
                        ColumnInfoTemp.Add(item.Key, item.Value);
                        break;
                    }
                }
            }
            return ColumnInfoTemp;
        }

        /// Mensaje de advertencia de borrado de fila
        private void DeleteRows()
        {
            try
            {
                string sMessage = Utility.Translator.Translate("¿Desea Eliminar las filas seleccionadas?");
                string sTitleMessage = Utility.Translator.Translate("Confirmación");

                // Snapshots the selected rows; the dialog's close handler works on this snapshot,
                // not on whatever is selected when the dialog closes.
                rowCollectionDelete = new ObservableCollection<Row>();

                foreach (Row row in Grid.SelectionSettings.SelectedRows)
                {
                    rowCollectionDelete.Add(row);
                }

                // With no selected rows, no dialog appears and nothing is deleted.
                if (rowCollectionDelete.Count > 0)
                {
                    ShowMessageQuestion(sTitleMessage, sMessage, InformMessageType.Information, InformMessageButton.Ok_Cancel);
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }

        }

        /// Control de fila en edición para mostrarlo correctamente en la grilla
        private void RowEditExitSelector(Row row)
        {
            try
            {
                if (row == null)
                { return; }
                #region Actualizar simbolo del selctor del fila
                ActiveBO = (BusinessObject)row.Data;

                // Under Autosave every row not in the Deleted state is saved on its own as soon as
                // it leaves edit mode.
                if (Autosave)
                {
                    if (ActiveBO.PersistenceState != PersistenceStateEnum.Deleted)
                    {
                        // Old external errors are cleared, and the lock image stays in the
                        // selector until ConfirmDataCallback repaints the row.
                        ActiveBO.CleanExternalErrors();
                        ShowRowSelector(row, "candado.png");

                        if (!RowsValues.ContainsKey(row.Index))
                        { RowsValues.Add(row.Index, row.Index); }

                        // The shared container is replaced by one holding only this object, so
                        // only this row is sent.
                        data = new BusinessContainer<BusinessObject>();
                        data.Add(ActiveBO);

                        if (data.Count > 0)
                        {
                            if (TaskBusyIndicator != null)
                            { TaskBusyIndicator.IsBusy = true; }

                            ConfirmData();
                        }

                    }
                }
                else
                {
                    // Without Autosave ordinary rows only get their state icon repainted; filter
                    // and add-new rows are skipped here.
                    if (!((row is Infragistics.Controls.Grids.Primitives.AddNewRow) || (row is Infragistics.Controls.Grids.Primitives.FilterRow)))
                    {
                        if (ValidateData)
                        {
                            if (ActiveBO.PersistenceState != PersistenceStateEnum.Deleted)
                            {
                                ValidateCells(row);
                            }
                        }
                    }

                    // For the add-new row, the row just inserted is taken from index 0 for top
                    // insertion or from the end with UserAddRowEnd. It is painted by briefly
                    // entering and leaving edit mode around ValidateCells.
                    if (row is Infragistics.Controls.Grids.Primitives.AddNewRow)
                    {
                        if (ValidateData)
                        {
                            Row rowNew;
                            if (!UserAddRowEnd)
                            {
                                if (Grid.Rows[0] != null)
                                { rowNew = Grid.Rows[0]; }
                                else
                                { return; }
                            }
                            else if (Grid.Rows.Count > 0)
                            { rowNew = Grid.Rows[Grid.Rows.Count - 1]; }
                            else
                            { return; }

                            // Painting happens only while the add-new row's object is still New.
                            if (((BusinessObject)row.Data).PersistenceState == PersistenceStateEnum.New)
                            {
                                Grid.EnterEditMode(rowNew); //Entrar en modo edición
                                ValidateCells(rowNew); //Validar
                                Grid.ExitEditMode(false); 
                            }
                        }
                    }

                }
                #endregion
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }

        /// Obtener una copia de los sumarios activos de la grilla
        private SummaryDefinitionCollection GetSummaryDefinition()
        {
            // Copies the references into a new collection, so clearing the grid's collection
            // afterwards leaves this copy intact.
            SummaryDefinitionCollection temp = new SummaryDefinitionCollection();

            foreach (SummaryDefinition row in Grid.SummaryRowSettings.SummaryDefinitionCollection)
            { temp.Add(row); }

            return temp;
        }

        /// Devuelve la imagen a mostrarse en el selector de fila
        private Image ImageRowSelector(string source, string message)
        {
            // Builds a 20 by 20 image from the task image folder plus the given file name.
            // ShowRowSelector passes the object's error text as the tooltip; Confirm passes an
            // empty string.
            Image image = new Image
            {
                Width = 20,
                Height = 20,
                Stretch = Stretch.Fill,
                CacheMode = new BitmapCache(),
                Source = new BitmapImage(new Uri(IMG_ACTION + source, UriKind.Relative))
            };
            ToolTipService.SetToolTip(image, message);

            return image;
        }
      
        /// Retorna el indice al control combobox donde se encuntre el valor enviado
        private int SeletedIndex(ComboBox comboBox, object value)
        {
            // The type of the first item decides how items are compared. An empty list, or no
            // match, returns -1.
            if (comboBox.Items.Count > 0)
            {
                int i = 0;

                // ItemComboBox items are compared by Value with value.ToString(), and plain
                // strings the same way.
                if (comboBox.Items[0] is ItemComboBox)
                {
                    foreach (object obj in comboBox.Items)
                    {
                        if (((SlBrickControl.GridManager.ColumnComboBox.ItemComboBox)obj).Value.Equals(value.ToString()))
                        {
                            return i;
                        }
                        i++;
                    }
                }

                if (comboBox.Items[0] is string)
                {
                    foreach (object str in comboBox.Items)
                    {
                        if (((string)str).Equals(value.ToString()))
                        {
                            return i;
                        }
                        i++;
                    }
                }

                // Key-value pairs compare Key.Equals(value) without any conversion; e.g. value 3
                // matches a pair whose Key is the integer 3 but not one whose Key is the string 3.
                if (comboBox.Items[0] is KeyValuePair<object, object>)
                {
                    foreach (KeyValuePair<object, object> keyValue in comboBox.Items)
                    {
                        if (keyValue.Key.Equals(value))
                        {
                            return i;
                        }
                        i++;
                    }
                }
            }
            return -1;
        }
      
        /// Evento para mostrar el selector de fila 
        private void ShowRowSelector(Row objRow, string sourceImage)
        {
            BusinessObject objTemp = (BusinessObject)objRow.Data;

            // The selector cell's style is reset (ClearActiveRowSelector returns null) and the
            // cell is activated before the image is placed.
            objRow.Cells[Grid.Columns.RowSelectorColumn].Style = null;
            objRow.Cells[Grid.Columns.RowSelectorColumn].Style = ClearActiveRowSelector();

            if (!objRow.Cells[Grid.Columns.RowSelectorColumn].IsActive)
            { objRow.Cells[Grid.Columns.RowSelectorColumn].IsActive = true; }

            // When the selector cell has no realized control, no image is placed.
            if (objRow.Cells[Grid.Columns.RowSelectorColumn].Control != null)
            { ((ContentControl)objRow.Cells[Grid.Columns.RowSelectorColumn].Control).Content = ImageRowSelector(sourceImage, objTemp.GetError()); }

        }
      
        /// Mostrar un mensaje
        private void ShowMessage(string title, string message, InformMessageType windows, InformMessageButton button)
        {
            messageBox = new ChWinZalvovexMessageBox(title, message, windows, button);
            messageBox.Show();
        }
       
        /// Mostrar un mensaje de confirmación
        private void ShowMessageQuestion(string title, string message, InformMessageType windows, InformMessageButton button)
        {
            messageBox = new ChWinZalvovexMessageBox(title, message, windows, button);
            // Only this path subscribes to the closed event, and only DeleteRows calls it, so only
            // the delete confirmation reaches messageBox_OnChWinZalvovexMessageBoxClosed.
            messageBox.OnChWinZalvovexMessageBoxClosed += new ChWinZalvovexMessageBox.ChWinZalvovexMessageBoxClosedDelegate(messageBox_OnChWinZalvovexMessageBoxClosed);
            messageBox.Show();
        }
        
        /// Evento textAndButton
        private void ButtonTextAction_Click(object sender, RoutedEventArgs e)
        {
            // Raised only when there is a subscriber and a row is active; the sender is the
            // clicked button.
            if (CellTextAndButtonClick != null)
            {
                BusinessObject objTempTextText = (BusinessObject)GetSelectedObject();

                if (objTempTextText != null)
                {
                    CellTextAndButtonClick(sender, new CellButtonClickEventArgs(objTempTextText));
                }
            }
        }

        /// Botón dentro de las celdas 
        private void ButtonAction_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CellGridButtonClick != null)
                {
                    // The active row's object is sent. The sender is whatever the caller passed,
                    // which is the column key when called from Grid_CellClicked.
                    BusinessObject objTemp = (BusinessObject)GetSelectedObject();
                    if (objTemp != null)
                    { CellGridButtonClick(sender, new CellButtonClickEventArgs(objTemp)); }
                }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
       
        /// Evento de combobox al aplicar la selección de un registro
        private void ComboBoxCell_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Passes the combo box and the original arguments through unchanged.
                if (CellComboBoxSelectionChanged != null)
                { CellComboBoxSelectionChanged(sender, e); }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
      
        /// Evento cuando se cierra el combobox
        private void ComboBoxCell_DropDownClosed(object sender, EventArgs e)
        {
            try
            {
                if (AfterCellListCloseUp != null)
                { AfterCellListCloseUp(sender, e); }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }

        /// Evento del control imagen para decidir si se guardo o no 
        private void ImgControl_ImageOpened(object sender, RoutedEventArgs e)
        {
            try
            {
                // Attached to the image's Loaded event by Grid_CellClicked; saves or repaints the
                // active row.
                if (Grid.ActiveCell != null)
                { RowEditExitSelector((Row)Grid.ActiveCell.Row); }
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
        }
        
        /// Evento general para recuperar el control de foco
        private void Focus_Loaded(object sender, RoutedEventArgs e)
        {
            // A text box has its text selected before focus is set, so typing replaces it.
            if (sender is TextBox) //Valida que sea tipo textbox
            {
                (sender as TextBox).SelectAll();
            }

            ((Control)sender).Focus();

        }

        /// Evento para cuando se cierra el mensaje de confirmación de borrado de filas
        private void messageBox_OnChWinZalvovexMessageBoxClosed(MessageBoxResult result)
        {
            bool dataChanged = false;
            // Only OK continues. BeforeRowsDeleted subscribers see the snapshot rows first and can
            // cancel the whole deletion.
            if (result == MessageBoxResult.OK)
            {
                CancellableRowsEventArgs beforeArgs = new CancellableRowsEventArgs(rowCollectionDelete);
                if (BeforeRowsDeleted != null)
                {
                    BeforeRowsDeleted(Grid, beforeArgs);
                }
                if (!beforeArgs.Cancel)
                {
                    // Under Autosave only valid rows are hidden (height 0), set to Deleted and
                    // sent together to the DeleteObjects operation; invalid rows stay as they are.
                    if (Autosave)
                    {
                        if (rowCollectionDelete != null)
                        {
                            BusinessContainer<BusinessObject> data = new BusinessContainer<BusinessObject>();
                            foreach (Row row in rowCollectionDelete)
                            {
                                BusinessObject objTemp = (BusinessObject)row.Data;
                                if (objTemp.IsValid())
                                {
                                    row.Height = new RowHeight(0);
                                    objTemp.setDeleted();
                                    data.Add(objTemp);
                                    dataChanged = true;
                                }
                            }
                            // ActionGrid is set here and cleared in the callback's finally block.
                            ActionGrid = true;

                            if (data.Count > 0)
                            {
                                if (TaskBusyIndicator != null)
                                { TaskBusyIndicator.IsBusy = true; }
                                ServiceAccess.GenericService.Begin("DeleteObjects", DeleteObjectsCallback, null, data);
                            }
                        }
                    }
                    else
                    {
                        // Without Autosave every snapshot row is hidden and marked for deletion
                        // locally. Confirm includes these objects later, since it only skips
                        // Deleted ones.
                        if (rowCollectionDelete != null)
                        {
                            foreach (Row row in rowCollectionDelete)
                            {
                                BusinessObject objTemp = (BusinessObject)row.Data;
                                row.Height = new RowHeight(0);
                                objTemp.setMarkedForDeletion();
                                dataChanged = true;
                            }
                        }
                    }

                    // AfterRowsDeleted fires only when at least one row changed, while Refresh
                    // runs whenever the deletion was not cancelled.
                    if (dataChanged)
                    {
                        if (AfterRowsDeleted != null)
                        {
                            AfterRowsDeleted(Grid, rowCollectionDelete);
                        }
                    }
                    Refresh();
                }
            }
        }
       
        ///Evento interceptor del doble clic
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Ends the double-click window, so the next click starts a new one.
            Timer.Stop();
        }
        #endregion

        #region CallBacks

            #region ConfirmDataCallback
            /// Método callback de respuesta que serviran para confirmar los datos desde la grilla
            private void ConfirmDataCallback(object sender, ServiceClient<IGenericService>.ClientEventArgs ea)
            {
                // The reply is handled on the dispatcher, because the work below touches grid rows
                // and controls.
                Deployment.Current.Dispatcher.BeginInvoke(delegate
                {
                    try
                    {
                        bool invalidObjsFound = false;
                        FaultException<InvalidBusinessObjectFault> exFault = null;

                        // A failed call carries an exception in ReturnValue. When it is a fault
                        // listing invalid objects, each error is copied onto the bound object with
                        // the same hash code.
                        if (ea.ReturnValue is Exception)
                        {
                            exFault = ea.LoadResult<FaultException<InvalidBusinessObjectFault>>();
                            if (exFault != null)
                            {
                                foreach (BusinessObject item in exFault.Detail.InvalidObjects)
                                {
                                    foreach (BusinessObject local in datasource)
                                    {
                                        // Objects are matched by GetHashCode, so a returned copy
                                        // finds its row only when it hashes the same as the bound
                                        // instance.
                                        if (item.GetHashCode() == local.GetHashCode())
                                        {
                                            local.CopyErrors(item);
                                            invalidObjsFound = true;
                                            break;
                                        }
                                    }
                                }
                                // The fault message is shown only when no returned object matched
                                // a row of this grid.
                                if (!invalidObjsFound) //Si no se encontró nada o el error no pertecio a ninguna entidad de la grilla
                                {
                                    if (!String.IsNullOrEmpty(exFault.Message))
                                    { ShowMessage(Utility.Translator.Translate("Mensaje"), exFault.Message, InformMessageType.Information, InformMessageButton.Ok); }
                                }
                            }
                            else
                            { ShowMessage(Utility.Translator.Translate("Mensaje"), ((Exception)ea.ReturnValue).Message, InformMessageType.Information, InformMessageButton.Ok); }
                        }

                        // Runs for every reply: repaints each row from its state and errors, then
                        // rebuilds the pager.
                        ChangeDataGrid();

                        PaginationData();
                    }
                    catch (Exception ex)
                    {
                        ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok);
                    }
                    finally
                    {
                        // The busy indicator and ActionGrid are reset even when the handling above
                        // throws.
                        if (TaskBusyIndicator != null)
                        { TaskBusyIndicator.IsBusy = false; }

                        ActionGrid = false;
                    }

                });
            }
            #endregion

            #region DeleteObjectsCallback
            /// Callback de respuesta para borrar datos con error y mostrarlos en la grilla
            private void DeleteObjectsCallback(object sender, ServiceClient<IGenericService>.ClientEventArgs ea)
            {
                Deployment.Current.Dispatcher.BeginInvoke(delegate
                {
                    try
                    {
                        bool invalidObjsFound = false;
                        FaultException<InvalidBusinessObjectFault> exFault = null;
                        // A successful reply changes nothing here; the deleted rows stay hidden
                        // with state Deleted.
                        if (ea.ReturnValue is Exception)
                        {
                            // Unlike ConfirmDataCallback, the fault is taken by a direct cast of
                            // ReturnValue.
                            exFault = ea.ReturnValue as FaultException<InvalidBusinessObjectFault>;
                            if (exFault != null)
                            {
                                foreach (BusinessObject item in exFault.Detail.InvalidObjects)
                                {
                                    foreach (BusinessObject local in datasource)
                                    {
                                        // Only objects not in the Deleted state are matched
                                        // against the returned errors.
                                        if (local.PersistenceState != PersistenceStateEnum.Deleted)
                                        {
                                            if (item.GetHashCode() == local.GetHashCode())
                                            {
                                                invalidObjsFound = true;
                                                local.CopyErrors(item);
                                                break;
                                            }
                                        }
                                    }
                                }
                                ChangeDataGrid();
                                if (!invalidObjsFound)// Si no se encontró nada o el error no pertecio a ninguna entidad de la grilla
                                { ShowMessage(Utility.Translator.Translate("Mensaje"), exFault.Message, InformMessageType.Information, InformMessageButton.Ok); }
                            }
                            else
                            {
                                // Any other failure restores the rows this delete hid: Deleted
                                // objects go back to Unchanged and their rows get height 25 again.
                                if (rowCollectionDelete != null)
                                {
                                    foreach (Row row in rowCollectionDelete)
                                    {
                                        BusinessObject objTemp = (BusinessObject)row.Data;
                                        if (objTemp.PersistenceState == PersistenceStateEnum.Deleted)
                                        {
                                            objTemp.setUnchanged();
                                            row.Height = new RowHeight(25);
                                        }
                                    }
                                }
                                ShowMessage(Utility.Translator.Translate("Mensaje"), ((Exception)ea.ReturnValue).Message, InformMessageType.Information, InformMessageButton.Ok);
                            }
                        }
                    }
                    catch (Exception ex)
                    { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }
                    finally
                    {
                        if (TaskBusyIndicator != null)
                        { TaskBusyIndicator.IsBusy = false; }

                        ActionGrid = false;
                    }
                });
            }
            #endregion


        #endregion

        #region Funciones templates de columnas

        /// Añade una nueva columna a la lista de columnas de la grilla
        private Column AddNewColumn(StructColumnInfo objColumnInfo)
        {
            /// Genera Columnas con templados de controladores, en caso no, columnas por defecto con datos tipo text y enlazada a datos 
            TemplateColumn templateColumn = new TemplateColumn();
            StringBuilder sb = new StringBuilder();
            // Each column added sets the grid's Language to the current culture name.
            Grid.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentCulture.Name);

            #region combobox generico
            // A ComboBoxItemsSource is registered under itemsProvider plus the column name and
            // makes the copy a plain combo column, unless it is ComboAndButton. A generic list is
            // only registered, so its column type depends on flags already set.
            if (objColumnInfo.ComboBoxItemsSource != null)
            {
                GetSourceComboBox(objColumnInfo.ColumnName, objColumnInfo.ComboBoxItemsSource);
                if (objColumnInfo.IsComboBoxAndButton)
                { objColumnInfo.IsComboBox = false; }
                else
                { objColumnInfo.IsComboBox = true; }
            }
            else if (objColumnInfo.ComboBoxItemsSourceGeneric != null)
            {
                GetSourceComboBox(objColumnInfo.ColumnName, objColumnInfo.ComboBoxItemsSourceGeneric);
            }
            

            #endregion
          
            #region datatemplate header
            // The header template goes on the template column here; the date, numeric text, button
            // and plain text branches set it again on their own column objects.
            if (AutoDataCell)
            { templateColumn.HeaderTemplate = DataTemplateHeader(objColumnInfo); }
            #endregion

            #region col def
            templateColumn.Key = objColumnInfo.ColumnName;
            templateColumn.HeaderText = objColumnInfo.ColumnCaption;
            templateColumn.IsSummable = objColumnInfo.IsSummary;
            templateColumn.IsMovable = true;
            // Width 0 leaves width and minimum width to the grid. MinWidth 0 makes the minimum
            // equal to Width; e.g. Width 120 with MinWidth 0 gives a minimum of 120, with MinWidth
            // 80 a minimum of 80.
            if (objColumnInfo.Width != 0)
            {
                templateColumn.MinimumWidth = (double)(objColumnInfo.MinWidth == 0 ? objColumnInfo.Width : objColumnInfo.MinWidth);
                templateColumn.Width = new ColumnWidth(objColumnInfo.Width, false);
                if (objColumnInfo.CellControl != null)
                {
                    templateColumn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                }
            }
            #endregion

            #region combobox
            // Branches are tried in a fixed order and the first match returns, so a column flagged
            // both IsPassword and IsCheckBox becomes a password column.
            if (objColumnInfo.IsComboBox)
            {
                templateColumn.HorizontalContentAlignment = objColumnInfo.HorizontalAlignment;
                templateColumn.ItemTemplate = DataTemplateComboBoxBlock(objColumnInfo);
                // Read-only columns get no editor template, so their cells cannot enter an editor.
                if (!objColumnInfo.ReadOnly)
                { templateColumn.EditorTemplate = DataTemplateComboBox(objColumnInfo); }
                templateColumn.Tag = CONTROL_COMBOBOX;

                return templateColumn;
            }
            #endregion

            #region password
            if (objColumnInfo.IsPassword)
            {
                templateColumn.ItemTemplate = DataTemplatePasswordBox(objColumnInfo, false);
                if (!objColumnInfo.ReadOnly)
                { templateColumn.EditorTemplate = DataTemplatePasswordBox(objColumnInfo, true); }
                templateColumn.Tag = CONTROL_PASSWORD;

                return templateColumn;
            }
            #endregion

            #region Date

            // Date columns use the grid's DateColumn, take only Width (MinWidth is not read), and
            // map ReadOnly to IsReadOnly instead of leaving out an editor.
            if (objColumnInfo.IsDate)
            {
                DateColumn dateColumn = new DateColumn();

                #region tema de alineación 
                dateColumn.HorizontalContentAlignment = objColumnInfo.HorizontalAlignment;
                dateColumn.EditorHorizontalContentAlignment = objColumnInfo.HorizontalAlignment;
                #endregion

                #region datatemplate header
                if (AutoDataCell)
                { dateColumn.HeaderTemplate = DataTemplateHeader(objColumnInfo); }
                #endregion


                #region col def
                dateColumn.Width = new ColumnWidth(objColumnInfo.Width, false);
                dateColumn.HeaderText = objColumnInfo.ColumnCaption;
                dateColumn.Key = objColumnInfo.ColumnName;
                dateColumn.IsMovable = true;
                dateColumn.IsReadOnly = objColumnInfo.ReadOnly;
                dateColumn.Tag = CONTROL_DATE;
                #endregion

                return dateColumn;
            }
            #endregion

            #region numeric
            // Numeric columns either get generated text templates (UseTemplateColumns) or a
            // right-aligned TextColumn with DecimalConverter or LongConverter for both display and
            // editing.
            if (objColumnInfo.IsDecimal || objColumnInfo.IsNumeric)
            {
                if (UseTemplateColumns)
                {
                    templateColumn.HorizontalContentAlignment = HorizontalAlignment.Right;
                    templateColumn.ItemTemplate = DataTemplateNumericBlock(objColumnInfo);
                    if (!objColumnInfo.ReadOnly)
                    { templateColumn.EditorTemplate = DataTemplateNumericEditor(objColumnInfo); }

                    templateColumn.Tag = CONTROL_NUMERIC;

                    return templateColumn;
                }
                else
                {
                    TextColumn textColumn = new TextColumn();

                    #region datatemplate header
                    if (AutoDataCell)
                    { textColumn.HeaderTemplate = DataTemplateHeader(objColumnInfo); }
                    #endregion

                    #region col def
                    textColumn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                    textColumn.EditorHorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                    textColumn.Width = new ColumnWidth(objColumnInfo.Width, false);
                    textColumn.HeaderText = objColumnInfo.ColumnCaption;
                    textColumn.IsMovable = true;
                    textColumn.Key = objColumnInfo.ColumnName;
                    textColumn.IsReadOnly = objColumnInfo.ReadOnly;
                    textColumn.IsSummable = objColumnInfo.IsSummary;

                    #endregion

                    if (objColumnInfo.IsDecimal)
                    {
                        textColumn.ValueConverter = new DecimalConverter();
                        // Precision goes in as text; e.g. Presicion 2 passes 2 as a string
                        // parameter.
                        textColumn.ValueConverterParameter = objColumnInfo.Presicion.ToString();
                        textColumn.EditorValueConverter = new DecimalConverter();
                        textColumn.EditorValueConverterParameter = objColumnInfo.Presicion.ToString();
                    }
                    else
                    {
                        textColumn.ValueConverter = new LongConverter();
                        textColumn.EditorValueConverter = new LongConverter();
                    }

                    textColumn.Tag = CONTROL_NUMERIC;

                    return textColumn;
                }
            }
            #endregion

            #region checkBox
            // Check boxes get only an item template; the check box is bound two-way, so it changes
            // the object without an editor.
            if (objColumnInfo.IsCheckBox)
            {
                templateColumn.IsFilterable = false;
                templateColumn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                templateColumn.ItemTemplate = DataTemplateCheckBox(objColumnInfo);
                templateColumn.Tag = CONTROL_CHECKBOX;

                return templateColumn;
            }
            #endregion

            #region button
            // Button columns use an UnboundColumn whose template shows only a caption; Tag
            // CONTROL_BUTTON marks it for Grid_CellClicked.
            if (objColumnInfo.IsButton)
            {
                UnboundColumn buttonColumn = new UnboundColumn();

                buttonColumn.Key = objColumnInfo.ColumnName;

                #region datatemplate header
                if (AutoDataCell)
                { buttonColumn.HeaderTemplate = DataTemplateHeader(objColumnInfo); }
                #endregion

                #region col def

                buttonColumn.HeaderText = objColumnInfo.ColumnCaption;
                buttonColumn.IsFilterable = false;
                buttonColumn.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                buttonColumn.MinimumWidth = (double)(objColumnInfo.MinWidth == 0 ? objColumnInfo.Width : objColumnInfo.MinWidth);
                buttonColumn.Width = new ColumnWidth(objColumnInfo.Width, false);

                #endregion

                buttonColumn.ItemTemplate = DataTemplateButton(objColumnInfo);
                buttonColumn.Tag = CONTROL_BUTTON;

                return buttonColumn;
            }
            #endregion

            #region TextAndButton
            // Text-and-button columns always get the editor template, even when ReadOnly; the text
            // box inside carries the read-only flag instead.
            if (objColumnInfo.IsTextAndButton)
            {
                templateColumn.IsFilterable = false;
                templateColumn.HorizontalContentAlignment = HorizontalAlignment.Left;
                templateColumn.ItemTemplate = DataTemplateTextBlock(objColumnInfo);
                templateColumn.EditorTemplate = DataTemplateTextAndButton(objColumnInfo);

                templateColumn.Tag = CONTROL_TEXTBUTTON;

                return templateColumn;
            }
            #endregion

            #region ComboBoxAndButton
            // Reached only when IsComboBox is false, which the ComboBoxItemsSource handling above
            // ensures for ComboAndButton columns.
            if (objColumnInfo.IsComboBoxAndButton)
            {
                templateColumn.IsFilterable = false;
                templateColumn.HorizontalContentAlignment = objColumnInfo.HorizontalAlignment;
                templateColumn.ItemTemplate = DataTemplateComboBoxBlock(objColumnInfo);
                if (!objColumnInfo.ReadOnly)
                { templateColumn.EditorTemplate = DataTemplateComboBoxAndButton(objColumnInfo); }

                templateColumn.Tag = CONTROL_COMBOBOXBUTTON;

                return templateColumn;
            }
            #endregion

            #region image
            if (objColumnInfo.IsImage)
            {
                templateColumn.IsFilterable = false;
                templateColumn.ItemTemplate = DataTemplateImagen(objColumnInfo);
                templateColumn.Tag = CONTROL_IMAGEN;

                return templateColumn;
            }
            #endregion

            #region color
            if (objColumnInfo.IsColor)
            {
                templateColumn.IsFilterable = false;
                templateColumn.ItemTemplate = DataTemplateColor(objColumnInfo);
                templateColumn.Tag = CONTROL_COLOR;

                return templateColumn;
            }
            #endregion

            #region textSearch
            // Search columns are fixed at 190 wide, replacing any width set above.
            if (objColumnInfo.IsTextSearch)
            {
                templateColumn.IsFilterable = false;
                templateColumn.Width = new ColumnWidth(190, false);
                templateColumn.ItemTemplate = DataTemplateTextSearchBlock(objColumnInfo);
                if (!objColumnInfo.ReadOnly)
                { templateColumn.EditorTemplate = DataTemplateTextSearch(objColumnInfo); }
                templateColumn.Tag = CONTROL_TEXTSEARCH;

                return templateColumn;
            }

            #endregion

            #region text
            // Plain text is the fallback for any column with no type flag set.
            if (UseTemplateColumns)
            {
                templateColumn.HorizontalContentAlignment = objColumnInfo.HorizontalAlignment;
                templateColumn.ItemTemplate = DataTemplateTextBlock(objColumnInfo);

                if (!objColumnInfo.ReadOnly)
                { templateColumn.EditorTemplate = DataTemplateTextBox(objColumnInfo); }

                templateColumn.Tag = CONTROL_TEXTBOX;

                return templateColumn;
            }
            else
            {
                TextColumn textColumn = new TextColumn();
                textColumn.HorizontalContentAlignment = HorizontalAlignment.Left;

                #region datatemplate header
                if (AutoDataCell)
                { textColumn.HeaderTemplate = DataTemplateHeader(objColumnInfo); }
                #endregion

                #region col def
                textColumn.Width = new ColumnWidth(objColumnInfo.Width, false);
                textColumn.Key = objColumnInfo.ColumnName;
                textColumn.IsMovable = true;
                textColumn.HeaderText = objColumnInfo.ColumnCaption;
                textColumn.IsReadOnly = objColumnInfo.ReadOnly;
                #endregion

                textColumn.Tag = CONTROL_TEXTBOX;


                return textColumn;

            }
            #endregion
            
        }
        #endregion

        #region Templates

        /// DataTemplate para definir la presentación de las cabeceras
        private DataTemplate DataTemplateHeader(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();
            // Every template is XAML text parsed with XamlReader.Parse. Resource keys named in
            // them, such as converters and itemsProvider entries, must resolve, or parsing or
            // loading fails.
            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls ' >");
            sb.Append(" <Grid  Width='" + objColumnInfo.Width + "' > ");
            sb.Append(" <Grid.ColumnDefinitions> ");
            sb.Append(" <ColumnDefinition Width='20'/> ");
            sb.Append(" <ColumnDefinition Width='*'/> ");
            sb.Append(" </Grid.ColumnDefinitions> ");


            #region CheckBox
            // The header holds an unbound check box in a 20-wide column left of the caption.
            sb.Append("   <CheckBox Grid.Column='0' /> ");
            #endregion

            #region Textblock
            // The caption is escaped for XML, so quotes or ampersands in it do not break the
            // attribute.
            sb.Append("   <TextBlock HorizontalAlignment ='Left' Text='" + System.Security.SecurityElement.Escape(objColumnInfo.ColumnCaption) + "'  Grid.Column='1'  /> ");
            #endregion

            sb.Append(" </Grid> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
     
        /// Mostrar la descripción de la llave
        private DataTemplate DataTemplateTextSearchBlock(StructColumnInfo objColumnInfo)
        { //Template para mostrar la grilla el código de la llave foranea
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  xmlns:busquedas='clr-namespace:SlBrickControl.GridManager.ColumnSearch;assembly=SolnoRen' >");
            // Fixed at 240 wide and DEFUALT_HEIGHT tall, wider than the 190 column that
            // AddNewColumn sets.
            sb.Append(" <Grid HorizontalAlignment='Left' Height= '" + DEFUALT_HEIGHT + "'  Width='" + (240) + "' > ");
            sb.Append("   <Grid.ColumnDefinitions> ");
            sb.Append("       <ColumnDefinition Width='Auto'/> ");
            sb.Append("   </Grid.ColumnDefinitions> ");
            sb.Append(" <busquedas:UcCodeDescription ");
            // The search control is bound two-way to the column property and given the object type
            // name. This display version differs from DataTemplateTextSearch only in its
            // TypeControl value.
            sb.Append(" SelectedCode='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay}' ");
            sb.Append(" TypeObject='" + objColumnInfo.ColumnTypeObject + "' ");
            sb.Append(" TypeControl='B' ");
            if (objColumnInfo.ColumnDescription != null)
            { sb.Append(" SelectedDescription ='" + objColumnInfo.ColumnDescription + "' "); }
            sb.Append(" VerticalAlignment='Top' HorizontalAlignment='Left' /> ");
            sb.Append(" </Grid> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
     
        /// Templae para campos de textbox search
        private DataTemplate DataTemplateTextSearch(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  xmlns:busquedas='clr-namespace:SlBrickControl.GridManager.ColumnSearch;assembly=SolnoRen' >");
            sb.Append(" <Grid HorizontalAlignment='Left' Height= '" + DEFUALT_HEIGHT + "'  Width='" + (240) + "'  > ");
            sb.Append("   <Grid.ColumnDefinitions> ");
            sb.Append("       <ColumnDefinition Width='Auto'/> ");
            sb.Append("   </Grid.ColumnDefinitions> ");
            sb.Append(" <busquedas:UcCodeDescription ");
            sb.Append(" SelectedCode='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay}' ");
            sb.Append(" TypeControl='E' ");
            sb.Append(" TypeObject='" + objColumnInfo.ColumnTypeObject + "' ");
            if (objColumnInfo.ColumnDescription != null)
            { sb.Append(" SelectedDescription ='" + objColumnInfo.ColumnDescription + "' "); }
            sb.Append(" VerticalAlignment='Top' HorizontalAlignment='Left' /> ");
            sb.Append(" </Grid> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
     
        /// Template Color
        private DataTemplate DataTemplateColor(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  >");
            sb.Append(" <Grid Height= '" + DEFUALT_HEIGHT + "'  HorizontalAlignment='Left' > ");
            sb.Append("   <Grid.ColumnDefinitions> ");
            sb.Append("       <ColumnDefinition Width='" + objColumnInfo.Width + "'/> ");
            sb.Append("   </Grid.ColumnDefinitions> ");

            // The rectangle fill comes from the backColorConverter resource, and its width is half
            // the column width by integer division; e.g. Width 60 gives 30 and Width 45 gives 22.
            sb.Append("  <Rectangle Fill='{Binding " + objColumnInfo.ColumnName + ", Converter={StaticResource backColorConverter}}' Width='" + (objColumnInfo.Width / 2) + "'  > ");
            sb.Append("  </Rectangle> ");

            sb.Append(" </Grid> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
       
        /// Template para campos TextAndButton (TextBox + Botón)
        private DataTemplate DataTemplateTextAndButton(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            #region Resources

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls ' >");

            // Width 0 becomes 120 in this copy of the struct only, then 5 is subtracted: 0 gives
            // 115 and 150 gives 145.
            sb.Append(" <Grid HorizontalAlignment='Left' Height= '" + DEFUALT_HEIGHT + "'  Width='" + ((objColumnInfo.Width != 0 ? objColumnInfo.Width : (objColumnInfo.Width = 120)) - 5) + "' > ");
            #endregion
            sb.Append(" <Grid.ColumnDefinitions> ");
            sb.Append(" <ColumnDefinition Width='*'/> ");
            sb.Append(" <ColumnDefinition Width='20'/> ");
            sb.Append(" </Grid.ColumnDefinitions> ");

            sb.Append("   <TextBox  x:Name='TextBoxSearch' Text='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay }' Grid.Column='0' ");
            sb.Append("    IsReadOnly='" + objColumnInfo.ReadOnly.ToString() + "' ");
            // The alignment is written by its enum name, so it must be one that TextAlignment also
            // defines, such as Left, Center or Right.
            sb.Append("    TextAlignment='" + objColumnInfo.HorizontalAlignment + "' ");
            // A null or zero MaxLength adds no limit.
            if (objColumnInfo.MaxLength > 0)
            { sb.Append(" MaxLength='" + objColumnInfo.MaxLength + "' "); }
            sb.Append("    Tag='" + objColumnInfo.ColumnName + "'  BorderThickness='0.6' /> ");

            // The button is child 1 of the layout grid, the position that Grid_CellClicked and
            // Grid_CellEnteredEditMode read.
            sb.Append("   <Button x:Name='BtnSearch' Grid.Column='1' >");
            sb.Append("     <StackPanel > ");
            sb.Append("      <Image Source='" + objColumnInfo.ImageSource + "' Stretch='Fill' CacheMode = 'BitmapCache'/> ");
            sb.Append("     </StackPanel> ");
            sb.Append("   </Button> ");

            sb.Append(" </Grid> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
      
        #region Controles acciones
        
        /// Template para definir el estilo de controles botón 
        private DataTemplate DataTemplateButton(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:presentControls='clr-namespace:Zalvovex.BrickControl.Presentation.Controls;assembly=SolnoRen' >");
            // The layout grid is the column width minus 5; e.g. 100 gives 95.
            sb.Append(" <Grid Height= '" + DEFUALT_HEIGHT + "'  Width='" + ((objColumnInfo.Width) - 5) + "'  > ");
            sb.Append("   <Grid.ColumnDefinitions> ");
            sb.Append("       <ColumnDefinition Width='*'/> ");
            sb.Append("   </Grid.ColumnDefinitions> ");
            // The button shows CaptionButton when set and the column caption otherwise, escaped in
            // both cases.
            if (string.IsNullOrEmpty(objColumnInfo.CaptionButton))
            { sb.Append("   <presentControls:ZalvovexButton x:Name='BtnSearch' Content='" + System.Security.SecurityElement.Escape(objColumnInfo.ColumnCaption) + "'  HorizontalAlignment = 'Stretch'  VerticalAlignment='Stretch' Tag='" + objColumnInfo.ColumnName + "' >"); }
            else
            { sb.Append("   <presentControls:ZalvovexButton x:Name='BtnSearch' Content='" + System.Security.SecurityElement.Escape(objColumnInfo.CaptionButton) + "'  HorizontalAlignment = 'Stretch'  VerticalAlignment='Stretch' Tag='" + objColumnInfo.ColumnName + "' >"); }
            sb.Append("   </presentControls:ZalvovexButton> ");
            sb.Append(" </Grid> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
      
        /// Template para definir el estilo de controles checkbox
        private DataTemplate DataTemplateCheckBox(StructColumnInfo objColumnInfo)
        {

            DataTemplate template = new DataTemplate();
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' >");
            // Bound two-way, so a click changes the object directly. Grid_CellClicked casts the
            // cell content straight to CheckBox, which holds because this template has no wrapper.
            sb.Append("   <CheckBox Height= '" + 20 + "' x:Name='CheckboxItem' IsChecked='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay }'  Tag='" + objColumnInfo.ColumnName + "' > ");
            sb.Append(" </CheckBox> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
     
        /// Template para definir el estilo de controles combobox Modo TextBlock
        private DataTemplate DataTemplateComboBoxBlock(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  >");
            // Shows the bound value through itemComboBoxConverter with the column's registered
            // item list as parameter, so the visible text is looked up from the items that
            // GetSourceComboBox registered.
            sb.Append("   <TextBlock Height= '" + 20 + "' Text='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay, Converter={StaticResource  itemComboBoxConverter} , ConverterParameter={StaticResource itemsProvider" + objColumnInfo.ColumnName + "}  }' Tag='" + objColumnInfo.ColumnName + "'  ");

            sb.Append("    TextAlignment='" + objColumnInfo.HorizontalAlignment + "'  />");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
    
        /// Template para definir el estilo de controles combobox Modo Editable
        private DataTemplate DataTemplateComboBox(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  >");
            sb.Append(" <ComboBox Height= '" + 20 + "'   ");
            // ItemsSource and converter parameter both come from the resource registered for this
            // column, so GetSourceComboBox must have run before the template is parsed, as
            // AddNewColumn does.
            sb.Append(" ItemsSource='{StaticResource itemsProvider" + objColumnInfo.ColumnName + "}'  ");
            sb.Append(" SelectedItem='{Binding " + objColumnInfo.ColumnName + " ");
            sb.Append(" , Mode=TwoWay , ");
            sb.Append(" Converter={StaticResource itemComboBoxConverter},  ");
            sb.Append(" ConverterParameter={StaticResource itemsProvider" + objColumnInfo.ColumnName + "}}' ");

            // ItemsProvider sources display their Text member, generic key-value lists their
            // Value.
            if (objColumnInfo.ComboBoxItemsSource != null)
            { sb.Append(" DisplayMemberPath='Text' Tag='" + objColumnInfo.ColumnName + "' /> "); }
            else
            { sb.Append(" DisplayMemberPath='Value' Tag='" + objColumnInfo.ColumnName + "' /> "); }

            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
     
        /// Template para definir el estilo de controles combobox modo templatecolumn
        private DataTemplate DataTemplateComboBoxAndButton(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' >");
            sb.Append(" <Grid Height= '" + DEFUALT_HEIGHT + "'  Width='" + ((objColumnInfo.Width) - 5) + "' > ");
            sb.Append(" <Grid.ColumnDefinitions> ");
            sb.Append(" <ColumnDefinition Width='*'/> ");
            sb.Append(" <ColumnDefinition Width='20'/> ");
            sb.Append(" </Grid.ColumnDefinitions> ");

            sb.Append(" <ComboBox Height= '" + 20 + "'   ");
            sb.Append(" Grid.Column='0'  ItemsSource='{StaticResource itemsProvider" + objColumnInfo.ColumnName + "}'  ");
            sb.Append(" SelectedItem='{Binding " + objColumnInfo.ColumnName + " ");
            sb.Append(" , Mode=TwoWay ,  ");
            sb.Append(" Converter={StaticResource itemComboBoxConverter},  ");
            sb.Append(" ConverterParameter={StaticResource itemsProvider" + objColumnInfo.ColumnName + "}}' ");

            if (objColumnInfo.ComboBoxItemsSource != null)
            { sb.Append(" DisplayMemberPath='Text' Tag='" + objColumnInfo.ColumnName + "' /> "); }
            else
            { sb.Append(" DisplayMemberPath='Value' Tag='" + objColumnInfo.ColumnName + "'/> "); }

            sb.Append("   <Button x:Name='BtnSearch' Grid.Column='1'  >");
            sb.Append("     <StackPanel > ");
            sb.Append("      <Image Source='" + objColumnInfo.ImageSource + "' Stretch='Fill' CacheMode = 'BitmapCache'/> ");
            sb.Append("     </StackPanel> ");
            sb.Append("   </Button> ");

            sb.Append(" </Grid> ");


            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
     
        /// Template para definir DataTemplateDataPicker, No es un control estandar, creado especialmente para este caso
        private DataTemplate DataTemplateDataPicker(StructColumnInfo objColumnInfo)
        {
            string sReadOnly = string.Empty; ;
            string sOperBinding = string.Empty;
            DataTemplate template = new DataTemplate();
            StringBuilder sb = new StringBuilder();
            // Builds a date picker template bound two-way to the column property.
            sb.Append(@"<DataTemplate");
            sb.Append(@" xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"" ");
            sb.Append(@" xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""");
            sb.Append(@" xmlns:igGrid=""clr-namespace:Infragistics.Silverlight.Controls;assembly=Infragistics.Silverlight.XamGrid.v11.1""");
            sb.Append(@" xmlns:controls=""clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls""");
            sb.Append(@" >");


            sb.Append(@" <controls:DatePicker SelectedDate=""{Binding ");
            sb.Append(objColumnInfo.ColumnName);

            sb.Append(@" , Mode=TwoWay }"">");
            sb.Append(@" </controls:DatePicker>");
            sb.Append(@" </DataTemplate>");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
      
        /// Template que define presetancion de una imagen
        private DataTemplate DataTemplateImagen(StructColumnInfo objColumnInfo)
        {

            DataTemplate template = new DataTemplate();
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  >");
            // The bound value is used directly as the image source.
            sb.Append("   <Image Source='{Binding " + objColumnInfo.ColumnName + "}'   Stretch='Fill' CacheMode = 'BitmapCache'/> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
  
        /// Template para definir el estilo de controles template numérico
        private DataTemplate DataTemplateNumericBlock(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns:Num='clr-namespace:Zalvovex.BrickControl.ViewModel;assembly=SolnoRen' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls ' xmlns:editor='clr-namespace:Infragistics.Silverlight.Controls;assembly=Infragistics.Silverlight.XamWebEditors.v11.1' xmlns:src='clr-namespace:SlBrickControl.GridManager.NumericEditor;assembly=SolnoRen' >");
            sb.Append("   <TextBlock  ");

            // Decimal columns use decimalConverter with the precision as parameter and a Decimal
            // input filter; the others use intConverter with 0 and an Integer filter.
            if (objColumnInfo.IsDecimal)
            {
                sb.Append("  Text='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay, Converter={StaticResource decimalConverter},   ");
                sb.Append("  ConverterParameter=" + objColumnInfo.Presicion.ToString() + " }' src:TextBoxFilterService.Filter='Decimal'   ");
            }
            else
            {
                sb.Append("  Text='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay, Converter={StaticResource intConverter},   ");
                sb.Append("  ConverterParameter=0 }' src:TextBoxFilterService.Filter='Integer'    ");
            }
            // HorizontalAlignment.Right prints as Right, which is also a valid TextAlignment
            // value.
            sb.Append("  TextAlignment='" + System.Windows.HorizontalAlignment.Right + "' ");
            sb.Append(" Tag='" + objColumnInfo.ColumnName + "' /> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }

        /// Template para definir el estilo de controles template Editor numérico
        private DataTemplate DataTemplateNumericEditor(StructColumnInfo objColumnInfo)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns:Num='clr-namespace:Zalvovex.BrickControl.ViewModel;assembly=SolnoRen' xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls ' xmlns:editor='clr-namespace:Infragistics.Silverlight.Controls;assembly=Infragistics.Silverlight.XamWebEditors.v11.1' xmlns:src='clr-namespace:SlBrickControl.GridManager.NumericEditor;assembly=SolnoRen' >");
            sb.Append("  <TextBox  x:Name='TextBoxNumeric' ");

            if (objColumnInfo.IsDecimal)
            {
                sb.Append("  Text='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay, Converter={StaticResource decimalConverter},   ");
                sb.Append("  ConverterParameter=" + objColumnInfo.Presicion.ToString() + " }' src:TextBoxFilterService.Filter='Decimal'   ");
            }
            else
            {
                sb.Append("  Text='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay, Converter={StaticResource intConverter},   ");
                sb.Append("  ConverterParameter=0 }' src:TextBoxFilterService.Filter='Integer'    ");
            }

            sb.Append("  TextAlignment='" + System.Windows.HorizontalAlignment.Right + "' ");

            if (objColumnInfo.MaxLength > 0)
            { sb.Append(" MaxLength='" + objColumnInfo.MaxLength + "' "); }

            // A zero width adds no width; e.g. 80 gives a 75-wide editor.
            if (objColumnInfo.Width > 0)
            { sb.Append(" Width='" + (objColumnInfo.Width - 5) + "' "); }

            sb.Append(" Tag='" + objColumnInfo.ColumnName + "'  BorderThickness='0' BorderBrush='Transparent'  /> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }

        /// Template para contraseña
        private DataTemplate DataTemplatePasswordBox(StructColumnInfo objColumnInfo, bool bEditCell)
        {
            DataTemplate template = new DataTemplate();
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  >");
            sb.Append(" <PasswordBox Password='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay  }' ");
            sb.Append("  PasswordChar='*' Tag='" + objColumnInfo.ColumnName + "' ");
            // The display version (bEditCell false) hides the border and background; both versions
            // are password boxes bound two-way to the column.
            if (bEditCell == false)
            { sb.Append(" BorderThickness='0' Background ='Transparent' "); }

            sb.Append(" Width='Auto' ");

            if (objColumnInfo.MaxLength > 0)
            { sb.Append(" MaxLength='" + objColumnInfo.MaxLength + "' "); }

            sb.Append(" /> </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }

        /// Template para definir el estilo de controles de texto
        private DataTemplate DataTemplateTextBlock(StructColumnInfo objColumnInfo)
        {
            DataTemplate template = new DataTemplate();
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls ' >");
            // Display-only binding; the editor counterpart is DataTemplateTextBox.
            sb.Append("   <TextBlock  Text='{Binding " + objColumnInfo.ColumnName + "}' Tag='" + objColumnInfo.ColumnName + "' /> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
       
        /// Template para definir el estilo de controles string
        private DataTemplate DataTemplateTextBox(StructColumnInfo objColumnInfo)
        {
            DataTemplate template = new DataTemplate();
            StringBuilder sb = new StringBuilder();

            sb.Append(" <DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' >");
            sb.Append(" <TextBox Text='{Binding " + objColumnInfo.ColumnName + ", Mode=TwoWay }' ");
            sb.Append("  IsReadOnly='" + objColumnInfo.ReadOnly.ToString() + "' ");
            sb.Append("  TextAlignment='" + objColumnInfo.HorizontalAlignment + "' ");
            if (objColumnInfo.MaxLength > 0)
            { sb.Append(" MaxLength='" + objColumnInfo.MaxLength + "' "); }

            if (objColumnInfo.Width > 0)
            { sb.Append(" Width='" + objColumnInfo.Width + "' "); }

            sb.Append("  Tag='" + objColumnInfo.ColumnName + "' BorderThickness='0.6' /> ");
            sb.Append(" </DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(sb.ToString());
        }
        #endregion

        #region parametros de caracteristicas de templates
        /// Devuelve un template con los decimales selecionados 
        private string QuantityDecimal(int quantity)
        {
            StringBuilder sb = new StringBuilder();

            // One zero per decimal place, two for 0: 3 gives 000 and 0 gives 00; a negative count
            // skips the loop and gives an empty string.
            if (quantity != 0)
            {
                for (int i = 0; i < quantity; i++)
                {
                    sb.Append("0");
                }
            }
            else
            { sb.Append("00"); }

            return sb.ToString();

        }
        #endregion
        #endregion

        #region Métodos públicos

        /// Añade una nueva instancia al origen de datos de la grilla
        public void GetSourceComboBox(string ColumnName, ItemsProvider itemsProvider)
        {
            // The resource lives at application level under itemsProvider plus the column name, so
            // the last registration for a column name replaces what every grid finds under that
            // key.
            if (Application.Current.Resources.Contains(COMBO_ITEMS_PROVIDER + ColumnName))
            { Application.Current.Resources.Remove(COMBO_ITEMS_PROVIDER + ColumnName); }
            Application.Current.Resources.Add(COMBO_ITEMS_PROVIDER + ColumnName, itemsProvider);
        }

        /// Añade una nueva instancia al origen de datos de la grilla
        public void GetSourceComboBox(string ColumnName, ObservableCollection<KeyValuePair<object, object>> itemsProvider)
        {
            if (Application.Current.Resources.Contains(COMBO_ITEMS_PROVIDER + ColumnName))
            { Application.Current.Resources.Remove(COMBO_ITEMS_PROVIDER + ColumnName); }
            Application.Current.Resources.Add(COMBO_ITEMS_PROVIDER + ColumnName, itemsProvider);
        }

        /// Añade una nueva instancia al origen de datos de la grilla
        public bool Add(BusinessObject objBO)
        {
            // Refused while any changed row has an error; in that case HasDataError also restores
            // the previous pagination counters.
            if (!HasDataError)
            {
                datasource.Add(objBO);
                // Refresh is queued on the dispatcher, so the grid shows the new item only after
                // this method has returned.
                Refresh();
                return true;
            }
            return false;
        }

        /// Trabaja con los grupos de las columnas 
        private void AddBandLayouts()
        {
            try
            {
                StructColumnInfo objColumn;
                bool AddLayout = false;
                string sLayoutName = string.Empty;
                int countLayout = 0;
                // Walks the columns in registration order and counts how often the layout name
                // changes. objColumn is a copy, so the names it is given do not reach ColumnInfo.
                foreach (KeyValuePair<string, StructColumnInfo> pair in ColumnInfo)
                {
                    objColumn = pair.Value;

                    if (!objColumn.Equals(null))
                    {
                        // A null layout name takes the previous column's name.
                        if (objColumn.LayoutName == null)
                        { objColumn.LayoutName = sLayoutName; }

                        if (!objColumn.LayoutName.Equals(sLayoutName))
                        {
                            sLayoutName = objColumn.LayoutName;
                            countLayout++;
                        }
                        else
                        { objColumn.LayoutName = sLayoutName; }


                        // A layout is created only once the name has changed more than once, and
                        // only if the grid has none with that key. E.g. names '', '', X, Y: the
                        // first two match the initial empty name, X makes the count 1 (no layout),
                        // Y makes it 2 and adds layout Y.
                        if (countLayout > 1)
                        {
                            ColumnLayout columnLayout = new ColumnLayout();
                            columnLayout.Key = objColumn.LayoutName;

                            foreach (ColumnLayout item in Grid.ColumnLayouts)
                            {
                                if (columnLayout.Key == item.Key)
                                {
                                    AddLayout = true;
                                    break;
                                }
                            }

                            if (!AddLayout)
                            { Grid.ColumnLayouts.Add(columnLayout); }
                        }

                        AddLayout = false;
                    }
                }
            }
            catch (FaultException ex)
            {
                if (ex != null)
                { MessageBox.Show(ex.Message); }
            }
        }
     
        /// Métodos para cargar las columnas visibles del manejador
        public void AddVisibleColumn(StructColumnInfo objColumnInfo)
        {
            if (!objColumnInfo.Equals(null))
            {
                // Every registered column is made visible and its caption is translated before it
                // is stored.
                objColumnInfo.Visible = true;

                objColumnInfo.ColumnCaption = Utility.Translator.Translate(objColumnInfo.ColumnCaption);

                // Dictionary.Add throws on a repeated column name. Columns added after Start show
                // up only when Start runs again, since CreateColumns reads ColumnInfo there.
                ColumnInfo.Add(objColumnInfo.ColumnName, objColumnInfo);
            }
        }
      
        /// <summary>
        /// Método para agregar una nueva fila en grid
        /// </summary>
        public void AddNewRowGrid()
        {
            // Reaches the rows manager through a freshly created row, enters and leaves edit mode
            // on its top add-new row, then removes that row's data object from datasource.
            RowsManager _manager = (RowsManager)((Row)Grid.Rows.CreateItem()).Manager;
            Grid.EnterEditMode(_manager.AddNewRowTop);
            Grid.ExitEditMode(false);

            BusinessObject objTemporal = (BusinessObject)_manager.AddNewRowTop.Data;
            if (objTemporal != null)
            { datasource.Remove(objTemporal); }
        }

        /// Métodos para limpiar las columnas de la grilla
        public void ClearColumns()
        {
            (Grid).ClearValue(XamGrid.ItemsSourceProperty);
            // Order matters: summaries are copied from the grid and column keys recorded before
            // the grid collections are cleared, so the next CreateColumns can restore both.
            Grid.GroupBySettings.GroupByColumns.Clear();
            summaryDefinition = GetSummaryDefinition();
            // Registered descriptions are dropped, so AddVisibleColumn must be called again before
            // the next Start.
            ColumnInfo.Clear();

            if (!(Grid.Columns == null))
            {
                ColumnsPosition.Clear();
                foreach (Column column in Grid.Columns) //Guardar la posición de las columnas
                { ColumnsPosition.Add(column.Key); }

                Grid.SummaryRowSettings.SummaryDefinitionCollection.Clear();
                Grid.Columns.Clear();
            }
        }

        /// Evento para limpiar el selector de filas
        public void ClearRowSelector()
        {
            Grid.RowSelectorSettings.Style = null;
        }

        /// Método para confirmar la insersión del registro al servidor
        public void Confirm()
        {
            // Queued on the dispatcher. Every grid row whose object is not Deleted, including new
            // and marked-for-deletion ones, goes into a new container that ConfirmData sends.
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
            {

                try
                {
                    ActionGrid = true;
                    data = new BusinessContainer<BusinessObject>();

                    foreach (Row row in Grid.Rows)
                    {
                        if (((BusinessObject)row.Data).PersistenceState != PersistenceStateEnum.Deleted)
                        {
                            // Under Autosave each row's selector first shows the lock image, which
                            // blocks editing until the callback repaints the row.
                            if (Autosave)
                            {
                                if (!row.Cells[Grid.Columns.RowSelectorColumn].IsActive)
                                { row.Cells[Grid.Columns.RowSelectorColumn].IsActive = true; }

                                if (row.Cells[Grid.Columns.RowSelectorColumn].Control != null)
                                { ((ContentControl)row.Cells[Grid.Columns.RowSelectorColumn].Control).Content = ImageRowSelector("candado.png", string.Empty); }
                            }
                            data.Add((BusinessObject)row.Data);
                        }
                    }

                    // With nothing to send, the service is not called and the busy indicator is
                    // left as it is.
                    if (data.Count > 0)
                    {
                        if (TaskBusyIndicator != null)
                        { TaskBusyIndicator.IsBusy = true; }
                        ConfirmData();
                    }

                }
                catch (System.ServiceModel.FaultException ex)
                {
                    if (ex != null)
                    { MessageBox.Show(ex.Message); }
                }

            });
        }
     
        /// Método para guardar los registros al server aunque este saliendo un listado de errores
        public void ConfirmAnyway()
        {
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
            {

                try
                {
                    ActionGrid = true;
                    data = new BusinessContainer<BusinessObject>();

                    // Walks the bound items instead of grid rows and paints no lock images;
                    // otherwise it works like Confirm.
                    foreach (BusinessObject row in Grid.ItemsSource)
                    {
                        if (row.PersistenceState != PersistenceStateEnum.Deleted)
                        { data.Add(row); }
                    }

                    if (data.Count > 0)
                    {
                        if (TaskBusyIndicator != null)
                        { TaskBusyIndicator.IsBusy = true; }
                        ConfirmData();
                        
                    }

                }
                catch (System.ServiceModel.FaultException ex)
                {
                    if (ex != null)
                    { MessageBox.Show(ex.Message); }
                }
            });
        }

        /// Método para cambiar los datos en la grilla
        public void ChangeDataGrid()
        {
            // Does nothing when ValidateData is false.
            if (ValidateData)
            {
                //Cargar a memoria cada fila que se haya modificado para mostrar los errores en las celdas
                if (Grid.Rows.Count > 0)
                {
                    foreach (Row row in Grid.Rows)
                    {
                        // Group rows hold no data object, so their child rows are painted instead;
                        // only one level of grouping is descended.
                        if (!(row.RowType == RowType.GroupByRow))
                        {
                            ChangeStateRow(row);
                        }
                        else
                        {
                            foreach (Row childrenRow in ((Infragistics.Controls.Grids.Primitives.GroupByRow)row).Rows)
                            {
                                ChangeStateRow(childrenRow);
                            }
                        }

                    }//end foreach         
                }
            }
        }

        /// Atualizar estado de las filas
        private void ChangeStateRow(Row row)
        {
            // bLoadGrid stays true across the edit-mode round trip, so Grid_RowEnteringEditMode
            // keeps the errors just copied from the service.
            bLoadGrid = true;
            BusinessObject objTemp = (BusinessObject)row.Data;
            // Invalid rows get height 25, which also shows a row hidden at 0 by a delete. Valid
            // objects not in the Deleted state are reset to Unchanged, so after a confirm reply
            // every error-free row counts as unchanged.
            if (!objTemp.IsValid())
            { row.Height = new RowHeight(25); }
            else if (objTemp.PersistenceState != PersistenceStateEnum.Deleted)
            { objTemp.setUnchanged(); }

            // The row goes through edit mode around ValidateCells, the same way
            // RowEditExitSelector paints a new row.
            Grid.EnterEditMode(row);
            ValidateCells(row);
            Grid.ExitEditMode(false);
            bLoadGrid = false;
        }

        /// Validar la fila escogida en la grilla
        public void ValidateCells(Row objRow)
        {
            try
            {
                string RowItem = string.Empty;

                BusinessObject objTemp = (BusinessObject)objRow.Data;

                // Without Autosave, New rows show nuevo.png and Updated rows editar.png.
                if (!Autosave)
                {
                    switch (objTemp.PersistenceState)
                    {
                        case PersistenceStateEnum.New:
                            RowItem = "nuevo.png"; break;
                        case PersistenceStateEnum.Updated:
                            RowItem = "editar.png"; break;
                    }
                }

                #region Actualizar imagen del row selector
                // An invalid object shows ErrorImage.png in either mode. Any other case passes an
                // empty name, which gives the bare task folder path as the image source.
                if (!objTemp.IsValid())
                { RowItem = "ErrorImage.png"; }

                ShowRowSelector(objRow, RowItem);

                #endregion
            }
            catch (Exception ex)
            { ShowMessage(Utility.Translator.Translate("Excepción"), ex.StackTrace, InformMessageType.Error, InformMessageButton.Ok); }

        }

        /// Borrar seleccionador
        private Style ClearActiveRowSelector()
        {
            // Always null, so callers reset the selector style to none.
            return null;
        }
        
        #endregion

        #region Propiedades publicas
        /// Devuelve el origen del tipo IList
        public IList DataSource
        {
            get
            { return datasource; }
        }

        /// Recuperar el nombre del objeto de la colección-last element of collection
        public string GetNameTypeObject()
        {
            string nameType = string.Empty;
            // Takes the runtime type of the last item; an empty source gives an empty string.
            if (datasource.Count > 0)
            { nameType = ((BusinessObject)datasource[datasource.Count - 1]).GetType().Name; }

            return nameType;
        }

        /// Devuelve el objeto seleccionado
        public object GetSelectedObject()
        {
            // Returns the data of the active cell's row, or null when no cell is active.
            if (Grid.ActiveCell != null)
            { return Grid.ActiveCell.Row.Data; }
            else
            {
                return null;
            }
        }
        #endregion

        #region Estructura del paginador

        /// Iniciar el paginador
        public void BeginPagination()
        {
            // Resets to page 0 showing records 1 to PageSize; setting BeginCount to 1 also sets
            // currentPageIndex to 0.
            BeginCount = 1;
            EndCount = PageSize;
            PageIndex = 0;
        }

        /// Deshacer el último proceso de busqueda o adición de datos se ha generado alerrores de ejecución del backend
        public void UndoPagination()
        {
            // Restores the counters saved by the last ButtonPager_Click. Before any page change
            // they are all 0, which also sends the page back to the first.
            BeginCount = BeginCountUndo;
            EndCount = EndCountUndo;
            PageIndex = PageIndexUndo;
        }

        /// Colocar evento al control del paginador o botón de acción
        private Button ButtonActiveEvent(Button button)
        {
            // PaginationData creates new buttons on every call, so these handlers do not pile up
            // on reused buttons.
            button.Width = 30;
            button.Height = 20;
            button.Click += ButtonPager_Click;
            button.MouseEnter += ButtonPager_MouseEnter;
            button.MouseLeave += ButtonPager_MouseLeave;

            return button;
        }
      
        /// Controlador de comportamiento de paginador-botón
        private void ButtonPager_MouseLeave(object sender, MouseEventArgs e)
        {
            if (((Button)sender).IsEnabled)
            { ((Button)sender).Cursor = Cursors.Arrow; }
        }
       
        /// Controlador de comportamiento de paginador-botón
        private void ButtonPager_MouseEnter(object sender, MouseEventArgs e)
        {
            if (((Button)sender).IsEnabled)
            { ((Button)sender).Cursor = Cursors.Hand; }
        }
       
        /// Evento del paginador- botón
        private void ButtonPager_Click(object sender, RoutedEventArgs e)
        {

            // The current counters are saved first, so UndoPagination can come back here when
            // HasDataError later finds errors.
            BeginCountUndo = BeginCount;
            EndCountUndo = EndCount;
            PageIndexUndo = PageIndex;

            // The button Tag holds the target zero-based page; e.g. Tag 2 with PageSize 10 gives
            // records 21 to 30.
            currentPageIndex = (int)((Button)sender).Tag;
            BeginCount = (currentPageIndex * PageSize) + 1;
            EndCount = (currentPageIndex * PageSize) + PageSize;

            PageIndex = currentPageIndex;

            // Subscribers receive the new zero-based page index; nothing in this method loads
            // data.
            if (PaginationGridManager != null)
            { PaginationGridManager(this, PageIndex); }
        }

        /// Agregar controles del paginador
        private void PaginationData()
        {
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
            {
                // Without a pager nothing is drawn. Otherwise the buttons are rebuilt from
                // scratch: first, previous, a run of numbered pages, next and last.
                if (PagerXamWebGrid != null)
                {
                    PagerXamWebGrid.LayoutRoot.Children.Clear();

                    Button btnPrevDouble = new ZalvovexButtonPaginadorAtrasDoble();
                    // First jumps to page 0 and is disabled while on page 0.
                    btnPrevDouble.Tag = 0;
                    btnPrevDouble.IsEnabled = !IsFirst;
                    btnPrevDouble = ButtonActiveEvent(btnPrevDouble);

                    PagerXamWebGrid.LayoutRoot.Children.Add(btnPrevDouble);

                    Button btnPrev = new ZalvovexButtonPaginadorAtras();
                    // Previous targets currentPageIndex - 1, which is -1 on page 0, where the
                    // button is disabled.
                    btnPrev.Tag = currentPageIndex - 1;
                    btnPrev.IsEnabled = IsPreviousPage;
                    btnPrev = ButtonActiveEvent(btnPrev);

                    PagerXamWebGrid.LayoutRoot.Children.Add(btnPrev);

                    // The window starts three pages before the current one and ends PageInterval -
                    // 3 pages after it, unless PageInterval exceeds TotalPages, when it starts at
                    // 0. E.g. page 5 of 25 with interval 10 gives indices 2 to 11 (labels 3 to
                    // 12); page 0 gives indices 0 to 6.
                    for (int i = Math.Max(0, PageInterval > TotalPages ? 0 : currentPageIndex - 3); i < Math.Min(TotalPages, currentPageIndex + PageInterval - 3); i++)
                    {
                        Button btnLocal = new ZalvovexButtonPaginadorNum();
                        btnLocal.Tag = i;
                        btnLocal.Content = (i + 1).ToString();
                        btnLocal.IsEnabled = true;

                        // The current page's button is disabled and gets no handlers.
                        if (i != PageIndex)
                        { btnLocal = ButtonActiveEvent(btnLocal); }
                        else
                        {
                            btnLocal.IsEnabled = false;
                        }
                        ToolTipService.SetToolTip(btnLocal, (i + 1).ToString());
                        PagerXamWebGrid.LayoutRoot.Children.Add(btnLocal);
                    }

                    Button btnNext = new ZalvovexButtonPaginadorSig();
                    btnNext.Tag = currentPageIndex + 1;
                    btnNext.IsEnabled = IsNextPage;
                    btnNext = ButtonActiveEvent(btnNext);
                    PagerXamWebGrid.LayoutRoot.Children.Add(btnNext);

                    Button btnNextDouble = new ZalvovexButtonPaginadorSigDoble();
                    // Last targets TotalPages - 1. With no records that is -1, and IsLast keeps
                    // the button disabled.
                    btnNextDouble.Tag = TotalPages - 1;
                    btnNextDouble.IsEnabled = !IsLast;
                    btnNextDouble = ButtonActiveEvent(btnNextDouble);
                    PagerXamWebGrid.LayoutRoot.Children.Add(btnNextDouble);
                }
            });

        }
       
        /// <summary>
        /// Método para poder saber el estado del objeto seleccionado
        /// </summary>
        /// <param name="eState">Estado a comparacion</param>
        /// <returns>Estado de selección</returns>
        private bool SelectedObjectIsInState(PersistenceStateEnum eState)
        {
            // A missing active row counts as not being in the state.
            BusinessObject objTemp = (BusinessObject)GetSelectedObject();

            if (objTemp == null)
                return false;
            else
                return objTemp.PersistenceState == eState;
        }
#endregion

        #region Manejo de Multilenguaje
        /// Iniciar el proceso
        public void Start()
        {
            // Queued on the dispatcher, so it runs after work already queued, and a later
            // SetSource and Refresh run after it.
            Deployment.Current.Dispatcher.BeginInvoke(delegate() //Trabajar en su propio hilo
            {
                // Resetting Started makes the next Refresh apply summaries and filter operands to
                // the columns built here.
                Started = false;
                Grid.AutoGenerateColumns = false;
                // Layouts are added before the columns are created.
                AddBandLayouts();
                CreateColumns();
                // Must run before any click reaches Grid_MouseLeftButtonDown, which uses the timer
                // it creates.
                ActiveDoubleClick();
                Grid.AddNewRowSettings.AddNewRowHeight = new RowHeight(AddNewrHeight);
                Grid.DeferredScrollingSettings.AllowDeferredScrolling = DeferredScrollingType.Enabled;

                // The mapping is fixed: AllowFixedColumns true gives Indicator, false gives Both.
                if (AllowFixedColumns)
                {
                    Grid.FixedColumnSettings.AllowFixedColumns = FixedColumnType.Indicator;
                }
                else
                {
                    Grid.FixedColumnSettings.AllowFixedColumns = FixedColumnType.Both;
                }
                Grid.FixedColumnSettings.FixedIndicatorDirection = FixedIndicatorDirection.Left;

                Grid.FilteringSettings.FilterRowHeight = new RowHeight(25);

                // Cells enter edit mode by the Enter key, not by mouse actions.
                Grid.EditingSettings.IsMouseActionEditingEnabled = Infragistics.Controls.Grids.MouseEditingAction.None;
                Grid.EditingSettings.IsEnterKeyEditingEnabled = true;
                // Multiple selection lets DeleteRows act on several rows at once.
                Grid.SelectionSettings.RowSelection = SelectionType.Multiple;
                Grid.RowSelectorSettings.EnableRowNumbering = false;
                Grid.RowSelectorSettings.Visibility = Visibility.Visible;
                Grid.RowHeight = new RowHeight(25);
                Grid.IsAlternateRowsEnabled = AllowAlternateRows; /*lineas alternadas*/

                /*Sumarización de columnas*/
                if (AllowSumary)
                {
                    // Only Top is told apart; every other location puts the summary row at the
                    // bottom.
                    if (SummaryLocation == GridSummaryLocation.Top)
                    { Grid.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.Top; }
                    else
                    { Grid.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.Bottom; }

                    Grid.SummaryRowSettings.SummaryScope = SummaryScope.ChildBand;
                }
                else
                { Grid.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.None; }

                /* Mover las columnas*/
                if (AllowColumnMoving)
                { Grid.ColumnMovingSettings.AllowColumnMoving = ColumnMovingType.Immediate; }
                else
                { Grid.ColumnMovingSettings.AllowColumnMoving = ColumnMovingType.Disabled; }

                //Permitir editar la celda 
                if (!AllowEditingCell)
                { Grid.EditingSettings.AllowEditing = EditingType.Row; }
                else
                { Grid.EditingSettings.AllowEditing = EditingType.Cell; }

                /* Habilitar fila para agregar registros manualmente */
                if (UseAddRowFeature)
                {
                    // The add-new row sits at the top and edits when a cell becomes active,
                    // matching the index-0 insert in Grid_RowAdding.
                    Grid.AddNewRowSettings.IsEnterKeyEditingEnabled = true;
                    Grid.AddNewRowSettings.AllowAddNewRow = AddNewRowLocation.Top;
                    Grid.AddNewRowSettings.IsMouseActionEditingEnabled = Infragistics.Controls.Grids.MouseEditingAction.None;
                    Grid.AddNewRowSettings.IsOnCellActiveEditingEnabled = true;
                }
                else
                {
                    Grid.AddNewRowSettings.IsEnterKeyEditingEnabled = false;
                    Grid.AddNewRowSettings.AllowAddNewRow = AddNewRowLocation.None;
                    Grid.AddNewRowSettings.IsMouseActionEditingEnabled = Infragistics.Controls.Grids.MouseEditingAction.DoubleClick;
                    Grid.AddNewRowSettings.IsOnCellActiveEditingEnabled = false;
                }

                /* Realizar filtros de búsqueda en las columnas */
                if (AllowRecordFilter)
                {
                    // The filter row sits at the top and edits on Enter or when a cell becomes
                    // active.
                    Grid.FilteringSettings.IsEnterKeyEditingEnabled = true;
                    Grid.FilteringSettings.IsMouseActionEditingEnabled = MouseEditingAction.None;
                    Grid.FilteringSettings.IsOnCellActiveEditingEnabled = true;
                    Grid.FilteringSettings.AllowFiltering = FilterUIType.FilterRowTop;
                }
                else
                {
                    Grid.FilteringSettings.AllowFiltering = FilterUIType.None;
                    Grid.FilteringSettings.IsEnterKeyEditingEnabled = false;
                    Grid.FilteringSettings.IsMouseActionEditingEnabled = Infragistics.Controls.Grids.MouseEditingAction.DoubleClick;
                    Grid.FilteringSettings.IsOnCellActiveEditingEnabled = false;
                }

                /* Control del Grupo del a grilla */
                if (AllowGroupBy)
                {
                    // The group-by area is shown at the top and starts expanded.
                    Grid.GroupBySettings.AllowGroupByArea = GroupByAreaLocation.Top;
                    Grid.GroupBySettings.IsGroupByAreaExpanded = true;
                }
                else
                { Grid.GroupBySettings.AllowGroupByArea = GroupByAreaLocation.Hidden; }

                /* Ordenación de las columnas*/
                if (AllowSorting)
                {
                    // Sorting and multi-column sorting are switched together.
                    Grid.SortingSettings.AllowSorting = true;
                    Grid.SortingSettings.AllowMultipleColumnSorting = true;
                }
                else
                {
                    Grid.SortingSettings.AllowSorting = false;
                    Grid.SortingSettings.AllowMultipleColumnSorting = false;
                }
            }); //End BeginInvoke

        }

        
        /// Establecer colección de la lista del grupo
        public void SetSource(IList objListSource)
        {
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
            {
                string message = "El origen de datos es incorrecto. Se esperaba una colección del tipo BusinessContainer<T> pero se recibió " + objListSource.GetType().ToString();

                // Compares namespace plus type name. A closed generic type has the same name as
                // its definition (e.g. BusinessContainer`1), so any BusinessContainer<T> passes,
                // while a List<T> or a subclass of BusinessContainer<T> does not.
                string type1 = typeof(BusinessContainer<>).Namespace + typeof(BusinessContainer<>).Name;
                string type2 = objListSource.GetType().Namespace + objListSource.GetType().Name;

                try
                {
                    if (objListSource != null)
                    {
                        // The old source and the grid handlers are dropped before the new source
                        // is checked; on a type mismatch the exception leaves the grid with no
                        // handlers and no source.
                        datasource = null;
                        SetEvents(false);
                        if (type1 == type2)
                        {
                            datasource = objListSource;
                        }
                        else
                        {
                            throw new Exception(message);
                        }
                        // Handlers are attached only after a valid source is stored.
                        SetEvents(true);

                    }
                }
                catch (System.ServiceModel.FaultException ex)
                {
                    if (ex != null)
                    { MessageBox.Show(ex.Message); }
                }
            });

        }
        
        /// Obtener colección de lista del grupo
        public BusinessContainer<BusinessObject> GetSource()
        {
            // Returns a new container holding the same objects, so adding to it or removing from
            // it does not change the grid's list.
            BusinessContainer<BusinessObject> data = new BusinessContainer<BusinessObject>();

            foreach (BusinessObject BO in datasource)
            { data.Add(BO); }

            return data;

        }
        #endregion

        #region Cargar graphics
        /// Cargar la grilla
        public void Refresh()
        {
            // Queued on the dispatcher; the busy indicator is switched off when it finishes,
            // whether or not it succeeds.
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
            {
                try
                {
                    if (datasource != null)
                    {
                        // The binding is cleared only when a different list was bound, and then
                        // set again, so the grid reloads from datasource.
                        if (!datasource.Equals(Grid.ItemsSource))
                        { Grid.ClearValue(XamGrid.ItemsSourceProperty); }

                        Grid.SetValue(XamGrid.ItemsSourceProperty, datasource);

                        // First refresh after Start: build summaries when none are stored, and set
                        // filter operands. Later refreshes: take the grid's current summaries if
                        // none are stored, then clear the grid's collection.
                        if (!Started)
                        {
                            if (summaryDefinition.Count == 0)
                                ActiveColumnsSummable();

                            ActiveColumnFilter();

                            Started = true;
                        }
                        else
                        {
                            if (summaryDefinition.Count == 0)
                                summaryDefinition = GetSummaryDefinition();

                            Grid.SummaryRowSettings.SummaryDefinitionCollection.Clear();
                        }
                        // The stored definitions go back onto the grid, the selector style is
                        // reset and the pager is redrawn.
                        ActiveSummaryGrid(summaryDefinition);
                        ClearRowSelector();
                        PaginationData();
                    }

                }
                catch (System.ServiceModel.FaultException ex)
                {
                    if (ex != null)
                    { MessageBox.Show(ex.Message); }

                }
                finally
                {
                    if (TaskBusyIndicator != null)
                    { TaskBusyIndicator.IsBusy = false; }
                }

            });
        }
        
        /// Recargar la grilla con los sumarios de columna
        public void Refresh(SummaryDefinitionCollection SummaryDefinitionGrid)
        {
            Deployment.Current.Dispatcher.BeginInvoke(delegate()
            {
                try
                {
                    if (datasource != null)
                    {
                        // Replaces the stored definitions, then runs the same steps as Refresh();
                        // an empty collection behaves like Refresh().
                        SummaryDefinitionGridActive = SummaryDefinitionGrid;

                        if (!datasource.Equals(Grid.ItemsSource))
                        { Grid.ClearValue(XamGrid.ItemsSourceProperty); }

                        Grid.SetValue(XamGrid.ItemsSourceProperty, datasource);



                        if (!Started)
                        {
                            if (summaryDefinition.Count == 0)
                                ActiveColumnsSummable();

                            ActiveColumnFilter();

                            Started = true;
                        }
                        else
                        {
                            if (summaryDefinition.Count == 0)
                                summaryDefinition = GetSummaryDefinition();

                            Grid.SummaryRowSettings.SummaryDefinitionCollection.Clear();
                        }
                        ActiveSummaryGrid(summaryDefinition);
                        ClearRowSelector();
                        PaginationData();
                    }

                }
                catch (System.ServiceModel.FaultException ex)
                {
                    if (ex != null)
                    { MessageBox.Show(ex.Message); }
                }
                finally
                {
                    if (TaskBusyIndicator != null)
                    { TaskBusyIndicator.IsBusy = false; }
                }
            });
        }
        #endregion

        #region Métodos que aceptan parámetros
       
        /// Eliminar fila
        public bool Remove(BusinessObject objBO)
        {
            // Refused while any changed row has an error, as in Add; the removal then shows after
            // the queued Refresh.
            if (!HasDataError)
            {
                datasource.Remove(objBO);
                Refresh();
                return true;
            }
            return false;
        }
        #endregion

    }
}
