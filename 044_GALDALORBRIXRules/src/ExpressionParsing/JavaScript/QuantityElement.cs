/*
 * Builds a quantity object in the constructor from one of four grammar rules, using the scope's
 * quantity provider. A plain number with a unit is scaled directly. The three composite rules
 * extend an inner QuantityElement: they keep its Amount and join its Unit text with the new unit.
 * Each composite rule first asks the provider for a unit named by the joined text, and only
 * multiplies or divides the two values when no such unit is found.
 */
using System.Dynamic;
using System.Globalization;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Scripting;

namespace GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript
{
    /// <summary>
    /// Literal physical quantity built once when parsed, for example "5 m" or "5 m*s". Evaluate
    /// returns the same precomputed object every time.
    /// </summary>
    public class QuantityElement : Element
    {
        private object _q;
        private IScope _scope;

        public object Value { get { return _q; } }

        /// <summary>
        /// Amount can be set from outside, but setting it later leaves Value and Unit as they were
        /// computed in the constructor.
        /// </summary>
        public double Amount { get; set; }

        public string Unit { get; private set; }

        #region Constructor

        public QuantityElement(Token token, IScope scope)
            : base(token)
        {
            _scope = scope;
            var qp = scope.QuantityProvider;

            // A quantity provider is required when parsing. Without one, the literal fails at
            // parse time with a ScriptException instead of at evaluation.
            if (qp == null)
            {
                var message = string.Format("No quantity provider assigned. Unable to evaluate quantity {0}. Line {1}, column {2}",
                    Expression, LineNo, ColumnNo);
                LogUtility.Error(message);
                throw new ScriptException(message, LineNo, ColumnNo);
            }

            var nt = token as NonterminalToken;
            // The rule id selects the shape. An id not listed here leaves _q null, Unit null and
            // Amount 0, so Evaluate then returns null.
            switch (nt.Rule.Id)
            {
                case (int)JavaScriptConstants.RuleConstants.SYMBOLIC_QUANTITY:
                    {
                        var ne = nt.Tokens[0].UserObject as Element;
                        // The number token's literal text is parsed, not an evaluated value.
                        var num = ne.ComputeLiteralValue(null);

                        // The invariant culture is used so "1.5" parses the same under any locale.
                        double val = double.Parse(num, System.Globalization.CultureInfo.InvariantCulture);

                        var unit = nt.Tokens[1].UserObject as UnitConstantElement;

                        // For "5 m", this gives Scale(m, 5), with Unit "m" and Amount 5.
                        _q = qp.Scale(unit.Value, val);
                        Unit = unit.Expression;
                        Amount = val;
                    }
                    break;
                case (int)JavaScriptConstants.RuleConstants.NUM_UNIT_MULTIPLICATION:
                    {
                        var q = nt.Tokens[0].UserObject as QuantityElement;
                        var unit = nt.Tokens[1].UserObject as UnitConstantElement;

                        // compute unit
                        Unit = string.Format("{0}*{1}", q.Unit, unit.Expression);
                        // For "5 m*s", the inner quantity has Unit "m" and Amount 5, so Unit
                        // becomes "m*s" and Amount stays 5.
                        Amount = q.Amount;

                        // If the provider knows "m*s" as a unit, the value is built by scaling
                        // that unit. Otherwise the inner value is multiplied by the unit value.
                        var u = qp.FindUnit(Unit);
                        if (u != null)
                        {
                            _q = qp.Scale(u, Amount);
                        }
                        else
                        {
                            _q = qp.Multiply(q.Value, unit.Value);
                        }
                    }
                    break;
                case (int)JavaScriptConstants.RuleConstants.NUM_PAR_UNIT_MULTIPLICATION:
                    {
                        var q = nt.Tokens[0].UserObject as QuantityElement;
                        // This works like the previous case, but the unit is taken from token 2
                        // instead of token 1.
                        var unit = nt.Tokens[2].UserObject as UnitConstantElement;

                        // compute unit
                        Unit = string.Format("{0}*{1}", q.Unit, unit.Expression);
                        Amount = q.Amount;

                        var u = qp.FindUnit(Unit);
                        if (u != null)
                        {
                            _q = qp.Scale(u, Amount);
                        }
                        else
                        {
                            _q = qp.Multiply(q.Value, unit.Value);
                        }
                    }
                    break;
                case (int)JavaScriptConstants.RuleConstants.NUM_UNIT_DIVISION:
                    {
                        var q = nt.Tokens[0].UserObject as QuantityElement;
                        var unit = nt.Tokens[2].UserObject as UnitConstantElement;

                        // Division joins the units with "/". For "5 m/s", FindUnit("m/s") is tried
                        // before Divide.
                        Unit = string.Format("{0}/{1}", q.Unit, unit.Expression);
                        Amount = q.Amount;

                        var u = qp.FindUnit(Unit);
                        if (u != null)
                        {
                            _q = qp.Scale(u, Amount);
                        }
                        else
                        {
                            _q = qp.Divide(q.Value, unit.Value);
                        }
                    }
                    break;

            }
        }


        #endregion

        #region Evaluation
        public override object Evaluate(IContext context, object input)
        {
            // No context or input is read, and every call returns the same object reference.
            return _q;
        }

        #endregion
    }
}
