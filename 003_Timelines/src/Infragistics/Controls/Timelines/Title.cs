using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Timelines
{
	/// <summary>
	/// Represents the chart title.
	/// </summary>
	public class Title : ContentControl
	{
		#region Constructor

		/// <summary>
		/// Constructor for Title
		/// </summary>
		public Title()
		{
			// Makes the Title theme style apply rather than the ContentControl style.
			this.DefaultStyleKey = typeof(Title);
		}

		#endregion // Constructor
	}
}
