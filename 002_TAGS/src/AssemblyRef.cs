/*
 * Holds constant strings for the assembly's name, product and description metadata; the product
 * title suffix is empty.
 */
using System.Reflection;
using System.Resources;

internal class AssemblyRef
{
    internal const string AssemblyName = "InfragisticsSL5.Controls.Menus.XamTree.v13.2";

    internal const string AssemblyProduct = "Infragistics Ultimate";

    internal const string AssemblyDescriptionBase = "Tree Component for Silverlight";

    internal const string ProductTitleSuffix = "";
}
