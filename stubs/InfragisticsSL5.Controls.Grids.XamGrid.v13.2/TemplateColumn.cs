// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>A column bound to a property whose cells show the row's data item through templates.</summary>
	public class TemplateColumn : EditableColumn
	{
		/// <summary>The template showing the cell.</summary>
		public DataTemplate ItemTemplate { get; set; }

		/// <summary>The template used while the cell is in edit mode (none: the column is not editable).</summary>
		public DataTemplate EditorTemplate { get; set; }

		/// <summary>The template of the column's cell in the filter row.</summary>
		public DataTemplate FilterItemTemplate { get; set; }

		public override bool IsEditable
		{
			get { return this.EditorTemplate != null && !this.IsReadOnly; }
		}

		internal override DataTemplate ItemTemplateResolved
		{
			get { return this.ItemTemplate; }
		}

		internal override DataTemplate EditorTemplateResolved
		{
			get { return this.EditorTemplate; }
		}

		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new TemplateColumnContentProvider();
		}
	}
}
