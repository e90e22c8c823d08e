using System;
using System.Collections;
using System.Linq;


namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
/// <summary>
/// A 2D segment or infinite line in the y-z plane, kept as end points plus the form z = delta*y +
/// alfa; delta and alfa are recomputed whenever an end point changes.
/// </summary>
public class LineD: ILine, System.IComparable
{
	private PointD pt1;				// start point
	private PointD pt2;				// end point

	/// <summary>
	/// Positive infinity for a vertical line (equal y), zero for a horizontal one.
	/// </summary>
	private double delta;			// slope
	/// <summary>
	/// NaN for a vertical line, since it has no z crossing.
	/// </summary>
	private double alfa;			// crossing at z where y=0

	/// <summary>
	/// Free sort key; CompareTo orders lines by this value alone, not by geometry.
	/// </summary>
	public double Misc;

	/// <summary>
	/// Two y-z points
	/// </summary>
	/// <param name="y1"></param>
	/// <param name="z1"></param>
	/// <param name="y2"></param>
	/// <param name="z2"></param>
	public LineD(double y1,double z1,double y2,double z2):this( new PointD(y1,z1),new PointD(y2,z2),true)
	{
	}
	public LineD(double y1,double z1,double y2,double z2,bool limitedByPoints):this( new PointD(y1,z1),new PointD(y2,z2),limitedByPoints)
	{
	}

	/// <summary>
	/// From two points
	/// </summary>
	/// <param name="p1"></param>
	/// <param name="p2"></param>
	public LineD(PointD p1,PointD p2): this( p1, p2, true)
	{
		
	}

	/// <summary>
	/// When true, GetZ, GetY and Intersection reject values more than 1e-05 outside the end points'
	/// bounding box.
	/// </summary>
	public bool LimitedByPoints = true;


	public LineD(PointD p1,PointD p2, bool limitedByPoints)
	{
		pt1 = p1;
		pt2 = p2;

		this.LimitedByPoints = limitedByPoints;

		Update();
	}



	/// <summary>
	/// Compares this line to another by the value of Misc.
	/// </summary>
	/// <param name="obj">A Line to compare with.</param>
	/// <returns>-1,0 or 1 depending on the calculated order.</returns>
	public int CompareTo(object obj)
	{
		if(obj is LineD)
		{
			LineD o = (LineD)obj;

			return Misc.CompareTo(o.Misc);
		}
		else
			throw new System.ArgumentException("Object is not a LineD");
	}



	public double MaxZ 
	{
		get 
		{
			return Math.Max(pt1.Z,pt2.Z); 
		}
	}
	public double MaxY 
	{
		get 
		{
			return Math.Max(pt1.Y,pt2.Y); 
		}
	}


	public double MinZ 
	{
		get 
		{
			return Math.Min(pt1.Z,pt2.Z); 
		}
	}
	public double MinY 
	{
		get 
		{
			return Math.Min(pt1.Y,pt2.Y); 
		}
	}






	/// <summary>
	/// Get the z value at y
	/// </summary>
	/// <param name="y">Requested y</param>
	/// <returns>double.NaN if no y for z</returns>
	public double GetZ(double y)
	{
		// The 1e-05 margin lets a query at an end point pass despite rounding.
		if(LimitedByPoints)
		{
			if(y > MaxY + 1e-05 || y < MinY - 1e-05)  
			{
				return double.NaN;
			}
		} 
	
		// Checked before the horizontal case, so a zero-length segment (both tests true) returns
		// NaN.
		if(IsVertical) 
			return double.NaN;

		if(IsHorisontal) 
			return alfa;

		return  delta * y + alfa;
	}

	[System.Obsolete("old",true)]
	public double xGetZ(double y,bool LimitedByPoints)
	{
		if(LimitedByPoints)
		{
			if(y > MaxY + 1e-05 || y < MinY - 1e-05)  
			{
				return double.NaN;
			}
		} 

		return GetZ(y);
	}



	/// <summary>
	/// Get the y value at z
	/// </summary>
	/// <param name="z">Requested z</param>
	/// <returns>Double.NaN if no z for y</returns>
	public double GetY(double z)
	{
		if(LimitedByPoints)
		{
			if(z > MaxZ + 1e-05 || z < MinZ - 1e-05)  
			{
				return double.NaN;
			}
		} 


		if(IsHorisontal) 
			return double.NaN;

		// Only a vertical line has infinite delta; any y on it is pt1.Y.
		if(double.IsPositiveInfinity(delta))
			return pt1.Y; 

		return  (z - alfa) / delta;
	}

