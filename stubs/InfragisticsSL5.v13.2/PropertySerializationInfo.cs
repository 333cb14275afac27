// Stand-in for Infragistics' shared base library (outside code).
using System;

namespace Infragistics
{
	/// <summary>Describes a serialized property: its name and the type of its value.</summary>
	public class PropertySerializationInfo
	{
		public PropertySerializationInfo(Type type, string name)
		{
			this.Type = type;
			this.Name = name;
		}

		public Type Type { get; private set; }

		public string Name { get; private set; }

		/// <summary>True for a read-only collection property whose items are serialized (and added back when read).</summary>
		public bool IsGetOnlyCollectionProperty { get; set; }
	}
}
