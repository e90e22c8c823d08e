/*
 * Remembers the last string key and value found by TryGetValue or stored by Add or the indexer
 * setter. Repeated lookups with an equal string then answer without a tree search. Remove sets the
 * remembered key to null on every call.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A collection of key/value pairs that are sorted by key and have fast access when repeatedly querying using the same key
    /// </summary>
    public class CachedStringKeySortedDictionary<TValue>
        : SortedDictionary<string, TValue>
    {
        private string _cachedKey;
        private TValue _cachedValue;

        public new bool TryGetValue(string key, out TValue value)
        {
            // An empty dictionary reports a miss and hands back the remembered value with false.
            if (Count <= 0)
            {
                value = _cachedValue;
                return false;
            }
            // String == compares contents, so any equal string hits, not only the same instance.
            if (_cachedKey == key)
            {
                value = _cachedValue;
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

        public new void Add(string key, TValue value)
        {
            base.Add(key, value);
            _cachedKey = key;
            _cachedValue = value;
        }

        public new bool Remove(string key)
        {
            _cachedKey = null;
            return base.Remove(key);
        }

        public new TValue this[string key]
        {
            get { return base[key]; }
            set
            {
                base[key] = value;
                _cachedKey = key;
                _cachedValue = value;
            }
        }
    }
}
