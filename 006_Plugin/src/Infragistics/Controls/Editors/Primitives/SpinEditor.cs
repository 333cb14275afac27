using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics;
using Infragistics.AutomationPeers;
using Infragistics.Controls.Schedules;

namespace Infragistics.Controls.Editors.Primitives
{
	/// <summary>
	/// A text editor for a value of type <typeparamref name="T"/> that the up/down keys (and the mouse wheel)
	/// spin between <see cref="Minimum"/> and <see cref="Maximum"/>. The derived editor converts the value to
	/// and from text and says how it spins.
	/// </summary>
	[TemplatePart(Name = TextBoxPart, Type = typeof(TextBox))]
	public abstract class SpinEditor<T> : Control
	{
		#region Constants

		private const string TextBoxPart = "TextBox";

		#endregion //Constants

		#region Member Variables

		private TextBox _textBox;
		private bool _isUpdatingText;
		private int _initCount;

		#endregion //Member Variables

		#region Constructor

		protected SpinEditor()
		{
			this.DefaultStyleKey = this.GetType();
			this.Focusable = true;
		}

		#endregion //Constructor

		#region Dependency Properties

		public static readonly DependencyProperty ValueProperty = DependencyPropertyUtilities.Register("Value",
			typeof(T), typeof(SpinEditor<T>),
			DependencyPropertyUtilities.CreateMetadata(default(T), new PropertyChangedCallback(OnValueChanged), DependencyPropertyUtilities.MetadataOptionFlags.BindsTwoWayByDefault));

		public static readonly DependencyProperty MinimumProperty = DependencyPropertyUtilities.Register("Minimum",
			typeof(T), typeof(SpinEditor<T>), DependencyPropertyUtilities.CreateMetadata(default(T)));

		public static readonly DependencyProperty MaximumProperty = DependencyPropertyUtilities.Register("Maximum",
			typeof(T), typeof(SpinEditor<T>), DependencyPropertyUtilities.CreateMetadata(default(T)));

		public static readonly DependencyProperty NullSpinValueProperty = DependencyPropertyUtilities.Register("NullSpinValue",
			typeof(T), typeof(SpinEditor<T>), DependencyPropertyUtilities.CreateMetadata(default(T)));

		public static readonly DependencyProperty NullSpinBehaviorProperty = DependencyPropertyUtilities.Register("NullSpinBehavior",
			typeof(SpinEditorNullSpinBehavior), typeof(SpinEditor<T>), DependencyPropertyUtilities.CreateMetadata(SpinEditorNullSpinBehavior.UseNullSpinValue));

		public static readonly DependencyProperty EnsureValueIsWithinMinMaxProperty = DependencyPropertyUtilities.Register("EnsureValueIsWithinMinMax",
			typeof(bool), typeof(SpinEditor<T>), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.TrueBox));

