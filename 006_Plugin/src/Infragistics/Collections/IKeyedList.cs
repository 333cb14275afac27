using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Collections
{
	/// <summary>
	/// Both base interfaces declare Count, an int indexer and Clear, so calls through this
	/// interface would be ambiguous. Redeclaring them here with 'new' gives callers one member of
	/// each. The key indexer throws ArgumentOutOfRangeException when the key is missing; use
	/// TryGetItem or IndexOfKey (-1) when absence is expected.
	/// </summary>
	public interface IKeyedList<TItem, TKey> : IList<TItem>, IList
	{
		/// <summary>
		/// Retrieves the number of items.
		/// </summary>
		int Count { get; }
		
		#region Indexer
		/// <summary>
		/// Returns/sets an item based on its index position.
		/// </summary>
		/// <param name="index">The index of the item being get/set</param>
		/// <returns>The item in the collection at the specified index position</returns>
		/// <exception cref="ArgumentOutOfRangeException">Thrown when the <paramref name="index"/> is negative 
		/// or is equal to or greater than the number of items in the collection.</exception>
		new TItem this[int index] { get; set; }
		#endregion Indexer

		#region Item[TKey]
		/// <summary>
		/// Returns an item based on its key
		/// </summary>
		/// <param name="key">The key of the specified item</param>
		/// <returns>The item in the collection with the associated key</returns>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if there is no item associated with <paramref name="key"/>.</exception>
		TItem this[TKey key] { get; }
		#endregion //Item[TKey]
		
		/// <summary>
		/// Returns a value indicating if an item with the associated key already exists in the collection.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		bool ContainsKey( TKey key );

		/// <summary>
		/// Returns the index of the item with the specified key.
		/// </summary>
		/// <param name="key">key of the item whose index is being retrieved</param>
		/// <returns>index of the item or -1 if there is none in the collection</returns>
		int IndexOfKey( TKey key );

		/// <summary>
		/// Attempts to return an item based on its key.
		/// </summary>
		/// <param name="key">The key of the item to find</param>
		/// <param name="item">The item if it exists in the collection</param>
		/// <returns>true if the item is found in the collection. Otherwise false</returns>
		bool TryGetItem( TKey key, out TItem item );

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		void Clear();
	}
}
