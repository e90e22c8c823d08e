/*
 * Holds the per-hold settings for ore-hold load combinations and turns their labels into rule
 * choices. It maps a ShearForceAdjustment to whether a hull-girder shear force correction applies
 * and at which bulkhead. It also decides by exact, case-sensitive name whether a load combination
 * counts for the BC liquefaction notation in a given cargo region. Subclasses supply the shear
 * force adjustments for each combination and design load.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    [System.Serializable]
    public abstract class LoadCombinationForOreHoldModel : LoadCombinationModel
    {
        public bool IsWaterBallastTankAcrossEmptyHoldFull { get; set; }
        /// <summary>
        /// Not created by the constructor, so it stays null until something assigns it.
        /// </summary>
        public List<LoadCombinationForOre> LoadCombinations { get; set; }
        public List<HatchCoverReactionForce> HatchCoverReactionForces { get; set; }
        /// <summary>
        /// Each subclass says which adjustments apply to a named load combination under one design
        /// load. Callers then feed each result to ShearForceCorrection and
        /// TargeShearForceCorrectionBulkhead.
        /// </summary>
        public abstract IEnumerable<ShearForceAdjustment> GetShearForceAdjustments(string loadCombinationName, DesignLoad designLoad);
        public double DensityForBcLiqCat1Loads { get; set; }
        public double DensityForBcLiqCat2Loads { get; set; }

        protected LoadCombinationForOreHoldModel()
        {
            // Only this list is created here, so a new model starts with no reaction forces rather
            // than null.
            HatchCoverReactionForces = new List<HatchCoverReactionForce>();
        }

        /// <summary>
        /// The three Max values all give Yes, and OnlyIfTargetExceeded passes through under the
        /// same name. Any other value falls out of the switch to No.
        /// </summary>
        public HSRShearForceCorrectionEnum ShearForceCorrection(ShearForceAdjustment shearForceAdjustment)
        {
            switch (shearForceAdjustment)
            {
                case ShearForceAdjustment.MaxAft:
                case ShearForceAdjustment.MaxCalculate:
                case ShearForceAdjustment.MaxForward:
                    return HSRShearForceCorrectionEnum.Yes;
                case ShearForceAdjustment.OnlyIfTargetExceeded:
                    return HSRShearForceCorrectionEnum.OnlyIfTargetExceeded;
            }
            return HSRShearForceCorrectionEnum.No;
        }

        /// <summary>
        /// Works alongside ShearForceCorrection. For example, MaxForward gives Yes there and
        /// Forward here. OnlyIfTargetExceeded gives Undefined here, because no bulkhead is named
        /// for it.
        /// </summary>
        public TargetSFBulkheadEnum TargeShearForceCorrectionBulkhead(ShearForceAdjustment shearForceAdjustment)
        {
            switch (shearForceAdjustment)
            {
                case ShearForceAdjustment.MaxAft:
                    return TargetSFBulkheadEnum.Aft;
                case ShearForceAdjustment.MaxForward:
                    return TargetSFBulkheadEnum.Forward;
                case ShearForceAdjustment.MaxCalculate:
                    return TargetSFBulkheadEnum.Calculate;
                default:
                    return TargetSFBulkheadEnum.Undefined;
            }
        }

        /// <summary>
        /// The aftmost and foremost holds each have their own list, and every other region uses the
        /// list below. For example, "LC11" is relevant in a middle or aftmost hold but not in the
        /// foremost. "LC14E" counts only in the foremost hold, and "LC1a" only in the aftmost.
        /// </summary>
        public bool IsLoadCombinationRlevantForBcLicNotation(string loadCombinationName, CargoRegionEnum cargoRegion)
        {
            switch (cargoRegion)
            {
                case CargoRegionEnum.AftmostCargoHold:
                    return IsLoadCombinationRlevantForBcLicNotationForAftMostHold(loadCombinationName);
                case CargoRegionEnum.ForemostCargoHold:
                    return IsLoadCombinationRlevantForBcLicNotationForForeMostHold(loadCombinationName);
                default:
                    switch (loadCombinationName)
                    {
                        case "LC1":
                        case "LC2":
                        case "LC8":
                        case "LC9":
                        case "LC10":
                        case "LC11":
                        case "LC12":
                        case "LC13":
                        case "LC15E":
                        case "LC15F":
                        case "LC16E":
                            return true;
                        default:
                            return false;
                    }

            }
        }



        private bool IsLoadCombinationRlevantForBcLicNotationForForeMostHold(string loadCombinationName)
        {
            switch (loadCombinationName)
            {
                case "LC1":
                case "LC2":
                case "LC8":
                case "LC9":
                case "LC10":
                case "LC14E":
                case "LC14F":
                case "LC15E":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Takes the split "a" and "b" variants of LC1 and LC2 instead of plain "LC1" and "LC2", so
        /// a plain "LC1" returns false for this hold.
        /// </summary>
        private bool IsLoadCombinationRlevantForBcLicNotationForAftMostHold(string loadCombinationName)
        {
            switch (loadCombinationName)
            {
                case "LC1a":
                case "LC2a":
                case "LC1b":
                case "LC2b":
                case "LC10":
                case "LC11":
                case "LC8":
                case "LC9":
                case "LC15E":
                case "LC15F":
                case "LC16E":
                    return true;
                default:
                    return false;
            }
        }
    }
}
