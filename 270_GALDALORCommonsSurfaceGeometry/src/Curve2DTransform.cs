/*
 * Holds a UV-space curve as points, segments and seam names, and reports it closed when the first
 * segment's start lies within snap tolerance of the last segment's end.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [System.Serializable]
    public class Curve2DTransform 
    {
        public bool IsClosed()
        {
            // An empty segment list counts as open.
            if (Segments.Count < 1)
            {
                return false;
            }

            return Segments[0].StartPoint.DistanceBetweenSquared(Segments[Segments.Count - 1].EndPoint) < Tolerance.SnapSquared;
        }
        public List<PointUV>             Points       = new List<PointUV>();
        public List<SegmentUV>           Segments     = new List<SegmentUV>();
        public List<string> SeamNames     { get; set; } = new List<string>();
    }
}
