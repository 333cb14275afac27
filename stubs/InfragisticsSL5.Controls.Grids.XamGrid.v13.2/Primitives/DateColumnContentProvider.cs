// Stand-in for Infragistics' XamGrid (outside code).
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>Shows the date as text and edits it in a date picker.</summary>
	public class DateColumnContentProvider : ColumnContentProviderBase
	{
		private readonly TextBlock _textBlock = new TextBlock();
		private DatePicker _datePicker;

		public override FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding)
		{
			if (cellBinding != null)
				_textBlock.SetBinding(TextBlock.TextProperty, cellBinding);

			return _textBlock;
		}

		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			if (_datePicker == null)
			{
				_datePicker = new DatePicker();
				_datePicker.SelectedDateChanged += (s, e) => this.NotifyEditorValueChanged(_datePicker.SelectedDate);
			}

			SetControlStyle(_datePicker, cell.EditorStyleResolved);
			_datePicker.SelectedDate = editorValue as DateTime?;
			return _datePicker;
		}

		public override object ResolveValueFromEditor(Cell cell)
		{
			return _datePicker != null ? _datePicker.SelectedDate : base.ResolveValueFromEditor(cell);
		}

		protected internal override void FocusEditor()
		{
			if (_datePicker != null)
				_datePicker.Focus();
		}
	}
}
