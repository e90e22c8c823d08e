/*
 * Forwards source-text generation for a single statement to the element in child 0, adding no
 * delimiter or wrapping itself; StatementsElement places the delimiters between statements.
 */
using System.Text;

using com.calitha.goldparser;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Expressions
{
    public class StatementElement : Element
    {
        public StatementElement(Token token) : base(token) { }
        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            Element stmt = ntToken.Tokens[0].UserObject as Element;
            stmt.BuildCode(scope, emitter, codeBuilder);
        }
    } // class StatementElement
} // namespace GALDALOR.BRIX.Rules.Expressions
