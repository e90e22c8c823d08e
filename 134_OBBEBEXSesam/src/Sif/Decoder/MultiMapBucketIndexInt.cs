using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Dictionary with bucket definition index of int key and many values.
    /// </summary>
    /// <typeparam name="TV">Value type.</typeparam>
    public class MultiMapBucketIndexInt<TV>
    {
        /// <summary>
        /// Sorted dictionary with key and list type.
        /// </summary>
        private readonly SortedDictionary<BucketDefinitionIndex<int>, List<TV>> _dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiMapBucketIndexInt{TV}"/> class.
        /// Constructor.
        /// </summary>
        /// <param name="bucketDefinitionIntComparer">Comparer that looks up the bucket definition on the a-value.</param>
        public MultiMapBucketIndexInt(BucketDefinitionComparer<int> bucketDefinitionIntComparer)
        {
            // Keys are ordered and matched by the given comparer, so two bucket indexes it treats
            // as equal share one value list.
            _dictionary = new SortedDictionary<BucketDefinitionIndex<int>, List<TV>>(bucketDefinitionIntComparer);
        }

        /// <summary>
        /// Gets the keys of the dictionary.
        /// </summary>
        public IEnumerable<BucketDefinitionIndex<int>> Keys
        {
            get { return _dictionary.Keys; }
        }

        /// <summary>
        /// Add an value.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        public void Add(BucketDefinitionIndex<int> key, TV value)
        {
            List<TV> oldValues;
            // Values under one key are kept in a list in the order they were added; duplicates are
            // kept.
            if (_dictionary.TryGetValue(key, out oldValues))
            {
                oldValues.Add(value);
            }
            else
            {
                oldValues = new List<TV> { value };
                _dictionary[key] = oldValues;
            }
        }

        /// <summary>
        /// Index - get values on the key.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <returns>Values on the key.</returns>
        public List<TV> this[BucketDefinitionIndex<int> key]
        {
            get
            {
                List<TV> values;
                // A missing key gives a new empty list that is not stored, so adding to it does
                // not change the map.
                return _dictionary.TryGetValue(key, out values) ? values : new List<TV>();
            }
        }

        /// <summary>
        /// Gets enumerator.
        /// </summary>
        /// <returns>An list enumerator - values of the dictionary.</returns>
        public IEnumerator<List<TV>> GetEnumerator()
        {
            // Enumeration gives the value lists in key order, without their keys.
            return _dictionary.Select(kvp => kvp.Value).GetEnumerator();
        }

        /// <summary>
        /// Gets count of the dictionary.
        /// </summary>
        public int Count
        {
            get { return _dictionary.Count; }
        }
    }
}
