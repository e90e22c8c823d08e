/*
 * Loop of trim curves sharing one trim type, held by a trimmed patch.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonTrimLoop
{
  public JsonTrimType TrimType { get; set; }

  public List<JsonTrimCurve> TrimCurves { get; set; } = new List<JsonTrimCurve>();
}
