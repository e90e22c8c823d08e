using System;
using System.Linq;

namespace System
{
    /// <summary>
    /// Extension helpers that compare arrays element by element using Equals on each boxed value.
    /// </summary>
    public static class Extentions
    {
        /// <summary>
        /// Arrays of different length are never equal. Each element pair is compared with Equals,
        /// so a null element in the first array throws.
        /// </summary>
        public static bool CompareByValue<T>(this T[] firstArray, T[] secondArray)
        {
            if (firstArray.Length == secondArray.Length)
                return !firstArray.Where((t, i) => !firstArray.GetValue(i).Equals(secondArray.GetValue(i))).Any();
            return false;
        }

        /// <summary>
        /// Both dimensions are checked, so a 2x3 and a 3x2 array are never equal.
        /// Indexing then follows the first array's shape.
        /// </summary>
        public static bool CompareByValue<T>(this T[,] firstArray, T[,] secondArray)
        {
            if (firstArray.GetLength(0) == secondArray.GetLength(0) && firstArray.GetLength(1) == secondArray.GetLength(1))
            {
                for (int x = 0; x < firstArray.GetLength(0); x++)
                {
                    for (int y = 0; y < firstArray.GetLength(1); y++)
                    {
                        if (!firstArray.GetValue(x, y).Equals(secondArray.GetValue(x, y)))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }
    
        /// <summary>
        /// Three-letter English month name, for example "Mar".
        /// </summary>
        public static string ToShortMonthName(this DateTime dateTime)
        {
            return dateTime.ToString("MMM", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
