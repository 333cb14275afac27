namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// The unit a <see cref="DateRecurrence"/> repeats by.
	/// </summary>
	public enum DateRecurrenceFrequency
	{
		Daily,
		Weekly,
		Monthly,
		Yearly
	}
}
