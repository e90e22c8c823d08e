/*
 * Finds the effective length of a circular bracket. It places the arc centre on the line y = x,
 * draws a line through that centre along RuleSlope.ParallelVector to find the arc point, then
 * projects that point along RuleSlope.Vector onto the flange line y = 0. The result is the
 * projected x, capped at the bracket length.
 */
using GALDALOR.ShipRules.GALRETO.EffectiveSpan.Algebra;
using GALDALOR.ShipRules.GALRETO.EffectiveSpan.Geometry;

namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan;

internal static class CircularBracket
{
    public static double GetEffectiveLength(double brakcetLength, double toeLength, double radius)
    {
        var bracketCircleCenterPoint = GetCircularBracketArcCenterPoint(brakcetLength, toeLength, radius);
        var bracketCircle = new Circle2D(bracketCircleCenterPoint, radius);
        var bracketParallel = new Line2D(bracketCircleCenterPoint, RuleSlope.ParallelVector);
        var intersectionPoints = Intersection2D.Intersection(bracketParallel, bracketCircle);
        // If the parallel line misses the arc, the effective length is zero.
        if (!intersectionPoints.Any()) return 0; 
        
        var bracketOriginData = new Line2D(intersectionPoints.First(), RuleSlope.Vector);
        var originFlange = new Line2D(Point2D.Origin2D, new Vector2D(1, 0));
        var intersectionOriginAndFlange = Intersection2D.Intersection(bracketOriginData, originFlange);
        if (!intersectionOriginAndFlange.Any())
        {
            return brakcetLength;
        }

        return Math.Min(intersectionOriginAndFlange.First().X, brakcetLength);
    }

    private static Point2D GetCircularBracketArcCenterPoint(double brakcetLength, double toeLength, double radius)
    {
        // Solves (t-L)² + (t-T)² = R², so the centre (t,t) lies at distance radius from
        // (bracketLength, toeLength). With L=T=1 and R=√2 the roots are 2 and 0, and the first
        // gives centre (2,2).
        var from = QuadraticEquation.Solve(2, -2 * (brakcetLength + toeLength),
            (brakcetLength *  brakcetLength) + (toeLength * toeLength) - (radius * radius));
        var center = from.Any() ? from.First() : double.NaN;
        return new Point2D(center, center);
    }
}
