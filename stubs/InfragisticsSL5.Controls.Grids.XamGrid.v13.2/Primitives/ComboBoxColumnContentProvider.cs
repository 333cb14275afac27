// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>Shows the value as text and picks it from the column's items in a combo box.</summary>
	public class ComboBoxColumnContentProvider : ColumnContentProviderBase
	{
		private readonly TextBlock _textBlock = new TextBlock();
		private ComboBox _comboBox;

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			if (cellBinding != null)
				_textBlock.SetBinding(TextBlock.TextProperty, cellBinding);

			return _textBlock;
		}

		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			ComboBoxColumn column = cell.Column as ComboBoxColumn;

			if (_comboBox == null)
			{
				_comboBox = new ComboBox();
				_comboBox.SelectionChanged += (s, e) => this.NotifyEditorValueChanged(_comboBox.SelectedValue ?? _comboBox.SelectedItem);
			}

			SetControlStyle(_comboBox, cell.EditorStyleResolved);

			if (column != null)
			{
				_comboBox.ItemsSource = column.ItemsSource;
				_comboBox.DisplayMemberPath = column.DisplayMemberPath;
				_comboBox.SelectedValuePath = column.SelectedValuePath;
			}

			if (!string.IsNullOrEmpty(_comboBox.SelectedValuePath))
				_comboBox.SelectedValue = editorValue;
			else
				_comboBox.SelectedItem = editorValue;

			return _comboBox;
		}
	}
}
