/*
 * Declares a 2D segment, straight or spline, with settable start and end nodes and left and right
 * cells. Because nodes list segments and cells list segments, the links run both ways and must be
 * kept consistent when one side changes. A segment keeps curve points, Bezier pieces and a
 * reversed flag, and reports its start and end points and a radius. Intersection, trimming between
 * points, parallel offsetting and copying from another segment are also declared.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public enum EnumSegmentGeometry
    {
        Straight,
        Spline
    }

    public interface ISegment2D : IParameterizedSegment2D
    {
        EnumSegmentGeometry SegmentGeometry { get; }
        INode2D StartNode { get; set; }
        INode2D EndNode { get; set; }
        ICell2D LeftCell { get; set; }
        ICell2D RightCell { get; set; }

        IList<IPoint2D> CurvePoints { get; }
        IList<IBezierSegment> BezierSegments { get; }

        bool IsReversed { get; set; }

        bool IsStraight();

        IPoint2D GetStartPoint();
        IPoint2D GetEndPoint();

        /// <summary>
        /// This radius is in metres, while other sizes in these interfaces are named in
        /// millimetres.
        /// </summary>
        double RadiusInMeter { get; }

        bool Intersect(ISegment2D otherCurve,out IPoint2D intersectionPoint);
        bool Trim(IPoint2D pointStart, IPoint2D pointEnd, out ISegment2D trimmedSegment);

        ISegment2D CreateParallelSegment(bool offsetToTheRight, double offsetLength);

        void CopyFrom(ISegment2D segment);
    }
}
