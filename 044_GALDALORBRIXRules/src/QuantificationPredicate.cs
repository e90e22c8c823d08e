/*
 * Holds the state shared by quantified predicates: the bound variable name, the collection
 * expression both as text and as a parsed IExpression, the quantifier kind and one conditional
 * predicate. The constructor picks a parser for the given syntax and parses the in-expression at
 * once, so parse problems surface during construction. The InCollectionExpression setter and
 * RenameVariableInExpression both reread Expression after a change, which keeps text and parsed
 * form in step. Validation checks the variable token and then recurses into the conditional.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules
{
    public abstract class QuantificationPredicate : Predicate
    {
        private IPredicate _conditionalPredicate;
        private List<IPredicate> _children;
        private string _varName;
        private string _inExpressionString;
        private IExpression _expression;
        private Quantifier _quantifier;

        protected QuantificationPredicate(Quantifier quantifier, string varName, string inExpression, IPredicate conditionalPredicate, ExpressionType expressionSyntax)
            : base(expressionSyntax)
        {
            // Set here because the following lines read ExpressionSyntax to choose the parser.
            ExpressionSyntax = expressionSyntax;
            _conditionalPredicate = conditionalPredicate;
            _children = new List<IPredicate>();
            // The conditional is the only child and is added even if null; subclasses reject null
            // only after this runs.
            _children.Add(_conditionalPredicate);
            _varName = varName;
            _inExpressionString = inExpression;
            _expression = ExpressionParserFactory.NewParser(ExpressionSyntax);
            _expression.Parse(_inExpressionString);
            _quantifier = quantifier;
        }

        public ExpressionType ExpressionSyntax
        {
            get; private set;
        }

        /// <summary>
        /// Both checks run even when the first fails, so every problem is logged before false is
        /// returned.
        /// </summary>
        public override bool Validate(Rule rule)
        {
            bool valid = true;
            if (!RulebaseValidator.IsValidToken(_varName))
            {
                valid = false;
                // The rule is named in the message only when it declares this variable.
                if (rule != null && rule.HasVariable(_varName))
                {
                    LogUtility.Error((string.Format("ERROR: Variable name {0} of rule {1} is illegal", _varName, rule.RuleName)), rule, LogEventTypes.RuleEvent);
                }
                else
                {
                    LogUtility.Error((string.Format("ERROR: Variable name {0} is illegal", _varName)), rule, LogEventTypes.RuleEvent);
                }
            }
            if (_conditionalPredicate != null && _conditionalPredicate.Validate(rule) == false)
            {
                valid = false;
            }
            return valid;
        }

        public IExpression InCollectionExpression
        {
            get { return _expression; }
            internal set
            {
                _expression = value;
                // Reread from the new expression so the string form matches it.
                _inExpressionString = _expression.Expression;
            }
        }

        public string InCollectionExpressionString
        {
            get { return _inExpressionString; }
        }

        internal void RenameVariableInExpression(string varName, string newName)
        {
            InCollectionExpression.RenameVariable(varName, newName);
            _inExpressionString = InCollectionExpression.Expression;
        }

        public string VarName
        {
            get { return _varName; }
            set { _varName = value; }
        }

        /// <summary>Quantified predicates are written in the script as their node text.</summary>
        public override void ToScript(ExpressionParsing.JavaScript.ScriptBuilder scriptBuilder, ExpressionType scriptSyntax)
        {
            // The scriptSyntax argument is not consulted; the output is the same for every syntax.
            scriptBuilder.Append(WriteNode);
        }

        public override List<IPredicate> ChildPredicates
        {
            get { return _children; }
        }

        public Quantifier Quantifier
        {
            get { return _quantifier; }
        }

        public IPredicate Conditional
        {
            get { return _conditionalPredicate; }
        }
    }
}
