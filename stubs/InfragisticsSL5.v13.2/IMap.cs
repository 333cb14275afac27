// Stand-in for Infragistics' shared base library (outside code).
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>A key/value map; enumerating it gives its keys.</summary>
	public interface IMap<TKey, TValue> : IEnumerable<TKey>
	{
		TValue this[TKey key] { get; set; }
		int Count { get; }
		bool ContainsKey(TKey key);
		bool TryGetValue(TKey key, out TValue value);
		bool Remove(TKey key);
		IEnumerable<TKey> Keys { get; }
		IEnumerable<TValue> Values { get; }
	}
}
