namespace GALDALOR.BRIX.Explorer
{
    using System.IO;
    using GALDALOR.BRIX.Security;

    /// <summary>
    /// Helper utility class
    /// </summary>
    public class ExplorerUtility
    {
        /// <summary>
        /// Gets the match type from the match criteria.
        /// </summary>
        /// <param name="criteria">Match criteria.</param>
        /// <param name="contains">Whether the beginning of the expression should be ignored, i.e. doing a "contains match." Only applies when criteria is non-empty.</param>
        /// <returns>The match type.</returns>
        public static MatchType GetMatchType(string criteria, bool contains)
        {
            // A null criteria throws here. An empty criteria yields Ignore unless contains is set.
            MatchType ret = (criteria.Length > 0 ? MatchType.Exact : MatchType.NotUsed);
            // When contains is set, StartsWith is returned even for an empty criteria, overriding
            // Ignore.
            if (contains) ret = MatchType.StartsWith;
            return ret;
        }
    }
}
