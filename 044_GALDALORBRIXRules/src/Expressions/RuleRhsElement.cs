using System;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Right side of a rule: a condition plus optional actions to run when it holds and when it
    /// fails.
    /// </summary>
    public class RuleRhsElement :  Element
    {
        /// <summary>
        /// The _conditional expression
        /// </summary>
        private String _conditionalExpression;
        /// <summary>
        /// The _true actions element
        /// </summary>
        private RuleActionsElement _trueActionsElement;
        /// <summary>
        /// The _false actions element
        /// </summary>
        private RuleActionsElement _falseActionsElement;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleRhsElement"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        internal RuleRhsElement(NonterminalToken token)
            : base(token)
        {
            //<Rule Rhs> ::= <Conditional Expression>
            //             | <Conditional Expression> Then <Rule Actions>
            //             | <Rule Actions>
            //             | <Conditional Expression> Then <Rule Actions> Else <Rule Actions>
            Element conditionElement = null;
            switch (token.Rule.Id)
            {
                // A bare condition has no actions, so the rule can only be tested for truth.
                case 44: //<Rule Rhs> ::= <Conditional Expression>
                    conditionElement = token.Tokens[0].UserObject as Element;
                    _trueActionsElement = null;
                    _falseActionsElement = null;
                    break;
                case 41: //<Rule Rhs> ::= <Conditional Expression> Then <Rule Actions> 
                    conditionElement = token.Tokens[0].UserObject as Element;
                    _trueActionsElement = token.Tokens[2].UserObject as RuleActionsElement;
                    break;
                
                // An actions-only rhs has no condition, so it falls through to the "true" default
                // below and its actions always run.
                case 42: //<Rule Rhs> ::= <Rule Actions>
                    _trueActionsElement = token.Tokens[0].UserObject as RuleActionsElement;
                    break;
                
                case 43: //<Rule Rhs> ::= <Conditional Expression> Then <Rule Actions> Else <Rule Actions>
                    conditionElement = token.Tokens[0].UserObject as Element;
                    _trueActionsElement = token.Tokens[2].UserObject as RuleActionsElement;
                    _falseActionsElement = token.Tokens[4].UserObject as RuleActionsElement;
                    break;
                    
            }

            if (conditionElement != null)
            {
                _conditionalExpression = conditionElement.ComputeLiteralValue(null);
            }
            else
            {
                // A missing or unconvertible condition becomes the literal "true", so the premise
                // always holds.
                _conditionalExpression = "true";    
            }
        }

        /// <summary>
        /// Creates the rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        internal void CreateRule(Rule rule)
        {
            // The premise must be set before actions are added; both actions are built with the
            // rule's expression syntax.
            IPredicate premise = Predicate.CreatePredicate(_conditionalExpression);
            rule.SetPremise(premise);

            if (_trueActionsElement != null)
            {
                Action trueAction = new Action(_trueActionsElement.ActionsExpression, rule.RuleExpressionSyntax);
                rule.AddTrueAction(trueAction);
            }

            // Set only by the Then/Else form, so other forms never add a false action.
            if (_falseActionsElement != null)
            {
                Action falseAction = new Action(_falseActionsElement.ActionsExpression, rule.RuleExpressionSyntax);
                rule.AddFalseAction(falseAction);
            }          
        }
    }
}
