/*
 * Declares a 2D cut-out intersect with settable start and end nodes, given as points, and its 2D
 * graphic.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface ICutOut2DIntersect
    {
        IPoint2D StartNode { get; set; }
        IPoint2D EndNode { get; set; }
        IModel2D Model2DGrafic { get; set; }
    }
}
