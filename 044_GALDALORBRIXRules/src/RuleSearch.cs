/*
 * A process-wide registry of rule search predicates, plus a helper that filters a rulebase's rules
 * by one predicate.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.BRIX.Rules
{
    public static class RuleSearch
    {
        #region Static Members

        /// <summary>
        /// The list is static, so every caller sees the same one. Predicates are appended without
        /// duplicate checks, and this class never removes them.
        /// </summary>
        private static List<ISearchPredicate<Rule>> _ruleSearchPredicates = new List<ISearchPredicate<Rule>>();

        #endregion

        #region Static Properties

        /// <summary>
        /// Rule/RuleObject searches accessor
        /// </summary>
        public static IEnumerable<ISearchPredicate<Rule>> RuleSearches
        {
            get { return _ruleSearchPredicates; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add a Rule/RuleObject search
        /// </summary>
        /// <param name="predicate">The predicate to match the rules against</param>
        public static void AddRuleSearchPredicate(ISearchPredicate<Rule> predicate)
        {
            _ruleSearchPredicates.Add(predicate);
        }

        public static IEnumerable<Rule> FindRules(Rulebase rulebase, ISearchPredicate<Rule> searchPredicate)
        {
            // Where is deferred: Matches runs for each rule only when the result is enumerated,
            // against the rule list as it is at that time.
            return rulebase.Rules.Where(searchPredicate.Matches);
        }

        #endregion
    }
}
