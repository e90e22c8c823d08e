/*
 * Plane given by four points P1 to P4 and the four doubles A, B, C and D.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonProjectionPlane
{
  public JsonPoint P1 { get; set; }

  public JsonPoint P2 { get; set; }

  public JsonPoint P3 { get; set; }

  public JsonPoint P4 { get; set; }

  public double A { get; set; }

  public double B { get; set; }

  public double C { get; set; }

  public double D { get; set; }
}
