// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
	/// <summary>A collection of selected grid objects that tells its grid when it changes.</summary>
	public abstract class SelectionCollection<T> : ObservableCollection<T>
	{
		internal event EventHandler Changed;

		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			base.OnCollectionChanged(e);

			var handler = this.Changed;

			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}
