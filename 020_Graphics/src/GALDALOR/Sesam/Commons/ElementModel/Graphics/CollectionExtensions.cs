/*
 * Two sequence helpers: one lists every n-element combination with repeats, the other finds a
 * contiguous sublist.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ElementModel.Graphics
{
    internal static class CollectionExtensions
    {
        internal static IEnumerable<IEnumerable<T>> GetCombinations<T>(this IEnumerable<T> elements, int n)
        {
            if (n <= 0)
            {
                return new[] { Enumerable.Empty<T>() };
            }

            var elementArray = elements.ToArray();
            // Each element pairs only with itself and later ones, so [a, b] with n = 2 gives aa,
            // ab, bb.
            return elements.SelectMany((e, i) => elementArray.Skip(i).GetCombinations(n - 1).Select(c => new[] { e }.Concat(c)));
        }

        internal static int SubListIndex<T>(this IList<T> list, IList<T> sublist)
        {
            var j = 0;
            for (var i = 0; i < list.Count; i++)
            {
                if (list[i].Equals(sublist[j]))
                {
                    j++;
                }
                else
                {
                    // Steps back so the scan restarts after the match start: list [1, 1, 2] with
                    // sublist [1, 2] returns 1.
                    i -= j;
                    j = 0;
                }

                if (j == sublist.Count)
                {
                    return i - (j - 1);
                }
            }

            return -1;
        }
    }
}
