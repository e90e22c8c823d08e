/*
 * Declares a Bezier segment with four control points, P0 to P3, on top of the parameterised curve
 * contract. It creates offset segments to the right or left of itself, as a list. Trimming takes
 * two points or two t values, and splitting takes one t. Each trim and split returns a success
 * bool and hands the pieces out through out parameters.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IBezierSegment : IParameterizedSegment2D
    {
        IPoint2D P0 { get; }
        IPoint2D P1 { get; }
        IPoint2D P2 { get; }
        IPoint2D P3 { get; }

        List<IBezierSegment> CreateOffset(bool offsetRight, double offsetLength);
        bool Trim(IPoint2D pointStart, IPoint2D pointEnd, out IBezierSegment trimmedSegment);
        bool Trim(double tStart, double tEnd, out IBezierSegment trimmedSegment);
        bool Split(double t, out IBezierSegment split1, out IBezierSegment split2);
    }
}
