namespace Infragistics.Controls.Schedules
{
	/// <summary>How serious an error is.</summary>
	public enum ErrorSeverity
	{
		/// <summary>Information only.</summary>
		Warning,
		/// <summary>An error that does not stop the control from working.</summary>
		Error,
		/// <summary>An error (e.g. in the data binding setup) that stops the control from working until it is fixed.</summary>
		Blocking,
		/// <summary>An error from which the control cannot recover.</summary>
		Critical,
	}
}
