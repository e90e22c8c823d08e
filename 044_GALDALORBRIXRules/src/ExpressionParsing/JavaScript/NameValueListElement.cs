/*
 * Builds one node of a linked list of name/value pairs from a parsed name-value-list token. Rule
 * 26 yields a single pair with no link. Rule 27 yields a pair whose link points to the list parsed
 * before it: Tokens[0] comes ahead of its own pair at Tokens[2] and Tokens[4]. Following Next()
 * from the outermost node therefore visits pairs from the last in the source back to the first.
 */
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Reflection.Emit;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class NameValueListElement : Element
    {
        public NameValueListElement(com.calitha.goldparser.Token token)
            : base(token)
        {
            const int NAMEVALUELIST_RULE1 = 26;
            const int NAMEVALUELIST_RULE2 = 27;
            com.calitha.goldparser.NonterminalToken tk = token as com.calitha.goldparser.NonterminalToken;
            switch (tk.Rule.Id)
            {
                // Child tokens at the other positions are not stored, and any rule id other than
                // these two leaves all three fields null.
                case NAMEVALUELIST_RULE1:
                    _nextElement = null;
                    _propertyNameElement = tk.Tokens[0].UserObject as Element;
                    _valueElement = tk.Tokens[2].UserObject as Element;
                    break;
                case NAMEVALUELIST_RULE2:
                    _nextElement = tk.Tokens[0].UserObject as NameValueListElement;
                    _propertyNameElement = tk.Tokens[2].UserObject as Element;
                    _valueElement = tk.Tokens[4].UserObject as Element;
                    break;
            }
        }

        public NameValueListElement Next()
        {
            return _nextElement;
        }

        public Element PropertyNameElement
        {
            get { return _propertyNameElement; }
        }

        public Element ValueElement
        {
            get { return _valueElement; }
        }

        private NameValueListElement _nextElement;
        private Element _propertyNameElement;
        private Element _valueElement;
    }
}
