using System.Collections;

namespace Infragistics.Controls.Schedules
{
	/// <summary>An object that makes view items from the data items of a list.</summary>
	internal interface IListManager
	{
		IEnumerable List { get; set; }
	}
}
