// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>Turns objects of one type into property name/value pairs and back.</summary>
	public abstract class ObjectSerializationInfo
	{
		/// <summary>The properties written for an object.</summary>
		public IEnumerable<PropertySerializationInfo> SerializedProperties
		{
			get { return this.GetSerializedProperties(); }
		}

		protected abstract IEnumerable<PropertySerializationInfo> GetSerializedProperties();

		public abstract Dictionary<string, object> Serialize(object obj);

		public abstract object Deserialize(Dictionary<string, object> values);
	}
}
