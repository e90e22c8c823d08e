using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using CurvePoint = GALDALOR.Commons.SurfaceGeometry.CurvePoint;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

/// <summary>
/// A limit defined only by a box. Every overload ignores its curve, limit point and restriction
/// arguments and comes down to one of the two box tests.
/// </summary>
internal class BoundingBoxLimit : IComparableLimit
{
    BoundingBox _boundingBox { get; }

    public BoundingBoxLimit(BoundingBox boundingBox)
    {
        _boundingBox = boundingBox;
    }

    /*
     * PointIsWithinLimit
     * Point must be on boundingbox, or fully inside.
     * The boundingbox Includes() method is too lenient, it also returns true if a coordinate of the point 
     * is equal to that of the bounding box AND is the other coordinate is also within its range. The CurveObject only adjusts one coordinate.
     */
    public bool IsPointWithinLimit(CurvePoint p)
    {
        // Differs from IsPointWithinOrOnLimit only in passing -Snap instead of Snap to Includes. A
        // null box always gives false.
        return _boundingBox?.Includes(p.Point3D, -Tolerance.Snap) ?? false;
    }

    public bool IsPointWithinOrOnLimit(CurvePoint point)
    {
        return _boundingBox?.Includes(point.Point3D, Tolerance.Snap) ?? false;
    }

    public bool IsPointWithinLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit)
    {
        return IsPointWithinLimit(cpTest);
    }

    public bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit,
        LimitRestriction restriction)
    {
        return IsPointWithinOrOnLimit(cpTest);
    }

    public bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit)
    {
        return IsPointWithinOrOnLimit(cpTest);
    }


    public bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve intersectionCurve)
    {
        return IsPointWithinOrOnLimit(cpTest);
    }

    public bool HasUndefinedRestriction()
    {
        return false;
    }
}
