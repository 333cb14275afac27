// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>Shows the row data through the column's item template, and edits it through its editor template.</summary>
	public class TemplateColumnContentProvider : ColumnContentProviderBase
	{
		private readonly ContentControl _content = new ContentControl();
		private ContentControl _editor;

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			_content.ContentTemplate = cell.Column != null ? cell.Column.ItemTemplateResolved : null;
			_content.Content = cell.Row != null ? cell.Row.Data : null;
			_content.HorizontalAlignment = cell.Column != null ? cell.Column.HorizontalContentAlignment : HorizontalAlignment.Left;
			return _content;
		}

		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			DataTemplate template = cell.Column != null ? cell.Column.EditorTemplateResolved : null;

			if (template == null)
				return null;

			if (_editor == null)
				_editor = new ContentControl { IsTabStop = false };

			TemplateColumn column = cell.Column as TemplateColumn;
			_editor.HorizontalContentAlignment = column != null ? column.EditorHorizontalContentAlignment : HorizontalAlignment.Stretch;
			_editor.ContentTemplate = template;
			_editor.Content = cell.Row != null ? cell.Row.Data : null;
			return _editor;
		}

		/// <summary>The editor's controls are bound to the data item: their pending values are written, then the item's value read.</summary>
		public override object ResolveValueFromEditor(Cell cell)
		{
			if (_editor != null)
			{
				foreach (BindingExpressionBase expression in BindingOperations.GetSourceUpdatingBindings(_editor))
					expression.UpdateSource();
			}

			return cell.Column != null && cell.Row != null ? cell.Column.ResolveValue(cell.Row.Data) : null;
		}

		protected internal override void FocusEditor()
		{
			if (_editor != null)
				_editor.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
		}
	}
}
