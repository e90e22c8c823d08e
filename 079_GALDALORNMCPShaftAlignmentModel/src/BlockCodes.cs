/*
 * Holds string codes, one public constant per block kind, covering operating conditions, shafts,
 * flanges, supports, jacks, materials, bearings, masses, propellers, loads, joints and shrink
 * fits. Every code is a whole number followed by a period and a space. No two constants share a
 * value, so each code maps to exactly one block kind.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Because these are public const fields, their values are copied into each assembly that reads
    /// them at compile time, so changing a code means rebuilding those callers too. The struct
    /// holds no instance data.
    /// </summary>
    public struct BlockCodes
    {
        public const string OperatingCondition = "1001. ";
        public const string OperatingConditionMainDynamic = "1002. ";
        public const string WhirlingAndAxialVibrationAnalysis = "1003. ";
        public const string Shaft = "2. ";
        public const string ShaftConical = "5. ";
        public const string Flange = "4. ";
        public const string Spacerring = "40. ";
        public const string GapAndSag = "41. ";
        public const string TemporarySupport = "200. ";
        public const string JackOnShaft = "202. ";
        public const string JackOnFlange = "44. ";
        public const string MaterialProperties = "50. ";
        public const string MaterialBuoyancyInWater = "51. ";
        public const string MaterialBuoyancyInOil = "52. ";
        public const string MaterialWeightLess = "53. ";
        /// <summary>
        /// The trailing period and space keep codes apart under prefix matching: "3. " is not a
        /// prefix of "30. ", "300. " or "312. ", though a bare "3" would be.
        /// </summary>
        public const string Bearing = "3. ";
        public const string BearingDoubleSlopeInSternTube = "30. ";
        public const string BearingOffsetVertical = "300. ";
        public const string BearingOffsetHorizontal = "31. ";
        public const string BearingOilfilmStiffness = "309. ";
        public const string BearingStructuralStiffness = "302. ";
        public const string BearingOffsetBand = "303. ";
        public const string BearingTilt = "304. ";
        public const string BearingLine = "305. ";
        public const string BearingAdjustableOffset = "306. ";
        public const string BearingOilfilmViscosity = "307. ";
        public const string BearingNominalPressure = "308. ";
        public const string BearingThermalExpansionVertical = "301. ";
        public const string BearingThermalExpansionHorizontal = "32. ";
        public const string BearingPeakPressure = "33. ";
        public const string BearingAxialStiffness = "312. ";
        public const string ConcentratedMass = "1. ";
        public const string Propeller = "10. ";
        public const string PropellerInWater = "11. ";
        public const string PropellerCentreOfGravity = "12. ";
        public const string PropellerEntrainedWater = "13. ";
        public const string PropellerThrustMoment = "14. ";
        public const string ExternalLoadInVertical = "100. ";
        public const string ExternalLoadInHorizontal = "120. ";
        public const string DistributedLoadVertical = "206. ";
        public const string DistributedLoadHorizontal = "205. ";
        public const string Joint = "6. ";
        public const string AxialStiffness = "60. ";
        public const string ShrinkFit = "7. ";
        public const string OpenShrinkFit = "71. ";
    }
}
