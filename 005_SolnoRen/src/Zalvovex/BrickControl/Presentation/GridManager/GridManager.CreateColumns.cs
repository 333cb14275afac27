/*
 * Column definitions are built by the public add methods and stored in the shared diccColDef
 * registry. Each definition is keyed by its name, parent layout and layout, and a second matching
 * key throws GridManagerColumnaDuplicada. Later, CreateColumns rebuilds the grid from that
 * registry. For each entry, CreateTemplateColumn picks the templates from the ColumnType, and the
 * entry is placed at the root, in a ColumnLayout, or in a layout nested under another one. The add
 * calls must therefore come before CreateColumns, and ClearColumns empties both the registry and
 * the grid.
 */
namespace Zalvovex.BrickControl.Presentation.GridManager
{
    using Infragistics.Controls.Grids;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics;

    public partial class GridManager
    {
        /// <summary>
        /// Registers a read-only image column at a fixed width, because Width, MaxWidth and
        /// MinWidth all get the same value. The image is sized to DEFAULT_ROW_HEIGHT in both
        /// directions, so it matches the row height rather than the column width. The caption is
        /// translated here, when the definition is registered.
        /// </summary>
        public ColumnDefinition addImageColumn(string name, string parentLayout, string layout, string header, int width, string imageTooltip)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.MaxWidth = width;
            columnDefinition.MinWidth = width;
            // Both image dimensions use DEFAULT_ROW_HEIGHT, so the image stays square whatever
            // width is passed.
            columnDefinition.ImageHeight = DEFAULT_ROW_HEIGHT;
            columnDefinition.ImageWidth = DEFAULT_ROW_HEIGHT;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Image;
            columnDefinition.IsReadOnly = true;
            columnDefinition.ImageToolTip = imageTooltip;

            // The registration pattern shared by every add method: build the triple key, reject a
            // key that is already present, then store it. Nothing is added when the exception is
            // thrown, so a failed call leaves the registry unchanged.
            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            // The same instance stored in the registry is returned, so a caller can set further
            // properties before CreateColumns reads it.
            return columnDefinition;
        }

