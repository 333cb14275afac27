// Stand-in for Infragistics' XamGrid (outside code).
using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>Tells that a selection collection of the grid changed.</summary>
	public class SelectionCollectionChangedEventArgs<T> : EventArgs
	{
		public SelectionCollectionChangedEventArgs(T previouslySelectedItems, T newSelectedItems)
		{
			this.PreviouslySelectedItems = previouslySelectedItems;
			this.NewSelectedItems = newSelectedItems;
		}

		public T PreviouslySelectedItems { get; private set; }

		public T NewSelectedItems { get; private set; }
	}
}
