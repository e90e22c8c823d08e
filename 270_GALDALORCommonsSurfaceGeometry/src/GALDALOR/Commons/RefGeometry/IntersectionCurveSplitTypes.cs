/*
 * Split modes for intersection curves, fixed at integer values 0 to 3.
 */
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.RefGeometry
{
    public enum IntersectionCurveSplitTypes
    {
        OptimizedPartialUpdate = 0,
        ForceFullUpdate = 1,
        FullUpdateIfLooseEnds = 2,
        DoNotSplit = 3,
    }
}
