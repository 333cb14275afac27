using System;
using System.Collections.Generic;

namespace Zalvovex.BrickControl.ViewModel
{
    #region MultiDictionary
    /// <summary>
    /// Una simple implementación de MultiDictionary para permitir una colección de
    /// valores bajo esta clave.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="K"></typeparam>
    public class MultiDictionary<T, K> : Dictionary<T, List<K>>
    {
        #region Private methods
        /// <summary>
        /// Also replaces a null list, which a caller could store through the inherited indexer, so
        /// Add and AddRange always have a list.
        /// </summary>
        private void EnsureKey(T key)
        {
            if (!base.ContainsKey(key))
            {
                base[key] = new List<K>(1);
            }
            else if (base[key] == null)
            {
                base[key] = new List<K>(1);
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Siempre añadirá, incluso si la clave está ahí ya.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newItem"></param>
        public void AddValue(T key, K newItem)
        {
            EnsureKey(key);
            // There is no duplicate check, so the same item may appear several times under one
            // key.
            base[key].Add(newItem);
        }

        /// <summary>
        /// Adding a range of values is faster:
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newItems"></param>
        public void AddValues(T key, IEnumerable<K> newItems)
        {
            EnsureKey(key);
            base[key].AddRange(newItems);
        }

        /// <summary>
        /// Remove only item that matches the value:
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool RemoveValue(T key, K value)
        {
            if (!base.ContainsKey(key))
            {
                return false;
            }
            // List.Remove drops only the first equal item. The result is true whenever the key
            // existed, even if nothing matched.
            base[key].Remove(value);
            if (base[key].Count == 0) //Clean up if there are no more entries for this key.
            {
                base.Remove(key);
            }
            return true;
        }

        /// <summary>
        /// Remove all items matching a predicate.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="match"></param>
        /// <returns></returns>
        public bool RemoveAllValue(T key, Predicate<K> match)
        {
            if (!base.ContainsKey(key))
            {
                return false;
            }
            // As with RemoveValue, this returns true for an existing key whether or not any item
            // matched.
            base[key].RemoveAll(value => match(value));
            if (base[key].Count == 0) //Clean up if there are no more entries for this key.
            {
                base.Remove(key);
            }
            return true;
        }
        #endregion
    }
    #endregion
}
