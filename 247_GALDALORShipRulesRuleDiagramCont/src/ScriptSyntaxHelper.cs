/*
 * Static string helpers for script text: one strips // line comments, the other lazily yields the
 * pieces running from a start marker up to an end marker. Both search forward with IndexOf and
 * never step back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class ScriptSyntaxHelper
    {
        /// <summary>
        /// Keeps the trimmed, non-empty text before each //, one piece per line, and drops the rest
        /// of that line. E.g. "a // c\nb" gives "a" plus a line break, then "\nb" appended verbatim
        /// from the newline on. Input without // comes back whole; if the last comment has no
        /// newline after it, nothing after that comment is kept.
        /// </summary>
        public static string RemoveComments(string inputString)
        {
            if (string.IsNullOrWhiteSpace(inputString))
                return inputString;

            StringBuilder sb = new StringBuilder();

            int ixStart = inputString.IndexOf("//");
            int ixEnd = 0;
            int length = inputString.Length;

            while (ixEnd >= 0 && ixStart >= ixEnd)
            {
                string s = inputString.Substring(ixEnd, ixStart - ixEnd).Trim();
                if (!string.IsNullOrWhiteSpace(s))
                    sb.AppendLine(s);

                ixEnd = inputString.IndexOf("\n", ixStart);
                if (ixEnd >= 0)
                {
                    ixStart = inputString.IndexOf("//", ixEnd);
                }
            }

            if (ixEnd >= 0)
            {
                sb.Append(inputString.Substring(ixEnd, length-ixEnd));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Each yielded piece begins with the start marker itself and stops before the end marker,
        /// then is trimmed: for "[a] [b]" with "[" and "]" it yields "[a" and "[b". Searching ends
        /// once a start has no end after it, and pieces that are empty after trimming are skipped.
        /// </summary>
        public static IEnumerable<string> GetSubStrings(string inputString, string startstring, string endstring, StringComparison compare = StringComparison.CurrentCulture)
        {
            if (!string.IsNullOrWhiteSpace(inputString))
            {
                int ixStart = inputString.IndexOf(startstring, compare);

                if (ixStart >= 0)
                {
                    int ixEnd = inputString.IndexOf(endstring, ixStart, compare);

                    int length = inputString.Length;

                    while (ixEnd > ixStart)
                    {
                        string s = inputString.Substring(ixStart, ixEnd - ixStart).Trim();
                        if (!string.IsNullOrWhiteSpace(s))
                            yield return s;

                        ixStart = inputString.IndexOf(startstring, ixEnd, compare);
                        if (ixStart < 0)
                            break;
                        ixEnd = inputString.IndexOf(endstring, ixStart, compare);

                    }
                }
            }
        }
    }
}
