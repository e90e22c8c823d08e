/*
 * 3D vector with X, Y and Z, built like JsonPoint but with no extra list.
 */
namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonVector
{
  public JsonVector()
  {
  }

  public JsonVector(double x, double y, double z)
  {
    X = x;
    Y = y;
    Z = z;
  }

  public double X { get; set; }
  public double Y { get; set; }
  public double Z { get; set; }
}
