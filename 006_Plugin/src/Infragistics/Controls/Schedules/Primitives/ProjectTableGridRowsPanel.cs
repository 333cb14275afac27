using System.Windows;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Grids;

namespace Infragistics.Controls.Schedules.Primitives
{
	/// <summary>
	/// "Rows panel" that allows range generators in the ProjectTableGrid to be arranged and measured.
	/// </summary>
	public class ProjectTableGridRowsPanel : RowsPanel
	{
		#region Constructor

		/// <summary>
		/// Creates an instance of ProjectTableGridRowsPanel.
		/// </summary>
		public ProjectTableGridRowsPanel()
			: base()
		{
		}

		#endregion Constructor

		#region Methods

		#region Base Overrides

		#region MeasureOverride (RowsPanel)
		/// <summary>
		/// Invoked when layout sizing is required.
		/// </summary>
		/// <param name="availableSize">The size of the region that is available for the panel's content.</param>
		/// <returns>The size the panel's content has chosen, based on the availableSize parameter.</returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			Size size = base.MeasureOverride(availableSize);

			// Give the grid a chance to do some post measure logic (since this measure pass has an
			// accurate visible range list
			ProjectTableGrid grid = this.Grid as ProjectTableGrid;
			if (grid != null)
				grid.OnAfterRowsPanelMeasure(this, size);

			return size;
		} 
		#endregion //MeasureOverride (RowsPanel)

		#region RenderRow (RowsPanel)
		/// <summary>
		/// Invoked to allow derived classes to prepare a row before it is rendered.
		/// </summary>
		/// <param name="row">The row object being rendered.</param>
		/// <param name="availableWidth">The available width (or Infinity) for the row to use when rendering.</param>
		/// <returns>The actual size that the rendered row element measures.</returns>
		protected override Size RenderRow(RowBase row, double availableWidth)
		{
			ProjectTableGrid grid = this.Grid as ProjectTableGrid;

			if (grid != null)
				grid.OnBeforeRenderRow(row);

			Size size = base.RenderRow(row, availableWidth);

			if (grid != null)
				size = grid.OnAfterRenderRow(row, size);

			return size;
		} 
		#endregion //RenderRow (RowsPanel)

		#endregion //Base Overrides

		#endregion //Methods
	}
}
