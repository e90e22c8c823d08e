/*
 * Patch given by U and V counts, knots and degrees, a grid of control points and weights, plus
 * trim loops; only TrimLoops starts non-null.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonTrimmedPatch
{
  // -------- Planar patch property group -------- //
  public int CountU { get; set; }
  public int CountV { get; set; }

  public bool IsPlanePatch { get; set; }

  public double[] KnotU { get; set; }

  public double[] KnotV { get; set; }

  /// <summary>
  /// Nested lists form a two-dimensional grid of points; Weights is a jagged array.
  /// </summary>
  public List<List<JsonPoint>> ControlPoints { get; set; }

  public double[][] Weights { get; set; }

  public int DegreeU { get; set; }

  public int DegreeV { get; set; }
  // -------- Planar patch property group -------- //

  public List<JsonTrimLoop> TrimLoops { get; set; } = new List<JsonTrimLoop>();
}
