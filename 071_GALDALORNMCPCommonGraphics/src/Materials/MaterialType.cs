/*
 * Lists material kinds for shaft-line elements, including with-mass, open, in-water and in-oil
 * variants.
 */
namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public enum MaterialType
    {
        /// <summary>
        /// Values run from 0 in declaration order, so inserting a member renumbers all that follow.
        /// </summary>
        Shaft,
        ShaftWithMass,
        Bearing,
        BearingGroup,
        BearingReaction,
        Flange,
        FlangeWithMass,
        FlangeOpen,
        Joint,
        SpacerRing,
        ShrinkFit,
        Propeller,
        VerticalLoad,
        HorizontalLoad,
        DistributedLoad,
        VerticalBendingMoment,
        HorizontalBendingMoment,
        JackBottom,
        JackTop,
        SupportBottom,
        SupportTop,
        MeasureLine,
        ShrinkFitOpen,
        InWater,
        InOil,
        ShaftGenerator,
        HorizontalPointLoad,
        VerticalPointLoad
    }
}
