/*
 * Accepts text wrapped in an opening and a closing character and splits the inner part on a
 * separator, trimming whitespace around each piece. Because the regex is anchored at both ends,
 * the lazy group still runs from the first opening character to the final closing one. Example
 * with '(', ')' and ',': " ( 1, 2 ,3 ) " gives 1, 2 and 3, while "()" gives one empty piece.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace GALDALOR.Sesam.Converters.Common.Services.TextParsers
{
   public class SurroundedMultiPattern : IPattern
   {
      private readonly Regex grouppingPattern;
      private readonly string splittingPattern;

      public SurroundedMultiPattern(char openning, char closing, char separator)
      {
         string escapedOpenning = Regex.Escape(openning.ToString(CultureInfo.InvariantCulture));
         string escapedClosing = Regex.Escape(closing.ToString(CultureInfo.InvariantCulture));
         string escapedSeparator = Regex.Escape(separator.ToString(CultureInfo.InvariantCulture));

         string grouppingExpresion = string.Format(@"^{0}(.*?){1}$", escapedOpenning, escapedClosing);
         grouppingPattern = new Regex(grouppingExpresion, RegexOptions.Compiled | RegexOptions.Singleline);
         splittingPattern = string.Format(@"\s*{0}\s*", escapedSeparator);
      }

      public bool IsMatch(string text)
      {
         return grouppingPattern.IsMatch(text.Trim());
      }

      public IMatchResult Match(string text)
      {
         Match match = grouppingPattern.Match(text.Trim());
         if (match.Success)
         {
            string[] splitted = Regex.Split(match.Groups[1].Value.Trim(), splittingPattern);
            return new MatchResult(true, splitted);
         }
         return new NoMatchResult();
      }
   }
}
