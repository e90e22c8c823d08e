/*
 * Tries registered patterns in registration order and returns the first match, or a NoMatchResult
 * when none accepts the text. A pattern already in the list is not added again, and one that
 * accepts everything hides any pattern registered after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.Common.Services.TextParsers
{
   public class PatternMatcher
   {
      private readonly IList<IPattern> patterns = new List<IPattern>();
      
      public void RegisterPattern(IPattern pattern)
      {
         if (!patterns.Contains(pattern))
         {
            patterns.Add(pattern);
         }
      }
     
      public IMatchResult Match(string text)
      {
         foreach (var pattern in patterns)
         {
            if (pattern.IsMatch(text))
            {
               return pattern.Match(text);
            }
         }
         return new NoMatchResult();
      }
   }
}
