using System.Globalization;
using System.Resources;

namespace Infragistics
{
	/// <summary>
	/// The localizable strings of the gantt (error messages, labels, duration units, timescale texts), read from
	/// its Strings resource; a name without a string gives the name back.
	/// </summary>
	internal static class SR
	{
		// read as a resource set: a ResourceManager scans the assembly's attributes, which name WPF types (ThemeInfo)
		private static readonly ResourceSet g_resources = new ResourceSet(typeof(SR).Assembly.GetManifestResourceStream("XamGantt.Strings.resources"));

		public static string GetString(string name)
		{
			if (name == null)
				return null;

			return g_resources.GetString(name) ?? name;
		}

		public static string GetString(string name, params object[] args)
		{
			string format = GetString(name);

			if (args == null || args.Length == 0)
				return format;

			return string.Format(CultureInfo.CurrentCulture, format, args);
		}
	}
}
