using Infragistics.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Represents a collection of <see cref="ProjectColumnSortDescription"/> objects which are used to specify the sort order of <see cref="XamProjectGrid"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">Each item represents a sort, depending on which property path is specfied and whether the sort is ascending or desceding.</para>
	/// </remarks>
	public class ProjectColumnSortDescriptionCollection : ObservableCollectionExtended<ProjectColumnSortDescription>
	{
		internal ProjectColumnSortDescriptionCollection()
			: base( false, false )
		{ }

		protected override bool NotifyItemsChanged
		{
			get { return true; }
		}

		/// <summary>
		/// Null items are rejected, and every item is sealed before the base add step runs, so it
		/// cannot be changed once it is in the collection.
		/// </summary>
		protected override void OnItemAdding( ProjectColumnSortDescription itemAdded )
		{
			CoreUtilities.ValidateNotNull( itemAdded );
			itemAdded.Seal();
			base.OnItemAdding( itemAdded );
		}
	}
}
