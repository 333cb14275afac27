// Stand-in for Infragistics' shared base library (outside code): geometry helpers called by the controls.
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>Geometry helpers.</summary>
	public static class GeometryUtil
	{
		/// <summary>A deep, modifiable copy of geometry (null stays null).</summary>
		public static Geometry Duplicate(this Geometry geometry)
		{
			return geometry == null ? null : geometry.Clone();
		}
	}
}
