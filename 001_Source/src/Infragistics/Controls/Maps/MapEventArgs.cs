using System;
using System.Collections.Specialized;
using System.Collections.Generic;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The event that happens when the MapBrushes collection is changed.
	/// </summary>
	public class MapBrushesChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the MapBrushesChangedEventArgs class.
		/// </summary>
		public MapBrushesChangedEventArgs(BrushCollection brushes)
		{
			this.Brushes = brushes;
			// This constructor always leaves CollectionChangedEventArgs null, so handlers must
			// allow for null and read the brushes from Brushes alone.
			this.CollectionChangedEventArgs = null;
		}

		/// <summary>
		/// Initializes a new instance of the MapBrushesChangedEventArgs class.
		/// </summary>
		public MapBrushesChangedEventArgs(BrushCollection brushes, NotifyCollectionChangedEventArgs collectionChangedEventArgs)
		{
			// Neither argument is checked, so a caller can still pass null for
			// collectionChangedEventArgs.
			this.Brushes = brushes;
			this.CollectionChangedEventArgs = collectionChangedEventArgs;
		}

		/// <summary>
		/// Returns the new Map brushes.
		/// </summary>
		public BrushCollection Brushes { get; private set; }

		/// <summary>
		/// Returns the event arguments that describe the changed that happend to the Brushes collection.
		/// </summary>
		public NotifyCollectionChangedEventArgs CollectionChangedEventArgs { get; private set; }
	}

	/// <summary>
	/// The Render Event args.
	/// </summary>
    public class MapElementRenderEventArgs : System.EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the MapElementRenderEventArgs class.
		/// </summary>
        public MapElementRenderEventArgs(MapElement element)
		{
			// Element has an internal setter, so only code in this assembly can swap it after
			// construction.
			this.Element = element;
		}

		/// <summary>
		/// Returns the element whose color is being changd.
		/// </summary>
        public MapElement Element { get; internal set; }
	}

	/// <summary>
	/// An EventArgs for handling the layers of a xamMap Changed event.
	/// </summary>
	public class MapLayersChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Constructs an instance of a <see cref="MapLayersChangedEventArgs" /> object.
		/// </summary>
		public MapLayersChangedEventArgs(System.Collections.IList oldLayers, System.Collections.IList newLayers)
		{
			// The list references are stored as given, not copied, so later edits to either list
			// show through these properties. Null is accepted for both.
			this.OldLayers = oldLayers;
			this.NewLayers = newLayers;
		}

		/// <summary>
		/// Returns a collection of old <see cref="MapContentLayer"/> objects that were replaced by the LayersChanged event.
		/// </summary>
		public System.Collections.IList OldLayers { get; private set; }

		/// <summary>
		/// Returns a collection of new <see cref="MapContentLayer"/> objects that were set by the LayersChanged event.
		/// </summary>
		public System.Collections.IList NewLayers { get; private set; }
	}

	#region MapValueScaleChangedEventArgs

    /// <summary>
    /// An EventArgs for handling the Value Scale of a xamMap Changed event.
    /// </summary>
	public class MapValueScaleChangedEventArgs : System.EventArgs
	{
	}

    #endregion
}
