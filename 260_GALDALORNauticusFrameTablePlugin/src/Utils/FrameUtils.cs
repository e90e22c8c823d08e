/*
 * Parses and builds position strings made of "#" and a frame number, optionally followed by a
 * signed distance, such as "#12+350", and recognises millimetre strings such as "5000mm".
 * ValidatePosition gates the parsers, which return 0, 0.0 or true for invalid input instead of
 * throwing. The remaining helpers build frame names and switch between frame strings and
 * expressions with a " mm" suffix.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Utils
{
    public static class FrameUtils
    {
        public const string DistanceRegex = @"[\+\-]([\d]+(\.\d+)?)";
        /// <summary>
        /// Group 1 is the signed frame number and group 2 an optional ",digits" part. After the
        /// distance pattern is appended, group 3 is the unsigned distance and group 4 its decimals.
        /// </summary>
        public const string FrameNoRegex = @"^#([\+\-]?[\d]+)(,[\d]+)?";
        public const string AftSignRegex = "-";
        public const string FwdSignRegex = "+";
        public const string FrameNumberIndicator = "#";
        public const string MillimeterPositionIndicator = "m(m)?";
        public const string MillimeterPositionRegex = "[0-9]+\\s*" + MillimeterPositionIndicator + "$";

        public static int GetFrameNo(string position, out string error)
        {
            error = string.Empty;
            if (!ValidatePosition(position))
            {
                error = "A frame number is invalid.";
                return 0;
            }

            Match match = Regex.Match(position, FrameNoRegex);
            if (!match.Success)
            {
                error = "A frame number is invalid.";
                return 0;
            }

            int result;

            // Example: "#-3+200" gives "-3" in group 1 and returns -3; if parsing fails, for
            // instance on overflow, the error is set and 0 is returned.
            if (!int.TryParse(match.Result("$1"), NumberStyles.Any, CultureInfo.InvariantCulture, out result))
            {
                error = "A frame number is invalid.";
            }

            return result;
        }

        public static int GetFrameNo(string position)
        {
            string none;
            return GetFrameNo(position, out none);
        }

        public static double GetDistance(string position)
        {
            if (!ValidatePosition(position))
                return 0.0;

            // Group 3 has no sign, so "#12-350.5" returns 350.5; the direction comes from
            // IsForward. A failed parse leaves 0.
            Match match = Regex.Match(position, string.Concat(FrameNoRegex, DistanceRegex, "$"));
            if (!match.Success)
                return 0.0;

            double result;
            double.TryParse(match.Result("$3"), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
            return result;
        }

        public static bool ValidatePosition(string position)
        {
            if (position == null)
                return false;
            
            // The whole string must match: "#12", "#12+350" and "#12,5+300" pass, while "#12 +350"
            // fails because of the space.
            var match = string.Concat(FrameNoRegex, "(", DistanceRegex, ")?$");
            return Regex.IsMatch(position, match);
        }

        public static bool IsForward(string position)
        {
            // don't know what's forward if no position
            if (!ValidatePosition(position))
                return true;

            // If there's no minus '-' after the frame number it must be with + => forward
            return !Regex.IsMatch(position, string.Concat(FrameNoRegex, AftSignRegex));
        }

        public static string CreateFrameName(int index)
        {
            return $"#{index}";
        }

        public static int FrameStringToNumber(string frameNo)
        {
            // "Stern" maps to 0; other text must be digits once "#" is removed, or int.Parse
            // throws.
            if (frameNo == "Stern") return 0;
            return int.Parse(frameNo.Replace("#", String.Empty));
        }

        public static string CreateFrameName(int frameNo, double distance)
        {
            // Zero distance gets the aft sign, so (5, 0.0) gives "#5-0"; "R" formats the magnitude
            // in round-trip form.
            var sign = distance > 0 ? FwdSignRegex : AftSignRegex;
            var str = string.Concat(FrameNumberIndicator, frameNo, sign, Math.Abs(distance).ToString("R", CultureInfo.InvariantCulture));
            return str;
        }

        public static bool ValidatePositionInMm(string position)
        {
            return Regex.IsMatch(position, MillimeterPositionRegex, RegexOptions.IgnoreCase);
        }

        public static string FrameToFrameExpression (string position)
        {
            if (String.IsNullOrEmpty(position) || !position.StartsWith("#"))
                return position;


            // An index above 1 skips a sign right after "#": "#-3" is unchanged, while "#12+350"
            // becomes "#12+350 mm".
            if (position.LastIndexOf('-') > 1 || position.LastIndexOf('+') > 1)
            {
                var lastChar = position[position.Length - 1];
                int idk;
                if (int.TryParse(lastChar.ToString(), out idk))
                {
                    position += " mm";
                }
            }

            return position;
        }

        public static string FrameExpressionToFrame(string position)
        {
            var resultString = position;

            if (position.Contains("+") || position.Contains("-"))
            {
                // Undoes the suffix: "#12+350 mm" becomes "#12+350 " after trimming trailing m's
                // and "#12+350" after spaces are removed; spaces are removed even when there is no
                // sign.
                resultString = position.TrimEnd('m');
            }

            resultString = resultString.Replace(" ", "");

            return resultString;
        }
    }
}
