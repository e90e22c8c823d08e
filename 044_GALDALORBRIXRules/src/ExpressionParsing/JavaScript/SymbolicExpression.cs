/*
 * Wraps the expression found in the third child token and returns that Element itself, not its
 * result, when evaluated.
 */
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class SymbolicExpression : Element
    {
        private Element _expression;

        #region Constructor

        public SymbolicExpression(Token token)
            : base(token)
        {
            NonterminalToken nt = Token as NonterminalToken;
            _expression = nt.Tokens[2].UserObject as Element;
        }

        #endregion


        #region Methods

        public override object Evaluate(IContext context, object input)
        {
            // The expression object is handed back unevaluated, so the caller receives the
            // expression tree as a value.
            return _expression;
        }

        #endregion
    }
}
