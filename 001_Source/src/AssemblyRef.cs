/// <summary>
/// Holds the shared assembly name, product name, description base and an empty title suffix as
/// compile-time string constants.
/// </summary>
internal class AssemblyRef
{
	#region Shared Assembly Reference

	internal const string AssemblyName = "InfragisticsSL5.Controls.Maps.XamMap.v13.2";
	internal const string AssemblyProduct = "Infragistics Ultimate";
	internal const string AssemblyDescriptionBase = "Map Component for Silverlight";
	internal const string ProductTitleSuffix = "";

	#endregion
}
