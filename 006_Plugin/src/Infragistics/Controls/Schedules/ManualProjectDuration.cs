using System;
using System.ComponentModel;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The duration a user typed for a manually scheduled task: a duration, or free text when the user did not
	/// give one, or nothing.
	/// </summary>
	[TypeConverter(typeof(ManualProjectDurationConverter))]
	public struct ManualProjectDuration : IEquatable<ManualProjectDuration>
	{
		private readonly ProjectDuration? _value;
		private readonly string _text;

		public ManualProjectDuration(ProjectDuration value)
		{
			_value = value;
			_text = null;
		}

		public ManualProjectDuration(string text)
		{
			_value = null;
			_text = text;
		}

		/// <summary>The duration, when the value is a duration.</summary>
		public ProjectDuration? Value
		{
			get { return _value; }
		}

		/// <summary>The length of the duration, when the value is a duration.</summary>
		public TimeSpan? Duration
		{
			get { return _value != null ? _value.Value.Duration : (TimeSpan?)null; }
		}

		/// <summary>The text, when the value is free text.</summary>
		public string Text
		{
			get { return _text; }
		}

		/// <summary>Whether the value is empty, a duration or text.</summary>
		public ManualValueType Type
		{
			get { return ManualValueHelper<ProjectDuration>.GetType(_text, _value); }
		}

		public bool Equals(ManualProjectDuration other)
		{
			return _value == other._value && _text == other._text;
		}

		public override bool Equals(object obj)
		{
			return obj is ManualProjectDuration && this.Equals((ManualProjectDuration)obj);
		}

		public override int GetHashCode()
		{
			return ManualValueHelper<ProjectDuration>.GetHashCode(_text, _value);
		}

		public static implicit operator ManualProjectDuration(ProjectDuration value)
		{
			return new ManualProjectDuration(value);
		}

		/// <summary>A null duration gives the empty (placeholder) value.</summary>
		public static implicit operator ManualProjectDuration(ProjectDuration? value)
		{
			return value != null ? new ManualProjectDuration(value.Value) : default(ManualProjectDuration);
		}

		public static bool operator ==(ManualProjectDuration x, ManualProjectDuration y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(ManualProjectDuration x, ManualProjectDuration y)
		{
			return !x.Equals(y);
		}

		public override string ToString()
		{
			return ManualProjectDurationConverter.ToString(this, null, System.Globalization.CultureInfo.CurrentCulture);
		}
	}
}
