/*
 * Declares a set of read-write doubles that an implementation is both filled and read through. The
 * set has X and Z coordinates in millimetres at aft, mid and forward stations for the Uiwl and
 * Liwl lines, and X limits of parallel regions. It has four aft and four forward sub-regions, each
 * with an X position in millimetres plus Alfa and Betta values. Angles, stem rakes and bow areas
 * come in pairs for the upper and the lower waterline.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IIceClassData
    {
        double UiwlAftXInMM { get; set; }

        double UiwlAftZInMM { get; set; }

        double UiwlMidXInMM { get; set; }

        double UiwlMidZInMM { get; set; }

        double UiwlFwdXInMM { get; set; }

        double UiwlFwdZInMM { get; set; }

        /// <summary>
        /// The Liwl group repeats the Uiwl pattern: an X and Z pair in millimetres at the aft, mid
        /// and forward stations.
        /// </summary>
        double LiwlAftXInMM { get; set; }

        double LiwlAftZInMM { get; set; }

        double LiwlMidXInMM { get; set; }

        double LiwlMidZInMM { get; set; }

        double LiwlFwdXInMM { get; set; }

        double LiwlFwdZInMM { get; set; }

        double UiwlParallelAftXInMM { get; set; }

        double UiwlParallelFwdXInMM { get; set; }

        double UiwlAngle10DegrXInMM { get; set; }

        double LiwlParallelAftXInMM { get; set; }

        double LiwlParallelFwdXInMM { get; set; }

        /// <summary>
        /// Unlike the neighbouring X positions, this name carries no InMM unit suffix.
        /// </summary>
        double PolarSternRegionForwardPos { get; set; }

        /// <summary>
        /// Sub-regions come in triples of X position, Alfa and Betta, numbered 1 to 4 for aft. The
        /// forward set below repeats the same numbering.
        /// </summary>
        double XPosSubRegion1AftInMM { get; set; }

        double AlfaSubRegion1Aft { get; set; }

        double BettaSubRegion1Aft { get; set; }

        double XPosSubRegion2AftInMM { get; set; }

        double AlfaSubRegion2Aft { get; set; }

        double BettaSubRegion2Aft { get; set; }

        double XPosSubRegion3AftInMM { get; set; }

        double AlfaSubRegion3Aft { get; set; }

        double BettaSubRegion3Aft { get; set; }

        double XPosSubRegion4AftInMM { get; set; }

        double AlfaSubRegion4Aft { get; set; }

        double BettaSubRegion4Aft { get; set; }

        double XPosSubRegion1FwdInMM { get; set; }

        double AlfaSubRegion1Fwd { get; set; }

        double BettaSubRegion1Fwd { get; set; }

        double XPosSubRegion2FwdInMM { get; set; }

        double AlfaSubRegion2Fwd { get; set; }

        double BettaSubRegion2Fwd { get; set; }

        double XPosSubRegion3FwdInMM { get; set; }

        double AlfaSubRegion3Fwd { get; set; }

        double BettaSubRegion3Fwd { get; set; }

        double XPosSubRegion4FwdInMM { get; set; }

        double AlfaSubRegion4Fwd { get; set; }

        double BettaSubRegion4Fwd { get; set; }

        /// <summary>
        /// Each angle and rake here has a twin with the LowerWl suffix, as the two bow areas pair
        /// upper and lower. None of these names states a unit.
        /// </summary>
        double WaterLineAngleAtB4 { get; set; }

        double WaterLineAngleAtB4LowerWl { get; set; }

        double StemRakeAtCl { get; set; }

        double StemRakeAtClLowerWl { get; set; }

        double StemRakeAtB4 { get; set; }

        double StemRakeAtB4LowerWl { get; set; }

        double UpperIceWlBowArea { get; set; }

        double LowerIceWlBowArea { get; set; }
    }
}
