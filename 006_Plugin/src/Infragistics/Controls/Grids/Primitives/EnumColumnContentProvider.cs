/*
 * Shows an enum cell as a display string and edits it with a ComboBox whose items pair each enum
 * member's stored value with its display string. Two optional callbacks sit between the column's
 * data type and T. ConvertToEnumCallback turns a cell value into T before formatting.
 * ConvertFromEnumCallback turns each enum member back into the value written to the data, so a
 * bool column can be edited through an enum. The combo is built on the first edit, re-bound on
 * each edit and released by EditorRemoved.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Infragistics.Controls.Grids.Primitives
{
	internal class EnumColumnContentProvider<T> : TextBlockColumnContentProvider
		where T : struct
	{
		/// <summary>
		/// Runs once per closed type, so a non-enum T fails when the type is first used rather than
		/// on each call.
		/// </summary>
		static EnumColumnContentProvider()
		{
			if (false == typeof(T).IsEnum)
				throw new InvalidOperationException("The 'T' must be an enumeration.");
		}

		#region Members

		ComboBox _combo;
		T? _lastValue;
		internal Func<object, object> ConvertToEnumCallback;
		internal Func<object, object> ConvertFromEnumCallback;

		#endregion //Members

		#region Constructor
		public EnumColumnContentProvider()
		{
		}
		#endregion //Constructor

        #region Overrides

        #region ApplyFormatting
		public override object ApplyFormatting(object value, Column column, System.Globalization.CultureInfo culture)
		{
			value = ConvertToEnum(value);
			// Values that do not convert to T, such as null, fall back to the base text
			// formatting.
			if (value is T)
			{
				var enVal = (T)value;
				_lastValue = enVal;
				return EnumHelper<T>.ToDisplayString(enVal);
			}
			else
			{
				_lastValue = null;
				return base.ApplyFormatting(value, column, culture);
			}
		} 
        #endregion //ApplyFormatting

        #region EditorRemoved
		public override void EditorRemoved()
		{
			base.EditorRemoved();

			if (_combo != null)
			{
				_combo.SelectionChanged -= new SelectionChangedEventHandler(OnComboSelectionChanged);
				_combo.ClearValue(Selector.SelectedValueProperty);
				_combo = null;
			}
		} 
		#endregion //EditorRemoved

		#region FocusEditor
		internal protected override void FocusEditor()
		{
			if (_combo != null)
			{
				_combo.Focus();
			}
		} 
		#endregion //FocusEditor

		#region RemovePaddingDuringEditing
		public override bool RemovePaddingDuringEditing
		{
			get { return true; }
		} 
		#endregion //RemovePaddingDuringEditing

		#region ResolveEditorControl
		protected override FrameworkElement ResolveEditorControl(Cell cell, object editorValue, double availableWidth, double availableHeight, Binding editorBinding)
		{
			
			var column = cell.Column as EnumColumn;
			if (_combo == null)
			{
				// The item list and the filter are fixed here, from the first cell edited after
				// the combo was last released by EditorRemoved.
				_combo = new ComboBox();
				var callback = column.EditModeDropDownFilterProvider;
				var filter = callback != null ? callback(cell) : null;
				var itemsSource = new List<Tuple<object, string>>();
				foreach (var displayString in EnumHelper<T>.DisplayStrings)
				{
					object enumValue = EnumHelper<T>.FromDisplayString(displayString);
					enumValue = ConvertFromEnum(enumValue);
					// The filter sees the converted value, so for a bool column it receives true
					// or false rather than the enum member.
					if (filter == null || filter(enumValue))
						itemsSource.Add(Tuple.Create(enumValue, displayString));
				}

				_combo.SelectedValuePath = "Item1";
				_combo.DisplayMemberPath = "Item2";
				_combo.ItemsSource = itemsSource;
			}

			ColumnContentProviderBase.SetControlStyle(_combo, cell.EditorStyleResolved);

			// Detaching the handler while binding keeps the value pushed in by the new binding
			// from being reported as a user edit.
			_combo.SelectionChanged -= new SelectionChangedEventHandler(OnComboSelectionChanged);
			_combo.SetBinding(Selector.SelectedValueProperty, editorBinding);
			_combo.SelectionChanged += new SelectionChangedEventHandler(OnComboSelectionChanged);
			return _combo;
		}

		public override object ResolveValueFromEditor(Cell cell)
		{
			// Reads from the combo built in ResolveEditorControl. With SelectedValuePath set to
			// Item1, this is the converted value, not the display string.
			return _combo.SelectedValue;
		} 
		#endregion //ResolveEditorControl

		#endregion

		#region ConvertToEnum
		protected virtual object ConvertToEnum(object value)
		{
			if (ConvertToEnumCallback != null)
				return ConvertToEnumCallback(value);

			return value;
		}
		#endregion //ConvertToEnum

		#region ConvertFromEnum
		protected virtual object ConvertFromEnum(object enumValue)
		{
			if (ConvertFromEnumCallback != null)
				return ConvertFromEnumCallback(enumValue);

			return enumValue;
		}
		#endregion //ConvertFromEnum

		#region Event Handlers

		void OnComboSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var val = _combo.SelectedValue;
			base.NotifyEditorValueChanged(val);
		}
		#endregion //Event Handlers
	}
}
