/*
 * Event argument types for the map. Two carry a mouse position and, optionally, the element under
 * it. One carries a layer import action together with either the exception that ended it or a
 * progress value.
 */
using System;
using System.Windows;

namespace Infragistics.Controls.Maps
{
	#region MapMouseEventArgs ...
	public class MapMouseEventArgs : EventArgs
	{
		/// <summary>
		/// Element is null when only a position is given.
		/// </summary>
		public MapMouseEventArgs(Point position) : this(position, null) { }

		public MapMouseEventArgs(Point position, MapElement element)
		{
			this.Position = position;
			this.Element = element;
		}

		public MapElement Element { get; private set; }
		public Point Position { get; private set; }
	}
	#endregion

	#region MapMouseButtonEventArgs ...
	/// <summary>
	/// Same shape as MapMouseEventArgs, but a separate type for button events.
	/// </summary>
	public class MapMouseButtonEventArgs : EventArgs
	{
		public MapMouseButtonEventArgs(Point position) : this(position, null) { }

		public MapMouseButtonEventArgs(Point position, MapElement element)
		{
			this.Position = position;
			this.Element = element;
		}

		public MapElement Element { get; private set; }
		public Point Position { get; private set; }
	}
	#endregion

	#region MapLayerImportEventArgs ...
	public class MapLayerImportEventArgs : EventArgs
	{
		/// <summary>
		/// Exception is null here, and Progress keeps its default of 0.
		/// </summary>
		public MapLayerImportEventArgs(MapLayerImportAction action)
		{
			this.Action = action;
			this.Exception = null;
		}

		/// <summary>
		/// Progress keeps its default of 0 with this constructor.
		/// </summary>
		public MapLayerImportEventArgs(MapLayerImportAction action, Exception exception)
		{
			this.Action = action;
			this.Exception = exception;
		}

		/// <summary>
		/// Exception keeps its default of null with this constructor.
		/// </summary>
		public MapLayerImportEventArgs(MapLayerImportAction action, double progress)
		{
			this.Action = action;
			this.Progress = progress;
		}

		public MapLayerImportAction Action { get; private set; }
		public Exception Exception { get; private set; }
		public double Progress { get; private set; }
	}
	#endregion
}
