// Stand-in for Infragistics' XamGrid (outside code).
using System.Collections;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column whose value is picked from a list in a combo box.</summary>
	public class ComboBoxColumn : EditableColumn
	{
		public IEnumerable ItemsSource { get; set; }

		public string DisplayMemberPath { get; set; }

		public string SelectedValuePath { get; set; }

		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new ComboBoxColumnContentProvider();
		}
	}
}
