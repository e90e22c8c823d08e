namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    using System;

    /// <summary>
    /// Describe a material side.
    /// </summary>
    public enum EnumMaterialSides2D
    {
        /// <summary>Centre made curve.</summary>
        Centre = 0,

        /// <summary>Left side made curve.</summary>
        MouldedLeft = 1,

        /// <summary>Right side made curve.</summary>
        MouldedRight = 2,
        // names the hull geometry figures (176) use
        Port = 3,
        Starboard = 4,
    }

    /// <summary>
    /// Helpers for material sides.
    /// </summary>
    public static class EnumMaterialSides2DExtensions
    {
        /// <summary>
        /// Flip material side (left/right)
        /// </summary>
        /// <param name="materialSide">The material side to flip</param>
        /// <returns></returns>
        public static EnumMaterialSides2D Flip(this EnumMaterialSides2D materialSide)
        {
            // Flip is its own inverse: Centre stays Centre and the two moulded sides swap.
            switch (materialSide)
            {
                case EnumMaterialSides2D.Centre:
                    return EnumMaterialSides2D.Centre;

                case EnumMaterialSides2D.MouldedLeft:
                    return EnumMaterialSides2D.MouldedRight;

                case EnumMaterialSides2D.MouldedRight:
                    return EnumMaterialSides2D.MouldedLeft;

                default:
                    // Values that are not defined, such as casts from other numbers, throw.
                    throw new ArgumentOutOfRangeException(nameof(materialSide), materialSide, null);
            }
        }
    }
}
