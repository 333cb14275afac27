/*
 * Holds the string names of visual states, grouped into nested classes by state group: three
 * groups for a single group item and three for the bar itself. Each nested class gives its group's
 * name in GroupName and the names of the states in that group, so all callers share one spelling
 * of each name.
 */
namespace Infragistics
{
    static class OutlookBarGroupVisualStates
    {
        public static class CommonStates
        {
            public const string GroupName = "CommonStates";
            public const string Normal = "Normal";
			public const string Selected = "Selected";
            public const string Pressed = "Pressed";
            public const string MouseOverGroup = "MouseOverGroup";
			/// <summary>
			/// Hover and selection together have their own state, separate from MouseOverGroup and
			/// Selected.
			/// </summary>
			public const string HoverAndSelected = "HoverAndSelected";
        }

        public static class DisplayStates
        {
            /// <summary>
            /// The group name here is ImageStates, not the nested class name, so lookups by group
            /// must use this string.
            /// </summary>
            public const string GroupName = "ImageStates";

            public const string IconAndHeader = "IconAndHeader";
            public const string SmallIconOnly = "SmallIconOnly";
            public const string LargeIconOnly = "LargeIconOnly";
        }

        public static class LargeIconSpaceStates
        {
            public const string GroupName = "LargeIconSpaceStates";

            public const string ReserveSpace = "ReserveSpace";
            public const string NoSpace = "NoSpace";
        }
    }

    static class OutlookBarVisualStates
    {
        public static class MinimizedStates
        {
            public const string GroupName = "MinimizedStates";

            public const string Expanded = "Expanded";
            public const string Minimized = "Minimized";
        }

        public static class PopupLocationStates
        {
            public const string GroupName = "PopupLocationStates";

            public const string PopupRight = "PopupRight";
            public const string PopupLeft = "PopupLeft";
        }

		public static class PopupStates
        {
            public const string GroupName = "PopupStates";

            public const string PopupOpened = "PopupOpened";
			public const string PopupClosed = "PopupClosed";
        }
    }
}
