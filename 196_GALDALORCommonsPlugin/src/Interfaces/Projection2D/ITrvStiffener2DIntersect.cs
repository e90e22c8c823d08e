/*
 * Declares a 2D Trv stiffener intersect holding only a settable 2D graphic.
 */
namespace GALDALOR.Commons.Plugin.Interfaces.Projection2D
{
  public interface ITrvStiffener2DIntersect
  {
    IModel2D Model2DGrafic { get; set; }
  }
}
