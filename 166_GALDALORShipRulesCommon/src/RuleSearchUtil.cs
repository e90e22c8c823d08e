/*
 * Text searches over rules and tables. Each appends its matches to a list supplied by the caller
 * and returns that same list, so the results of several calls can build up. The rulebase-manager
 * searches look only at loaded rules in JavaScript expression syntax and filter them by revision.
 * They report through the out message when a rule in another syntax was skipped. The overloads
 * without revisionId pass Int32.MaxValue, which admits every revision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.BRIX.Rules;
using GALDALOR.BRIX.Rules.Design;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.ShipRules.Common
{
    public class RuleSearchUtil
    {
        /// <summary>
        /// Adds each rule of the rulebase whose definition contains searchString, matched
        /// case-sensitively, without checking foundRules for duplicates.
        /// </summary>
        public static List<Rule> SearchRulebase(List<Rule> foundRules, Rulebase rulebase, string searchString, int revisionId)
        {
            foreach (Rule rule in rulebase.Rules)
            {
                if (rule.RuleDefinition.Contains(searchString))
                {
                    foundRules.Add(rule);
                }
            }

            return foundRules;
        }

        /// <summary>
        /// The bound is inclusive: with revisionId 5, rules at revisions 3 and 5 are added and a
        /// rule at revision 6 is not.
        /// </summary>
        public static List<Rule> GetRulesToRevision(List<Rule> foundRules, Rulebase rulebase, int revisionId)
        {
            foreach (Rule rule in rulebase.Rules)
            {
                if (rule.RevisionId <= revisionId)
                {
                    foundRules.Add(rule);
                }
            }

            return foundRules;
        }

        public static List<Rule> SearchRulebaseManager(List<Rule> foundRules, RulebaseManager rulebaseManager, string searchString, out string message)
        {
            return SearchRulebaseManager(foundRules, rulebaseManager, searchString, out message, Int32.MaxValue);
        }

        /// <summary>
        /// There is no duplicate check here, so calling it twice with the same list adds each match
        /// twice.
        /// </summary>
        public static List<Rule> SearchRulebaseManager(List<Rule> foundRules, RulebaseManager rulebaseManager, string searchString, out string message, int revisionId)
        {
            message = "";

            foreach (var rulebase in rulebaseManager.LoadedRules)
            {
                if(rulebase.RuleExpressionSyntax == ExpressionType.JavaScript)
                {
                    if (rulebase.RuleDefinition.Contains(searchString) && rulebase.RevisionId <= revisionId)
                    {
                        foundRules.Add(rulebase);
                    }
                }
                else
                {
                    // The message is only ever set inside the loop, never cleared, so a single
                    // rule in another syntax anywhere is enough for it to be returned.
                    message = "Not all rules were in javascript syntax";
                }
            }

            return foundRules;
        }

        public static List<Rule> SearchRulebaseManager(List<Rule> foundRules, RulebaseManager rulebaseManager, List<string> searchStrings, out string message)
        {
            return SearchRulebaseManager(foundRules, rulebaseManager, searchStrings, out message, Int32.MaxValue);
        }

        /// <summary>
        /// Each search string scans all loaded rules. A rule that matches several strings, or was
        /// already in foundRules before the call, is added only once. Results follow the order in
        /// which the strings first matched.
        /// </summary>
        public static List<Rule> SearchRulebaseManager(List<Rule> foundRules, RulebaseManager rulebaseManager, List<string> searchStrings, out string message, int revisionId)
        {
            message = "";
            foreach (string searchString in searchStrings)
            {
                foreach (var rulebase in rulebaseManager.LoadedRules)
                {
                    if (rulebase.RuleExpressionSyntax == ExpressionType.JavaScript)
                    {
                        if (rulebase.RuleDefinition.Contains(searchString) && rulebase.RevisionId <= revisionId && !foundRules.Contains(rulebase))
                        {
                            foundRules.Add(rulebase);
                        }
                    }
                    else
                    {
                        message = "Not all rules were in javascript syntax";
                    }
                }
            }

            return foundRules;
        }

        /// <summary>
        /// Matches on each table's ConsequentString rather than on a definition. The message always
        /// comes back empty, and no duplicate check is made.
        /// </summary>
        public static List<Table> SearchTableManager(List<Table> foundTables, RuleTableManager ruletableManager, string searchString, out string message)
        {
            message = "";
            foreach (var table in ruletableManager.Tables.Values)
            {
                if (table.ConsequentString.Contains(searchString))
                {
                    foundTables.Add(table);
                }
            }

            return foundTables;
        }
    }
}
