using GALDALOR.Brix.Units;

namespace GALDALOR.Brix.Scripting.Units
{
    /// <summary>
    /// Unit arithmetic for scripts over the Brix quantities: units are looked up by name, and the
    /// quantities' own operators give the result and its unit.
    /// </summary>
    public class ScriptableQuantityProvider : IScriptableQuantityProvider
    {
        public object FindUnit(string unit)
        {
            return UnitLookupCache.FindUnit(unit);
        }

        public object Scale(object q, double f)
        {
            return f * (Quantity)q;
        }

        public object Multiply(object q1, object q2)
        {
            return (Quantity)q1 * (Quantity)q2;
        }

        public object Divide(object q1, object q2)
        {
            return (Quantity)q1 / (Quantity)q2;
        }

        /// <summary>
        /// Repeated multiplication: n = 3 gives q * q * q; n below 2 gives q.
        /// </summary>
        public object Pow(object q, int n)
        {
            var result = (Quantity)q;
            for (int i = 1; i < n; i++)
            {
                result = result * (Quantity)q;
            }
            return result;
        }
    }
}
