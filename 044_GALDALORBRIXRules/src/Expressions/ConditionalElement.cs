using System;

using com.calitha.goldparser;
using System.Reflection.Emit;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Covers both the question-mark form and the if-then-else form. In every grammar rule the
    /// condition is at token 2, the then-branch at token 4 and the optional else-branch at token 6.
    /// For an unknown rule, all three stay null.
    /// </summary>
    public class ConditionalElement : Element
    {
        private Element _conditionElement = null;
        private Element _thenElement = null;
        private Element _elseElement = null;

        public ConditionalElement(NonterminalToken token) : base(token) 
        {
            switch(token.Rule.Id)
            {
                case (int)GrammarConstants.RULE_MATH_COND_QUEST:
                    this._conditionElement = token.Tokens[2].UserObject as Element;
                    this._thenElement = token.Tokens[4].UserObject as Element;
                    break;
                case (int)GrammarConstants.RULE_MATH_COND_QUEST_COLON:
                    this._conditionElement = token.Tokens[2].UserObject as Element;
                    this._thenElement = token.Tokens[4].UserObject as Element;
                    this._elseElement = token.Tokens[6].UserObject as Element;
                    break;
                case (int)GrammarConstants.RULE_MATH_COND_IF_THEN_ELSE:
                    this._conditionElement = token.Tokens[2].UserObject as Element;
                    this._thenElement = token.Tokens[4].UserObject as Element;
                    this._elseElement = token.Tokens[6].UserObject as Element;
                    break;
                default:
                    break;
            }
        }

        /// <summary>For a grammar whose rule holds the condition and branches at other token indices.</summary>
        public ConditionalElement(NonterminalToken token, int condition, int then, int otherwise) : base(token)
        {
            this._conditionElement = token.Tokens[condition].UserObject as Element;
            this._thenElement = token.Tokens[then].UserObject as Element;
            this._elseElement = token.Tokens[otherwise].UserObject as Element;
        }

        public override System.Object Evaluate(IContext context, object input) 
        {
            // When there is no else-branch and the condition is false, the input is returned
            // unchanged.
            object val = input;
            // The condition must evaluate to a boxed bool. Any other value makes the cast throw.
            bool bCond = (bool)_conditionElement.Evaluate(context, input);
            if(bCond == true)
            {
                val = _thenElement.Evaluate(context, input);
            }
            else if(_elseElement != null)
            {
                val = _elseElement.Evaluate(context, input);
            }
            return val;
        }
        public override void Compile(IScope scope, IEmitter emitter)
        {
            ILGenerator il = emitter.ILGenerator;
            Label _else = il.DefineLabel();
            Label _end = il.DefineLabel();
            _conditionElement.Compile(scope, emitter);
            il.Emit(OpCodes.Brfalse, _else);
            // Brfalse pops the condition value off the stack.
            emitter.Pop(1);
            int stack = emitter.StackCounter;
            _thenElement.Compile(scope, emitter);
            il.Emit(OpCodes.Br, _end);
            il.MarkLabel(_else);
            // The else-branch starts from the stack as it was before the then-branch, so what the
            // then-branch left is counted once.
            if(_elseElement != null) { emitter.Pop(emitter.StackCounter - stack); _elseElement.Compile(scope, emitter); }
            // Without an else-branch a false condition gives Evaluate's input unchanged, null at the
            // top of an expression: a fresh local of the then-branch's type loads its default in
            // its place, so both branches leave the same values.
            else if(emitter.StackCounter > stack) il.Emit(OpCodes.Ldloc, il.DeclareLocal(_thenElement.ComputeType(scope, null)));
            il.MarkLabel(_end);
        }
    }
}
