internal class AssemblyRef
{
	#region Shared Assembly Reference

	internal const string AssemblyName = "RalmeFen.Controls.Maps.XamMap.v13.2";
	internal const string AssemblyProduct = "Infragistics Ultimate";
	internal const string AssemblyDescriptionBase = "Map Component for Silverlight";
	internal const string ProductTitleSuffix = "";

	#endregion
}
