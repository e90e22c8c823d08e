/*
 * Plane description whose PlaneType enum selects among construction kinds such as three points or
 * point and normal; the class holds fields for all of them, namely three named points, a normal,
 * an axis, a value and a projection plane, plus an intersect assignment mode and min and max
 * points.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonPlaneObject
{
  /// <summary>
  /// Private, so System.Text.Json neither writes nor reads it with default options.
  /// </summary>
  private int BoundaryCurveId { get; set; }

  public JsonEnumPlaneType PlaneType { get; set; }
  public JsonEnumIntersectPlane Axis { get; set; }
  public JsonPointObject P1 { get; set; }
  public JsonPointObject P2 { get; set; }
  public JsonPointObject P3 { get; set; }
  public JsonVector Normal { get; set; }
  public double Value { get; set; }
  public JsonEnumIntersectAsign IntersectAsign { get; set; }
  public JsonProjectionPlane Plane { get; set; }

  public JsonPoint MinPoint { get; set; }

  public JsonPoint MaxPoint { get; set; }

  public enum JsonEnumIntersectAsign
  {
    Eqal,
    Nearest,
    LessThan,
    GreaterThan
  }

  public enum JsonEnumIntersectPlane
  {
    Undefined,
    Projection,
    X,
    Y,
    Z,
    CurveCurve
  }

  public enum JsonEnumPlaneType
  {
    ThreePoint,
    PointNormal,
    ParallelAxisPointAngle,
    ParallelAxisTwoPoints,
    IntersectAxis,
    ClosedPlaneCurve
  }
}
