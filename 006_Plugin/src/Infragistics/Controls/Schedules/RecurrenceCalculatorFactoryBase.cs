namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Gives the calculator of a recurrence.
	/// </summary>
	public abstract class RecurrenceCalculatorFactoryBase
	{
		/// <summary>
		/// Returns the calculator of the recurrence, or null when it can't be calculated.
		/// </summary>
		public abstract DateRecurrenceCalculatorBase GetCalculator(RecurrenceInfo info);
	}
}
