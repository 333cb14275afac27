namespace Infragistics.Controls.Schedules
{
	/// <summary>A list of view items that adds and removes the matching data items in its source list.</summary>
	internal interface IEditList<T>
	{
		bool AllowAdd { get; }

		bool AllowRemove { get; }

		/// <summary>Commits a new or changed item to the source list; false (with the error) when it failed.</summary>
		bool EndEdit(T item, out DataErrorInfo error);

		/// <summary>Removes the item's data item from the source list; false (with the error) when it failed.</summary>
		bool Remove(T item, out DataErrorInfo error);
	}
}
