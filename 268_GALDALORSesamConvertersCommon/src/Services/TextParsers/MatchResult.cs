/*
 * Result of a pattern match: whether it matched and the split pieces, both set only at
 * construction.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.TextParsers
{
   public class MatchResult : IMatchResult
   {
      public MatchResult(bool isMatched, string[] splitted)
      {
         IsMatched = isMatched;
         Results = splitted;
      }

      public bool IsMatched { get; private set; }

      public string[] Results { get; private set; }
   }
}
