/// <summary>
/// Holds constant strings describing this assembly: the base resource name, the assembly name,
/// product, description and an empty title suffix.
/// </summary>
internal class AssemblyRef
{
	public const string BaseResourceName = "Infragistics.Controls.Schedules.strings";
	internal const string AssemblyName = "InfragisticsSL5.Controls.Schedules.XamGantt.v13.2";
	internal const string AssemblyProduct = "Infragistics Ultimate";
	internal const string AssemblyDescriptionBase = "Gantt Component for Silverlight";
	internal const string ProductTitleSuffix = "";
}
