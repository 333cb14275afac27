using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Editors.Primitives;
using System.Windows.Media.Animation;
// using Infragistics.Controls.Menus.Primitives; (no library holds this namespace; nothing the file uses lives there)
using Infragistics.Controls.Schedules.Primitives;


namespace Infragistics.Controls.Grids
{ 
	internal class ManualDateTimeColumn : CustomDisplayEditableColumn
	{
		// Stores the binding for the text block created for display.
		private Binding _textBlockBinding;

		/// <summary>
		/// Constructs an instance of ManualDateTimeColumn.
		/// </summary>
		public ManualDateTimeColumn()
		{
		}

		#region Base Class Overrides



		internal protected override string FormatStringResolved
		{
			get
			{
				return this.StringFormat;
			}
		}

		internal protected override ColumnContentProviderBase GenerateContentProvider()
		{
			return new ManualDateTimeColumnContentProvider();
		}
		#endregion // Base Class Overrides

		#region DefaultTimeOfDay

		/// <summary>
		/// Identifies the <see cref="DefaultTimeOfDay"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultTimeOfDayProperty = Infragistics.DependencyPropertyUtilities.Register("DefaultTimeOfDay",
			typeof(TimeSpan?), typeof(ManualDateTimeColumn),
			Infragistics.DependencyPropertyUtilities.CreateMetadata(null, OnDefaultTimeOfDayChanged));

		private static void OnDefaultTimeOfDayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualDateTimeColumn column = (ManualDateTimeColumn)d;

			if (e.NewValue is TimeSpan)
			{
				ProjectUtilities.ValidateTimeOfDay((TimeSpan)e.NewValue);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="TimeSpan"/> used when only a date component is supplied.
		/// </summary>
		public TimeSpan? DefaultTimeOfDay
		{
			get
			{
				return (TimeSpan?)this.GetValue(ManualDateTimeColumn.DefaultTimeOfDayProperty);
			}
			set
			{
				this.SetValue(ManualDateTimeColumn.DefaultTimeOfDayProperty, value);
			}
		}

		#endregion // DefaultTimeOfDay

		#region LocalTimeZoneToken

		/// <summary>
		/// Identifies the <see cref="LocalTimeZoneToken"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LocalTimeZoneTokenProperty = Infragistics.DependencyPropertyUtilities.Register("LocalTimeZoneToken",
			typeof(TimeZoneToken), typeof(ManualDateTimeColumn),
			Infragistics.DependencyPropertyUtilities.CreateMetadata(null, OnLocalTimeZoneTokenChanged));

		private static void OnLocalTimeZoneTokenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualDateTimeColumn column = (ManualDateTimeColumn)d;
		}
		/// <summary>
		/// Gets or sets the <see cref="TimeZoneToken"/> that represents the local time zone.
		/// </summary>
		public TimeZoneToken LocalTimeZoneToken
		{
			get
			{
				return (TimeZoneToken)this.GetValue(ManualDateTimeColumn.LocalTimeZoneTokenProperty);
			}
			set
			{
				this.SetValue(ManualDateTimeColumn.LocalTimeZoneTokenProperty, value);
			}
		}

		#endregion // LocalTimeZoneToken

		#region ManualTextBlockStyle

		/// <summary>
		/// Identifies the <see cref="ManualTextBlockStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ManualTextBlockStyleProperty = Infragistics.DependencyPropertyUtilities.Register("ManualTextBlockStyle",
			typeof(Style), typeof(ManualDateTimeColumn), null, OnManualTextBlockStyleChanged);

		private static void OnManualTextBlockStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualDateTimeColumn column = (ManualDateTimeColumn)d;
			column._textBlockBinding = null;
			ProjectUtilities.ResetPanelRows(column, true);
		}

		/// <summary>
		/// Gets or sets the 
		/// <see cref="Style">Microsoft.Windows.Controls.Primitives.TextBox</see>.
		/// </summary>
		/// <value>A <see cref="Style"/> value.</value>
		public Style ManualTextBlockStyle
		{
			get
			{
				return (Style)this.GetValue(ManualDateTimeColumn.ManualTextBlockStyleProperty);
			}
			set
			{
				this.SetValue(ManualDateTimeColumn.ManualTextBlockStyleProperty, value);
			}
		}

		#endregion // ManualTextBlockStyle

		#region Maximum

		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = Infragistics.DependencyPropertyUtilities.Register("Maximum",
			typeof(ManualDateTime), typeof(ManualDateTimeColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(new ManualDateTime(DateTime.MaxValue)));

		/// <summary>
		/// Gets or set the maximum value to which the value of the <see cref="ManualDateTimeEditor"/> can be incremented. This is a 
		/// dependency property.
		/// </summary>
		/// <value>A <see cref="ManualDateTime"/> value.</value>
		public ManualDateTime Maximum
		{
			get
			{
				return (ManualDateTime)this.GetValue(ManualDateTimeColumn.MaximumProperty);
			}
			set
			{

				this.SetValue(ManualDateTimeColumn.MaximumProperty, value);
			}
		}
		#endregion // Maximum

		#region Minimum

		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = Infragistics.DependencyPropertyUtilities.Register("Minimum",
			typeof(ManualDateTime), typeof(ManualDateTimeColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(new ManualDateTime(DateTime.MinValue)));

		/// <summary>
		/// Gets or set the Minimum value to which the value of the <see cref="ManualDateTimeEditor"/> can be incremented. This is a 
		/// dependency property.
		/// </summary>
		/// <value>A <see cref="ManualDateTime"/> value.</value>
		public ManualDateTime Minimum
		{
			get
			{
				return (ManualDateTime)this.GetValue(ManualDateTimeColumn.MinimumProperty);
			}
			set
			{

				this.SetValue(ManualDateTimeColumn.MinimumProperty, value);
			}
		}
		#endregion // Minimum

		#region NullSpinBehavior

		/// <summary>
		/// Identifies the <see cref="NullSpinBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NullSpinBehaviorProperty = Infragistics.DependencyPropertyUtilities.Register("NullSpinBehavior",
			typeof(SpinEditorNullSpinBehavior), typeof(ManualDateTimeColumn),
			Infragistics.DependencyPropertyUtilities.CreateMetadata(SpinEditorNullSpinBehavior.UseNullSpinValue));
		/// <summary>
		/// Gets or sets the value of the NullSpinBehavior property. This property is a 
		/// <see cref="DependencyProperty"/>.  It defines the behavior of the Spin logic when that value is null. See the 
		/// <see cref="SpinEditorNullSpinBehavior"/> enumeration for more information on what the NullSpinBehavior can be.
		/// </summary>
		public SpinEditorNullSpinBehavior NullSpinBehavior
		{
			get
			{
				return (SpinEditorNullSpinBehavior)this.GetValue(ManualDateTimeColumn.NullSpinBehaviorProperty);
			}
			set
			{

				this.SetValue(ManualDateTimeColumn.NullSpinBehaviorProperty, value);
			}
		}
		#endregion // NullSpinBehavior

		#region NullSpinValue

		/// <summary>
		/// Identifies the <see cref="NullSpinValue"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NullSpinValueProperty = Infragistics.DependencyPropertyUtilities.Register("NullSpinValue",
			typeof(ManualDateTime), typeof(ManualDateTimeColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(new ManualDateTime()));
		/// <summary>
		/// Gets or sets the value of the NullSpinValue property. This property is a 
		/// <see cref="DependencyProperty"/> and indicates what we spin to when the Value is null and the 
		/// <see cref="NullSpinBehavior"/> property becomes the <b>UseNullSpinValue</b> of the 
		/// <see cref="NullSpinBehavior"/> enumeration for more information on what the NullSpinBehavior can be.
		/// </summary>
		public ManualDateTime NullSpinValue
		{
			get
			{
				return (ManualDateTime)this.GetValue(ManualDateTimeColumn.NullSpinValueProperty);
			}
			set
			{
				this.SetValue(ManualDateTimeColumn.NullSpinValueProperty, value);
			}
		}
		#endregion // NullSpinValue

		#region StringFormat

		/// <summary>
		/// Identifies the <see cref="StringFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StringFormatProperty = Infragistics.DependencyPropertyUtilities.Register("StringFormat",
			typeof(string), typeof(ManualDateTimeColumn),
			Infragistics.DependencyPropertyUtilities.CreateMetadata("d", OnStringFormatChanged));
		private static void OnStringFormatChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualDateTimeColumn column = (ManualDateTimeColumn)d;
			ProjectUtilities.ResetPanelRows(column, false);
		}

		/// <summary>
		/// Gets or sets the format for the date display text.
		/// </summary>
		public string StringFormat
		{
			get
			{
				return (string)this.GetValue(ManualDateTimeColumn.StringFormatProperty);
			}
			set
			{
				this.SetValue(ManualDateTimeColumn.StringFormatProperty, value);
			}
		}

		#endregion // StringFormat

		#region TextBlockStyle

		/// <summary>
		/// Identifies the <see cref="TextBlockStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextBlockStyleProperty = Infragistics.DependencyPropertyUtilities.Register("TextBlockStyle",
			typeof(Style), typeof(ManualDateTimeColumn), null, OnTextBlockStyleChanged);

		private static void OnTextBlockStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualDateTimeColumn column = (ManualDateTimeColumn)d;
			column._textBlockBinding = null;
			ProjectUtilities.ResetPanelRows(column, true);
		}

		/// <summary>
		/// Gets or sets the 
		/// <see cref="Style">Microsoft.Windows.Controls.Primitives.TextBox</see>.
		/// </summary>
		/// <value>A <see cref="Style"/> value.</value>
		public Style TextBlockStyle
		{
			get
			{
				return (Style)this.GetValue(ManualDateTimeColumn.TextBlockStyleProperty);
			}
			set
			{
				this.SetValue(ManualDateTimeColumn.TextBlockStyleProperty, value);
			}
		}

		#endregion // TextBlockStyle

		#region Internal Members

		internal Binding TextBlockBinding
		{
			get
			{
				if (this._textBlockBinding == null)
				{
					this._textBlockBinding = ProjectUtilities.CreateManualTextBlockBinding(this.Key, this.ManualTextBlockStyle, this.TextBlockStyle);
				}

				return this._textBlockBinding;
			}
		}

		#endregion // Internal Members
	}
}
