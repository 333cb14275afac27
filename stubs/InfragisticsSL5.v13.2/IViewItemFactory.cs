// Stand-in for Infragistics' shared base library (outside code).
namespace Infragistics
{
	/// <summary>Makes the view item that stands for a data item, and tells which data item a view item stands for.</summary>
	public interface IViewItemFactory<T>
	{
		T CreateViewItem(object dataItem);

		object GetDataItem(T viewItem);
	}
}
