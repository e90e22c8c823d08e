/*
 * Declares a 2D Trv surface intersect holding only a settable 2D graphic.
 */
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface ITrvSurface2DIntersect
    {
        IModel2D Model2DGrafic { get; set; }
    }
}
