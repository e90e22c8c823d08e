/*
 * Holds one named tank load combination: ship condition values, load-type patterns for cargo,
 * ballast, fuel oil and surrounding spaces, and its design loads.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads
{
    public class LoadCombinationForTank
    {
        public LoadCombinationForTank()
        {
            // Only the design load list is created here; the pattern arrays stay null until set.
            DesignLoads = new List<DesignLoad>();
        }

        public string Name { get; set; }
        public double Draught { get; set; }
        public double MetacentricHeight { get; set; }
        public double RollRadiusOfGyration { get; set; }

        /// <summary>
        /// The cargo pattern is an array of arrays, unlike the single-array patterns below.
        /// </summary>
        public CompLoadTypeEnum[][] CargoPattern { get; set; }
        public CompLoadTypeEnum[] BallastPattern { get; set; }
        public CompLoadTypeEnum[] FuelOilPattern { get; set; }
        public CompLoadTypeEnum[] SpaceAroundPattern { get; set; }

        public List<DesignLoad> DesignLoads { get; set; }
    }
}
