/*
 * Wraps a ValueRecord as a fixed snapshot: the constructor copies its name, value and criterion
 * once, and private setters stop later changes from outside.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    public class ComputedValue
    {
        private string label;
        private object value;
        private string criterion;

        /// <summary>
        /// The record's properties are read with no null check, so a null record throws here.
        /// </summary>
        public ComputedValue(ValueRecord value)
        {
            Name = value.Name;
            Value = value.Value;
            Criterion = value.Criterion;
        }


        public string Name
        {
            get { return label; }
            private set { label = value; }
        }

        /// <summary>
        /// Number of relevant format
        /// </summary>
        [TryFormatNumber]
        public object Value
        {
            get { return value; }
            private set { this.value = value; }
        }

        public string Criterion
        {
            get { return criterion; }
            private set { criterion = value; }
        }
    }
}
