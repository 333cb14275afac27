// Stand-in for Infragistics' XamGrid (outside code): the child bands of a row and its expansion.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public partial class Row
	{
		private bool _isExpanded;

		/// <summary>
		/// The child bands of the row: one for each collection of the row's data that has a column layout of its name
		/// (among the grid's layouts or the child layouts of the row's layout).
		/// </summary>
		public IList<ChildBand> ChildBands
		{
			get
			{
				List<ChildBand> bands = new List<ChildBand>();

				if (this.Data == null)
					return bands;

				foreach (PropertyInfo p in this.Data.GetType().GetProperties())
				{
					if (p.GetIndexParameters().Length > 0 || p.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
						continue;

					ColumnLayout layout = this.Grid != null ? this.Grid.ColumnLayouts[p.Name] : null;

					if (layout == null && this.ColumnLayout != null)
						layout = this.ColumnLayout.Columns.ColumnLayouts[p.Name];

					if (layout != null)
						bands.Add(new ChildBand(this, layout, (IEnumerable)p.GetValue(this.Data)));
				}

				return bands;
			}
		}

		/// <summary>Whether the row shows its child bands; changing it asks the grid first (RowExpansionChanging, which may cancel).</summary>
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				if (_isExpanded == value)
					return;

				if (this.Grid != null && !this.Grid.OnRowExpansionChanging(this))
					return;

				_isExpanded = value;
				this.OnPropertyChanged("IsExpanded");
			}
		}
	}
}
