using System;
using System.Drawing;
using System.Collections;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	/// <summary>
	/// PolyLine2D is a list of 2D points describing a line in a plane by connecting the points.
	/// </summary>
	public class PolyLine2D : CollectionBase, IComparable
	{
        /// <summary>
        /// This property may be used for additional information for the user.
        /// </summary>
		private double misc;


		#region Construction
		/// <summary>
		/// Constructs a new PolyLine2D with a array of PointDs.
		/// </summary>
		/// <param name="points">PointD array.</param>
		public PolyLine2D(PointD[] points)
		{
			// A null array gives an empty polyline instead of throwing.
			if(points!=null)
				foreach(PointD point in points)
					Add(point);
		}

		/// <summary>
		/// Constructs a new PolyLine2D with a PointF array.
		/// </summary>
		/// <param name="points">PointF array.</param>
		public PolyLine2D(PointF[] points)
		{
			if(points!=null)
				foreach(PointF point in points)
					Add(new PointD(point.X,point.Y));
		}

		/// <summary>
		/// Constructs a new PolyLine2D with a Point array.
		/// </summary>
		/// <param name="points">Point array.</param>
		public PolyLine2D(Point[] points)
		{
			if(points!=null)
				foreach(Point point in points)
					Add(new PointD(point.X,point.Y));
		}

		/// <summary>
		/// Constructs a new empty PolyLine2D
		/// </summary>
		public PolyLine2D()
		{
		}
		#endregion

		#region IComparable Members

		/// <summary>
		/// Returns a value indicating whether the current instance precedes, follows, or occurs 
		/// in the same position in the sort order as the specified Object.
		/// </summary>
		/// <param name="obj">Object to compare to this.</param>
		/// <returns>A value indicating whether the current instance precedes, follows, or occurs 
		/// in the same position in the sort order as the specified Object.
		/// Value Description
		/// Less than zero This instance precedes value in the sort order.
		/// Zero This instance occurs in the same position in the sort order as value.
		/// Greater than zero This instance follows value in the sort order.</returns>
		/// <remarks>Compares the misc field of the PolyLine2D</remarks>
		public int CompareTo(object obj)
		{
			if(obj is PolyLine2D)
			{
				PolyLine2D pl = (PolyLine2D)obj;
				// Ordering depends only on Misc, so PolyLine2DList.Sort orders outlines by
				// whatever value callers stored there.
				return misc.CompareTo(pl.misc);
			}
			// Comparing with null or a non-PolyLine2D throws rather than sorting it first.
			throw new ArgumentException("object is not a PolyLine2D");
		}
		#endregion

		/// <summary>
		/// Gets maximum Y value
		/// </summary>
		public double MaxY
		{
			get
			{
				// On an empty list this returns double.MinValue, so callers must check Count
				// first.
				double ret=double.MinValue;
				foreach(PointD point in this)
					if(point.Y>ret)
						ret=point.Y;
				return ret;
			}
		}

		/// <summary>
		/// Gets minimum Y value
		/// </summary>
		public double MinY
		{
			get
			{
				// On an empty list this returns double.MaxValue.
				double ret=double.MaxValue;
				foreach(PointD point in this)
					if(point.Y<ret)
						ret=point.Y;
				return ret;
			}
		}

		/// <summary>
		/// Gets maximum Z value.
		/// </summary>
		public double MaxZ
		{
			get
			{
				double ret=double.MinValue;
				foreach(PointD point in this)
					if(point.Z>ret)
						ret=point.Z;
				return ret;
			}
		}

		/// <summary>
		/// Gets minimum Z value.
		/// </summary>
		public double MinZ
		{
			get
			{
				double ret=double.MaxValue;
				foreach(PointD point in this)
					if(point.Z<ret)
						ret=point.Z;
				return ret;
			}
		}
        
        /// <summary>
        /// Gets RecangleF that envelopes this PolyLine2D.
        /// </summary>
        /// <returns>The bounding rectangle.</returns>
        public RectangleF GetBoundingRect()
        {
            // Y maps to the rectangle's X and Z maps to its Y, so the rectangle lies in the Y-Z
            // plane.
            double minz=double.MaxValue;
            double maxz=double.MinValue;
            double minY=double.MaxValue;
            double maxY=double.MinValue;
            
            foreach(PointD pt in this)
            {
                if(pt.Y<minY)minY=pt.Y;
                if(pt.Y>maxY)maxY=pt.Y;
                if(pt.Z<minz)minz=pt.Z;
                if(pt.Z>maxz)maxz=pt.Z;
            }
            // On an empty polyline the double extremes are cast to float and become infinities,
            // which gives an unusable rectangle.
            return RectangleF.FromLTRB((float)minY,(float)minz,(float)maxY,(float)maxz); 
        }

		/// <summary>
		/// Flip along axis.
		/// </summary>
		/// <param name="axis">Axis, which the pointlist should be flipped.</param>
		public void Flip(FlipType axis)
		{
			switch(axis)
			{
				case FlipType.FlipY:
					foreach(PointD p in this)
						p.Y=-p.Y;
					break;
                case FlipType.FlipZ:
                    foreach(PointD p in this)
                        p.Z=-p.Z;
                    break;
                // Swapping Y and Z mirrors the outline across the line Y=Z.
                case FlipType.Flip45:
                    foreach(PointD p in this)
                    {
                        double temp=p.Z;
                        p.Z=p.Y;
                        p.Y=temp;
                    }
                    break;
			}
		}

		/// <summary>
        /// Rotate a certain angle at a point.
		/// </summary>
		/// <param name="ang">Angle, positive CCW, in radians.</param>
		/// <param name="cy">Y value of Rotation point.</param>
		/// <param name="cz">Z value of Rotation point.</param>
		public void RotateAt(double ang, double cy, double cz)
		{
			// A zero angle returns early and skips two translations that would do nothing.
			if(ang==0.0)
				return;
			// The outline is moved so the centre sits at the origin, rotated there, then moved
			// back; the order of the three steps matters.
			Translate(-cy,-cz);
			// rotate about 0,0
			foreach(PointD p in this)
			{
				double oldy=p.Y;
				double oldz=p.Z;
				// With ang=π/2 the point (1,0) becomes (0,1).
				p.Y=oldy*Math.Cos(ang)-oldz*Math.Sin(ang);
				p.Z=oldy*Math.Sin(ang)+oldz*Math.Cos(ang);
			}
			Translate(cy,cz);
        }

		/// <summary>
        /// Translate a PolyLine2D dy and dz.
		/// </summary>
		/// <param name="dy">Distance in Y direction.</param>
		/// <param name="dz">Distance in Z direction.</param>
        public void Translate(double dy, double dz)
        {
            // Points are changed in place, so every holder of these PointD objects sees the move.
            if(dy!=0 || dz!=0)
                foreach(PointD pt in this)
                {
                    pt.Y+=dy;
                    pt.Z+=dz;
                }
		}

		/// <summary>
		/// Check ClockWise or CounterClockWise.
		/// </summary>
		/// <returns>True is ClockWise.</returns>
		/// <remarks>This works only with convex polylines!!! </remarks>
		public bool IsClockWise()
		{
			double ret=0;
			if(Count<3)
				return false;
			// The segment at index 0 runs from the last point to the first; it is left out here,
			// so the closing turn is not summed.
			double lastAxis=this.Segment(1).AngleX;
			for(int i=2;i<Count;i++)
			{
				double thisAxis=this.Segment(i).AngleX;
				double thisang=thisAxis-lastAxis;
				// Each turn is brought back into roughly (-π, π] so that a wrap in AngleX does not
				// count as a full turn.
				if(thisang>=3.1415926)
					thisang-=2*Math.PI;
				else if(thisang<=-3.1415926)
					thisang+=2*Math.PI;
				ret+=thisang;
				lastAxis=thisAxis;
			}
			// A negative turn sum means clockwise, and the result is reliable only for convex
			// outlines.
			return (ret<0);
		}


		/// <summary>
		/// Gets a new PolyLine2D which is offset inside of this object.
		/// </summary>
		/// <param name="border">Distance from the object boundery to a new object boundery.
        /// Positive value means increasing the size of the object, and negative value
        /// creates a smaller object.</param>
		/// <remarks>This works only for convex polylines!!!</remarks>
		public PolyLine2D Explode(double border)
		{
			// At least three points are needed to offset an outline.
			if(Count<3)
				throw new Exception("Can't explode a PolyLine2D with less than three points");
			// The offset side is flipped for clockwise outlines, so a positive border enlarges the
			// outline in either winding.
			if(IsClockWise())
				border=-border;

			PolyLine2D newList=new PolyLine2D();

			// endIndex can be lowered below to skip trailing segments shorter than 0.01, which
			// come from repeated points.
			int endIndex=Count-1;
			LineD previousMovedSegment;
			if(Segment(0).Length>0.01)
				previousMovedSegment=Segment(0).Offset(border);
			else
			{
                while(Segment(endIndex).Length<=0.01)
                {
                    endIndex--;
                    // Too many duplicate end points leave too few distinct points to offset.
                    if(endIndex<3)
                        throw new Exception("Can't explode a PolyLine2D with less than three different points. There are duplicated points");
                }
				previousMovedSegment=Segment(endIndex).Offset(border);
			}
			// Offset segments are treated as infinite lines so that adjacent ones meet even beyond
			// their ends.
			previousMovedSegment.LimitedByPoints=false;
			for(int index=0;index<endIndex;index++)
			{
				LineD newline=Segment(index+1).Offset(border);
				newline.LimitedByPoints=false;

				// Each new vertex is the meeting point of two consecutive offset edges.
				PointD newPoint=previousMovedSegment.Intersection(newline);
				if(newPoint!=null)
					newList.Add(newPoint);
				else
				{
					// If parallel offset edges share an end point, that shared point is used as
					// the vertex.
					if(previousMovedSegment.P2.EqualsPos(newline.P1))
						newList.Add(previousMovedSegment.P2);
					else
					{
						// A degenerate edge shorter than 0.01 is skipped and the previous offset
						// edge is kept for the next step.
						if(newline.Length<0.01)
							continue;
						throw new Exception("Unable to calculate offset for "+this[index].ToString()+" ( index="+index.ToString()+"). Failed to explode Polyline2D.");
					}
				}
				previousMovedSegment=newline;
			}
			// The closing segment from the last point to the first produces the final vertex.
			LineD lastline=Segment(0).Offset(border);
			lastline.LimitedByPoints=false;
			PointD newPoint2=previousMovedSegment.Intersection(lastline);
			if(newPoint2!=null)
				newList.Add(newPoint2);
            else if(previousMovedSegment.P2.EqualsPos(lastline.P1))
                newList.Add(previousMovedSegment.P2);
			else
			{
				// A failed closure is ignored only when the closing segment is degenerate.
				if(lastline.Length>0.01)
					throw new Exception("Unable to calculate offset for "+this[Count-1].ToString()+" ( index="+(Count-1).ToString()+"). Failed to explode Polyline2D.");
			}
			return newList;
		}

		/// <summary>
		/// Gets z cuts for a specific y.
		/// </summary>
		/// <param name="y">y cord.</param>
		/// <returns>z cord.</returns>
		public double[] GetZ(double y)
		{
			System.Collections.Generic.List<double> ret=new System.Collections.Generic.List<double>(4);
			for(int i=1;i<Count;i++)
			{
				double piy=this[i-1].Y;
				// piz holds the Y of the next point, not a Z value.
				double piz=this[i].Y;
				// A half-open test means a shared vertex counts once for the segment on each side,
				// and horizontal segments are skipped.
				if(piy<piz)
				{
					if(y>=piy && y<piz)
					{
						LineD line=new LineD(this[i-1],this[i]);
						double z=line.GetZ(y);
						if(!double.IsNaN(z))
							ret.Add(z);
					}
				}
				else if(piy>piz)
				{
					if(y<=piy && y>piz)
					{
						LineD line=new LineD(this[i-1],this[i]);
						double z=line.GetZ(y);
						if(!double.IsNaN(z))
							ret.Add(z);
					}
				}
			}
            // The last point's Y is never inside a half-open interval, so it is added here when y
            // hits it exactly.
            if(Count>0 && y==this[Count-1].Y)
                ret.Add(this[Count-1].Z);
            
			return ret.ToArray();
		}

		/// <summary>
		/// Gets y cuts for a specific z.
		/// </summary>
		/// <param name="z">z cord.</param>
		/// <returns>y cord.</returns>
		public double[] GetY(double z)
		{
			System.Collections.Generic.List<double> ret=new System.Collections.Generic.List<double>(4);
			for(int i=1;i<Count;i++)
			{
				double piz=this[i-1].Z;
				double pjz=this[i].Z;
				// Same half-open rule as GetZ, applied to Z; horizontal segments are skipped.
				if(piz<pjz)
				{
					if(z>=piz && z<pjz)
					{
						LineD line=new LineD(this[i-1],this[i]);
						double y=line.GetY(z);
						if(!double.IsNaN(y))
							ret.Add(y);
					}
				}
				else if(piz>pjz)
				{
					if(z<=piz && z>pjz)
					{
						LineD line=new LineD(this[i-1],this[i]);
						double y=line.GetY(z);
						if(!double.IsNaN(y))
							ret.Add(y);
					}
				}
			}
            // This catches an exact hit on the last point, which the half-open intervals miss.
            if(Count>0 && z==this[Count-1].Z)
                ret.Add(this[Count-1].Y);
			return ret.ToArray();
		}



		/// <summary>
        /// Converts the two dimensional array to a 3D, by assigning the missing value on the 
        /// specified plane.
		/// </summary>
		/// <param name="plane">The plane with the setup value.</param>
		/// <returns>Returns the polyline array as a PointD3D array.</returns>
		public PolyLine3D ToPolyLine3D(Axis plane)
		{
            // An empty polyline gives null, not an empty PolyLine3D.
            if(Count<1)return null;
            PolyLine3D ret=new PolyLine3D();
            foreach(PointD pt in this.List)
			{
				switch(plane)
				{
					case Axis.X:
                        // Misc supplies the coordinate fixed by the plane, and Y and Z fill the
                        // other two.
                        ret.Add(misc,pt.Y,pt.Z);
						break;
					case Axis.Y:
                        ret.Add(pt.Y,misc,pt.Z);
						break;
					case Axis.Z:
                        ret.Add(pt.Y,pt.Z,misc);
						break;
					default:
						throw new Exception("Can't convert from 2D to 3D.");
				}
			}
            return ret;
		}
		

		/// <summary>
		/// Copies the contents of this PolyLine2D into a new PointD array.
		/// </summary>
		/// <returns>An array of PointsDs.</returns>
		public PointD[] ToArray()
		{
			PointD[] arr=new PointD[Count];
			List.CopyTo(arr,0);
			return arr;
		}

		/// <summary>
		/// Copies the contents of this PolyLine2D into a new PointF array.
		/// </summary>
		/// <returns>An array of PointFs.</returns>

		public PointF[] ToArrayF()
		{
			PointD[] points=ToArray();
			PointF[] pointsF=new PointF[points.Length];
			for(int i=0;i<points.Length;i++)
				pointsF[i]=(PointF)points[i];
			return pointsF;
		}

		/// <summary>
		/// Gets the accumulated length of the polyline.
		/// </summary>
		public double AccumulatedLength
		{
			get
			{
				double length=0;
				// This sums the open path only; the closing segment is not included.
				for(int i=1;i<Count;i++)
					length+=this[i-1].Dist(this[i]);
				return length;
			}
		}

		/// <summary>
		/// Gets length of the segment with the given index.
		/// </summary>
		/// <param name="index">Index of segment.</param>
		/// <returns>Length of segment.</returns>
		public double Length(int index)
		{
			if(index<0 || index>=Count)
				throw new IndexOutOfRangeException("Index ("+index.ToString()+") is out of range for this PolyLine2D");
			PointD fromPoint;
			// Index 0 measures the closing segment from the last point, which matches Segment(0).
			if(index==0)
				fromPoint=this[Count-1];
			else
				fromPoint=this[index-1];
			return fromPoint.Dist(this[index]);
		}
        		
        /// <summary>
        /// Miscellanous field for temporary information.
        /// </summary>
        public double Misc
        {
            get{return misc;}
            set{misc=value;}
        }
        
        /// <summary>
        /// Gets the point in the list that is closest to the given point.
        /// </summary>
        /// <param name="x">X coordinate of the given point.</param>
        /// <param name="y">Y coordinate of the given point.</param>
        /// <returns>The point in this list that is closest to the point specified.</returns>
        public PointD NearestPoint(double x,double y)
        {
            return NearestPoint(new PointD(x,y));
        }
        
        /// <summary>
        /// Gets the point in the list that is closest to the given point.
        /// </summary>
        /// <param name="pnt">The point to measure distance to.</param>
        /// <returns>The point in this list that is closest to the point specified.</returns>
        public PointD NearestPoint(PointD pnt)
        {
            double distance;
            double mindistance=double.MaxValue;
            // Returns null when the list is empty.
            PointD minDistancePoint=null;
            foreach(PointD point in this)
            {
                distance=pnt.Dist(point);
                if(distance<mindistance)
                {
                    mindistance=distance;
                    minDistancePoint=point;
                }
            }
            return minDistancePoint;
        }

		#region overrides & methods from CollectionBase
		/// <summary>
		/// PointD point
		/// </summary>
		public PointD this[int index]
		{
			get
			{
				return (PointD)List[index];
			}
			set
			{ 
				List[index]=value;
			}
		}

		/// <summary>
		/// Adds point.
		/// </summary>
		/// <param name="y">Y value.</param>
		/// <param name="z">Z value.</param>
		public void Add(double y, double z)
		{
			this.Add(new PointD(y,z));
		}

		/// <summary>
		/// Adds all points in the given PolyLine2D.
		/// </summary>
		/// <param name="pl">The PolyLine2D to add from.</param>
		/// <param name="skipFirstPoint">True if first point should not be added.</param>
        public void Add(PolyLine2D pl, bool skipFirstPoint)
        {
            foreach(PointD pnt in pl)
            {
                if(skipFirstPoint)
                    skipFirstPoint=false;
                else
                    this.Add(pnt);
            }
        }

		/// <summary>
		/// To add a PointD at the end of the list.
		/// </summary>
		/// <param name="value">The PointD to add.</param>
		/// <returns></returns>
		public int Add(PointD value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// Return the index of point.
		/// </summary>
		/// <param name="value">The PointD to search for.</param>
		/// <returns>Point returns -1 if not found in list.</returns>
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// To isert PointD at a specific position.
		/// </summary>
		/// <param name="index">The index where to position should be inserted.</param>
		/// <param name="value">The PointD to insert at the specified index.</param>
		public void Insert(int index, PointD value)
		{
			List.Insert(index,value);
		}

        /// <summary>
        /// To insert one point at the position where the distance from old point to new point is minimized.
        /// </summary>
        /// <param name="value">Value to insert.</param>
		[Obsolete("Code is not verified")]
        public void Insert(PointD value)
        {
            // Stays -1 when no segment is found, and then nothing is inserted.
            int bestpos=-1;
            double mindist=double.MaxValue;
            // Find best position for insert, using end of segments to calculate the distance.
            GetMinDistance(value,ref bestpos,ref mindist);
            // If we found a segment to add in to
            if(bestpos>=0)
            {
                // Insert point at this position.
                List.Insert(bestpos,value);
            }
        }

        /// <summary>
        /// removes the PointD from the poly line.
        /// </summary>
        /// <param name="value">The PointD to remove.</param>
        public void Remove(PointD value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// Removes a range of PointDs from the poly line.
        /// </summary>
        /// <param name="index">The index where to remove from.</param>
        /// <param name="count">The number of PointDs to remove.</param>
        public void RemoveRange(int index,int count)
        {
            if(index<0)
                throw new ArgumentOutOfRangeException("index",index,"Index must be positive.");
            if(count<0)
                throw new ArgumentOutOfRangeException("count",count,"count must be positive.");
            // A range reaching past the end of the list throws before anything is removed.
            if(count>Count-index)
                throw new ArgumentException("Index is out of range.");
            // Each removal shifts the rest down, so the same index is removed repeatedly.
            while(count-->0)
                this.RemoveAt(index);
        }
        
		/// <summary>
		/// To check is the item list include a PointD.
		/// </summary>
		/// <param name="value">The PointD to search for.</param>
		/// <returns>True if PointD was found.</returns>
		public bool Contains(PointD value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Inserting an object into the PolyLine2D list.
		/// </summary>
		/// <param name="index">The index where the new object should accure.</param>
		/// <param name="value">The object to add.</param>
		protected override void OnInsert(int index, object value)
		{
			// Only PointD or a direct subclass passes; deeper subclasses are rejected.
			if(value.GetType()!=typeof(PointD)&&value.GetType().BaseType!=typeof(PointD))
				throw new ArgumentException("value must be of type PointD or be inherited from such.");
		}

		/// <summary>
		/// Removing an object from the PolyLine2D list.
		/// </summary>
		/// <param name="index">The index from where the element is removed.</param>
		/// <param name="value">The object to remove.</param>
		protected override void OnRemove(int index, object value) 
		{
			if(value.GetType()!=typeof(PointD)&&value.GetType().BaseType!=typeof(PointD))
				throw new ArgumentException("value must be of type PointD or be inherited from such.");
		}

		/// <summary>
		/// Change the value of an object in the list.
		/// </summary>
		/// <param name="index">The index of the object to change.</param>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if(newValue.GetType()!=typeof(PointD)&&newValue.GetType().BaseType!=typeof(PointD))
				throw new ArgumentException("newValue must be of type PointD or be inherited from such.");
		}

		/// <summary>
		/// Check that the value is an object of type PointD
		/// </summary>
		/// <param name="value">Value to check.</param>
		protected override void OnValidate(object value)
		{
			if(value.GetType()!=typeof(PointD)&&value.GetType().BaseType!=typeof(PointD))
				throw new ArgumentException("value must be of type PointD or be inherited from such.");
		}
		#endregion

		/// <summary>
		/// Gets a PolyLine2DList where parts are picked out of the given Rectangle.
		/// </summary>
		/// <param name="rect">The rectangle to intersect with.</param>
		/// <returns>A PolyLine2DList that are in the rectangle.</returns>
		public PolyLine2DList Intersect(RectangleF rect)
		{
            // An empty rectangle returns the whole polyline unclipped.
            if(rect.IsEmpty)
                return new PolyLine2DList(this);
			// A polyline whose bounds miss the rectangle gives null rather than an empty list.
			if(!rect.IntersectsWith(RectangleF.FromLTRB((float)this.MinY,(float)this.MinZ,(float)this.MaxY,(float)this.MaxZ)))
				return null;

            if(rect.Contains(RectangleF.FromLTRB((float)MinY,(float)MinZ,(float)MaxY,(float)MaxZ)))
				return new PolyLine2DList(this);
			PolyLine2DList list=new PolyLine2DList();
            PolyLine2D line=new PolyLine2D();
			// Starting from the last point makes the loop's first segment the closing segment,
			// Segment(0).
			bool lastPointIsInside=rect.Contains((PointF)this[Count-1]);
			if(lastPointIsInside)
				line.Add(this[Count-1]);
			for(int i=0;i<Count;i++)
			{
				bool pointInside=rect.Contains((PointF)this[i]);
				if(lastPointIsInside)
				{
					// Last point was inside
					if(pointInside)
						line.Add(this[i]);
					else
					{
						// A segment leaving the rectangle must cross its edge exactly once.
						PointD[] newpoints=Segment(i).Intersection(rect);
						if(newpoints!=null)
						{
							if(newpoints.Length!=1)
								throw new Exception("Error 63822");
							line.Add(newpoints[0]);
						}
						list.Add(line);
						line=new PolyLine2D();
					}
				}
				else if(pointInside)
				{
					// Last point was outside.
					PointD[] newpoints=Segment(i).Intersection(rect);
					if(newpoints!=null)
					{
						if(newpoints.Length!=1)
							throw new Exception("Error 63823");
						line.Add(newpoints[0]);
						// Entry point first, then the inside point, to keep the path order.
						line.Add(this[i]);
					}
				}
				else
				{
					// Both points was outside the line, try find intersection
					PointD[] newpoints=Segment(i).Intersection(rect);
					if(newpoints!=null)
					{
						// A segment passing fully through the rectangle gives both crossing
						// points.
						if(newpoints.Length==2)	// No points in list, but an intersection.
						{
							foreach(PointD p in newpoints)
								line.Add(p);
							list.Add(line);
							line=new PolyLine2D();
						}
						else
							throw new Exception("Error 63822");
					}
				}
				lastPointIsInside=pointInside;
			}
			// The last clipped piece is added when it holds points.
			if(line.Count>0)
				list.Add(line);
            return new PolyLine2DList(list);
		}

		/// <summary>
		/// Returns the Nth PolyLineSegment from point Index-1 to Index.
		/// </summary>
		/// <param name="index">The index to use.</param>
		/// <returns>The wanted Segment.</returns>
		public LineD Segment(int index)
		{
			if(index>=Count || index<0)
				throw new IndexOutOfRangeException("Line with index "+index.ToString()+" does not exist in Polyline2D.");
			else if (index==0)
				return new LineD(this[Count-1],this[0]);
			else return new LineD(this[index-1],this[index]);
		}

        /// <summary>
        /// Determine if the point is inside this shape.
        /// </summary>
        /// <param name="pt">The point to check.</param>
        /// <returns>True if inside otherwise false.</returns>
        public bool IsInside(PointD pt)
        {
            if(Count<=0)
                return false;
            // Create a far point in positive direction
            ArrayList insectpoints=new ArrayList();
            // This is a horizontal ray from pt toward +Y, used for even/odd crossing counting.
            LineD pos=new LineD(pt.Y,pt.Z,double.MaxValue,pt.Z);
            int hits=0;

            for(int i=0;i<Count;i++)
            {
                PointD res=Segment(i).Intersection(pos);
                if(res!=null)
                {
                    // Hits at the same position are counted once, so a ray through a shared vertex
                    // is not counted twice.
                    if(!insectpoints.Contains(res))
                    {
                        bool isContained=false;
                        foreach(Object o in insectpoints)
                        {
                            if(((PointD)o).EqualsPos(res))
                            {
                                isContained=true;
                                break;
                            }
                        }
                        if(!isContained)
                        {
                            insectpoints.Add(res);		// Add to list
                            hits++;
                        }
                    }
                }
            }
            // An odd number of crossings means the point is inside.
            return (hits%2)==1;
        }
        
        /// <summary>
        /// Mirror the PolyLine on the X-axis.
        /// </summary>
        /// <returns>A Mirrored copy of this PolyLine2D.</returns>
        public PolyLine2D MirrorX()
        {
            PolyLine2D res=new PolyLine2D();
            foreach(PointD pt in this)
            {
                res.Add(-pt.Y,pt.Z);
            }
            return res;
        }

        /// <summary>
        /// Finds the segment of this PolyLine2D nearest to the pt, if nearer than minDist.
        /// </summary>
        /// <param name="pt">The pt to measure distance to.</param>
        /// <param name="segmentindex">Set to the index of the nearest segment when one is found.</param>
        /// <param name="minDist">The distance to beat; set to the new minimum distance when a segment is found.</param>
        /// <returns>True if a segment nearer than minDist was found.</returns>
        public bool GetMinDistance(PointD pt,ref int segmentindex, ref double minDist)
        {
            if(Count<1)return false;
            double len;
            bool found=false;
            // Starts at 1, so the closing segment is never tested.
            for(int i=1;i<Count;i++)
            {
                // The absolute value is used here because GetDistanceFromLine carries a side sign.
                len=Math.Abs(Segment(i).GetDistanceFromLine(pt));
                if(len<minDist)
                {
                    minDist=len;
                    segmentindex=i;
                    found=true;
                }
            }
            return (found);
        }

        /// <summary>
        /// Axis to flip a PolyLine2D along.
        /// </summary>
        public enum FlipType
        {
            /// <summary>
            /// Negate the Z values.
            /// </summary>
            FlipZ = 0,
            /// <summary>
            /// Negate the Y values.
            /// </summary>
            FlipY = 1,
            /// <summary>
            /// Swap the Y and Z values.
            /// </summary>
            Flip45 = 2,
        }
    }
}
