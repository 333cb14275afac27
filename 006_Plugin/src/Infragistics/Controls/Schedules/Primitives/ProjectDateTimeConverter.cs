/*
 * Converts dates, manual dates and text between a binding source kept in UTC and a target shown in
 * the local zone of a time zone token. Going forward, the value is first shifted from UTC to local
 * time and then passed to the optional inner converter or to this class's own conversion. Going
 * back, the conversion runs first and its result is then shifted to UTC. The optional format is
 * tried first when parsing and is used when formatting text. Equality and hashing cover the token,
 * the format and the inner converter.
 */
using System.Windows.Data;
using System;
using System.Globalization;
using System.Windows;

namespace Infragistics.Controls.Schedules.Primitives
{
	internal class ProjectDateTimeConverter : IValueConverter, IEquatable<ProjectDateTimeConverter>
	{
		private TimeZoneToken _localToken;
		private string _format;
		private IValueConverter _baseConverter;

		internal ProjectDateTimeConverter(TimeZoneToken localToken, IValueConverter baseConverter = null, string format = null)
		{
			_localToken = localToken;
			_baseConverter = baseConverter;
			_format = format;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as ProjectDateTimeConverter);
		}

		public override int GetHashCode()
		{
			// Fields are combined by XOR, and a null field contributes nothing.
			int hash = 0;
			if (this._localToken != null)
			{
				hash = this._localToken.GetHashCode();
			}

			if (this._format != null)
			{
				hash ^= this._format.GetHashCode();
			}

			if (this._baseConverter != null)
			{
				hash ^= this._baseConverter.GetHashCode();
			}

			return hash;
		}

		/// <summary>
		/// Only ManualDateTime values carrying a date and plain DateTime values are shifted.
		/// Strings, text-only or empty manual values, and other types pass through unchanged.
		/// </summary>
		private void AdjustDateTime(ref object value, bool toUtc)
		{
			if (value is ManualDateTime)
			{
				var manualValue = (ManualDateTime)value;
				if (manualValue.Value != null)
				{
					if (toUtc)
					{
						value = new ManualDateTime(ScheduleUtilities.ConvertToUtc(_localToken, manualValue.Value.Value));
					}
					else
					{
						value = new ManualDateTime(ScheduleUtilities.ConvertFromUtc(_localToken, manualValue.Value.Value));
					}
				}
			}
			else if (value is DateTime)
			{
				if (toUtc)
				{
					value = ScheduleUtilities.ConvertToUtc(_localToken, (DateTime)value);
				}
				else
				{
					value = ScheduleUtilities.ConvertFromUtc(_localToken, (DateTime)value);
				}
			}
		}

		private object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// For a nullable target such as DateTime?, the underlying DateTime drives the type
			// checks below, and a null source returns null at once.
			Type actualTargetType = Nullable.GetUnderlyingType(targetType);
			if (actualTargetType != null)
			{
				if (value == null)
					return null;
			}
			else
			{
				actualTargetType = targetType;
			}

			if (actualTargetType == typeof(DateTime))
			{
				if (value is string)
				{
					DateTime dt;
					// Exact parsing with the format is tried first. When there is no format or
					// exact parsing fails, a culture-aware general parse follows. If that also
					// fails, the original text is returned as is.
					if (_format == null || !DateTime.TryParseExact((string)value, _format, culture, DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeLocal, out dt))
					{
						if (!DateTime.TryParse((string)value, culture, DateTimeStyles.AllowInnerWhite | DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AssumeLocal, out dt))
						{
							return value;
						}
					}
					return dt;
				}
				else if (value is ManualDateTime)
				{
					var manualValue = (ManualDateTime)value;
					// A manual date holding only text yields its text rather than a date.
					switch (manualValue.Type)
					{
						case ManualValueType.Value:
							return manualValue.Value;
						case ManualValueType.Null:
							return null;
						case ManualValueType.Text:
							return manualValue.Text;
					}
				}
			}
			else if (actualTargetType == typeof(ManualDateTime))
			{
				if (value is string)
				{
					return ManualDateTimeConverter.FromString((string)value, culture, _format, null, _localToken);
				}
				else if (value is DateTime)
				{
					return new ManualDateTime((DateTime)value);
				}
				else if (value == null)
				{
					return default(ManualDateTime);
				}
			}
			else if (actualTargetType == typeof(string))
			{
				if (value is DateTime)
				{
					value = ((DateTime)value).ToString(_format, culture);
				}
				else if (value is ManualDateTime)
				{
					value = ManualDateTimeConverter.ToString((ManualDateTime)value, _format, culture);
				}
			}
			// Pairings not handled above return the input unchanged, for example a DateTime asked
			// for as a DateTime.
			return value;
		}


		#region IEquatable<ProjectDateTimeConverter> Members

		public bool Equals(ProjectDateTimeConverter other)
		{
			return other != null &&
					other._localToken == this._localToken &&
					other._format == this._format &&
					other._baseConverter == this._baseConverter;
		}

		#endregion

		#region IValueConverter Members

		object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Shifting before the inner converter runs means that converter only receives local
			// times.
			this.AdjustDateTime(ref value, false);

			if (_baseConverter != null)
			{
				return _baseConverter.Convert(value, targetType, parameter, culture);
			}

			return this.Convert(value, targetType, parameter, culture);
		}

		object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (_baseConverter != null)
			{
				value = _baseConverter.ConvertBack(value, targetType, parameter, culture);
			}
			else
			{
				value = this.Convert(value, targetType, parameter, culture);
			}

			// The shift runs after conversion so that text parsed into a DateTime or
			// ManualDateTime is also moved to UTC before it reaches the source.
			this.AdjustDateTime(ref value, true);
			return value;
		}

		#endregion
	}
}
