/*
 * Describes a named numeric parameter with a starting value and a minimum and maximum, and is
 * marked serializable.
 */
using System;

namespace GALDALOR.ShipRules.Common
{
    // Parameter
    [Serializable]
    public class TaskParameter
    {
        public TaskParameter()
        { }

        /// <summary>
        /// Stores the arguments exactly as given, with no check that minValue ≤ startValue ≤
        /// maxValue.
        /// </summary>
        public TaskParameter(string name, double startValue, double minValue, double maxValue)
        {
            Name = name;
            StartValue = startValue;
            MinValue = minValue;
            MaxValue = maxValue;
        }

        public string Name { get; set; }
        public double StartValue { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
    }
}
