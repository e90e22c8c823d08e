/*
 * Converts number and date text between cultures. Decimal separators are swapped to suit a target
 * culture. Date strings are first reshaped by Invariantize into dash and colon form, then parsed
 * with the invariant culture and, if that fails, the current culture. A result equal to
 * default(DateTime) is the shared "could not parse" marker that GetDateTime, its overload with a
 * fallback, and DateTimeString all test for.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.Common.Core
{
    public class Localization
    {

        /// <summary>
        /// Only for decimal separator - replaces decimal separator and keeps the digit format
        /// </summary>
        /// <param name="line"></param>
        public string FormatDecimalSeparator(string line, CultureInfo targetCulture=null)
        {
            string targetString = string.Empty;
            string targetDecimalSeparator = (targetCulture??CultureInfo.CurrentCulture).NumberFormat.NumberDecimalSeparator;
            // Only "." and "," cultures are handled, and every occurrence is swapped; with a comma
            // culture "1.5" becomes "1,5". For any other separator targetString stays empty, so
            // the check below returns the input unchanged.
            if (targetDecimalSeparator==".")
                targetString = line.Replace(",", targetDecimalSeparator);
            else if (targetDecimalSeparator==",")
                targetString = line.Replace(".", targetDecimalSeparator);
            if (targetString == string.Empty)
                targetString = line;
            return targetString;
        }

        /// <summary>
        /// Returns culture independent default date time
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public DateTime GetDateTime(Object obj)
        {
            var processed = Invariantize(obj);

            var result = new DateTime();
            // Parse errors are swallowed. A result still equal to default(DateTime) triggers a
            // second attempt with the current culture.
            try {result = Convert.ToDateTime(processed, CultureInfo.InvariantCulture); }catch { }
            if(result.CompareTo(default(DateTime))==0)
                try { result = Convert.ToDateTime(processed, CultureInfo.CurrentCulture); } catch { }
            return result;
        }

        public DateTime GetDateTime(Object obj, Object defaultValue)
        {
            var result = GetDateTime(obj);
            if (result.CompareTo(default(DateTime)) == 0)
                return (DateTime)defaultValue;
            return result;
        }

        /// <summary>
        /// Formats DateTime into culture independant string
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public string DateTime2CultureInvariantString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Returns culture depending formatted string , based on culture argument or the 
        /// CurrentCulture
        /// </summary>
        /// <param name="raw"></param>
        /// <param name="format"></param>
        /// <param name="targetCulture"></param>
        /// <returns></returns>
        public string DateTimeString(string raw, string format, CultureInfo targetCulture=null)
        {
            var dateTime = GetDateTime(raw);
            // Unparseable input yields an empty string rather than a formatted default date.
            if (dateTime.CompareTo(default(DateTime)) == 0) return string.Empty;

            var culture = targetCulture == null ? CultureInfo.CurrentCulture : targetCulture;

            return dateTime.ToString(format, culture);
        }

        private string Invariantize(Object obj)
        {
            // The date pattern must start the string and be followed by a space, and the time
            // pattern must end it, so both apply only to a "date time" value. For example, "1.2.3
            // 4.5.6" becomes "1-2-3 4:5:6", which the parsers accept.
            var dateRegex = @"^[0-9]{1,4}[.\/][0-9]{1,2}[.\/][0-9]{1,4} ";
            var timeRegex = @"[0-9]{1,2}[.\s][0-9]{1,2}[.:\s][0-9]{1,2}$";
            MatchEvaluator convertDate = (match) =>
            {
                return match.Value.Replace('.', '-').Replace('/','-');
            };
            MatchEvaluator convertTime = (match) =>
            {
                return match.Value.Replace('.', ':').Replace(' ', ':');
            };
            return Regex.Replace(Regex.Replace(obj.ToString(), dateRegex,convertDate),timeRegex,convertTime);
        }


    }
}