	[System.Obsolete("old",true)]
	public double xGetY(double z,bool LimitedByPoints)
	{
		if(LimitedByPoints)
		{
			if(z > MaxZ + 1e-05 || z < MinZ - 1e-05)  
			{
				return double.NaN;
			}
		} 

		return GetY(z);
	}


	/// <summary>
	/// True when pt1 and pt2 of newline fall on the same side by the comparisons below. The two
	/// tests use &gt;= and &lt; on purpose, so the pair counts as a crossing when the points lie on
	/// opposite sides. On a limited line GetZ may return NaN, which makes both comparisons false.
	/// </summary>
	public bool IntersectsExtBoth(LineD newline)
	{
		bool p1side, p2side;
		if(IsVertical)
		{
			p1side = pt1.Y >= newline.pt1.Y;
			p2side = pt2.Y < newline.pt2.Y;
		}
		else
		{
			p1side = GetZ(newline.pt1.Y) >= newline.pt1.Z;
			p2side = GetZ(newline.pt2.Y)  <  newline.pt2.Z;
		}
		
		return (p1side && p2side) || (!p1side && !p2side); // If p1 and p2 have the same sign -> crossing
	}



	/// <summary>
	/// Check for intersection between lines, when both are limited and special cases that doesn't handle infinity intersects.
	/// </summary>
	/// <param name="line">The ILine to intersect with.</param>
	/// <returns>PointD of intersection or null.</returns>
	public PointD Intersection(ILine line)
	{
		// Arcs are handed to ArcD's own intersection routine.
		if(line is ArcD )
		{
			return line.Intersection(this);
		}
		else if(!(line is LineD) )
		{
			throw new Exception("Argument is of unkown type.\n LineD.Intersection(" + line.ToString() + ")");
		}

		LineD arg = (LineD) line;

		// Segments shorter than 0.01 give no intersection, so degenerate edges are skipped.
		if(line.Length < 0.01 ) return null;
		if(this.Length < 0.01 ) return null;

		double y,z;

		if(IsHorisontal)
		{
			// Parallel horizontals never intersect here, even when they overlap.
			if (arg.IsHorisontal) return null;

			y = arg.GetY(pt1.Z);
			if(double.IsNaN(y))	return null;

			z = pt1.Z;
		}
		else if(IsVertical)
		{
			if(arg.IsVertical) return null;

			z = arg.GetZ(pt1.Y);
			if(double.IsNaN(z))	return null;

			y = pt1.Y;
		}
		else
		{
			if (arg.IsVertical)
			{
				y = arg.P1.Y;
				z = GetZ(y);
				if (double.IsNaN(z)) return null;
			}
			else
			{
				// Solves delta*y + alfa = arg.delta*y + arg.alfa. Example: z = 2y + 1 and z = -y +
				// 4 meet at y = 1, z = 3. Equal slopes give infinity or NaN, which becomes null.
				y = (arg.alfa -  alfa)/(delta - arg.delta);
				z = GetZ(y);
				if(double.IsNaN(z) || double.IsInfinity(y))	return null;
			}
		}

		// Both segments' bounds are tested, because GetY and GetZ above only checked the line they
		// were called on.
		if(LimitedByPoints)
		{
			if(z > MaxZ + 1e-05 || z < MinZ - 1e-05)  
			{
				return null;
			}
						
			if(y > MaxY + 1e-05 || y < MinY - 1e-05)  
			{
				return null;
			}
		}

		if(arg.LimitedByPoints)
		{
			if(z > arg.MaxZ + 1e-05 || z < arg.MinZ - 1e-05)  
			{
				return null;
			}
						
			if(y > arg.MaxY + 1e-05 || y < arg.MinY - 1e-05)  
			{
				return null;
			}
		}

		return new PointD(y,z);
	}



	public override string ToString()
	{
		return pt1.Y.ToString("F1") +"/"+ pt1.Z.ToString("F1") +" to"+ pt2.Y.ToString("F1") + "/" + pt2.Z.ToString("F1");
	}



