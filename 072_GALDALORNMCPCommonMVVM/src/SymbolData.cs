/*
 * Turns a symbol string into a main part, an optional tagged second part and a placement kind for
 * that second part. The regex picks out the parts, and Parse maps the tag name onto
 * SymbolPartType.
 */
using System.Text.RegularExpressions;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class SymbolData
    {
        /// <summary>
        /// Builds a plain symbol with an empty second part and no placement.
        /// </summary>
        public SymbolData(string firstPart) : this(firstPart, string.Empty, SymbolPartType.None)
        {
        }

        public SymbolData(string firstPart, string secondPart, SymbolPartType symbolPartType)
        {
            FirstPart = firstPart;
            SecondPart = secondPart;
            SymbolPartType = symbolPartType;
        }

        public string FirstPart { get; private set; }
        public string SecondPart { get; private set; }
        public SymbolPartType SymbolPartType { get; private set; }

        /// <summary>
        /// Spaces around the alternation are ignored because of IgnorePatternWhitespace. The tagged
        /// form is tried first, and its closing tag must repeat the opening tag name through the
        /// backreference. If that fails, a bare word fills firstPart alone.
        /// </summary>
        public static readonly Regex _symbolRegex = new Regex(
            @"(?<firstPart>\w+)<(?<tag>\w+)>(?<secondPart>\w+)</\k<tag>> | (?<firstPart>\w+)",
            RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

        /// <summary>
        /// Example: "H&lt;sub&gt;2&lt;/sub&gt;" gives "H", "2" and Subscript. An unknown tag such
        /// as "x&lt;b&gt;2&lt;/b&gt;" keeps "2" but stays None. A string with no word characters
        /// gives empty parts. Null input makes Regex.Match throw.
        /// </summary>
        public static SymbolData Parse(string symbolString)
        {
            var symbolPartType = SymbolPartType.None;
            var m = _symbolRegex.Match(symbolString);
            var firstPart = m.Groups["firstPart"].Value;
            var secondPart = m.Groups["secondPart"].Value;
            var tag = m.Groups["tag"].Value;
            if (!string.IsNullOrEmpty(tag))
            {
                // Upper-casing lets "sub", "Sub" and "SUB" all match the cases below.
                tag = tag.ToUpper();
            }
            
            switch (tag)
            {
                case "SUB":
                    symbolPartType = SymbolPartType.Subscript;
                    break;
                case "SUPER":
                    symbolPartType = SymbolPartType.Superscript;
                    break;
            }
            return new SymbolData(firstPart, secondPart, symbolPartType);
        }
    }
}
