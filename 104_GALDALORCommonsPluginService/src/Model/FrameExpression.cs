/*
 * Rewrites frame references in expression text between three spellings: the hash form (#12, #-3,
 * #12,5, #12a), the call form (Fr(12), Fr(12,5), Fr(12,"a")) and the string-argument form
 * Frsl("12"). Every pattern is prefixed with a variable-length lookbehind that allows a match only
 * where the text before it consists of non-quote characters and complete "..." pairs. As a result,
 * references inside string literals are left alone.
 */
using System.Text.RegularExpressions;

namespace GALDALOR.Commons.Plugin.Service.Model
{
    public class FrameExpression
    {
        private static string _hashRegexPattern = @"#(-)?\d+(,\d+)?";
        private static string _hashcharRegexPattern = @"#(-)?\d+(\p{L})";
        private static string _frRegexPattern = @"Fr\((-)?\d+(,\d+)?\)";
        private static string _frcharRegexPattern = "Fr\\((-)?\\d+(,\"\\p{L}\")\\)";
        private static string _notInQuotesRegexPattern = @"(?<=^([^""]|""[^""]*"")*)";
        private static readonly Regex HashFramenoRegex = new Regex(string.Concat(_notInQuotesRegexPattern, _hashRegexPattern));
        private static readonly Regex HashFramenoCharRegex = new Regex(string.Concat(_notInQuotesRegexPattern, _hashcharRegexPattern));
        private static readonly Regex FrFramenoRegex = new Regex(string.Concat(_notInQuotesRegexPattern, _frRegexPattern));
        private static readonly Regex FrCharFramenoRegex = new Regex(string.Concat(_notInQuotesRegexPattern, _frcharRegexPattern));


        private static string FrCharText(Match m)
        {
            // Example: #12a drops the # to become 12a, gets ," inserted before the final letter to
            // become 12,"a, and is wrapped as Fr(12,"a").
            var text = m.ToString().Remove(0, 1);
            return "Fr(" + text.Insert(text.Length - 1, ",\"") + "\")";
        }

        public static string ConvertHashToFr(string expression)
        {
            // The letter-suffixed form is replaced first; otherwise the plain pattern would turn
            // #12a into Fr(12)a.
            string tempstr=HashFramenoCharRegex.Replace(expression, new MatchEvaluator(FrCharText));

            return HashFramenoRegex.Replace(tempstr, m => $"Fr({m.ToString().Remove(0, 1)})");
        }

        public static string ConvertFrToHash(string expression)
        {
            if (expression == null) return "";
            if (expression == "") return "";

            // Substring(3, Length - 4) strips Fr( and the closing parenthesis: Fr(12,5) becomes
            // #12,5, and in the second pass Fr(12,"a") loses its quotes and comma to become #12a.
            string tempstr  = FrFramenoRegex.Replace(expression, m => $"#{m.ToString().Substring(3, m.ToString().Length - 4)}");
            
            return FrCharFramenoRegex.Replace(tempstr, m => $"#{m.ToString().Substring(3, m.ToString().Length - 4).Replace("\"", "").Replace(",", "")}");
        }

        public static string ConvertExpression(string expression)
        {
            if (expression == null) return "";
            if (expression == "") return "";

            // Example: Fr(12) becomes Frsl("12"), Fr(12,5) becomes Frsl("12,5"), and Fr(12,"a")
            // becomes Frsl("12a").
            string tempstr = FrFramenoRegex.Replace(expression, m => $"Frsl(\"{m.ToString().Substring(3, m.ToString().Length - 4)}\")");

            return FrCharFramenoRegex.Replace(tempstr, m => $"Frsl(\"{m.ToString().Substring(3, m.ToString().Length - 4).Replace("\"", "").Replace(",", "")}\")");
        }
    }
}
