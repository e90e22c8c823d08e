/*
 * Orders load case names by their position in a fixed list. Compound keys are compared by their
 * load case column first and by one other key after that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers
{
    public class LoadCaseComparer : IComparer<string>, IComparer<CompoundKey>
    {
        /// <summary>
        /// Each name maps to its list index, so "HSM" (1) sorts before "FSM" (6). A name missing
        /// from the list throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, int> LoadCaseOrder = new string[]
        {
            "Static",
            "HSM", "HSM_1","HSM_2",
            "HSA_1", "HSA_2",
            "FSM", "FSM_1", "FSM_2", 
            "BSRP","BSR_1P", "BSR_2P",
            "BSRS", "BSR_1S", "BSR_2S",
            "BSPP", "BSP_1P", "BSP_2P",
            "BSPS", "BSP_1S", "BSP_2S",
            "OSTP", "OST_1P", "OST_2P",
            "OSTS", "OST_1S", "OST_2S",
            "OSA_1P", "OSA_2P",
            "OSA_1S", "OSA_2S"
        }.Select((s, i) => new KeyValuePair<string, int>(s,i)).ToDictionary(c => c.Key, c => c.Value);

        private readonly int _loadCaseIndex;
        /// <summary>
        /// A negative index counts from the end of the keys. The default of -1 selects the last
        /// key.
        /// </summary>
        public LoadCaseComparer(int loadCaseIndex = -1)
        {
            _loadCaseIndex = loadCaseIndex;
        }

        public int Compare(string firstLoadCase, string secondLoadCase)
        {
            return LoadCaseOrder[firstLoadCase].CompareTo(LoadCaseOrder[secondLoadCase]);
        }

        public int Compare(CompoundKey compoundKey1, CompoundKey compoundKey2)
        {
            // Zip pairs the keys position by position and stops at the shorter of the two key
            // lists.
            var keys = compoundKey1.Keys.Zip(compoundKey2.Keys, (key1, key2) => new Tuple<string, string>(key1, key2)).ToArray();

            // Compare load cases first. If no load case column is present in keys then we will assume that all
            // records belong to the same load case
            var loadCaseIndex = _loadCaseIndex >= 0 ? _loadCaseIndex : keys.Length + _loadCaseIndex;
            // Example: with three keys and index -1, the load case is taken from position 3 + (-1)
            // = 2.
            var loadCaseTuple = keys[loadCaseIndex];
            var loadCaseComparison = Compare(loadCaseTuple.Item1, loadCaseTuple.Item2);

            // With a single key, or with different load cases, the load case order decides alone.
            if (keys.Length == 1 || loadCaseComparison != 0) return loadCaseComparison;

            // Compare the rest of the keys using regular string comparisons
            var restOfTheKeys = keys.Where((_, i) => i != loadCaseIndex).First();
            return string.Compare(restOfTheKeys.Item1, restOfTheKeys.Item2, StringComparison.Ordinal);
        }
    }
}
