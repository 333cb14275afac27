using System;

namespace Infragistics.Controls.Maps
{

	/// <summary>
	/// Delegate used to define event handler for <see cref="MapLayerBase.ImportCompleted"/> event.
	/// </summary>
	/// <param name="sender">The object sending the event.</param>
	/// <param name="e">Arguments for handling the event.</param>
	public delegate void MapLayerImportEventHandler(object sender, MapLayerImportEventArgs e);

	/// <summary>
	/// Enumeration for specifying data loading status.
	/// </summary>
	public enum MapLayerImportAction
	{
		/// <summary>
		/// Loading of data is beginning.
		/// </summary>
		Start,
		
		/// <summary>
		/// Loading of data is in progress.
		/// </summary>
		Progress,
		
		/// <summary>
		/// Loading of data is complete.
		/// </summary>
		End,

		/// <summary>
		/// Loading of data failed. Adding a member before this one shifts the numeric values of the
		/// members that follow it.
		/// </summary>
		Error,
	}

}
