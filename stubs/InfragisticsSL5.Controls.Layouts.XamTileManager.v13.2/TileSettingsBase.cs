// Stand-in for Infragistics' XamTileManager (outside code): settings that tell their tile manager when they change.
using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Layouts
{
	/// <summary>Base of the tile settings: a change re-lays the tiles out.</summary>
	public abstract class TileSettingsBase
	{
		internal event EventHandler Changed;

		protected void Set<T>(ref T field, T value)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			OnChanged();
		}

		internal void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}
}
