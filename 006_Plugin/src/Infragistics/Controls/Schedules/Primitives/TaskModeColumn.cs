using System;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Grids;
using System.Windows.Controls;
using Infragistics.Controls.Primitives;
using Infragistics.Collections;
using Infragistics.Controls.Schedules.Primitives;
using Infragistics.Controls.Schedules;
// using Infragistics.Controls.Interactions.Primitives; (no library holds this namespace; nothing the file uses lives there)

namespace Infragistics.Controls.Schedules.Primitives
{
    /// <summary>
    /// Used to display mode (manual/auto) per task.
    /// </summary>
    internal class TaskModeColumn : CustomDisplayEditableColumn
    {
		#region Constructor
        /// <summary>
        /// Creates an instance of the control.
        /// </summary>
        public TaskModeColumn()
        {
            this.AllowToolTips = AllowToolTips.Always;
            this.InfoProviderResolved = this.InfoProvider ?? SharedInfoProvider;
        }
		#endregion //Constructor

		#region GenerateContentProvider

		/// <summary>
		/// Generates a content provider for the column.
		/// </summary>
		/// <returns>A new column content provider.</returns>
		/// <seealso cref="ColumnContentProviderBase"/>
		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new TaskModeColumnContentProvider();
		}

		#endregion //GenerateContentProvider

		#region ShouldAllowToolTips (internal)

		/// <summary>
		/// Returns whether tooltips should always (e.g. regardless of truncation) be displayed.
		/// </summary>
		/// <param name="cell">the cell being evaluated</param>
		/// <returns>true if tooltips are unconditionally displayed</returns>
		internal override bool ShouldAlwaysAllowToolTips(CellBase cell)
		{
			if (!base.ShouldAlwaysAllowToolTips(cell))
				return false;
			if (this.ColumnLayout != null)
			{
				XamGrid g = this.ColumnLayout.Grid;
				if (g == null || cell == null || g.CurrentEditCell == cell || g.CurrentEditRow == cell.Row)
					return false;
			}
			return true;
		}

		#endregion //ShouldAllowToolTips (internal)

		#region InfoProvider

        private static void OnInfoProviderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TaskModeColumn c = (TaskModeColumn)d;
            c.InfoProviderResolved = e.NewValue as ProjectTaskModeResourceProvider ?? SharedInfoProvider;
        }

        /// <summary>
        /// Identifies the <see cref="InfoProvider"/> dependency property
        /// </summary>
        public static readonly DependencyProperty InfoProviderProperty = DependencyPropertyUtilities.Register(
            "InfoProvider",
            typeof(ProjectTaskModeResourceProvider),
            typeof(TaskModeColumn),
            DependencyPropertyUtilities.CreateMetadata(null, OnInfoProviderChanged)
        );

        /// <summary>
        /// Gets/sets the provider that should be used to supply resources for display and editing.
        /// </summary>
        /// <seealso cref="InfoProviderProperty"/>
        /// <seealso cref="InfoProviderResolved"/>
        public ProjectTaskModeResourceProvider InfoProvider
        {
            get { return (ProjectTaskModeResourceProvider)this.GetValue(InfoProviderProperty); }
            set { this.SetValue(InfoProviderProperty, value); }
        }

        #endregion //InfoProvider

		#region InfoProviderResolved

        private static void OnInfoProviderResolvedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TaskModeColumn c = (TaskModeColumn)d;
            ProjectUtilities.ResetPanelRows(c, true);
            var provider = (ProjectTaskModeResourceProvider)e.NewValue;
            DataTemplate template = provider[ProjectTaskModeResource.ToolTip] as DataTemplate;
            c.ToolTipContentTemplate = template;
        }

        private static readonly DependencyPropertyKey InfoProviderResolvedPropertyKey = DependencyPropertyUtilities.RegisterReadOnly(
            "InfoProviderResolved",
            typeof(ProjectTaskModeResourceProvider),
            typeof(TaskModeColumn),
            null,
            OnInfoProviderResolvedChanged
        );

        /// <summary>
        /// Identifies the read-only <see cref="InfoProviderResolved"/> dependency property.
        /// </summary>
        /// <seealso cref="InfoProviderResolvedProperty"/>
        public static readonly DependencyProperty InfoProviderResolvedProperty = InfoProviderResolvedPropertyKey.DependencyProperty;

        /// <summary>
        /// Returns the provider that should be used to supplier resources for display and editing.
        /// </summary>
        /// <seealso cref="InfoProviderResolvedProperty"/>
        /// <seealso cref="InfoProvider"/>
        public ProjectTaskModeResourceProvider InfoProviderResolved
        {
            get { return (ProjectTaskModeResourceProvider)this.GetValue(InfoProviderResolvedProperty); }
            private set
            {
                this.SetValue(InfoProviderResolvedPropertyKey, value);
            }
        }

        internal static ProjectTaskModeResourceProvider SharedInfoProvider
        {
            get
            {
                if (_shared == null)
                    _shared = new ProjectTaskModeResourceProvider();

                return _shared;
            }
        }

		#endregion //InfoProviderResolved

        [ThreadStatic]
        private static ProjectTaskModeResourceProvider _shared;



    }
}
