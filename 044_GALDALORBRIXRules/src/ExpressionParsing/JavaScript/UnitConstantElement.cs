/*
 * A unit literal in a script expression, resolved to a unit object once, while the parse tree is
 * built. The constructor reads the unit's text from the first child and asks the scope's quantity
 * provider for the unit. For some grammar rules it then raises that unit to an integer power.
 * Evaluation hands back the stored object and never looks at the context or input.
 */
using System;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.Brix.Scripting;
using Expression = GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript.JavaScriptExpression;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class UnitConstantElement : Element
    {
        private object         _q;
        private IScope _scope;

        public object Value
        {
        	get
        	{
        		return _q;
        	}
        }
        
        public UnitConstantElement(com.calitha.goldparser.Token token, IScope scope)
            : base(token)
        {
            this._scope = scope;
            com.calitha.goldparser.NonterminalToken nonterminalToken = token as com.calitha.goldparser.NonterminalToken;
            Element element = nonterminalToken.Tokens[0].UserObject as Element;
            string constant = element.ComputeLiteralValue(null);

            IScriptableQuantityProvider quantityProvider = scope.QuantityProvider as IScriptableQuantityProvider;
            // The scope's provider must implement IScriptableQuantityProvider. Without one no unit
            // can be resolved, so construction fails with a ScriptException carrying this
            // element's line and column.
            if (quantityProvider == null)
            {
              string msg = String.Format("No quantity provider assigned. Unable to evaluate unit constant {0}. Line {1}, column {2}", Expression, LineNo, ColumnNo);
              LogUtility.Error(msg);
              throw new ScriptException(msg, LineNo, ColumnNo);
            }

            switch (nonterminalToken.Rule.Id)
            {
                case 59:
                case 61:
                    _q = quantityProvider.FindUnit(constant);

                    break;

                case 60:
                case 62:

                    // The exponent comes from the third child, and its Literal must hold a boxed
                    // int for the unboxing cast to succeed.
                    LiteralElement node = nonterminalToken.Tokens[2].UserObject as LiteralElement;
                    int power = (int) node.Literal;
                    object u = quantityProvider.FindUnit(constant);
                    if (u != null)
                        _q = quantityProvider.Pow(u, power);
                    break;
            }

            // _q is still null here when the unit is unknown, when Pow returns null, or when the
            // rule id matches no case. All of these end construction with an
            // InvalidOperationException.
            if (_q == null)
            {
                string msg = string.Format("Unit {0} not found", constant);
                LogUtility.Error(msg, null, LogEventTypes.OtherEvent);
                throw new InvalidOperationException(msg);
            }
        }

        public override object Evaluate(IContext context, object input)
        {
            return _q;
        }
    }
}
