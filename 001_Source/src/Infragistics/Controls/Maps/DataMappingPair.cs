namespace Infragistics.Controls.Maps
{
	/// <summary>
	/// One entry of a <see cref="DataMapping"/>: a source field and the element property it sets.
	/// </summary>
	public class DataMappingPair
	{
		/// <summary>The name of the map element property.</summary>
		public string InternalName { get; set; }

		/// <summary>The name of the source field.</summary>
		public string ExternalName { get; set; }
	}
}
