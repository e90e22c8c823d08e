/*
 * Builds the list of load combinations for a forward ore hold and decides how shear force is
 * adjusted for each one. The constructor calls defaultLoadCombinations, which starts from the
 * standard set produced by standardLoadCombinations and appends extra sets depending on two flags.
 * GetShearForceAdjustments is a separate lookup that uses a combination name and a design load to
 * pick the adjustment modes.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisCompWinControlsNEO;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    [Serializable]
    internal partial class LoadCombinationForForwardOreHoldModel : LoadCombinationForOreHoldModel
    {
        /// <summary>
        /// Does not assign LoadCombinations, so the list stays at whatever the base class gives it.
        /// </summary>
        public LoadCombinationForForwardOreHoldModel()
        {
        }

        public LoadCombinationForForwardOreHoldModel(bool isEmptyHoldInAlternateCondition, bool isLoadedHoldInAlternateCondition,
                        double  scantlingDraught, double normalBallastDraught,
                        double  heavyBallastDraught, double damagedDraught,
                        double maximumEmptySeaDraught, double maximumEmptyHarbourDraught,
                        double minimumFullHarbourDraught, double mouldedBreadth)
        {
            // Clears this flag before the combination list is built from the draughts and breadth.
            IsWaterBallastTankAcrossEmptyHoldFull = false;
            LoadCombinations = defaultLoadCombinations(isEmptyHoldInAlternateCondition, isLoadedHoldInAlternateCondition,
                                scantlingDraught, heavyBallastDraught, normalBallastDraught, damagedDraught,
                                maximumEmptySeaDraught, maximumEmptyHarbourDraught, minimumFullHarbourDraught, mouldedBreadth);
        }

        /// <summary>
        /// Returns the selected load combinations for this forward ore hold.
        /// In this type of hold the required load cases are always selected, but additional alternate load combinations
        /// depend on whether another forward ore holds can be empty and whether aft ore hold can be full.
        /// </summary>
        private List<LoadCombinationForOre> defaultLoadCombinations(bool isEmptyHoldInAlternateConditino, bool isLoadedHoldInAlternateCondition,
                                                double scantlingDraught, double heavyBallastDraught, double normalBallastDraught, double damagedDraught,
                                                double maximumEmptySeaDraught, double maximumEmptyHarbourDraught,
                                                double minimumFullHarbourDraught, double mouldedBreadth)
        {
            // The standard combinations are always included, whatever the two flags are.
            List<LoadCombinationForOre> l = standardLoadCombinations(scantlingDraught, heavyBallastDraught, normalBallastDraught, damagedDraught,
                                                maximumEmptySeaDraught, maximumEmptyHarbourDraught, minimumFullHarbourDraught, mouldedBreadth);
            // Empty-hold additions are appended before full-hold additions. When both flags are
            // true, the list holds standard, then empty, then full.
            if (isEmptyHoldInAlternateConditino) l.AddRange(additionalLoadCombinationsForEmptyHold(mouldedBreadth));
            if (isLoadedHoldInAlternateCondition) l.AddRange(additionalLoadCombinationsForFullHold(mouldedBreadth));
            return l;
        }

        public override IEnumerable<ShearForceAdjustment> GetShearForceAdjustments(string loadCombinationName, DesignLoad designLoad)
        {
            // Names are matched exactly and are case-sensitive. A null name reaches the default
            // branch.
            switch (loadCombinationName)
            {
                case "LC1":
                case "LC3":
                case "LC6":
                case "LC10":
                case "LC11":
                case "LC12":
                case "LC13":
                case "LC15E":
                    // Each call returns a new one-element array.
                    return new [] { ShearForceAdjustment.OnlyIfTargetExceeded };
                case "LC2":
                    // For LC2, only a sagging moment can give MaxCalculate. A hogging moment
                    // always falls through to OnlyIfTargetExceeded.
                    if (designLoad.BendingMomentShape == HSRHogSagEnum.Sag)
                    {
                        if (designLoad.LoadCase == HSRLoadCaseEnum.HarbourFull || designLoad.LoadCase == HSRLoadCaseEnum.BALLAST_WATER_DRAUGHTS) return new[] { ShearForceAdjustment.MaxCalculate };
                    }
                    return new [] { ShearForceAdjustment.OnlyIfTargetExceeded };
                case "LC4":
                case "LC5":
                case "LC7":
                case "LC14E":
                case "LC14F":
                    // A hog moment gives MaxCalculate only with HarbourEmpty or
                    // FULL_SCANTLING_DRAUGHTS. A sag moment gives it only with HarbourFull or
                    // BALLAST_WATER_DRAUGHTS. For example, LC4 with Hog and HarbourEmpty gives
                    // MaxCalculate. LC4 with Hog and HarbourFull fails both checks and gives
                    // OnlyIfTargetExceeded.
                    if (designLoad.BendingMomentShape == HSRHogSagEnum.Hog)
                    {
                        if (designLoad.LoadCase == HSRLoadCaseEnum.HarbourEmpty || designLoad.LoadCase == HSRLoadCaseEnum.FULL_SCANTLING_DRAUGHTS) return new[] { ShearForceAdjustment.MaxCalculate };
                    }
                    if (designLoad.BendingMomentShape == HSRHogSagEnum.Sag)
                    {
                        if (designLoad.LoadCase == HSRLoadCaseEnum.HarbourFull || designLoad.LoadCase == HSRLoadCaseEnum.BALLAST_WATER_DRAUGHTS) return new[] { ShearForceAdjustment.MaxCalculate };
                    }
                    return new [] { ShearForceAdjustment.OnlyIfTargetExceeded };
                case "LC8":
                case "LC9":
                    // Both adjustments are returned in this order, aft first and then forward,
                    // whatever the design load is.
                    return new [] { ShearForceAdjustment.MaxAft, ShearForceAdjustment.MaxForward };
                default:
                    // Any combination name not listed above throws, so a new combination name
                    // needs its own case here.
                    throw new KeyNotFoundException(string.Format("Shear force adjustment for load combination {0} is not defined.", loadCombinationName));
            }
        }
    }
}
