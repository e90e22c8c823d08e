/*
 * Delegate type for a callback receiving a ClickData point, a SurfaceConceptBase panel and a snap
 * UVSegment.
 */
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public delegate void GirderStringerAddedHandler(ClickData point,
        SurfaceConceptBase currentPanel,
        UVSegment snapSegment);
}
