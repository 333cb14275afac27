using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using Zalvovex;
using Zalvovex.BrickControl.Silverlight.Busquedas;
using Zalvovex.BrickControl.Util.Constantes;
using static Zalvovex.BrickControl.WCFClient.ServiceAccess;
using Zalvovex.BrickControl.Presentation.GridManager.Pagination;
using Zalvovex.BrickControl.Presentation.Util;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Menus;
using Zalvovex.Renrerix.Core;

namespace Zalvovex.BrickControl.Presentation.GridManager
{
    /// <summary>
    /// Encapsula la gestión de un XamGrid
    /// </summary>
    public partial class GridManager
    {
        /// <summary>
        /// Objeto que contiene la lista de datos que rellena el grid
        /// </summary>
        IEnumerable datasource;
        /// <summary>
        /// Type del objeto BO
        /// </summary>
        string typeSource;
        BusinessObject ActiveBO;

        List<Row> listModifiedRows = null;
        BusinessContainer<BusinessObject> listModifiedObjects = null;
        List<Row> listDeletedRows = null;
        BusinessContainer<BusinessObject> listDeletedObjects = null;
        bool confirmDelete;

        SummaryDefinitionCollection summaryCollection = new SummaryDefinitionCollection();

        const int DEFAULT_ROW_HEIGHT = 26;
        const int DEFAULT_PAGE_SIZE = 10;
        const int DEFAULT_PAGE_INTERVAL = 10;
        const string COMBO_ITEMS_PROVIDER = "itemsCombo";
        const string COMBOBOX = "ComboBoxItems";
        const string EXISTING_IN_DDBB = "objeto existente en bbdd";
        const string DUPLICATE_KEY_ERROR = "Clave duplicada, se ha intentado insertar un registro ya existente";
        const string NEW_OBJECT = "objeto nuevo pendiente de grabar";
        const string GROUP_AREA_CONTENT_TEXT_DEFAULT = "Arrastre una columna aquí para clasificar la información";
        const string ROWSELECTORVALID = "RowSelector";
        const string ROWSELECTOR = "RowSelectorClear";
        const string SUMMARY_SUM = "Sum";

        const string PAGEBUTTON = "BtnPaginador_Principal01";
        const string PAGEBUTTONNEXT = "BtnPaginadorSig";
        const string PAGEBUTTONNEXTDOBLE = "BtnPaginadorSigDoble";
        const string PAGEBUTTONPREVIOUS = "BtnPaginadorAtras";
        const string PAGEBUTTONPREVIOUSDOBLE = "BtnPaginadorAtrasDoble";

        const string IMG_PATH = "/SolnoRen;component/Imagenes/GridManager/";
        const string IMG_ERROR_ITEM = "error.png";
        const string IMG_SAVE_ITEM = "run.png";
        const string IMG_NEW_ITEM = "new.png";
        const string IMG_EDIT_ITEM = "edit.png";

        const string MENU_ITEM_OPCIONES = "MENU_ITEM_OPCIONES";
        const string MENU_ITEM_EXPORTAR_EXCEL = "MENU_ITEM_EXPORTAR_EXCEL";
        const string MENU_ITEM_DELETE = "MENU_ITEM_DELETE";
        const string MENU_ITEM_UP = "MENU_ITEM_UP";
        const string MENU_ITEM_DOWN = "MENU_ITEM_DOWN";

