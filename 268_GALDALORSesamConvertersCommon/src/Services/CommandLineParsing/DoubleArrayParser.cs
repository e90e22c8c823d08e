/*
 * Parses a delimiter-separated string of numbers into a double array using the invariant culture,
 * optionally requiring an exact count.
 */
using System;

namespace GALDALOR.Sesam.Converters.Common.Services.CommandLineParsing
{
    public class DoubleArrayParser
    {
        public static bool TryParseArrayOfDoubles(string doublesString, char delimeter, out double[] doubles, int expectedCount)
        {
            if (!TryParseArrayOfDoubles(doublesString, delimeter , out doubles))
            {
                return false;
            }
            // A successful parse with the wrong number of values, e.g. two values when three are
            // expected, still returns false.
            return doubles.Length == expectedCount;
        }

        /// <summary>
        /// For example, "1.5;2;-3" with ';' gives [1.5, 2, -3]; an empty string yields one empty
        /// token and fails. On failure the out array is left partly filled.
        /// </summary>
        public static bool TryParseArrayOfDoubles(string doublesString, char delimeter, out double[] doubles)
        {
            string[] perMaterialData = doublesString.Split(delimeter);
            doubles = new double[perMaterialData.Length];
            for (int index = 0; index < perMaterialData.Length; index++)
            {
                double newDouble;
                if (!Double.TryParse(perMaterialData[index],
                    System.Globalization.NumberStyles.Any,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out newDouble))
                {
                    return false;
                }
                doubles[index] = newDouble;
            }
            return true;
        }
    }
}
