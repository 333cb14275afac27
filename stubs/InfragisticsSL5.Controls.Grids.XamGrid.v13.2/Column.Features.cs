// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Controls.Grids
{
	public abstract partial class Column
	{
		private SummaryColumnSettings _summaryColumnSettings;
		private FilterColumnSettings _filterColumnSettings;
		private IValueConverter _valueConverter;
		private object _valueConverterParameter;

		/// <summary>Whether the user can move the column.</summary>
		public bool IsMovable { get; set; } = true;

		public bool IsFilterable { get; set; } = true;

		public bool IsSummable { get; set; } = true;

		public bool IsSortable { get; set; } = true;

		public bool IsGroupable { get; set; } = true;

		/// <summary>How the content of the column's cells is aligned.</summary>
		public HorizontalAlignment HorizontalContentAlignment { get; set; } = HorizontalAlignment.Left;

		public SummaryColumnSettings SummaryColumnSettings
		{
			get { return _summaryColumnSettings ?? (_summaryColumnSettings = new SummaryColumnSettings()); }
		}

		public FilterColumnSettings FilterColumnSettings
		{
			get { return _filterColumnSettings ?? (_filterColumnSettings = new FilterColumnSettings()); }
		}

		/// <summary>The converter applied to the cell values before they are shown.</summary>
		public IValueConverter ValueConverter
		{
			get { return _valueConverter; }
			set { _valueConverter = value; this.ResetPanelRows(false); }
		}

		public object ValueConverterParameter
		{
			get { return _valueConverterParameter; }
			set { _valueConverterParameter = value; this.ResetPanelRows(false); }
		}

		private double _contentWidth;

		/// <summary>Whether the column takes the width of its widest cell: it has no width of its own and the grid's
		/// ColumnWidth is Auto or SizeToCells.</summary>
		internal bool IsAutoSized
		{
			get
			{
				XamGrid grid = this.Grid;
				return this.Width == null && grid != null
					&& (grid.ColumnWidth.WidthType == ColumnWidthType.Auto || grid.ColumnWidth.WidthType == ColumnWidthType.SizeToCells);
			}
		}

		/// <summary>The width of the widest cell measured, for an auto-sized column (null otherwise or before any measure).</summary>
		internal double? AutoWidthResolved
		{
			get { return this.IsAutoSized && _contentWidth > 0 ? System.Math.Min(System.Math.Max(_contentWidth, this.MinimumWidth), this.MaximumWidth) : (double?)null; }
		}

		/// <summary>Tells the column the width a cell's content asked for.</summary>
		internal void ReportContentWidth(double width)
		{
			if (width > _contentWidth)
				_contentWidth = width;
		}

		/// <summary>The value shown in the editor for the cell value.</summary>
		internal virtual object ConvertEditorValue(object value)
		{
			return value;
		}

		/// <summary>The cell value for the value in the editor.</summary>
		internal virtual object ConvertEditorValueBack(object value)
		{
			return value;
		}

		/// <summary>The template showing a cell's data item (for template columns), or null.</summary>
		internal virtual DataTemplate ItemTemplateResolved
		{
			get { return null; }
		}

		/// <summary>The template editing a cell's data item (for template columns), or null.</summary>
		internal virtual DataTemplate EditorTemplateResolved
		{
			get { return null; }
		}
	}
}
