using System;
using System.Linq;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Value comparisons and array reads shared by the card types.
    /// </summary>
    internal static class HelpersStatic
    {
        private const double RelativeTolerance = 1.0e-10;

        internal static bool AreEqual(double a, double b)
        {
            return Math.Abs(a - b) <= RelativeTolerance * Math.Max(1.0, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        internal static bool CompareTwoPairsOfNumbers(double a1, double b1, double a2, double b2)
        {
            return AreEqual(a1, b1) && AreEqual(a2, b2);
        }

        /// <summary>
        /// Real parts always, imaginary parts only when complex is non-zero.
        /// </summary>
        internal static bool CompareComplexVectors(int complex, double[] real1, double[] real2, double[] imag1, double[] imag2)
        {
            return CompareVectors(real1, real2) && (complex == 0 || CompareVectors(imag1, imag2));
        }

        private static bool CompareVectors(double[] a, double[] b)
        {
            if (a == null || b == null)
                return a == b;
            return a.Length == b.Length && !a.Where((t, i) => !AreEqual(t, b[i])).Any();
        }

        /// <summary>
        /// Reads count integers from index on and moves index past them.
        /// </summary>
        internal static int[] GetArray(int count, ref int index, double[] dataArray)
        {
            var result = new int[count];
            for (var i = 0; i < count; i++)
                result[i] = (int)dataArray[index++];
            return result;
        }
    }
}
