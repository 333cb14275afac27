using System;
using System.Globalization;
using System.Windows;
using Infragistics;
using Infragistics.Controls.Schedules;

namespace Infragistics.Controls.Editors.Primitives
{
	/// <summary>
	/// Edits the duration of a task as text ("3 days", "2w", or free text for a manual task); the up/down keys
	/// add or take away one unit of the duration's format.
	/// </summary>
	public class ManualProjectDurationEditor : SpinEditor<ManualProjectDuration>
	{
		public static readonly DependencyProperty DaysPerMonthProperty = DependencyPropertyUtilities.Register("DaysPerMonth",
			typeof(int), typeof(ManualProjectDurationEditor), DependencyPropertyUtilities.CreateMetadata(20, OnConverterInfoChanged));

		public static readonly DependencyProperty MinutesPerDayProperty = DependencyPropertyUtilities.Register("MinutesPerDay",
			typeof(int), typeof(ManualProjectDurationEditor), DependencyPropertyUtilities.CreateMetadata(480, OnConverterInfoChanged));

		public static readonly DependencyProperty MinutesPerWeekProperty = DependencyPropertyUtilities.Register("MinutesPerWeek",
			typeof(int), typeof(ManualProjectDurationEditor), DependencyPropertyUtilities.CreateMetadata(2400, OnConverterInfoChanged));

		public static readonly DependencyProperty DefaultFormatProperty = DependencyPropertyUtilities.Register("DefaultFormat",
			typeof(ProjectDurationFormat), typeof(ManualProjectDurationEditor), DependencyPropertyUtilities.CreateMetadata(ProjectDurationFormat.Days, OnConverterInfoChanged));

		public static readonly DependencyProperty StringFormatProperty = DependencyPropertyUtilities.Register("StringFormat",
			typeof(string), typeof(ManualProjectDurationEditor), DependencyPropertyUtilities.CreateMetadata(null, OnConverterInfoChanged));

		public ManualProjectDurationEditor()
		{
			this.DefaultStyleKey = typeof(ManualProjectDurationEditor);
		}

		public int DaysPerMonth
		{
			get { return (int)this.GetValue(DaysPerMonthProperty); }
			set { this.SetValue(DaysPerMonthProperty, value); }
		}

		public int MinutesPerDay
		{
			get { return (int)this.GetValue(MinutesPerDayProperty); }
			set { this.SetValue(MinutesPerDayProperty, value); }
		}

		public int MinutesPerWeek
		{
			get { return (int)this.GetValue(MinutesPerWeekProperty); }
			set { this.SetValue(MinutesPerWeekProperty, value); }
		}

		/// <summary>The unit of a bare number.</summary>
		public ProjectDurationFormat DefaultFormat
		{
			get { return (ProjectDurationFormat)this.GetValue(DefaultFormatProperty); }
			set { this.SetValue(DefaultFormatProperty, value); }
		}

		/// <summary>The numeric format of the number of units.</summary>
		public string StringFormat
		{
			get { return (string)this.GetValue(StringFormatProperty); }
			set { this.SetValue(StringFormatProperty, value); }
		}

		private static void OnConverterInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((ManualProjectDurationEditor)d).UpdateTextFromValue();
		}

		protected override int CompareValues(ManualProjectDuration value1, ManualProjectDuration value2)
		{
			if (value1.Type != value2.Type)
				return value1.Type.CompareTo(value2.Type);

			if (value1.Type == ManualValueType.Text)
				return string.Compare(value1.Text, value2.Text, StringComparison.CurrentCultureIgnoreCase);

			if (value1.Type == ManualValueType.Value)
				return value1.Value.Value.Duration.CompareTo(value2.Value.Value.Duration);

			return 0;
		}

		protected override ManualProjectDuration ConvertFromText(string text)
		{
			return ManualProjectDurationConverter.FromString(text, CultureInfo.CurrentCulture, this.MinutesPerDay, this.MinutesPerWeek, this.DaysPerMonth, this.DefaultFormat);
		}

		protected override string ConvertToText(ManualProjectDuration value)
		{
			return ManualProjectDurationConverter.ToString(value, this.StringFormat, CultureInfo.CurrentCulture, this.MinutesPerDay, this.MinutesPerWeek, this.DaysPerMonth, this.DefaultFormat);
		}

		internal override bool IsNullValue(ManualProjectDuration value)
		{
			return value.Type != ManualValueType.Value;
		}

		protected override ManualProjectDuration SpinValue(ManualProjectDuration value, bool up)
		{
			if (value.Type != ManualValueType.Value)
				return this.NullSpinValue;

			ProjectDuration duration = value.Value.Value;
			ProjectDurationFormat format = duration.Format == ProjectDurationFormat.Null ? this.DefaultFormat : duration.Format;
			double units = ProjectDuration.ToFormatUnits(duration.Duration, format, this.MinutesPerDay, this.MinutesPerWeek, this.DaysPerMonth);
			units = Math.Max(0, Math.Floor(units) + (up ? 1 : -1));

			return new ManualProjectDuration(ProjectDuration.FromFormatUnits(units, format, duration.IsEstimated, this.MinutesPerDay, this.MinutesPerWeek, this.DaysPerMonth));
		}
	}
}
