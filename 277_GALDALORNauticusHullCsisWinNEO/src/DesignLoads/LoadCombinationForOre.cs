/*
 * Holds one named load combination with ship condition values, a compartment load-type pattern, a
 * scenario, a loading type and its design loads. It also flags whether hatch cover reaction forces
 * apply, and IsStatic reports whether all loads are static.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
    public class LoadCombinationForOre
    {
        public LoadCombinationForOre()
        {
            DesignLoads = new List<DesignLoad>();
            // Hatch cover reaction forces start as not applicable; callers must switch the flag on
            // explicitly.
            AreHatchCoverReactionForcesApplicable = false;
        }

        public string Name { get; set; }
        public double Draught { get; set; }
        public double MetacentricHeight { get; set; }
        public double RollRadiusOfGyration { get; set; }

        public Pattern<CompLoadTypeEnum> Pattern { get; set; }

        public List<DesignLoad> DesignLoads { get; set; }

        public bool AreHatchCoverReactionForcesApplicable { get; set; }
        public HSRLoadScenarioEnum LoadScenario { get; set; }
        public LoadingTypeEnum LoadingType { get; set; }

        public bool IsStatic()
        {
            // True only when every design load is Static; an empty list also returns true.
            return DesignLoads.All(designLoad => designLoad.LoadCase == HSRLoadCaseEnum.Static);
        }
    }
}
