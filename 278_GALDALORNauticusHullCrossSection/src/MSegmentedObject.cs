using System;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class MSegmentedObject : MPilotObject
    {
        private readonly MPanelCollection<MSegment> _segments = new MPanelCollection<MSegment>();

        public MPanelCollection<MSegment> Segments => _segments;

        //////////////////////////////////////////////////////////////
        #region curve library functions
        //////////////////////////////////////////////////////////////
        // The following functions are needed in order to hide the format
        // of the curves
        //
        ///////////////////////////////////////////////////////////////////

        public double curAngle(MPoint positionP)
        {
            return MCurLib.curAngle(this, positionP);
        }

        /// <summary>
        /// Calculate the length of the curve
        /// </summary>
        /// <returns></returns> The length of the current curve
        public double curLen(MPoint p1, MPoint p2)
        {
            return MCurLib.curLen(this, p1, p2);
        }

        public double curLen(MPoint p2)
        {
            // When p2 is null the length is 0.0 and the curve library is never called.
            if (p2 == null)
                return 0.0;
            return MCurLib.curLen(this, StartPoint, p2);
        }


        /// <summary>
        /// This routine makes the linkage for the current curve based on point with index < nPoints.
        /// All old linkages are kept, unless they are too close to the new.
        /// <param name="nPoints"> The first nPoints of the linkage table is updated </param>
        /// <param name="pt"> Points to be contolled by linkage </param>
        /// <param name="ri"> Linkage constraints, either: -1, or > 0.0, or 0.0 </param>
        /// <param name="rotDir"> Rotational direction (ClockwiseRotation, CounterClockwiseRotation, NoRotation </param>
        /// <param name="knP"> Id of point that will be moved </param>
        public Int32 curLinkage(bool cirAdj, int nPoints, MPoint[] pt,
                            double[] ri, MEnumRotationDirection[] rotDir, int[] knP)
        {
            return MCurLib.curLinkage(cirAdj, nPoints, pt, ri, rotDir, knP, this);
        }

        /// <summary>
        /// This routine finds the first intersection between two cLin2 the closest 
        /// intersection point to the start_point of "this".
        /// </summary>
        /// <param name="fromStart"> Set to 1 if intersection closest to start point is required </param>
        /// <param name="cLin2"> Curve segment  </param>
        /// <param name="nextPt"> Found intersection point </param>
        /// <param name="segNo1"> Search segment Id </param>
        /// <param name="segNo2"> Intersected segment Id </param>
        /// <param name="dist1"> Distance from start_point to intersection point along curve </param>
        /// <param name="dist2">Distance from start location in cLin2 to intersection point </param> 
        public int curIntersect(int fromStart, MSegmentedObject cLin2, ref MPoint nextPt,
                            ref int segNo1, ref int segNo2, ref double dist1, ref double dist2)
        {
            return MCurLib.curIntersect(fromStart, this, cLin2, ref nextPt, ref segNo1,
                                ref segNo2, ref dist1, ref dist2);
        }

        /// <summary>
        /// Get the coordinates of a point that lies at a certain distance from start or end position.
        /// </summary>
        /// <param name="fCurveDist"> Either curve or chord distance along the curve </param>
        /// <param name="distRef"> Distance reference </param>
        /// <param name="aPoint">Resulting point</param>
        /// <param name="dSegNo">Segment number that aPoint is located</param>
        /// <returns></returns>
        public int curNewPoint(MNode pStart, double fCurveDist, MEnumDistRef distRef, MPoint aPoint, ref int dSegNo)
        {
            return MCurLib.curNewPoint(this, pStart, fCurveDist, distRef, aPoint, ref dSegNo);
        }

        public int curNewPoint(MPoint pStart, double fCurveDist, MEnumDistRef distRef, MPoint aPoint, ref int dSegNo)
        {
            return MCurLib.curNewPoint(this, pStart, fCurveDist, distRef, aPoint, ref dSegNo);
        }

        public double distPoint2Curve(MPoint p, ref MPoint q, ref int seg)
        {
            return MCurLib.distPoint2Curve(this, p, ref q, ref seg);
        }

        public int curNewPoint(double distance, ref MPoint pNew)
        {
            // An empty curve returns -1 because it has no start node to measure from.
            if (Segments.IsEmpty())
                return -1;
            int dSegno = -1;
            // The distance is measured along the curve, starting from the start node.
            return curNewPoint(StartNode, distance, MEnumDistRef.DISTCURVE, pNew, ref dSegno);
        }
        #endregion curve library function

        ////////////////////////////////////////////////////////////////////
        #region  Query support
        /////////////////////////////////////////////////////////////////////
        public MNode StartNode
        {
            get
            {
                // On an empty curve this is null, so StartPoint is null as well.
                if (Segments.Count > 0)
                {
                    return Segments[0].StartNode;
                }
                return null;
            }
        }

        public MNode EndNode
        {
            get
            {
                // On an empty curve this is null, so EndPoint is null as well.
                if (Segments.Count > 0)
                {
                    return Segments[Segments.Count - 1].EndNode;
                }
                return null;
            }
        }

        public MPoint StartPoint
        {
            get { return StartNode; }
        }

        public MPoint EndPoint
        {
            get { return EndNode; }
        }

        public MSegment StartSegment
        {
            get
            {
                if (Segments.Count > 0)
                {
                    return Segments[0];
                }
                return null;
            }
        }

        public MSegment EndSegment
        {
            get
            {
                if (Segments.Count > 0)
                {
                    return Segments[Segments.Count - 1];
                }
                return null;
            }
        }

        #endregion

        ////////////////////////////////////////////////////////////////////
        #region manipulators
        ////////////////////////////////////////////////////////////////////

        /// <summary>
        /// This method updates the linkage of the curve.  The linkage, after updating, will contain curve information for
        /// all segments in the curve.
        /// <remarks> Due to the dependancy between the curve geometry and the linkage, a method for updating the linkage
        /// is needed from time to time.</remarks>
        //////////////////////////////////////////////////////////////////////
        public void updateLinkage()
        {
            // stiffRad holds the index of the last segment whose radius is not locked; -1 means
            // every radius is locked.
            int stiffRad = -1;
            // With no segments there is no start node to read, so the method returns before
            // building any arrays.
            int geoItem = this.Segments.GetItemsInContainer();
            if (geoItem == 0)
            {
                return;
            }
            else
            {
                // There is one more point than there are segments: positions[0] is the start of
                // segment 0 and positions[i + 1] is the end of segment i. For 3 segments this
                // gives 4 positions and 3 radii.
                MPoint[] positions = new MPoint[geoItem + 1];            // the position of the points
                double[] radii = new double[geoItem];                  // the constraint on the radii
                MEnumRotationDirection[] rotDir = new MEnumRotationDirection[geoItem];
                int[] knP = new int[geoItem + 1];

                MContainerIterator<MSegment> cIter = this.Segments.InitIterator();

                MPoint p1 = new MPoint(cIter.Current().StartNode);

                positions[0] = new MPoint(p1);
                knP[0] = 0;


                int i = 0;
                while (i < geoItem)
                {
                    MPoint p2 = new MPoint(cIter.Current().EndNode);
                    positions[i + 1] = new MPoint(p2);

                    double aRadius = cIter.Current().Radius;

                    // Radius codes passed to the linkage: 0.0 for an unlocked radius, the locked
                    // radius when it is positive, and -1.0 for a locked radius that is zero or
                    // negative.
                    if (cIter.Current().isRadiusLocked() == false)
                    {
                        radii[i] = 0.0;
                        stiffRad = i;
                    }
                    else if (aRadius > 0.0)
                    {
                        radii[i] = aRadius;
                    }
                    else
                    {
                        radii[i] = -1.0;
                    }

                    rotDir[i] = cIter.Current().RotationDirection;
                    knP[i + 1] = 0;

                    ++i;
                    ++cIter;
                }
                // A point is marked only when the last unlocked segment is neither the first nor
                // the last and the segment before it does not carry the -1 code. That point is the
                // shared node between that segment and the next one.
                if (stiffRad > 0 && stiffRad < geoItem - 1 && radii[stiffRad - 1] > -MConst.TOLERANCE)
                {
                    knP[stiffRad + 1] = 1;
                }

                bool cirAdj = false;
                // The point count passed here is geoItem + 1, so the linkage covers every segment
                // end as well as the start point.
                curLinkage(cirAdj, geoItem + 1, positions, radii, rotDir, knP);

                // This second pass reads the radii after the linkage has run. Any segment whose
                // radius is now under 0.01 in absolute value becomes straight with no rotation.
                cIter.Restart();
                i = 0;
                while (i < geoItem)
                {
                    if (Math.Abs(cIter.Current().Radius) < 0.01)
                    {
                        cIter.Current().Form = MEnumForm.Straight;
                        cIter.Current().RotationDirection = MEnumRotationDirection.NoRotation;
                    }

                    ++i;
                    ++cIter;
                }
                // This runs last so that the curve distances are computed from the geometry
                // produced by the linkage.
                updateCurveDistance();
            }
        }

        /// <summary>
        /// This method updates the current curve distance and the distance from the first segment for each of the segments
        /// in the curve.
        /// <remarks> Due to the nature of the exchange of segment information in the Nauticus framework, a method for
        /// structural curve consistency after changes, is needed.</remarks>
        /// </summary>
        public void updateCurveDistance()
        {
            _segments.updateCurveDistance();
        }


        /// <summary>
        /// Splis a curve into to two according to the position of the segment.
        /// </summary>
        /// <param name="newPanel"> Panel (curve) that will take second part of split </param>
        /// <param name="segmentAtSplit">Segment that defines split position</param>
        /// <returns></returns>
        public int SplitAtSegment(MPanel newPanel, MSegment segmentAtSplit)
        {
            // The iterator is advanced before the current segment is moved. This keeps it from
            // standing on a segment that has just left this container.
            MContainerIterator<MSegment> it = Segments.InitIterator();
            bool tripped = false;

            while (it.Current() != null)
            {
                MSegment s = it.Current();
                it++;

                if (s == segmentAtSplit)
                {
                    tripped = true;
                }
                // After segmentAtSplit is found, the next segment is moved to newPanel and the
                // scan starts again from the beginning. segmentAtSplit itself stays, and each
                // rescan moves one more segment that follows it, until only segments up to and
                // including segmentAtSplit remain.
                if (tripped && s != segmentAtSplit)
                {
                    s.MoveToPanel(newPanel);
                    tripped = false;
                    it.Restart();
                }
            }
            // The result is always 1, even when segmentAtSplit is not in this curve and nothing is
            // moved.
            return 1;
        }
        #endregion

        public void UpdateRelations(MCrossSection cs, MPanel panel)
        {
            foreach (MSegment s in Segments)
            {
                s.UpdateRelations(cs, panel);
            }
        }
    }
}
