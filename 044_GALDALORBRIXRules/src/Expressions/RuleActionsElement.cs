using System;
using System.Collections.Generic;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Holds the action text of a rule as one literal string, taken from any of the three action
    /// forms.
    /// </summary>
    public class RuleActionsElement : Element
    {
        /// <summary>
        /// The _actions expression
        /// </summary>
        private string _actionsExpression = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleActionsElement"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        internal RuleActionsElement(NonterminalToken token) : base(token)
        {
            Element theElement = null;
            switch (token.Rule.Id)
            {
                // In the bracketed forms the list sits between the delimiters at index 1, and the
                // brackets are not part of the text.
                case 45: //<Rule Actions> ::= '(' <Action List> ')'
                case 46: //<Rule Actions> ::= '{' <Action List> '}'
                    theElement = token.Tokens[1].UserObject as Element;       
                    break;
                
                case 47: //<Rule Actions> ::= <Rule Assignments>
                    theElement = token.Tokens[0].UserObject as Element;    
                    break;
            }

            // If the child is not an Element, the text stays empty rather than null, so callers
            // always get a string.
            if (theElement != null)
            {
                _actionsExpression = theElement.ComputeLiteralValue(null);
            }
        }

        /// <summary>
        /// Gets the actions expression.
        /// </summary>
        /// <value>
        /// The actions expression.
        /// </value>
        public string ActionsExpression
        {
            get { return _actionsExpression; }
        }
    }
}
