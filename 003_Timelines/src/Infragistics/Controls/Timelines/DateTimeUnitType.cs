namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Specifies the unit used to calculate scroll step for arrow buttons.
	/// </summary>
	public enum DateTimeUnitType
	{
		/// <summary>
		/// The unit is automatically selected dependent of the current scale.
		/// </summary>
		Auto,

		/// <summary>
		/// The scroll is made by year.
		/// </summary>
		Years,

		/// <summary>
		/// The scroll is made by month.
		/// </summary>
		Months,

		/// <summary>
		/// The scroll is made by week.
		/// </summary>
		Weeks,

		/// <summary>
		/// The scroll is made by day.
		/// </summary>
		Days,

		/// <summary>
		/// The scroll is made by hour.
		/// </summary>
		Hours,

		/// <summary>
		/// The scroll is made by minute.
		/// </summary>
		Minutes,

		/// <summary>
		/// The scroll is made by second.
		/// </summary>
		Seconds,

		/// <summary>
		/// The scroll is made by millisecond.
		/// </summary>
		Milliseconds
	}
}
