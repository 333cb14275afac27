// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>Shows the value in a text block and edits it in a text box.</summary>
	public class TextColumnContentProvider : ColumnContentProviderBase
	{
		private readonly TextBlock _textBlock = new TextBlock();
		private TextBox _textBox;

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			if (cellBinding != null)
				_textBlock.SetBinding(TextBlock.TextProperty, cellBinding);

			return _textBlock;
		}

		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			if (_textBox == null)
			{
				_textBox = new TextBox();
				_textBox.TextChanged += (s, e) => this.NotifyEditorValueChanged(_textBox.Text);
			}

			SetControlStyle(_textBox, cell.EditorStyleResolved);
			_textBox.Text = editorValue == null ? string.Empty : editorValue.ToString();
			return _textBox;
		}

		public override object ResolveValueFromEditor(Cell cell)
		{
			return _textBox != null ? _textBox.Text : base.ResolveValueFromEditor(cell);
		}

		protected internal override void FocusEditor()
		{
			if (_textBox != null)
			{
				_textBox.Focus();
				_textBox.SelectAll();
			}
		}
	}
}
