/*
 * Exposes a filtered, ordered view of the inherited DataDict rows as the design-load list.
 */
using GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.Model;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.RudderCalculationsPlugin.ViewModels
{
    internal class AnalysesDesignLoadsViewModel : DataDictViewModel
    {
        public string Name { get { return "DesignLoads"; } }

        /// <summary>
        /// Keeps rows whose ITM_ORD parses to an integer below 9999, then sorts by group and by
        /// ITM_ORD as text, so "10" precedes "9".
        /// </summary>
        public IEnumerable<RudderDataModelDataDict> DesignLoads => DataDict
            .Where(item => !string.IsNullOrEmpty(item.ITM_ORD) && int.TryParse(item.ITM_ORD, out int x) && x < 9999)
            .OrderBy(item => item.ITM_GRP)
            .ThenBy(item => item.ITM_ORD).ToList();
    }
}
