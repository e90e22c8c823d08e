/*
 * Negates the value of the operand at child position 1. It either evaluates the operand at run
 * time or compiles it followed by a single neg instruction.
 */
using System;
using System.Reflection;
using GALDALOR.BRIX.Rules.CodeGen;
using com.calitha.goldparser;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Unary minus. Evaluate handles double, int, long and float directly and any other type through a public
    /// static op_UnaryNegation.
    /// </summary>
    public class UnaryNegationElement : Element
    {
        public UnaryNegationElement(Token token)
            :
            base(token)
        {
        }

        public override object Evaluate(IContext context, object input)
        {
            var theToken = Token as NonterminalToken;
            object obj;

            var expr   = theToken.Tokens[1].UserObject as Element;
            obj = expr.Evaluate(context, input);
            // Primitive cases are tested before reflection is used. For example, a decimal is
            // negated through its op_UnaryNegation, while a string, which has no such operator, is
            // returned as it is.
            if (obj is double)
                obj = -((double)obj);
            else if (obj is int)
                obj = -((int)obj);
            else if (obj is long)
                obj = -((long)obj);
            else if (obj is float)
                obj = -((float)obj);
            else
            {
                var typeObj = obj.GetType();
                var methodCallInfo =
                    typeObj.GetMethod("op_UnaryNegation",
                        BindingFlags.Static | BindingFlags.Public |
                        BindingFlags.FlattenHierarchy, null,
                        new Type[] { typeObj }, null);
                if (methodCallInfo != null)
                    obj = methodCallInfo.Invoke(null, new object[] { obj });
            }
            return obj;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            var ilGenerator = emitter.ILGenerator;

            var theToken = Token as NonterminalToken;
            var expr   = theToken.Tokens[1].UserObject as Element;

            expr.Compile(scope, emitter);
            // neg pops one value and pushes one, so the emitter's stack count is left unchanged.
            // No conversion is emitted for the operand's type.
            ilGenerator.Emit(System.Reflection.Emit.OpCodes.Neg);
        }
    }
}
