/*
 * Evaluates an object literal into a JsonObject by walking its linked name/value list and setting
 * one property per pair.
 */
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Scripting;
namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class ObjectLiteralElement : Element
    {
        private NameValueListElement _nameValueListElement;

        public ObjectLiteralElement(com.calitha.goldparser.Token token)
            : base(token)
        {
            _nameValueListElement = ((com.calitha.goldparser.NonterminalToken)token).Tokens[1].UserObject as NameValueListElement;
        }

        public override object Evaluate(IContext context, object input)
        {
            JsonObject jObj = new JsonObject();
            // Next() runs from the last pair in the source back to the first, so SetProperty is
            // called in reverse source order. A null list yields an empty object.
            for (NameValueListElement element = _nameValueListElement; element != null; element = element.Next())
            {
                // Names are evaluated like any other expression and then converted with ToString.
                string name = element.PropertyNameElement.Evaluate(context, input).ToString();
                object value = element.ValueElement.Evaluate(context, input);
                jObj.SetProperty(name, value);
            }
            return jObj;
        }
    }
}
