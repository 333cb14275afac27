using System.Collections.Generic;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// The map's resource strings.
	/// </summary>
	internal static class SR
	{
		private static readonly Dictionary<string, string> strings = new Dictionary<string, string>
		{
			{ "ZoomIn", "Zoom In" },
			{ "ZoomOut", "Zoom Out" },
			{ "PanNorth", "Pan North" },
			{ "PanWest", "Pan West" },
			{ "PanSouth", "Pan South" },
			{ "PanEast", "Pan East" },
			{ "Back", "Back" },
			{ "FitWindow", "Fit Window" },
			{ "Exception_CorruptShapefileIncorrectFileCode", "The shapefile is corrupt: its file code is not 9994." },
			{ "Exception_CorruptShapefileFailToRead", "The shapefile is corrupt: a shape of type {0} can't be read." },
			{ "Exception_CorruptDbfFileWrongVersion", "The dbf file is corrupt or of an unknown version." },
			{ "Exception_CorruptDbfFileMissingFieldDescriptor", "The dbf file is corrupt: the field descriptors don't end where they should." },
			{ "Exception_UnrecognizedFieldType", "The dbf file holds a field of a type that can't be read." },
			{ "Exception_LayerNameExists", "The map already has a layer named '{0}'." },
			{ "SqlReader_InvalidDataMapping", "The data mapping names a field that the data source does not hold." },
			{ "SqlReader_InvalidDataFormat", "The spatial data is not in a known format." },
			{ "SqlReader_MissingSpatialColumn", "The data mapping names no spatial field: map one to \"Data\"." },
		};

		/// <summary>The string of the given name; the name itself when there is none.</summary>
		public static string GetString(string name)
		{
			string value;
			return strings.TryGetValue(name, out value) ? value : name;
		}
	}
}
