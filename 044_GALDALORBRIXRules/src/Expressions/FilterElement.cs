/*
 * Wraps a filter clause. Compiling it, or building code for it, just forwards to the expression
 * held in child 1, so the filter's value is whatever that expression leaves on the stack or writes
 * as text.
 */
using System.Text;

using com.calitha.goldparser;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
namespace GALDALOR.BRIX.Rules.Expressions
{
    public class FilterElement : Element
    {
        public FilterElement(NonterminalToken token)
            : base(token) { }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            // Child 0 of the token is not emitted; only child 1 carries the filter expression.
            NonterminalToken ntToken = Token as NonterminalToken;
            Element expr = ntToken.Tokens[1].UserObject as Element;
            expr.Compile(scope, emitter);
        }
        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            Element expr = ntToken.Tokens[1].UserObject as Element;
            expr.BuildCode(scope, emitter, codeBuilder);
        }

    }
}
