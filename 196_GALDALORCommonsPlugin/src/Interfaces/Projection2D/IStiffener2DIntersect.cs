/*
 * Declares a 2D stiffener intersect holding only a settable 2D graphic.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
    public interface IStiffener2DIntersect
    {
        IModel2D Model2DGrafic { get; set; }
    }
}
