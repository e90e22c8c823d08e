using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry;

/// <summary>
/// Domain-specific rules for symmetry analysis that wrap <see cref="IBoundingBox"/> extents.
/// </summary>
public static class BoundingBoxSymmetryExtensions
{
    /// <summary>
    /// Relative breadth threshold used to determine when extents have a meaningful breadth extent, represents the adjusted minimum relative to maximum breadth.
    /// </summary>
    private const double RelativeBreadthThreshold = 0.3;

    /// <summary>
    /// Determines whether the bounding box has a meaningful starboard (negative Y) extent relative to its maximum breadth.
    /// </summary>
    public static bool HasStarboardExtent(this IBoundingBox boundingBox)
    {
        return HasStarboardExtent(boundingBox.MinPoint.Y, boundingBox.MaxPoint.Y);
    }
    
    /// <summary>
    /// Determines whether the given breadth extents have a meaningful starboard (negative Y) extent relative to the maximum breadth.
    /// </summary>
    public static bool HasStarboardExtent(double minY, double maxY)
    {
        // Example: with maxY 10 the threshold is -3, so minY -4 counts as starboard and -2 does
        // not. When maxY is 0 or negative, any minY below -0.3 times maxY passes.
        return minY < -RelativeBreadthThreshold * maxY;
    }
}
