// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics.Controls.Primitives
{
	/// <summary>The vertical scroll state a touch helper drives.</summary>
	public interface ISupportScrollHelper
	{
		double GetFirstItemHeight();

		double VerticalMax { get; }

		double VerticalValue { get; set; }

		ScrollType VerticalScrollType { get; }
	}
}
