using System.Text.RegularExpressions;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Represents a string format specification defining the number of decimal placed to display and whether to use an exponential (scientific) format.
    /// See: https://msdn.microsoft.com/library/vstudio/dwhawy9k(v=vs.85).aspx#ENotation for a full description.
    /// </summary>
    public static class NumberFormatUtils
    {
        /// <summary>
        /// Accepts "0." followed by zero or more '#' and an optional exponent suffix. Example:
        /// "0.###E+00" gives 3 decimal places and scientific; "0." gives 0 places and fixed.
        /// </summary>
        private static readonly Regex FormatStringPattern = new Regex(@"^0\.(?<DecimalDigits>\#*)(?<Exponential>(E\+0+|e\+0+|E\-0+|e\-0+|E0+|e0+|E|e)?)$");

        /// <summary>
        /// Determines whether the specified string format string is valid.
        /// </summary>
        /// <param name="format">The format.</param>
        /// <returns>True, if the string is valid; otherwise, false.</returns>
        public static bool IsValid(string format)
        {
            // Null or blank formats are rejected before the regex.
            if (string.IsNullOrWhiteSpace(format))
            {
                return false;
            }

            return FormatStringPattern.IsMatch(format);
        }
        
        /// <summary>
        /// Tries to parse the specified string to extract the number of decimal points and whether an exponential format has been specified.
        /// </summary>
        /// <param name="format">The format string.</param>
        /// <param name="decimalPlaces">The number of decimal places.</param>
        /// <param name="isScientific">True, if the number should be displayed using an exponential format; otherwise, false.</param>
        /// <returns>True, if the string could be parsed correctly; otherwise, false.</returns>
        public static bool TryParse(string format, out int decimalPlaces, out bool isScientific)
        {
            // Out values default to 0 and false, so callers get these whenever parsing fails.
            decimalPlaces = 0;
            isScientific = false;

            if (string.IsNullOrWhiteSpace(format))
            {
                return false;
            }

            var match = FormatStringPattern.Match(format);
            if (match.Success)
            {
                var decimalDigitsString = match.Groups["DecimalDigits"].Value;
                var exponentialString = match.Groups["Exponential"].Value;

                // The count of '#' characters gives the decimal places; '0' digits after the point
                // are not accepted.
                decimalPlaces = decimalDigitsString.Length;
                // Any exponent suffix, even a bare "E", makes the format scientific.
                isScientific = !string.IsNullOrWhiteSpace(exponentialString);

                return true;
            }

            return false;
        }
    }
}
