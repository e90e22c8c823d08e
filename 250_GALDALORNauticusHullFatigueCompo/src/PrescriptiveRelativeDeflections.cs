/*
 * Stores maximum relative deflections in two dictionaries: static values keyed by load condition
 * name, dynamic values keyed by a string built from condition, case name and k. Adding an existing
 * key throws ArgumentException, and reading a missing key throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.FatigueComponent
{
    /// <summary>
    /// Structure to hold information about sub structure deflections
    /// </summary>
    public class PrescriptiveRelativeDeflections
    {
        private Dictionary<string, double> maximumStaticRelativeDeflections;
        private Dictionary<string, double> maximumDynamicRelativeDeflections;

        public PrescriptiveRelativeDeflections()
        {
            this.maximumStaticRelativeDeflections = new Dictionary<string, double>();
            this.maximumDynamicRelativeDeflections = new Dictionary<string, double>();
        }

        // STATIC LOAD 

        public void AddStaticRelativeDeflection(string loadConditionName, double deflection)
        {
            // A null condition name makes Dictionary.Add throw ArgumentNullException.
            this.maximumStaticRelativeDeflections.Add(loadConditionName, deflection);
        }

        public double GetStaticRelativeDeflection(string loadConditionName)
        {
            return this.maximumStaticRelativeDeflections[loadConditionName];
        }

        // DYNAMIC LOAD 

        public void AddDynamicRelativeDeflection(string loadConditionName, string loadCaseName, int k, double deflection)
        {
            string key = KeyForDynamicDeflection(loadConditionName, loadCaseName, k);
            // Each (condition, case, k) triple can be added only once; adding it again throws.
            this.maximumDynamicRelativeDeflections.Add(key, deflection);
        }

        public double GetDynamicRelativeDeflection(string loadConditionName, string loadCaseName, int k)
        {
            string key = KeyForDynamicDeflection(loadConditionName, loadCaseName, k);
            // Getting a value uses the same key builder, so it finds only triples stored through
            // AddDynamicRelativeDeflection.
            return  this.maximumDynamicRelativeDeflections[key];
        }

        private string KeyForDynamicDeflection(string loadConditionName, string loadCaseName, int k)
        {
            // Example: ("Full", "LC1", 3) gives "Full LC1-3". A null name formats as an empty
            // string rather than throwing.
            string key = String.Format("{0} {1}-{2}", loadConditionName, loadCaseName, k);
            return key; 
        }
    }
}
