/*
 * Immutable record tying a 2D plate to one of its segments and to the segment parameter at which
 * that segment passes the shared intersection point.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.StructuralModel.Helpers.MouldedLine
{
    internal class PlateSegmentPair
    {
        internal IPlate2DIntersect Plate { get; }
        internal ISegment2D Segment { get; }
        internal double TAtIntersectionPoint { get; }

        internal PlateSegmentPair(IPlate2DIntersect plate, ISegment2D seg, double t)
        {
            Plate = plate;
            Segment = seg;
            TAtIntersectionPoint = t;
            
        }
    }
}
