/*
 * Trim curve as degree, knots, weights and control points, with reversal, trim-type and 3D flags;
 * arrays start null, the point list empty.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonTrimCurve
{
  public bool IsReversed { get; set; }
  public JsonTrimType TrimType { get; set; }

  public int Degree { get; set; }

  public double[] Knots { get; set; }

  public double[] Weights { get; set; }

  public List<JsonPoint> CtrlPts { get; set; } = new List<JsonPoint>();

  public bool Is3D { get; set; }
}