	/// <summary>
	/// Finds the intersection with a Rectangle
	/// </summary>
	/// <param name="rect"></param>
	/// <returns>null: noes not intersect, 1 point: tangentpoint, 2 points: crossing</returns>
	public PointD[] Intersection(System.Drawing.RectangleF rect)
	{
		// Returns null for an empty rectangle before any edges are built.
		if(rect.IsEmpty) return null;

		// Top of rectangle
		LineD l1 = new LineD((double)rect.Left,(double)rect.Top,(double)rect.Right, (double)rect.Top);
		// Each edge is built as a limited segment, so a hit only counts between the rectangle's
		// corners.
		LineD l2 = new LineD((double)rect.Left,(double)rect.Bottom,(double)rect.Right, (double)rect.Bottom);
		LineD l3 = new LineD((double)rect.Left,(double)rect.Bottom,(double)rect.Left, (double)rect.Top);
		LineD l4 = new LineD((double)rect.Right,(double)rect.Bottom,(double)rect.Right, (double)rect.Top);

		ArrayList al = new ArrayList(2);

		PointD pi = Intersection(l1);
		if(pi != null) al.Add(pi);
		pi = Intersection(l2);
		if(pi != null) al.Add(pi);
		pi = Intersection(l3);
		if(pi != null) al.Add(pi);
		pi = Intersection(l4);
		if(pi != null) al.Add(pi);

		int count = al.Count;
		switch(count)
		{
			case 0: 
				return null;
			case 1: 
				return new PointD[]{(PointD)al[0]};
			// The two hits are ordered nearest-to-pt1 first, so callers can walk along the line.
			case 2:
				PointD[] cl = new PointD[2];
		
				if(pt1.Dist((PointD)al[0]) < pt1.Dist((PointD)al[1]))
				{
					cl[0] = (PointD)al[0];
					cl[1] = (PointD)al[1];
				}
				else
				{
					cl[0] = (PointD)al[1];
					cl[1] = (PointD)al[0];
				}

				return cl;
			// Three or four hits happen when the line passes through a corner shared by two edges;
			// these points are returned unsorted.
			default:
				return (PointD[])al.ToArray(Type.GetType("GALDALOR.Nauticus.Hull.Basis.Trigonometry.PointD"));
		}
	}




	public double Length 
	{
		get 
		{
			return Math.Sqrt(Math.Pow(pt2.Y-pt1.Y, 2d) + Math.Pow(pt2.Z-pt1.Z, 2d));
		}
	}


	public bool IsHorisontal 
	{
			get 
			{
				// Uses exact equality, with no tolerance.
				return (pt1.Z == pt2.Z);
			}
	}
	

	public bool IsVertical 
	{
		get 
		{
			return (pt1.Y == pt2.Y);
		}
	}




	public PointD P1 
	{
		get 
		{
			return pt1;
		}
		set
		{
			pt1 = value;
			// Update runs only when both ends are set, so one end can be assigned while the other
			// is still null.
			if(pt2 != null)
				Update();
		}
	}




	public PointD P2 
	{
		get 
		{
			return pt2;
		}
		set
		{
			pt2 = value;
			if(pt1 != null)
				Update();
		}
	}



	public double Delta 
	{
		get {return delta;}
	}



	public double Alfa 
	{
		get {return alfa;}
	}


	public double AngleX
	{
		get
		{
			return Math.Atan2((pt2.Z-pt1.Z),(pt2.Y-pt1.Y));
		}
	}



	/// <summary>
	/// Keeps delta and alfa in step with pt1 and pt2; every constructor and end-point setter calls
	/// it.
	/// </summary>
	private void Update()
	{
		if(pt1 == null || pt2 == null) return; 

		if(pt1.Y == pt2.Y)
		{
			delta = double.PositiveInfinity;
			alfa = double.NaN;
		}
		else if(pt1.Z == pt2.Z)
		{
			delta = 0;
			alfa = pt1.Z;
		}
		else
		{
			delta = (pt1.Z - pt2.Z) / (pt1.Y - pt2.Y);
			alfa = pt1.Z - delta * pt1.Y;
		}
	}



	/// <summary>
	/// Gets a line offset a specific distance perpendicularly to this line.
	/// </summary>
	/// <param name="offset">+Left, -Right</param>
	/// <returns></returns>
	public LineD Offset(double offset)
	{
		double angle = AngleX;
		
		// Rounding to 6 decimals cleans up the float noise from cos and sin. For example,
		// cos(pi/2) gives 0 after rounding.
		double ny = Math.Round(offset * Math.Cos(angle),6);
		double nz = Math.Round(offset * Math.Sin(angle),6);

		//      *   
		//	*	    offsetLine				
		//      *
		//      ^  ny
		//      |
		// -----|-----*-- line
		//      |     ^

		return new LineD(pt1.Y + nz, pt1.Z  - ny, pt2.Y + nz, pt2.Z - ny);
	}



