using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;

/// <summary>
/// The localizable strings of the outlook bar: its own Strings resource, after any resources registered
/// with <see cref="Infragistics.Controls.Menus.XamOutlookBar.RegisterResources"/>.
/// </summary>
internal static class SR
{
	private static readonly ResourceManager DefaultResources = new ResourceManager("XamOutlookBar.Strings", typeof(SR).Assembly);
	private static readonly List<KeyValuePair<string, ResourceManager>> AddedResources = new List<KeyValuePair<string, ResourceManager>>();

	/// <summary>
	/// Returns the string of the given name, from the last registered resource that holds it.
	/// </summary>
	public static string GetString(string name)
	{
		lock (AddedResources)
		{
			for (int i = AddedResources.Count - 1; i >= 0; i--)
			{
				string value = AddedResources[i].Value.GetString(name, CultureInfo.CurrentUICulture);
				if (value != null)
					return value;
			}
		}

		return DefaultResources.GetString(name, CultureInfo.CurrentUICulture) ?? name;
	}

	/// <summary>
	/// Registers a resource of the given name held by the given assembly.
	/// </summary>
	public static void AddResource(string name, Assembly assembly)
	{
		lock (AddedResources)
		{
			RemoveResource(name);
			AddedResources.Add(new KeyValuePair<string, ResourceManager>(name, new ResourceManager(name, assembly)));
		}
	}

	/// <summary>
	/// Unregisters the resource of the given name.
	/// </summary>
	public static void RemoveResource(string name)
	{
		lock (AddedResources)
		{
			AddedResources.RemoveAll(pair => pair.Key == name);
		}
	}
}
