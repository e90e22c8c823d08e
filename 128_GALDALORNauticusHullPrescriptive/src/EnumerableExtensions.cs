using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// Extention methods.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Returns the maximum value in a generic sequence. The return value is of the same type as the sequence.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <param name="enumerable">The enumerable maximum values should be computed of.</param>
        /// <returns>The maximum value.</returns>
        public static T GetMax<T>(this IEnumerable<T> enumerable)
        {
            // For a sequence of a non-nullable value type, an empty sequence makes Max throw; for
            // reference types and nullables it returns null.
            return enumerable.Max();
        }

        /// <summary>
        /// Returns the minimum value in a generic sequence. The return value is of the same type as the sequence.
        /// </summary>
        /// <typeparam name="T">The type parameter.</typeparam>
        /// <param name="enumerable">The enumerable maximum values should be computed of.</param>
        /// <returns>The minimum value.</returns>
        public static T GetMin<T>(this IEnumerable<T> enumerable)
        {
            // For a sequence of a non-nullable value type, an empty sequence makes Min throw; for
            // reference types and nullables it returns null.
            return enumerable.Min();
        }
    }
}
