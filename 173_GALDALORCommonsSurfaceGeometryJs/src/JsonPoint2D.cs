/*
 * 2D point with X and Y; the empty constructor serves deserialization.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonPoint2D
{
  public JsonPoint2D()
  {
  }

  public JsonPoint2D(double x, double y)
  {
    X = x;
    Y = y;
  }

  public double X { get; set; }
  public double Y { get; set; }
}
