/*
 * Holds one named load combination: ship condition values, a load scenario, four loading flags and
 * the design loads it combines. IsStatic reports whether all of those loads are static.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
    public class LoadCombinationForMpv
    {
        public LoadCombinationForMpv()
        {
            // The list starts empty rather than null, so IsStatic and callers can iterate it at
            // once.
            DesignLoads = new List<DesignLoad>();
        }

        public string Name { get; set; }
        public double Draught { get; set; }
        public double MetacentricHeight { get; set; }
        public double RollRadiusOfGyration { get; set; }

        public HSRLoadScenarioEnum LoadScenario { get; set; }

        public bool CraneLoading { get; set; }
        public bool BlockLoading { get; set; }
        public bool HeavyDeckLoading { get; set; }
        public bool TweenDeckLoading { get; set; }

        public List<DesignLoad> DesignLoads { get; set; }

        public bool IsStatic()
        {
            // True only when every design load has the Static load case; an empty list also gives
            // true, because All holds when there is nothing to test.
            return DesignLoads.All(designLoad => designLoad.LoadCase == HSRLoadCaseEnum.Static);
        }
    }
}
