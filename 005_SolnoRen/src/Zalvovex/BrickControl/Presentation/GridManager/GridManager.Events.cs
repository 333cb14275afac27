/*
 * Builds the cell DataTemplates the grid manager uses for its columns and wires the XamGrid events
 * it listens to. Each DataTemplate method assembles a XAML string from a ColumnDefinition and
 * parses it with XamlReader. The column's Name serves as both the binding path and the element's
 * Tag, with width, length, precision and read-only settings written in as attributes. SetEvents
 * attaches or detaches one set of grid handlers, some of them only when EnableRowAddingEvent or
 * AllowCellEditing allow it. The handlers report exceptions through NotifyErrorsHelper instead of
 * letting them escape, and Grid_KeyDown deletes rows or moves the active row within the data
 * source.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Text;
using System.Windows.Data;
using Infragistics.Controls.Grids;
using Zalvovex.BrickControl.Presentation.Util;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.Renrerix.Core;
using System.Collections;
using Infragistics.Controls.Editors;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace Zalvovex.BrickControl.Presentation.GridManager
{
    public partial class GridManager
    {
        #region Eventos Públicos
        /// <summary>
        /// Public events for host code. Of these, Grid_KeyDown raises AfterReordering after a row
        /// is moved, passing the moved row and its new index, and it does so only when a handler is
        /// attached.
        /// </summary>
        public event GridDoubleClickRowEventHandler GridDoubleClickRow;
        public event GridManagerPagination PaginationGridManager;
        public event CellComboBoxSelectionChangedEventHandler CellComboBoxSelectionChanged;
        public event AfterCellListCloseUpEventHandler AfterCellListCloseUp;
        public event AfterRowsDeleteEventHandler AfterRowsDeleted;
        public event BeforeRowsDeleteEventHandler BeforeRowsDeleted;
        public event EventHandler ConfirmDone;
        public event EventHandler EndCreateContextMenu;
        public event EventHandler AfterRowsMarkedForDeletion;
        public event AfterReorderingEventHandler AfterReordering;
        public event EventHandler CellComboButtonClick;
        public event EventHandler CellTextButtonClick;
        public event EventHandler CellButtonClick;
        public event EventHandler<CellEventArgs> CellComboButton_Click;
        public event EventHandler<CellEventArgs> CellTextButton_Click;
        public event EventHandler<CellEventArgs> CellButton_Click;
        #endregion

        #region Métodos Privados
        #region Generacion de DataTemplates
        /// <summary>
        /// Returns an editable XamNumericInput bound two-way to the column's property, with its
        /// mask built from MaxLength and Presicion. Decimal columns go through the DoubleConverter
        /// resource, so that resource must be reachable wherever the template is used.
        /// </summary>
        private DataTemplate DataTemplateNumericEditor(ColumnDefinition columnInfo)
        {
            DataTemplate numericEditorDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:ig='http://schemas.infragistics.com/xaml'>");
            template.AppendLine("	<ig:XamNumericInput Name='xamNumericEditor' Margin='0' BorderThickness='0' PromptChar=' '");
            // For a Decimal column with MaxLength 10 and Presicion 3, the mask becomes
            // {double:-10.3}. With MaxLength 0 and Presicion -1, both fallbacks apply and it
            // becomes {double:-8.2}. The leading {} escape keeps XAML from reading the braces as a
            // markup extension.
            if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal)
            {
                template.AppendLine("	Value='{Binding " + columnInfo.Name + ", Mode=TwoWay, Converter={StaticResource DoubleConverter}, ConverterParameter=" + columnInfo.Presicion + "}' ");
                if (columnInfo.MaxLength > 0)
                    template.Append("	Mask='{}{double:-" + columnInfo.MaxLength + ".");
                else
                    template.Append("	Mask='{}{double:-8.");

                // A negative precision falls back to two decimal places, while zero is kept and
                // gives a mask such as {double:-8.0}.
                if (columnInfo.Presicion >= 0)
                    template.Append(columnInfo.Presicion + "}' ");
                else
                    template.Append("2}' ");
            }
            else
            {
                // Non-decimal columns bind without a converter and get a mask with zero decimals
                // and no '-' before the digit count. For example, MaxLength 6 gives {double:6.0},
                // and InvalidValueBehavior RetainValue is added only in this branch.
                template.AppendLine("	Value='{Binding " + columnInfo.Name + ", Mode=TwoWay}' ");
                template.AppendLine("	Mask='{}{double:" + columnInfo.MaxLength + ".0}' InvalidValueBehavior='RetainValue' ");
            }
            // The editor is drawn 5 units narrower than the column, so Width 120 gives 115. A
            // width of zero or less leaves the width unset.
            if (columnInfo.Width > 0)
            {
                template.AppendLine("	Width='" + (columnInfo.Width - 5) + "' ");
            }
            template.AppendLine("	Tag='" + columnInfo.Name + "' /> ");
            template.AppendLine("</DataTemplate> ");
            // XamlReader.Parse builds the objects from the assembled markup, so any text in the
            // column settings that breaks the XAML makes this call throw.
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns a right-aligned, display-only TextBlock that formats the bound number with
        /// thousands grouping.
        /// </summary>
        private DataTemplate DataTemplateNumericBlock(ColumnDefinition columnInfo)
        {
            DataTemplate numericBlockDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.Append("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.Append(" xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.Append(" xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
            template.Append("	<TextBlock Margin='0' TextAlignment='Right' ");
            // The format starts with no decimals. For a Decimal column with Presicion 2, the next
            // step extends it to 0:###,##0.00, while Presicion 0 leaves it unchanged.
            string format = "0:###,##0";
            if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal)
            {
                // new string('0', Presicion) repeats one zero per decimal place, so a negative
                // precision would make this constructor throw.
                format += columnInfo.Presicion == 0 ? string.Empty : "." + new string('0', columnInfo.Presicion);
                template.Append("	Text=\"{Binding " + columnInfo.Name + ", Mode=TwoWay, StringFormat='{}{" + format + "}'}\" ");
            }
            else

                template.Append("	Text=\"{Binding " + columnInfo.Name + ", StringFormat='{}{" + format + "}'}\" ");
            // The Tag carries the column name so code that meets the element can tell which column
            // it belongs to.
            template.Append("	Tag='" + columnInfo.Name + "' /> ");
            template.Append("</DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns a two-column Grid with a numeric editor in the star-sized column and a 20-unit
        /// search button beside it. The binding uses DoubleConverter without a converter parameter.
        /// </summary>
        private DataTemplate DataTemplateDecimalAndButton(ColumnDefinition columnInfo)
        {
            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.AppendLine("   xmlns:ig='http://schemas.infragistics.com/xaml'");
            template.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
            template.AppendLine("	<Grid>");
            template.AppendLine("		<Grid.ColumnDefinitions> ");
            template.AppendLine("			<ColumnDefinition Width='*'/> ");
            template.AppendLine("			<ColumnDefinition Width='20'/> ");
            template.AppendLine("		</Grid.ColumnDefinitions> ");
            template.AppendLine("	    <ig:XamNumericInput Name='xamNumericEditor' Margin='0' BorderThickness='0' TextAlignment='Right' PromptChar=' '");
            template.AppendLine("	        Value='{Binding " + columnInfo.Name + ", Mode=TwoWay, Converter={StaticResource DoubleConverter}}'");
            // Unlike DataTemplateNumericEditor, the mask takes MaxLength and Presicion as they
            // are, with no fallbacks and no '-'. MaxLength 12 and Presicion 2 give {double:12.2}.
            template.AppendLine("	        Mask='{}{double:" + columnInfo.MaxLength + "." + columnInfo.Presicion + "}'");
            if (columnInfo.Width > 0)
            {
                // 20 is subtracted so the editor plus the 20-unit button column fit the column
                // width, so a Width of 100 leaves 80 for the editor.
                template.AppendLine("	        Width='" + (columnInfo.Width - 20) + "'");
            }
            template.AppendLine("	        Tag='" + columnInfo.Name + "'/>");

            // The button is named BtnSearch but gets no click handler in the markup, so any
            // reaction to it has to be wired up after the template is loaded.
            template.AppendLine("		<Button x:Name='BtnSearch' Grid.Column='1'>");
            // When ImageSource differs from String.Empty, a 10x10 image stretched to fill is
            // placed inside the button. Otherwise the button is left without content.
            if (columnInfo.ImageSource != String.Empty)
            {
                template.AppendLine("			<StackPanel>");
                template.AppendLine("				<Image Source='" + columnInfo.ImageSource + "' Stretch='Fill' CacheMode='BitmapCache' Width='10' Height='10'/>");
                template.AppendLine("			</StackPanel>");
            }
            template.AppendLine("       </Button>");
            template.AppendLine("	</Grid>");
            template.AppendLine("</DataTemplate>");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns a PasswordBox bound two-way to the column, masking input with '*'. bEditCell
        /// selects between the editing look and a borderless, transparent display look.
        /// </summary>
        private DataTemplate DataTemplatePasswordBox(ColumnDefinition columnInfo, bool bEditCell)
        {
            DataTemplate passwordBoxDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  >");
            template.AppendLine("	<PasswordBox Password='{Binding " + columnInfo.Name + ", Mode=TwoWay  }' ");
            template.AppendLine("		PasswordChar='*' Tag='" + columnInfo.Name + "' Width='Auto' ");
            // Outside edit mode the box is drawn without border or background so it blends into
            // the cell.
            if (!bEditCell) template.AppendLine("		BorderThickness='0' Background ='Transparent' ");
            if (columnInfo.MaxLength > 0)
                template.AppendLine("		MaxLength='" + columnInfo.MaxLength + "' ");
            template.AppendLine("		/>");

            template.AppendLine("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns a HyperlinkButton whose content and target both come from the column's value.
        /// HyperLinkType selects the content format and the converter used for NavigateUri.
        /// </summary>
        private DataTemplate DataTemplateHyperLink(ColumnDefinition columnInfo)
        {
            DataTemplate hyperLinkDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' ");
            template.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
            template.AppendLine("	<HyperlinkButton");
            // Only the "Number" type formats its content with grouping and exactly three decimals,
            // so 1234.5 is shown as 1,234.500.
            if (columnInfo.HyperLinkType.Equals("Number"))
                template.AppendLine("	Content=\"{Binding " + columnInfo.Name + ", Mode=TwoWay, StringFormat='{}{0:###,##0.000}'}\" ");
            else
                template.AppendLine("	Content='{Binding " + columnInfo.Name + ", Mode=TwoWay}'");
            // Mail and Url each use their own converter, and Entidad, Text, Number and Text_Right
            // share HyperLinkEntidadConverter. Any other type gets no NavigateUri at all.
            if (columnInfo.HyperLinkType.Equals("Mail"))
                template.AppendLine("	NavigateUri='{Binding " + columnInfo.Name + ", Mode=TwoWay, Converter={StaticResource HyperLinkMailConverter}}'");
            else if (columnInfo.HyperLinkType.Equals("Url"))
                template.AppendLine("	NavigateUri='{Binding " + columnInfo.Name + ", Mode=TwoWay, Converter={StaticResource HyperLinkUrlConverter}}'");
            else if (columnInfo.HyperLinkType.Equals("Entidad") || columnInfo.HyperLinkType.Equals("Text") || columnInfo.HyperLinkType.Equals("Number") || columnInfo.HyperLinkType.Equals("Text_Right"))
                template.AppendLine("	NavigateUri='{Binding " + columnInfo.Name + ", Mode=TwoWay, Converter={StaticResource HyperLinkEntidadConverter}}'");
            // TargetName _blank asks for the link to open in a new window rather than in the
            // current frame.
            template.AppendLine("		TargetName='_blank' ");
            template.AppendLine("	    Tag='" + columnInfo.Name + "'>");
            template.AppendLine("	</HyperlinkButton>");
            template.AppendLine("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns a read-only TextBlock, vertically centred, bound one-way by default to the
        /// column value.
        /// </summary>
        private DataTemplate DataTemplateTextBlock(ColumnDefinition columnInfo)
        {
            DataTemplate textBlockDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
            template.AppendLine("	<TextBlock VerticalAlignment='Center' ");
            // The attribute text returned by getStyle is spliced straight into the element's
            // attribute list. It must therefore be well-formed XAML attributes, or empty.
            template.AppendLine("	    Text='{Binding " + columnInfo.Name + "}' " + getStyle());
            template.AppendLine("	    Tag='" + columnInfo.Name + "'>");
            template.AppendLine("	</TextBlock>");
            template.AppendLine("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns an editable TextBox bound two-way to the column. It applies the column's
        /// read-only flag, alignment and optional MaxLength.
        /// </summary>
        private DataTemplate DataTemplateTextBox(ColumnDefinition columnInfo)
        {
            DataTemplate textBoxDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
            template.AppendLine("	<TextBox ");
            template.AppendLine("       Text='{Binding " + columnInfo.Name + ", Mode=TwoWay}'");
            // The bool prints as True or False, which XAML reads back as a boolean.
            template.AppendLine("		IsReadOnly='" + columnInfo.IsReadOnly + "' ");
            // The HorizontalAlignment value is written by its enum name as the TextAlignment
            // attribute, so parsing depends on that name also being a TextAlignment value.
            template.AppendLine("		TextAlignment='" + columnInfo.HorizontalAlignment + "' " + getStyle());
            if (columnInfo.MaxLength > 0)
                template.AppendLine("		MaxLength='" + columnInfo.MaxLength + "' ");
            template.AppendLine("	    Tag='" + columnInfo.Name + "'> ");
            template.AppendLine("	</TextBox>");
            template.AppendLine("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns the TextBox used in the filter row. Its binding sets no explicit mode, it has a
        /// thin 0.6 border, and it takes the full column Width when one is set.
        /// </summary>
        private DataTemplate DataTemplateTextFilter(ColumnDefinition columnInfo)
        {
            DataTemplate textBoxDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' >");
            template.AppendLine("	<TextBox Text='{Binding " + columnInfo.Name + "}' ");
            template.AppendLine("		TextAlignment='" + columnInfo.HorizontalAlignment + "' " + getStyle());
            if (columnInfo.MaxLength > 0)
                template.AppendLine("		MaxLength='" + columnInfo.MaxLength + "' ");
            if (columnInfo.Width > 0)
                template.AppendLine("		Width='" + columnInfo.Width + "' ");
            template.AppendLine("		Tag='" + columnInfo.Name + "' BorderThickness='0.6' /> ");
            template.AppendLine("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Multi-line display variant of DataTemplateTextBlock: text wraps and there is no vertical
        /// centring.
        /// </summary>
        private DataTemplate DataTemplateTextBlockMultiLine(ColumnDefinition columnInfo)
        {
            DataTemplate textBlockDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
            template.AppendLine("	<TextBlock ");
            template.AppendLine("	    Text='{Binding " + columnInfo.Name + "}' " + getStyle());
            template.AppendLine("	    TextWrapping='Wrap'");
            template.AppendLine("	    Tag='" + columnInfo.Name + "'>");
            template.AppendLine("	</TextBlock>");
            template.AppendLine("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Multi-line editing variant of DataTemplateTextBox: it wraps and accepts Enter as a new
        /// line, so Enter inside the cell adds a line break.
        /// </summary>
        private DataTemplate DataTemplateTextBoxMultiLine(ColumnDefinition columnInfo)
        {
            DataTemplate textBoxDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
            template.AppendLine("	<TextBox ");
            template.AppendLine("       Text='{Binding " + columnInfo.Name + ", Mode=TwoWay}'");
            template.AppendLine("	    TextWrapping='Wrap'");
            template.AppendLine("	    AcceptsReturn='True'");
            template.AppendLine("		IsReadOnly='" + columnInfo.IsReadOnly + "' ");
            template.AppendLine("		TextAlignment='" + columnInfo.HorizontalAlignment + "' " + getStyle());
            if (columnInfo.MaxLength > 0)
                template.AppendLine("		MaxLength='" + columnInfo.MaxLength + "' ");
            template.AppendLine("	    Tag='" + columnInfo.Name + "'> ");
            template.AppendLine("	</TextBox>");
            template.AppendLine("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }

        /// <summary>
        /// Returns a TextBlock that shows the value after conversion by the TextboxDateConverter
        /// resource.
        /// </summary>
        private DataTemplate DataTemplateDateBlock(ColumnDefinition columnInfo)
        {
            DataTemplate dateBlockDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();
            template.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' >");
            template.AppendLine("	<TextBlock Text='{Binding " + columnInfo.Name + ", Converter = {StaticResource TextboxDateConverter}}' />");
            template.AppendLine("</DataTemplate> ");

            return (DataTemplate)XamlReader.Parse(template.ToString());
        }




        /// <summary>
        /// Returns a Telerik RadDatePicker bound two-way through the same TextboxDateConverter via
        /// CurrentDateTimeText, so it edits the date as text.
        /// </summary>
        private DataTemplate DataTemplateDateEditor(ColumnDefinition columnInfo)
        {
            DataTemplate dateEditorDataTemplate = new DataTemplate();

            StringBuilder template = new StringBuilder();

            template.Append("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
            template.Append(" xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
            template.Append(" xmlns:telerik='http://schemas.telerik.com/2008/xaml/presentation'>");
            template.Append("	<telerik:RadDatePicker CurrentDateTimeText='{Binding " + columnInfo.Name + ", Mode=TwoWay, Converter = {StaticResource TextboxDateConverter}}' ");
            template.Append("		InputMode='DatePicker' ");
            template.Append("		ErrorTooltipContent='' ");
            // The watermark shows the current culture's short date pattern, so users see the
            // expected input format for their locale.
            template.Append("		DateTimeWatermarkContent='" + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + "' />");
            template.Append("</DataTemplate> ");
            return (DataTemplate)XamlReader.Parse(template.ToString());
        }
        #endregion

        /// <summary>
        /// Attaches grid handlers when bActivar is true and detaches them when false. Removing a
        /// newly created delegate works because delegates to the same method on the same instance
        /// compare equal.
        /// </summary>
        private void SetEvents(bool bActivar)
        {
            if (bActivar)
            {
                Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);
                Grid.ActiveCellChanging += new EventHandler<ActiveCellChangingEventArgs>(Grid_ActiveCellChanging);
                Grid.ActiveCellChanged += new EventHandler<EventArgs>(Grid_ActiveCellChanged);
                Grid.CellEnteringEditMode += new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
                Grid.CellEnteredEditMode += new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);
                Grid.CellExitingEditMode += new EventHandler<ExitEditingCellEventArgs>(Grid_CellExitingEditMode);
                Grid.CellExitedEditMode += new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
                Grid.MouseLeftButtonUp += new MouseButtonEventHandler(Grid_MouseLeftButtonUp);
                Grid.RowAdded += new EventHandler<RowEventArgs>(Grid_RowAdded);
                Grid.RowEnteredEditMode += new EventHandler<EditingRowEventArgs>(Grid_RowEnteredEditMode);
                Grid.CellControlAttached += new EventHandler<CellControlAttachedEventArgs>(Grid_CellControlAttached);

                // AddHandler with handledEventsToo set to true makes Grid_MouseLeftButtonDown run
                // even when the grid has already marked the mouse-down as handled, which a plain
                // += subscription would miss.
                Grid.AddHandler(XamGrid.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Grid_MouseLeftButtonDown), true);

                // RowAdding is hooked only when EnableRowAddingEvent is set. Detaching checks the
                // same flag, so it should hold the same value on both calls.
                if (EnableRowAddingEvent)
                    Grid.RowAdding += new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);

                // Row-level edit handlers are attached only when cell editing is off. The matching
                // removal below checks AllowCellEditing again.
                if (!AllowCellEditing)
                {
                    Grid.RowEnteringEditMode += new EventHandler<BeginEditingRowEventArgs>(Grid_RowEnteringEditMode);
                    Grid.RowExitingEditMode += new EventHandler<ExitEditingRowEventArgs>(Grid_RowExitingEditMode);
                    Grid.RowExitedEditMode += new EventHandler<EditingRowEventArgs>(Grid_RowExitedEditMode);
                }
            }
            else
            {
                // Each handler attached above is removed with a new delegate of the same method,
                // and removing a handler that was never added does nothing.
                Grid.KeyDown -= new KeyEventHandler(Grid_KeyDown);
                Grid.ActiveCellChanging -= new EventHandler<ActiveCellChangingEventArgs>(Grid_ActiveCellChanging);
                Grid.ActiveCellChanged -= new EventHandler<EventArgs>(Grid_ActiveCellChanged);
                Grid.CellEnteringEditMode -= new EventHandler<BeginEditingCellEventArgs>(Grid_CellEnteringEditMode);
                Grid.CellEnteredEditMode -= new EventHandler<EditingCellEventArgs>(Grid_CellEnteredEditMode);
                Grid.CellExitingEditMode -= new EventHandler<ExitEditingCellEventArgs>(Grid_CellExitingEditMode);
                Grid.CellExitedEditMode -= new EventHandler<CellExitedEditingEventArgs>(Grid_CellExitedEditMode);
                Grid.MouseLeftButtonUp -= new MouseButtonEventHandler(Grid_MouseLeftButtonUp);
                Grid.RowAdded -= new EventHandler<RowEventArgs>(Grid_RowAdded);
                Grid.ColumnResizing -= new EventHandler<CancellableColumnResizingEventArgs>(Grid_ColumnResizing);
                Grid.ColumnResized -= new EventHandler<ColumnResizedEventArgs>(Grid_ColumnResized);
                Grid.RowEnteredEditMode -= new EventHandler<EditingRowEventArgs>(Grid_RowEnteredEditMode);
                Grid.RowEnteringEditMode -= new EventHandler<BeginEditingRowEventArgs>(Grid_RowEnteringEditMode);
                Grid.CellControlAttached -= new EventHandler<CellControlAttachedEventArgs>(Grid_CellControlAttached);

                Grid.RemoveHandler(XamGrid.MouseLeftButtonDownEvent, new MouseButtonEventHandler(Grid_MouseLeftButtonDown));

                if (EnableRowAddingEvent)
                    Grid.RowAdding -= new EventHandler<CancellableRowAddingEventArgs>(Grid_RowAdding);


                if (!AllowCellEditing)
                {
                    Grid.RowEnteringEditMode -= new EventHandler<BeginEditingRowEventArgs>(Grid_RowEnteringEditMode);
                    Grid.RowExitingEditMode -= new EventHandler<ExitEditingRowEventArgs>(Grid_RowExitingEditMode);
                    Grid.RowExitedEditMode -= new EventHandler<EditingRowEventArgs>(Grid_RowExitedEditMode);
                }

            }
        }

        /// <summary>
        /// Marks the row being edited by setting its Tag to true. Grid_KeyDown reads this Tag to
        /// treat the row as new and refuses to move it.
        /// </summary>
        void Grid_RowEnteredEditMode(object sender, EditingRowEventArgs e)
        {
            try
            {
                this.Grid.ActiveCell.Row.Tag = true;
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        private void Grid_ColumnResized(object sender, ColumnResizedEventArgs e)
        {
        }

        private void Grid_ColumnResizing(object sender, CancellableColumnResizingEventArgs e)
        {
        }

        /// <summary>
        /// Handles Delete and the reordering keys. Any exception, for example from a missing active
        /// cell or a data item that is not a BusinessObject, is reported through
        /// NotifyErrorsHelper.
        /// </summary>
        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Delete removes rows only when deletion is allowed, the grid is not read-only and
                // no cell is in edit mode, so pressing Delete while editing text stays inside the
                // editor.
                if (AllowDelete && e.Key == Key.Delete && !isCellEditing() && !IsReadOnly)
                {
                    Delete();
                }
                if (AllowReordering)
                {
                    // Key.Subtract, or the virtual-key code 189, moves the active row up. Key.Add,
                    // or the virtual-key code 187, moves it down.
                    if (e.Key == Key.Subtract || KeyInterop.VirtualKeyFromKey(e.Key) == 189 || e.Key == Key.Add || KeyInterop.VirtualKeyFromKey(e.Key) == 187)
                    {
                        RowBase row = this.Grid.ActiveCell.Row;
                        if (row != null)
                        {
                            // A row whose Tag is true has been marked as new by
                            // Grid_RowEnteredEditMode and is never moved, and a null Tag counts as
                            // not new.
                            bool isNewRow = row.Tag != null ? (bool)row.Tag : false;
                            if (!isNewRow)
                            {
                                BusinessObject item = row.Data as BusinessObject;
                                if (item.isMovable())
                                {
                                    // The data source is treated as an IList, and the item's index
                                    // there is taken as its row index in Grid.Rows.
                                    IList coll = datasource as IList;
                                    int curindex = coll.IndexOf(item);


                                    // Moving up swaps with the previous item only when it is also
                                    // movable. For example, [A,B,C,D] with C at 2 becomes
                                    // [A,C,B,D] after RemoveAt(2) and Insert(1).
                                    if (e.Key == Key.Subtract || KeyInterop.VirtualKeyFromKey(e.Key) == 189)
                                    {
                                        // The first item, at index 0, cannot move up, so nothing
                                        // happens.
                                        if (curindex > 0)
                                        {
                                            BusinessObject prevItem = coll[curindex - 1] as BusinessObject;
                                            if (prevItem != null && prevItem.isMovable())
                                            {
                                                coll.RemoveAt(curindex);
                                                coll.Insert(curindex - 1, item);
                                                this.Grid.ActiveItem = item;
                                                this.Grid.Rows[curindex - 1].IsSelected = true;
                                                setRowSelector(this.Grid.Rows[curindex - 1]);
                                                if (AfterReordering != null)
                                                    AfterReordering(Grid, new AfterReorderingEventArgs(this.Grid.Rows[curindex - 1], curindex - 1));
                                            }
                                        }
                                    }
                                    else if (e.Key == Key.Add || KeyInterop.VirtualKeyFromKey(e.Key) == 187)
                                    {
                                        // Moving down needs a next item that exists and is
                                        // movable, so the last item stays where it is.
                                        BusinessObject nextItem = curindex < coll.Count - 1 ? coll[curindex + 1] as BusinessObject : null;
                                        if (nextItem != null && nextItem.isMovable())
                                        {
                                            (datasource as IBusinessContainer).CheckDuplicatedKeys = false;
                                            // Duplicate-key checking is switched off first because
                                            // the item is inserted before the old copy is removed.
                                            // [A,B,C,D] with C at 2 becomes [A,B,C,D,C] after
                                            // Insert(4), then [A,B,D,C] after RemoveAt(2), leaving
                                            // C at 3.
                                            coll.Insert(curindex + 2, item);
                                            coll.RemoveAt(curindex);
                                            this.Grid.ActiveItem = item;
                                            this.Grid.Rows[curindex + 1].IsSelected = true;
                                            setRowSelector(this.Grid.Rows[curindex + 1]);
                                            (datasource as IBusinessContainer).CheckDuplicatedKeys = true;
                                            // The check is switched back on before AfterReordering
                                            // is raised, so handlers see the container in its
                                            // normal state.
                                            if (AfterReordering != null)
                                                AfterReordering(Grid, new AfterReorderingEventArgs(Grid.Rows[curindex + 1], curindex + 1));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                NotifyErrorsHelper.NotifyException(ex);
            }
        }

        /// <summary>
        /// Releasing the left mouse button puts the active cell straight into edit mode.
        /// </summary>
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PutActiveCellIntoEditMode();
            }
            catch (Exception exc)
            {
                NotifyErrorsHelper.NotifyException(exc);
            }
        }

        /// <summary>
        /// Stores the outgoing and incoming active cells before the change takes effect, so other
        /// code in this class can compare the two once the change completes.
        /// </summary>
        private void Grid_ActiveCellChanging(object sender, ActiveCellChangingEventArgs e)
        {
            try
            {
                previousActiveCell = e.PreviousActiveCell;
                newActiveCell = e.NewActiveCell;
            }
            catch (Exception exc)
            {
                NotifyErrorsHelper.NotifyException(exc);
            }
        }

        /// <summary>
        /// Every change of active cell, by mouse or keyboard, also puts the new cell into edit
        /// mode.
        /// </summary>
        private void Grid_ActiveCellChanged(object sender, EventArgs e)
        {
            try
            {
                PutActiveCellIntoEditMode();
            }
            catch (Exception exc)
            {
                NotifyErrorsHelper.NotifyException(exc);
            }
        }
        #endregion
    }
}
