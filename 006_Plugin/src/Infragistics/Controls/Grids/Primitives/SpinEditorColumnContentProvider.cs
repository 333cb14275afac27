using System;
using Infragistics.Controls.Editors.Primitives;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;
using System.Windows.Data;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>
	/// Holds a single editor per provider. It is created on first use and reinitialized for every
	/// cell it edits.
	/// </summary>
	internal class SpinEditorColumnContentProvider<TEditor, TValue> :
		TextBlockColumnContentProvider
		where TEditor : SpinEditor<TValue>, new()
	{
		#region Member Variables

		TEditor _editor;

		#endregion //Member Variables

		#region Constructor
		/// <summary>
		/// Creates a new instance of <b>SpinEditorColumnContentProvider</b>.
		/// </summary>
		public SpinEditorColumnContentProvider()
		{
		}
		#endregion Constructor

		#region Base class overrides

		public override void EditorRemoved()
		{
			// The handler is detached before the value is cleared, so clearing the bound value
			// does not notify the grid of an edit.
			TEditor editor = this._editor;

			if (null != editor)
			{
				this._editor = null;
				((SpinEditor<TValue>)editor).ValueChangedInternal -= OnEditorValueChanged;
				editor.ClearValue(SpinEditor<TValue>.ValueProperty);
			}
		}

		protected internal override void FocusEditor()
		{
			if (null != this._editor)
				this._editor.FocusEditor();
		}

		public override bool RemovePaddingDuringEditing
		{
			get { return true; }
		}

		protected override FrameworkElement ResolveEditorControl(Cell cell,
			object editorValue, double availableWidth,
			double availableHeight, Binding editorBinding)
		{
			if (null == this._editor)
			{
				this._editor = new TEditor();
				// Set once when the editor is created; it is not reapplied per cell.
				this._editor.SetValue(SpinEditor<TValue>.EnsureValueIsWithinMinMaxProperty, KnownBoxes.FalseBox);
				this._editor.ValueChangedInternal += OnEditorValueChanged;
			}

			InitializeEditor(this._editor, cell);

			// Moved the binding after we initialize to ensure the value gets into 
			// the editor after the init properties are set.
			this._editor.SetBinding(SpinEditor<TValue>.ValueProperty, editorBinding);
			return this._editor;
		}

		public override object ResolveValueFromEditor(Cell cell)
		{
			object value = null;

			if (null != this._editor)
			{
				// Commits any pending text into Value before reading it. When no editor exists,
				// the result is null.
				this._editor.CommitEditValue();
				return this._editor.Value;
			}

			return value;
		}
		#endregion Base class overrides

		#region Methods

		/// <summary>
		/// Called to initialize the properties of a newly generated editor.
		/// </summary>
		/// <param name="editor">The editor being initialized</param>
		/// <param name="cell">The cell with which to initialize the editor</param>
		protected virtual void InitializeEditor(TEditor editor, Cell cell)
		{
			SetControlStyle(editor, cell.EditorStyleResolved);
		}

		#endregion //Methods

		#region Event Handlers

		private void OnEditorValueChanged(object sender, EventArgs e)
		{
			this.NotifyEditorValueChanged(this._editor.Value);
		}
		#endregion Event Handlers
	}
}
