using System.Globalization;

namespace OBBEBEX.Sigma.Scripting.Autocompletion
{
    /// <summary>
    /// Methods for matching autocompletion matching suggestions to user input.
    /// </summary>
    public static class StringMatching
    {
        /// <summary>
        /// Returns true if thisString matches fully or partially otherString.
        /// </summary>
        public static bool Matches(this string thisString, string otherString)
        {
            // Prefix match first, ignoring case with invariant rules; an empty otherString matches
            // any name here, so every suggestion is kept.
            if (thisString.StartsWith(otherString, ignoreCase: true, culture: CultureInfo.InvariantCulture))
            {
                return true;
            }

            string thisAcronym = thisString.GetAcronym();
            // The empty check skips names with no capitals or with a rejected character, e.g.
            // "ThisIsAcronym" gives "TIA" and matches "ti".
            if (!string.IsNullOrEmpty(thisAcronym)
                && thisAcronym.StartsWith(otherString, ignoreCase: true, culture: CultureInfo.InvariantCulture))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Helper function that returns a string containing all the upper case letters in thisString
        /// if all the characters in thisString are letters and digits and at least one of them is upper case.
        /// For example "ThisIsAcronym" -> "TIA"; "I,Am,Not" -> "". Also "ThisIsNotA,c,r,o,n,y,m" -> "" because of the letters at the end.
        /// With "_" also being valid it allows C# constants to be seen as acronyms.
        /// </summary>
        public static string GetAcronym(this string thisString)
        {
            string acronym = "";
            foreach (char c in thisString)
            {
                // Digits and underscores are kept but add nothing, so "MAX_VALUE" yields
                // "MAXVALUE".
                if (char.IsLetterOrDigit(c) || c == '_')
                {
                    if (char.IsUpper(c))
                    {
                        acronym += c;
                    }
                }
                else
                {
                    // One comma, dot or space discards the capitals already collected: "I,Am,Not"
                    // gives "".
                    acronym = "";
                    break;
                }
            }

            return acronym;
        }
    }
}
