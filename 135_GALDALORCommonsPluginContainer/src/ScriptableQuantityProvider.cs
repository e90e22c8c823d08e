/*
 * Performs arithmetic and unit lookup on quantity objects for scripts, using dynamic dispatch so
 * the operators of the runtime quantity types are applied.
 */
using GALDALOR.Brix.Scripting;
using QuantityTypes;

namespace GALDALOR.Commons.Plugin.Container
{
    public class ScriptableQuantityProvider : IScriptableQuantityProvider
    {
        public object Divide(object q1, object q2)
        {
            return (dynamic)q1 / (dynamic)q2;
        }

        public object FindUnit(string unit)
        {
            // Depends on UnitProvider.Default, which the bootstrapper sets during startup.
            return UnitProvider.Default.GetUnit(unit);
        }

        public object Multiply(object q1, object q2)
        {
            return (dynamic)q1 * (dynamic)q2;
        }

        /// <summary>
        /// Works by repeated multiplication: for n = 3, r starts as q and the loop runs for i = 1
        /// and 2, giving q*q*q.
        /// </summary>
        public object Pow(object q, int n)
        {
            dynamic r = q;
            for (int i = 1; i < n; i++)
            {
                r *= (dynamic)q;
            }
            return r;
        }

        public object Scale(object q, double f)
        {
            return f * (dynamic)q;
        }
    }
}