		public static readonly DependencyProperty IsReadOnlyProperty = DependencyPropertyUtilities.Register("IsReadOnly",
			typeof(bool), typeof(SpinEditor<T>), DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(OnIsReadOnlyChanged)));

		#endregion //Dependency Properties

		/// <summary>Whether the value can only be read: typing and spinning are off.</summary>
		public bool IsReadOnly
		{
			get { return (bool)this.GetValue(IsReadOnlyProperty); }
			set { this.SetValue(IsReadOnlyProperty, value); }
		}

		private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SpinEditor<T> editor = (SpinEditor<T>)d;

			if (editor._textBox != null)
				editor._textBox.IsReadOnly = (bool)e.NewValue;
		}

		#region Properties

		public T Value
		{
			get { return (T)this.GetValue(ValueProperty); }
			set { this.SetValue(ValueProperty, value); }
		}

		public T Minimum
		{
			get { return (T)this.GetValue(MinimumProperty); }
			set { this.SetValue(MinimumProperty, value); }
		}

		public T Maximum
		{
			get { return (T)this.GetValue(MaximumProperty); }
			set { this.SetValue(MaximumProperty, value); }
		}

		/// <summary>The value spun to from an empty value (see <see cref="NullSpinBehavior"/>).</summary>
		public T NullSpinValue
		{
			get { return (T)this.GetValue(NullSpinValueProperty); }
			set { this.SetValue(NullSpinValueProperty, value); }
		}

		public SpinEditorNullSpinBehavior NullSpinBehavior
		{
			get { return (SpinEditorNullSpinBehavior)this.GetValue(NullSpinBehaviorProperty); }
			set { this.SetValue(NullSpinBehaviorProperty, value); }
		}

		/// <summary>Whether a typed value outside minimum/maximum is brought back within them.</summary>
		public bool EnsureValueIsWithinMinMax
		{
			get { return (bool)this.GetValue(EnsureValueIsWithinMinMaxProperty); }
			set { this.SetValue(EnsureValueIsWithinMinMaxProperty, value); }
		}

		/// <summary>The text box the value is edited in.</summary>
		protected TextBox TextBox
		{
			get { return _textBox; }
		}

		#endregion //Properties

		#region Events

		/// <summary>Raised when <see cref="Value"/> changes.</summary>
		internal event EventHandler ValueChangedInternal;

		#endregion //Events

		#region Abstract/virtual members

		protected abstract int CompareValues(T value1, T value2);

		protected abstract T ConvertFromText(string text);

		protected abstract string ConvertToText(T value);

		/// <summary>Returns the value one step up or down from the given one.</summary>
		protected abstract T SpinValue(T value, bool up);

		/// <summary>The value spun to from an empty value when <see cref="NullSpinValue"/> is not used.</summary>
		internal virtual T GetDefaultNullSpinValue()
		{
			return this.NullSpinValue;
		}

		internal virtual bool IsNullValue(T value)
		{
			return value == null;
		}

		protected virtual void OnValueChanged(T oldValue, T newValue)
		{
		}

		#endregion //Abstract/virtual members

		#region Methods

		/// <summary>The minimum to use for the value.</summary>
		internal T GetMinimum(T value)
		{
			return this.Minimum;
		}

		/// <summary>The maximum to use for the value.</summary>
		internal T GetMaximum(T value)
		{
			return this.Maximum;
		}

		/// <summary>Takes the text typed so far as the value.</summary>
		public void CommitEditValue()
		{
			this.UpdateValueFromText(false);
		}

		/// <summary>Gives the text box the keyboard focus.</summary>
		internal void FocusEditor()
		{
			if (_textBox != null)
			{
				_textBox.Focus();
				_textBox.SelectAll();
			}
			else
				this.Focus();
		}

		/// <summary>Reads the value from the text (when the text reads; else the text is restored unless asked to keep it).</summary>
		internal void UpdateValueFromText(bool force)
		{
			if (_textBox == null || _isUpdatingText)
				return;

			try
			{
				T value = this.ConvertFromText(_textBox.Text);

				if (this.EnsureValueIsWithinMinMax && !this.IsNullValue(value))
					value = this.Coerce(value);

				if (force || this.CompareValues(value, this.Value) != 0)
					this.Value = value;
			}
			catch (FormatException)
			{
				this.UpdateTextFromValue();
			}
			catch (OverflowException)
			{
				this.UpdateTextFromValue();
			}
		}

		/// <summary>Shows the value in the text box.</summary>
		internal void UpdateTextFromValue()
		{
			if (_textBox == null)
				return;

			_isUpdatingText = true;

			try
			{
				_textBox.Text = this.ConvertToText(this.Value) ?? string.Empty;
			}
			finally
			{
				_isUpdatingText = false;
			}
		}

		private T Coerce(T value)
		{
			T min = this.GetMinimum(value);
			T max = this.GetMaximum(value);

			if (!this.IsNullValue(min) && this.CompareValues(value, min) < 0)
				return min;

			if (!this.IsNullValue(max) && this.CompareValues(value, max) > 0)
				return max;

			return value;
		}

		/// <summary>Spins the value one step up or down.</summary>
		internal void Spin(bool up)
		{
			if (this.IsReadOnly)
				return;

			this.UpdateValueFromText(false);

			T value = this.Value;

			if (this.IsNullValue(value))
			{
				value = this.NullSpinBehavior == SpinEditorNullSpinBehavior.UseNullSpinValue ? this.NullSpinValue : this.GetDefaultNullSpinValue();
				this.Value = this.Coerce(value);
				return;
			}

			this.Value = this.Coerce(this.SpinValue(value, up));
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			SpinEditor<T> editor = (SpinEditor<T>)d;

			if (!editor._isUpdatingText)
				editor.UpdateTextFromValue();

			editor.OnValueChanged((T)e.OldValue, (T)e.NewValue);

			var handler = editor.ValueChangedInternal;

			if (handler != null)
				handler(editor, EventArgs.Empty);
		}

		#endregion //Methods

		#region Base class overrides

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (_textBox != null)
			{
				_textBox.LostFocus -= this.OnTextBoxLostFocus;
			}

			_textBox = this.GetTemplateChild(TextBoxPart) as TextBox;

			if (_textBox == null && this.Template == null)
			{
				// no theme template: the editor is a text box
				_textBox = new TextBox();
				this.AddVisualChild(_textBox);
			}

			if (_textBox != null)
			{
				_textBox.LostFocus += this.OnTextBoxLostFocus;
				_textBox.IsReadOnly = this.IsReadOnly;
				this.UpdateTextFromValue();
			}
		}

		protected override int VisualChildrenCount
		{
			get { return this.Template == null && _textBox != null ? 1 : base.VisualChildrenCount; }
		}

		protected override System.Windows.Media.Visual GetVisualChild(int index)
		{
			return this.Template == null && _textBox != null ? _textBox : base.GetVisualChild(index);
		}

		protected override Size MeasureOverride(Size constraint)
		{
			if (_textBox == null && this.Template == null)
				this.OnApplyTemplate();

			if (this.Template == null && _textBox != null)
			{
				_textBox.Measure(constraint);
				return _textBox.DesiredSize;
			}

			return base.MeasureOverride(constraint);
		}

		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			if (this.Template == null && _textBox != null)
			{
				_textBox.Arrange(new Rect(arrangeBounds));
				return arrangeBounds;
			}

			return base.ArrangeOverride(arrangeBounds);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!e.Handled)
			{
				switch (e.Key)
				{
					case Key.Up:
						this.Spin(true);
						e.Handled = true;
						break;
					case Key.Down:
						this.Spin(false);
						e.Handled = true;
						break;
					case Key.Enter:
						this.UpdateValueFromText(false);
						break;
				}
			}

			base.OnKeyDown(e);
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			if (this.IsKeyboardFocusWithin)
			{
				this.Spin(e.Delta > 0);
				e.Handled = true;
			}

			base.OnMouseWheel(e);
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new SpinEditorBaseAutomationPeer(this);
		}

		private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
		{
			this.UpdateValueFromText(false);
		}

		#endregion //Base class overrides
	}
}