    /// <summary>
    /// Get the signed distance from a point to this line segment. Beyond the end points the distance
    /// to the nearest end point is returned, otherwise the perpendicular distance to the line.
    /// </summary>
    /// <param name="p">The point to the distance from</param>
    /// <returns>The distance from the point to the line. The sign tells which side of the line the point lies on.</returns>
    public double GetDistanceFromLine(PointD p)
    {
        return LineD.GetDistanceFromLine(p, this.pt1.Y, this.pt1.Z, this.pt2.Y, this.pt2.Z);
    }

    public static double GetDistanceBetweenPoints(double x1, double y1, double x2, double y2)
    {
        return Math.Sqrt(Math.Abs(Math.Pow(x2 - x1, 2d) + Math.Pow(y2 - y1, 2d)));
    }

    public static PointD GetPointOnLineAtDistance(double dist, double x1, double y1, double x2, double y2)
    {
        // dist is measured from (x1,y1); a zero-length segment divides by zero. The result is
        // narrowed to float precision.
        double ratio = dist / Math.Sqrt(Math.Abs(Math.Pow(x2 - x1, 2d) + Math.Pow(y2 - y1, 2d)));

        return new PointD((float)(x1 + (x2 - x1) * ratio), (float)(y1 + (y2 - y1) * ratio));
    }

    /// <summary>
    /// Get the signed distance from a point to a line segment specified by two points pl1 and pl2.
    /// Beyond the end points the distance to the nearest end point is returned, otherwise the
    /// perpendicular distance to the line.
    /// </summary>
    /// <param name="p">The point to the distance from</param>
    /// <param name="pl1">One end point of the line</param>
    /// <param name="pl2">The second end point of the line</param>
    /// <returns>The distance from the point to the line. The sign tells which side of the line the point lies on.</returns>
    public static double GetDistanceFromLine(PointD p, PointD pl1, PointD pl2)
    {
        return LineD.GetDistanceFromLine(p, pl1.Y, pl1.Z, pl2.Y, pl2.Z);
    }

    /// <summary>
    /// x and y here are the PointD's Y and Z. The point is classified by angles: behind the first
    /// end, past the second end, or beside the segment.
    /// </summary>
    public static double GetDistanceFromLine(PointD p, double x1, double y1, double x2, double y2)
    {
        double angleXX = Math.Atan2(y2 - y1, x2 - x1);
        double angleWXX = Math.Atan2(p.Z - y1, p.Y - x1);
        double angleW2XX = Math.Atan2(p.Z - y2, p.Y - x2);

        double angleWX = angleWXX - angleXX;

        // Behind the first end point, the distance to that end is returned, signed by the wrapped
        // angle.
        if (Math.Cos(angleWX) <= 0)
        {
            if (angleWX > Math.PI)
                angleWX -= Math.PI * 2;
            else if (angleWX < -Math.PI)
                angleWX += Math.PI * 2;

            double length = p.Dist(x1, y1);

            return length * Math.Sign(angleWX < -Math.PI ? angleWX + Math.PI * 2 : angleWX);
        }
        else
        {
            angleWX = angleW2XX - angleXX;

            // Past the second end point, the distance to that end is returned, signed by the sine
            // of the angle.
            if (Math.Cos(angleWX) >= 0)
            {
                if (angleWX > Math.PI)
                    angleWX -= Math.PI * 2;
                else if (angleWX < -Math.PI)
                    angleWX += Math.PI * 2;

                double length = p.Dist(x2, y2);
                if (angleWX == 0)
                    return length;

                return length * Math.Sign(Math.Sin(angleWX));
            }
            else
            {
                // Beside the segment, sin of the angle times the distance to an end point is the
                // signed perpendicular distance.
                double length = Math.Sin(angleWX) * p.Dist(x2, y2);

                return length;
            }
        }
    }

    public static double GetDistanceFromLine(PointD p, LineD line)
    {
        return LineD.GetDistanceFromLine(p, line.P1.Y, line.P1.Z, line.P2.Y, line.P2.Z);
    }

    public static double GetAngleX(PointD p1, PointD p2)
    {
        return Math.Atan2((p2.Z - p1.Z), (p2.Y - p1.Y));
    }
	}
}
