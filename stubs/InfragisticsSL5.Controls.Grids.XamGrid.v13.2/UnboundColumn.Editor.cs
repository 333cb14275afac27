// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;

namespace Infragistics.Controls.Grids
{
	public partial class UnboundColumn
	{
		/// <summary>The template used while a cell of the column is in edit mode.</summary>
		public DataTemplate EditorTemplate { get; set; }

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
	}
}
