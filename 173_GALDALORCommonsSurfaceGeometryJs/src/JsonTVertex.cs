/*
 * Vertex that also carries a curve point and further vertices; its JID comes from the JsonVertex
 * counter.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonTVertex : JsonVertex
{
  public JsonCurvePoint Point { get; set; }
  public List<JsonVertex> Vertices { get; set; } = new List<JsonVertex>();
}
