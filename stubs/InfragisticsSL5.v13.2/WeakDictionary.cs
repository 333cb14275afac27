// Stand-in for Infragistics' shared base library (outside code): a dictionary with weakly held keys and/or values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Infragistics.Collections
{
	/// <summary>
	/// A dictionary whose keys and/or values may be held weakly. Entries whose key or value has been
	/// collected are dropped.
	/// </summary>
	public class WeakDictionary<TKey, TValue> where TKey : class
	{
		private readonly bool _weakKeys;
		private readonly bool _weakValues;
		private readonly ConditionalWeakTable<TKey, object> _weakTable;
		private readonly List<WeakReference> _weakKeyList;
		private readonly Dictionary<TKey, object> _table;

		public WeakDictionary(bool weakKeys, bool weakValues)
		{
			_weakKeys = weakKeys;
			_weakValues = weakValues;

			if (weakKeys)
			{
				_weakTable = new ConditionalWeakTable<TKey, object>();
				_weakKeyList = new List<WeakReference>();
			}
			else
				_table = new Dictionary<TKey, object>();
		}

		private object Wrap(TValue value)
		{
			return _weakValues && value != null ? new WeakReference(value) : (object)value;
		}

		private bool Unwrap(object stored, out TValue value)
		{
			if (_weakValues && stored is WeakReference)
			{
				object target = CoreUtilities.GetWeakReferenceTargetSafe((WeakReference)stored);

				if (target == null)
				{
					value = default(TValue);
					return false;
				}

				value = (TValue)target;
				return true;
			}

			value = (TValue)stored;
			return true;
		}

		public TValue this[TKey key]
		{
			get
			{
				TValue value;

				if (!this.TryGetValue(key, out value))
					throw new KeyNotFoundException();

				return value;
			}
			set
			{
				this.Remove(key);

				if (_weakKeys)
				{
					_weakTable.Add(key, this.Wrap(value));
					_weakKeyList.Add(new WeakReference(key));
				}
				else
					_table[key] = this.Wrap(value);
			}
		}

		public void Add(TKey key, TValue value)
		{
			if (this.ContainsKey(key))
				throw new ArgumentException("An item with the same key has already been added.");

			this[key] = value;
		}

		public bool ContainsKey(TKey key)
		{
			TValue value;
			return this.TryGetValue(key, out value);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			object stored;
			bool found = _weakKeys ? _weakTable.TryGetValue(key, out stored) : _table.TryGetValue(key, out stored);

			if (found && this.Unwrap(stored, out value))
				return true;

			value = default(TValue);
			return false;
		}

		public bool Remove(TKey key)
		{
			if (_weakKeys)
			{
				_weakKeyList.RemoveAll(wr => { object t = CoreUtilities.GetWeakReferenceTargetSafe(wr); return t == null || object.ReferenceEquals(t, key); });
				return _weakTable.Remove(key);
			}

			return _table.Remove(key);
		}

		public void Clear()
		{
			if (_weakKeys)
			{
				foreach (TKey key in this.Keys.ToArray())
					_weakTable.Remove(key);

				_weakKeyList.Clear();
			}
			else
				_table.Clear();
		}

		public IEnumerable<TKey> Keys
		{
			get
			{
				List<TKey> keys = new List<TKey>();

				if (_weakKeys)
				{
					foreach (WeakReference wr in _weakKeyList.ToArray())
					{
						TKey key = CoreUtilities.GetWeakReferenceTargetSafe(wr) as TKey;

						if (key != null && this.ContainsKey(key))
							keys.Add(key);
					}
				}
				else
				{
					foreach (TKey key in _table.Keys)
					{
						if (this.ContainsKey(key))
							keys.Add(key);
					}
				}

				return keys;
			}
		}

		public int Count
		{
			get { return this.Keys.Count(); }
		}
	}
}
