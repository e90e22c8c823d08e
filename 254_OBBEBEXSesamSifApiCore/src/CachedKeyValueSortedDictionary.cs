/*
 * Wraps a sorted dictionary so that repeated lookups of one key can skip the tree search.
 * TryGetValue, Add and the indexer setter remember the last key and value. A later TryGetValue
 * with an equal key answers from that memory. Remove forgets the remembered entry when it removes
 * that key. The members hide the base ones with new, so only calls made through this class type
 * read or update the remembered entry.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A collection of key/value pairs that are sorted by key and have fast access when repeatedly querying using the same key
    /// </summary>
    public class CachedKeyValueSortedDictionary<TKey, TValue>
        : SortedDictionary<TKey, TValue>
    {
        private TKey _cachedKey;
        private TValue _cachedValue;
        /// <summary>
        /// Separate flag because a default TKey may be a real key, so the key field alone cannot
        /// mark "nothing remembered".
        /// </summary>
        private bool _hasCachedKey;

        public new bool TryGetValue(TKey key, out TValue value)
        {
            // An empty dictionary answers false at once and hands back the last remembered value,
            // or default after Remove cleared it.
            if (Count <= 0)
            {
                value = _cachedValue;
                return false;
            }
            // A hit here returns without searching the tree. It relies on Add, the setter and
            // Remove keeping the remembered value in step with the tree.
            if (_hasCachedKey && Equals(_cachedKey, key))
            {
                value = _cachedValue;
                return true;
            }
            if (base.TryGetValue(key, out value))
            {
                _cachedKey = key;
                _cachedValue = value;
                _hasCachedKey = true;
                return true;
            }
            return false;
        }

        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            _cachedKey = key;
            _cachedValue = value;
            _hasCachedKey = true;
        }

        public new bool Remove(TKey key)
        {
            if (_hasCachedKey && Equals(_cachedKey, key))
            {
                _hasCachedKey = false;
                _cachedKey = default(TKey);
                _cachedValue = default(TValue);
            }
            return base.Remove(key);
        }

        public new TValue this[TKey key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                _cachedKey = key;
                _cachedValue = value;
                _hasCachedKey = true;
            }
        }

        /// <summary>
        /// Delegates to object.Equals, which treats two nulls as equal and otherwise calls the
        /// first argument's Equals.
        /// </summary>
        private static bool Equals<T>(T a, T b)
        {
            return object.Equals(a, b);
        }

        /// <summary>
        /// This is just here for checking whether the EqualityComparer<T>.Default thing works correctly.
        /// </summary>
        public static bool CheckThatEqualsWork<T>(T a, T b)
        {
            return Equals(a, b);
        }
    }
}
