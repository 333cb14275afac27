// Stand-in for Infragistics' XamGrid (outside code): makes the content and the editor of a column's cells.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	/// <summary>
	/// Makes the element that shows a cell's value and the editor used while the cell is edited. Each cell
	/// control has its own provider, made by the column.
	/// </summary>
	public abstract class ColumnContentProviderBase
	{
		private Cell _cell;
		private object _editorValue;

		/// <summary>The cell the provider currently serves.</summary>
		protected Cell Cell
		{
			get { return _cell; }
		}

		/// <summary>Returns the element that shows the cell's value, bound with the given binding.</summary>
		public abstract FrameworkElement ResolveDisplayElement(Cell cell, Binding cellBinding);

		/// <summary>Returns the editor for the cell, bound with the given binding.</summary>
		protected abstract FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding);

		/// <summary>Returns the value in the editor.</summary>
		public virtual object ResolveValueFromEditor(Cell cell)
		{
			return _editorValue;
		}

		/// <summary>Called each time the cell is shown, after the display element is placed.</summary>
		public virtual void AdjustDisplayElement(Cell cell)
		{
			_cell = cell;
		}

		/// <summary>Called when the editor is removed from the cell.</summary>
		public virtual void EditorRemoved()
		{
		}

		/// <summary>Gives the editor the keyboard focus.</summary>
		protected internal virtual void FocusEditor()
		{
		}

		/// <summary>Whether the cell drops its padding while in edit mode.</summary>
		public virtual bool RemovePaddingDuringEditing
		{
			get { return false; }
		}

		/// <summary>Called when the cell's content is released.</summary>
		public virtual void ResetContent()
		{
		}

		/// <summary>Formats the value for display with the column's format string.</summary>
		public virtual object ApplyFormatting(object value, Column column, CultureInfo culture)
		{
			string format = column != null ? column.FormatStringResolved : null;

			if (value == null || string.IsNullOrEmpty(format))
				return value;

			IFormattable formattable = value as IFormattable;

			if (formattable != null)
				return format.Contains("{") ? string.Format(culture, format, value) : formattable.ToString(format, culture);

			return value;
		}

		/// <summary>The binding of the cell's value: the column's key on the row data, formatted for display.</summary>
		protected internal Binding ResolveBinding(Cell cell)
		{
			if (cell == null || cell.Column == null || cell.Row == null)
				return null;

			Binding binding = cell.Column is UnboundColumn || string.IsNullOrEmpty(cell.Column.Key)
				? new Binding()
				: new Binding(cell.Column.Key);

			binding.Source = cell.Row.Data;
			binding.Mode = BindingMode.OneWay;
			binding.Converter = new FormattingConverter(this, cell.Column);
			return binding;
		}

		/// <summary>The two-way binding used by the editor.</summary>
		internal Binding ResolveEditorBinding(Cell cell)
		{
			if (cell == null || cell.Column == null || cell.Row == null || cell.Column is UnboundColumn)
				return null;

			return new Binding(cell.Column.Key) { Source = cell.Row.Data, Mode = BindingMode.OneWay };
		}

		internal FrameworkElement CreateEditor(Cell cell, double availableWidth, double availableHeight)
		{
			_cell = cell;
			_editorValue = cell.Column.ConvertEditorValue(cell.Value);
			return this.ResolveEditorControl(cell, _editorValue, availableWidth, availableHeight, this.ResolveEditorBinding(cell));
		}

		/// <summary>Called by derived providers when the user changes the value in the editor.</summary>
		protected void NotifyEditorValueChanged(object value)
		{
			_editorValue = value;
		}

		/// <summary>Applies the style to the control (when it targets the control's type).</summary>
		protected static void SetControlStyle(FrameworkElement control, Style style)
		{
			if (control == null)
				return;

			if (style == null)
				control.ClearValue(FrameworkElement.StyleProperty);
			else if (style.TargetType == null || style.TargetType.IsInstanceOfType(control))
				control.Style = style;
		}

		private class FormattingConverter : IValueConverter
		{
			private readonly ColumnContentProviderBase _provider;
			private readonly Column _column;

			internal FormattingConverter(ColumnContentProviderBase provider, Column column)
			{
				_provider = provider;
				_column = column;
			}

			public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
			{
				if (_column.ValueConverter != null)
					value = _column.ValueConverter.Convert(value, targetType, _column.ValueConverterParameter, culture);

				object formatted = _provider.ApplyFormatting(value, _column, culture);

				if (targetType == typeof(string) && formatted != null && !(formatted is string))
					return System.Convert.ToString(formatted, culture);

				return formatted;
			}

			public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			{
				return value;
			}
		}
	}
}
