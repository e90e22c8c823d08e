/*
 * Holds an ordered, mutable list of Point3D objects forming a 3D polyline, with bounding values,
 * rigid transforms, slicing, 2D projection and arc-length lookups. The transforms (RotateXAt,
 * RotateYAt, RotateZAt, Translate, Flip) change the stored points in place, so any other holder of
 * the same Point3D references sees the change, while Copy and Reverse build new points. Each
 * rotation first translates the line so the given centre sits at the origin, then rotates, then
 * translates back. Sort order comes from one static axis shared by every instance, which CompareTo
 * applies to the first point of each line. The CollectionBase hooks reject anything that is not a
 * Point3D or a direct subclass of it.
 */
using System;
using System.Collections;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	[Serializable()]
	public class PolyLine3D : System.Collections.CollectionBase, IComparable
	{

		/// <summary>
		/// Static, so one value serves every PolyLine3D; setting SortOn on any instance changes how
		/// all of them compare.
		/// </summary>
		private static Axis sortOn =  Axis.X;

		public PolyLine3D(Trigonometry.Point3D[] list)
		{
			foreach(Point3D p in list)
			{
				Add(p);
			}
		}
		public PolyLine3D()
		{
		}

		public PolyLine3D Reverse()
		{
			// Creates a copy of the polyline with the points in reverse order
			PolyLine3D result = new PolyLine3D();

			for (int i = Count - 1; i >= 0; i--)
			{
				result.Add(this[i].X, this[i].Y, this[i].Z);
			}
			return result;
		}

		public PolyLine3D Copy()
		{
			PolyLine3D copy = new PolyLine3D();
			
			foreach(Point3D p in this)
			{
				copy.Add(p.X, p.Y, p.Z);
			}

			return copy;
		}

		/// <summary>
		/// Compares only the first point of each line on the current static axis, so both lines
		/// need at least one point or the indexer throws. Lines with the same first coordinate
		/// compare equal whatever follows. Example with Axis.X: first points with X 2 and X 5 give
		/// a negative result.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(obj is PolyLine3D) 
			{
				PolyLine3D pl = (PolyLine3D)obj;

				switch (sortOn)
				{
					case Axis.X:

						return this[0].X.CompareTo(pl[0].X);

					case Axis.Y:

						return this[0].Y.CompareTo(pl[0].Y);

					case Axis.Z:

						return this[0].Z.CompareTo(pl[0].Z);

					default:

						throw new Exception("Can't sort PolyLine3D with property 'sortOn'=" + sortOn.ToString());

				}
				
			}
			else
			{
				throw new ArgumentException("object is not a PolyLine3D");
			}
		}

		public Axis SortOn
		{
			get{ return sortOn;}
			set{ sortOn = value;}
		}
	

		/// <summary>
		/// Starts from Double.MinValue, so an empty polyline returns that value; the Min methods
		/// likewise return Double.MaxValue when empty.
		/// </summary>
		public double MaxX()
		{
			double max = Double.MinValue;
			foreach(Point3D p in this.List)
			{
				if( p.X > max) max = p.X;
			}
			return max;
		}

		public double MinX()
		{
			double min = Double.MaxValue;
			foreach(Point3D p in this.List)
			{
				if( p.X < min) min = p.X;
			}
			return min;
		}

		public double MaxY()
		{
			double max = Double.MinValue;
			foreach(Point3D p in this.List)
			{
				if( p.Y > max) max = p.Y;
			}
			return max;
		}

		public double MinY()
		{
			double min = Double.MaxValue;
			foreach(Point3D p in this.List)
			{
				if( p.Y < min) min = p.Y;
			}
			return min;
		}

		public double MaxZ()
		{
			double max = Double.MinValue;
			foreach(Point3D p in this.List)
			{
				if( p.Z > max) max = p.Z;
			}
			return max;
		}

		public double MinZ()
		{
			double min = Double.MaxValue;
			foreach(Point3D p in this.List)
			{
				if( p.Z < min) min = p.Z;
			}
			return min;
		}

		/// <summary>
		/// This is the middle of the axis-aligned bounding box, not the average of the points:
		/// points with X 0, 1 and 10 give a centre X of 5.
		/// </summary>
		public Point3D Center()
		{
			return new Point3D((this.MaxX() + this.MinX())/2.0,
				(this.MaxY() + this.MinY())/2.0,
				(this.MaxZ() + this.MinZ())/2.0);
		}

		public double CenterX()
		{
			return (this.MaxX() + this.MinX())/2.0;
		}

		public double CenterY()
		{
			return (this.MaxY() + this.MinY())/2.0;
		}

		public double CenterZ()
		{
			return (this.MaxZ() + this.MinZ())/2.0;
		}

		public void RotateXAt(double ang, Point3D center)
		{
			// A zero angle returns before both translations, so the points are not touched at all.
			if (ang == 0)
			{
				return;
			}
			// Moves the centre to the origin first, because the formulas below only turn about the
			// origin.
			Translate(-center.X, -center.Y, -center.Z);

			foreach (Point3D p in this)
			{
				double y = p.Y;
				double z = p.Z;
				// The old y is kept in a local because z needs the value from before the rotation.
				// Example with ang = π/2: (y, z) = (1, 0) becomes (0, -1).
				p.Y = y * Math.Cos(ang) + z * Math.Sin(ang);
				p.Z = -y * Math.Sin(ang) + z * Math.Cos(ang);
			}

			Translate(center.X, center.Y, center.Z);
		}

		public void RotateYAt(double ang, Point3D center)
		{
			if (ang == 0)
			{
				return;
			}
			Translate(-center.X, -center.Y, -center.Z);

			foreach (Point3D p in this)
			{
				double x = p.X;
				double z = p.Z;
				// Example with ang = π/2: (x, z) = (1, 0) becomes (0, 1).
				p.X = x * Math.Cos(ang) - z * Math.Sin(ang);
				p.Z = x * Math.Sin(ang) + z * Math.Cos(ang);
			}
			Translate(center.X, center.Y, center.Z);
		}

		public void RotateZAt(double ang, Point3D center)
		{
			if (ang == 0)
			{
				return;
			}
			Translate(-center.X, -center.Y, -center.Z);

			foreach (Point3D p in this)
			{
				double x = p.X;
				double y = p.Y;
				// Example with ang = π/2: (x, y) = (1, 0) becomes (0, -1).
				p.X = x * Math.Cos(ang) + y * Math.Sin(ang);
				p.Y = -x * Math.Sin(ang) + y * Math.Cos(ang);
			}
			Translate(center.X, center.Y, center.Z);
		}

		public void Translate(double dx, double dy, double dz)
		{
			// Offsets that are all zero leave the points untouched.
			if (dx != 0 || dy != 0 || dz != 0)
			{
				foreach (Point3D p in this)
				{
					p.X = p.X + dx;
					p.Y = p.Y + dy;
					p.Z = p.Z + dz;
				}
			}
		}

		/// <summary>
		/// plane names the coordinate that is negated, which mirrors every point through the plane
		/// where that coordinate is zero. A value other than X, Y or Z throws on the first point;
		/// an empty line never throws.
		/// </summary>
		public void Flip(Axis plane)
		{
			foreach (Point3D p in this)
			{
				switch (plane)
				{
					case Axis.X:
						p.X = -p.X;
						break;
					case Axis.Y:
						p.Y = -p.Y;
						break;
					case Axis.Z:
						p.Z = -p.Z;
						break;
					default:
						throw new Exception("Can't flip Polyline3D around undefined axis.");
				}
			}
		}

		/// <summary>
		/// Gets all Z coordinates for a given Y.
		/// </summary>
		public double[] GetZ(double y)
		{
			ArrayList zCoordlist = new ArrayList(4);
			// Each segment counts its start Y but not its end Y. A y at a shared vertex therefore
			// yields one value, and a y equal only to the last point's Y yields none from the
			// final segment. Segments with equal Y at both ends are skipped.
			for( int i = 1; i < List.Count; i++)
			{
				if (this[i-1].Y < this[i].Y)
				{
					if (y >= this[i-1].Y && y < this[i].Y)
					{
						LineD line = new LineD(this[i-1].Y, this[i-1].Z, this[i].Y, this[i].Z);
						double z = line.GetZ(y);
						if (!Double.IsNaN(z))
						{
							zCoordlist.Add(z);
						}
					}
				}
				else if (this[i-1].Y > this[i].Y)
				{
					if (y <= this[i-1].Y && y > this[i].Y)
					{
						LineD line = new LineD(this[i-1].Y, this[i-1].Z, this[i].Y, this[i].Z);
						double z = line.GetZ(y);
						if (!Double.IsNaN(z))
						{
							zCoordlist.Add(z);
						}
					}
				}
			}
			// Returns null rather than an empty array when no segment spans y.
			if (zCoordlist.Count > 0)
			{
				return (double[])zCoordlist.ToArray(Type.GetType("System.Double"));
			}
			else
			{
				return null;
			}
		}


		/// <summary>
		/// plane names the axis that is dropped: X keeps (Y, Z), Y keeps (X, Z), and Z keeps (X,
		/// Y). Returns null for an empty line.
		/// </summary>
		public PolyLine2D ToPolyLine2D(Axis plane)
		{
			if (Count < 1)
			{
				return null;
			}
			
			PolyLine2D pl = new PolyLine2D();
			foreach (Point3D pt in this.List)
			{
				switch (plane)
				{
					case Axis.X:
						pl.Add(pt.Y, pt.Z);
						break;
					case Axis.Y:
						pl.Add(pt.X, pt.Z);
						break;
					case Axis.Z:
						pl.Add(pt.X, pt.Y);
						break;
					default:
						throw new Exception("Can't convert from 3D to 2D.");
				}
			}

			// Stores the dropped coordinate of the first point in Misc. Example: dropping X from a
			// line whose first point has X = 12 sets Misc to 12.
			switch (plane)
			{
				case Axis.X:
					pl.Misc = this[0].X;
					break;
				case Axis.Y:
					pl.Misc = this[0].Y;
					break;
				case Axis.Z:
					pl.Misc = this[0].Z;
					break;
			}

			return pl;
		}

		/// <summary>
		/// Gets all Y coordinates for a given Z.
		/// </summary>
		public double[] GetY(double z)
		{
			ArrayList yCoordlist = new ArrayList(4);
			// Uses the same half-open segment rule as GetZ, with Z as the search axis. The LineD
			// still takes (Y, Z) order and is asked for Y.
			for( int i = 1; i < List.Count; i++)
			{
				if (this[i-1].Z < this[i].Z)
				{
					if (z >= this[i-1].Z && z < this[i].Z)
					{
						LineD line = new LineD(this[i-1].Y, this[i-1].Z, this[i].Y, this[i].Z);
						double y = line.GetY(z);
						if (!Double.IsNaN(y))
						{
							yCoordlist.Add(y);
						}
					}
				}
				else if (this[i-1].Z > this[i].Z)
				{
					if (z <= this[i-1].Z && z > this[i].Z)
					{
						LineD line = new LineD(this[i-1].Y, this[i-1].Z, this[i].Y, this[i].Z);
						double y = line.GetY(z);
						if (!Double.IsNaN(y))
						{
							yCoordlist.Add(y);
						}
					}
				}
			}
			if (yCoordlist.Count > 0)
			{
				return (double[])yCoordlist.ToArray(Type.GetType("System.Double"));
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Sum of the open segment lengths, 0 for fewer than two points. Unlike Length(0), no
		/// closing segment from the last point to the first is added.
		/// </summary>
		public double AccumulatedLength
		{
			get
			{
				double result = 0;

				for (int i = 1; i < Count; i++)
				{
					result += this[i-1].Dist(this[i]);
				}
				return result;
			}
		}

		/// <summary>
		/// Gets the length of the segment ending at the given point. For the first
		/// point the segment starts at the last point.
		/// </summary>
		public double Length(int index)
		{
			if (index < 0 || index >= Count)
			{
				throw new IndexOutOfRangeException("Index (" + index.ToString() + ") is out of range for this PolyLine3D");
			}
			Point3D previous;
			if (index == 0)
			{
				previous = this[Count - 1];
			}
			else
			{
				previous = this[index - 1];
			}
			return previous.Dist(this[index]);
		}

		/// <summary>
		/// Gets the point a given distance from the first point.
		/// </summary>
		public Point3D GetPointAtLength(double length)
		{
			// A length of zero or less returns the stored first point itself, not a new point.
			if (length <= 0)
			{
				return this[0];
			}
			double accLength = 0;
			Point3D pt = null;

			for (int i = 1; i < Count; i++)
			{
				// For i >= 1, Length(i) is the segment from point i-1 to point i, so the
				// wrap-around case of Length(0) is never used here.
				double l = Length(i);
				accLength += l;
				if (accLength >= length)
				{
					// Fraction along segment i-1..i. Example: points (0,0,0), (3,0,0), (3,4,0) and
					// length 5. After i = 2, accLength is 7 and l is 4, so frac = (5 - 7 + 4) / 4
					// = 0.5, giving (3, 2, 0).
					double frac = (length - accLength + l)/l;
					double dx = this[i].X - this[i-1].X;
					double dy = this[i].Y - this[i-1].Y;
					double dz = this[i].Z - this[i-1].Z;
					pt = new Point3D(this[i-1].X + dx * frac, this[i-1].Y + dy * frac, this[i-1].Z + dz * frac);
					return pt;
				}
			}
			// Reached when length exceeds AccumulatedLength; returns a new point equal to the last
			// one.
			if (pt == null)
			{
				// Point at end of polyline
				pt = new Point3D(this[Count -1].X , this[Count -1].Y, this[Count -1].Z);
			}
			return pt;
		}

		public Point3D NearestPoint(double x, double y, double z)
		{
			return NearestPoint(new Point3D(x, y, z));
		}

		/// <summary>
		/// Returns the nearest stored vertex, not a point on a segment, as the same object, and
		/// null when the line is empty. On ties the earliest vertex wins because the test is
		/// strictly less.
		/// </summary>
		public Point3D NearestPoint(Point3D pnt)
		{
			double dist;
			double minDist = Double.MaxValue;
			Point3D minPoint = null;
			foreach(Point3D p in this.List)
			{
				dist = pnt.Dist(p);
				if (dist < minDist)
				{
					minDist = dist;
					minPoint = p;
				}
			}
			return minPoint;
		}
		#region PolyLine3D.cs
		public Trigonometry.Point3D this[int index]
		{
			get{ return (Trigonometry.Point3D)List[index]; }
			set{ List[index] = value; }
		}

		public void Add(double x, double y, double z)
		{
			Add(new Point3D(x, y, z));
		}

		public int Add(Trigonometry.Point3D value)
		{
			return List.Add(value);
		}

		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, Trigonometry.Point3D value)
		{
			List.Insert(index, value);
		}

		public void Remove(Trigonometry.Point3D value)
		{
			List.Remove(value);
		}

		public bool Contains(Trigonometry.Point3D value)
		{
			// If value is not of type Point3D, this will return false.
			return List.Contains(value);
		}

		protected override void OnInsert(int index, object value)
		{
			// Accepts Point3D or a type derived directly from it; a deeper subclass fails because
			// only one BaseType level is checked. Type.GetType with this unqualified name looks in
			// the calling assembly. A null value throws NullReferenceException from GetType.
			if ( value.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D") &&
				value.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D"))
				throw new ArgumentException("value must be of type Point3D or be inherited from such.");
		}

		protected override void OnRemove(int index, object value)
		{
			if ( value.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D") &&
				value.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D"))
				throw new ArgumentException("value must be of type Point3D or be inherited from such.");
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if ( newValue.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D") &&
				newValue.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D"))
				throw new ArgumentException("newValue must be of type Point3D or be inherited from such.");
		}

		/// <summary>
		/// CollectionBase runs OnValidate before the insert, set and remove hooks, so every value
		/// passes the same type check twice.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (value.GetType() != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D") &&
				value.GetType().BaseType != System.Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.Point3D"))
				throw new ArgumentException("value must be of type Point3D or be inherited from such.");
		}
		#endregion
	}
}
