/*
 * Supplies the factor that turns a value in a named OCX unit into SI, taken from a fixed table
 * that is built once per converter.
 */
using System.Collections.Generic;

namespace OcxReader.OcxSchemaReader.Tools
{
    public class OcxToSiUnitConverter
    {
        /// <summary>
        /// Constructs converter with standard converter values
        /// </summary>
        public OcxToSiUnitConverter()
        {
            ToSiMultipliers = GetMultipliers();
        }

        private Dictionary<string, double> ToSiMultipliers { get; }

        /// <summary>
        /// Lookup is by exact key, so a unit missing from the table, or spelled differently,
        /// returns 1 and the value is left unscaled. For example "foot" returns 0.3048, which turns
        /// 10 into 3.048.
        /// </summary>
        public double ToSiMultiplier(string unit)
        {
            // ReSharper disable once InconsistentNaming
            return ToSiMultipliers.TryGetValue(unit, out var siMultiplier) ? siMultiplier : 1;
        }

        private static Dictionary<string, double> GetMultipliers()
        {
            return new Dictionary<string, double>
            {
                {"gram", 1e-3},
                {"arc_degree", 0.017453292519943295},
                {"nautical_mile", 1852},
                {"knot", 0.514444 },
                {"inch", 0.0254 },
                {"foot", 0.3048 },
                {"yard", 0.9144 },
                {"mile", 1609.34 }
            };
        }
    }
}
