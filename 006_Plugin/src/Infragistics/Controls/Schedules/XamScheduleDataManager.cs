using System.Windows.Controls;

namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Makes sure the default <see cref="TimeZoneInfoProvider"/> knows the local time zone (see ProjectControlBase.OnApplyTemplate).
	/// </summary>
	public class XamScheduleDataManager : Control
	{
		/// <summary>
		/// Sets up the local time zone of the default provider.
		/// </summary>
		internal void VerifyTimeZones()
		{
			TimeZoneInfoProvider provider = TimeZoneInfoProvider.DefaultProvider;

			if (provider.LocalToken == null)
				provider.LocalTimeZoneId = System.TimeZoneInfo.Local.Id;
		}
	}
}
