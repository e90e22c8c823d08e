/*
 * Two-dimensional cell held as an ordered list of points that can be filled but never replaced.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonCell2D
{
  public List<JsonPoint2D> Points { get; } = new List<JsonPoint2D>();
}
