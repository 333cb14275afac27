// Stand-in for Infragistics' shared base library (outside code).
using System.Collections;
using System.Collections.Generic;

namespace Infragistics
{
	/// <summary>Creates <see cref="IMap{TKey, TValue}"/> instances.</summary>
	public static class MapsFactory
	{
		public static IMap<TKey, TValue> CreateMapHelper<TKey, TValue>()
		{
			return new DictionaryMap<TKey, TValue>();
		}

		/// <summary>A map over a dictionary; reading a missing key gives the default value.</summary>
		private class DictionaryMap<TKey, TValue> : IMap<TKey, TValue>
		{
			private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();

			public TValue this[TKey key]
			{
				get
				{
					TValue value;
					_dictionary.TryGetValue(key, out value);
					return value;
				}
				set { _dictionary[key] = value; }
			}

			public int Count { get { return _dictionary.Count; } }

			public bool ContainsKey(TKey key) { return _dictionary.ContainsKey(key); }

			public bool TryGetValue(TKey key, out TValue value) { return _dictionary.TryGetValue(key, out value); }

			public bool Remove(TKey key) { return _dictionary.Remove(key); }

			public IEnumerable<TKey> Keys { get { return _dictionary.Keys; } }

			public IEnumerable<TValue> Values { get { return _dictionary.Values; } }

			public IEnumerator<TKey> GetEnumerator() { return _dictionary.Keys.GetEnumerator(); }

			IEnumerator IEnumerable.GetEnumerator() { return _dictionary.Keys.GetEnumerator(); }
		}
	}
}
