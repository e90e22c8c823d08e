using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	/// <summary>
	/// A list of PolyLine2D.
	/// </summary>
	public class PolyLine2DList :	CollectionBase
	{
		#region Construction
		/// <summary>
		/// Constructs a new list with the given PolyLine2D array.
		/// </summary>
		/// <param name="polylineArray">The array of polylines.</param>
		public PolyLine2DList(PolyLine2D[] polylineArray)
		{
            // A null array throws here, unlike in the PolyLine2D constructors.
            foreach(PolyLine2D pl in polylineArray)
                this.Add(pl);
		}
		
		/// <summary>
		/// Constructs a new list with the PolyLine2D of another PolyLine2DList.
		/// </summary>
		/// <param name="list">The PolyLine2DList to copy from.</param>
		public PolyLine2DList(PolyLine2DList list)
		{
			foreach(PolyLine2D pl in list)
				this.Add(pl);
		}
		
		/// <summary>
		/// Construct a list with a given Polyline2D.
		/// </summary>
		/// <param name="polyline">The polyline to add.</param>
		public PolyLine2DList(PolyLine2D polyline)
		{
			this.Add(polyline);
		}

		/// <summary>
		/// Constructs a new empty PolyLine2DList.
		/// </summary>
		public PolyLine2DList()
		{
		}
		#endregion

		#region IComparable Methods
		/// <summary>
		/// Sort elements in the list.
		/// </summary>
		public void Sort()
		{
			if(Count<2)
				return;
			PolyLine2D[] lines=new PolyLine2D[Count];
			List.CopyTo(lines,0);
			// Ordering uses PolyLine2D.CompareTo, which compares Misc.
			Array.Sort(lines);
			List.Clear();
			foreach(PolyLine2D line in lines)
				List.Add(line);
		}
		#endregion

		#region CollectionBase methods & overrides
		/// <summary>
		/// Element of index position in PolyLine2D list.
		/// </summary>
		public PolyLine2D this[int index]
		{
			get
			{
				return (PolyLine2D)List[index];
			}
			set
			{ 
				List[index]=value;
			}
		}

		/// <summary>
		/// Adds all elements of a PolyLine2D array.
		/// </summary>
		/// <param name="list">The PolyLine2D array to add.</param>
		public void AddRange(PolyLine2D[] list)
		{
			foreach(PolyLine2D polyline in list)
				this.Add(polyline);
		}

		/// <summary>
		/// Adds all elements of a PolyLine2DList.
		/// </summary>
		/// <param name="list">The PolyLine2DList to add.</param>
		public void AddRange(PolyLine2DList list)
		{
			foreach(PolyLine2D polyline in list)
				this.Add(polyline);
		}

		/// <summary>
		/// To add a polyline at the end of the list.
		/// </summary>
		/// <param name="value">The polyline to add.</param>
		/// <returns></returns>
		public int Add(PolyLine2D value)
		{
			return List.Add(value);
		}

		/// <summary>
		/// Return the index of polyline.
		/// </summary>
		/// <param name="value">The polyline to search for.</param>
		/// <returns>-1 if polyline is not found.</returns>
		public int IndexOf(object value)
		{
			return List.IndexOf(value);
		}

		/// <summary>
		/// To isert polyline at a specific position.
		/// </summary>
		/// <param name="index">The index where to position should be inserted.</param>
		/// <param name="value">The polyline to insert at the specified index.</param>
		public void Insert(int index, PolyLine2D value)
		{
			List.Insert(index,value);
		}

		
		/// <summary>
		/// removes the polyline from the list.
		/// </summary>
		/// <param name="value">The polyline to remove.</param>
		public void Remove(PolyLine2D value)
		{
			List.Remove(value);
		}
        
		/// <summary>
		/// To check is the item list include the polyline.
		/// </summary>
		/// <param name="value">the polyline to search for.</param>
		/// <returns>true if polyline is found.</returns>
		public bool Contains(PolyLine2D value)
		{
			return List.Contains(value);
		}

		/// <summary>
		/// Inserting an object into the PolyLine2D list.
		/// </summary>
		/// <param name="index">The index where the new object should accure at.</param>
		/// <param name="value">The value to add.</param>
		protected override void OnInsert(int index, object value)
		{
			// Only PolyLine2D or a direct subclass is accepted.
			if(value.GetType()!=typeof(PolyLine2D)&&value.GetType().BaseType!=typeof(PolyLine2D))
				throw new ArgumentException("value must be of type PolyLine2D or be inherited from such.");
		}

		/// <summary>
		/// Removing an object from the PolyLine2D list.
		/// </summary>
		/// <param name="index">The index of the polyline to remove.</param>
		/// <param name="value">The polyline to remove.</param>
		protected override void OnRemove(int index, object value) 
		{
			if(value.GetType()!=typeof(PolyLine2D)&&value.GetType().BaseType!=typeof(PolyLine2D))
				throw new ArgumentException("value must be of type PolyLine2D or be inherited from such.");
		}

		/// <summary>
		/// Change the value of an polyline in the list.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if(newValue.GetType()!=typeof(PolyLine2D) && newValue.GetType().BaseType!=typeof(PolyLine2D))
				throw new ArgumentException("newValue must be of type PolyLine2D or be inherited from such.");
		}

		/// <summary>
		/// Check that the value is a polyline
		/// </summary>
		/// <param name="value">Value to check for validity.</param>
		protected override void OnValidate(object value)
		{
			if(value.GetType()!=typeof(PolyLine2D)&&value.GetType().BaseType!=typeof(PolyLine2D))
				throw new ArgumentException("value must be of type PolyLine2D or be inherited from such.");
		}
		#endregion
		
		/// <summary>
		/// Find boundery segments around the point pt and returns them in a new PolyLine2D.
		/// </summary>
		/// <param name="pt">The point to find boundery segments against.</param>
		/// <returns>A PolyLine2D of boundery segments.</returns>
		public PolyLine2D GetBounderySegments(PointD pt)
		{
            double mindist=double.MaxValue;
            int segmentIndex=-1;
            int plIndex=-1;
            
            PolyLine2D boundery=new PolyLine2D();
            
			// Find line nearest the point specified
			for(int i=0;i<Count;i++)
				if(this[i].GetMinDistance(pt,ref segmentIndex,ref mindist))
					plIndex=i;
		
            // No polyline had a usable segment, so there is no start edge.
            if(segmentIndex==-1)
                return null;
            LineD pointSeg=this[plIndex].Segment(segmentIndex);
            boundery.Add(pointSeg.P1);
            boundery.Add(pointSeg.P2);

            // The sign of the distance tells which side pt lies on, and that picks the turning
            // direction for the walk.
            bool wasLastPointInLeft1=(pointSeg.GetDistanceFromLine(pt)>0);
            
            // This caps the recursion depth; going past it throws.
            int maxloop=100;
            firstSegmentReversed=false;
            Trace.WriteLine("\nStart line:"+pointSeg.ToString());
            if(GetSegmentsAroundCompartment(wasLastPointInLeft1,ref boundery, ref maxloop))
				return boundery;
            return null;
		}

        private bool firstSegmentReversed;

        private bool GetSegmentsAroundCompartment(bool followLeft, ref PolyLine2D boundery, ref int maxloop)
        {
            Trace.WriteLine(maxloop.ToString()+" Search boundery segments","PolyLine2D.dbg");
            if(boundery.Count<1)
            {
                Trace.WriteLine("No initial boundery made!");
                return false;
            }
            // Each call uses one unit; when it runs out the search throws instead of returning
            // false.
            if(maxloop--<0)
                throw new Exception("Continous loop occured in search of boundery lines in PolyLine2DList.");
            LineD lastSeg=boundery.Segment(boundery.Count-1);
            PointD firstPoint=boundery[0];
            
            foreach(LineD seg in GetNextPossibleBounderySegments(lastSeg, followLeft))
            {
                // A segment leading straight back to the previous point is a dead end.
                if(seg.P2.EqualsPos(boundery[boundery.Count-2]))
                    continue;
                // Getting back to the start point closes the compartment.
                if(seg.P2.EqualsPos(firstPoint))
                {
                    boundery.Add(seg.P2);
                    return true;
                }
                // Assure we don't get into a endless loop....
                for(int i=0;i<boundery.Count;i++)
                {
                    // Meeting an earlier point closes a loop that does not include the start, so
                    // the leading points are dropped.
                    if(seg.P2.EqualsPos(boundery[i]))
                    {
                        boundery.RemoveRange(0,i);
                        boundery.Add(seg.P2);
                        Trace.WriteLine("Found boundery, but ignore first "+i.ToString()+" segments.","PolyLine2D.dbg");
                        return true;
                    }
                }
               

                
                boundery.Add(seg.P2);
                Trace.WriteLine("Add line "+seg.ToString(),"PolyLine2D.dbg");
                if(GetSegmentsAroundCompartment(followLeft,ref boundery,ref maxloop))
                    return true;
                else
                {
                    // clean up
                    int i=boundery.IndexOf(seg.P2);
                    int j=boundery.Count-i;
                    boundery.RemoveRange(i,j);
                    Trace.WriteLine("Skip line "+seg.ToString(),"PolyLine2D.dbg");
                }
            }
            // Only two were found in the first operation.
            if(boundery.Count==2 && !firstSegmentReversed)
            {
                firstSegmentReversed=true;
                LineD newLast=new LineD(boundery[1],boundery[0]);
                
                // Change follow direction.
                followLeft=!followLeft;
                boundery.Clear();
                boundery.Add(newLast.P1);
                boundery.Add(newLast.P2);
                Trace.WriteLine("Reverse first segment.","PolyLine2D.dbg");
                return GetSegmentsAroundCompartment(followLeft,ref boundery,ref maxloop);
            }
            
            return false;
        }
        
        
        /// <summary>
        /// Gets segments with endpoint fromPoint that are not colliding with all polylines in this
        /// PolyLine2DList.
        /// </summary>
        /// <param name="fromSeg">The segment to search segments from, or around..</param>
        /// <param name="followLeft">True on clockwise or false for counter clockwise.</param>
        /// <returns>An ArrayList of segments.</returns>
        private ArrayList GetNextPossibleBounderySegments(LineD fromSeg, bool followLeft)
        {
            PointD fromPoint=fromSeg.P2;
            LineD[] segmentsfound=GetSegmentsConnectedTo(fromPoint);
            
            ArrayList sorted=new ArrayList();
			foreach(LineD seg in segmentsfound)
            {
                LineD useSeg;
                // flip if P2 is the same as this point.
                if(fromPoint.EqualsPos(seg.P2))
                    useSeg=new LineD(seg.P2,seg.P1);
                else
                    useSeg=new LineD(seg.P1,seg.P2);
                // The turn angle is wrapped into a half-open range, closed on different sides for
                // left and right, so a U-turn sorts consistently.
                double ang=useSeg.AngleX-fromSeg.AngleX;
                if(followLeft)
                {
                    if(ang>=Math.PI)
                        ang-=2*Math.PI;
                    if(ang<-Math.PI)
                        ang+=2*Math.PI;
                }
                else
                {
                    if(ang>Math.PI)
                        ang-=2*Math.PI;
                    if(ang<=-Math.PI)
                        ang+=2*Math.PI;
                }
                // Segments of 0.1 or less are dropped, and Misc holds the turn angle used for
                // sorting.
                if(useSeg.Length>0.1)
                {
                    useSeg.Misc=ang;
                    sorted.Add(useSeg);
                }
            }
            
            // Ascending order by turn angle; it is reversed when following left, so the sharpest
            // turn toward that side comes first.
            sorted.Sort();
            if(followLeft)
                sorted.Reverse();
            
            return sorted;
        }
        
        private LineD[] GetSegmentsConnectedTo(PointD p)
        {
            ArrayList lines=new ArrayList();
            foreach(PolyLine2D pl in this)
            {
                for(int seg=0;seg<pl.Count;seg++)
        		{
                    // Points within 0.1 count as connected, so the lines do not have to share
                    // exact positions.
                    if(p.Dist(pl[seg])<0.1)
                    {
                        // Only open-path neighbours are added; the closing segment is never
                        // returned.
                        if(seg<(pl.Count-1))
                            lines.Add(pl.Segment(seg+1));
                        if(seg>0)
                            lines.Add(pl.Segment(seg));
                    }
                }
            }
            if(lines.Count>0)
                 return (LineD[])lines.ToArray(typeof(LineD));
            else
                return new LineD[0];
        }

        /// <summary>
        /// Find a rectangle that will contain this polyline
        /// </summary>
        /// <returns></returns>
        public RectangleF GetBoundingRect()
        {
            // The union starts from an empty rectangle at the origin, so the result always
            // includes (0,0).
            RectangleF rect=new RectangleF();
            foreach(PolyLine2D pl in this.List)
            {
                rect=RectangleF.Union(rect,pl.GetBoundingRect());
            }
            return rect;
        }
	}
}
