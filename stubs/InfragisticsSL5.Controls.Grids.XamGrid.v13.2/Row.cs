// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>A data row.</summary>
	public partial class Row : RowBase
	{
		private bool _isSelected;

		public Row(int index, RowsManager manager, object data)
			: base(index, manager, data)
		{
		}

		public override RowType RowType
		{
			get { return RowType.DataRow; }
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value)
					return;

				_isSelected = value;
				this.OnPropertyChanged("IsSelected");

				XamGrid grid = this.Grid;

				if (grid != null)
				{
					var selected = grid.SelectionSettings.SelectedRows;

					if (value && !selected.Contains(this))
						selected.Add(this);
					else if (!value)
						selected.Remove(this);
				}
			}
		}
	}
}
