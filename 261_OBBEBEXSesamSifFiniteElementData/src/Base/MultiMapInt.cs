using System.Collections;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.Sif.FiniteElement.Base
{
    /// <summary>
    /// Sorted map from an int key to every value added under it; enumerates the value lists.
    /// </summary>
    public class MultiMapInt<T> : IEnumerable<List<T>>
    {
        private readonly SortedDictionary<int, List<T>> _map = new SortedDictionary<int, List<T>>();

        public void Add(int key, T value)
        {
            if (!_map.TryGetValue(key, out var values))
                _map.Add(key, values = new List<T>());
            values.Add(value);
        }

        public IEnumerator<List<T>> GetEnumerator() => _map.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
