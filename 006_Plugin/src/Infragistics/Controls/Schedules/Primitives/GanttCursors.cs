using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>
    /// A static helper class for controlling the cursor's appearance.
    /// </summary>
    internal static class GanttCursors
    {
        // Caches the template dictionary from the assembly
        [ThreadStatic]
        private static ResourceDictionary _cursorTemplateDictionary;

        // Helper for caching information about the detected cursor state so we can reduce lookups and XAML query spamming
        [ThreadStatic]
        private static Dictionary<AllowedGanttTaskDragAreaTypes, Tuple<Cursor, DataTemplate, Cursor>> _cachedInfo;

        /// <summary>
        /// Maps the area type to its allowed drag states, then uses the cache keyed by those
        /// states.
        /// </summary>
        internal static void InitializeCursorHelper(GanttTaskDragAreaType areaType, CustomCursorHelper cch)
        {
            InitializeCursorHelper(ProjectUtilities.GetAllowableTaskDragStates(areaType), cch);
        }

        /// <summary>
        /// Configures a <see cref="CustomCursorHelper"/> object to have the correct configuration for a specific cursor operation.
        /// </summary>
        /// <param name="cursorType">The requested mode for retrieving cursor information.</param>
        /// <param name="cch"></param>
        internal static void InitializeCursorHelper(AllowedGanttTaskDragAreaTypes cursorType, CustomCursorHelper cch)
        {
            // Construct the resouce dictionary only once
            if (_cursorTemplateDictionary == null)
            {
                // The fields are ThreadStatic, so each thread loads and keeps its own copy of the
                // dictionary.
                _cursorTemplateDictionary = new ResourceDictionary();
                _cursorTemplateDictionary.Source = CoreUtilities.BuildEmbeddedResourceUri(typeof(XamGantt).Assembly, "Cursors/CursorTemplates.xaml");
            }

            // Construct the cache after template dictionary.  This will avoid a null reference exception
            // if the resource cannot be found
            if (_cachedInfo == null)
                _cachedInfo = new Dictionary<AllowedGanttTaskDragAreaTypes, Tuple<Cursor, DataTemplate, Cursor>>();

            Tuple<Cursor, DataTemplate, Cursor> cachedInfo;
            // A hit restores all three values, nulls included, so the helper ends up exactly as on
            // the first lookup.
            if (_cachedInfo.TryGetValue(cursorType, out cachedInfo))
            {
                cch.FallbackCursor = cachedInfo.Item1;
                cch.CursorTemplate = cachedInfo.Item2;
                cch.CustomCursor   = cachedInfo.Item3;
            }
            else
            {
                string resourceKey;
                // Any value not matched exactly goes to the default: no fallback cursor and no
                // template.
                switch (cursorType)
                {
                    case AllowedGanttTaskDragAreaTypes.MoveTaskBar:
                        cch.FallbackCursor = Cursors.Hand;
                        resourceKey = "MoveEWCursor";
                        break;

                    case AllowedGanttTaskDragAreaTypes.StartLink:
                    case AllowedGanttTaskDragAreaTypes.FinishLink:
                        cch.FallbackCursor = Cursors.Hand;
                        resourceKey = "Link";
                        break;

                    case AllowedGanttTaskDragAreaTypes.ResizeTaskBarEnd:
                        cch.FallbackCursor = Cursors.SizeWE;
                        resourceKey = "ResizeRightCursor";
                        break;

                    case AllowedGanttTaskDragAreaTypes.ChangePercentComplete:
                        cch.FallbackCursor = Cursors.SizeWE;
                        resourceKey = "ResizePercentCursor";
                        break;

                    default:
                        cch.FallbackCursor = null;
                        resourceKey = null;
                        break;
                }

                // There is no custom cursor to fallback on since we are using an embedded
                // resource for the template
                cch.CustomCursor = null;

                // Cleared first so a missing key or failed lookup leaves the template null instead
                // of a value from an earlier call.
                cch.CursorTemplate = null;
                if (resourceKey != null)
                {
                    // Lookup errors are swallowed. The helper then has only the fallback cursor,
                    // and that result is cached too, so the lookup is not retried for this type on
                    // this thread.
                    try { cch.CursorTemplate = _cursorTemplateDictionary[resourceKey] as DataTemplate; }
                    catch { }
                }

                // Stored for every computed type, failed template lookups included. Later calls on
                // this thread skip the resource query.
                _cachedInfo[cursorType] = Tuple.Create(cch.FallbackCursor, cch.CursorTemplate, cch.CustomCursor);
            }
        }
    }
}
