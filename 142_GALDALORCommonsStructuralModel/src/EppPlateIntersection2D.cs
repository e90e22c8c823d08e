/*
 * Pairs one Epp plate intersection with the 2D segments that trace it, the graphics model they
 * belong to and a mid position.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Commons.StructuralModel
{
  /// <summary>
  /// Segment2D of Epp Plate intersections.
  /// Contains 2D segment info in geometry plane.
  /// </summary>
  public class EppPlateIntersection2D
  {
    /// <summary>
    /// The list is created empty and has no setter, so callers fill this one instance in place
    /// rather than replacing it.
    /// </summary>
    public List<ISegment2D> Segments { get; } = new List<ISegment2D>();

    public EppPlateIntersection2D(EppPlateIntersection eppPlateIntersection)
    {
      EppPlateIntersection = eppPlateIntersection;
    }

    public EppPlateIntersection EppPlateIntersection { get; set; }

    public IModel2D Model2DGrafic { get; set; }

    public Point2D MidPosition { get; set; }
  }
}
