using GALDALOR.Nauticus.Hull.CrossSection;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// The numeric values match the "1" string check in GetIceClassRegionBorders, so Frames must
    /// stay 1.
    /// </summary>
    public enum IceClassStructureType
    {
        Plates = 0,
        Frames = 1,
        IceStringers = 2,
        WebFrames = 3,
        // names the hull geometry figures (176) use
        Polar = 4,
        NonPolar = 5,
    }

   

    public enum IceBeltRegion
    {
        /// <summary>
        /// None is -1 so that Bow can take 0, which makes default(IceBeltRegion) Bow rather than
        /// None.
        /// </summary>
        None = -1,
        Bow = 0,
        Midbody = 1,
        Stern = 2,
        ForeFoot = 3,
        UpperBow = 4,
        LowerBow = 5,
        BowIntermediateIceBelt = 6,
        BowIntermediateLower = 7,
        BowIntermediateBottom = 8,
        MidbodyLower = 9,
        MidbodyBottom = 10,
        SternIntermediateIceBelt = 11,
        SternIntermediateLower = 12,
        SternIntermediateBottom = 13,
        SternLower = 14,
        SternBottom = 15,
        BowBottom = 16,
        // The special regions of the ship data plugin's ice class data (226), numbered on.
        SpecialRegionBIC1BowAndBalticIce1AF = 17,
        SpecialRegionBIC1BowAndBalticIce1AF_LowerBow = 18,
        SpecialRegionBalticIce1AF1BC_SternBottom = 19,
        // names the hull geometry figures (176) use
        BottomStem = 20,
        BottomCives = 21,
        BottomFlat = 22,
        StemBow = 23,
        BottomStiff = 24,
    }
}
