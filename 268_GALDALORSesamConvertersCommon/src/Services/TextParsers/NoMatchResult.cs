/*
 * Failed match result whose pieces are an empty array rather than null.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.TextParsers
{
   public class NoMatchResult : MatchResult
   {
      public NoMatchResult()
         : base(false, new string[0])
      {}
   }
}
