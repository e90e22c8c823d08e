/*
 * An if statement with an optional else branch that can either be evaluated directly or compiled
 * to IL. Evaluate converts the condition's result to bool and evaluates one branch. Compile emits
 * a conditional jump and pops every value left on the stack after each branch, so both paths meet
 * with an empty stack.
 */
using System;
using System.Text;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;
using System.Reflection.Emit;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class IfStatement : Element
    {
        public IfStatement(Token token)
            : base(token)
        {
            NonterminalToken nt = this.Token as NonterminalToken;
            this.Condition = nt.Tokens[2].UserObject as Element;
            this.Then = nt.Tokens[4].UserObject as Element;

            // Only IFSTATEMENT2 has an else branch, at token 6; for any other rule Else stays
            // null.
            switch (nt.Rule.Id)
            {
                case (int)Production.IFSTATEMENT2:
                    this.Else = nt.Tokens[6].UserObject as Element;
                    break;
            }
        }

        public Element Condition { get; internal set; }

        public Element Then { get; internal set; }

        public Element Else { get; internal set; }

        public override void BuildCode(IScope scope, IEmitter emitter, StringBuilder codeBuilder)
        {
            // When SkipEvaluation is set, no code at all is generated for the statement.
            if (!this.SkipEvaluation)
            {
                base.BuildCode(scope, emitter, codeBuilder);
            }
        }

        public override object Evaluate(IContext context, object input)
        {        
            object result = null;

            NonterminalToken nt = this.Token as NonterminalToken;
            Element condition = this.Condition = nt.Tokens[2].UserObject as Element;
            Element then = this.Then = nt.Tokens[4].UserObject as Element;

            result = condition.Evaluate(context, input);
            // Convert.ToBoolean turns null into false and throws for values it cannot convert,
            // such as the string yes.
            bool bResult = Convert.ToBoolean(result);

            if (bResult)
            {
                result = then.Evaluate(context, input);
            }
            else
            {
                // Without an else branch, the condition's own value is returned: for if (x > 1)
                // with x = 0, the result is false.
                switch (nt.Rule.Id)
                {
                    case (int)Production.IFSTATEMENT2:
                        result = this.Else.Evaluate(context, input);
                        break;
                    default:
                        break;
                }
            }

            return result;
        }
    
        public override void Compile(IScope scope, IEmitter emitter)
        {
            ILGenerator gen = emitter.ILGenerator;
            Label labelFalse = gen.DefineLabel();
            Label labelEnd = gen.DefineLabel();

            this.Condition.Compile(scope, emitter);
            gen.Emit(OpCodes.Brfalse, labelFalse);
            // Brfalse consumes the condition value, so the emitter's counter is lowered by one to
            // match.
            emitter.Pop(1);

            //Then
            this.Then.Compile(scope, emitter);
            //pop off everything on the stack
            while (emitter.StackCounter > 0)
            {
                emitter.ILGenerator.Emit(OpCodes.Pop);
                emitter.Pop(1);
            }

            // Both paths must reach labelEnd with the same stack depth, which is why each branch
            // pops until the counter reaches zero.
            gen.Emit(OpCodes.Br, labelEnd);

            //Else
            gen.MarkLabel(labelFalse);
            if (this.Else != null)
            {
                this.Else.Compile(scope, emitter);
                //pop off everything on the stack
                while (emitter.StackCounter > 0)
                {
                    emitter.ILGenerator.Emit(OpCodes.Pop);
                    emitter.Pop(1);
                }
            }

            gen.MarkLabel(labelEnd);
        }
    }
}