        string FILTER_EQUALS = Utility.Translator.Translate("Iguales");
        string FILTER_NOT_EQUALS = Utility.Translator.Translate("Distintos");
        string FILTER_START_SWITH = Utility.Translator.Translate("Empiezan con");
        string FILTER_CONTAINS = Utility.Translator.Translate("Contienen");
        string FILTER_ENDS_WITH = Utility.Translator.Translate("Terminan con");
        string FILTER_DOES_NOT_CONTAIN = Utility.Translator.Translate("No Contienen");
        string FILTER_DOES_NOT_STARTS_WITH = Utility.Translator.Translate("No empiezan con");
        string FILTER_DOES_NOT_ENDS_WITH = Utility.Translator.Translate("No terminan con");
        string FILTER_GREATER_THAN = Utility.Translator.Translate("Mayores");
        string FILTER_GREATER_THAN_OR_EQUAL = Utility.Translator.Translate("Mayores o iguales");
        string FILTER_LESS_THAN = Utility.Translator.Translate("Menores");
        string FILTER_LESS_THAN_OR_EQUAL = Utility.Translator.Translate("Menores o iguales");

        //Mantenemos la definición
        Dictionary<ColumnKey, ColumnDefinition> diccColDef;

        FrameworkElement editor;
        Cell cell;
        Row row;
        CellBase previousActiveCell;
        CellBase newActiveCell;

        private Dictionary<int, BusinessObject> DatePickerContexts;
        private int currentPageIndex;

        /// <summary>
        /// Constructor del gestor
        /// </summary>
        /// <param name="grid">grid a gestionar</param>
        public GridManager(XamGrid grid)
        {
            init();
            Grid = grid;
            Grid.Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            setTextEmptyGroupByAreaContent(String.Empty);
            diccColDef = new Dictionary<ColumnKey, ColumnDefinition>();
            listModifiedRows = new List<Row>();
            listModifiedObjects = new BusinessContainer<BusinessObject>();
            listDeletedRows = new List<Row>();
            listDeletedObjects = new BusinessContainer<BusinessObject>();
            confirmDelete = false;
        }

        /// <summary>
        /// grid activo
        /// </summary>
        public XamGrid Grid
        {
            get;
            set;
        }
        /// <summary>
        /// ejecuta acción del grid
        /// </summary>
        public bool ActionGrid
        {
            get;
            set;
        }
        /// <summary>
        /// Fija el alto de cabecera del grid para el agrupamiento
        /// </summary>
        public int GroupByHeight
        {
            get;
            set;
        }
        /// <summary>
        /// Fija el alto de cabecera del grid
        /// </summary>
        public int HeaderHeight
        {
            get;
            set;
        }
        /// <summary>
        /// habilita o deshabilita el uso de la fila para agregar registros
        /// </summary>
        public bool UseAddRowFeature
        {
            get;
            set;
        }
        /// <summary>
        /// habilita o deshabilita el uso de la opción "agregar fila al final"
        /// </summary>
        public bool UseAddRowEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Definición de sumario activo
        /// </summary>
        /// 
        public SummaryDefinitionCollection SummaryDefinitionGridActive
        {
            get;
            set;
        }
        /// <summary>
        /// indica si el usuario pude mover las columnas por el grid
        /// </summary>
        public bool AllowColumnMoving
        {
            get;
            set;
        }
        /// <summary>
        /// habilita o deshabilita el uso de los filtros en los grid manager
        /// </summary>
        public bool AllowRecordFilter
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita o deshabilita el uso de la agrupación de grid manager
        /// </summary>
        public bool AllowGroupBy
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita o deshabilita el uso de la paginación en los grid manager
        /// </summary>
        public bool AllowPagination
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita o deshabilita el uso de la ordenación en los grid manager
        /// </summary>
        public bool AllowSorting
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita o deshabilita el uso de sumarios en los grid manager
        /// </summary>
        public bool AllowSumary
        {
            get;
            set;
        }


        /// <summary>
        /// Habilita o deshabilita el uso de AlternateRows en los grid manager
        /// </summary>
        public bool AllowAlternateRows
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita o deshabilita si ela operacion que elimina es automatica o lanza evento
        /// </summary>
        public bool AutoDataCell
        {
            get;
            set;
        }

        /// <summary>
        /// Determina si las sumas se van a mostrar en la parte superior o en la inferior de cada columna
        /// </summary>
        /// 
        public GridSummaryLocation SummaryLocation
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita o deshabilita el borrado sobre el gridmanager
        /// </summary>
        public bool AllowDelete
        {
            get;
            set;
        }


