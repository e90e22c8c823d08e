/*
 * Compartments found at one intersection Level, in a list that cannot be replaced.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonIntersection2D
{
  public double Level { get; set; }

  public List<JsonCompartment2D> Compartments { get; } = new List<JsonCompartment2D>();
}
