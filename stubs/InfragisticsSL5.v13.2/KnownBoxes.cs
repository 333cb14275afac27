// Stand-in for Infragistics' shared base library (outside code): shared boxed values.
using System.Windows;

namespace Infragistics
{
	/// <summary>Boxed instances of common values, so that they are not boxed again and again.</summary>
	public static class KnownBoxes
	{
		public static readonly object FalseBox = false;
		public static readonly object TrueBox = true;
		public static readonly object VisibilityVisibleBox = Visibility.Visible;
		public static readonly object VisibilityCollapsedBox = Visibility.Collapsed;
		public static readonly object VisibilityHiddenBox = Visibility.Hidden;

		public static object FromValue(bool value)
		{
			return value ? TrueBox : FalseBox;
		}

		public static object FromValue(bool? value)
		{
			return value == null ? null : FromValue(value.Value);
		}

		public static object FromValue(Visibility value)
		{
			switch (value)
			{
				case Visibility.Visible:
					return VisibilityVisibleBox;
				case Visibility.Collapsed:
					return VisibilityCollapsedBox;
				default:
					return VisibilityHiddenBox;
			}
		}
	}
}
