// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>The value computed for a summary definition.</summary>
	public class SummaryResult
	{
		public SummaryResult(SummaryDefinition definition, object value)
		{
			this.SummaryDefinition = definition;
			this.Value = value;
		}

		public SummaryDefinition SummaryDefinition { get; private set; }

		public object Value { get; private set; }

		/// <summary>The value formatted with the operand's format string.</summary>
		public string DisplayValue
		{
			get
			{
				string format = this.SummaryDefinition.SummaryOperand.FormatString;
				return string.IsNullOrEmpty(format) ? System.Convert.ToString(this.Value) : string.Format(format, this.Value);
			}
		}
	}
}
