// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>The filter operands the user can pick for a column, and the one in use.</summary>
	public class FilterColumnSettings
	{
		private readonly ObservableCollection<FilterOperand> _operands = new ObservableCollection<FilterOperand>();

		public ObservableCollection<FilterOperand> RowFilterOperands
		{
			get { return _operands; }
		}

		public FilterOperand FilteringOperand { get; set; }
	}
}
