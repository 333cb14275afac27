// Stand-in for Infragistics' XamGrid (outside code): the columns used for the rows of one data type.
namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// The set of columns used for the rows whose data is of the type named by <see cref="TargetTypeName"/>.
	/// </summary>
	public class ColumnLayout : ColumnBase
	{
		private readonly ColumnBaseCollection _columns;
		private XamGrid _grid;
		private string _targetTypeName;
		private bool _autoGenerateColumns = true;
		private SummaryRowSettings _summaryRowSettings;

		public ColumnLayout()
		{
			_columns = new ColumnBaseCollection(this);
		}

		public ColumnLayout(XamGrid grid)
			: this()
		{
			_grid = grid;
		}

		public ColumnBaseCollection Columns
		{
			get { return _columns; }
		}

		public new XamGrid Grid
		{
			get { return _grid ?? base.Grid; }
			internal set { _grid = value; }
		}

		/// <summary>The full name of the data type this layout is used for.</summary>
		public string TargetTypeName
		{
			get { return _targetTypeName; }
			set { _targetTypeName = value; this.OnPropertyChanged("TargetTypeName"); }
		}

		/// <summary>The summary row of the rows shown with this layout.</summary>
		public SummaryRowSettings SummaryRowSettings
		{
			get { return _summaryRowSettings ?? (_summaryRowSettings = new SummaryRowSettings()); }
		}

		public bool AutoGenerateColumns
		{
			get { return _autoGenerateColumns; }
			set { _autoGenerateColumns = value; this.OnPropertyChanged("AutoGenerateColumns"); }
		}
	}
}
