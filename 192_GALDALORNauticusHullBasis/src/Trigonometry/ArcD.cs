using System;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	/// <summary>
	/// The shorter circular arc from P1 to P2 in the y-z plane. A positive radius puts the centre
	/// to the left of P1->P2 (the arc turns counter-clockwise), a negative one to the right. A
	/// radius shorter than half the chord gives a half circle.
	/// </summary>
	public class ArcD : ILine
	{
		private readonly double radius;

		public ArcD(PointD p1, PointD p2, double radius)
		{
			P1 = p1;
			P2 = p2;
			this.radius = radius;
		}

		public PointD P1 { get; set; }

		public PointD P2 { get; set; }

		public double Length
		{
			get { return Math.Abs(radius) * 2 * Math.Asin(Math.Min(1.0, P1.Dist(P2) / (2 * Math.Abs(radius)))); }
		}

		private PointD Centre
		{
			get
			{
				double chord = P1.Dist(P2);
				double h = Math.Sqrt(Math.Max(0.0, radius * radius - chord * chord / 4));
				double s = Math.Sign(radius) * h / chord;
				return new PointD((P1.Y + P2.Y) / 2 - s * (P2.Z - P1.Z), (P1.Z + P2.Z) / 2 + s * (P2.Y - P1.Y));
			}
		}

		private double Cross(PointD p)
		{
			return (P2.Y - P1.Y) * (p.Z - P1.Z) - (P2.Z - P1.Z) * (p.Y - P1.Y);
		}

		/// <summary>
		/// A point on the circle lies on the arc when it is on the other side of the chord than the
		/// centre.
		/// </summary>
		private bool OnArc(PointD p)
		{
			return Cross(p) * Math.Sign(radius) <= 1e-05 * P1.Dist(P2);
		}

		public double GetZ(double y)
		{
			PointD c = Centre;
			double dz = Math.Sqrt(radius * radius - (y - c.Y) * (y - c.Y));
			if (OnArc(new PointD(y, c.Z - dz))) return c.Z - dz;
			if (OnArc(new PointD(y, c.Z + dz))) return c.Z + dz;
			return double.NaN;
		}

		public double GetY(double z)
		{
			PointD c = Centre;
			double dy = Math.Sqrt(radius * radius - (z - c.Z) * (z - c.Z));
			if (OnArc(new PointD(c.Y - dy, z))) return c.Y - dy;
			if (OnArc(new PointD(c.Y + dy, z))) return c.Y + dy;
			return double.NaN;
		}

		/// <summary>
		/// Intersection with a line, the one nearest the line's P1 when there are two; null when
		/// they don't meet. Arcs with arcs are not supported.
		/// </summary>
		public PointD Intersection(ILine line)
		{
			LineD l = line as LineD;
			if (l == null)
			{
				throw new NotImplementedException("Intersection of an arc with " + line.GetType().Name + ".");
			}

			// Points P1 + t*(P2-P1) of the line at distance |radius| from the centre.
			PointD c = Centre;
			double dy = l.P2.Y - l.P1.Y, dz = l.P2.Z - l.P1.Z;
			double fy = l.P1.Y - c.Y, fz = l.P1.Z - c.Z;
			double a = dy * dy + dz * dz;
			double b = 2 * (fy * dy + fz * dz);
			double disc = b * b - 4 * a * (fy * fy + fz * fz - radius * radius);
			if (a == 0 || disc < 0) return null;

			foreach (double t in new[] { (-b - Math.Sqrt(disc)) / (2 * a), (-b + Math.Sqrt(disc)) / (2 * a) })
			{
				if (l.LimitedByPoints && (t < -1e-09 || t > 1 + 1e-09)) continue;
				PointD p = new PointD(l.P1.Y + t * dy, l.P1.Z + t * dz);
				if (OnArc(p)) return p;
			}
			return null;
		}
	}
}
