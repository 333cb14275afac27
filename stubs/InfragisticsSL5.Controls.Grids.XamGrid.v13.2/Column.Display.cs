// Stand-in for Infragistics' XamGrid (outside code): how a column shows and sorts its values.
using System.Windows;

namespace Infragistics.Controls.Grids
{
	public abstract partial class Column
	{
		private DataField _dataField;

		/// <summary>Whether sorting the column tells upper from lower case.</summary>
		public bool AllowCaseSensitiveSort { get; set; }

		/// <summary>Whether the user can resize the column.</summary>
		public bool IsResizable { get; set; } = true;

		/// <summary>The comparer used to sort the column (null: the values' own order).</summary>
		public object SortComparer { get; set; }

		public HorizontalAlignment? HeaderTextHorizontalAlignment { get; set; }

		public VerticalAlignment? HeaderTextVerticalAlignment { get; set; }

		/// <summary>The property of the data items the column shows.</summary>
		public DataField DataField
		{
			get
			{
				if (_dataField == null || _dataField.Name != this.Key || _dataField.FieldType != this.DataType)
					_dataField = new DataField(this.Key, this.DataType);

				return _dataField;
			}
		}

		/// <summary>Has the grid create (or measure) the rows' cells again.</summary>
		internal void ResetPanelRows(bool releaseRows)
		{
			XamGrid grid = this.ColumnLayout != null ? this.ColumnLayout.Grid : null;

			if (grid != null)
				grid.ResetPanelRows(releaseRows);
		}
	}
}
