using System;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Enum type for element type.
    /// </summary>
    public enum ElementType
    {
        /// <summary>
        /// Members are lower case, unlike the other enums, so any text compared against their names
        /// must match that case.
        /// </summary>
        bearing,
        propeller,
        Bearing,
        Propeller
    }
}
