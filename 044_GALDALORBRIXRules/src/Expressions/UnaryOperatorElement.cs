/*
 * Applies logical not or arithmetic minus to the operand at child position 1. At run time it
 * checks the operand's type; when compiled it emits the IL without any checks. _Minus is protected
 * and static, so derived types can call the same run-time negation rules.
 */
using System;
using System.Reflection.Emit;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Expressions
{
    public class UnaryOperatorElement : PredicateElement
    {
        internal UnaryOperatorElement(Token token, UnaryOperator op)
            :
            base(token)
        {
            this._operator = op;
        }

        internal UnaryOperator Operator
        {
            get { return _operator; }
        }

        /// <summary>
        /// Minus delegates to _Minus. Not accepts only a boxed bool and otherwise logs and throws,
        /// so, for example, not applied to 1 fails rather than treating a nonzero value as true.
        /// </summary>
        public override object Evaluate(IContext context, object input)
        {
            object returnValue = null;

            var theToken = Token as NonterminalToken;
            var expr     = theToken.Tokens[1].UserObject as Element;
            var val      = expr.Evaluate(context, input);
            switch (this._operator)
            {
                case UnaryOperator.Minus:
                    returnValue = _Minus(val);
                    break;
                case UnaryOperator.Not:
                    if (val is bool)
                        returnValue = !((bool)val);
                    else
                    {
                        var error = $"Expression {expr.Expression} does not evaluate to a boolean";
                        LogUtility.Error(error, null, LogEventTypes.OtherEvent);
                        throw new ApplicationException(error);
                    }
                    break;
                // Only an enum value outside Not and Minus reaches this branch.
                default:
                    var message = "Unknown operator used";
                    throw new ApplicationException(message);
            }
                
            return returnValue;
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            var ilGenerator = emitter.ILGenerator;

            var theToken = Token as NonterminalToken;
            var expr = theToken.Tokens[1].UserObject as Element;
            
            expr.Compile(scope, emitter);
            // Xor with 1 flips a 0 or 1 boolean for Not; Minus emits a negation.
            if (this._operator == UnaryOperator.Minus)
                ilGenerator.Emit(OpCodes.Neg);
            else
            {
                ilGenerator.Emit(OpCodes.Ldc_I4_1);
                ilGenerator.Emit(OpCodes.Xor);
            }
        }

        /// <summary>
        /// Throws on null and on any value that is not numeric, with numeric decided by _IsNumeric
        /// and _IsIntegral from the base element.
        /// </summary>
        protected static object _Minus(object val)
        {
            if (val == null)
            {
                var message = "Null reference used in unary operation. ";
                throw new ApplicationException(message);
            }
            object returnValue = null;
            // Double, float, decimal, long and int are negated; another numeric type passes the
            // checks and returns null.
            if (_IsNumeric(val))
            {
                if (val is double)
                    returnValue = -((double)val);
                else if (val is float)
                    returnValue = -((float)val);
                else if (val is decimal)
                    returnValue = -((decimal)val);
                else if (_IsIntegral(val))
                {
                    // Any integral value that is not a long is unboxed as int.
                    if (val is long)
                        returnValue = -((long)val);
                    else
                        returnValue = -((int)val);
                }
            }
            else
            {
                var error = "Unable to negate values of type " + val.GetType().Name;
                throw new ApplicationException(error);
            }
            return returnValue;
        }

        /// <summary>
        /// Set once by the constructor and exposed read-only through the Operator property.
        /// </summary>
        private UnaryOperator _operator;
    }
}
