/*
 * Compiles a search filter expression into a rule-backed IRuleFilter and collects the rules that
 * pass it, grouped by their rulebase's class name. Setting the expression, through the constructor
 * or SearchFilterExpression, rebuilds the filter and clears prior results. Callers then pass rules
 * to Match one at a time and read the groups through Results or GetResults.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    public class RulebaseSearchCollector
    {
        private string _searchFilterExpression;
        private RuleEngine _ruleEngine;
        private IRuleFilter _filter;
        /// <summary>
        /// Keyed by rulebase class name; each list keeps the matched rules in the order Match
        /// received them.
        /// </summary>
        private Dictionary<string, List<Rule>> _searchResults;

        internal RulebaseSearchCollector(string searchFilterExpression)
        {
            _Init(searchFilterExpression);
        }

        public List<Rule> GetResults(string rulebaseName)
        {
            // A rulebase with no matching rules has no key, so asking for it throws instead of
            // returning an empty list.
            if (_searchResults == null) throw new ApplicationException("Search has not been completed yet.");
            if (_searchResults.ContainsKey(rulebaseName))
            {
                return _searchResults[rulebaseName];
            }
            throw new ApplicationException(String.Format("No search results for rulebase {0} found", rulebaseName));
        }

        public Dictionary<string, List<Rule>> Results { get { return _searchResults; } }

        /// <summary>
        /// Clears collected matches while keeping the compiled filter, so the same search can be
        /// run again.
        /// </summary>
        public void InitializeResults()
        {
            _searchResults = new Dictionary<string, List<Rule>>();
        }

        public void Match(Rule rule)
        {
            if (_filter.Match(rule))
            {
                var rulebase = rule.Rulebase.ClassName;
                if (!_searchResults.ContainsKey(rulebase))
                {
                    _searchResults.Add(rulebase, new List<Rule>());
                }
                _searchResults[rulebase].Add(rule);
            }
        }

        internal string SearchFilterExpression
        {
            get { return _searchFilterExpression; }
            set { _Init(value);}
        }

        /// <summary>
        /// Results are nulled before compiling, so a failed compilation leaves no stale results;
        /// the fresh dictionary is created only after the filter compiled.
        /// </summary>
        private void _Init(string searchFilterExpression)
        {
            _searchFilterExpression = searchFilterExpression;
            _searchResults = null;
            _CompileMatchRule();
            InitializeResults();
        }

        /// <summary>
        /// Builds a throwaway RuleEngine holding one rule whose premise is the filter expression
        /// and whose single input is the rule under test, then compiles that engine into an object
        /// implementing IRuleFilter.
        /// </summary>
        private void _CompileMatchRule()
        {
            #region Create a temp. rulebase for the search
            /**********************************************
             * Create a temp. rulebase for the search
             **********************************************/

            _ruleEngine = new RuleEngine();
            RulebaseManager rlogic = _ruleEngine.RulebaseManager;
            Rulebase ruleDefaultLogic = rlogic.CreateRulebase("RulebaseSearch");

            //
            // Create rule logic
            //

            Rule rule = Rulebase.CreateRule("SearchRule", "Match", "Rule implementing the filter expression", true);
            rule.AddConsequentArgument("rule", "GALDALOR.BRIX.Rules.Rule", ParameterAttributes.In);

            // compile search string
            AtomicPredicate premise;
            try
            {
                // Syntax errors in the expression surface here and are rethrown with the
                // expression text and the inner message.
                premise = new AtomicPredicate(_searchFilterExpression);
                rule.SetPremise(premise);
            }
            catch (Exception e)
            {
                throw new ApplicationException(String.Format("Illegal search filter expression {0}. Check for syntax error. \r\nDetails: {1}", _searchFilterExpression, e.Message), e);
            }

            // Link rule logic with application logic (func names)
            ruleDefaultLogic.AddRule(rule);

            #endregion

            #region Compile
            /**********************************************
             * Compile the search text into an extension
             * that user can run against rulebase.
             **********************************************/

            object o = null;

            try
            {
                // Compilation failures are rethrown without the inner exception, so only the
                // expression text identifies the cause.
                o = _ruleEngine.CompileExtension("SearchFilter", "SearchFilter", null, new Type[] { typeof(IRuleFilter) });
            }
            catch (Exception)
            {
                throw new ApplicationException(String.Format("Error compiling the search filter. Unable to compile search rule for expression {0}", _searchFilterExpression));
            }

            this._filter = o as IRuleFilter;

            #endregion
        }
    }
}
