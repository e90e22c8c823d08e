namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel.Design;
    using System.IO.Compression;
    using System.Linq;
    using GALDALOR.Commons.SurfaceGeometry.Helpers;

    public partial class SurfaceObject
    {
        #region Add Int-Refs to Limits
        /// <summary>
        /// Add limit curve IntRef to mesh curves based on bounding box (BB) intersection points
        /// </summary>
        /// <param name="limitCurve">The limit curve</param>
        /// <param name="connectedPoints">List of points in 3D that (when compared to limit curve CurvePoint) connects limit curve and BB</param>
        /// <param name="bb">The bounding box of this surface</param>
        /// <param name="tolerance">Tolerance</param>
        private void AddIntersectionReferenceToLimitFromBoundingBoxIntersection(Curve limitCurve, List<Tuple<EnumCoordinate, double>> connectedPoints, BoundingBox bb, double tolerance)
        {
            // Candidates come from the first connected point. Each later connected point only
            // checks whether it shares at least one candidate with that first set; later points
            // never add to it.
            var sameValueInt = new List<CurvePoint>();
            // True only during the first loop pass. It is cleared after every pass, even when that
            // entry's coordinate matched no branch, so only connectedPoints[0] can ever seed
            // candidates.
            bool startValueInt = true;

            //Try to add BB point to limit based on first match
            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching BB point for corresponding coordinate
                if (connectedPoint.Item1 == EnumCoordinate.X)
                {
                    // Filtering uses a strict less-than, so a difference exactly equal to
                    // tolerance does not match. With tolerance 0.01, X values 1.000 and 1.0099
                    // match, but 1.000 and 1.010 do not.
                    var intRefs = limitCurve.IntersectionReferences.Where(p => Math.Abs(p.X - connectedPoint.Item2) < tolerance).ToList();

                    // If connectedPoints is empty, none of these passes seed anything. The method
                    // then falls through to the last strategy and adds nothing.
                    if (startValueInt)
                    {
                        sameValueInt.AddRange(intRefs);
                    }
                    else if (sameValueInt.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on X value
                        return;
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Y)
                {
                    var intRefs = limitCurve.IntersectionReferences.Where(p => Math.Abs(p.Y - connectedPoint.Item2) < tolerance).ToList();

                    if (startValueInt)
                    {
                        sameValueInt.AddRange(intRefs);
                        
                    }
                    else if (sameValueInt.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Y value
                        return;
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Z)
                {
                    var intRefs = limitCurve.IntersectionReferences.Where(p => Math.Abs(p.Z - connectedPoint.Item2) < tolerance).ToList();

                    if (startValueInt)
                    {
                        sameValueInt.AddRange(intRefs);
                        
                    }
                    else if (sameValueInt.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Z value
                        return;
                    }
                }
                startValueInt = false;
            }


            // With a single connected point nothing can be cross-checked, so any candidate found
            // on that one coordinate counts as a match.
            if (connectedPoints.Count == 1 && sameValueInt.Count > 0)
            {
                // If we got one and only BB match, stop processing
                return;
            }

            //Try to add BB point to limit's first segment position from first segments on same polygon as limit
            sameValueInt.Clear();
            startValueInt = true;
            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching segment start position pointto limits BB points 
                if (connectedPoint.Item1 == EnumCoordinate.X && limitCurve.Segments.Count > 1)
                {
                    // Segments[0] is excluded by reference, so the curve's own start point is
                    // never a candidate here. Only inner joints between segments can match.
                    var intRefs = limitCurve.Segments.Where(s => limitCurve.Segments[0] != s && Math.Abs(s.StartPoint.X - connectedPoint.Item2) < tolerance).Select(s => s.StartPoint).ToList();
                    if (startValueInt)
                    {
                        sameValueInt.AddRange(intRefs);
                        
                    }
                    else if (sameValueInt.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on X value
                        foreach (var point in sameValueInt)
                            if (intRefs.Contains(point))
                            {
                                // A copy of the segment start point is stored, not the point
                                // itself. AddIfValueNotExisting keeps a value that is already
                                // present from being added twice.
                                limitCurve.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(point));
                            }
                        // The method returns after the first coordinate that confirms a match.
                        // Later connected points are not examined.
                        return;
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Y && limitCurve.Segments.Count > 1)
                {
                    var intRefs = limitCurve.Segments.Where(s => limitCurve.Segments[0] != s && Math.Abs(s.StartPoint.Y - connectedPoint.Item2) < tolerance).Select(s => s.StartPoint).ToList();
                    if (startValueInt)
                    {
                        sameValueInt.AddRange(intRefs);
                        
                    }
                    else if (sameValueInt.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Y value
                        foreach (var point in sameValueInt)
                            if (intRefs.Contains(point))
                            {
                                limitCurve.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(point));
                            }
                        return;
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Z && limitCurve.Segments.Count > 1)
                {
                    var intRefs = limitCurve.Segments.Where(s => limitCurve.Segments[0] != s && Math.Abs(s.StartPoint.Z - connectedPoint.Item2) < tolerance).Select(s => s.StartPoint).ToList();
                    if (startValueInt)
                    {
                        sameValueInt.AddRange(intRefs);
                        
                    }
                    else if (sameValueInt.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Z value
                        foreach (var point in sameValueInt)
                            if (intRefs.Contains(point))
                            {
                                limitCurve.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(point));
                            }
                        return;
                    }
                }
               
                startValueInt = false;
            }

            // Unlike the first strategy, a lone connected point here does add its candidates.
            // Every segment start within tolerance of that single coordinate is stored.
            if (connectedPoints.Count == 1 && sameValueInt.Count > 0)
            {
                // If we got one and only BB match, stop processing
                foreach (var point in sameValueInt)
                    limitCurve.IntersectionReferences.AddIfValueNotExisting(new CurvePoint(point));
                return;
            }


            //Try to add BB point to limit's first curvepoint matching match. If two matches exist, chose the last
            sameValueInt.Clear();
            // This strategy reads CurvePoints[0] and the last curve point, so the limit must have
            // at least one curve point or indexing throws.
            startValueInt = true;
            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching BB point to limits first curvepoint 
                if (connectedPoint.Item1 == EnumCoordinate.X)
                {
                    // The last curve point is only tested when the first does not match, because
                    // of the else-if. When both ends lie on the same plane, only the first end is
                    // used.
                    if (Math.Abs(limitCurve.CurvePoints[0].X - connectedPoint.Item2) < tolerance)
                    {
                        if (startValueInt)
                        {
                            // The curve's own end point is collected here, not a copy, and this
                            // strategy never stores it. It only decides whether to stop before the
                            // plane-intersection fallback.
                            sameValueInt.Add(limitCurve.CurvePoints[0]);
                        }
                        else if (sameValueInt.Contains(limitCurve.CurvePoints[0]))
                        {
                            //Match found on first curvepoint X
                            return;
                        }
                    }
                    else if (Math.Abs(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1].X - connectedPoint.Item2) < tolerance)
                    {

                        if (startValueInt)
                        {
                            sameValueInt.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);
                        }
                        else if (sameValueInt.Contains(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]))
                        {
                            //Match found on last curvepoint X
                            return;
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Y)
                {
                    if (Math.Abs(limitCurve.CurvePoints[0].Y - connectedPoint.Item2) < tolerance)
                    {
                        if (startValueInt)
                        {
                            sameValueInt.Add(limitCurve.CurvePoints[0]);
                        }
                        else if (sameValueInt.Contains(limitCurve.CurvePoints[0]))
                        {
                            //Match found on first curvepoint Y
                            return;
                        }
                    }
                    else if (Math.Abs(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1].Y - connectedPoint.Item2) < tolerance)
                    {
                        if (startValueInt)
                        {
                            sameValueInt.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);
                        }
                        else if (sameValueInt.Contains(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]))
                        {
                            //Match found on last curvepoint Y
                            return;
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Z)
                {
                    if (Math.Abs(limitCurve.CurvePoints[0].Z - connectedPoint.Item2) < tolerance)
                    {
                        if (startValueInt)
                        {
                            sameValueInt.Add(limitCurve.CurvePoints[0]);
                        }
                        else if (sameValueInt.Contains(limitCurve.CurvePoints[0]))
                        {
                            //Match found on first curvepoint Z
                            return;
                        }
                    }
                    else if (Math.Abs(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1].Z - connectedPoint.Item2) < tolerance)
                    {
                        if (startValueInt)
                        {
                            sameValueInt.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);
                        }
                        else if (sameValueInt.Contains(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]))
                        {
                            //Match found on last curvepoint Z
                            return;
                        }
                    }
                }
                startValueInt = false;
            }
            // A single connected point that touches either end of the limit ends processing
            // without adding an intersection reference.
            if (connectedPoints.Count == 1 && sameValueInt.Count > 0)
            {
                // If we got one and only match, stop processing
                return;
            }


            //Try to add BB point to limit's first curvepoint matching match or any segment that is on the same plane (X, Y or Z). Mostly relevant when limit is a planes edge.
            sameValueInt.Clear();
            startValueInt = true;

            // Unlike the earlier strategies, matches from every later connected point are
            // accumulated here instead of returning at the first one. A point can therefore appear
            // more than once.
            var allIntRefs = new List<CurvePoint>();
            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching BB point to limits first curvepoint or limit lying on same plane
                if (connectedPoint.Item1 == EnumCoordinate.X)
                {
                    
                    //Find all intRefs for limit based on coordinate value
                     var limitIntRefs = limitCurve.Intersect(EnumIntersectPlane.X, connectedPoint.Item2);

                    if (startValueInt)
                    {
                        sameValueInt.AddRange(limitIntRefs);
                    }
                    else if (sameValueInt.Any(r => limitIntRefs.Contains(r)))
                    {
                        //Match found on limits intRefs X
                        foreach (var point in sameValueInt)
                            if (limitIntRefs.Contains(point))
                            {
                                allIntRefs.Add(point);
                            }
                    }

                }
                else if (connectedPoint.Item1 == EnumCoordinate.Y)
                {
                    //Find all intRefs for limit based on coordinate value
                    var limitIntRefs = limitCurve.Intersect(EnumIntersectPlane.Y, connectedPoint.Item2);

                    if (startValueInt)
                    {
                        sameValueInt.AddRange(limitIntRefs);
                    }
                    else if (sameValueInt.Any(r => limitIntRefs.Contains(r)))
                    {
                        //Match found on limits intRefs Y
                        foreach (var point in sameValueInt)
                            if (limitIntRefs.Contains(point))
                            {
                                allIntRefs.Add(point);
                            }
                    }

                }
                else if (connectedPoint.Item1 == EnumCoordinate.Z)
                {
                    //Find all intRefs for limit based on coordinate value
                    var limitIntRefs = limitCurve.Intersect(EnumIntersectPlane.Z, connectedPoint.Item2);

                    if (startValueInt)
                    {
                        sameValueInt.AddRange(limitIntRefs);
                    }
                    else if (sameValueInt.Any(r => limitIntRefs.Contains(r)))
                    {
                        //Match found on limits intRefs Z
                        foreach (var point in sameValueInt)
                            if (limitIntRefs.Contains(point))
                            {
                                allIntRefs.Add(point);
                            }
                    }

                }
                startValueInt = false;
            }

            // With one connected point there is nothing to cross-check, so all its plane crossings
            // become candidates. The boundary test below still filters them.
            if (connectedPoints.Count == 1)
            {
                allIntRefs.AddRange(sameValueInt);
            }

            if (allIntRefs.Count > 0)
            {
                // Only the first collected candidate that lies on the box boundary within
                // tolerance is stored. The others are dropped, so the order of connectedPoints and
                // of the Intersect results decides which point wins.
                var point = allIntRefs.FirstOrDefault(p => bb.IsPointOnBoundary(p.Point3D, tolerance));
                if (point != null)
                {
                    // Nothing is added when no candidate lies on the box boundary within
                    // tolerance.
                    limitCurve.IntersectionReferences.AddIfValueNotExisting(point);
                }
            }

            return;
        }
        /// <summary>
        /// Add limit curve IntRef to mesh curves based on touching bounding box (BB) intersection points
        /// </summary>
        /// <param name="limitCurve">The limit curve</param>
        /// <param name="connectedPoints">List of points in 3D that (when compared to limit curve CurvePoint) connects limit curve and BB</param>
        /// <param name="limitCurveWithBB">The limit curve for BB</param>
        /// <param name="tolerance">Tolerance</param>
        private void AddIntersectionReferenceToLimitsFromTouchingBoundingBox(Curve limitCurve, List<Tuple<EnumCoordinate, double>> connectedPoints, Curve limitCurveWithBB, double tolerance)
        {
            //To check for projection intersection in borderline cases, we check tolerance*2 range.
            double tolerance_middle = tolerance * 2;

            // Intersection references common to both curves are computed once with the doubled
            // tolerance. Every later strategy passes them to AddBBIntRefsToLimitCurveEndsTolerant.
            var alowableIntRefs = GetCommonIntersectionReferences(limitCurve, limitCurveWithBB, tolerance_middle);

            // First, see if we are lucky and we find a BB point that fits the limit. We give prority for points from the the limits BB 
            // Try to add BB point to limit based on first match
            var coordinateValueAndBBPoints = new List<CurvePoint>();
            // Confirmed candidates are collected here and handed to
            // AddBBIntRefsToLimitCurveEndsTolerant. They are not added directly, as in the other
            // method. A candidate can be listed more than once when several later connected points
            // confirm it.
            var matchingBBPointsInToleranceRange = new List<CurvePoint>();
            bool startValue = true;
            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching BB point for corresponding coordinate
                if (connectedPoint.Item1 == EnumCoordinate.X)
                {
                    // Candidates come from limitCurveWithBB's intersection references, not
                    // limitCurve's, because those points have priority. The filter still uses the
                    // single tolerance, not the doubled one.
                    var intRefs = limitCurveWithBB.IntersectionReferences.Where(p => Math.Abs(p.X - connectedPoint.Item2) < tolerance).ToList();

                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(intRefs);
                    }
                    else if (coordinateValueAndBBPoints.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on X value
                        foreach (var intRef in coordinateValueAndBBPoints)
                        {
                            if (intRefs.Contains(intRef))
                            {
                                matchingBBPointsInToleranceRange.Add(intRef);
                            }
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Y)
                {
                    var intRefs = limitCurveWithBB.IntersectionReferences.Where(p => Math.Abs(p.Y - connectedPoint.Item2) < tolerance).ToList();

                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(intRefs);

                    }
                    else if (coordinateValueAndBBPoints.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Y value
                        foreach (var intRef in coordinateValueAndBBPoints)
                        {
                            if (intRefs.Contains(intRef))
                            {
                                matchingBBPointsInToleranceRange.Add(intRef);
                            }
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Z)
                {
                    var intRefs = limitCurveWithBB.IntersectionReferences.Where(p => Math.Abs(p.Z - connectedPoint.Item2) < tolerance).ToList();


                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(intRefs);
                    }
                    else if (coordinateValueAndBBPoints.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Z value
                        foreach (var intRef in coordinateValueAndBBPoints)
                        {
                            if (intRefs.Contains(intRef))
                            {
                                matchingBBPointsInToleranceRange.Add(intRef);
                            }
                        }
                    }
                }
                startValue = false;
            }

            // A lone connected point cannot be cross-checked, so all its candidates are passed on.
            if (connectedPoints.Count == 1 && coordinateValueAndBBPoints.Count > 0)
            {
                // If we got one and only match, use it
                matchingBBPointsInToleranceRange.AddRange(coordinateValueAndBBPoints);
            }

            // Moving to the next strategy depends only on the helper's true result. If it returns
            // false, even with candidates present, the segment strategy runs next.
            if (AddBBIntRefsToLimitCurveEndsTolerant(limitCurve, limitCurveWithBB, matchingBBPointsInToleranceRange, alowableIntRefs, tolerance_middle))
            {
                //intRef is added correctly. Return
                return;
            }


            //Try to add BB point to limit's first segment position from first segments on same polygon as limit
            coordinateValueAndBBPoints.Clear();
            // Both lists are cleared so the candidates from the previous strategy do not leak into
            // this one.
            matchingBBPointsInToleranceRange.Clear();
            startValue = true;
            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching segment start position pointto limits BB points 
                if (connectedPoint.Item1 == EnumCoordinate.X && limitCurveWithBB.Segments.Count > 1)
                {
                    // Segment starts are taken from limitCurveWithBB, again skipping its first
                    // segment by reference, so its start point never qualifies.
                    var intRefs = limitCurveWithBB.Segments.Where(s => limitCurveWithBB.Segments[0] != s && Math.Abs(s.StartPoint.X - connectedPoint.Item2) < tolerance).Select(s => s.StartPoint).ToList();
                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(intRefs);

                    }
                    else if (coordinateValueAndBBPoints.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on X value
                        foreach (var intRef in coordinateValueAndBBPoints)
                        {
                            if (intRefs.Contains(intRef))
                            {
                                matchingBBPointsInToleranceRange.Add(intRef);
                            }
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Y && limitCurveWithBB.Segments.Count > 1)
                {
                    var intRefs = limitCurveWithBB.Segments.Where(s => limitCurveWithBB.Segments[0] != s && Math.Abs(s.StartPoint.Y - connectedPoint.Item2) < tolerance).Select(s => s.StartPoint).ToList();
                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(intRefs);

                    }
                    else if (coordinateValueAndBBPoints.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Y value
                        foreach (var intRef in coordinateValueAndBBPoints)
                        {
                            if (intRefs.Contains(intRef))
                            {
                                matchingBBPointsInToleranceRange.Add(intRef);
                            }
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Z && limitCurveWithBB.Segments.Count > 1)
                {
                    var intRefs = limitCurveWithBB.Segments.Where(s => limitCurveWithBB.Segments[0] != s && Math.Abs(s.StartPoint.Z - connectedPoint.Item2) < tolerance).Select(s => s.StartPoint).ToList();
                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(intRefs);

                    }
                    else if (coordinateValueAndBBPoints.Any(r => intRefs.Contains(r)))
                    {
                        //Match found on Z value
                        foreach (var intRef in coordinateValueAndBBPoints)
                        {
                            if (intRefs.Contains(intRef))
                            {
                                matchingBBPointsInToleranceRange.Add(intRef);
                            }
                        }
                    }
                }

                startValue = false;
            }

            if (connectedPoints.Count == 1 && coordinateValueAndBBPoints.Count > 0)
            {
                // If we got one and only BB match, use it
                matchingBBPointsInToleranceRange.AddRange(coordinateValueAndBBPoints);
            }

            if (AddBBIntRefsToLimitCurveEndsTolerant(limitCurve, limitCurveWithBB, matchingBBPointsInToleranceRange, alowableIntRefs, tolerance_middle))
            {
                //intRef is added correctly. Return
                return;
            }


            //Try to add BB point to limit's first curvepoint matching match. If two matches exist, chose the last
            coordinateValueAndBBPoints.Clear();
            matchingBBPointsInToleranceRange.Clear();
            startValue = true;
            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching BB point to limits first curvepoint 
                if (connectedPoint.Item1 == EnumCoordinate.X)
                {
                    // The end points here come from limitCurve, not limitCurveWithBB. The limit
                    // must have at least one curve point, or indexing throws.
                    if (Math.Abs(limitCurve.CurvePoints[0].X - connectedPoint.Item2) < tolerance)
                    {
                        if (startValue)
                        {
                            coordinateValueAndBBPoints.Add(limitCurve.CurvePoints[0]);

                        }
                        else if (coordinateValueAndBBPoints.Contains(limitCurve.CurvePoints[0]))
                        {
                            //Match found on first curvepoint X
                            matchingBBPointsInToleranceRange.Add(limitCurve.CurvePoints[0]);
                        }
                    }
                    else if (Math.Abs(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1].X - connectedPoint.Item2) < tolerance)
                    {

                        if (startValue)
                        {
                            coordinateValueAndBBPoints.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);

                        }
                        else if (coordinateValueAndBBPoints.Contains(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]))
                        {
                            //Match found on last curvepoint X
                            matchingBBPointsInToleranceRange.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Y)
                {
                    if (Math.Abs(limitCurve.CurvePoints[0].Y - connectedPoint.Item2) < tolerance)
                    {
                        if (startValue)
                        {
                            coordinateValueAndBBPoints.Add(limitCurve.CurvePoints[0]);
                        }
                        else if (coordinateValueAndBBPoints.Contains(limitCurve.CurvePoints[0]))
                        {
                            //Match found on first curvepoint Y
                            matchingBBPointsInToleranceRange.Add(limitCurve.CurvePoints[0]);
                        }
                    }
                    else if (Math.Abs(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1].Y - connectedPoint.Item2) < tolerance)
                    {
                        if (startValue)
                        {
                            coordinateValueAndBBPoints.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);

                        }
                        else if (coordinateValueAndBBPoints.Contains(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]))
                        {
                            //Match found on last curvepoint Y
                            matchingBBPointsInToleranceRange.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);
                        }
                    }
                }
                if (connectedPoint.Item1 == EnumCoordinate.Z)
                {
                    if (Math.Abs(limitCurve.CurvePoints[0].Z - connectedPoint.Item2) < tolerance)
                    {
                        if (startValue)
                        {
                            coordinateValueAndBBPoints.Add(limitCurve.CurvePoints[0]);
                        }
                        else if (coordinateValueAndBBPoints.Contains(limitCurve.CurvePoints[0]))
                        {
                            //Match found on first curvepoint Z
                            matchingBBPointsInToleranceRange.Add(limitCurve.CurvePoints[0]);
                        }
                    }
                    else if (Math.Abs(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1].Z - connectedPoint.Item2) < tolerance)
                    {
                        if (startValue)
                        {
                            coordinateValueAndBBPoints.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);

                        }
                        else if (coordinateValueAndBBPoints.Contains(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]))
                        {
                            //Match found on last curvepoint Z
                            matchingBBPointsInToleranceRange.Add(limitCurve.CurvePoints[limitCurve.CurvePoints.Count - 1]);
                        }
                    }
                }
                startValue = false;

            }
            if (connectedPoints.Count == 1 && coordinateValueAndBBPoints.Count > 0)
            {
                // If we got one and only match, use it
                matchingBBPointsInToleranceRange.AddRange(coordinateValueAndBBPoints);
            }

            if (AddBBIntRefsToLimitCurveEndsTolerant(limitCurve, limitCurveWithBB, matchingBBPointsInToleranceRange, alowableIntRefs, tolerance_middle))
            {
                //intRef is added correctly. Return
                return;
            }


            //Try to add BB point to limit's first curvepoint matching match or any segment that is on the same plane (X, Y or Z). Mostly relevant when limit is a planes edge.
            coordinateValueAndBBPoints.Clear();
            matchingBBPointsInToleranceRange.Clear();
            startValue = true;

            foreach (var connectedPoint in connectedPoints)
            {
                //Find matching BB point to limits first curvepoint or limit lying on same plane
                if (connectedPoint.Item1 == EnumCoordinate.X)
                { 
                    //Find all intRefs for limit based on coordinate value
                    var limitIntRefs = limitCurve.Intersect(EnumIntersectPlane.X, connectedPoint.Item2);

                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(limitIntRefs);
                    }
                    else if (coordinateValueAndBBPoints.Any(r => limitIntRefs.Contains(r)))
                    {
                        //Match found on limits intRefs X
                        foreach (var point in coordinateValueAndBBPoints)
                            if (limitIntRefs.Contains(point))
                            {
                                matchingBBPointsInToleranceRange.Add(point);
                            }
                    }

                }
                else if (connectedPoint.Item1 == EnumCoordinate.Y)
                {
                    //Find all intRefs for limit based on coordinate value
                    var limitIntRefs = limitCurve.Intersect(EnumIntersectPlane.Y, connectedPoint.Item2);

                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(limitIntRefs);
                    }
                    else if (coordinateValueAndBBPoints.Any(r => limitIntRefs.Contains(r)))
                    {
                        //Match found on limits intRefs Y
                        foreach (var point in coordinateValueAndBBPoints)
                            if (limitIntRefs.Contains(point))
                            {
                                matchingBBPointsInToleranceRange.Add(point);
                            }
                    }

                }
                else if (connectedPoint.Item1 == EnumCoordinate.Z)
                {
                    //Find all intRefs for limit based on coordinate value
                    var limitIntRefs = limitCurve.Intersect(EnumIntersectPlane.Z, connectedPoint.Item2);

                    if (startValue)
                    {
                        coordinateValueAndBBPoints.AddRange(limitIntRefs);
                    }
                    else if (coordinateValueAndBBPoints.Any(r => limitIntRefs.Contains(r)))
                    {
                        //Match found on limits intRefs Z
                        foreach (var point in coordinateValueAndBBPoints)
                            if (limitIntRefs.Contains(point))
                            {
                                matchingBBPointsInToleranceRange.Add(point);
                            }
                    }

                }
                startValue = false;
            }

            // A single connected point passes all its plane crossings, even when the list is
            // empty; the helper receives them as they are.
            if (connectedPoints.Count == 1)
            {
                matchingBBPointsInToleranceRange.AddRange(coordinateValueAndBBPoints);
            }

            // The last strategy ignores the helper's result. Whether or not an intRef was added,
            // the method ends here.
            AddBBIntRefsToLimitCurveEndsTolerant(limitCurve, limitCurveWithBB, matchingBBPointsInToleranceRange, alowableIntRefs, tolerance_middle);

            return;
        }
        #endregion
    }
}
