using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Util;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using Infragistics;
using Infragistics.Controls.Menus;
using Infragistics.Documents.Excel;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Zalvovex.BrickControl.Presentation.GridManager
{
    /// <summary>
    /// Administrador para utilizar con el XamGrid de Infragistics.
    /// </summary>
    public partial class GridManager
    { 
        #region Propiedades

        public void CreateContextMenu()
        {


            var contextMenuManager = new ContextMenuManager
            {
                OpenMode=OpenMode.RightClick,
                ModifierKeys = ModifierKeys.None,
               
            };
            ContextMenuService.SetManager(Grid, contextMenuManager);


            ContextMenu = new XamContextMenu { };
            ContextMenu.Opening += new EventHandler<OpeningEventArgs>(xamWebContextMenu_Opening);

            contextMenuManager.ContextMenu = ContextMenu;


            var icon = new Image();

            XamMenuItem item = new XamMenuItem()
            {
                Header = Utility.Translator.Translate("Opciones"),
                Name = MENU_ITEM_OPCIONES,


            };

            XamMenuItem itemExportExcel = new XamMenuItem()
            {
                Header = Utility.Translator.Translate("Exportar a excel..."),
                Name = MENU_ITEM_EXPORTAR_EXCEL,

            };
            itemExportExcel.Click += new EventHandler(this.xamWebMenuItem_Click);

            ContextMenu.Items.Add(item);
            item.Items.Add(itemExportExcel);
            if (AllowDelete && !IsReadOnly)
            {
                XamMenuItem itemDelete = new XamMenuItem()
                {
                    Header = Utility.Translator.Translate("Eliminar"),
                    Name = MENU_ITEM_DELETE,


                };

                itemDelete.Click += new EventHandler(this.xamWebMenuItem_Click);

                ContextMenu.Items.Add(itemDelete);
            }

            if (this.EndCreateContextMenu != null)
                this.EndCreateContextMenu(ContextMenu, null);
        }

        void xamWebContextMenu_Opening(object sender, OpeningEventArgs e)
        {
            try
            {
                XamContextMenu contextMenu = sender as XamContextMenu;
                if (contextMenu != null && contextMenu.Items != null && contextMenu.Items.Count > 1)
                {
                    // Ocultar el segundo item en modo solo lectura
                    var item1 = contextMenu.Items[1] as XamMenuItem;
                    item1.Visibility = this.IsReadOnly ? Visibility.Collapsed : Visibility.Visible;
                }

            }
            catch (Exception err)
            {
                NotifyErrorsHelper.NotifyException(err);
            }
        }

        /// <summary>
        /// Handler del click particular de cada item del menu contextual.
        /// </summary>
        void xamWebMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    switch ((sender as XamMenuItem).Name)
                    {

                        case GridManager.MENU_ITEM_EXPORTAR_EXCEL:
                            doExportExcel();
                            break;
                        case GridManager.MENU_ITEM_DELETE:
                            this.Delete();
                            break;
                        case GridManager.MENU_ITEM_UP:
                            ActiveRowMoveUp();
                            break;
                        case GridManager.MENU_ITEM_DOWN:
                            this.ActiveRowMoveDown();
                            break;

                    }
                }

            }
            catch (Exception err)
            {
                NotifyErrorsHelper.NotifyException(err);
            }
        }
        public void ActiveRowMoveUp()
        {
            var rb = this.Grid.ActiveCell.Row;
            if (rb != null)
            {
                var b = rb.Data as Zalvovex.Renrerix.Core.BusinessObject;
                if (b.isMovable())
                {
                    var list = this.datasource as IList;

                    int idx = list.IndexOf(b);
                    if (idx > 0)
                    {
                        var b2 = list[idx - 1] as Zalvovex.Renrerix.Core.BusinessObject;
                        if ((b2 != null) && (b2.isMovable()))
                        {
                            list.RemoveAt(idx);
                            list.Insert(idx - 1, b);
                            this.Grid.ActiveItem = b;
                            this.Grid.Rows[idx-1].IsSelected = true;
                            this.setRowSelector(this.Grid.Rows[idx-1]);
                            if (this.AfterReordering != null)
                                this.AfterReordering(this.Grid, new AfterReorderingEventArgs(Grid.Rows[idx - 1], idx-1));
                        }
                    }
                    
                }
            }
        }

        public void ActiveRowMoveDown()
        {
            var rb = this.Grid.ActiveCell.Row;
            if (rb != null)
            {
                var b = rb.Data as Zalvovex.Renrerix.Core.BusinessObject;
                if (b.isMovable())
                {
                    // Cambiar el item
                    var list = this.datasource as IList;
                    
                    int idx = list.IndexOf(b);
                    var b2 = idx < list.Count - 1 ? list[idx + 1] as Zalvovex.Renrerix.Core.BusinessObject : null;
                    if ((b2 != null) && (b2.isMovable()))
                    {

                        (this.datasource as Zalvovex.Renrerix.Core.IBusinessContainer).CheckDuplicatedKeys = false;
                        list.Insert(idx + 2, b);
                        list.RemoveAt(idx);
                        this.Grid.ActiveItem = b;
                        this.Grid.Rows[idx + 1].IsSelected = true;


                        this.setRowSelector(this.Grid.Rows[idx + 1]);
                        (this.datasource as Zalvovex.Renrerix.Core.IBusinessContainer).CheckDuplicatedKeys = true;


                        if (this.AfterReordering != null)
                            this.AfterReordering(this.Grid, new AfterReorderingEventArgs(Grid.Rows[idx + 1],idx+1));
                    }
                }
            }
        }

        /// <summary>
        /// Exportar a excel.
        /// </summary>
        public void ExportExcel()
        {
            doExportExcel();
        }

        private void doExportExcel()
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog { Filter = "Excel files|*.xls", DefaultExt = "xls" };

                if (dlg.ShowDialog() == true)
                {

                    //construir el estilo del header
                    Workbook wb = new Workbook();
                    var sheet = wb.Worksheets.Add("Data Sheet");
                    sheet.DefaultRowHeight = 360;

                    var headerStyle = new WorksheetCellFormatSettings();
                    headerStyle.FillPattern = Infragistics.Documents.Excel.FillPatternStyle.Solid;
                    headerStyle.BottomBorderStyle = Infragistics.Documents.Excel.CellBorderLineStyle.Thin;
                    headerStyle.BottomBorderColor = Colors.Black;
                    headerStyle.Font = new WorkbookFontSettings() { Bold = ExcelDefaultableBoolean.True };

                    var exporter = new XamGridExcelExporter { ExcludeGroupBy = true, ExportLayoutSettings = { HeaderRowCellFormat = headerStyle } };
                    exporter.HeaderCellExporting += new EventHandler<XamGridExcelExporterCellExportingEventArgs>(ExcelExporter_HeaderCellExporting);
                    exporter.CellExporting += new EventHandler<XamGridExcelExporterCellExportingEventArgs>(ExcelExporter_CellExporting);
                    exporter.ExportEnded += new EventHandler<EventArgs>(ExcelExporter_ExportEnded);
                    exporter.Export(Grid, wb);

                    using (var stream = dlg.OpenFile())
                    {
                        wb.Save(stream);
                        stream.Close();
                    }
                }

            }
            catch (Exception err)
            {
                NotifyErrorsHelper.NotifyException(err);
            }
        }

        /// <summary>
        /// Processa las columnas que tienen definidos anchos explicitos
        /// </summary>
        void ExcelExporter_HeaderCellExporting(object sender, XamGridExcelExporterCellExportingEventArgs e)
        {
            try
            {
                // llevar el ancho a la celda
                if (e.Column.Width.HasValue)
                {
                    var colDef = e.Column.Tag as ColumnDefinition;
                    if (colDef != null)
                    {
                        e.ExportObject = colDef.ColumnCaption;
                    }
                    e.WorksheetCell.Worksheet.Columns[e.WorksheetCell.ColumnIndex].Width = Convert.ToInt32(e.Column.Width.Value.Value * 40);
                }
            }
            catch (Exception err)
            {
                NotifyErrorsHelper.NotifyException(err);
            }
        }


        /// <summary>
        /// Procesa el background de las celdas que tienen proviene de una columna color.
        /// </summary>
        void ExcelExporter_CellExporting(object sender, XamGridExcelExporterCellExportingEventArgs e)
        {
            try
            {

                e.CellFormat.ShrinkToFit = ExcelDefaultableBoolean.False;
                e.CellFormat.WrapText = ExcelDefaultableBoolean.False;
                var colDef = e.Column.Tag as ColumnDefinition;
                if (colDef != null)
                {
                    if (colDef.ColumnType == ColumnDefinition.ColumnTypes.Color)
                    {
                        try
                        {
                            // Background de celda
                            var colorStr = Convert.ToString(e.ExportObject);
                            e.ExportObject = string.Empty;
                            e.CellFormat.Fill = CellFill.CreateSolidFill(new WorkbookColorInfo((Color)ColorConverter.ConvertFromString(colorStr)));

                        }
                        catch // Convert exception
                        {
                            e.ExportObject = string.Empty;
                            e.CellFormat.Fill = CellFill.CreateSolidFill(new WorkbookColorInfo(Colors.White));
                        }

                    }

                    if (colDef.ColumnType == ColumnDefinition.ColumnTypes.Image)
                    {
                        try
                        {
                            // Imagenes
                            var cell = e.WorksheetCell;
                            var sheet = cell.Worksheet;
                            var bottomRight = sheet.Rows[cell.RowIndex + 1].Cells[cell.ColumnIndex + 1];

                            var img = new WorksheetImage(
                                new BitmapImage(new Uri(Convert.ToString(e.ExportObject), UriKind.Relative))
                                {
                                    CreateOptions = BitmapCreateOptions.None
                                },
                                new PngImageEncoder(), new List<EncodingProperty>());
                            img.TopLeftCornerCell = cell;
                            img.BottomRightCornerCell = bottomRight;
                            img.SetBoundsInTwips(sheet, new Rect(new Point(cell.GetBoundsInTwips().X, cell.GetBoundsInTwips().Y), new Size(360, 360)));
                            sheet.Shapes.Add(img);
                            e.ExportObject = string.Empty;

                        }
                        catch
                        {
                        }
                    }


                    if (colDef.ColumnType == ColumnDefinition.ColumnTypes.TextSearch)
                    {
                        try
                        {
                            // Exportacion una celda con captura por busqueda
                            // trae el campo Description de la entidad
                            if (colDef.Description != null)
                            {
                                e.ExportObject = e.Row.Data.GetType().GetProperty(colDef.Description).GetValue(e.Row.Data, null);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception err)
            {
                NotifyErrorsHelper.NotifyException(err);
            }
        }

        /// <summary>
        /// Manejador del evento terminacion del export
        /// </summary>
        void ExcelExporter_ExportEnded(object sender, EventArgs e)
        {
            ShowMessage(Utility.Translator.Translate("Información"),
                        Utility.Translator.Translate("¡Exportación completa!"), Zalvovex.BrickControl.Util.Constantes.InformMessageType.Information, Zalvovex.BrickControl.Util.Constantes.InformMessageButton.Ok);
        }


        #endregion

        #region Configuracion de filtros de columnas

        /// <summary>
        /// Agrega los operadores a las columnas de cada colLayout del grilla.
        /// Se usa principalmente para agregar los operadores a un colLayout que es expandido en tiempo
        /// de ejecucion.
        /// </summary>
        private void addRowFilterOperands()
        {
            foreach (ColumnLayout layout in Grid.ColumnLayouts)
            {
                foreach (Column column in layout.Columns.DataColumns)
                {
                    addRowFilterOperands(column);
                }
                addRowFilterOperands(layout.Columns.ColumnLayouts);
            }
        }

        /// <summary>
        /// Agrega los operadores a las columnas de cada colLayout del grilla.
        /// Se usa principalmente para agregar los operadores a un colLayout que es expandido en tiempo
        /// de ejecucion.
        /// </summary>
        private void addRowFilterOperands(ReadOnlyKeyedColumnBaseCollection<ColumnLayout> columnLayoutCollection)
        {

            foreach (ColumnLayout layout in columnLayoutCollection)
            {
                foreach (Column column in layout.Columns.DataColumns)
                {
                    addRowFilterOperands(column);
                }
            }

        }

        /// <summary>
        /// Establece el conjuno de operadores (filtros) que se aplicaran a la columnas de acuerdo al tipo de datos.
        /// </summary>
        /// <param name="column">Columna de datos</param>
        private void addRowFilterOperands(Column column)
        {

            
            FilterColumnSettings columnSettings = column.FilterColumnSettings;

            columnSettings.RowFilterOperands.Clear();

            var colDef = column.Tag as ColumnDefinition;

            switch (colDef.ColumnType)
            {
                case ColumnDefinition.ColumnTypes.Text:
                    {
                        FilterOperand fo = new EqualsOperand();
                        fo.DisplayName = FILTER_EQUALS;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new NotEqualsOperand();
                        fo.DisplayName = FILTER_NOT_EQUALS;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new StartsWithOperand();
                        fo.DisplayName = FILTER_START_SWITH;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new ContainsOperand();
                        fo.DisplayName = FILTER_CONTAINS;
                        columnSettings.RowFilterOperands.Add(fo);
                        try
                        {
                            columnSettings.FilteringOperand = fo;
                        }
                        catch
                        {
                        }

                        fo = new EndsWithOperand();
                        fo.DisplayName = FILTER_ENDS_WITH;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new DoesNotContainOperand();
                        fo.DisplayName = FILTER_DOES_NOT_CONTAIN;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new DoesNotStartWithOperand();
                        fo.DisplayName = FILTER_DOES_NOT_STARTS_WITH;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new DoesNotEndWithOperand();
                        fo.DisplayName = FILTER_DOES_NOT_ENDS_WITH;
                        columnSettings.RowFilterOperands.Add(fo);

                        break;
                    }
                case ColumnDefinition.ColumnTypes.Date:
                case ColumnDefinition.ColumnTypes.Decimal:
                case ColumnDefinition.ColumnTypes.Integer:
                    {
                        FilterOperand fo = new EqualsOperand();
                        fo.DisplayName = FILTER_EQUALS;
                        columnSettings.RowFilterOperands.Add(fo);
                        try
                        {
                            columnSettings.FilteringOperand = fo;
                        }
                        catch
                        {
                        }

                        fo = new NotEqualsOperand();
                        fo.DisplayName = FILTER_NOT_EQUALS;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new GreaterThanOperand();
                        fo.DisplayName = FILTER_GREATER_THAN;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new GreaterThanOrEqualOperand();
                        fo.DisplayName = FILTER_GREATER_THAN_OR_EQUAL;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new LessThanOperand();
                        fo.DisplayName = FILTER_LESS_THAN;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new LessThanOrEqualOperand();
                        fo.DisplayName = FILTER_LESS_THAN_OR_EQUAL;
                        columnSettings.RowFilterOperands.Add(fo);

                        break;
                    }
                case ColumnDefinition.ColumnTypes.ComboBox:
                case ColumnDefinition.ColumnTypes.ComboBoxAndButton:
                case ColumnDefinition.ColumnTypes.TextSearch:
                    {
                        FilterOperand fo = new EqualsOperand();
                        fo.DisplayName = FILTER_EQUALS;
                        columnSettings.RowFilterOperands.Add(fo);

                        fo = new NotEqualsOperand();
                        fo.DisplayName = FILTER_NOT_EQUALS;
                        columnSettings.RowFilterOperands.Add(fo);

                        break;
                    }

            }
        }

        #endregion

        /// <summary>
        /// Obtiene la definicion de una columna; si no existe retorna nulo.
        /// </summary>
        public ColumnDefinition getColumnDefinition(string columnName, string parentLayout, string layout)
        {
            ColumnKey columnKey = new ColumnKey(columnName, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                return this.diccColDef[columnKey];
            }

            return null;
        }

        /// <summary>
        /// Creacion de columnas texto.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="maxLength">Longuitud maxima del campo dentro de la columna</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, int maxLength, int width)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate( header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.MaxLength = maxLength;
            defColumn.Width = width;
            defColumn.TextAlignment = TextAlignment.Left;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.Text;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }

        /// <summary>
        /// Creacion de columnas texto.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="maxLength">Longuitud maxima del campo dentro de la columna</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, int maxLength, int width, HorizontalAlignment horizontalAlignment)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.MaxLength = maxLength;
            defColumn.Width = width;
            defColumn.HorizontalAlignment = horizontalAlignment;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.Text;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }

        /// <summary>
        /// Creacion de columnas de textos multilineas.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="maxLength">Longuitud maxima del campo dentro de la columna</param>
        /// <param name="maxWidth">Ancho de la columna</param>
        public ColumnDefinition addLargeTextColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, int maxLength, int maxWidth)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.MaxLength = maxLength;
            defColumn.MaxWidth = maxWidth;
            defColumn.TextAlignment = TextAlignment.Left;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.LargeText;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }
        /// <summary>
        /// Creacion de columnas de HyperLink.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addHyperLinkColumn(string name, string parentLayout, string layout, string header, string hyperLinkType, bool isKey, bool isReadOnly, int maxLength, int width, bool autosize = true)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.MaxLength = maxLength;
            defColumn.Width = width;
            defColumn.HyperLinkType = hyperLinkType;  
            defColumn.TextAlignment = TextAlignment.Left;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.HyperLink;
            defColumn.AutoSize = autosize;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }
        /// <summary>
        /// Creacion de columnas de textos multilineas.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="maxLength">Longuitud maxima del campo dentro de la columna</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addColumnTextMultiLine(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, int maxLength, int width)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.MaxLength = maxLength;
            defColumn.Width = width;
            defColumn.TextAlignment = TextAlignment.Left;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.MultiLine;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }

        /// <summary>
        /// Creacion de columnas de tipo textbox y al final un boton de busqueda.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="searchType">Conjunto de caracteres que el columna valida para establecer los caracteres permitidos.</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="width">Ancho de la columna</param>
        /// <param name="description">Propiedad desde de la cual se tomara el texto a mostrar en el combo.</param>
        public ColumnDefinition addTextSearchColumn(string name, string parentLayout, string layout, string header, string searchType, bool isKey, bool isReadOnly, int width, string description = null)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.Description = description;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.SearchType = searchType;
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.ImageSource = "/SolnoRen;component/Imagenes/General/lupaNegro.png";
            defColumn.Width = width;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.TextSearch;

            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }

            return defColumn;
        }



        /// <summary>
        /// Creacion de columnas de numeros enteros.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="maxLength">Longuitud maxima del campo dentro de la columna</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addNumericColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, int maxLength, int width)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.MaxLength = maxLength;
            defColumn.Width = width;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.Integer;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }

        /// <summary>
        /// Creacion de columnas de numeros decimales.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="precision">Cantidad de decimales a mostrar dentro de la columna</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addDecimalColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, bool isSummary, int integerPart, int precision, int width)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.MaxLength = integerPart;
            defColumn.Width = width;
            defColumn.Presicion = precision;
            defColumn.IsSummary = isSummary;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.Decimal;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }

        /// <summary>
        /// Creacion de columnas de texto de tipo fecha.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="isKey">Boolean para saber si es key o no</param>
        /// <param name="isReadOnly">Boolean para saber si es readonly o no</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addDateColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, int width)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.IsKeyColumn = isKey;
            defColumn.IsReadOnly = isReadOnly;
            defColumn.Width = width;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.Date;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }

        /// <summary>
        /// Creacion de columnas de imagenes.
        /// </summary>
        /// <param name="name">Nombre de la columna</param>
        /// <param name="parentLayout">Nombre del layout padre</param>
        /// <param name="layout">Nombre del layout</param>
        /// <param name="header">Nombre caption del header</param>
        /// <param name="width">Ancho de la columna</param>
        public ColumnDefinition addImageColumn(string name, string parentLayout, string layout, string header, int width)
        {
            ColumnDefinition defColumn = new ColumnDefinition();
            defColumn.Name = name;
            defColumn.ParentLayout = parentLayout;
            defColumn.Layout = layout;
            defColumn.ColumnCaption = Utility.Translator.Translate(header);
            defColumn.Width = width;
            defColumn.MaxWidth = width;
            defColumn.MinWidth = width;
            defColumn.ImageHeight = DEFAULT_ROW_HEIGHT;
            defColumn.ImageWidth = DEFAULT_ROW_HEIGHT;
            defColumn.ColumnType = ColumnDefinition.ColumnTypes.Image;
            defColumn.IsReadOnly = true;
            ColumnKey columnKey = new ColumnKey(name, parentLayout, layout);
            if (this.diccColDef.ContainsKey(columnKey))
            {
                throw new GridManagerColumnaDuplicada();
            }
            else
            {
                this.diccColDef.Add(columnKey, defColumn);
            }
            return defColumn;
        }


    }
}
