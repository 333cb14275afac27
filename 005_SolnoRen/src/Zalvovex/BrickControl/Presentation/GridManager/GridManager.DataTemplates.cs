/*
 * Builds the per-column pieces of a data grid: summary operands for the grid's summary row, and
 * cell or header DataTemplates that are written as XAML text from a ColumnDefinition and turned
 * into objects with XamlReader.Parse. Most templates bind to the property named by the column's
 * Name, so that name must be a valid binding path on the row data. The combo templates refer by
 * key to item lists that setItemsComboBox stores in Application.Current.Resources, so those lists
 * must be registered before the templates are used. addSummary also appends to the shared
 * summaryCollection, and getStyle feeds the EnableVisualStyles setting into the generated markup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Infragistics;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Zalvovex.BrickControl.Silverlight;
using Zalvovex.Renrerix.Core;
namespace Zalvovex.BrickControl.Presentation.GridManager
{
    public partial class GridManager
    {
        /// <summary>
        /// Marks the column as summable and appends operands to its summary settings without
        /// clearing any that are already there, so calling it twice on one column gives duplicate
        /// operands. Numeric columns get count, maximum, minimum and sum, plus average for Decimal
        /// only. Every other column type gets only count, maximum and minimum, with no format
        /// string. Labels go through the translator so the summary menu shows localized text.
        /// </summary>
        private void addSummary(TemplateColumn objTemplate, ColumnDefinition columnInfo)
        {
            objTemplate.IsSummable = true;
            // A HyperLink column is treated as numeric only when its HyperLinkType is exactly
            // "Number"; other hyperlink columns take the else branch.
            if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal
                || columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Integer
                || columnInfo.ColumnType == ColumnDefinition.ColumnTypes.DecimalAndButton
                || (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.HyperLink && columnInfo.HyperLinkType == "Number"))
            {

                CountSummaryOperand contador = new CountSummaryOperand();
                contador.RowDisplayLabel = Utility.Translator.Translate("Cantidad");
                contador.SelectionDisplayLabel = Utility.Translator.Translate("Cantidad");
                objTemplate.SummaryColumnSettings.SummaryOperands.Add(contador);

                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal)
                {
                    AverageSummaryOperand promedio = new AverageSummaryOperand();
                    promedio.RowDisplayLabel = Utility.Translator.Translate("Promedio");
                    promedio.SelectionDisplayLabel = Utility.Translator.Translate("Promedio");
                    // The precision sets how many fixed decimal digits follow the point: a
                    // Presicion of 2 gives "{0:###,##0.00}", which shows 1234.5 as 1,234.50 in a
                    // culture that uses comma grouping and a period decimal point. A negative
                    // precision makes the string constructor throw ArgumentOutOfRangeException.
                    promedio.FormatString = "{0:###,##0." + new string('0', columnInfo.Presicion) + "}";
                    objTemplate.SummaryColumnSettings.SummaryOperands.Add(promedio);
                }

                MaximumSummaryOperand maximo = new MaximumSummaryOperand();
                maximo.RowDisplayLabel = Utility.Translator.Translate("Máximo");
                maximo.SelectionDisplayLabel = Utility.Translator.Translate("Máximo");
                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal)
                {
                    maximo.FormatString = "{0:###,##0." + new string('0', columnInfo.Presicion) + "}";
                }
                else
                {
                    // Integer, DecimalAndButton and numeric hyperlink columns share this format:
                    // thousands grouping and no decimals, so 1234.6 shows as 1,235.
                    maximo.FormatString = "{0:###,##0}";
                }
                objTemplate.SummaryColumnSettings.SummaryOperands.Add(maximo);

                MinimumSummaryOperand minimo = new MinimumSummaryOperand();
                minimo.RowDisplayLabel = Utility.Translator.Translate("Mínimo");
                minimo.SelectionDisplayLabel = Utility.Translator.Translate("Mínimo");
                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal)
                {
                    minimo.FormatString = "{0:###,##0." + new string('0', columnInfo.Presicion) + "}";
                }
                else
                {
                    minimo.FormatString = "{0:###,##0}";
                }
                objTemplate.SummaryColumnSettings.SummaryOperands.Add(minimo);

                SumSummaryOperand suma = new SumSummaryOperand();
                suma.RowDisplayLabel = Utility.Translator.Translate("Suma");
                suma.SelectionDisplayLabel = Utility.Translator.Translate("Suma");
                if (columnInfo.ColumnType == ColumnDefinition.ColumnTypes.Decimal)
                {
                    suma.FormatString = "{0:###,##0." + new string('0', columnInfo.Presicion) + "}";
                }
                else
                {
                    suma.FormatString = "{0:###,##0}";
                }
                objTemplate.SummaryColumnSettings.SummaryOperands.Add(suma);

                // The sum was added last, so the final index of the operand list always points at
                // it. Only the sum is switched on, and it is also recorded in summaryCollection
                // under the column's Name.
                if (columnInfo.IsSummary)
                {
                    int size = objTemplate.SummaryColumnSettings.SummaryOperands.Count;
                    objTemplate.SummaryColumnSettings.SummaryOperands[size - 1].IsApplied = columnInfo.IsSummary;
                    SummaryDefinition summ = new SummaryDefinition();
                    summ.ColumnKey = columnInfo.Name;
                    summ.SummaryOperand = suma;
                    summaryCollection.Add(summ);
                }
            }
            else
            {
                // Non-numeric columns get no sum or average, and their maximum and minimum carry
                // no format string.
                CountSummaryOperand contador = new CountSummaryOperand();
                contador.RowDisplayLabel = Utility.Translator.Translate("Cantidad");
                contador.SelectionDisplayLabel = Utility.Translator.Translate("Cantidad");
                objTemplate.SummaryColumnSettings.SummaryOperands.Add(contador);

                MaximumSummaryOperand maximo = new MaximumSummaryOperand();
                maximo.RowDisplayLabel = Utility.Translator.Translate("Máximo");
                maximo.SelectionDisplayLabel = Utility.Translator.Translate("Máximo");
                objTemplate.SummaryColumnSettings.SummaryOperands.Add(maximo);

                MinimumSummaryOperand minimo = new MinimumSummaryOperand();
                minimo.RowDisplayLabel = Utility.Translator.Translate("Mínimo");
                minimo.SelectionDisplayLabel = Utility.Translator.Translate("Mínimo");
                objTemplate.SummaryColumnSettings.SummaryOperands.Add(minimo);
            }
        }
        /// <summary>
        /// Returns an attribute fragment to splice into generated XAML. When visual styles are off,
        /// a null Style removes any implicit style from the element; otherwise nothing is added.
        /// The surrounding spaces keep the fragment apart from the attributes on either side of it.
        /// </summary>
        private string getStyle()
        {
            if (!this.EnableVisualStyles)
            {
                return " Style='{x:Null}' ";
            }
            return "";
        }
        /// <summary>
        /// Reports whether the cell's column is a key column, but only for rows that already exist.
        /// It returns false for the add-new row, for rows whose BusinessObject is in the New
        /// persistence state, and for rows with null data. The hard cast throws
        /// InvalidCastException if the row data is not a BusinessObject.
        /// </summary>
        private bool isKeyColumn(Cell cell)
        {
            bool result = false;
            BusinessObject bo = (BusinessObject)cell.Row.Data;
            if (bo != null && !(cell.Row is AddNewRow) && bo.PersistenceState != PersistenceStateEnum.New)
            {
                result = (cell.Column.Tag as ColumnDefinition).IsKeyColumn;
            }
            return result;
        }
/// <summary>
/// Header template with a 20-pixel checkbox column followed by the caption, inside a grid as wide
/// as the column. The caption is escaped so that quotes, ampersands or angle brackets in it do not
/// break the Text attribute.
/// </summary>
private DataTemplate DataTemplateHeader(ColumnDefinition columnInfo)
{
    StringBuilder columnHeaderTemplate = new StringBuilder();
    
    columnHeaderTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");

    columnHeaderTemplate.AppendLine("\t<Grid  Width='" + columnInfo.Width + "'>");
    columnHeaderTemplate.AppendLine("\t\t<Grid.ColumnDefinitions>");
    columnHeaderTemplate.AppendLine("\t\t\t<ColumnDefinition Width='20' />");
    columnHeaderTemplate.AppendLine("\t\t\t<ColumnDefinition Width='*' />");
    columnHeaderTemplate.AppendLine("\t\t</Grid.ColumnDefinitions>");
    columnHeaderTemplate.AppendLine("\t\t<CheckBox Grid.Column='0' />");
    columnHeaderTemplate.AppendLine("\t\t<TextBlock HorizontalAlignment ='Left' Text='" + System.Security.SecurityElement.Escape(columnInfo.ColumnCaption) + "'  Grid.Column='1' />");
    columnHeaderTemplate.AppendLine("</Grid>");

columnHeaderTemplate.AppendLine("</DataTemplate>");
return XamlReader.Parse(columnHeaderTemplate.ToString()) as DataTemplate;
  
}
/// <summary>
/// Read-only cell view for a search column. When a Description property is named, a plain TextBlock
/// binds to it; otherwise a UcCodeDescription control shows the code bound two-way to the column's
/// Name, with TypeControl 'B'.
/// </summary>
private DataTemplate DataTemplateTextSearchBlock(ColumnDefinition columnInfo)
{
    StringBuilder txtTemplate = new StringBuilder();

    if (columnInfo.Description != null)
    {
        txtTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
        txtTemplate.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
        txtTemplate.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
        txtTemplate.AppendLine("\t<TextBlock VerticalAlignment='Center' ");
        // getStyle may add Style='{x:Null}' here, so that this TextBlock ignores implicit styles
        // when visual styles are disabled.
        txtTemplate.AppendLine("\t    Text='{Binding " + columnInfo.Description + "}' " + this.getStyle());
        txtTemplate.AppendLine("\t    Tag='" + columnInfo.Description + "'>");
        txtTemplate.AppendLine("\t</TextBlock>");
        txtTemplate.AppendLine("</DataTemplate> ");
    }
    else
    {
        txtTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  xmlns:busquedas='clr-namespace:Zalvovex.BrickControl.Silverlight.Busquedas;assembly=SolnoRen'>");
        txtTemplate.AppendLine("\t<busquedas:UcCodeDescription");
        txtTemplate.AppendLine("\t\tSelectedCode='{Binding " + columnInfo.Name + ", Mode=TwoWay}'");

        txtTemplate.AppendLine("\t\tTypeObject='" + columnInfo.SearchType + "'");
        txtTemplate.AppendLine("\t\tTypeControl='B'");
        txtTemplate.AppendLine("\t\tVerticalAlignment='Center' HorizontalAlignment='Left' />");
        txtTemplate.AppendLine("</DataTemplate>");
    }

return (DataTemplate)XamlReader.Parse(txtTemplate.ToString());
}

/// <summary>
/// Editing template for a search column: a UcCodeDescription with TypeControl 'E' and no image. The
/// binding turns on all three validation flags, so errors the data object reports through
/// exceptions, IDataErrorInfo or INotifyDataErrorInfo appear on the control.
/// </summary>
private DataTemplate DataTemplateTextSearch(ColumnDefinition columnInfo)
{
    StringBuilder txtTemplate = new StringBuilder();

    txtTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  xmlns:busquedas='clr-namespace:Zalvovex.BrickControl.Silverlight.Busquedas;assembly=SolnoRen'>");
    txtTemplate.AppendLine("\t<busquedas:UcCodeDescription ");
    txtTemplate.AppendLine("\t\tSelectedCode='{Binding " + columnInfo.Name + ", Mode=TwoWay, NotifyOnValidationError=True, ValidatesOnNotifyDataErrors=True, ValidatesOnDataErrors=True}' ");
    txtTemplate.AppendLine("\t\tTypeObject='" + columnInfo.SearchType + "'");
    // The text box is made 44 pixels wider than the column, so a column Width of 100 gives
    // TextBoxWidth='144'.
    txtTemplate.AppendLine("\t\tTextBoxWidth='" + (columnInfo.Width + 44).ToString() + "' ");
    txtTemplate.AppendLine("\t\tTypeControl='E'");
    txtTemplate.AppendLine("\t\tShowImage='False'");
    // Only key columns get the 'Obligatorio' validation type; every other search column leaves
    // ValidationType unset.
    if (columnInfo.IsKeyColumn == true)
    {
        txtTemplate.AppendLine("\t\tValidationType='Obligatorio' ");
    }
    txtTemplate.AppendLine("\t\tVerticalAlignment='Top' HorizontalAlignment='Left' /> ");
    txtTemplate.AppendLine("</DataTemplate> ");

    return (DataTemplate)XamlReader.Parse(txtTemplate.ToString());
}
/// <summary>
/// Shows the bound value as a colored rectangle that is half the column's width, in a left-aligned
/// grid that is DEFAULT_ROW_HEIGHT tall. The fill passes through the BackColorConverter resource,
/// which must be resolvable when the template loads. A Width of 80 gives a 40-pixel rectangle; if
/// Width is an integer, a width of 81 also gives 40.
/// </summary>
private DataTemplate DataTemplateColor(ColumnDefinition columnInfo)
{
    StringBuilder ColorTemplate = new StringBuilder();

    ColorTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'  >");
    ColorTemplate.AppendLine("\t<Grid Height= '" + DEFAULT_ROW_HEIGHT + "'  HorizontalAlignment='Left' > ");
    ColorTemplate.AppendLine("\t\t<Grid.ColumnDefinitions> ");
    ColorTemplate.AppendLine("\t\t\t<ColumnDefinition Width='" + columnInfo.Width + "'/> ");
    ColorTemplate.AppendLine("\t\t</Grid.ColumnDefinitions> ");
    ColorTemplate.AppendLine("\t\t<Rectangle Fill='{Binding " + columnInfo.Name + ", Converter={StaticResource BackColorConverter}}' Width='" + columnInfo.Width / 2 + "'> ");
    ColorTemplate.AppendLine("\t\t</Rectangle> ");
    ColorTemplate.AppendLine("\t</Grid> ");
    ColorTemplate.AppendLine("</DataTemplate> ");

    return (DataTemplate)XamlReader.Parse(ColorTemplate.ToString());
}
/// <summary>
/// Text box with a 20-pixel search button beside it. The text box binds two-way to the column's
/// Name. Its IsReadOnly and TextAlignment attributes come straight from the ColumnDefinition's
/// string forms, so those values must be spelled the way XAML accepts them.
/// </summary>
private DataTemplate DataTemplateTextAndButton(ColumnDefinition columnInfo)
{
    StringBuilder txtBuscTemplate = new StringBuilder();

    txtBuscTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
    txtBuscTemplate.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
    txtBuscTemplate.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");

    txtBuscTemplate.AppendLine("\t<Grid>");
    txtBuscTemplate.AppendLine("\t\t<Grid.ColumnDefinitions> ");
    txtBuscTemplate.AppendLine("\t\t\t<ColumnDefinition Width='*'/> ");
    txtBuscTemplate.AppendLine("\t\t\t<ColumnDefinition Width='20'/> ");
    txtBuscTemplate.AppendLine("\t\t</Grid.ColumnDefinitions> ");


    txtBuscTemplate.AppendLine("\t\t<TextBox x:Name='TextBoxSearch' Text='{Binding " + columnInfo.Name + ", Mode=TwoWay }' Grid.Column='0' ");
    txtBuscTemplate.AppendLine("\t\t\tIsReadOnly='" + columnInfo.IsReadOnly + "'");
    txtBuscTemplate.AppendLine("\t\t\tTextAlignment='" + columnInfo.TextAlignment + "'");
    // The text box width is reduced by 20 to match the 20-pixel button column, so a column Width
    // of 120 gives a text box 100 pixels wide.
    txtBuscTemplate.AppendLine("\t\t\tWidth='" + (columnInfo.Width - 20) + "'");

    // MaxLength is written only when it is positive, so zero or a negative value leaves the length
    // unlimited. It has to be appended before the Tag line because that line closes the TextBox
    // element.
    if (columnInfo.MaxLength > 0) { txtBuscTemplate.AppendLine("\t\tMaxLength='" + columnInfo.MaxLength + "' "); }

    txtBuscTemplate.AppendLine("\t\t\tTag='" + columnInfo.Name + "'  BorderThickness='0.6'/>");
    txtBuscTemplate.AppendLine("\t\t\t<Button x:Name='BtnSearch' Grid.Column='1'>");
    // The image is added only when ImageSource is not string.Empty; otherwise the button has no
    // content.
    if (columnInfo.ImageSource != string.Empty)
    {
        txtBuscTemplate.AppendLine("\t\t\t\t<StackPanel>");
        txtBuscTemplate.AppendLine("\t\t\t\t\t<Image Source='" + columnInfo.ImageSource + "' Stretch='Uniform' CacheMode='BitmapCache' Width='10' Height='10'/>");
        txtBuscTemplate.AppendLine("\t\t\t\t</StackPanel>");
    }
    txtBuscTemplate.AppendLine("\t\t\t</Button>");
    txtBuscTemplate.AppendLine("\t</Grid>");
    txtBuscTemplate.AppendLine("</DataTemplate>");
    return (DataTemplate)XamlReader.Parse(txtBuscTemplate.ToString());
}
/// <summary>
/// A single stretched ZalvovexButton named BtnSearch, inside a grid 5 pixels narrower than the
/// column, with the column's Name in its Tag.
/// </summary>
private DataTemplate DataTemplateButton(ColumnDefinition columnInfo)
{
    StringBuilder btnBuscTemplate = new StringBuilder();
    btnBuscTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:presentControls='clr-namespace:Zalvovex.BrickControl.Presentation.Controls;assembly=SolnoRen' >");
    btnBuscTemplate.AppendLine("\t<Grid Width='" + (columnInfo.Width - 5) + "'> ");
    btnBuscTemplate.AppendLine("\t\t<Grid.ColumnDefinitions> ");
    btnBuscTemplate.AppendLine("\t\t\t<ColumnDefinition Width='*'/> ");
    btnBuscTemplate.AppendLine("\t\t</Grid.ColumnDefinitions> ");
    // When no CaptionButton is set (null or empty), the button shows the column caption instead.
    // Both texts are escaped before they go into the Content attribute.
    if (string.IsNullOrEmpty(columnInfo.CaptionButton))
    {
        btnBuscTemplate.AppendLine("\t\t<presentControls:ZalvovexButton x:Name='BtnSearch' Content='" + System.Security.SecurityElement.Escape(columnInfo.ColumnCaption) + "'  HorizontalAlignment = 'Stretch'  VerticalAlignment='Stretch' Tag='" + columnInfo.Name + "' />");
    }
    else
    {
        btnBuscTemplate.AppendLine("\t\t<presentControls:ZalvovexButton x:Name='BtnSearch' Content='" + System.Security.SecurityElement.Escape(columnInfo.CaptionButton) + "'  HorizontalAlignment = 'Stretch'  VerticalAlignment='Stretch' Tag='" + columnInfo.Name + "' />");
    }
    btnBuscTemplate.AppendLine("\t</Grid> ");
    btnBuscTemplate.AppendLine("</DataTemplate> ");
    return (DataTemplate)XamlReader.Parse(btnBuscTemplate.ToString());
}
/// <summary>
/// Editable checkbox, 21 pixels high and centred, bound two-way to the column's Name.
/// </summary>
private DataTemplate DataTemplateCheckBox(ColumnDefinition columnInfo)
{
    StringBuilder btnBuscTemplate = new StringBuilder();

    btnBuscTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
    btnBuscTemplate.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' ");
    btnBuscTemplate.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
    btnBuscTemplate.AppendLine("\t<CheckBox Height= '" + 21 + "' x:Name='CheckboxItem' IsChecked='{Binding " + columnInfo.Name + ", Mode=TwoWay }'  Tag='" + columnInfo.Name + "' HorizontalAlignment='Center' /> ");
    btnBuscTemplate.AppendLine("</DataTemplate> ");

    return (DataTemplate)XamlReader.Parse(btnBuscTemplate.ToString());
}

/// <summary>
/// Same checkbox as the editable one, but not centred and with IsHitTestVisible off, so clicks do
/// not toggle it. Changes to the bound value still show because the two-way binding remains.
/// </summary>
private DataTemplate DataTemplateItemCheckBox(ColumnDefinition columnInfo)
{
    StringBuilder btnBuscTemplate = new StringBuilder();

    btnBuscTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
    btnBuscTemplate.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' ");
    btnBuscTemplate.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
    btnBuscTemplate.AppendLine("\t<CheckBox Height= '" + 21 + "' x:Name='CheckboxItem' IsChecked='{Binding " + columnInfo.Name + ", Mode=TwoWay }'  Tag='" + columnInfo.Name + "' IsHitTestVisible='False' /> ");
    btnBuscTemplate.AppendLine("</DataTemplate> ");

    return (DataTemplate)XamlReader.Parse(btnBuscTemplate.ToString());
}



/// <summary>
/// Display-only combo cell. A TextBlock shows the bound value after it passes through
/// ComboBoxItemConverter, which receives the column's item list as its parameter. The list's
/// resource key is "itemsCombo" followed by the Name, ParentLayout and Layout strings joined
/// together, so Name "Status", ParentLayout "Orders" and Layout "Lines" give
/// "itemsComboStatusOrdersLines".
/// </summary>
private DataTemplate DataTemplateComboBoxBlock(ColumnDefinition columnInfo)
{
    StringBuilder cboTemplate = new StringBuilder();


    cboTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
    cboTemplate.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
    cboTemplate.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
    cboTemplate.AppendLine("\t<Grid>");
    cboTemplate.AppendLine("\t\t<Grid.ColumnDefinitions>");
    cboTemplate.AppendLine("\t\t\t<ColumnDefinition Width='*' />");
    cboTemplate.AppendLine("\t\t</Grid.ColumnDefinitions>");
    cboTemplate.AppendLine("\t\t<TextBlock TextAlignment='" + columnInfo.HorizontalAlignment + "'");
    cboTemplate.AppendLine("\t\t\tText='{Binding " + columnInfo.Name + ", Mode=TwoWay,");
    cboTemplate.AppendLine("\t\t\tConverter={StaticResource ComboBoxItemConverter},");
    cboTemplate.AppendLine("           ConverterParameter={StaticResource itemsCombo" + columnInfo.Name + columnInfo.ParentLayout + columnInfo.Layout + "}}'>");
    cboTemplate.AppendLine("\t\t</TextBlock>");
    cboTemplate.AppendLine("\t</Grid>");
    cboTemplate.AppendLine("</DataTemplate>");

    return (DataTemplate)XamlReader.Parse(cboTemplate.ToString());
}
/// <summary>
/// Editable combo cell as wide as the column. Its ItemsSource and the ConverterParameter both come
/// from the same item-list resource. DisplayMemberPath 'Value' matches the KeyValuePair items that
/// setItemsComboBox stores. ComboBoxEditConverter converts between the bound value and the selected
/// item.
/// </summary>
private DataTemplate DataTemplateComboBox(ColumnDefinition columnInfo)
{
    StringBuilder cboTemplate = new StringBuilder();


    cboTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
    cboTemplate.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
    cboTemplate.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
    cboTemplate.AppendLine("\t<Grid>");
    cboTemplate.AppendLine("\t\t<Grid.ColumnDefinitions>");
    cboTemplate.AppendLine("\t\t\t<ColumnDefinition Width='*' />");
    cboTemplate.AppendLine("\t\t</Grid.ColumnDefinitions>");
    cboTemplate.AppendLine("\t\t<ComboBox DisplayMemberPath='Value' ");
    cboTemplate.AppendLine("\t\t\tHorizontalContentAlignment='" + columnInfo.TextAlignment + "'");
    cboTemplate.AppendLine("\t\t\tWidth='" + columnInfo.Width + "'");
    cboTemplate.AppendLine("\t\t\tSelectedItem='{Binding " + columnInfo.Name + ", Mode=TwoWay,");
    cboTemplate.AppendLine("           Converter={StaticResource ComboBoxEditConverter},");
    cboTemplate.AppendLine("           ConverterParameter={StaticResource itemsCombo" + columnInfo.Name + columnInfo.ParentLayout + columnInfo.Layout + "}}'");
    cboTemplate.AppendLine("\t\t\tItemsSource='{StaticResource itemsCombo" + columnInfo.Name + columnInfo.ParentLayout + columnInfo.Layout + "}'>");
    cboTemplate.AppendLine("\t\t</ComboBox>");
    cboTemplate.AppendLine("\t</Grid>");
    cboTemplate.AppendLine("</DataTemplate>");

    return (DataTemplate)XamlReader.Parse(cboTemplate.ToString());
}
/// <summary>
/// A combo box and a 20-pixel button side by side in a grid that is DEFAULT_ROW_HEIGHT tall. The
/// combo is 20 pixels narrower than the column. The column's Focused value goes into the Tag of
/// both the combo and the button. The button image is always written, whatever ImageSource holds.
/// </summary>
private DataTemplate DataTemplateComboBoxAndButton(ColumnDefinition columnInfo)
{
    StringBuilder cboTemplate = new StringBuilder();


    cboTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'");
    cboTemplate.AppendLine("   xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'");
    cboTemplate.AppendLine("   xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' >");
    cboTemplate.AppendLine("   <Grid VerticalAlignment='Top' Height= '" + DEFAULT_ROW_HEIGHT + "'>");
    cboTemplate.AppendLine("   <Grid.ColumnDefinitions>");
    cboTemplate.AppendLine("       <ColumnDefinition Width='*'/>");
    cboTemplate.AppendLine("       <ColumnDefinition Width='20'/>");
    cboTemplate.AppendLine("   </Grid.ColumnDefinitions> ");
    cboTemplate.AppendLine("       <ComboBox DisplayMemberPath='Value' HorizontalAlignment='" + columnInfo.HorizontalAlignment + "' Grid.Column='0'");
    cboTemplate.AppendLine("\t\t\tWidth='" + (columnInfo.Width - 20) + "'");
    cboTemplate.AppendLine("           SelectedItem='{Binding " + columnInfo.Name + ", Mode=TwoWay,");
    cboTemplate.AppendLine("               Converter={StaticResource ComboBoxEditConverter},");
    cboTemplate.AppendLine("               ConverterParameter={StaticResource itemsCombo" + columnInfo.Name + columnInfo.ParentLayout + columnInfo.Layout + "}}'");
    cboTemplate.AppendLine("           ItemsSource='{StaticResource itemsCombo" + columnInfo.Name + columnInfo.ParentLayout + columnInfo.Layout + "}' ");
    cboTemplate.AppendLine("\t\t\tTag = '" + columnInfo.Focused + "'>");
    cboTemplate.AppendLine("       </ComboBox>");
    cboTemplate.AppendLine("       <Button x:Name='BtnSearch' Grid.Column='1' Tag = '" + columnInfo.Focused + "'>");
    cboTemplate.AppendLine("           <StackPanel > ");
    cboTemplate.AppendLine("               <Image Source='" + columnInfo.ImageSource + "' Stretch='Fill' CacheMode='BitmapCache' Width='10' Height='10'/> ");
    cboTemplate.AppendLine("           </StackPanel> ");
    cboTemplate.AppendLine("       </Button> ");
    cboTemplate.AppendLine("   </Grid> ");
    cboTemplate.AppendLine("</DataTemplate> ");

    return (DataTemplate)XamlReader.Parse(cboTemplate.ToString());
}

/// <summary>
/// Stores or replaces the item list for one combo column in the application resources.
/// ResourceDictionary.Add throws on an existing key, so any old entry is removed first. This makes
/// repeated calls for the same name and layouts overwrite the list instead of failing.
/// </summary>
public void setItemsComboBox(string name, string parentLayout, string layout, ObservableCollection<KeyValuePair<object, object>> items)
{
    if (Application.Current.Resources.Contains(COMBO_ITEMS_PROVIDER + name + parentLayout + layout))
    {
        Application.Current.Resources.Remove(COMBO_ITEMS_PROVIDER + name + parentLayout + layout);
    }
    Application.Current.Resources.Add(COMBO_ITEMS_PROVIDER + name + parentLayout + layout, items);
}
/// <summary>
/// Image cell that binds Source to the column's Name, optionally wrapped in a HyperlinkButton. When
/// IsHyperlink is set, the link opens in a new window, and a converter resource turns the same
/// bound value into its address. The opening and closing link tags are guarded by the same flag, so
/// the XAML stays balanced.
/// </summary>
private DataTemplate DataTemplateImagen(ColumnDefinition columnInfo)
{
    StringBuilder txtTemplate = new StringBuilder();

    txtTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' xmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls'>");
    if (columnInfo.IsHyperlink)
    {
        txtTemplate.AppendLine("\t<HyperlinkButton TargetName='_blank' Tag='" + columnInfo.Name + "'");
        txtTemplate.AppendLine("\t\tNavigateUri='{Binding " + columnInfo.Name + ", Mode=TwoWay, Converter={StaticResource HyperLinkEntidadConverter}}'>");
    }
    txtTemplate.AppendLine("\t\t<Image Source='{Binding " + columnInfo.Name + "}' HorizontalAlignment='Center' ");
    // Size precedence: a non-zero ImageWidth sets both ImageWidth and ImageHeight. Failing that, a
    // column wider than 4 gets an image 5 pixels narrower, so 60 becomes 55. Otherwise no size is
    // written and the image keeps its natural size.
    if (columnInfo.ImageWidth != 0)
    {
        txtTemplate.Append("\t\t\tWidth='" + columnInfo.ImageWidth + "' Height='" + columnInfo.ImageHeight + "' ");
    }
    else if(columnInfo.Width > 4)
    {
        txtTemplate.Append("\t\t\tWidth='" + (columnInfo.Width - 5) + "' ");
    }
    // The tooltip binds to the property path named by ImageToolTip, and is left out when that name
    // is null, empty or whitespace.
    if (string.IsNullOrWhiteSpace(columnInfo.ImageToolTip) == false)
    {
        txtTemplate.Append("\t\t\tToolTipService.ToolTip='{Binding " + columnInfo.ImageToolTip + "}' ");
    }
    // This self-closing end finishes the Image element, so the attributes appended above must come
    // before it.
    txtTemplate.Append("\t\t\t\tCacheMode = 'BitmapCache' /> ");


    if (columnInfo.IsHyperlink)
    {
        txtTemplate.AppendLine("\t</HyperlinkButton>");
    }
    txtTemplate.AppendLine("</DataTemplate> ");

    return (DataTemplate)XamlReader.Parse(txtTemplate.ToString());
}
/// <summary>
/// Bullet-graph cell as wide as the column, on a fixed 0 to 100 scale with the scale labels
/// collapsed. The featured measure binds to the column's Name, so values outside 0 to 100 fall off
/// the scale.
/// </summary>
private DataTemplate DataTemplateHorizontalBulletGraph(ColumnDefinition columnInfo)
{
    StringBuilder txtTemplate = new StringBuilder();

    txtTemplate.AppendLine("<DataTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' ");
    txtTemplate.AppendLine("\txmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' ");
    txtTemplate.AppendLine("\txmlns:basics='clr-namespace:System.Windows.Controls;assembly=System.Windows.Controls' ");
    txtTemplate.AppendLine("\txmlns:telerik='http://schemas.telerik.com/2008/xaml/presentation' >");
    txtTemplate.AppendLine("\t<telerik:RadHorizontalBulletGraph ");
    txtTemplate.AppendLine("\t\tWidth='" + columnInfo.Width + "' Height='18' Margin='2' ");
    txtTemplate.AppendLine("\t\tQuantitativeScaleVisibility='Collapsed' BorderBrush='Gray' ");
    txtTemplate.AppendLine("\t\tBorderThickness='1' Minimum='0' Maximum='100' ");
    txtTemplate.AppendLine("\t\tFeaturedMeasure='{Binding " + columnInfo.Name + "}' ");
    txtTemplate.AppendLine("\t\tFeaturedMeasureBrush='Blue' Background='LightGray' ");
    // The attribute uses double quotes because the StringFormat inside it uses single quotes. The
    // leading {} escapes the braces of the format, so a value of 42.567 shows as 42.57% and a
    // value of 50 shows as 50%.
    txtTemplate.AppendLine("\t\tToolTipService.ToolTip=\"{Binding " + columnInfo.Name + ", StringFormat='{}{0:0.##}%'}\"  />");

    txtTemplate.AppendLine("</DataTemplate> ");

    return (DataTemplate)XamlReader.Parse(txtTemplate.ToString());
}
    }

}
