/*
 * Tests whether two points lie within a tolerance of each other, blends points along a line or a
 * cubic Bezier curve, and copies coordinates between the point and vector types. Each method works
 * only on its arguments and keeps no state.
 */
namespace GALDALOR.Commons.Geometry
{
    using OBBEBEX.One.Geometry;
	public static class PointHelper
	{
		/// <summary>
		/// The test squares eps rather than taking a square root, and it is strict: with eps 0.1,
		/// points exactly 0.1 apart are not near.
		/// </summary>
		public static bool IsNear(Point3D p0, Point3D p1, double eps)
		{
			var delta = p0 - p1;
			return delta.LengthSquared < eps * eps;
		}

		public static bool IsNear(Point p0, Point p1, double eps)
		{
			var delta = p0 - p1;
			return delta.LengthSquared < eps * eps;
		}

		/// <summary>
		/// The tolerance arrives already squared, so no per-call multiplication happens.
		/// </summary>
		public static bool IsNearSquared(Point3D p0, Point3D p1, double epsSquared)
		{
			var delta = p0 - p1;
			return delta.LengthSquared < epsSquared;
		}

		public static Point3D Midpoint(Point3D p0, Point3D p1)
		{
			return Interpolate(p0, p1, 0.5);
		}
		
		/// <summary>
		/// f = 0 returns p0 and f = 1 returns p1; values outside 0..1 extrapolate along the line.
		/// </summary>
		public static Point3D Interpolate(Point3D p0, Point3D p1, double f)
		{
			return new Point3D(p0.x * (1 - f) + p1.x * f, p0.y * (1 - f) + p1.y * f, p0.z * (1 - f) + p1.z * f);
		}

		public static Point3D Bezier(Point3D p0, Point3D p1, Point3D p2, Point3D p3, double t)
		{
			// The weights a..d sum to 1 for any t; at t = 0.5 they are 1/8, 3/8, 3/8, 1/8.
			var mt = 1-t;

			var a = mt * mt * mt;
			var b = 3 * t * mt * mt;
			var c = 3 * t * t * mt;
			var d = t * t * t;

			return new Point3D(a * p0.x + b * p1.x + c * p2.x + d * p3.x, a * p0.y + b * p1.y + c * p2.y + d * p3.y, a * p0.z + b * p1.z + c * p2.z + d * p3.z);
		}

		public static Vector3D ToVector3D(Point3D p)
		{
			return new Vector3D(p.x, p.y, p.z);
		}

		public static Point3D ToPoint3D(Vector3D p)
		{
			return new Point3D(p.x, p.y, p.z);
		}
	}
}
