/*
 * Tank plan as three lists of 2D intersections, one per axis X, Y and Z, each getter-only and
 * created empty.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonTankPlan
{
  public List<JsonIntersection2D> IntersectionsX { get; } =
    new List<JsonIntersection2D>();

  public List<JsonIntersection2D> IntersectionsY { get; } =
    new List<JsonIntersection2D>();

  public List<JsonIntersection2D> IntersectionsZ { get; } =
    new List<JsonIntersection2D>();
}
