/*
 * Contract for a named selectable item that holds a settable ISegment2D and its parent
 * PanelIntersection.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface ISelectable
    {
        string Name { get; set; }
        ISegment2D Segment { get; set; }
        PanelIntersection Parent { get; set; }
    }
}
