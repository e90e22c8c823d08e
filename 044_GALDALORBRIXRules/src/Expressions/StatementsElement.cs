/*
 * Compiles or builds a sequence of statements held as child 0 and an optional child 1. Compile
 * discards whatever the first part leaves on the evaluation stack before compiling the second, so
 * only the last part's values can remain; BuildCode writes the two parts with a statement
 * delimiter between them.
 */
using System.Text;

using com.calitha.goldparser;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
namespace GALDALOR.BRIX.Rules.Expressions
{
    public class StatementsElement : Element
    {
        public StatementsElement(Token token) : base(token) { }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            // The starting depth is the level the first part's leftovers are popped back to.
            int stack = emitter.StackCounter;
            Assertion.IsTrue(stack >= 0);
            NonterminalToken ntToken = Token as NonterminalToken;
            int num = ntToken.Tokens.GetLength(0);
            Assertion.IsTrue(num > 0);
            Element left = ntToken.Tokens[0].UserObject as Element;
            Element right = null;
            if (num > 1) right = ntToken.Tokens[1].UserObject as Element;
            left.Compile(scope, emitter);
            int diff = emitter.StackCounter;
            // Each pass emits one IL Pop and takes emitter.Pop's result as the new depth; for
            // example, starting at 0 with the first part leaving 1 value, exactly one Pop is
            // emitted.
            for (; diff > stack; diff = emitter.Pop(1))
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
            }
            Assertion.IsTrue(diff == stack);
            if (right != null) right.Compile(scope, emitter);

        }
        /// <summary>
        /// Like Compile, this reads child 1 only when the sequence has more than one part.
        /// </summary>
        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            NonterminalToken ntToken = Token as NonterminalToken;
            Element left = ntToken.Tokens[0].UserObject as Element;
            Element right = null;
            if (ntToken.Tokens.GetLength(0) > 1) right = ntToken.Tokens[1].UserObject as Element;
            left.BuildCode(scope, emitter, codeBuilder);
            if (right != null)
            {
                emitter.CodeGenerator.EmitStatementDelimiter(codeBuilder);
                right.BuildCode(scope, emitter, codeBuilder);
            }
        }
    }
}
