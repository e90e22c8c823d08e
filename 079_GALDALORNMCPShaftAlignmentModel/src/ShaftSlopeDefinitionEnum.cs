using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Enum type for slope definition.
    /// </summary>
    public enum ShaftSlopeDefinitionEnum
    {
        /// <summary>
        /// Display text comes from the Description attribute, as for the bearing slope enum.
        /// </summary>
        [System.ComponentModel.Description("Nominal shaft slope")]
        NominalShaftSlope,
        [System.ComponentModel.Description("Tangential shaft slope")]
        TangentialShaftSlope
    };
}
