/*
 * Converts canvas pixel points to 3D model points on one projection plane by linear interpolation
 * between two reference pairs, MapPointPix1/MapPointModel1 and MapPointPix2/MapPointModel2, which
 * callers must set before PixToModel is used; the plane's fixed coordinate always comes from
 * PositionInMeter.
 */
using OBBEBEX.One.Geometry;
using System.Windows;
using Point = System.Windows.Point;

namespace GALDALOR.Commons.StructuralModel.Graphics.Helpers
{
  /// <summary>
  /// Stores mapping from the canvas to the model view.
  /// </summary>
  public class ImageMapping3D
  {
    public Plugin.Interfaces.IBoundingBox BoundingBox;

    public SurfaceGeometry.EnumProjection Projection;
    public double PositionInMeter;
    public Point MapPointPix1;
    public Point3D MapPointModel1;
    public Point MapPointPix2;
    public Point3D MapPointModel2;

    public Point SetPointPix(double x, double y)
    {
      Point point = new Point(x, y);
      return point;
    }

    /// <summary>
    /// Divides both inputs by 1000 (2500 gives 2.5) and puts them in the two in-plane slots, e.g.
    /// for XY the result is (PositionInMeter, x/1000, y/1000); an unknown projection gives
    /// Point3D.Undefined.
    /// </summary>
    public Point3D SetPointModel(double x, double y)
    {
      double _xm = x / 1000.0;
      double _ym = y / 1000.0;
      switch (Projection)
      {
        case SurfaceGeometry.EnumProjection.XY:
          return new Point3D(PositionInMeter, _xm, _ym);
        case SurfaceGeometry.EnumProjection.XZ:
          return new Point3D(_xm, PositionInMeter, _ym);
        case SurfaceGeometry.EnumProjection.YZ:
          return new Point3D(_xm, _ym, PositionInMeter);
        default:
          return Point3D.Undefined;
      }
    }

    public Point3D PixToModel(Point point)
    {
      // xp and xm are fractions along the pixel X and Y axes between the two reference pixels,
      // e.g. X 50 between 0 and 200 gives 0.25, which maps a model range 1..5 to 2; the reference
      // pixels must differ in X and in Y, or the double division yields infinity or NaN.
      var xp = (point.X - MapPointPix1.X) / (MapPointPix2.X - MapPointPix1.X);
      var xm = (point.Y - MapPointPix1.Y) / (MapPointPix2.Y - MapPointPix1.Y);
      switch (Projection)
      {
        case SurfaceGeometry.EnumProjection.XY:
          return new Point3D(PositionInMeter, MapPointModel1.Y + xp * (MapPointModel2.Y - MapPointModel1.Y), MapPointModel1.Z + xm * (MapPointModel2.Z - MapPointModel1.Z));
        case SurfaceGeometry.EnumProjection.XZ:
          return new Point3D(MapPointModel1.X + xp * (MapPointModel2.X - MapPointModel1.X), PositionInMeter, MapPointModel1.Z + xm * (MapPointModel2.Z - MapPointModel1.Z));
        case SurfaceGeometry.EnumProjection.YZ:
          return new Point3D(MapPointModel1.X + xp * (MapPointModel2.X - MapPointModel1.X), MapPointModel1.Y + xm * (MapPointModel2.Y - MapPointModel1.Y), PositionInMeter);
        default:
          return Point3D.Undefined;
      }
    }
  }
}
