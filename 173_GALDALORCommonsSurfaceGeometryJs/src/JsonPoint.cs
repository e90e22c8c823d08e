/*
 * 3D point with X, Y and Z; the empty constructor serves deserialization, and TolerantPoints
 * starts null.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometryJson.Model;

public class JsonPoint
{
  public JsonPoint()
  {
  }

  public JsonPoint(double x, double y, double z)
  {
    X = x;
    Y = y;
    Z = z;
  }

  public double X { get; set; }
  public double Y { get; set; }
  public double Z { get; set; }
  public List<JsonCurvePoint> TolerantPoints { get; set; }
}
