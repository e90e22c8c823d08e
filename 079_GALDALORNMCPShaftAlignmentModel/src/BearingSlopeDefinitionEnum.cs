/*
 * Chooses between an undeformed and a deformed bearing slope, and each member carries its readable
 * text in a Description attribute.
 */
using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Enum type for slope definition.
    /// </summary>
    public enum BearingSlopeDefinitionEnum
    {
        [System.ComponentModel.Description("Undeformed bearing slope")]
        UndeformedBearingSlope,
        [System.ComponentModel.Description("Deformed bearing slope")]
        DeformedBearingSlope
    };
}
