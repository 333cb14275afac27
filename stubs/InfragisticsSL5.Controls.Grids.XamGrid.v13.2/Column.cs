// Stand-in for Infragistics' XamGrid (outside code): a column that shows a value in each row's cell.
using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A data column: each row has a cell whose content its content provider makes.</summary>
	public abstract partial class Column : ColumnBase
	{
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width",
			typeof(ColumnWidth?), typeof(Column), new PropertyMetadata(null));

		public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register("CellStyle",
			typeof(Style), typeof(Column), new PropertyMetadata(null));

		private string _formatString;
		private bool _isReadOnly;
		private double _minimumWidth;
		private double _maximumWidth = double.PositiveInfinity;
		private bool _isFixed;

		public ColumnWidth? Width
		{
			get { return (ColumnWidth?)this.GetValue(WidthProperty); }
			set { this.SetValue(WidthProperty, value); }
		}

		/// <summary>The width the column takes: its numeric width, or a default.</summary>
		public double ActualWidth
		{
			get
			{
				ColumnWidth? width = this.Width;
				return width != null && width.Value.WidthType == ColumnWidthType.Numeric ? width.Value.Value : this.AutoWidthResolved ?? 100;
			}
		}

		public double MinimumWidth
		{
			get { return _minimumWidth; }
			set { _minimumWidth = value; this.OnPropertyChanged("MinimumWidth"); }
		}

		public double MaximumWidth
		{
			get { return _maximumWidth; }
			set { _maximumWidth = value; this.OnPropertyChanged("MaximumWidth"); }
		}

		public Style CellStyle
		{
			get { return (Style)this.GetValue(CellStyleProperty); }
			set { this.SetValue(CellStyleProperty, value); }
		}

		public string FormatString
		{
			get { return _formatString; }
			set { _formatString = value; this.OnPropertyChanged("FormatString"); }
		}

		/// <summary>The format string applied to the cell values.</summary>
		protected internal virtual string FormatStringResolved
		{
			get { return _formatString; }
		}

		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set { _isReadOnly = value; this.OnPropertyChanged("IsReadOnly"); }
		}

		public bool IsFixed
		{
			get { return _isFixed; }
			set { _isFixed = value; this.OnPropertyChanged("IsFixed"); }
		}

		/// <summary>Whether the column's cells may enter edit mode.</summary>
		public virtual bool IsEditable
		{
			get { return false; }
		}

		/// <summary>Creates the object that makes the content (and editor) of the column's cells.</summary>
		protected internal abstract ColumnContentProviderBase GenerateContentProvider();

		/// <summary>Whether the cells show their tool tip even when the text fits.</summary>
		internal virtual bool ShouldAlwaysAllowToolTips(CellBase cell)
		{
			return false;
		}
	}
}
