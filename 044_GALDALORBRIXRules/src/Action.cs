using System;
using System.Text;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules
{
    /// <summary>
    /// Represents an action for a rule (action element in a BRL file)
    /// </summary>
    public class Action : IObjectEdit<Element>
    {
        private IExpression _expression;

        private ExpressionType _cachedExpressionSyntax = ExpressionType.RuleExpression;
        private string _expressionString = "";
        private bool _performExpressionParsing = true;

        private string _comment = String.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public Action()
        {
            // With the parameterless constructor, assigning Expression only stores the text. The
            // text is parsed later, in Validate or by an explicit ParseExpression call.
            _performExpressionParsing = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public Action(string expression, ExpressionType expressionSyntax)
        {
            // Null or empty text is rejected here, while ParseExpression allows empty JavaScript.
            if (string.IsNullOrEmpty(expression))
                throw new ApplicationException(String.Format("ERROR: Empty expression in action"));
            
            _cachedExpressionSyntax = expressionSyntax;
            switch (expressionSyntax)
            {
                case ExpressionType.RuleExpression:
                    _expression = new ExpressionParser();
                    break;
                default:
                // Any syntax other than RuleExpression is treated as JavaScript.
                case ExpressionType.JavaScript:
                    _expression = new JavaScriptExpression();
                    break;
            }
            // A parse error is thrown from the constructor before the text is stored.
            _expression.Parse(expression);
            _expressionString = expression;
        }

        public Action(IExpression expression)
        {
            _expression = expression;
            _expressionString = expression.Expression;
        }
        
        public ExpressionType ExpressionSyntaxUsed
        {
            get
            {
                // Once an expression object exists, its own type takes precedence over the cached
                // value set here.
                if (_expression != null)
                    return _expression.ExpressionType;
                return _cachedExpressionSyntax;
            }
            set
            {
                _cachedExpressionSyntax = value;
            }
        }
       
        public string Expression
        {
            get { return _expressionString; }
            set
            {
                if (PerformExpressionParsing)
                    ParseExpression(value, ExpressionSyntaxUsed);
                else
                    _expressionString = value;
            }
        }
        public void ParseExpression(string expression, ExpressionType expressionSyntax)
        {
            // Logically, an action is a statement (like x ? true -&gt; y=true), however in most cases, action acts the same as 
            // an expression (like y = true).  However, 
            // JavaScript does not have an expression equivalent to the rule expression construct x ? val1:val2.  It will allow
            // to have it as a single statement.
            // The statement is symply x ? val1:val2. 

            // Should not reparse the expression more than once. It is often parsed by a host application to check if it is valid.
            if (_expressionString.Equals(expression) && _expression != null)
                return;

            String toParse;
            IExpression parsed;

            switch (expressionSyntax)
            {
                case ExpressionType.JavaScript:
                    parsed = new JavaScriptExpression();
                    // Empty JavaScript is parsed as an empty statement, but the original empty
                    // text is what gets stored.
                    toParse = (String.IsNullOrEmpty(expression)) ? ";" : expression;
                    parsed.Parse(toParse);
                    _expression = parsed;
                    _expressionString = expression;
                    break;

                default:
                case ExpressionType.RuleExpression:
                    parsed = new ExpressionParser();
                    // _expressionString changes only after a successful parse, so a failed parse
                    // keeps the old text.
                    parsed.Parse(expression);
                    _expression = parsed;
                    _expressionString = expression;
                    break;
            }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
        public void Compile(IScope scope, IEmitter emitter)
        {
            if (_expression == null)
                throw new ApplicationException("Cannot compile the action. No expression set");
            
            _expression.Compile(scope, emitter);
        }
        
        /// <summary>
        /// Builds pseudo code
        /// </summary>
        public void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            if (_expression == null)
                throw new ApplicationException("Cannot build the action. No expression set");
            
            if (!string.IsNullOrEmpty(Comment))
                codeBuilder.AppendFormat("\t\t/* {0} */\r\n", Comment);
            // Expressions that cannot build code produce only the comment line.
            if (_expression is ICodeExpression)
                ((ICodeExpression)_expression).BuildCode(scope, emitter, codeBuilder);
        }

        public bool PerformExpressionParsing
        {
            get { return _performExpressionParsing; }
            set { _performExpressionParsing = value; }
        }

        public bool Validate()
        {
            bool is_expr_valid = true;
            // Only unparsed text is checked, using the syntax set for the action, and a successful
            // parse is kept. An action that already has an expression object is reported as valid.
            if (_expression == null)
            {
                // parse the expression
                try
                {
                    ParseExpression(_expressionString, ExpressionSyntaxUsed);
                }
                catch (Exception ex)
                {
                    is_expr_valid = false;
                    LogUtility.Error(String.Format("ERROR: Expression {0} could not be parsed. {1}",
                        _expressionString, ex.Message), this, Runtime.LogEventTypes.OtherEvent);
                }
            }
            return is_expr_valid;
        }

        /// <summary>
        /// Serializes the action to XML. The caller is responsible for starting and ending the rule element
        /// </summary>
        protected internal void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement("action");
            if (this.Comment != null && this.Comment.Length > 0)
            {
                // write the comment
                writer.WriteStartAttribute("comment");
                writer.WriteString(Comment);
                writer.WriteEndAttribute();
            }
            // The raw text is written, and XmlWriter escapes it, for example "->" becomes "-&gt;".
            writer.WriteString(this.Expression);
            writer.WriteEndElement();
        }

        #region IObjectEdit Members

        public void EditObject(Edit<Element> editAction, object value)
        {
            if (_expression is IObjectEdit<Element>)
                ((IObjectEdit<Element>)_expression).EditObject(editAction, value);
        }

        #endregion

        public IExpression ActionExpression
        {
            get { return _expression; }
            set 
            { 
                _expression = value;
                // Setting a null expression throws, and the stored text always follows the new
                // expression.
                _expressionString = _expression.Expression;
            }
        }
    }
}
