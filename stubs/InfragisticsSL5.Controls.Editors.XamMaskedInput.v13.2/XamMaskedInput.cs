// Stand-in for Infragistics' XamMaskedInput (outside code): a text box whose text is parsed to its Value, by its mask,
// when it loses the focus, and formatted from it when the Value changes.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Infragistics.Controls.Editors
{
	/// <summary>An editor of a value typed as text with a mask.</summary>
	public abstract class XamMaskedInput : TextBox
	{
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
			typeof(object), typeof(XamMaskedInput), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

		public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask",
			typeof(string), typeof(XamMaskedInput), new PropertyMetadata(null, OnMaskChanged));

		private bool _syncing;

		/// <summary>Raised when the Value changes.</summary>
		public event RoutedEventHandler ValueChanged;

		/// <summary>The value edited.</summary>
		public object Value
		{
			get { return this.GetValue(ValueProperty); }
			set { this.SetValue(ValueProperty, value); }
		}

		/// <summary>The mask of the text, e.g. "{double:-8.2}".</summary>
		public string Mask
		{
			get { return (string)this.GetValue(MaskProperty); }
			set { this.SetValue(MaskProperty, value); }
		}

		/// <summary>The character shown where the mask expects a character not yet typed.</summary>
		public char PromptChar { get; set; } = '_';

		public InvalidValueBehavior InvalidValueBehavior { get; set; } = InvalidValueBehavior.DisplayErrorMessage;

		/// <summary>The type of the value edited: the bound source property's, or else the current value's (null when neither tells).</summary>
		protected Type EditedValueType
		{
			get
			{
				BindingExpression binding = this.GetBindingExpression(ValueProperty);
				PropertyInfo property = binding != null && binding.ResolvedSource != null ? binding.ResolvedSource.GetType().GetProperty(binding.ResolvedSourcePropertyName) : null;
				return property != null && property.PropertyType != typeof(object) ? property.PropertyType : this.Value != null ? this.Value.GetType() : null;
			}
		}

		/// <summary>Formats the value as the text shown.</summary>
		protected abstract string FormatValue(object value);

		/// <summary>Parses the text typed; false when it is not a valid value.</summary>
		protected abstract bool TryParseText(string text, out object value);

		protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
		{
			this.CommitText();
			base.OnLostKeyboardFocus(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
				this.CommitText();

			base.OnKeyDown(e);
		}

		/// <summary>Sets the Value from the text; an invalid text is kept (RetainValue) or replaced by the Value's text.</summary>
		private void CommitText()
		{
			object value;

			if (this.TryParseText(this.Text, out value))
			{
				_syncing = true;

				try
				{
					// as a control sets its own value: a one-way binding stays, a two-way one passes the value to its source
					this.SetCurrentValue(ValueProperty, value);
				}
				finally
				{
					_syncing = false;
				}

				this.SyncText();
			}
			else if (this.InvalidValueBehavior != InvalidValueBehavior.RetainValue)
				this.SyncText();
		}

		private void SyncText()
		{
			this.Text = this.FormatValue(this.Value);
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			XamMaskedInput input = (XamMaskedInput)d;

			if (!input._syncing)
				input.SyncText();

			if (input.ValueChanged != null)
				input.ValueChanged(input, new RoutedEventArgs());
		}

		private static void OnMaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((XamMaskedInput)d).SyncText();
		}
	}
}
