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
		private static readonly ResourceManager g_resources = new ResourceManager("XamGantt.Strings", typeof(SR).Assembly);

		public static string GetString(string name)
		{
			if (name == null)
				return null;

			return g_resources.GetString(name, CultureInfo.CurrentUICulture) ?? name;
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
