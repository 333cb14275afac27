namespace Infragistics.Controls.Schedules
{
	/// <summary>A set of property mappings.</summary>
	public interface IPropertyMappingCollection<TKey>
	{
		/// <summary>Whether the properties without a mapping map to the data property of the same name.</summary>
		bool UseDefaultMappings { get; }

		/// <summary>The name of the data property mapped to the property, or null.</summary>
		string GetDataObjectProperty(TKey key);
	}
}
