/*
 * Two extension helpers: an early-exit test of a predicate against every item of a read-only
 * collection, and a copy of a WPF ItemCollection into an object array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public static class Extensions
    {
        /// <summary>
        /// Throws on a null collection or predicate, stops at the first failing item, and returns
        /// true for an empty collection.
        /// </summary>
        public static bool TrueForAll<T>(this IReadOnlyCollection<T> collection, Predicate<T> match)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }
            if (match == null)
            {
                throw new ArgumentNullException(nameof(match));
            }
            foreach (var item in collection)
            {
                if (!match(item))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Items are copied in enumeration order.
        /// </summary>
        public static object[] ToArray(this ItemCollection collection)
        {
            var result = new List<object>();
            foreach (var item in collection)
            {
                result.Add(item);
            }
            return result.ToArray();
        }
    }
}
