using System.Collections.ObjectModel;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The elements of a <see cref="MapLayer"/>.
	/// </summary>
	public class MapElementCollection : ObservableCollection<MapElement>
	{
	}
}
