/*
 * Splits any text on one separator, dropping whitespace around each piece, and reports a match for
 * every input. Example with ',': " a , b,c " gives a, b and c; empty text gives one empty piece.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;

namespace GALDALOR.Sesam.Converters.Common.Services.TextParsers
{
   public class MultiPattern : IPattern
   {
      private readonly string splittingPattern;

      public MultiPattern(char separator)
      {
         string escapedSeparator = Regex.Escape(separator.ToString(CultureInfo.InvariantCulture));
         splittingPattern = string.Format(@"\s*{0}\s*", escapedSeparator);
      }

      public bool IsMatch(string text)
      {
         return true;
      }

      public IMatchResult Match(string text)
      {  
         string[] splitted = Regex.Split(text.Trim(), splittingPattern);

         return new MatchResult(true, splitted);
      }
   }
}
