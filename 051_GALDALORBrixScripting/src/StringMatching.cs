/*
 * Tests whether a query is a case-insensitive prefix of a name or of the name's uppercase-letter
 * acronym, so "GA" matches "GetAcronym".
 */
using System.Globalization;

namespace GALDALOR.Brix.Scripting
{
    public static class StringMatching
    {
        public static bool Matches(this string thisString, string otherString)
        {
            if (thisString.StartsWith(otherString, true, CultureInfo.InvariantCulture))
            {
                return true;
            }

            // This is a second test against the uppercase letters alone: "MyValue" gives "MV",
            // which matches "mv".
            var acronym = thisString.GetAcronym();

            if (!string.IsNullOrEmpty(acronym) &&
                acronym.StartsWith(otherString, true, CultureInfo.InvariantCulture))
            {
                return true;
            }

            return false;
        }

        public static string GetAcronym(this string thisString)
        {
            var toReturn = "";

            foreach (var c in thisString)
            {
                if (char.IsLetterOrDigit(c) || c == '_')
                {
                    if (char.IsUpper(c))
                    {
                        toReturn += c;
                    }
                    continue;
                }

                // Any character other than a letter, digit or underscore, such as a space, empties
                // the acronym, so "My Value" gives "".
                toReturn = "";
                break;
            }

            return toReturn;
        }
    }
}
