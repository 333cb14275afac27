using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using Infragistics.Controls.Menus;
using Infragistics.Controls.Schedules;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Editors.Primitives;
using System.Windows.Media.Animation;
// using Infragistics.Controls.Menus.Primitives; (no library holds this namespace; nothing the file uses lives there)
using Infragistics.Controls.Schedules.Primitives;

namespace Infragistics.Controls.Grids
{ 
	internal class ManualProjectDurationColumn : CustomDisplayEditableColumn
	{
		// Stores the binding for the text block created for display.
		private Binding _textBlockBinding;

		/// <summary>
		/// Constructs an instance of ManualProjectDurationColumn.
		/// </summary>
		public ManualProjectDurationColumn()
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
			return new ManualProjectDurationColumnContentProvider();
		}

		protected override void OnColumnLayoutChanged()
		{
			this.InitializeValueConverters();

			base.OnColumnLayoutChanged();
		}
		#endregion // Base Class Overrides

		#region DaysPerMonth

		/// <summary>
		/// Identifies the <see cref="DaysPerMonth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DaysPerMonthProperty = Infragistics.DependencyPropertyUtilities.Register("DaysPerMonth",
			typeof(int), typeof(ManualProjectDurationColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(20, OnConverterInfoChanged));
		/// <summary>
		/// Gets or sets the number of days that you consider make up a month for the purposes of this column.
		/// </summary>
		public int DaysPerMonth
		{
			get
			{
				return (int)this.GetValue(ManualProjectDurationColumn.DaysPerMonthProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.DaysPerMonthProperty, value);
			}
		}
		#endregion // DaysPerMonth

		#region DefaultFormat

