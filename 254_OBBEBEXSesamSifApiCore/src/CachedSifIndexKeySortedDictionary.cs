/*
 * Keeps a sorted dictionary keyed by ISifIndex objects and remembers the last key and value that
 * TryGetValue found or that Add or the indexer setter stored. A later TryGetValue with the very
 * same key object returns the remembered value without a tree search. An equal but distinct object
 * still goes through the tree's comparer. Remove forgets the remembered key on every call.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A collection of key/value pairs that are sorted by key and that have fast access when repeatedly querying using the same key
    /// </summary>
    public class CachedSifIndexKeySortedDictionary<TValue>
        : SortedDictionary<ISifIndex, TValue>
    {
        /// <summary>
        /// Null means nothing is remembered; Remove resets it to null.
        /// </summary>
        private ISifIndex _cachedKey;
        private TValue _cachedValue;

        public new bool TryGetValue(ISifIndex key, out TValue value)
        {
            // Emptiness is checked before the remembered key is consulted.
            if (Count <= 0)
            {
                value = _cachedValue;
                return false;
            }
            if (_cachedKey != null && ReferenceEquals(_cachedKey, key))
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

        public new void Add(ISifIndex key, TValue value)
        {
            base.Add(key, value);
            _cachedKey = key;
            _cachedValue = value;
        }

        public new bool Remove(ISifIndex key)
        {
            _cachedKey = null;
            return base.Remove(key);
        }

        public new TValue this[ISifIndex key]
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
