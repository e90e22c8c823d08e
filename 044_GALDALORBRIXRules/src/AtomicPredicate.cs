/*
 * A leaf of the predicate tree holding one expression, such as a comparison, a variable, a symbol,
 * a literal or a method call, both as source text and as a parsed IExpression. It has no children.
 * Validation goes to RulebaseValidator, script output copies the text unchanged, and FullText
 * appends the text without a trailing semicolon. The constructors and the ExpressionString and
 * Expression setters keep the two forms together.
 */
namespace GALDALOR.BRIX.Rules
{
    using System;
    using System.Collections.Generic;
    using Expressions;
    using GALDALOR.BRIX.Rules.CodeGen;
    using ExpressionParsing.JavaScript;
    using System.Xml;

    public class AtomicPredicate : Predicate
    {
        public AtomicPredicate()
        {
        }

        /// <summary>
        /// Takes the text from the given expression. PredicateExpressionType stays at its default
        /// because the base constructor without a syntax is used.
        /// </summary>
        public AtomicPredicate(IExpression expression)
        {
            _expression = expression;
            _expressionString = expression.Expression;
        }

        public AtomicPredicate(string expression)
        {
            // Parses with ExpressionParser directly instead of through ExpressionParserFactory,
            // and leaves PredicateExpressionType at its default.
            _expression = new ExpressionParser();
            _expression.Parse(expression);
            _expressionString = expression;
        }

        /// <summary>
        /// Construct an atomic predicate from the specified expression string. 
        /// The expression will be parsed into a complete syntax tree representing the expression.
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="syntaxUsed"></param>
        public AtomicPredicate(string expression,
                                ExpressionType syntaxUsed)
            : base(syntaxUsed)
        {
            // The parser type follows the given syntax, so ExpressionSyntaxUsed later reports that
            // syntax through the parsed expression.
            _expression = ExpressionParserFactory.NewParser(syntaxUsed);
            _expression.Parse(expression);
            _expressionString = expression;
        }

        private string _expressionString = "";
        public string ExpressionString
        {
            get
            {
                return _expressionString;
            }

            set
            {
                // Always reparses with ExpressionParser, whatever parser built the previous
                // expression. ExpressionSyntaxUsed therefore follows that parser after a text
                // change.
                _expression = new ExpressionParser();
                _expression.Parse(value);
                _expressionString = value;
            }
        }

        /// <summary>
        /// Reads the syntax from the parsed expression, not from PredicateExpressionType. With no
        /// expression set, it logs an error and throws InvalidOperationException.
        /// </summary>
        public ExpressionType ExpressionSyntaxUsed
        {
            get
            {
                if (_expression != null)
                    return _expression.ExpressionType;
                else
                {
                    string message = "No expression set in atomic predicate";
                    LogUtility.Error(message, this, Runtime.LogEventTypes.OtherEvent);
                    throw new InvalidOperationException(message);
                }
            }
        }

        public IExpression Expression
        {
            get
            {
                return _expression;
            }
            set
            {
                _expression = value;
                // Text is copied from the new expression, so a null value throws
                // NullReferenceException here.
                _expressionString = _expression.Expression;
            }
        }

        private IExpression _expression;

        public override List<IPredicate> ChildPredicates
        {
            get
            {
                // A new empty list is returned on each call, so anything added through it is
                // discarded and the predicate stays a leaf.
                return new List<IPredicate>();
            }
        }

        /// <summary>
        /// Returns false when no expression is set or when RulebaseValidator rejects it in the
        /// rule's scope. Both cases are logged.
        /// </summary>
        public override bool Validate(Rule rule)
        {
            bool fReturn = true;

            if (_expression == null)
            {
                fReturn = false;
                LogUtility.Error(string.Format("ERROR: Validation of atomic predicate failed: Empty expression"), rule, Runtime.LogEventTypes.RuleEvent);
            }
            else if (!RulebaseValidator.ValidateExpression(rule, _expression))
            {
                fReturn = false;

                LogUtility.Error(string.Format("ERROR: Failed to validate an atomic predicate with the "
                                               + "expression {0}", _expression.Expression), rule, Runtime.LogEventTypes.RuleEvent);
            }

            return fReturn;
        }

        public override void WriteXML(XmlWriter writer)
        {
            base.WriteXML(writer);

            writer.WriteStartElement("atomic");
            writer.WriteString(this.ExpressionString);
            writer.WriteEndElement();
        }

        public override string WriteNode
        {
            // Returns the expression text itself, whereas compound predicates return a fixed
            // element name.
            get { return this._expressionString; }
        }

        public override string PredicateText
        {
            get
            {
                string text = "";

                FullText(ref text);

                return text;
            }
        }


        public override void ToScript(ScriptBuilder scriptBuilder, ExpressionType scriptSyntax)
        {
            // The text is written as stored, including any trailing semicolon that FullText would
            // drop.
            scriptBuilder.Append(this._expressionString);
        }

        public override void FullText(ref string premiseText)
        {
            if(premiseText == null || premiseText.Length == 0)
            {
                premiseText = string.Empty;
            }

            // An empty or null expression sets premiseText to empty instead of appending anything.
            // The length check here also protects the index below.
            if(string.IsNullOrEmpty(this.ExpressionString))
            {
                premiseText = "";
                return;
            }

            string resultText = this.ExpressionString;
            // Drops one trailing semicolon only. Example: "a > 1;" becomes "a > 1", while "a >
            // 1;;" becomes "a > 1;".
            if(resultText[resultText.Length-1] == ';')
            {
                resultText = resultText.Substring(0, resultText.Length-1);
            }
            premiseText = premiseText + resultText;
        }

    }

}
