/*
 * Static helpers for reading and writing numbers in the model XML: culture-tolerant parsing of
 * decimals, invariant formatting, splitting '/'-separated dimension lists, formatting vectors and
 * linear interpolation.
 */
using System;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;

namespace GALDALOR.Nauticus.Hull.R3DB
{
    public class R3DBUtils
    {
        public static double StringToDouble(string strVal)
        {
            // Empty text yields 0. Both '.' and ',' are rewritten to the current culture's decimal
            // separator, so either works, and text that still fails to parse also yields 0.
            if (strVal == "")
                return 0;

            string decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            strVal = strVal.Replace(".", decSep);
            strVal = strVal.Replace(",", decSep);
            double dblVal = 0;
            double.TryParse(strVal, out dblVal);
            return dblVal;
        }

        /// <summary>
        /// Turns a value into an xml-valid double using the invariant culture.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string XMLDouble(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Input string separated by '/', returns double[] with each dimension
        /// </summary>
        /// <param name="dimensions"></param>
        /// <returns></returns>
        public static double[] DimensionsFromString(string dimensions)
        {
            // Spaces are removed first, so "200 / 10 / 300" gives [200, 10, 300]. An empty
            // segment, as in "200//300", becomes 0 through StringToDouble, and an all-space string
            // returns null.
            dimensions = dimensions.Replace(" ", "");
            if (dimensions == "")
                return null;
            char[] sep = { '/' };
            string[] dimStrArr = dimensions.Split(sep);
            if (dimStrArr.Length == 0)
                return null;
            double[] dims = new double[dimStrArr.Length];
            for (int i = 0; i < dimStrArr.Length; i++)
            {
                dims[i] = StringToDouble(dimStrArr[i]);
            }
            return dims;
        }

        /// <summary>
        /// Returns a semicolon separated string of a vector's coordinates (round to 3 decimals)
        /// </summary>
        /// <param name="vec"></param>
        /// <returns></returns>
        public static string VectorCoordinateString(Vector vec)
        {
            // A null vector gives an empty string; otherwise, for example, (1, 2.5, -3) becomes
            // "1;2.5;-3".
            if (vec == null)
                return ""; return Math.Round(vec.x, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + ";" + Math.Round(vec.y, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture) + ";" + Math.Round(vec.z, 3, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
        }

        public static double InterpolateValue(double pos1, double pos2, double val1, double val2, double pos)
        {
            double val = val1;
            // Equal positions return val1 instead of dividing by zero. Otherwise the value follows
            // the line through the two points, also beyond them: positions 0 and 10 with values 2
            // and 4 give 3 at position 5 and 6 at position 20.
            if (Math.Abs(pos1 - pos2) > 0)
            {
                val = val1 + (pos - pos1) / (pos2 - pos1) * (val2 - val1);
            }
            return val;
        }
    }
}
