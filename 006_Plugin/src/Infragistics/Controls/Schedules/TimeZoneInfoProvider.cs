using System;
using System.Collections.Generic;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Provides the time zones used by the schedule controls, the local one in particular.
	/// </summary>
	public class TimeZoneInfoProvider : PropertyChangeNotifierExtended
	{
		private static TimeZoneInfoProvider _defaultProvider;

		private TimeZoneToken _localToken;
		private string _localTimeZoneId;

		/// <summary>
		/// Initializes a new <see cref="TimeZoneInfoProvider"/> whose local time zone is the one of the machine.
		/// </summary>
		public TimeZoneInfoProvider()
		{
			_localToken = new TimeZoneToken(TimeZoneInfo.Local, this);
			_localTimeZoneId = _localToken.Id;
		}

		/// <summary>
		/// Returns the provider used when a control has none of its own.
		/// </summary>
		public static TimeZoneInfoProvider DefaultProvider
		{
			get
			{
				if (_defaultProvider == null)
					_defaultProvider = new TimeZoneInfoProvider();

				return _defaultProvider;
			}
		}

		/// <summary>
		/// Returns or sets the id of the time zone treated as local.
		/// </summary>
		public string LocalTimeZoneId
		{
			get { return _localTimeZoneId; }
			set
			{
				if (value == _localTimeZoneId)
					return;

				TimeZoneToken token = this.GetTimeZoneToken(value);

				if (token == null)
					throw new ArgumentException(SR.GetString("LE_InvalidTimeZoneId", value));

				_localTimeZoneId = value;
				this.LocalToken = token;
				this.OnPropertyChanged("LocalTimeZoneId");
			}
		}

		/// <summary>
		/// Returns the token of the local time zone.
		/// </summary>
		public TimeZoneToken LocalToken
		{
			get { return _localToken; }
			private set
			{
				if (value != _localToken)
				{
					_localToken = value;
					this.OnPropertyChanged("LocalToken");
				}
			}
		}

		/// <summary>
		/// Returns the tokens of the time zones the machine knows (the local one is <see cref="LocalToken"/>).
		/// </summary>
		public IEnumerable<TimeZoneToken> TimeZoneTokens
		{
			get
			{
				foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
					yield return _localToken != null && zone.Id == _localToken.Id ? _localToken : new TimeZoneToken(zone, this);
			}
		}

		/// <summary>
		/// Returns the offset from UTC of a token's time zone at a date (a local or UTC date is that instant; an
		/// unspecified one is a time of the token's zone).
		/// </summary>
		public TimeSpan GetUtcOffset(TimeZoneToken token, DateTime date)
		{
			CoreUtilities.ValidateNotNull(token, "token");

			if (date.Kind == DateTimeKind.Unspecified)
				return date - token.ConvertToUtc(date);

			DateTime utc = date.ToUniversalTime();
			return token.ConvertFromUtc(utc) - utc;
		}

		/// <summary>
		/// Returns a token for the time zone with the given id, or null when the machine does not know it.
		/// </summary>
		public TimeZoneToken GetTimeZoneToken(string id)
		{
			if (string.IsNullOrEmpty(id))
				return null;

			if (_localToken != null && _localToken.Id == id)
				return _localToken;

			try
			{
				return new TimeZoneToken(TimeZoneInfo.FindSystemTimeZoneById(id), this);
			}
			catch (TimeZoneNotFoundException)
			{
				return null;
			}
			catch (InvalidTimeZoneException)
			{
				return null;
			}
		}
	}
}