        /// <summary>
        /// Works like the first image overload, but the image is sized to the column width instead
        /// of the row height. It also carries the hyperlink and stretch flags. With isStretch set
        /// and a positive width, CreateTemplateColumn later widens the grid column by 5, so a width
        /// of 20 gives a 25-unit column around a 20-by-20 image.
        /// </summary>
        public ColumnDefinition addImageColumn(string name, string parentLayout, string layout, string header, int width, string imageTooltip, bool isHyperlink, bool isStretch)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.MaxWidth = width;
            columnDefinition.MinWidth = width;
            // The image takes the column width in both directions, so a width of 32 gives a
            // 32-by-32 image.
            columnDefinition.ImageHeight = width;
            columnDefinition.ImageWidth = width;
            // IsStretch is only acted on in the Image branch of CreateTemplateColumn, and only
            // when Width is greater than zero.
            columnDefinition.IsStretch = isStretch;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Image;
            columnDefinition.IsReadOnly = true;
            columnDefinition.ImageToolTip = imageTooltip;
            columnDefinition.IsHyperlink = isHyperlink;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Takes the image height and width separately from the column width, so the image can be
        /// smaller or non-square inside a fixed-width column. Unlike the first two overloads it
        /// neither sets IsReadOnly nor a tooltip. The Image branch of CreateTemplateColumn makes
        /// the column read-only anyway.
        /// </summary>
        public ColumnDefinition addImageColumn(string name, string parentLayout, string layout, string header, int width, int imageheight, int imagewidth)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.MaxWidth = width;
            columnDefinition.MinWidth = width;
            columnDefinition.ImageHeight = imageheight;
            columnDefinition.ImageWidth = imagewidth;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Image;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Same as the previous overload, with an image tooltip added; read-only is again left to
        /// the Image branch of CreateTemplateColumn.
        /// </summary>
        public ColumnDefinition addImageColumn(string name, string parentLayout, string layout, string header, int width, int imageheight, int imagewidth, string imageTooltip)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.MaxWidth = width;
            columnDefinition.MinWidth = width;
            columnDefinition.ImageHeight = imageheight;
            columnDefinition.ImageWidth = imagewidth;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Image;
            columnDefinition.ImageToolTip = imageTooltip;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a fixed-width column of the HorizontalBulletGraph type. CreateTemplateColumn
        /// renders it read-only, centred and not filterable, with only an item template.
        /// </summary>
        public ColumnDefinition addHorizontalBulletGraph(string name, string parentLayout, string layout, string header, int width)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.MaxWidth = width;
            columnDefinition.MinWidth = width;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.HorizontalBulletGraph;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a fixed-width checkbox column. isReadOnly is copied through, and
        /// CreateTemplateColumn uses one checkbox template for both display and editing.
        /// </summary>
        public ColumnDefinition addCheckColumn(string name, string parentLayout, string layout, string header, bool isReadOnly, int width)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.IsReadOnly = isReadOnly;
            columnDefinition.Width = width;
            columnDefinition.MaxWidth = width;
            columnDefinition.MinWidth = width;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.CheckBox;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a combo box column whose items are the given key/value pairs. The items are
        /// not copied: the definition holds the same collection reference that is passed in.
        /// CreateTemplateColumn later hands that collection to setItemsComboBox under this column's
        /// triple key.
        /// </summary>
        public ColumnDefinition addComboBoxColumn(string name, string parentLayout, string layout, string header, ObservableCollection<KeyValuePair<object, object>> items, int width, TextAlignment alignment)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            // TextAlignment, not HorizontalAlignment, drives the cell alignment in the ComboBox
            // branch of CreateTemplateColumn. Left, Right and Center map across, while Justify
            // matches no case and keeps the column default.
            columnDefinition.TextAlignment = alignment;
            // The ComboBox branch of CreateTemplateColumn does not read this value; it derives the
            // alignment from TextAlignment instead.
            columnDefinition.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            columnDefinition.ComboBoxItems = items;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.ComboBox;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a column that shows the selected item as text and edits through a combo box
        /// plus a button. The button image comes from imgSrc. Width is set without MinWidth or
        /// MaxWidth, so the width is not pinned. The editor template is only attached when the
        /// column is not read-only.
        /// </summary>
        public ColumnDefinition addComboBoxAndButtonColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, ObservableCollection<KeyValuePair<object, object>> items, string imgSrc, int width, string focused)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.ComboBoxItems = items;
            columnDefinition.ImageSource = imgSrc;
            columnDefinition.IsKeyColumn = isKey;
            columnDefinition.IsReadOnly = isReadOnly;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.ComboBoxAndButton;
            // The focused string is stored unchanged on the definition; nothing in this file reads
            // it.
            columnDefinition.Focused = focused;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a fixed-width colour column. CreateTemplateColumn gives it only an item
        /// template and turns filtering off.
        /// </summary>
        public ColumnDefinition addColorColumn(string name, string parentLayout, string layout, string header, int width)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.MaxWidth = width;
            columnDefinition.MinWidth = width;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Color;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a password column with a length limit. CreateTemplateColumn builds the same
        /// password template twice, with the flag false for display and true for editing. The
        /// editor is added only when the column is editable.
        /// </summary>
        public ColumnDefinition addPasswordColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, int maxLength, int width)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.IsKeyColumn = isKey;
            columnDefinition.IsReadOnly = isReadOnly;
            // MaxLength is stored unchanged; no range check is made here, so zero or negative
            // values pass through to the templates.
            columnDefinition.MaxLength = maxLength;
            columnDefinition.Width = width;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Password;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a text column whose editor adds a button showing imgSrcButton. The display
        /// side uses the plain text block template, and filtering is turned off for this column
        /// type.
        /// </summary>
        public ColumnDefinition addTextButtonColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, string imgSrcButton, int maxLength, int width)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.Width = width;
            columnDefinition.ImageSource = imgSrcButton;
            columnDefinition.IsKeyColumn = isKey;
            columnDefinition.IsReadOnly = isReadOnly;
            columnDefinition.MaxLength = maxLength;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.TextAndButton;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a decimal column with a button editor. Together, the integer digits and the
        /// decimal places may not exceed 15. The integer digit count is stored in MaxLength and the
        /// decimal places in Presicion. isSummary is stored on the definition for later use.
        /// </summary>
        public ColumnDefinition addDecimalButtonColumn(string name, string parentLayout, string layout, string header, bool isKey, bool isReadOnly, bool isSummary, string imgSrcButton, int integerPart, int precision, int width)
        {
            // Rejects the definition before anything is built or registered. For example, 12 + 3 =
            // 15 is accepted, while 12 + 4 = 16 throws GridManagerInvalidNumber.
            if (integerPart + precision > 15)
            {
                throw new GridManagerInvalidNumber();
            }

            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.ImageSource = imgSrcButton;
            columnDefinition.IsKeyColumn = isKey;
            columnDefinition.IsReadOnly = isReadOnly;
            // MaxLength holds only the integer part here, not the total length; the decimal places
            // go in Presicion.
            columnDefinition.MaxLength = integerPart;
            columnDefinition.Width = width;
            columnDefinition.Presicion = precision;
            columnDefinition.IsSummary = isSummary;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.DecimalAndButton;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Registers a button column without a caption of its own. CreateTemplateColumn turns
        /// Button types into an UnboundColumn, so this column is not bound to a data field.
        /// </summary>
        public ColumnDefinition addButtonColumn(string name, string parentLayout, string layout, string header, bool isReadOnly, int width)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.IsReadOnly = isReadOnly;
            columnDefinition.Width = width;
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Button;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Same as the previous overload, plus a button caption. The caption is passed through the
        /// translator here, separately from the header.
        /// </summary>
        public ColumnDefinition addButtonColumn(string name, string parentLayout, string layout, string header, string buttonCaption, bool isReadOnly, int width)
        {
            ColumnDefinition columnDefinition = new ColumnDefinition();
            columnDefinition.Name = name;
            columnDefinition.ParentLayout = parentLayout;
            columnDefinition.Layout = layout;
            columnDefinition.ColumnCaption = Utility.Translator.Translate(header);
            columnDefinition.IsReadOnly = isReadOnly;
            columnDefinition.Width = width;
            columnDefinition.CaptionButton = Utility.Translator.Translate(buttonCaption);
            columnDefinition.ColumnType = ColumnDefinition.ColumnTypes.Button;

            ColumnKey key = new ColumnKey(name, parentLayout, layout);
            if (diccColDef.ContainsKey(key))
            { 
                throw new GridManagerColumnaDuplicada();
            }
            diccColDef.Add(key, columnDefinition);

            return columnDefinition;
        }

        /// <summary>
        /// Rebuilds every grid column and layout from diccColDef. The old columns, ItemsSource and
        /// summaries are removed first. Each definition then goes to the root, a top-level layout
        /// or a nested layout. Columns are added in the registry's enumeration order, and a nested
        /// layout needs its parent layout created by an earlier entry.
        /// </summary>
        private void CreateColumns()
        {
            Grid.Columns.Clear();

            // Per the existing comment, ItemsSource is cleared before the columns are rebuilt; the
            // caller has to set it again afterwards.
            Grid.ClearValue(Infragistics.Controls.Grids.XamGrid.ItemsSourceProperty); // Limpio el ItemsSource para evitar bugs de Infragastics

            // Both summary collections are emptied before the loop, because the loop may call
            // addSummary again for every column when AllowSumary is set.
            Grid.SummaryRowSettings.SummaryDefinitionCollection.Clear(); //Limpio la coleccion de Summary a regenerar (Por un error en el Total)
            summaryCollection.Clear();

            // Maps each layout created in this pass to its ColumnLayout. Top-level layouts are
            // stored under their plain name and nested ones under buildKey(parent, layout).
            // Because the map is local, it starts empty on every rebuild.
            Dictionary<string, ColumnLayout> dictColumnLayouts = new Dictionary<string, ColumnLayout>();
            foreach (KeyValuePair<ColumnKey, ColumnDefinition> par in this.diccColDef)
            {
                ColumnDefinition columnDefinition = par.Value;
                // CreateTemplateColumn can also register combo items and a summary for the column,
                // so those side effects happen once per definition on each rebuild.
                ColumnBase column = CreateTemplateColumn(columnDefinition);
                // The definition is kept in Tag so code working with the grid column can reach its
                // ColumnDefinition.
                column.Tag = par.Value;

                string parentLayout = par.Key.ParentLayout;
                string layout = par.Key.Layout;

                // Columns with these five keys are still created and placed, but start collapsed
                // whatever their definition says. Column.Key equals the definition Name in every
                // branch of CreateTemplateColumn.
                if (column.Key == "Incoterm" || column.Key == "EntregaParcialDescripcion" || column.Key == "Lote" || column.Key == "Ubicacion" || column.Key == "Referencia1")
                    column.Visibility = System.Windows.Visibility.Collapsed;

                // Both layout names empty means a root column of the grid. The comparison is with
                // string.Empty, so a null layout name does not count as empty and falls through to
                // the layout branches.
                if (parentLayout == string.Empty && layout == string.Empty)
                {
                    Grid.Columns.Add(column);
                }
                else
                {
                    // Top-level layout: the first column that names it creates the ColumnLayout
                    // and adds it to Grid.ColumnLayouts. Later columns with the same layout name
                    // reuse the stored instance.
                    if (parentLayout == string.Empty && layout != string.Empty)
                    {
                        if (dictColumnLayouts.ContainsKey(layout))
                        {
                            dictColumnLayouts[layout].Columns.Add(column);
                        }
                        else
                        {
                            // The layout's Key is the plain layout name, matching the key it is
                            // stored under in dictColumnLayouts.
                            ColumnLayout cellLayout = new ColumnLayout();
                            cellLayout.Key = layout;
                            Grid.ColumnLayouts.Add(cellLayout);
                            dictColumnLayouts.Add(layout, cellLayout);

                            cellLayout.Columns.Add(column);
                        }
                    }
                    else
                    {
                        // Nested layout, stored under the composite key. For example, parent
                        // "Orders" with layout "Lines" is stored as "Orders|Lines", so a layout
                        // called "Lines" under another parent stays separate.
                        if (dictColumnLayouts.ContainsKey(buildKey(parentLayout, layout)))
                        {
                            dictColumnLayouts[buildKey(parentLayout, layout)].Columns.Add(column);
                        }
                        else
                        {
                            // The child layout's Key is only the plain layout name; the composite
                            // key is used only inside dictColumnLayouts.
                            ColumnLayout childLayout = new ColumnLayout();
                            childLayout.Key = layout;

                            // The parent is looked up by its plain name, so only a top-level
                            // layout can act as a parent, which limits nesting to two levels. If
                            // no earlier entry created that layout, the indexer throws
                            // KeyNotFoundException.
                            dictColumnLayouts[parentLayout].Columns.Add(childLayout);
                            dictColumnLayouts.Add(buildKey(parentLayout, layout), childLayout);

                            // The nested layout is attached to its parent before the first column
                            // goes in, and later columns for the same pair are added to this
                            // stored instance.
                            childLayout.Columns.Add(column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the composite map key used for nested layouts, with "|" as the separator. For
        /// example, ("A", "B") gives "A|B". Names that contain "|" themselves can produce the same
        /// key for different pairs.
        /// </summary>
        private string buildKey(string parent, string child)
        {
            return parent + "|" + child;
        }

        /// <summary>
        /// Resets the grid to no columns. The group-by columns, the registry, the summary
        /// definitions, the columns and the layouts are all cleared. Because diccColDef is emptied,
        /// names registered earlier can be added again without the duplicate exception. ItemsSource
        /// is not touched here.
        /// </summary>
        public void ClearColumns()
        {
            // Group-by entries are removed first, while the columns they point at still exist.
            Grid.GroupBySettings.GroupByColumns.Clear();
            diccColDef.Clear();

            // The summary definitions are cleared only inside this null check, together with the
            // columns.
            if (Grid.Columns != null)
            {
                Grid.SummaryRowSettings.SummaryDefinitionCollection.Clear();
                Grid.Columns.Clear();
            }

            if (Grid.ColumnLayouts != null)
            {
                Grid.ColumnLayouts.Clear();
            }
        }

        /// <summary>
        /// Builds one Infragistics column from a definition. Three steps are shared by all types:
        /// combo items are registered when present, the header template is added when AutoDataCell
        /// is set, and a summary is added when AllowSumary is set. ColumnType then picks a single
        /// branch, which sets alignment, read-only state, filtering and the item and editor
        /// templates. Every branch returns the TemplateColumn except Button, which returns a new
        /// UnboundColumn.
        /// </summary>
        private ColumnBase CreateTemplateColumn(ColumnDefinition columnInfo)
        {
            TemplateColumn column = new TemplateColumn();

            // Any definition that carries combo items registers them, not just ComboBox types. The
            // registration uses the same triple that keys diccColDef.
            if (columnInfo.ComboBoxItems != null)
            {
                setItemsComboBox(columnInfo.Name, columnInfo.ParentLayout, columnInfo.Layout, columnInfo.ComboBoxItems);
            }

            if (AutoDataCell)
            {
                column.HeaderTemplate = DataTemplateHeader(columnInfo);
            }

            // This runs before the type branches, so the summary is added with the TemplateColumn
            // built on the line above.
            if (AllowSumary)
            {
                this.addSummary(column, columnInfo);
            }

            column.Key = columnInfo.Name;
            // The definition caption is passed through the translator again here, even though the
            // add methods stored an already translated caption.
            column.HeaderText = Utility.Translator.Translate(columnInfo.ColumnCaption);
            column.IsMovable = true;

            // Several branches follow the same rule: the item template is always set, and the
            // editor template only when IsReadOnly is false. That leaves read-only columns with no
            // editor at all.
            if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.ComboBox)
            {
                switch (columnInfo.TextAlignment)
                {
                    case TextAlignment.Left: column.HorizontalContentAlignment = HorizontalAlignment.Left; break;
                    case TextAlignment.Right: column.HorizontalContentAlignment = HorizontalAlignment.Right; break;
                    case TextAlignment.Center: column.HorizontalContentAlignment = HorizontalAlignment.Center; break;
                }

                column.IsReadOnly = columnInfo.IsReadOnly;
                column.ItemTemplate = DataTemplateComboBoxBlock(columnInfo);

                if (!columnInfo.IsReadOnly)
                {
                    column.EditorTemplate = DataTemplateComboBox(columnInfo);
                }

                return column;
            }
            else
            {
                // The password template is built twice, with false for the display cell and true
                // for the editor.
                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Password)
                {
                    column.IsReadOnly = columnInfo.IsReadOnly;
                    column.ItemTemplate = DataTemplatePasswordBox(columnInfo, false);

                    if (!columnInfo.IsReadOnly)
                    {
                        column.EditorTemplate = DataTemplatePasswordBox(columnInfo, true);
                    }

                    return column;
                }
                else
                {
                    if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Date)
                    {
                        column.IsReadOnly = columnInfo.IsReadOnly;
                        column.ItemTemplate = DataTemplateDateBlock(columnInfo);

                        if (!columnInfo.IsReadOnly)
                        {
                            column.EditorTemplate = DataTemplateDateEditor(columnInfo);
                        }

                        return column;
                    }
                    else
                    {
                        // Decimal and Integer share the numeric templates and are right-aligned.
                        if ((columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal) || (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Integer))
                        {
                            column.HorizontalContentAlignment = HorizontalAlignment.Right;
                            column.IsReadOnly = columnInfo.IsReadOnly;
                            column.ItemTemplate = DataTemplateNumericBlock(columnInfo);

                            if (!columnInfo.IsReadOnly)
                            {
                                column.EditorTemplate = DataTemplateNumericEditor(columnInfo);
                            }

                            return column;
                        }
                        else
                        {
                            // The checkbox is never filterable, and the same template is used for
                            // display and editing, so the checkbox shows in both states.
                            if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.CheckBox)
                            {
                                column.IsFilterable = false;
                                column.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                                column.IsReadOnly = columnInfo.IsReadOnly;
                                column.EditorTemplate = DataTemplateCheckBox(columnInfo);
                                column.ItemTemplate = DataTemplateCheckBox(columnInfo);

                                return column;
                            }
                            else
                            {
                                // A Button column is built as a separate UnboundColumn, and the
                                // TemplateColumn prepared above is not returned. The header
                                // template and header text are applied again to the new column.
                                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Button)
                                {
                                    Infragistics.Controls.Grids.UnboundColumn column1 = new Infragistics.Controls.Grids.UnboundColumn();
                                    column1.Key = columnInfo.Name;

                                    if (AutoDataCell)
                                    {
                                        column1.HeaderTemplate = DataTemplateHeader(columnInfo);
                                    }

                                    column1.HeaderText = Utility.Translator.Translate(columnInfo.ColumnCaption); 

                                    column1.IsFilterable = false;
                                    column1.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                                    // A MinWidth of zero falls back to Width. For example, Width
                                    // 80 with MinWidth 0 gives a minimum of 80, while MinWidth 60
                                    // keeps 60.
                                    column1.MinimumWidth = columnInfo.MinWidth == 0 ? columnInfo.Width : columnInfo.MinWidth;
                                    column1.Width = new ColumnWidth(columnInfo.Width, false);
                                    column1.ItemTemplate = DataTemplateButton(columnInfo);
                                    // The button template is used for both display and editing, so
                                    // the button is visible in both states.
                                    column1.EditorTemplate = DataTemplateButton(columnInfo);

                                    return column1;
                                }
                                else
                                {
                                    // Hyperlink columns are always read-only and not filterable. A
                                    // fixed width is applied only when AutoSize is false.
                                    if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.HyperLink)
                                    {
                                        if (!columnInfo.AutoSize)
                                        {
                                            column.Width = new ColumnWidth(columnInfo.Width, false); 
                                        }

                                        column.IsFilterable = false;
                                        column.IsReadOnly = true;
                                        // HyperLinkType has Equals called on it, so it must be
                                        // non-null for this type. "Number" and "Text_Right"
                                        // right-align the content, and any other value left-aligns
                                        // it.
                                        column.HorizontalContentAlignment = columnInfo.HyperLinkType.Equals("Number") || columnInfo.HyperLinkType.Equals("Text_Right") ? HorizontalAlignment.Right : HorizontalAlignment.Left;
                                        column.ItemTemplate = DataTemplateHyperLink(columnInfo);

                                        return column;
                                    }
                                    else
                                    {
                                        // Display uses the plain text template and editing uses
                                        // the text-and-button template. Both are assigned without
                                        // checking IsReadOnly.
                                        if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.TextAndButton)
                                        {
                                            column.IsFilterable = false;
                                            column.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                                            column.ItemTemplate = DataTemplateTextBlock(columnInfo);
                                            column.EditorTemplate = DataTemplateTextAndButton(columnInfo);
                                            return column;
                                        }
                                        else
                                        {
                                            // Alignment comes from the definition's
                                            // HorizontalAlignment here, unlike the ComboBox
                                            // branch, which maps TextAlignment.
                                            if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.ComboBoxAndButton)
                                            {
                                                column.IsFilterable = false;
                                                column.HorizontalContentAlignment = columnInfo.HorizontalAlignment;
                                                column.IsReadOnly = columnInfo.IsReadOnly;
                                                column.ItemTemplate = DataTemplateComboBoxBlock(columnInfo);

                                                if (!columnInfo.IsReadOnly)
                                                {
                                                    column.EditorTemplate = DataTemplateComboBoxAndButton(columnInfo);
                                                }

                                                return column;
                                            }
                                            else
                                            {
                                                // Display uses the numeric template with right
                                                // alignment. The decimal-and-button editor is added
                                                // only for editable columns.
                                                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.DecimalAndButton)
                                                {
                                                    column.IsFilterable = false;
                                                    column.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                                                    column.IsReadOnly = columnInfo.IsReadOnly;
                                                    column.ItemTemplate = DataTemplateNumericBlock(columnInfo);

                                                    if (!columnInfo.IsReadOnly)
                                                    {
                                                        column.EditorTemplate = DataTemplateDecimalAndButton(columnInfo);
                                                    }

                                                    return column;
                                                }
                                                else
                                                {
                                                    // Image columns are forced read-only and centred,
                                                    // whatever the definition holds, so the image
                                                    // overloads that leave IsReadOnly unset still give
                                                    // read-only columns.
                                                    if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Image)
                                                    {
                                                        // The extra 5 is added only when stretching with a
                                                        // positive width. For example, 20 becomes 25;
                                                        // otherwise the column width is not set in this
                                                        // branch.
                                                        if (columnInfo.IsStretch && columnInfo.Width > 0)
                                                        {
                                                            column.Width = new ColumnWidth(columnInfo.Width + 5, false);
                                                        }

                                                        column.IsFilterable = false;
                                                        column.ItemTemplate = DataTemplateImagen(columnInfo);
                                                        column.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                                                        column.IsReadOnly = true;

                                                        return column;
                                                    }
                                                    else
                                                    {
                                                        // Bullet graph columns are display-only, centred and
                                                        // not filterable, with no editor template.
                                                        if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.HorizontalBulletGraph)
                                                        {
                                                            column.IsFilterable = false;
                                                            column.IsReadOnly = true;
                                                            column.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                                                            column.ItemTemplate = DataTemplateHorizontalBulletGraph(columnInfo);

                                                            return column;
                                                        }
                                                        else
                                                        {
                                                            // Colour columns get only the colour item template,
                                                            // and read-only state and alignment are left at
                                                            // their defaults.
                                                            if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Color)
                                                            {
                                                                column.IsFilterable = false;
                                                                column.ItemTemplate = DataTemplateColor(columnInfo);

                                                                return column;
                                                            }
                                                            else
                                                            {
                                                                // TextSearch shows a text block, and editable
                                                                // columns get the search editor.
                                                                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.TextSearch)
                                                                {
                                                                    column.IsReadOnly = columnInfo.IsReadOnly;
                                                                    column.ItemTemplate = DataTemplateTextSearchBlock(columnInfo);

                                                                    if (!columnInfo.IsReadOnly)
                                                                        column.EditorTemplate = DataTemplateTextSearch(columnInfo);

                                                                    return column;
                                                                }
                                                                else
                                                                {
                                                                    // MultiLine builds its width with true as the second
                                                                    // ColumnWidth argument, unlike the other branches.
                                                                    // The minimum width is a fixed 200, independent of
                                                                    // the definition.
                                                                    if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.MultiLine)
                                                                    {
                                                                        column.HorizontalContentAlignment = HorizontalAlignment.Left;
                                                                        column.IsReadOnly = columnInfo.IsReadOnly;
                                                                        column.ItemTemplate = DataTemplateTextBlockMultiLine(columnInfo);
                                                                        column.Width = new ColumnWidth(columnInfo.Width, true);
                                                                        column.MinimumWidth = 200;
                                                                        if (!columnInfo.IsReadOnly)
                                                                        {
                                                                            column.EditorTemplate = DataTemplateTextBoxMultiLine(columnInfo);
                                                                        }

                                                                        return column;
                                                                    }
                                                                    else
                                                                        if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.LargeText)
                                                                        {
                                                                            // LargeText differs from the fallback below only in
                                                                            // capping the column at the definition's MaxWidth.
                                                                            column.EditorHorizontalContentAlignment = HorizontalAlignment.Stretch;
                                                                            column.HorizontalContentAlignment = columnInfo.HorizontalAlignment;
                                                                            column.IsReadOnly = columnInfo.IsReadOnly;
                                                                            column.ItemTemplate = DataTemplateTextBlock(columnInfo);
                                                                            column.MaximumWidth = columnInfo.MaxWidth;
                                                                            column.FilterItemTemplate = DataTemplateTextBlock(columnInfo);
                                                                            if (!columnInfo.IsReadOnly)
                                                                            {
                                                                                column.EditorTemplate = DataTemplateTextBox(columnInfo);
                                                                            }

                                                                            return column;
                                                                        } 
                                                                        else
                                                                        {
                                                                            // Any ColumnType not matched above, including types
                                                                            // with no add method in this file, ends up here as a
                                                                            // plain text column. Display and filter cells use
                                                                            // the text block template, and the text box editor
                                                                            // is added only when the column is editable.
                                                                            column.EditorHorizontalContentAlignment = HorizontalAlignment.Stretch;
                                                                            column.HorizontalContentAlignment = columnInfo.HorizontalAlignment;
                                                                            column.IsReadOnly = columnInfo.IsReadOnly;
                                                                            column.ItemTemplate = DataTemplateTextBlock(columnInfo);
                                                                            column.FilterItemTemplate = DataTemplateTextBlock(columnInfo);
                                                                            if (!columnInfo.IsReadOnly)
                                                                            {
                                                                                column.EditorTemplate = DataTemplateTextBox(columnInfo);
                                                                            }

                                                                            return column;
                                                                        }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
