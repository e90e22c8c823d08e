namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on each item in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        /// <summary>True when the sequence is null or holds no item.</summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }

        /// <summary>The only item of the sequence, or the default when it holds none or more than one.</summary>
        public static T ExactlyOneOrDefault<T>(this IEnumerable<T> source)
        {
            var items = source.Take(2).ToList();
            return items.Count == 1 ? items[0] : default(T);
        }

        /// <summary>Removes each of the items from the collection.</summary>
        public static void Remove<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Remove(item);
            }
        }
    }
}
