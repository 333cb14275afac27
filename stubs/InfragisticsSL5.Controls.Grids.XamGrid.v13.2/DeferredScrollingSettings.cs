// Stand-in for Infragistics' XamGrid (outside code).
namespace Infragistics.Controls.Grids
{
	/// <summary>Whether scrolling is deferred.</summary>
	public class DeferredScrollingSettings
	{
		public DeferredScrollingType AllowDeferredScrolling { get; set; }
	}
}
