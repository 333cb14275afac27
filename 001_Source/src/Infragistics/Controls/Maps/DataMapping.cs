using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// Maps the names of a data source's fields (a shapefile's columns, a data row's properties) to the
	/// names of map element properties.
	/// </summary>
	public class DataMapping : List<DataMappingPair>
	{
		/// <summary>
		/// The element property names mapped from a source field, or null when the field is not mapped.
		/// </summary>
		public IEnumerable<string> GetInternalNames(string externalName)
		{
			List<string> names = null;
			foreach (DataMappingPair pair in this)
			{
				if (string.Equals(pair.ExternalName, externalName, StringComparison.OrdinalIgnoreCase))
				{
					if (names == null)
						names = new List<string>();
					names.Add(pair.InternalName);
				}
			}
			return names;
		}
	}
}
