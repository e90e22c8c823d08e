namespace GALDALOR.Commons.IO
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    public class WhitespaceParser
    {
        private static readonly Regex RegexWhiteSpace = new Regex(@"\s+");

        /// <summary>
        /// Parses the specified input.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public static string[] Parse(string input)
        {
            // Trimming first avoids an empty leading or trailing token. An empty or all-whitespace
            // input still yields a single empty string.
            return RegexWhiteSpace.Split(input.Trim());
        }

        /// <summary>
        /// Parses the specified input, splits the string around whitespace characters.
        /// </summary>
        /// <exception cref="System.FormatException"/>
        /// <param name="input">The input.</param>
        /// <returns><code>double[]</code></returns>
        public static double[] ParseToDouble(string input)
        {
            return ParseToDouble(input, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses the specified input.
        /// </summary>
        /// <exception cref="System.FormatException"/>
        /// <param name="input">The input.</param>
        /// <param name="provider">The provider.</param>
        /// <returns><code>double[]</code></returns>
        public static double[] ParseToDouble(string input, IFormatProvider provider)
        {
            // An empty or whitespace-only input leaves one empty token, so double.Parse throws
            // FormatException instead of returning an empty array.
            string[] inputs = RegexWhiteSpace.Split(input.Trim());

            double[] result = new double[inputs.Length];
            for (int i = 0; i < inputs.Length; i++)
            {
                // NumberStyles.Float allows a sign, a decimal point and an exponent, such as
                // "-1.5e3", but not thousands separators.
                result[i] = double.Parse(inputs[i], NumberStyles.Float, provider);
            }

            return result;
        }

    }
}
