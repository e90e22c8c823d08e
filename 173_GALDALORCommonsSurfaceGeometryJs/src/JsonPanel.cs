/*
 * Panel holding its curves and surfaces plus a parent name, saved as one compressed file by
 * JsonGeometryPartManager.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonPanel
{
  public List<JsonCurve> Curves { get; set; } = new List<JsonCurve>();
  public List<JsonSurface> Surfaces { get; set; } = new List<JsonSurface>();
  public string ParentScriptableName { get; set; }
}
