namespace Infragistics.Controls.Schedules
{
	/// <summary>
	/// Gives a <see cref="DateRecurrenceCalculator"/> for a recurrence.
	/// </summary>
	public class DefaultRecurrenceCalculatorFactory : RecurrenceCalculatorFactoryBase
	{
		public override DateRecurrenceCalculatorBase GetCalculator(RecurrenceInfo info)
		{
			return info != null ? new DateRecurrenceCalculator(info) : null;
		}
	}
}
