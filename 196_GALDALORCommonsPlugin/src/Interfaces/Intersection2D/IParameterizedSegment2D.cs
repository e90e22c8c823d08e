/*
 * Declares a curve parameterised by t from TMin to TMax, with a bounding box. It gives the point
 * at t and the derivative at t or at a point, normalised unless told otherwise. An on-segment test
 * returns t.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Intersection2D
{
    public interface IParameterizedSegment2D
    {
        IBoundingBox BoundingBox { get; }
        double TMin { get; }
        double TMax { get; }

        IPoint2D GetPoint(double t);
        IVector2D GetDerivative(double t, bool normalize = true);
        IVector2D GetDerivative(IPoint2D p, bool normalize = true);

        bool IsPointOnSegment(IPoint2D point, out double t);
    }
}
