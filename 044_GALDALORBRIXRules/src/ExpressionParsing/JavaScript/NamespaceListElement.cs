/*
 * Records the text of a namespace name, taken from the first child of a parsed token, together
 * with the scope it was parsed in.
 */
using GALDALOR.BRIX.Rules.Runtime;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class NamespaceListElement : Element
    {
        public string Namespace{get; private set;}
        
        private IScope _scope;

        public NamespaceListElement(com.calitha.goldparser.Token token, IScope scope)
            : base(token)
        {
            _scope = scope;
            com.calitha.goldparser.NonterminalToken tk = token as com.calitha.goldparser.NonterminalToken;
            // Namespace holds the child's expression text as written, not a resolved namespace.
            this.Namespace = ((Element)tk.Tokens[0].UserObject).Expression;
        }
    }
}
