/*
 * Supplies the display and editor elements for task-mode grid cells. Display goes through one
 * reused TaskModeDisplayControl: its Content is bound to the cell value and its Task is the row's
 * ProjectTask. That control picks a DataTemplate from the column's resolved resource provider
 * during measure, after its content, provider, task or a relevant task property changes. Editing
 * uses a ComboBox with two boxed-bool items, true for manual and false for automatic, bound
 * two-way through editorBinding. Changes are reported with NotifyEditorValueChanged until
 * EditorRemoved detaches the combo. Every provider on a thread shares one combo item template
 * built from XAML.
 */
using System;
using System.Linq;
using System.Text;
using Infragistics.Controls.Grids.Primitives;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using System.Windows.Data;
using Infragistics.Controls.Schedules.Primitives;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class TaskModeColumnContentProvider : ColumnContentProviderBase
	{
		#region Member Variables

        /// <summary>
        /// Becomes true once Content has been bound, so AdjustDisplayElement binds at most once;
        /// ResolveDisplayElement rebinds whenever it receives a binding.
        /// </summary>
        private bool _bindingSet;
        /// <summary>
        /// Created in the constructor and reused for every cell this provider serves.
        /// </summary>
        private TaskModeDisplayControl _display;
        /// <summary>
        /// Built lazily by ResolveEditorControl and dropped by EditorRemoved, so each new edit
        /// session rebuilds its items from the task's current IsActive.
        /// </summary>
        private ComboBox _combo;
        /// <summary>
        /// ThreadStatic, so each thread builds the XAML template once and every provider on that
        /// thread reuses it.
        /// </summary>
        [ThreadStatic]
        private static DataTemplate _comboItemTemplate;

		#endregion //Member Variables

		#region Constructor
		
		internal TaskModeColumnContentProvider()
            : base()
		{
            this._display = new TaskModeDisplayControl();
		}
		#endregion //Constructor

		#region Base class overrides

		#region AdjustDisplayElement
		/// <summary>
		/// Adjusts the properties of the display element.
		/// </summary>
		/// <param name="cell">The cell whose content is being populated.</param>
		public override void AdjustDisplayElement(Cell cell)
		{
			base.AdjustDisplayElement(cell);

		    if (this._display != null)
            {
                // A row whose data is not a ProjectTask yields null, which the display control
                // treats as an active task.
                this._display.Task = cell.Row.Data as ProjectTask;
            }

            if (this._bindingSet == false)
            {
                // If ResolveBinding returns null, _bindingSet stays false and binding is tried
                // again on the next adjust.
                Binding b = this.ResolveBinding( cell );
                if (b != null)
                {
					// Hands the column's resolved provider to the display control; without a
					// provider VerifyTemplate leaves ContentTemplate null.
					this.VerifyDisplayElement(cell);

                    this._display.SetBinding(ContentControl.ContentProperty, b);
                    this._bindingSet = true;
                }
            }
		}
		#endregion //AdjustDisplayElement

        #region EditorRemoved

        public override void EditorRemoved()
        {
            base.EditorRemoved();
            if (this._combo != null)
            {
                // Unhooking and clearing the binding stops the discarded combo from writing to the
                // cell or reporting value changes.
                this._combo.SelectionChanged -= this.OnComboSelectionChanged;
                this._combo.ClearValue(Selector.SelectedValueProperty);
                this._combo = null;
            }           
        }
        #endregion //EditorRemoved

        #region FocusEditor
        protected internal override void FocusEditor()
        {
            if (this._combo != null)
            {
                this._combo.Focus();
            }
        }
        #endregion //FocusEditor

        #region RemovePaddingDuringEditing
        public override bool RemovePaddingDuringEditing
        {
            get { return true; }
        }
        #endregion //RemovePaddingDuringEditing

        #region ResetContent
        /// <summary>
        /// Clearing Task goes through its setter, which detaches the property listener from the
        /// previous task.
        /// </summary>
        public override void ResetContent()
        {
            if (this._display != null)
            {
                this._display.Task = null;

            }
            base.ResetContent();
        }
        #endregion //ResetContent

        #region ResolveDisplayElement

        public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
        {
            if (cellBinding != null)
            {
				this.VerifyDisplayElement(cell);
                // Binding Content raises OnContentChanged, which marks the template for
                // reselection at the next measure.
                this._display.SetBinding(ContentControl.ContentProperty, cellBinding);
                this._bindingSet = true;
            }
            this._display.Task = cell.Row.Data as ProjectTask;

            return this._display;
        }
        #endregion //ResolveDisplayElement

		#region ResolveEditorControl
		/// <summary>
		/// Returns the editor for the cell.
		/// </summary>
		/// <param name="cell">The cell for which an editor is being obtained.</param>
		/// <param name="editorValue">The current editor value.</param>
		/// <param name="availableWidth">The width of the cell area available for editing.</param>
		/// <param name="availableHeight">The height of the cell area available for editing.</param>
		/// <param name="editorBinding">The binding for the editor's value.</param>
		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
            // The owning column's InfoProviderResolved supplies the templates for both combo
            // items.
            TaskModeColumn column = cell.Column as TaskModeColumn;

            if (this._combo == null)
            {
                this._combo = new ComboBox();
                ProjectTaskModeResourceProvider info = column.InfoProviderResolved;
                IProjectTask task = cell.Row.Data as IProjectTask;
                // A row without an IProjectTask is treated as active.
                bool isActive = (task == null) || task.IsActive;
                // Each item is a Tuple of the boxed bool value and a provider resource used as its
                // template. For an inactive task with value false, the second item is selected and
                // shown with EditInactiveAutomaticallyScheduled.
                this._combo.Items.Add(Tuple.Create(KnownBoxes.TrueBox, info[isActive ? ProjectTaskModeResource.EditManuallyScheduled : ProjectTaskModeResource.EditInactiveManuallyScheduled]));
                this._combo.Items.Add(Tuple.Create(KnownBoxes.FalseBox, info[isActive ? ProjectTaskModeResource.EditAutomaticallyScheduled : ProjectTaskModeResource.EditInactiveAutomaticallyScheduled]));
                // Makes SelectedValue the boxed bool, so the two-way binding exchanges plain
                // booleans with the cell.
                this._combo.SelectedValuePath = "Item1";
                if (_comboItemTemplate == null)
                {
                    StringBuilder sb = new StringBuilder();
                    // The item template shows Item1 through Item2 as ContentTemplate, takes
                    // Foreground from the nearest ancestor Control, and reduces the chrome to a
                    // bare ContentPresenter.
                    sb.Append(@"
						<DataTemplate
							xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
							xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml"">
							<ContentControl 
								Foreground=""{Binding Path=Foreground, RelativeSource={RelativeSource AncestorType=Control}}"" 
								Content=""{Binding Path=Item1}"" 
								ContentTemplate=""{Binding Path=Item2}"">
								<ContentControl.Template>
									<ControlTemplate TargetType=""ContentControl"">
										<ContentPresenter />
									</ControlTemplate>
								</ContentControl.Template>
							</ContentControl>
						</DataTemplate>");
                    string template = sb.ToString();
                    _comboItemTemplate = PresentationUtilities.LoadXaml(template) as DataTemplate;
                }
                this._combo.ItemTemplate = _comboItemTemplate;
            }

            ColumnContentProviderBase.SetControlStyle(this._combo, cell.EditorStyleResolved);
            // Detaching before SetBinding keeps the initial value pushed by the binding from being
            // reported as an edit; it also avoids a duplicate handler when this runs again for the
            // same combo.
            this._combo.SelectionChanged -= this.OnComboSelectionChanged;
            this._combo.SetBinding(ComboBox.SelectedValueProperty, editorBinding);
            this._combo.SelectionChanged += this.OnComboSelectionChanged;
            return this._combo;
		}
		#endregion //ResolveEditorControl

        #region ResolveValueFromEditor
        public override object ResolveValueFromEditor(Cell cell)
        {
            // Reads the boxed bool of the selected item, or null when nothing is selected.
            return this._combo.SelectedValue;
        }
        #endregion //ResolveValueFromEditor

        #region OnComboSelectionChanged
        private void OnComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Forwards each user pick to the base so the grid sees the pending editor value before
            // commit.
            base.NotifyEditorValueChanged(this._combo.SelectedValue);
        }
        #endregion //OnComboSelectionChanged

        #region VerifyDisplayElement
        private void VerifyDisplayElement(Cell cell)
        {
            TaskModeColumn column = cell.Column as TaskModeColumn;
            this._display.InfoProvider = column.InfoProviderResolved;
        }
        #endregion //VerifyDisplayElement
		#endregion //Base class overrides

        #region Nested Types

        #region TaskModeDisplayControl
        /// <summary>
        /// A ContentControl whose ContentTemplate is chosen from the provider by cell value,
        /// placeholder state and task activity, not set directly.
        /// </summary>
        internal class TaskModeDisplayControl : ContentControl
        {
            private ProjectTaskModeResourceProvider _infoProvider;
            /// <summary>
            /// Dirty flag consumed by VerifyTemplate, so several changes before one layout pass
            /// cause only one template lookup.
            /// </summary>
            private bool _shouldVerifyTemplate;
            private PropertyChangeListener<TaskModeDisplayControl> _listener;
            private ProjectTask _task;
            internal TaskModeDisplayControl()
                : base()
            {
                // The listener routes property changes of whatever task is attached to
                // OnSubObjectPropChanged.
                this._listener = new PropertyChangeListener<TaskModeDisplayControl>(this, OnSubObjectPropChanged, true);
            }

            #region Base class overrides

            #region MeasureOverride
            protected override Size MeasureOverride(Size constraint)
            {
                // Resolving here defers template selection to layout, after all pending changes
                // have been applied.
                this.VerifyTemplate();
                return base.MeasureOverride(constraint);
            }
            #endregion //MeasureOverride

            #region OnContentChanged
            protected override void OnContentChanged(object oldContent, object newContent)
            {
                DirtyTemplate();
                base.OnContentChanged(oldContent, newContent);
            }
            #endregion //OnContentChanged

            #endregion //Base class overrides

            #region Methods
            private void DirtyTemplate()
            {
                this._shouldVerifyTemplate = true;
                // InvalidateMeasure guarantees a later MeasureOverride that reads the flag.
                this.InvalidateMeasure();
            }
            private static void OnSubObjectPropChanged(TaskModeDisplayControl owner, object dataItem, string property, object extraInfo)
            {
                if (dataItem is IProjectTask)
                {

                    // Only changes to these properties trigger a new template lookup; any other
                    // property is ignored.
                    switch (property)
                    {
                        case "ManualStart":
                        case "ManualFinish":
                        case "ManualDuration":
                        case "IsManual":
                        case "IsActive":
                            owner.DirtyTemplate();
                            break;
                    }
                }
            }
            private void VerifyTemplate()
            {
                if (this._shouldVerifyTemplate == false)
                    return;
                // The flag is cleared before the lookup, so a repeat measure with no new changes
                // does nothing.
                this._shouldVerifyTemplate = false;
                DataTemplate template = null;
                var val = this.Content;

                if (this._infoProvider != null)
                {
                    bool isActive = this._task == null || this._task.IsActive;
                    ProjectTaskModeResource resource;
                    // Only a boxed false counts as automatic. True, null or any other content
                    // falls to the manual branches; for example, null content on a task whose
                    // placeholder state is not None gets the placeholder template.
                    if (false.Equals(val))
                    {
                        resource = isActive ? ProjectTaskModeResource.DisplayAutomaticallyScheduled : ProjectTaskModeResource.DisplayInactiveAutomaticallyScheduled;
                    }
                    else if (this._task != null && ProjectUtilities.GetPlaceholderState(this._task) != ProjectTaskStates.None)
                    {
                        resource = isActive ? ProjectTaskModeResource.DisplayManuallyScheduledPlaceholder : ProjectTaskModeResource.DisplayInactiveManuallyScheduledPlaceholder;
                    }
                    else
                    {
                        resource = isActive ? ProjectTaskModeResource.DisplayManuallyScheduled : ProjectTaskModeResource.DisplayInactiveManuallyScheduled;
                    }
                    // A resource that is not a DataTemplate yields null, leaving the default
                    // content presentation.
                    template = this._infoProvider[resource] as DataTemplate;
                }
                this.ContentTemplate = template;
            }
            #endregion //Methods

            #region Properties

            #region InfoProvider
            internal ProjectTaskModeResourceProvider InfoProvider
            {
                get { return this._infoProvider; }
                set
                {
                    // Assigning the same provider does not dirty the template.
                    if (value != this._infoProvider)
                    {
                        this._infoProvider = value;
                        DirtyTemplate();
                    }
                }
            }

            #endregion //InfoProvider

            #region Task
            internal ProjectTask Task
            {
                get { return _task; }
                set
                {
                    if (value != this._task)
                    {
                        // The helper moves the listener from the old task to the new one and
                        // assigns _task through the ref.
                        ScheduleUtilities.ManageListenerHelper(ref _task, value, _listener);
                        DirtyTemplate();
                    }
                }
            } 
            #endregion //Task

            #endregion //Properties
        }
        #endregion //TaskModeDisplayControl 

        #endregion //Nested Types

    }
}
