/*
 * Wraps one raw bulk-data line and classifies it with regular expressions: a comment if it starts
 * with a dollar sign, an anonymous continuation, a named continuation, or a line whose trailing
 * plus-prefixed token asks for a named continuation. A null input becomes an empty string, so
 * every check can run on it.
 */
using System.Text.RegularExpressions;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO
{
    public class BulkDataLine
    {
        /// <summary>
        /// Group 1 is the token after a plus sign at the end of the line. The token must not start
        /// with a digit or whitespace, so "GRID 1 +A1" yields "A1" while "... +5" yields no match.
        /// </summary>
        private static readonly Regex endsWithContinuation = new Regex(@"\+([^\d\s]\w*)\s*$", RegexOptions.Compiled);
        private static readonly Regex isNamedContinuationLine = new Regex(@"^(\s|\*|\+)(\w{1,7})", RegexOptions.Compiled);
        private static readonly Regex isAnonymousContinuationLine = new Regex(@"^[\*\+][\s]|^[\*\+]?,|^\s[^,\+\*]|^[\*\+]$", RegexOptions.Compiled);

        public BulkDataLine(string rawLine)
        {
            RawLine = rawLine ?? string.Empty;
        }

        public string RawLine { get; private set; }

        public bool IsComment => RawLine.StartsWith("$");

        public bool IsAnonymousContinuationLine => isAnonymousContinuationLine.IsMatch(RawLine);

        public bool IsNamedContinuationLine(out string continuationName)
        {
            var match = isNamedContinuationLine.Match(RawLine);
            // Group 2 holds one to seven word characters after the leading space, star or plus;
            // for example "+C1 ..." yields "C1".
            continuationName = match.Success ? match.Groups[2].Value : string.Empty;
            return match.Success;
        }

        public bool NeedsNamedContinuation(out string continuationName)
        {
            var match = endsWithContinuation.Match(RawLine);
            continuationName = match.Success ? match.Groups[1].Value : string.Empty;
            return match.Success;
        }
    }
}
