/*
 * Applies a unary plus or minus to a single operand element. The constructor picks the operand and
 * a negate flag from the rule id. Evaluate either passes the operand's value through or negates it
 * at run time. Compile checks the operand's static type before it emits any code, and both
 * Evaluate and Compile reject non-numeric operands with InvalidOperationException.
 */
using System;
using System.Reflection.Emit;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    public class SignedExpression : Element
    {
        /// <summary>
        /// True only for the NEG rule. Unary plus and every other rule leave the value unchanged.
        /// </summary>
        private bool _negateValue;
        private Element _valueExpression;

        #region Constructor

        public SignedExpression(Token token)
            : base(token)
        {
            NonterminalToken nt = token as NonterminalToken;
            int id = nt.Rule.Id;
            // Rules other than NEG take the operand from sub-element 0 and pass it through
            // unchanged.
            switch (id)
            {
                case (int)JavaScriptConstants.RuleConstants.NEG: // Unary minus
                    _negateValue = true;
                    // For unary minus, the operand is sub-element 1, which follows the sign token.
                    _valueExpression = GetSubElement(1);

                    break;
                case (int)JavaScriptConstants.RuleConstants.POS: // unary plus's don't have any effect
                default:
                    _negateValue = false;
                    _valueExpression = GetSubElement(0);
                    break;
            }
        }

        #endregion

        public override object Evaluate(IContext context, object input)
        {
            if (_negateValue)
            {
                object value = _valueExpression.Evaluate(context, input);
                // Only numeric operands can be negated. Null and non-numeric values throw
                // InvalidOperationException.
                if (_IsNumeric(value))
                {
                    return NegateNumericValue(value);
                }
                else
                {
                    string message = string.Format("Unable to negate non-numeric type {0} returned from expression {1}",
                        value == null ? "null" : value.GetType().Name, _valueExpression.Expression);
                    LogUtility.Error(message);
                    throw new InvalidOperationException(message);
                }
            }
            else
            {
                // Unary plus returns the operand's value as it is, with no numeric check at run
                // time. Compile does check the type for unary plus.
                return _valueExpression.Evaluate(context, input);
            }
        }

        public override void Compile(IScope scope, IEmitter emitter)
        {
            // The operand type must be known and numeric at compile time, even for unary plus,
            // before the Neg opcode is emitted.
            Type t = _valueExpression.ComputeType(scope, null);
            // ComputeType returns null when it cannot resolve a name, for example an unknown
            // PrimaryExpression, and that case also goes to the error branch.
            if (t != null && _IsNumericType(t))
            {
                base.Compile(scope, emitter);

                if (_negateValue)
                {
                    // Neg is emitted after base.Compile, so it acts on the value left on top of
                    // the stack. It leaves the stack depth unchanged, so no Push or Pop is
                    // recorded here.
                    emitter.ILGenerator.Emit(OpCodes.Neg);
                }
            }
            else
            {
                // The message speaks of negation even when the rule is unary plus.
                string message = string.Format("Unable to negate non-numeric type {0} returned from expression {1}",
                    t == null ? "null" : t.Name, _valueExpression.Expression);
                LogUtility.Error(message);
                throw new InvalidOperationException(message);
            }
        }
    }
}
