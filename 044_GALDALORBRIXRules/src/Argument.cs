/*
 * Holds one argument of a named predicate: its source text, the parsed expression built from that
 * text, the syntax used to parse it, and whether it is passed in or out. The text and the parsed
 * expression are kept in step. Setting the text reparses it, setting the expression copies its
 * text and syntax, and renaming a variable rewrites the tree and then refreshes the text. Validate
 * checks that both forms are present and then passes the parsed expression to RulebaseValidator.
 */
namespace GALDALOR.BRIX.Rules
{
    using System.Reflection;
    using GALDALOR.BRIX.Rules.CodeGen;
    using Expressions;
    using ExpressionParsing.JavaScript;

    /// <summary>
    /// Arguments are associated with named predicates
    /// and have direction
    /// </summary>    
    public class Argument
    {
        private IExpression _expression;
        private string _expressionString = "";

        /// <summary>
        /// Construct an argument
        /// </summary>
        /// <param name="expression">The expression that represents the arugment</param> 
        /// <param name="argDirection">In or out</param>
        /// <param name="syntax">Expression syntax</param>
        public Argument(string expression,
                        ParameterAttributes argDirection,
                        ExpressionType syntax)
        {
            // ExpressionSyntax is assigned first because the parser is chosen from it. Anything
            // Parse throws propagates out of the constructor.
            ExpressionSyntax = syntax;
            _expression = ExpressionParserFactory.NewParser(ExpressionSyntax);
            _expression.Parse(expression);
            this._expressionString = expression;
            this._direction = argDirection;
        }

        public ExpressionType ExpressionSyntax { get; set; }
        public string ExpressionString
        {
            get
            {
                return _expressionString;
            }
            set
            {
                // Reparses using the syntax currently stored. If both the syntax and the text
                // change, set ExpressionSyntax before the text.
                _expression = ExpressionParserFactory.NewParser(ExpressionSyntax);
                _expression.Parse(value);
                _expressionString = value;
            }
        }

        public IExpression Expression
        {
            get { return _expression; }
            // Copying text and syntax from the new expression keeps ExpressionString and
            // ExpressionSyntax consistent with it. A null value throws NullReferenceException on
            // the next line.
            set {
                _expression = value;
                _expressionString = _expression.Expression;
                ExpressionSyntax = _expression.ExpressionType;
            }
        }

        private ParameterAttributes _direction;
        /// <summary>
        /// Predicate's tree builder sends arguments whose direction is In to AddInArgument and
        /// every other value to AddOutArgument.
        /// </summary>
        public ParameterAttributes ArgumentDirection
        {
            get
            {
                return _direction;
            }
            set
            {
                _direction = value;
            }
        }

        /// <summary>
        /// An argument is invalid if either the parsed expression or its text is missing; otherwise
        /// validity is decided by RulebaseValidator in the scope of the given rule. Failures are
        /// logged, not thrown.
        /// </summary>
        public bool Validate(Rule rule)
        {
            bool fReturn = true;
            if (_expression == null || string.IsNullOrEmpty(_expressionString))
            {
                fReturn = false;

                LogUtility.Error(string.Format("ERROR: Illegal argument: Empty expression"), rule, Runtime.LogEventTypes.RuleEvent);
            }
            else if (_expression != null &&
                     !RulebaseValidator.ValidateExpression(rule, _expression))
            {
                fReturn = false;

                if (rule != null)
                {
                    LogUtility.Error(string.Format("ERROR: Named predicate argument {0} failed to validate in the scope of "
                                                                + "rule {1}.", _expression.Expression, rule.RuleName), rule, Runtime.LogEventTypes.RuleEvent);
                }
                else
                {
                    LogUtility.Error(string.Format("ERROR: Named predicate argument {0} failed to validate.", _expression.Expression), rule, Runtime.LogEventTypes.RuleEvent);
                }
            }
            return fReturn;
        }

        internal void RenameVariableInExpression(string varName, string newName)
        {
            // Renames inside the parsed tree first, then takes the text back from it, so
            // ExpressionString reflects the rename.
            Expression.RenameVariable(varName, newName);
            this._expressionString = this.Expression.Expression;
        }
    }

}
