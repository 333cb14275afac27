// Stand-in for Infragistics' XamGrid (outside code).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>Shows and edits a boolean value in a check box.</summary>
	public class CheckBoxColumnContentProvider : ColumnContentProviderBase
	{
		private readonly CheckBox _display = new CheckBox { IsEnabled = false, HorizontalAlignment = HorizontalAlignment.Center };
		private CheckBox _editor;

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			if (cellBinding != null)
			{
				cellBinding.Converter = null;
				_display.SetBinding(ToggleButtonHelper.IsCheckedProperty, cellBinding);
			}

			return _display;
		}

		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			if (_editor == null)
			{
				_editor = new CheckBox { HorizontalAlignment = HorizontalAlignment.Center };
				_editor.Click += (s, e) => this.NotifyEditorValueChanged(_editor.IsChecked);
			}

			SetControlStyle(_editor, cell.EditorStyleResolved);
			_editor.IsChecked = editorValue as bool?;
			return _editor;
		}

		public override object ResolveValueFromEditor(Cell cell)
		{
			return _editor != null ? _editor.IsChecked : base.ResolveValueFromEditor(cell);
		}

		private static class ToggleButtonHelper
		{
			internal static readonly DependencyProperty IsCheckedProperty = System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty;
		}
	}
}
