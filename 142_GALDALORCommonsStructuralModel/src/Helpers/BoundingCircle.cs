using OBBEBEX.One.Geometry;
using System;

namespace GALDALOR.Commons.StructuralModel.Helpers
{

	class BoundingCircle
	{

		public BoundingCircle()
		{
		}

		/// <summary>
		/// Returns a circle that was created using 2 Points as a diagonal on the X plane.
		/// For example: we find the smallest circle that encapsulates a quad by creating
		/// that quad's local coordinate system and use the p1, p5 (lower left and upper right)
		/// points to create this circle.
		/// </summary>
		/// <param name="p1"></param>
		/// <param name="p2"></param>
		/// <returns></returns>
		public static BoundingCircle FromDiagonalInXPlane(Point3D p1, Point3D p2)
		{
			// (x-a)²+(y-b)²=r²
			// center = mid point of the diagonal = MIDPOINT(p1,p2)
			// radius = 1/2 * diagonal

			return new BoundingCircle
			{
				Radius = Math.Sqrt(Math.Pow(p2.Y - p1.Y, 2) + Math.Pow(p2.Z - p1.Z, 2)) / 2,
				Center = new Point(p1.Y + ((p2.Y - p1.Y) / 2), p1.Z + ((p2.Z - p1.Z) / 2))
			};
		}

		public Point Center { get; set; }

		public double Radius { get; set; }


		/// <summary>
		/// Compares center distance to the sum of the radii. With factor 1.0, circles that only
		/// touch do not count as overlapping; a smaller factor needs deeper overlap.
		/// </summary>
		public bool IsOverlap(BoundingCircle cir2, double overlapFactor = 1.0)
		{
			double distance = Center.DistanceTo(cir2.Center);
			double radiusSum =
				Radius +
				cir2.Radius;
			
			// avoid divide by zero
			if (radiusSum != 0 && distance / radiusSum < overlapFactor)
				return true;

			return false;
		}
	}
}
