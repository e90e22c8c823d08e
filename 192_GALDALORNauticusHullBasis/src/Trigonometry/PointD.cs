using System;
using System.Drawing;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	/// <summary>
	/// 2D Point class with double precision.
	/// </summary>
	[Serializable]
	public class PointD
	{
		private double y;				// The point's y position
		private double z;				// The point's z position

		/// <summary>This parameter is used to set the radius of a point looked at as a node.</summary>
		public double dblRad;

        /// <summary>
        /// This value can be used as an ID for this PointD instance. Typicaly it is used to identify this pointD
        /// when stored in an arraylist togther with other pointD's.
        /// </summary>
		public int IdNo;

		/// <summary>Used to indicate if the segment after this point is selected.</summary>
		public bool segmentSelected = false;
		public bool pointSelected = false;
		/// <summary>Used as a tag, marking if it is selected or not</summary>
		public bool Marked = false;

		/// <summary>
		/// Constructs a new PointD with the coordinates y=Y, z=Z.
		/// </summary>
		public PointD(double y,double z)
		{
			this.Y = y;
			this.Z = z;
		}

        /// <summary>
        /// Constructs a copy of the given PointD.
        /// </summary>
        public PointD(PointD p)
        {
            // IdNo and the selection flags are not copied.
            this.Y = p.Y;
            this.Z = p.Z;
            this.Marked = p.Marked;
            this.dblRad = p.dblRad;
        }

  

        /// <summary>
        /// Constructs a new PointD with the coordinates y=NaN, z=NaN.
        /// </summary>
        public PointD()
		{
			// NaN marks an unset point; any distance to it is NaN.
			Y = double.NaN;
			Z = double.NaN;
		}

		/// <summary>Y position</summary>
		public double Y
		{
			get
			{
				return y;
			}
			set
			{
				y = value;
			}
		}

		/// <summary>Z position</summary>
        public double Z
		{
			get
			{
				return z;
			}
			set
			{
				z = value;
			}
		}

		/// <summary>
		/// Computes the distance between this and given 2D point.
		/// </summary>
		/// <param name="p">a PointD to measure to/></param>
		/// <returns>The distance from this point to the point given.</returns>
		public double Dist(PointD p)
		{
            // A null point gives 0, so EqualsPos(null) is true.
            if (p == null) return 0;
			return Math.Sqrt(Math.Pow(Y - p.Y, 2.0d) + Math.Pow(Z - p.Z, 2.0d));
		}

		/// <summary>
		/// Computes the distance between this point and given 2D point coordinates.
		/// </summary>
		/// <param name="y">y position to measure to/></param>
		/// <param name="z">z position to measure to/></param>
		/// <returns>The distance from this point to the point with given coordinates.</returns>
        public double Dist(double y, double z)
		{
			return Math.Sqrt(Math.Pow(Y - y, 2.0d) + Math.Pow(Z - z, 2.0d));
		}

		/// <summary>
		/// Compares if this point and the point p has the same position defind in the NAUTICUS_MATH_TOLERANCE
		/// <param name="p">point to compare with.</param>
		/// <returns>True if distance between points are less than NAUTICUS_MATH_TOLERANCE.</returns>
		/// </summary>
		public bool EqualsPos(PointD p)
		{
			// Uses a fixed tolerance of 0.01 in the same units as the coordinates.
			return this.Dist(p) < 0.01;
		}

		/// <summary>
		/// Compares if this point and the point p has the same position defind in the NAUTICUS_MATH_TOLERANCE
		/// <param name="p">point to compare with.</param>
		/// <returns>True if distance between points are less than NAUTICUS_MATH_TOLERANCE.</returns>
		/// </summary>
		public bool EqualsPos(PointF p)
		{
			return this.Dist((double)p.X, (double)p.Y) < 0.01;
		}

		public override string ToString()
		{
			return "PointD [" + Y.ToString("F2") + "," + Z.ToString("F2") + "]";
		}


		/// <summary>
		/// Returns null for an empty array. On a tie, the first point found is kept because the
		/// test is strict.
		/// </summary>
		public PointD Nearest(PointD[] pointarray)
		{
			PointD nearest = null;
			double min = Double.MaxValue;
			double dist;

			foreach(PointD p in pointarray)
			{
				dist = this.Dist(p);
				if(min > dist)
				{
					min = dist;
					nearest = p;
				}
			}

			return nearest;
		}


		static public explicit operator System.Drawing.PointF(PointD p)
		{
			if(p == null)
				throw new InvalidOperationException("Can't convert 'null' PointD to struct PointF");
			// Y maps to PointF.X and Z maps to PointF.Y.
			return new PointF((float)p.y, (float)p.z);
		}
	}
}
