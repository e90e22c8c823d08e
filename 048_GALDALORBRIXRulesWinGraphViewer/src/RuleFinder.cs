using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.BRIX.Rules.Win.GraphViewer
{
    public class RuleFinder
    {
        public RuleFinder()
        {
        }

        public Rule GetRuleFromNamedConsequent(string name, Rulebase rulebase)
        {
            return null;
        }


        /// <summary>
        /// Returns a new list of the rules that the premise of the given rule depends on, found
        /// through the named predicates anywhere in that premise.
        /// </summary>
        public List<Rule> GetRulesFromConsequent(Rule rule, Rulebase rulebase)
        {
            List<Rule> rules = new List<Rule>();
            //Get the predicate for thee rule (which will have its own child rules)
            this.GetConsequentsOfPredicate(rule.Premise, rulebase, rules);

            return rules;
        }

        /// <summary>
        /// Walks the predicate tree depth first, children before the node itself, and appends every
        /// rule the rulebase finds for each named predicate's mangled name. Nothing here removes
        /// duplicates, so a name used twice in one premise adds its rules twice.
        /// </summary>
        public void GetConsequentsOfPredicate(IPredicate predicate, Rulebase rulebase, List<Rule> rules)
        {
            foreach (IPredicate childPred in predicate.ChildPredicates)
            {
                this.GetConsequentsOfPredicate(childPred, rulebase, rules);
            }

            NamedPredicate namedPred = predicate as NamedPredicate;
            if (namedPred != null)
            {
                rulebase.FindRulesByManagledName(rules, namedPred.MangledName);
            }
        }

        /// <summary>
        /// Returns the rules whose premise uses the given named consequent as a named predicate, in
        /// rulebase order, with each rule listed at most once.
        /// </summary>
        public List<Rule> GetPredicateRulesFromConsequent(NamedConsequent namedConsequent, Rulebase rulebase)
        {
            List<Rule> rules = new List<Rule>();
            foreach (Rule rule in rulebase.Rules)
            {
                this.HasNamedPredicate(namedConsequent, rule.Premise, rules, rule);
            }
            return rules;
        }

        /// <summary>
        /// Names are compared ordinally and case-sensitively. The Contains check stops a rule whose
        /// premise mentions the same name several times from being added more than once.
        /// </summary>
        public void HasNamedPredicate(NamedConsequent namedConsequent, IPredicate predicate, List<Rule> rules, Rule rule)
        {
            foreach (IPredicate childPred in predicate.ChildPredicates)
            {
                this.HasNamedPredicate(namedConsequent, childPred, rules, rule);
            }

            NamedPredicate namedPred = predicate as NamedPredicate;
            if (namedPred != null)
            {
                if (string.Equals(namedConsequent.Name, namedPred.Name) && !rules.Contains(rule))
                {
                    rules.Add(rule);
                }
            }
        }

        /// <summary>
        /// Collects every named predicate in the tree, in depth-first order with children first.
        /// Duplicates are kept.
        /// </summary>
        public void GetAllNamedPredicatesOfRule(IPredicate predicate, List<NamedPredicate> namedPredicates)
        {
            foreach (IPredicate childPred in predicate.ChildPredicates)
            {
                this.GetAllNamedPredicatesOfRule(childPred, namedPredicates);
            }

            NamedPredicate namedPred = predicate as NamedPredicate;
            if (namedPred != null)
            {
                namedPredicates.Add(namedPred);
            }
        }

        public Dictionary<string, Rule> GetRootRules(Rulebase rulebase)
        {
            //Root rules are those rules that are at the top of a tree. Trees
            //are not nececessarily displayed as trees but this nonetheless is 
            //used to determine where a rule should appear in the layout.

            //A rule whose named consequent is not used as a named predicate
            //by any rule is treated as a root rule.

            //returned dictionary is the rule name mapped to the root rule.


            //Dictionary containing rule that is claimed by named consequent
            Dictionary<string, Rule> claimed = new Dictionary<string,Rule>();
            // First pass: the first rule to use a name as a predicate claims that name. Later
            // users of the same name are skipped because only the key is needed.
            foreach (Rule rule in rulebase.Rules)
            {
                List<NamedPredicate> namedPredicates = new List<NamedPredicate>();
                this.GetAllNamedPredicatesOfRule(rule.Premise, namedPredicates);

                foreach (NamedPredicate pred in namedPredicates)
                {
                    if (!claimed.ContainsKey(pred.Name))
                    {
                        claimed.Add(pred.Name, rule);
                    }
                }
            }

            Dictionary<string, Rule> unclaimed = new Dictionary<string, Rule>();
            //Now you have all rules that are "claimed" as a child of a top level named consequent.

            foreach (Rule rule in rulebase.Rules)
            {
                NamedConsequent namedCons = rule.Consequent;

                // Second pass: a rule is a root only when nothing uses its main consequent's name
                // as a predicate. For example, if B's premise names A's consequent, A is claimed
                // and only B is returned.
                if (!claimed.ContainsKey(namedCons.Name))
                {
                    // Add throws if two unclaimed rules share a RuleName.
                    unclaimed.Add(rule.RuleName, rule);
                }
            }

            return (unclaimed);
        }
    }
}
