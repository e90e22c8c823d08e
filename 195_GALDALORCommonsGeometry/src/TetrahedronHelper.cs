/*
 * Computes a tetrahedron's vertex centroid, signed volume, and inertia tensor entries about the
 * coordinate axes through the origin, treating mass as equal to volume. Every inertia method
 * multiplies by the signed Volume. Reversing the vertex order therefore flips the sign of all six
 * results, so callers need consistently oriented tetrahedra.
 */
namespace GALDALOR.Commons.Geometry
{
    using OBBEBEX.One.Geometry;
	public class TetrahedronHelper
	{
		public static Point3D Midpoint(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			return new Point3D((p1.x + p2.x + p3.x + p4.x)/4.0, (p1.y + p2.y + p3.y + p4.y)/4.0, (p1.z + p2.z + p3.z + p4.z)/4.0);
		}

		public static double Volume(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			// With p4 at the origin and p1, p2, p3 the unit axis points, the triple product is 1,
			// giving volume 1/6. Swapping two vertices gives -1/6.
			return Vector3D.DotProduct(p1 - p4, Vector3D.CrossProduct(p2 - p4, p3 - p4)) / 6.0;
		}

		public static double Ixx(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			double y1 = p1.y;
			double y2 = p2.y;
			double y3 = p3.y;
			double y4 = p4.y;
			double z1 = p1.z;
			double z2 = p2.z;
			double z3 = p3.z;
			double z4 = p4.z;
			// Here 6 * Volume is the Jacobian determinant of the vertex mapping. For the unit
			// corner tetrahedron it is 1, the y and z sums are 1 each, and Ixx = 2/60 = 1/30.
			return 6.0 * Volume(p1, p2, p3, p4) * (y1*y1+y1*y2+y2*y2+y1*y3+y2*y3+y3*y3+y1*y4+y2*y4+y3*y4+y4*y4 + z1*z1+z1*z2+z2*z2+z1*z3+z2*z3+z3*z3+z1*z4+z2*z4+z3*z4+z4*z4) / 60.0;
		}

		public static double Iyy(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			double x1 = p1.x;
			double x2 = p2.x;
			double x3 = p3.x;
			double x4 = p4.x;
			double z1 = p1.z;
			double z2 = p2.z;
			double z3 = p3.z;
			double z4 = p4.z;
			return 6.0 * Volume(p1, p2, p3, p4) * (x1*x1+x1*x2+x2*x2+x1*x3+x2*x3+x3*x3+x1*x4+x2*x4+x3*x4+x4*x4 + z1*z1+z1*z2+z2*z2+z1*z3+z2*z3+z3*z3+z1*z4+z2*z4+z3*z4+z4*z4) / 60.0;
		}

		public static double Izz(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			double x1 = p1.x;
			double x2 = p2.x;
			double x3 = p3.x;
			double x4 = p4.x;
			double y1 = p1.y;
			double y2 = p2.y;
			double y3 = p3.y;
			double y4 = p4.y;
			return 6.0 * Volume(p1, p2, p3, p4) * (x1*x1+x1*x2+x2*x2+x1*x3+x2*x3+x3*x3+x1*x4+x2*x4+x3*x4+x4*x4 + y1*y1+y1*y2+y2*y2+y1*y3+y2*y3+y3*y3+y1*y4+y2*y4+y3*y4+y4*y4) / 60.0;
		}

		public static double Ixy(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			double x1 = p1.x;
			double x2 = p2.x;
			double x3 = p3.x;
			double x4 = p4.x;
			double y1 = p1.y;
			double y2 = p2.y;
			double y3 = p3.y;
			double y4 = p4.y;
			// Products of inertia carry a negative sign. For the unit corner tetrahedron, only
			// x1*y2 is nonzero, so Ixy = -1/120.
			return (-6.0) * Volume(p1, p2, p3, p4) * (2*x1*y1+x2*y1+x3*y1+x4*y1+x1*y2+2*x2*y2+x3*y2+x4*y2+x1*y3+x2*y3+2*x3*y3+x4*y3+x1*y4+x2*y4+x3*y4+2*x4*y4) / 120.0;
		}

		public static double Ixz(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			double x1 = p1.x;
			double x2 = p2.x;
			double x3 = p3.x;
			double x4 = p4.x;
			double z1 = p1.z;
			double z2 = p2.z;
			double z3 = p3.z;
			double z4 = p4.z;
			return (-6.0) * Volume(p1, p2, p3, p4) * (2*x1*z1+x2*z1+x3*z1+x4*z1+x1*z2+2*x2*z2+x3*z2+x4*z2+x1*z3+x2*z3+2*x3*z3+x4*z3+x1*z4+x2*z4+x3*z4+2*x4*z4) / 120.0;
		}

		public static double Iyz(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
		{
			double y1 = p1.y;
			double y2 = p2.y;
			double y3 = p3.y;
			double y4 = p4.y;
			double z1 = p1.z;
			double z2 = p2.z;
			double z3 = p3.z;
			double z4 = p4.z;
			return (-6.0) * Volume(p1, p2, p3, p4) * (2*y1*z1+y2*z1+y3*z1+y4*z1+y1*z2+2*y2*z2+y3*z2+y4*z2+y1*z3+y2*z3+2*y3*z3+y4*z3+y1*z4+y2*z4+y3*z4+2*y4*z4) / 120.0;
		}
	}
}
