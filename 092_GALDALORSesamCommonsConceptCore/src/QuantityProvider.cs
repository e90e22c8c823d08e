/*
 * Gives scripts arithmetic on quantity objects by dispatching each operator dynamically at
 * runtime, so the operands' runtime types supply the operators.
 */
using System.ComponentModel.Composition;
using GALDALOR.Brix.Scripting;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class QuantityProvider : IScriptableQuantityProvider
    {
        public object Divide(object q1, object q2)
        {
            return (dynamic)q1 / (dynamic)q2;
        }

        public object FindUnit(string unit)
        {
            return UnitProvider.Default.GetUnit(unit);
        }

        public object Multiply(object q1, object q2)
        {
            return (dynamic)q1 * (dynamic)q2;
        }

        /// <summary>
        /// Uses repeated multiplication, so n = 3 gives x*x*x, while any n below 2, including zero
        /// or negative, returns q itself.
        /// </summary>
        public object Pow(object q, int n)
        {
            dynamic x = q;
            dynamic res = x;
            for (int i = 1; i < n; i++)
            {
                res *= x;
            }
            return res;
        }

        public object Scale(object q, double f)
        {
            return f * (dynamic)q;
        }
    }
}
