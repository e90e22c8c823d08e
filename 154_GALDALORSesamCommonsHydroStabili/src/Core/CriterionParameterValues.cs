using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// Holds parameter values by string key; a key holds one value.
    /// </summary>
    public class CriterionParameterValues : IParameterEvaluationContext
    {
        private readonly Dictionary<string, double> values = new Dictionary<string, double>();

        public CriterionParameterValues()
        {
        }

        public double GetParameterValue(IStabilityCriterionParameter parameter)
        {
            // A parameter given no value in this check keeps its default.
            return values.TryGetValue(parameter.Name, out var value) ? value : parameter.DefaultValue;
        }

        /// <summary>
        /// Setting a parameter again replaces its value, since one key holds one value.
        /// </summary>
        public void SetParameterValue(IStabilityCriterionParameter parameter, double value)
        {
            values[parameter.Name] = value;
        }
    }
}