        /// <summary>
        /// Mensaje de confirmación de borrado
        /// </summary>
        public string ConfirmDeleteMsg
        {
            get;
            set;
        }


        /// <summary>
        /// Establece la validación sobre los datos del grid
        /// </summary>
        public bool ValidateData
        {
            get;
            set;
        }


        /// <summary>
        /// Indica si tiene errores actualmente
        /// </summary>
        public bool HasDataError
        {
            get
            {

                if (datasource != null)
                {
                    foreach (BusinessObject g in datasource)
                    {
                        if ((g != null) && (g.PersistenceState != PersistenceStateEnum.Discarded) && (g.PersistenceState != PersistenceStateEnum.Deleted) && g.HasErrors)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// si el usuario edita la tecla supr o borrar no son efectivas
        /// </summary>
        public bool AvoidEditingKeys
        {
            get;
            set;
        }

        /// <summary>
        /// si el valor es true los datos realizados por el usuario se graban automáticamente en BBDD, si no se disponen los métodos para grabar al final con la sentencia SaveObjectsAsync
        /// </summary>
        public bool Autosave
        {
            get;
            set;
        }

        /// <summary>
        /// Indica si está en modo inserción
        /// </summary>
        public bool IsEntering
        {
            get
            {
                if (Autosave)
                    return isPersistenceStateOfSelectedObject(PersistenceStateEnum.New);

                if (datasource != null)
                {
                    foreach (BusinessObject g in datasource)
                    {
                        if (g.PersistenceState == PersistenceStateEnum.New)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Indica si está en modo borrado
        /// </summary>
        public bool IsDeleting
        {
            get
            {
                if (Autosave)
                    return isPersistenceStateOfSelectedObject(PersistenceStateEnum.Deleted);

                if (datasource != null)
                {
                    foreach (BusinessObject g in datasource)
                    {
                        if (g.PersistenceState == PersistenceStateEnum.Deleted)
                            return true;
                    }
                }
                return false;
            }

        }

        /// <summary>
        /// Indica si está en modo edición
        /// </summary>
        public bool IsEditing
        {
            get
            {
                if (Autosave)
                    return isPersistenceStateOfSelectedObject(PersistenceStateEnum.Modified);

                if (datasource != null)
                {
                    foreach (BusinessObject g in datasource)
                    {
                        if (g.PersistenceState == PersistenceStateEnum.Modified)
                            return true;
                    }
                }
                return false;
            }
        }

        public bool HasDataChanged
        {
            get
            {
                bool isNew = IsEntering;
                bool isEditing = IsEditing;
                bool isDeleting = IsDeleting;
                return isNew || isEditing || isDeleting;
            }
        }

        bool Started { get; set; }

        /// <summary>
        /// Habilita o deshabilita los mensajes de error detallados
        /// </summary>
        public bool EnableVerboseErrors
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita los estilos visuales
        /// </summary>
        public bool EnableVisualStyles
        {
            get;
            set;
        }

        /// <summary>
        /// Habilita el menú contextual en los grid manager
        /// </summary>
        /// 
        public XamContextMenu ContextMenu
        {
            get;
            set;
        }

        public bool IsOnCellActiveEditingEnabled
        {
            get;
            set;
        }

        public bool EnableRowAddingEvent
        {
            get;
            set;
        }

        public bool DisableAddingOnDuplicated { get; set; }
        public bool AllowCellEditing { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Habilita o deshabilita la reordenación de las filas del grid
        /// </summary>
        public bool AllowReordering { get; set; }
        /// <summary>
        /// Habilita o rellena el XamWebGridPager utilizado y vinculado a ese grid
        /// Usar XamWebGridPager - NumericRecordPagerStyleYellow.xaml
        /// </summary>
        public Pagination.XamWebGridPager PagerXamWebGrid
        {
            get;
            set;
        }
        /// <summary>
        /// Intervalo de paginación
        /// </summary>
        public int PageInterval
        {
            get;
            set;
        }
        /// <summary>
        /// No de registros totales
        /// </summary>
        public int TotalCount
        {
            get;
            set;
        }
        /// <summary>
        /// Registro de inicio de pagina
        /// </summary>
        public int BeginCount
        {
            get;
            set;
        }
        /// <summary>
        /// Registro final de pagina
        /// </summary>
        public int EndCount
        {
            get;
            set;
        }
        /// <summary>
        /// No de registros de paginación
        /// </summary>
        public int PageSize
        {
            get;
            set;
        }
        /// <summary>
        /// Indice de cada pagina de registros
        /// </summary>
        public int PageIndex
        {
            get;
            set;
        }


        /// <summary>
        /// Inicializa al constructor
        /// </summary>
        void init()
        {
            AvoidEditingKeys = true;
            UseAddRowFeature = true;
            AllowRecordFilter = true;
            ValidateData = true;
            Autosave = true;
            AllowAlternateRows = true;
            AllowDelete = true;
            AllowColumnMoving = true;
            UseAddRowEnd = true;
            EnableVerboseErrors = false;
            EnableVisualStyles = true;
            AllowSumary = false;
            SummaryLocation = GridSummaryLocation.None;
            IsOnCellActiveEditingEnabled = false;
            EnableRowAddingEvent = true;
            DisableAddingOnDuplicated = true;
            AllowCellEditing = false;
        }

        /// <summary>
        /// Comienza el procesado del grid
        /// </summary>
        public void Start()
        {
            // ejecutar esta petición en el dispatcher porque la propiedad Selected no está accesible en ese momento
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    Started = false;
                    //no generar automáticamente las columnas en función del contenido de la colección
                    Grid.AutoGenerateColumns = false;
                    CreateContextMenu();
                    CreateColumns();
                    //ajustar el ancho de las columnas a su contenido
                    Grid.ColumnWidth = ColumnWidth.Auto;
                    Grid.AddNewRowSettings.AllowAddNewRow = AddNewRowLocation.Top;
                    //editable por celda o por fila
                    Grid.EditingSettings.AllowEditing = AllowCellEditing ? EditingType.Cell : EditingType.Row;
                    //no editable con el ratón
                    Grid.EditingSettings.IsMouseActionEditingEnabled = MouseEditingAction.None;
                    //con la tecla F2 del teclado
                    Grid.EditingSettings.IsF2EditingEnabled = true;
                    //con la tecla enter
                    Grid.EditingSettings.IsEnterKeyEditingEnabled = true;
                    //no enumerar
                    Grid.RowSelectorSettings.EnableRowNumbering = false;
                    //visible selector de fila
                    Grid.RowSelectorSettings.Visibility = Visibility.Visible;
                    Grid.DeferredScrollingSettings.AllowDeferredScrolling = DeferredScrollingType.Default;
                    //Acción click celda---> seleccionar celda
                    Grid.SelectionSettings.CellClickAction = CellSelectionAction.SelectCell;
                    //selección de filas posibles, múltiple
                    Grid.SelectionSettings.RowSelection = Infragistics.Controls.Grids.SelectionType.Multiple;
                    //las columnas pueden fijarse mediante el indicador
                    Grid.FixedColumnSettings.AllowFixedColumns = FixedColumnType.Indicator;
                    //el indicador fija a la izquierda
                    Grid.FixedColumnSettings.FixedIndicatorDirection = FixedIndicatorDirection.Left;
                    Grid.MinimumRowHeight = DEFAULT_ROW_HEIGHT;

                    //definir color de fondo por cada dos filas
                    Grid.IsAlternateRowsEnabled = this.AllowAlternateRows;
                    //Se establece esto a true siempre y cuando queramos que el grid tenga fila de sumario
                    if (AllowSumary)
                    {
                        if (SummaryLocation == GridSummaryLocation.Top)
                            Grid.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.Top;
                        else
                            Grid.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.Bottom;

                        Grid.SummaryRowSettings.SummaryScope = SummaryScope.ChildBand;
                    }
                    else
                        Grid.SummaryRowSettings.AllowSummaryRow = SummaryRowLocation.None;

                    //Se permite mover las columnas?
                    if (AllowColumnMoving)
                        Grid.ColumnMovingSettings.AllowColumnMoving = ColumnMovingType.Indicator;
                    else
                        Grid.ColumnMovingSettings.AllowColumnMoving = ColumnMovingType.Disabled;

                    //establecer la posibilidad de añadir nuevas filas
                    if (UseAddRowFeature)
                    {
                        Grid.AddNewRowSettings.IsEnterKeyEditingEnabled = true;
                        Grid.AddNewRowSettings.AllowAddNewRow = AddNewRowLocation.Top;
                        Grid.AddNewRowSettings.IsMouseActionEditingEnabled = MouseEditingAction.None;
                        Grid.AddNewRowSettings.IsOnCellActiveEditingEnabled = true;
                    }
                    else
                    {
                        Grid.AddNewRowSettings.IsEnterKeyEditingEnabled = false;
                        Grid.AddNewRowSettings.AllowAddNewRow = AddNewRowLocation.None;
                        Grid.AddNewRowSettings.IsMouseActionEditingEnabled = MouseEditingAction.DoubleClick;
                        Grid.AddNewRowSettings.IsOnCellActiveEditingEnabled = false;
                    }

                    if (AllowGroupBy)
                        Grid.GroupBySettings.AllowGroupByArea = GroupByAreaLocation.Top;
                    else
                        Grid.GroupBySettings.AllowGroupByArea = GroupByAreaLocation.Hidden;

                    //Se permite ordenar los registros?
                    Grid.SortingSettings.AllowSorting = AllowSorting;
                    //Se permite ordenar por mas de una columna?
                    Grid.SortingSettings.AllowMultipleColumnSorting = AllowSorting;

                    Grid.EditingSettings.IsOnCellActiveEditingEnabled = this.IsOnCellActiveEditingEnabled;
                    BeginPagination();
                }
                catch (Exception ex)
                {
                    NotifyErrorsHelper.NotifyException(ex);
                    this.ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en inicio de grid manager"), InformMessageType.Error, InformMessageButton.Ok);
                }
            });
        }

        /// <summary>
        /// Establece datos a mostrar, típico proveedor
        /// </summary>
        /// <param name="typeSource">tipo del objeto a gestionar de datos</param>
        /// <param name="source">colección de los datos</param>
        public void SetSource(Type typeSource, IEnumerable source)
        {
            // ejecutar esta petición en el dispatcher porque la propiedad Selected no está accesible en ese momento
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    if (source != null)
                    {
                        clearAllRowSelectors();
                        (source as IBusinessContainer).CheckDuplicatedKeys = true;
                        (source as IBusinessContainer).CheckDuplicateds();
                        this.typeSource = typeSource.Name;
                        datasource = null;
                        this.SetEvents(false);
                        this.datasource = source;
                        traverseRowsToFixDecimals(Grid.Rows);
                        clearAllRowSelectors();
                        this.SetEvents(true);
                        CodeDescriptionViewModel.clearCache();
                    }
                }
                catch (Exception ex)
                {
                    NotifyErrorsHelper.NotifyException(ex);
                    this.ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en bind de datos"), InformMessageType.Error, InformMessageButton.Ok);
                }
            });
        }

        /// <summary>
        /// Establece datos a mostrar, tipico service concreto
        /// </summary>
        /// <param name="concreteServiceId">identificativo del servicio de cargar datos concretos suministrado en el constructor</param>
        /// <param name="source">colección de los datos</param>
        public void SetSource(string concreteServiceId, IEnumerable source)
        {
            // ejecutar esta petición en el dispatcher porque la propiedad Selected no está accesible en ese momento
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    if (source != null)
                    {
                        clearAllRowSelectors();
                        (source as IBusinessContainer).CheckDuplicatedKeys = true;
                        (source as IBusinessContainer).CheckDuplicateds();
                        this.typeSource = concreteServiceId;
                        datasource = null;
                        this.SetEvents(false);
                        this.datasource = source;
                        traverseRowsToFixDecimals(Grid.Rows);
                        clearAllRowSelectors();
                        this.SetEvents(true);
                        CodeDescriptionViewModel.clearCache();
                    }
                }
                catch (Exception ex)
                {
                    NotifyErrorsHelper.NotifyException(ex);
                    this.ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en bind de datos"), InformMessageType.Error, InformMessageButton.Ok);
                }
            });
        }

