/*
 * Triangle with a shape coefficient fixed at construction. Centroid is recomputed from the current
 * vertices on every read, so moving a vertex moves it.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
  public class TriangleShape
  {
    public TriangleShape(Point3D p1, Point3D p2, Point3D p3, double shapeCoefficient)
    {
      this.P1 = p1;
      this.P2 = p2;
      this.P3 = p3;
      this.ShapeCoefficient = shapeCoefficient;
    }

    public Point3D Centroid => new Point3D((P1.X + P2.X + P3.X) / 3d, (P1.Y + P2.Y + P3.Y) / 3d, (P1.Z + P2.Z + P3.Z) / 3d);

    public Point3D P1 { get; set; }

    public Point3D P2 { get; set; }

    public Point3D P3 { get; set; }

    public readonly double ShapeCoefficient;
  }
}
