using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A collection of key/value pairs that are sorted by key and have fast access when repeatedly querying using the same key
    /// </summary>
    public class CachedIntKeySortedDictionary<TValue>
        : SortedDictionary<int, TValue>
    {
        private int _cachedKey;
        private TValue _cachedValue;

        public new bool TryGetValue(int key, out TValue value)
        {
            // On an empty dictionary this returns false and hands back whatever value was cached
            // last, not a fresh default.
            if (Count <= 0)
            {
                value = _cachedValue;
                return false;
            }
            // A matching remembered key is confirmed against the tree before answering.
            if (_cachedKey == key && base.TryGetValue(key, out value))
            {
                _cachedValue = value;
                return true;
            }
            if (base.TryGetValue(key, out value))
            {
                _cachedKey = key;
                _cachedValue = value;
                return true;
            }
            return false;
        }

        public new void Add(int key, TValue value)
        {
            // The cache is set only after base.Add succeeds, so a duplicate key leaves it as it
            // was.
            base.Add(key, value);
            _cachedKey = key;
            _cachedValue = value;
        }
    }
}
