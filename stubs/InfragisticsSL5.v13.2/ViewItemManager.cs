// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>
	/// Makes view items for data items, remembering in each view item (through an <see cref="IdToken"/>) the
	/// data item and its id. A data item keeps its view item for as long as both live.
	/// </summary>
	public abstract class ViewItemManager<T> : IViewItemFactory<T> where T : class
	{
		private readonly IFieldValueAccessor _idField;
		private readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, T> _viewItems = new System.Runtime.CompilerServices.ConditionalWeakTable<object, T>();

		protected ViewItemManager(IFieldValueAccessor idField)
		{
			_idField = idField;
		}

		/// <summary>The field that identifies data items (may be null).</summary>
		public IFieldValueAccessor IdField
		{
			get { return _idField; }
		}

		/// <summary>What a view item holds about its data item: the data item and its id.</summary>
		public class IdToken
		{
			public IdToken(object dataItem, object id)
			{
				this.DataItem = dataItem;
				this.Id = id;
			}

			public object DataItem { get; private set; }

			public object Id { get; private set; }
		}

		/// <summary>Returns the view item of the data item, making it on first request.</summary>
		public T CreateViewItem(object dataItem)
		{
			if (dataItem == null)
				return null;

			T item = dataItem as T;

			if (item != null)
				return item;

			if (!_viewItems.TryGetValue(dataItem, out item))
			{
				item = this.CreateViewItemOverride(dataItem, new IdToken(dataItem, _idField != null ? _idField.GetValue(dataItem) : null));
				_viewItems.Add(dataItem, item);
			}

			return item;
		}

		public abstract object GetDataItem(T viewItem);

		/// <summary>Makes a new view item for the data item.</summary>
		protected abstract T CreateViewItemOverride(object dataItem, IdToken token);
	}
}
