using System.Text;
using System;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Float and double formatting
    /// </summary>
    public static class SifDoubleFormatter
    {
        /// <summary>
        /// One shared builder makes Format unsafe to call from several threads at once.
        /// </summary>
        private static readonly StringBuilder stringBuilder = new StringBuilder(16);

        /// <summary>
        /// Nine decimal places are scaled into the integer part, one more than printed, so the last
        /// digit can drive rounding.
        /// </summary>
        private static long _mult = 1000000000;

        /// <summary>
        /// Formats the float value
        /// </summary>
        public static string Format(double number)
        {
            // Zero is returned directly because the normalising loop would never end for it.
            if (number == 0.0) return "  0.00000000E+00"; // zero has a special identity
            if (double.IsInfinity(number)) return (number > 0.0 ? "Infinity" : "-Infinity").PadLeft(16); // keeps the 16-character field

            bool isNegative = number < 0.0; // negative or positive sign
            // Number is now its absolute value scaled into [1, 10).
            int exponentInt = GetExponentIntAndDivideAndAbsNumber(ref number); // bring number into format 1 to 10 and get exponent

            long mantis = (long)(_mult * number); // get the nine digits in an long
            // The extra ninth digit decides rounding: 1.234567895 gives mantissa 1234567895, last
            // digit 5, so 10 is added and the printed digits become 1.23456790.
            long tmp = mantis % 10L; // get the first 9 decimal so it can be rounded up
            // round up to 8 decimals
            if (tmp > 4)
            {
                // Adding 10 raises the eighth decimal by one; the ninth digit is never printed.
                mantis += 10;
            }
            // Rounding 9.999999999 gives 10000000004, eleven digits; the exponent rises and the
            // leading "1" followed by zeros is printed.
            if (mantis >= (10 * _mult))
            {
                exponentInt += 1;
            }

            // put it together in string format
            string returnString = mantis.ToString();

            // Output is always 16 characters for two-digit exponents: a sign column, one digit,
            // point, eight decimals, four exponent characters.
            if (isNegative)
            {
                stringBuilder.Clear();
                stringBuilder.Append(" -");
                stringBuilder.Append(returnString[0]);
                stringBuilder.Append('.');
                stringBuilder.Append(returnString.Substring(1, 8));
                stringBuilder.Append(GetExponentString(exponentInt));
                return stringBuilder.ToString(); // don't forget the first sign
            }

            stringBuilder.Clear();
            stringBuilder.Append("  ");
            stringBuilder.Append(returnString[0]);
            stringBuilder.Append('.');
            stringBuilder.Append(returnString.Substring(1, 8));
            stringBuilder.Append(GetExponentString(exponentInt));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Create the exponent string
        /// </summary>
        /// <param name="exponentInt"></param>
        /// <returns></returns>
        private static string GetExponentString(int exponentInt)
        {
            // The exponent is padded to at least two digits, so 5 gives "E+05" and -12 gives
            // "E-12"; three-digit exponents widen the string.
            if (exponentInt < 0)
            {
                if (exponentInt < -9)
                {
                    return ("E-" + (-exponentInt));
                }
                return ("E-0" + (-exponentInt));
            }
            if (exponentInt > 9)
            {
                return ("E+" + exponentInt);
            }
            return ("E+0" + exponentInt);
        }

        /// <summary>
        /// Infinity and NaN never leave these loops.
        /// </summary>
        private static int GetExponentIntAndDivideAndAbsNumber(ref double value)
        {
            value = Math.Abs(value);
            int exp = 0;
            while (value < 1.0)
            {
                value = value * 10.0;
                exp--;
            }
            while (value >= 10.0)
            {
                value = value / 10.0;
                exp += 1;
            }
            return exp;
        }
    }
}
