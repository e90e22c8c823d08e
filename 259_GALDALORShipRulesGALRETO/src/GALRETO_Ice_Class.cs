/*
 * Defines the ice-belt regions a hull point can be assigned to, with None at -1 meaning no region,
 * and the structure kinds (plates, frames, ice stringers, web frames) that ice-class checks
 * address.
 */
namespace GALDALOR.ShipRules.GALRETO
{
    public enum IceBeltRegion
    {
        /// <summary>
        /// -1 lies outside the 0-based region numbering, so it never collides with a real region.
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
    }

    public enum IceClassStructureType
    {
        Plates,
        Frames,
        IceStringers,
        WebFrames
    }
}
