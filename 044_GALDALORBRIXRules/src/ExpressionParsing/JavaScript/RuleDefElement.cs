/*
 * Turns a parsed rule definition into settings on a RuleDef. The constructor reads the attribute
 * and consequent-name child elements from the token, and Evaluate copies the visibility flag and
 * the consequent name onto the RuleDef bound as "this" in the given context.
 */
using System.Reflection.Emit;

using com.calitha.goldparser;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Scripting;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class RuleDefElement : Element
    {
        private Element _attributesElement;
        private Element _consequentNameElement;
        private Element _bodyElement;
        private bool _isPublic;
        private string _consequentName;

        public RuleDefElement(Token token) : base(token)
        {
            NonterminalToken beefyToken = token as NonterminalToken;

            // Children 0 and 2 of the nonterminal hold the attributes and the consequent name.
            // Only an attributes text exactly equal to "public" makes the rule public.
            _attributesElement = beefyToken.Tokens[0].UserObject as Element;
            _consequentNameElement = beefyToken.Tokens[2].UserObject as Element;

            _consequentName = _consequentNameElement.Expression;

            _bodyElement = null;
            if (_attributesElement.Expression == "public")
            {
                _isPublic = true;
            }
        }

        public override object Evaluate(IContext context, object input)
        {
            // When "this" is not a RuleDef, nothing is changed and null is returned.
            RuleDef ruleDef = context.GetValue("this") as RuleDef;
            if (ruleDef != null)
            {
                ruleDef.IsPublic = _isPublic;
                ruleDef.ConsequentName = _consequentName;
                if (_bodyElement != null)
                {
                    _bodyElement.Evaluate(context, null);
                }
            }
            return ruleDef;
        }
    }
}
