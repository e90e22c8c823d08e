using System;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public static class EnumCoordinateExtensions
    {
        /// <summary>
        /// Returns an enum value of <see cref="EnumSortCriterion"/> by the current coordinate.
        /// </summary>
        /// <remarks>
        /// In Graffiti, this is equivalent to the Sort Criterion in Dimensional Modifications
        /// that is applied to a dimension that matches the current coordinate.
        /// </remarks>
        public static EnumSortCriterion ToIncreasingSortCriterion(this EnumCoordinate coordinate)
        {
            // Any coordinate other than X, Y or Z maps to Undefined instead of throwing.
            switch (coordinate)
            {
                case EnumCoordinate.X:
                    return EnumSortCriterion.IncreasingX;
                case EnumCoordinate.Y:
                    return EnumSortCriterion.IncreasingY;
                case EnumCoordinate.Z:
                    return EnumSortCriterion.IncreasingZ;
                default:
                    return EnumSortCriterion.Undefined;
            }
        }

        /// <summary>
        /// Throws for any coordinate other than X, Y or Z.
        /// </summary>
        public static Vector3D ToUnitVector(this EnumCoordinate coordinate)
        {
            switch (coordinate)
            {
                case EnumCoordinate.X:
                    return Vector3D.UnitX;
                case EnumCoordinate.Y:
                    return Vector3D.UnitY;
                case EnumCoordinate.Z:
                    return Vector3D.UnitZ;
                default:
                    throw new ArgumentOutOfRangeException(nameof(coordinate), coordinate, null);
            }
        }
    }
}
