using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;
using Infragistics;
using Infragistics.Controls.Schedules;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Grid column that edits decimal values through a PercentEditor. The two factors let the shown
	/// text differ in scale from the stored value. For example, a stored 0.25 with a ToStringFactor
	/// of 100 is formatted as 25.
	/// </summary>
	internal class PercentColumn : CustomDisplayEditableColumn
	{

		#region FromStringFactor
		/// <summary>Identifies the <see cref="FromStringFactor"/> dependency property.</summary>
		public static readonly DependencyProperty FromStringFactorProperty =
			DependencyPropertyUtilities.Register("FromStringFactor",
			typeof(decimal), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata((decimal)1, new PropertyChangedCallback(OnFromStringFactorChanged)));

		/// <summary>
		/// Returns or sets the factor that is applied when converting from the parsed value to the value in the underlined editor. Default value is <strong>1</strong>.
		/// </summary>
		/// <value>The factor that should be applied when converting from the parsed value to the value in the underlined editor. Default value is <strong>1</strong>.</value>
		/// <returns>The factor that is applied when converting from the parsed value to the value in the underlined editor.</returns>
		/// <exception cref="System.ArgumentException">Value cannot be 0.</exception>
		/// <seealso cref="ToStringFactor"/>



		public decimal FromStringFactor
		{
			get
			{
				return (decimal)this.GetValue(PercentColumn.FromStringFactorProperty);
			}
			set
			{
				this.SetValue(PercentColumn.FromStringFactorProperty, value);
			}
		}
		#endregion //FromStringFactor

		#region Maximum
		/// <summary>Identifies the <see cref="Maximum"/> dependency property.</summary>
		public static readonly DependencyProperty MaximumProperty =
			DependencyPropertyUtilities.Register("Maximum",
			typeof(decimal), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata(decimal.MaxValue));

		/// <summary>
		/// Returns or sets the maximum value.
		/// </summary>
		/// <value>The maximum value. Default value is <b>decimal.MaxValue</b>.</value>
		/// <returns>The maximum value.</returns>
		/// <seealso cref="PercentColumn.Minimum"/>



		public decimal Maximum
		{
			// The default of decimal.MaxValue, paired with Minimum's decimal.MinValue, spans the
			// whole decimal range, so no bound applies until one is set.
			get
			{
				return (decimal)this.GetValue(PercentColumn.MaximumProperty);
			}
			set
			{
				this.SetValue(PercentColumn.MaximumProperty, value);
			}
		}
		#endregion //Maximum

		#region Minimum
		/// <summary>Identifies the <see cref="Minimum"/> dependency property.</summary>
		public static readonly DependencyProperty MinimumProperty =
			DependencyPropertyUtilities.Register("Minimum",
			typeof(decimal), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata(decimal.MinValue));

		/// <summary>
		/// Returns or sets the minimum value.
		/// </summary>
		/// <value>The minimum value. Default value is <b>decimal.MinValue</b>.</value>
		/// <returns>The minimum value.</returns>
		/// <seealso cref="PercentColumn.Maximum"/>



		public decimal Minimum
		{
			get
			{
				return (decimal)this.GetValue(PercentColumn.MinimumProperty);
			}
			set
			{
				this.SetValue(PercentColumn.MinimumProperty, value);
			}
		}
		#endregion //Minimum

		#region NullSpinBehavior
		/// <summary>Identifies the <see cref="NullSpinBehavior"/> dependency property.</summary>
		public static readonly DependencyProperty NullSpinBehaviorProperty =
			DependencyPropertyUtilities.Register("NullSpinBehavior",
			typeof(SpinEditorNullSpinBehavior), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata(SpinEditorNullSpinBehavior.UseNullSpinValue));

		/// <summary>
		/// Returns or sets a value indicating what to do when spinning an editor whose current value is null.
		/// </summary>
		/// <value>The editor behavior when spinning a null value. Default value is <strong><see cref="Infragistics.Controls.Editors.Primitives.SpinEditorNullSpinBehavior">UseNullSpinValue</see></strong>.</value>
		/// <returns>A <see cref="Infragistics.Controls.Editors.Primitives.SpinEditorNullSpinBehavior"/> enumeration value indicating what to do.</returns>
		/// <seealso cref="Infragistics.Controls.Editors.Primitives.SpinEditorNullSpinBehavior"/>
		/// <seealso cref="PercentColumn.NullSpinValue"/>



		public SpinEditorNullSpinBehavior NullSpinBehavior
		{
			get
			{
				return (SpinEditorNullSpinBehavior)this.GetValue(PercentColumn.NullSpinBehaviorProperty);
			}
			set
			{
				this.SetValue(PercentColumn.NullSpinBehaviorProperty, value);
			}
		}
		#endregion //NullSpinBehavior

		#region NullSpinValue
		/// <summary>Identifies the <see cref="NullSpinValue"/> dependency property.</summary>
		public static readonly DependencyProperty NullSpinValueProperty =
			DependencyPropertyUtilities.Register("NullSpinValue",
			typeof(decimal?), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata(null as PropertyChangedCallback));

		/// <summary>
		/// Returns or sets the value to use when the underlined editor's current value is null and a spin operation has occured. Default value is <strong>null</strong>.
		/// </summary>
		/// <value>The value to use when the editor's current value is null and a spin operation has occured. Default value is <strong>null</strong></value>
		/// <returns>The value to use when the editor's current value is null and a spin operation has occured.</returns>
		/// <seealso cref="PercentColumn.NullSpinBehavior"/>



		public decimal? NullSpinValue
		{
			get
			{
				return (decimal?)this.GetValue(PercentColumn.NullSpinValueProperty);
			}
			set
			{
				this.SetValue(PercentColumn.NullSpinValueProperty, value);
			}
		}
		#endregion //NullSpinValue

		#region SmallChange
		/// <summary>Identifies the <see cref="SmallChange"/> dependency property.</summary>
		public static readonly DependencyProperty SmallChangeProperty =
			DependencyPropertyUtilities.Register("SmallChange",
			typeof(decimal), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata((decimal)1));

		/// <summary>
		/// Returns or sets the amount with which the value is incremented or decremented when a function such as an up or down arrow key press or spin operation is performed. Default value is <b>1</b>.
		/// </summary>
		/// <value>The amount to be added or subtracted when a function such as an up or down key press occurs. Default value is <strong>1</strong>.</value>
		/// <returns>The amount that the value will increment/decrement when a function such as an up or down key press occurs.</returns>
		/// <seealso cref="PercentColumn.ToStringFactor"/>
		/// <seealso cref="PercentColumn.FromStringFactor"/>
		/// <seealso cref="PercentColumn.NullSpinBehavior"/>
		/// <seealso cref="PercentColumn.NullSpinValue"/>



		public decimal SmallChange
		{
			get
			{
				return (decimal)this.GetValue(PercentColumn.SmallChangeProperty);
			}
			set
			{
				this.SetValue(PercentColumn.SmallChangeProperty, value);
			}
		}
		#endregion //SmallChange

		#region SpinToNearestSmallChange

		/// <summary>
		/// Internal only. Copied onto each editor in InitializeEditor, and false by default.
		/// </summary>
		internal static readonly DependencyProperty SpinToNearestSmallChangeProperty = DependencyPropertyUtilities.Register("SpinToNearestSmallChange"
						, typeof(bool), typeof(PercentColumn)
						, DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox));

		internal bool SpinToNearestSmallChange
		{
			get
			{
				return (bool)this.GetValue(SpinToNearestSmallChangeProperty);
			}
			set
			{
				this.SetValue(SpinToNearestSmallChangeProperty, value);
			}
		}

		#endregion

		#region StringFormat
		/// <summary>Identifies the <see cref="StringFormat"/> dependency property.</summary>
		public static readonly DependencyProperty StringFormatProperty =
			DependencyPropertyUtilities.Register("StringFormat",
			typeof(string), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata("d", new PropertyChangedCallback(OnStringFormatChanged)));

		/// <summary>
		/// Resets the panel rows so that existing cells show the new format. A TextBlockStyle
		/// change passes true here instead of false.
		/// </summary>
		private static void OnStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PercentColumn column = (PercentColumn)d;
			ProjectUtilities.ResetPanelRows(column, false);
		}

		/// <summary>
		/// Returns or sets the format string to apply to the value when it's represented as a string. Default value is 'd'.
		/// </summary>
		/// <value>The format string to apply to the value when it's represented as a string. Default value is 'd'.</value>
		/// <returns>The format string that is applied to the value when it's represented as a string.</returns>
		/// <seealso cref="PercentColumn.ToStringFactor"/>
		/// <seealso cref="PercentColumn.FromStringFactor"/>
		/// <seealso cref="ColumnBase.DataField"/>
		/// <seealso cref="FormatStringResolved" />



		public string StringFormat
		{
			get
			{
				return (string)this.GetValue(PercentColumn.StringFormatProperty);
			}
			set
			{
				this.SetValue(PercentColumn.StringFormatProperty, value);
			}
		}
		#endregion //StringFormat

		#region ToStringFactor
		/// <summary>Identifies the <see cref="ToStringFactor"/> dependency property.</summary>
		public static readonly DependencyProperty ToStringFactorProperty =
			DependencyPropertyUtilities.Register("ToStringFactor",
			typeof(decimal), typeof(PercentColumn), DependencyPropertyUtilities.CreateMetadata((decimal)1, new PropertyChangedCallback(OnToStringFactorChanged)));

		/// <summary>
		/// Zero would make every displayed value 0, because ApplyFormatting multiplies the value by
		/// this factor before formatting it.
		/// </summary>
		private static void OnToStringFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (decimal.Zero.Equals(e.NewValue))
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Returns or sets the factor that is applied when converting from the value in the underlined editor to it's string representation. Default value is <strong>1</strong>.
		/// </summary>
		/// <value>The factor that is applied when converting from the value in the underlined editor to it's string representation. Default value is <strong>1</strong>.</value>
		/// <returns>The factor that is applied when converting from the value in the underlined editor to it's string representation.</returns>
		/// <exception cref="System.ArgumentException">Value cannot be 0.</exception>
		/// <seealso cref="FromStringFactor"/>



		public decimal ToStringFactor
		{
			get
			{
				return (decimal)this.GetValue(PercentColumn.ToStringFactorProperty);
			}
			set
			{
				this.SetValue(PercentColumn.ToStringFactorProperty, value);
			}
		}
		#endregion //ToStringFactor

		#region TextBlockStyle
		/// <summary>Identifies the <see cref="TextBlockStyle"/> dependency property.</summary>
		public static readonly DependencyProperty TextBlockStyleProperty =
			DependencyPropertyUtilities.Register("TextBlockStyle",
			typeof(Style), typeof(PercentColumn), null, new PropertyChangedCallback(OnTextBlockStyleChanged));

		/// <summary>
		/// Resets the panel rows with true so that the display TextBlocks pick up the new style.
		/// </summary>
		private static void OnTextBlockStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			PercentColumn column = (PercentColumn)d;
			ProjectUtilities.ResetPanelRows(column, true);
		}

		/// <summary>
		/// Returns or sets the style used if an editor is not used.
		/// </summary>
		/// <value>The style applied to a default textblock if the editor is not used. Default is set to <strong>null</strong>.</value>
		/// <returns>The style currently in use for a default textblock.</returns>
		/// <seealso cref="PercentColumn.EditorStyle"/>



		public Style TextBlockStyle
		{
			get
			{
				return (Style)this.GetValue(PercentColumn.TextBlockStyleProperty);
			}
			set
			{
				this.SetValue(PercentColumn.TextBlockStyleProperty, value);
			}
		}
		#endregion //TextBlockStyle

		#region Constructor

		/// <summary>
		/// Creates and initializes a new <b>PercentColumn</b> object.
		/// </summary>
		public PercentColumn()
		{
		}

		#endregion // Constructor

		#region Base Class Overrides

		#region FormatStringResolved

		/// <summary>
		/// The column's own StringFormat comes first. ApplyFormatting falls back to
		/// DataField.FormatString only when this is null or empty.
		/// </summary>
		protected internal override string FormatStringResolved
		{
			get { return this.StringFormat; }
		} 

		#endregion

		#region GenerateContentProvider

		/// <summary>
		/// Each call returns a new provider, which shows the value in a TextBlock and edits it in a
		/// PercentEditor.
		/// </summary>
		protected internal override ColumnContentProviderBase GenerateContentProvider()
		{
			return new PercentColumnContentProvider();
		}

		#region OnFromStringFactorChanged

		/// <summary>
		/// Zero is rejected for either factor. decimal.Zero.Equals matches any boxed decimal equal
		/// to zero, whatever its scale, so 0.00 is rejected too. The exception reaches whoever
		/// called the setter.
		/// </summary>
		private static void OnFromStringFactorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (decimal.Zero.Equals(e.NewValue))
			{
				throw new ArgumentException();
			}
		}

		#endregion //OnFromStringFactorChanged

		#endregion // GenerateContentProvider

		#endregion // Base Class Overrides
	}
}
