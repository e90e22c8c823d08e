using System;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	[Serializable]
	public class Point3D
	{
		public double X;
		public double Y;
		public double Z;
		public bool Marked = false;
		public string Tag;
 
		/// <summary>
		/// Default constructor.
		/// </summary>
		public Point3D()
		{
		}

		/// <summary>
		/// Constructor initializing to coordinates given.
		/// </summary>
		/// <param name="x">X position</param>
		/// <param name="y">Y position</param>
		/// <param name="z">Z position</param>
		public Point3D(double x,double y,double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		/// <summary>
		/// Constructor initializing to coordinates and Marked given.
		/// </summary>
		/// <param name="x">X position</param>
		/// <param name="y">Y position</param>
		/// <param name="z">Z position</param>
		/// <param name="marked">if Point3D is Marked</param>
		public Point3D(double x, double y, double z, bool marked)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
			Marked = marked;
		}

		public override string ToString()
		{
			return "Point3D: X=" + X.ToString() + " Y=" + Y.ToString() + " Z=" + Z.ToString();
		}


		/// <summary>
		/// Computes the distance between this and given 3D point.
		/// </summary>
		/// <param name="p">a Point3D to measure to/></param>
		/// <returns>The distance from this point to the point given.</returns>

		public double Dist(Point3D p)
		{
			// A null point gives distance 0, not an exception.
			if(p == null) return 0;

			return Math.Sqrt(Math.Pow(this.X - p.X,2) +
						Math.Pow(this.Y - p.Y,2) +
						Math.Pow(this.Z - p.Z,2));
		}

		/// <summary>
		/// Computes the distance between this point and given 3D point coordinates.
		/// </summary>
		/// <param name="x">x position to measure to/></param>
		/// <param name="y">y position to measure to/></param>
		/// <param name="z">z position to measure to/></param>
		/// <returns></returns>
		public double Dist(double x, double y, double z)
		{
			return Math.Sqrt(Math.Pow(this.X - x,2) +
				Math.Pow(this.Y - y,2) +
				Math.Pow(this.Z - z,2));
		}

        public static Point3D operator +(Point3D lp, Point3D rp)
        {
            // Only coordinates are summed; Marked and Tag are left at their defaults.
            return new Point3D(lp.X + rp.X, lp.Y + rp.Y, lp.Z + rp.Z);
        }
	}
}
