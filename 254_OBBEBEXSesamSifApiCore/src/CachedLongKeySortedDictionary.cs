/*
 * Speeds up repeated lookups of one long key in a sorted dictionary. It remembers the last key and
 * value that TryGetValue found or that Add stored. Setting through the indexer, or calling Remove,
 * simply drops the remembered entry rather than updating it, so the next TryGetValue searches the
 * tree again.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A collection of key/value pairs that are sorted by key and have fast access when repeatedly querying using the same key
    /// </summary>
    public class CachedLongKeySortedDictionary<TValue>
        : SortedDictionary<long, TValue>
    {
        private long _cachedKey;
        private TValue _cachedValue;
        private bool _hasCachedKey;

        public new TValue this[long key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                // Dropping the entry keeps a later TryGetValue for this key from returning the
                // value replaced here.
                _hasCachedKey = false;
            }
        }

        public new bool Remove(long key)
        {
            // Cleared on every call, even when another key, or an absent key, is removed.
            _hasCachedKey = false;
            return base.Remove(key);
        }

        public new bool TryGetValue(long key, out TValue value)
        {
            if (Count <= 0)
            {
                value = _cachedValue;
                return false;
            }
            if (_hasCachedKey && _cachedKey == key)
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

        public new void Add(long key, TValue value)
        {
            base.Add(key, value);
            _cachedKey = key;
            _cachedValue = value;
            _hasCachedKey = true;
        }
    }
}
