/*
 * Holds one 2D segment of a cut-out intersection: its start and end nodes, the owning cut-out, the
 * 2D graphics model and an optional projection. The segment counts as projected exactly when
 * Projection is non-null.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel
{
  /// <summary>
  /// Segment2D of Cutout intersections.
  /// Contains 2D segment info in geometry plane.
  /// </summary>
  public class CutOut2DIntersect : ICutOut2DIntersect
  {
    public IPoint2D StartNode { get; set; }
    public IPoint2D EndNode { get; set; }
    public IModel2D Model2DGrafic { get; set; }
    public Projection2D Projection { get; set; }
    public Model.CutOut CutOut { get; set; }
     
    /// <summary>
    /// Reports the projection state and returns the current Projection in one call; proj is null
    /// when the result is false.
    /// </summary>
    public bool IsProjected(out Projection2D proj)
    {
      proj = Projection;
      return proj != null;
    }

    public bool IsProjected()
    {
      return IsProjected(out _);
    }
  }
}
