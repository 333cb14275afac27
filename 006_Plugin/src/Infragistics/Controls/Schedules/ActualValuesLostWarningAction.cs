namespace Infragistics.Controls.Schedules
{
    /// <summary>
    /// Identifies the appropriate processing option for handling the <see cref="XamGantt.ActualValuesLostWarning"/>.
    /// </summary>
    public enum ActualValuesLostWarningAction
    {
		/// <summary>
		/// Indicates the loss of values is accepted and the recalculation should continue.
		/// </summary>
		Allow,
        
        /// <summary>
        /// Indicates the operation should be terminated.
        /// </summary>
        Cancel,
    }
}
