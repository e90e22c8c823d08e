/*
 * Ruleset subclass that can only be constructed inside its assembly. It holds separate JavaScript
 * rulebases for premises and actions, plus a manager reference, all assigned internally.
 */
using System;

using GALDALOR.Brix.Rules.Production;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.Scripting
{
        public class DynamicRuleset : GALDALOR.Brix.Rules.Production.Ruleset
        {
            internal DynamicRuleset()
            {

            }
            public RulebaseManager RulebaseManager { get; internal set; }
            public Rulebase PremiseRules { get; internal set; }

            public Rulebase ActionRules { get; internal set; }

            public override Ruleset AddRule(GALDALOR.Brix.Rules.Production.Rule rule)
            {
                // Only stores the rule in the base ruleset and returns this, so calls can be
                // chained.
                base.AddRule(rule);
                // Premise Rules and Action Rules are defined on the rules
                return this;
            }

            internal void InitializeRulebases()
            {
                // Name must be set first: a ruleset named Loans gets Loans_P and Loans_A, and a
                // null name gives just _P and _A.
                PremiseRules = new Rulebase(Name + "_P");
                PremiseRules.RulebaseExpressionSyntax = ExpressionType.JavaScript;
                ActionRules = new Rulebase(Name + "_A");
                ActionRules.RulebaseExpressionSyntax = ExpressionType.JavaScript;
                
            }
        }

}
