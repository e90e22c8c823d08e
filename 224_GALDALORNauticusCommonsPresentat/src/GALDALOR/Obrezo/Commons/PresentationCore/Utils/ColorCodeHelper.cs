/*
 * Turns flags, pairs of weld leg lengths and sets of numbers into legend text, formatting numbers
 * with strings from DisplayFormat and with LegendHelper.DisplayString, which prints the largest
 * and smallest double as infinity.
 */
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Obrezo.Commons.PresentationCore.Utils
{
    /// <summary>
    /// Retrieve strings from values
    /// </summary>
    public static class ColorCodeHelper
    {
        public const string DoublesToStringDelimiter = " / ";
        public const string ConcatStringsDelimiter = "/";
        public const string ListSeperator = "; ";

        public static string ConvertWatertightBoolToString(bool isLocked)
        {
            return isLocked ? "Watertight" : "Non Watertight";
        }

        public static string ConvertLockBoolToString(bool isLocked)
        {
            return isLocked ? "Locked" : "Not Locked";
        }

        /// <summary>
        /// The format is the "N1" that DisplayFormat gives for Default. For (12.0, 12.005) the gap
        /// is under 0.01 and the text is "12.0". For (12.0, 14.0) it is "12.0 / 14.0". For (0, 5.0)
        /// the second branch gives "0.0 / 5.0". When neither value is positive the result is an
        /// empty string.
        /// </summary>
        public static string GetWeldLengthString(System.Tuple<double, double> values)
        {
            var format = VerificationColorCase.Default.DisplayFormat(1);
            var value = string.Empty;
            if (values.Item1 > 0)
            {
                value = values.Item1.ToString(format);
                if (System.Math.Abs(values.Item2 - values.Item1) > 0.01)
                {
                    value += DoublesToStringDelimiter + LegendHelper.DisplayString(format, values.Item2);
                }
            }
            else if (values.Item2 > 0)
            {
                value = values.Item1.ToString(format);
                value += DoublesToStringDelimiter + LegendHelper.DisplayString(format, values.Item2);
            }

            return value;
        }

        /// <summary>
        /// Joins the values in the set's ascending order; an empty set yields an empty string.
        /// </summary>
        public static string SortedSetDoubleToString(SortedSet<double> values, string format, string separator)
        {
            var strings = values.Select(i => LegendHelper.DisplayString(format, i)).ToArray();
            return string.Join(separator, strings);
        }
    }
}
