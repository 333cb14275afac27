using System;
using System.ComponentModel;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The start or finish a user typed for a manually scheduled task: a date, or free text (e.g. "next week")
	/// when the user did not give a date, or nothing.
	/// </summary>
	[TypeConverter(typeof(ManualDateTimeConverter))]
	public struct ManualDateTime : IEquatable<ManualDateTime>
	{
		private readonly DateTime? _value;
		private readonly string _text;

		public ManualDateTime(DateTime value)
		{
			_value = value;
			_text = null;
		}

		public ManualDateTime(string text)
		{
			_value = null;
			_text = text;
		}

		/// <summary>The date, when the value is a date.</summary>
		public DateTime? Value
		{
			get { return _value; }
		}

		/// <summary>The text, when the value is free text.</summary>
		public string Text
		{
			get { return _text; }
		}

		/// <summary>Whether the value is empty, a date or text.</summary>
		public ManualValueType Type
		{
			get { return ManualValueHelper<DateTime>.GetType(_text, _value); }
		}

		public bool Equals(ManualDateTime other)
		{
			return _value == other._value && _text == other._text;
		}

		public override bool Equals(object obj)
		{
			return obj is ManualDateTime && this.Equals((ManualDateTime)obj);
		}

		public override int GetHashCode()
		{
			return ManualValueHelper<DateTime>.GetHashCode(_text, _value);
		}

		public static implicit operator ManualDateTime(DateTime value)
		{
			return new ManualDateTime(value);
		}

		/// <summary>A null date gives the empty (placeholder) value.</summary>
		public static implicit operator ManualDateTime(DateTime? value)
		{
			return value != null ? new ManualDateTime(value.Value) : default(ManualDateTime);
		}

		public static bool operator ==(ManualDateTime x, ManualDateTime y)
		{
			return x.Equals(y);
		}

		public static bool operator !=(ManualDateTime x, ManualDateTime y)
		{
			return !x.Equals(y);
		}

		public override string ToString()
		{
			return ManualDateTimeConverter.ToString(this, null, System.Globalization.CultureInfo.CurrentCulture);
		}
	}
}
