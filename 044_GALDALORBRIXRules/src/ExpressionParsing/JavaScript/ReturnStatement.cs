/*
 * Represents a script "return" statement, with or without a value. The grammar rule of the token
 * decides whether an expression is present. Compiling emits that expression followed by ret, and
 * the literal form reproduces the source text.
 */
using System.Text;
using System.Reflection.Emit;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using System.Dynamic;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class ReturnStatement : Element
    {
        public ReturnStatement(Token token)
            : base(token)
        {
            var nt = Token as NonterminalToken;
            // Only the RETSTDL rule carries an expression, taken from the second child token; for
            // RET or any other rule, ReturnExpression stays null.
            switch (nt.Rule.Id)
            {
                case (int)JavaScriptConstants.RuleConstants.RET:
                    break;
                case (int)JavaScriptConstants.RuleConstants.RETSTDL:
                    ReturnExpression = nt.Tokens[1].UserObject as Element;
                    break;
            }
        }

        public Element ReturnExpression { get; private set; }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            if (ReturnExpression != null)
            {
                ReturnExpression.Compile(scope, emitter);
            }
            // ret follows the compiled expression, so any value it produced is what the method
            // returns.
            emitter.ILGenerator.Emit(OpCodes.Ret);
            // One stack slot is released for the returned value.
            emitter.Pop(1);
        }

        internal override void EvaluateLiteral(IContext context, ref StringBuilder input)
        {
            // A bare "return" without an expression produces only the keyword.
            if (ReturnExpression != null)
            {
                input.Append("return ");
                ReturnExpression.EvaluateLiteral(context, ref input);
            }
            else
            {
                input.Append("return");
            }
        }
    }
}
