/// <summary>
/// Groups compile-time string constants for the assembly name, product name, description base and a
/// title suffix.
/// </summary>
internal class AssemblyRef
{
    internal const string AssemblyName = "InfragisticsSL5.Controls.Timelines.XamTimeline.v13.2";
    internal const string AssemblyProduct = "Infragistics Ultimate";
    internal const string AssemblyDescriptionBase = "Timeline Component for Silverlight";
    internal const string ProductTitleSuffix = "";
}
