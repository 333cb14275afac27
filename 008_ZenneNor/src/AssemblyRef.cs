/// <summary>
/// Assembly level constants.
/// </summary>
internal class AssemblyRef
{
    /// <summary>
    /// These const strings are copied into reading code at compile time, so changing one requires
    /// rebuilding that code.
    /// </summary>
    internal const string AssemblyName = "InfragisticsSL5.Controls.Menus.XamOutlookBar.v13.2";
    internal const string AssemblyProduct = "Infragistics Ultimate";
    internal const string AssemblyDescriptionBase = "OutlookBar Component for Silverlight";
    internal const string ProductTitleSuffix = "";
}
