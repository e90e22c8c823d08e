using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Enum type for shaft element type.
    /// </summary>
    public enum ShaftTypeEnum
    {
        /// <summary>
        /// Shaft element kinds; compare the shaft, cone, flange, spacer ring, joint and shrink fit
        /// block codes.
        /// </summary>
        Shaft,
        Cone,
        Flange,
        SpacerRing,
        Joint,
        ShrinkFit,
        Tube,
        Cyclindrical,
        Mobile
    }
}
