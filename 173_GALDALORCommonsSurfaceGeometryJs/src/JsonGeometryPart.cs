/*
 * Named points and curves kept together, saved and loaded by JsonGeometryPartManager as one
 * compressed file.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonGeometryPart
{
  public List<JsonPointObject> Points { get; set; } = new List<JsonPointObject>();
  public List<JsonCurve> Curves { get; set; } = new List<JsonCurve>();
}
