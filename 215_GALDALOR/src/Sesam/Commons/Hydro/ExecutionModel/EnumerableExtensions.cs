/*
 * Holds a generic enumerable extension that returns the default of the element type for any input.
 */
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    using System;
    using System.Collections.Generic;

    public static class EnumerableExtensions
    {
        public static T SmallestOrDefault<T, T2>(this IEnumerable<T> list, Func<T, T2> predicate)
            where T2 : IComparable
        {
            return default(T);
        }
    }
}