		/// <summary>
		/// Identifies the <see cref="DefaultFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DefaultFormatProperty = Infragistics.DependencyPropertyUtilities.Register("DefaultFormat",
			typeof(ProjectDurationFormat), typeof(ManualProjectDurationColumn),
			Infragistics.DependencyPropertyUtilities.CreateMetadata(ProjectDurationFormat.Days, OnConverterInfoChanged));

		/// <summary>
		/// Gets or sets the <see cref="ProjectDurationFormat"/> used when the value is assigned plain text.
		/// </summary>
		public ProjectDurationFormat DefaultFormat
		{
			get
			{
				return (ProjectDurationFormat)this.GetValue(ManualProjectDurationColumn.DefaultFormatProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.DefaultFormatProperty, value);
			}
		}

		#endregion // DefaultFormat

		#region ManualTextBlockStyle

		/// <summary>
		/// Identifies the <see cref="ManualTextBlockStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ManualTextBlockStyleProperty = Infragistics.DependencyPropertyUtilities.Register("ManualTextBlockStyle",
			typeof(Style), typeof(ManualProjectDurationColumn), null, OnManualTextBlockStyleChanged);

		private static void OnManualTextBlockStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualProjectDurationColumn column = (ManualProjectDurationColumn)d;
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
				return (Style)this.GetValue(ManualProjectDurationColumn.ManualTextBlockStyleProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.ManualTextBlockStyleProperty, value);
			}
		}

		#endregion // ManualTextBlockStyle

		#region Maximum

		/// <summary>
		/// Identifies the <see cref="Maximum"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaximumProperty = Infragistics.DependencyPropertyUtilities.Register("Maximum",
			typeof(ProjectDuration), typeof(ManualProjectDurationColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(new ProjectDuration(TimeSpan.MaxValue, ProjectDurationFormat.Days, false)));

		/// <summary>
		/// Gets or sets maximum value to which the value of the <see cref="ManualProjectDurationEditor"/> can be incremented. This is a 
		/// dependency property.
		/// </summary>
		/// <value>A <see cref="ProjectDuration"/> value.</value>
		public ProjectDuration Maximum
		{
			get
			{
				return (ProjectDuration)this.GetValue(ManualProjectDurationColumn.MaximumProperty);
			}
			set
			{

				this.SetValue(ManualProjectDurationColumn.MaximumProperty, value);
			}
		}
		#endregion // Maximum

		#region Minimum

		/// <summary>
		/// Identifies the <see cref="Minimum"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = Infragistics.DependencyPropertyUtilities.Register("Minimum",
			typeof(ProjectDuration), typeof(ManualProjectDurationColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(new ProjectDuration(TimeSpan.MinValue, ProjectDurationFormat.Days, false)));

		/// <summary>
		/// Gets or set the Minimum value to which the value of the <see cref="ManualProjectDurationEditor"/> can be incremented. This is a 
		/// dependency property.
		/// </summary>
		/// <value>A <see cref="ProjectDuration"/> value.</value>
		public ProjectDuration Minimum
		{
			get
			{
				return (ProjectDuration)this.GetValue(ManualProjectDurationColumn.MinimumProperty);
			}
			set
			{

				this.SetValue(ManualProjectDurationColumn.MinimumProperty, value);
			}
		}
		#endregion // Minimum

		#region MinutesPerDay

		/// <summary>
		/// Identifies the <see cref="MinutesPerDay"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinutesPerDayProperty = Infragistics.DependencyPropertyUtilities.Register("MinutesPerDay",
			typeof(int), typeof(ManualProjectDurationColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(480, OnConverterInfoChanged));
		/// <summary>
		/// Gets or sets the number of minutes that you consider make up a day.
		/// </summary>
		public int MinutesPerDay
		{
			get
			{
				return (int)this.GetValue(ManualProjectDurationColumn.MinutesPerDayProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.MinutesPerDayProperty, value);
			}
		}

		#endregion // MinutesPerDay

		#region MinutesPerWeek

		/// <summary>
		/// Identifies the <see cref="MinutesPerWeek"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinutesPerWeekProperty = Infragistics.DependencyPropertyUtilities.Register("MinutesPerWeek",
			typeof(int), typeof(ManualProjectDurationColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(2400, OnConverterInfoChanged));
		/// <summary>
		/// Gets or sets the number of minutes that you consider make up a week for the purposes of this column.
		/// </summary>
		public int MinutesPerWeek
		{
			get
			{
				return (int)this.GetValue(ManualProjectDurationColumn.MinutesPerWeekProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.MinutesPerWeekProperty, value);
			}
		}

		#endregion // MinutesPerWeek

		#region NullSpinBehavior

		/// <summary>
		/// Identifies the <see cref="NullSpinBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NullSpinBehaviorProperty = Infragistics.DependencyPropertyUtilities.Register("NullSpinBehavior",
			typeof(SpinEditorNullSpinBehavior), typeof(ManualProjectDurationColumn),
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
				return (SpinEditorNullSpinBehavior)this.GetValue(ManualProjectDurationColumn.NullSpinBehaviorProperty);
			}
			set
			{

				this.SetValue(ManualProjectDurationColumn.NullSpinBehaviorProperty, value);
			}
		}
		#endregion // NullSpinBehavior

		#region NullSpinValue

		/// <summary>
		/// Identifies the <see cref="NullSpinValue"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NullSpinValueProperty = Infragistics.DependencyPropertyUtilities.Register("NullSpinValue",
			typeof(ManualProjectDuration), typeof(ManualProjectDurationColumn), Infragistics.DependencyPropertyUtilities.CreateMetadata(new ManualProjectDuration()));
		/// <summary>
		/// Gets or sets the value of the NullSpinValue property. This property is a 
		/// <see cref="DependencyProperty"/> and indicates what we spin to when the Value is null and the 
		/// <see cref="NullSpinBehavior"/> property becomes the <b>UseNullSpinValue</b> of the 
		/// <see cref="NullSpinBehavior"/> enumeration for more information on what the NullSpinBehavior can be.
		/// </summary>
		public ManualProjectDuration NullSpinValue
		{
			get
			{
				return (ManualProjectDuration)this.GetValue(ManualProjectDurationColumn.NullSpinValueProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.NullSpinValueProperty, value);
			}
		}
		#endregion // NullSpinValue

		#region StringFormat

		/// <summary>
		/// Identifies the <see cref="StringFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty StringFormatProperty = Infragistics.DependencyPropertyUtilities.Register("StringFormat",
			typeof(string), typeof(ManualProjectDurationColumn),
			Infragistics.DependencyPropertyUtilities.CreateMetadata("0.##", OnConverterInfoChanged));
		/// <summary>
		/// Gets or sets the format for the duration display text.
		/// </summary>
		public string StringFormat
		{
			get
			{
				return (string)this.GetValue(ManualProjectDurationColumn.StringFormatProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.StringFormatProperty, value);
			}
		}

		#endregion // StringFormat

		#region TextBlockStyle

		/// <summary>
		/// Identifies the <see cref="TextBlockStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TextBlockStyleProperty = Infragistics.DependencyPropertyUtilities.Register("TextBlockStyle",
			typeof(Style), typeof(ManualProjectDurationColumn), null, OnTextBlockStyleChanged);

		private static void OnTextBlockStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualProjectDurationColumn column = (ManualProjectDurationColumn)d;
			column._textBlockBinding = null;
			column.OnTextBlockStyleChanged();
		}

		/// <summary>
		/// Called when TextBlockStyle changed.
		/// </summary>
		protected virtual void OnTextBlockStyleChanged()
		{
			ProjectUtilities.ResetPanelRows(this, true);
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
				return (Style)this.GetValue(ManualProjectDurationColumn.TextBlockStyleProperty);
			}
			set
			{
				this.SetValue(ManualProjectDurationColumn.TextBlockStyleProperty, value);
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

		#region Private Members

		private void InitializeValueConverters()
		{
			if (this.ColumnLayout == null)
			{
				return;
			}
			XamGrid grid = this.ColumnLayout.Grid;
			if (grid == null || grid is ProjectTableGrid)
			{
				return;
			}
			ProjectDurationValueConverter converter = new ProjectDurationValueConverter(this.DaysPerMonth, this.MinutesPerDay, this.MinutesPerWeek, this.DefaultFormat, false, this.StringFormat);
			if (this.ValueConverter == null || this.ValueConverter is ProjectDurationValueConverter)
			{
				this.ValueConverter = converter;
			}
			if (this.EditorValueConverter == null || this.EditorValueConverter is ProjectDurationValueConverter)
			{
				this.EditorValueConverter = converter;
			}
		}

		private static void OnConverterInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			ManualProjectDurationColumn column = d as ManualProjectDurationColumn;
			column.InitializeValueConverters();
		}

		#endregion //Private Members
	}
}
