/*
 * Fixed slope directions: Vector (1.5, -1) and ParallelVector (1, 1.5), which are perpendicular.
 */
namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan;

using GALDALOR.ShipRules.GALRETO.EffectiveSpan.Geometry;

internal static class RuleSlope
{
    public static Vector2D Vector = new Vector2D(1.5, -1);
    public static Vector2D ParallelVector = new Vector2D(1, 1.5);
}
