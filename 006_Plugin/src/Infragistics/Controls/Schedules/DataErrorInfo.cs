using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics;

namespace Infragistics.Controls.Schedules
{
	/// <summary>Describes an error in the data of a project (or of its data binding): texts for the user and for diagnosis, severity, exception, and the errors it groups.</summary>
	public class DataErrorInfo
	{
		private readonly List<DataErrorInfo> _errorList;

		public DataErrorInfo(string userErrorText)
		{
			this.UserErrorText = userErrorText;
			this.Severity = ErrorSeverity.Error;
		}

		public DataErrorInfo(Exception exception)
			: this(exception != null ? exception.Message : null)
		{
			this.Exception = exception;
		}

		private DataErrorInfo(IList<DataErrorInfo> errors)
			: this(string.Join(Environment.NewLine, errors.Select(e => e.UserErrorText)))
		{
			_errorList = new List<DataErrorInfo>(errors);
			this.Severity = errors.Max(e => e.Severity);
		}

		/// <summary>The text shown to the user.</summary>
		public string UserErrorText { get; set; }

		/// <summary>The text that helps the developer find the cause.</summary>
		public string DiagnosticText { get; set; }

		public ErrorSeverity Severity { get; set; }

		public Exception Exception { get; set; }

		/// <summary>An object the error is about.</summary>
		public object Context { get; set; }

		/// <summary>The errors this one groups (null for a single error).</summary>
		public IList<DataErrorInfo> ErrorList
		{
			get { return _errorList; }
		}

		/// <summary>Returns null for no errors, the error itself for one, else an error grouping them.</summary>
		public static DataErrorInfo CreateFromList(IList<DataErrorInfo> errors)
		{
			if (errors == null || errors.Count == 0)
				return null;

			if (errors.Count == 1)
				return errors[0];

			return new DataErrorInfo(errors);
		}

		public override string ToString()
		{
			return string.IsNullOrEmpty(this.DiagnosticText) ? this.UserErrorText : this.UserErrorText + " (" + this.DiagnosticText + ")";
		}
	}
}
