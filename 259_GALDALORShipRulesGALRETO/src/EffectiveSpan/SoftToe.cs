/*
 * Finds the effective length of a bracket ending in a soft toe. The toe arc centre lies on a line
 * parallel to the bracket's sloped edge, offset by the toe radius, at a point where that line
 * meets the toe circle above y = 0. From that centre, a line along RuleSlope.ParallelVector gives
 * the arc point. Projecting that point along RuleSlope.Vector onto the flange y = 0 gives the
 * length, capped at bottomLength + softToeLength.
 */
using GALDALOR.ShipRules.GALRETO.EffectiveSpan.Algebra;
using GALDALOR.ShipRules.GALRETO.EffectiveSpan.Geometry;

namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan;

internal static class SoftToe
{
    public static double GetEffectiveLength(double bottomLength, double topLength, double topHeight,
        double softToeLength, double softToeHeight, double softToeRadius)
    {
        var centerPoint = GetArcCenterPoint(bottomLength, topLength, topHeight, softToeLength, softToeHeight, softToeRadius);
            
        var softToeArc = new Circle2D(centerPoint, softToeRadius);
        var tangentPoints = Intersection2D.Intersection(new Line2D(centerPoint, RuleSlope.ParallelVector), softToeArc);
        // If no arc point is found, for instance when the centre is NaN, only the bottom length
        // counts.
        if (!tangentPoints.Any())
        {
            return bottomLength;
        }
        var tangentPointToOrigin = new Line2D(tangentPoints.First(), RuleSlope.Vector);
        var originToFlange = new Line2D(Point2D.Origin2D, new Point2D(1, 0));
        var pointsOnFlange = Intersection2D.Intersection(tangentPointToOrigin, originToFlange);
        if (!pointsOnFlange.Any() || double.IsNaN(pointsOnFlange.First().X))
        {
            return bottomLength + softToeLength;
        }
            
        return Math.Min(pointsOnFlange.First().X, bottomLength + softToeLength);
    }

    private static Point2D GetArcCenterPoint(double bottomLength, double topLength, double topHeight, double softToeLength,
        double softToeHeight, double softToeRadius)
    {
        // This vector is perpendicular to directionAtTop (their dot product is zero). Stepping
        // softToeRadius along it from (bottomLength, 0) gives a line parallel to the bracket edge
        // at radius distance.
        var directionFromTopToBottom = new Vector2D(topHeight, bottomLength - topLength);
        var alongBottom = new Point2D(bottomLength, 0);
        var softToeCenter = new Point2D(bottomLength + softToeLength, softToeHeight);
        var softToeArc = new Circle2D(softToeCenter, softToeRadius);
        var parallelPoint = alongBottom + directionFromTopToBottom.Unit() * softToeRadius; 
        var directionAtTop = new Vector2D(topLength - bottomLength, topHeight);

        // Only points above the flange (Y > 0) are kept. If none remain, the centre is NaN.
        var result = Intersection2D.Intersection(new Line2D(parallelPoint, directionAtTop), softToeArc).Where(p => p.Y > 0).ToList();

        if (!result.Any())
        {
            return new Point2D(double.NaN, double.NaN);
        }
        return result.First();

    }
}
