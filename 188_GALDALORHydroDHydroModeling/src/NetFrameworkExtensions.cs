// Collection methods of newer .NET that the files call and net48 lacks.
namespace System.Collections.Generic
{
    /// <summary>
    /// Fills in collection methods for net48 without changing any caller code.
    /// </summary>
    internal static class NetFrameworkExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default)
        {
            // A missing key gives defaultValue; the dictionary is never changed.
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static bool TryAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            // A duplicate key returns false and keeps the stored value; otherwise Add runs after a
            // second lookup.
            if (dictionary.ContainsKey(key))
            {
                return false;
            }

            dictionary.Add(key, value);
            return true;
        }

        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// The first element with the smallest key (default for an empty sequence).
        /// </summary>
        public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // A strict less-than keeps the first of equal keys: keys 3, 1, 1 return the second
            // item. The first item is taken unconditionally, so a null key never reaches Compare
            // against a default.
            var comparer = Comparer<TKey>.Default;
            var result = default(TSource);
            var minKey = default(TKey);
            var first = true;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (first || comparer.Compare(key, minKey) < 0)
                {
                    result = item;
                    minKey = key;
                    first = false;
                }
            }

            return result;
        }
    }
}