        /// <summary>
        /// Actualiza con los datos existentes en ese momento
        /// </summary>
        public void Refresh()
        {
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    if (datasource != null)
                    {
                        Grid.ExitEditMode(false);
                        setBusy(true);
                        clearAllRowSelectors();
                        Grid.ClearValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty);
                        Grid.SetValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty, datasource);
                        traverseRowsToFixDecimals(Grid.Rows);
                        clearAllRowSelectors();
                        createNavigationPages();
                        if (AllowSumary)
                        {
                            SetSummaryDefinition(this.summaryCollection);
                        }
                    }
                }
                catch (Exception ex)
                {
                    NotifyErrorsHelper.NotifyException(ex);
                    this.ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en solicitud de refresco") + "\n\n" + ex.Message, InformMessageType.Error, InformMessageButton.Ok);
                }
                finally
                {
                    setBusy(false);
                }
            });
        }

        /// <summary>
        /// Obtiene el objeto seleccionado, típicamente para saber que el objeto sobre el que está haciendo la transacción es el BO correcto
        /// </summary>
        public BusinessObject GetSelectedObject()
        {
            if (Grid != null)
            {
                if (Grid.ActiveCell != null)
                {
                    return Grid.ActiveCell.Row.Data as BusinessObject;
                }
            }
            return null;
        }
        /// <summary>
        /// Obtiene los objetos seleccionados, típicamente para saber que el objeto sobre el que está haciendo la transacción es el BO correcto cuando la seleccion es sobre mas de una fila
        /// </summary>
        public List<BusinessObject> GetAllSelectedObjects()
        {
            List<BusinessObject> selected = new List<BusinessObject>();
            if (Grid != null)
            {
                if (Grid.SelectionSettings.SelectedRows.Count > 0)
                {
                    Grid.SelectionSettings.SelectedRows.ToList().ForEach(delegate(Row row)
                    {
                        selected.Add(row.Data as BusinessObject);
                    });

                    return selected;
                }
            }
            return selected;
        }

        /// <summary>
        /// Obtiene el nombre del tipo del objeto mostrado
        /// </summary>
        public string GetNameTypeObject()
        {
            return typeSource;
        }

        /// <summary>
        /// Accede a los datos gestionados, sólo lectura, el borrado o schimbio de datos debe realizarse mediante la API específica
        /// </summary>
        public IList DataSource
        {
            get
            {
                return datasource as IList;
            }
        }

        /// <summary>
        /// confirma la información existente en el grid contra el servicio de grabado genércio concreto en el servidor
        /// </summary>
        public void Confirm(Row row)
        {
            // ejecutar esta petición en el dispatcher porque la propiedad Selected no está accesible en ese momento
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    lock (this)
                    {
                        listModifiedRows.Clear();
                        listModifiedObjects.Clear();
                        if (!(row is GroupByRow))
                        {
                            BusinessObject item = row.Data as BusinessObject;
                            if ((item.PersistenceState != PersistenceStateEnum.Removed) && (item.PersistenceState != PersistenceStateEnum.Unchanged))
                            {
                                item.CleanExternalErrors();
                                item.CleanInternalError();
                                item.CleanBrokenrules();
                                listModifiedObjects.Add(item);
                                listModifiedRows.Add(row);
                                this.setRowSelectorBusy(row);
                                if (listModifiedObjects.Count > 0)
                                {
                                    Grid.ExitEditMode(false);
                                    setBusy(true);
                                    GenericService.Begin(GenericServiceOperationId.ConfirmConcreteData.ToString(), confirmConcreteDataCallback, null, new object[] { this.typeSource, this.listModifiedObjects });
                                }
                            }
                        }
                    }
                }
                catch (FaultException ex)
                {
                    setBusy(false);
                    NotifyErrorsHelper.NotifyException(ex);
                    this.ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en solicitud de confirmación"), InformMessageType.Error, InformMessageButton.Ok);
                }
            });
        }

        /// <summary>
        /// confirma la información existente en el grid contra el servicio de grabado genérico en el servidor
        /// </summary>
        public void Confirm()
        {
            // ejecutar esta petición en el dispatcher porque la propiedad Selected no está accesible en ese momento
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    lock (this)
                    {
                        if (!ActionGrid)
                        {
                            listModifiedRows.Clear();
                            listModifiedObjects.Clear();

                            traverseRowsToConfirm(this.Grid.Rows);
                            if (listModifiedObjects.Count > 0)
                            {
                                Grid.ExitEditMode(false);                                
                                setBusy(true);
                                GenericService.Begin(GenericServiceOperationId.ConfirmConcreteData.ToString(), confirmConcreteDataCallback, null, new object[] { this.typeSource, this.listModifiedObjects });
                            }
                            else if (ConfirmDone != null)
                                ConfirmDone(null, null);
                        }
                    }
                }
                catch (FaultException ex)
                {
                    setBusy(false);
                    NotifyErrorsHelper.NotifyException(ex);
                    this.ShowMessage(Utility.Translator.Translate("GridManager"), Utility.Translator.Translate("Error en solicitud de confirmación"), InformMessageType.Error, InformMessageButton.Ok);
                }
            });
        }

        /// <summary>
        /// Recorre el arbol de filas para coger la lista de objetos a confirmar
        /// </summary>
        /// <param name="rows">lista de filas</param>
        private void traverseRowsToConfirm(RowCollection rows)
        {
            foreach (Row item in rows)
            {
                if (!(item is GroupByRow))
                {
                    BusinessObject bo = item.Data as BusinessObject;
                    if ((bo.PersistenceState != PersistenceStateEnum.Removed) && 
                        (bo.PersistenceState != PersistenceStateEnum.Unchanged) &&
                        !bo.IsDuplicated
                        )
                    {
                        bo.CleanExternalErrors();
                        bo.CleanInternalError();
                        bo.CleanBrokenrules();
                        bo.CurrentHashCode = bo.GetHashCode();
                        listModifiedObjects.Add(bo);
                        listModifiedRows.Add(item);
                        this.setRowSelectorBusy(item);
                    }
                }
                else
                {
                    traverseRowsToConfirm((item as GroupByRow).Rows);
                }
            }
        }

        /// <summary>
        /// corrige los datos decimales por el problema internacional del ámbito del documento actual
        /// </summary>
        /// <param name="rows">colección de la filas</param>
        private void traverseRowsToFixDecimals(RowCollection rows)
        {
            foreach (Row item in rows)
            {
                if (!(item is GroupByRow))
                {
                    foreach (Cell cell in item.Cells)
                    {
                        if (((cell.Column).Tag as ColumnDefinition).IsDecimal)
                        {
                            //decimales
                            cell.IsActive = true;
                            Grid.EnterEditMode();
                            Grid.ExitEditMode(false);
                        }
                    }
                }
                else
                {
                    traverseRowsToFixDecimals((item as GroupByRow).Rows);
                }
            }
        }
    }
}
