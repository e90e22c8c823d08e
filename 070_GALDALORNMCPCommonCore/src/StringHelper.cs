/*
 * Provides string helpers for capping length, joining lines with an RTF paragraph marker and
 * quoting, plus a comparer that sorts empty strings last. The two ToString extensions pass any
 * object's ToString result through FormattedString or the line splitter.
 */
using System.Collections.Generic;

namespace GALDALOR.NMCP.Common.Core
{
    public static class StringHelper
    {
        /// <summary>
        /// Returns null for null or empty input. Otherwise it splits on CRLF or LF and keeps empty
        /// pieces: "a\r\nb\n" gives "a", "b" and "".
        /// </summary>
        private static string[] SplitString(string str)
        {
            if (string.IsNullOrEmpty(str) || str.Length <= 0) return null;
            return str.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
        }

        /// <summary>
        /// Trim the string to fit the maximum length
        /// </summary>
        /// <param name="str">The source string</param>
        /// <param name="maxLength">The desired length of the trimmed source string</param>
        /// <returns></returns>
        public static string FormattedString(string str, int maxLength)
        {
            if (str == null)
            {
                return string.Empty;
            }

            string result = string.Empty;

            if (maxLength < 1) return result;

            if (str.Length <= maxLength)
            {
                result = str;
            }
            else
            {
                result = str.Substring(0, maxLength);
            }

            return result;
        }

        /// <summary>
        /// The type parameter named Object is generic, so this extends every type. A null receiver
        /// gives an empty string.
        /// </summary>
        public static string ToString<Object>(this Object obj, int maxLength)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            else
            {
                return FormattedString(obj.ToString(), maxLength);
            }
        }

        /// <summary>
        /// For RTF, inserts "\par " between lines but not after the last one: "a\nb" gives "a\par
        /// b". Any other format joins the lines with nothing between them, giving "ab".
        /// </summary>
        public static string ToString<Object>(this Object obj, StringFormatHelper stringFormat)
        {
            if (obj == null)
            {
                return string.Empty;
            }

            string[] strLines = SplitString(obj.ToString());

            if (strLines == null || strLines.Length == 0)
                return string.Empty;

            string final = string.Empty;
            // format the '\n' by asked format 'X'
            for (int i = 0; i < strLines.Length; i++)
            {
                final += strLines[i].ToString();
                if (stringFormat == StringFormatHelper.RTF)
                {
                    if (strLines.Length > 1 && i < strLines.Length - 1)
                    {
                        final += @"\par ";
                    }
                }
            }

            return final;
        }

        /// <summary>
        /// Strips every leading and trailing double quote, then wraps the text in exactly one pair,
        /// so ""x" becomes "x". A null argument throws.
        /// </summary>
        public static string QuotedString(string raw)
        {
            string retVal = raw.Trim(new[] { '"' });
            retVal = "\"" + retVal + "\"";
            return retVal;
       }
    }

    /// <summary>
    /// A non-string or empty value counts as empty, and empty values sort after all others. Two
    /// non-empty strings are compared ignoring case, using the current culture.
    /// </summary>
    public sealed class EmptyLastStringComparer<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            var left = x as string;
            var right = y as string;
            // both empty
            if (string.IsNullOrEmpty(left) && string.IsNullOrEmpty(right))
                return 0;
            // left empty
            if (string.IsNullOrEmpty(left))
                return 1;
            // right empty
            if (string.IsNullOrEmpty(right))
                return -1;
            return string.Compare(left, right, true);
        }
    }
}
