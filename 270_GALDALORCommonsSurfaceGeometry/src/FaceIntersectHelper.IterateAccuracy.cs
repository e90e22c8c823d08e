/*
 * Computes where a face's parametric surface meets a plane, as an ordered list of UV samples held
 * in the shared found list, and refines that list until the samples lie on a curve through them.
 * IntersectWithPlaneIterateAccuracy samples the face at up to three densities, then repeats three
 * steps: it builds curves through the entries marked UseInCurve, tests the other entries against
 * those curves, and re-intersects at parameter midpoints wherever they deviate. It runs for at
 * most 30 passes before trimming the result. The state shared across these calls is found with its
 * UseInCurve and IsOnCurve flags, _listOfUvIntersectionRanges (merged when ranges are
 * consolidated) and _multipleRootsPerGridLineFound. Separate helpers filter plane-entry points
 * against edge segments, measure a surface point's distance to a plane, and test whether a point
 * lies on the intersection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using log4net;
using Face = GALDALOR.Commons.SurfaceGeometry.Face;
using System.Threading.Tasks;

namespace GALDALOR.Commons.SurfaceGeometry
{
   public partial class FaceIntersectHelper
   {
      /// <summary>
      /// Null gives false; otherwise the squared distance from the point to its nearest point on
      /// the segment must be below the threshold chosen on the next line.
      /// </summary>
      private static bool EntryIntersectionPointIsCloseEnoughToSegment(CurvePoint intPoint, CurveSegment intersectingSegment)
      {
         if (intPoint == null)
            return false;

         // Straight segments compare the squared distance against twice SnapSquared and curved
         // ones against twice Snap itself. For a Snap of 0.01 that is 0.0002 against 0.02, so
         // curved segments get the wider allowance whenever Snap is below 1.
         double distToSegmentSquared = intersectingSegment.IsSegmentStraight(true) ? 2 * Tolerance.SnapSquared : 2 * Tolerance.Snap;
         Point3D pointOnSegment = intersectingSegment.NearestPointOnSegment(intPoint.Point3D, Tolerance.Snap, out _);
         if (intPoint.DistanceToSquared(pointOnSegment) < distToSegmentSquared)
            return true;

         return false;
      }
      /// <summary>
      /// Each pair holds a found point and the segment it came from, and segmentsWithEdges lists
      /// the edges carrying each segment. A point within tolerance of a segment end is replaced by
      /// that end when the segment continues into a neighbouring edge of the restricted plane's
      /// first face. Every other point is kept only if EntryIntersectionPointIsCloseEnoughToSegment
      /// accepts it.
      /// </summary>
      private static List<CurvePoint> EvaluateEntryIntersectionPointsOnRestrictedPlane(List<Tuple<CurvePoint, CurveSegment>> foundIntersections, Dictionary<CurveSegment, List<Edge>> segmentsWithEdges, PlaneObject restrictedPlane, double tolerance)
      {
         List<CurvePoint> pointsToReturn = new List<CurvePoint>();

         // Remove found at edges which are not an ending to another found point
         double toleranceSquared = tolerance * tolerance;
         // If any segment has no edges, neighbours cannot be looked up, so every found point is
         // returned through AddRange, with no distance check and without AddIfValueNotExisting.
         if (segmentsWithEdges.Any(s => s.Value.Count == 0))
         {
            pointsToReturn.AddRange(foundIntersections.Select(p => p.Item1));
            return pointsToReturn;
         }

         foreach (Tuple<CurvePoint, CurveSegment> foundIntersection in foundIntersections)
         {
            CurveSegment adjacentSegmentOnEdge = null;
            // signDirection records which end matched: 0 for the start, 1 for the end, and -1 when
            // the point is near neither end, in which case no neighbour is searched.
            int signDirection = -1;
            // The tolerance argument decides end proximity, while edge ends are matched to segment
            // ends with Tolerance.SnapSquared.
            if (foundIntersection.Item2.StartPoint.DistanceToSquared(foundIntersection.Item1) < toleranceSquared)
            {
               signDirection = 0;
               // Each edge carrying the segment is tried, and its start vertex must coincide with
               // the segment start. The outer loop does not stop on a hit, so a later edge can
               // overwrite or clear the neighbour found here.
               foreach (Edge edge in segmentsWithEdges[foundIntersection.Item2])
               {
                  if (edge.GetStartPoint().DistanceToSquared(foundIntersection.Item2.StartPoint) < Tolerance.SnapSquared)
                  {
                     foreach (Edge e in edge.Start.Edges)
                     {
                        if (!ReferenceEquals(e, edge) && restrictedPlane.Faces[0].Edges.Contains(e))
                        {
                           // The neighbour must be a different segment object with one of its ends
                           // at the shared vertex; the first such segment on that edge is taken.
                           adjacentSegmentOnEdge = e.GetCurveSegmentsOnEdge(out _, out _).FirstOrDefault(s =>
                                                                                                            !ReferenceEquals(
                                                                                                                             s,
                                                                                                                             foundIntersection.
                                                                                                                                Item2)
                                                                                                         && (s.StartPoint
                                                                                                              .DistanceToSquared
                                                                                                               (edge
                                                                                                                 .GetStartPoint())
                                                                                                          < Tolerance
                                                                                                              .SnapSquared
                                                                                                         || s.EndPoint
                                                                                                              .DistanceToSquared
                                                                                                               (edge
                                                                                                                 .GetStartPoint())
                                                                                                          < Tolerance
                                                                                                              .SnapSquared)
                                                                       );
                           // If the first qualifying neighbour edge has no matching segment, the
                           // search at this vertex stops without a neighbour.
                           if (adjacentSegmentOnEdge == null)
                              break;

                           // Clearing the neighbour sends the point to the distance check below
                           // instead of snapping it.
                           if (adjacentSegmentOnEdge.IsSegmentStraight(true) && e.NumberOfFaces > 1)
                              adjacentSegmentOnEdge = null; // concatenated surfaces will be missing the edge next to otherwise

                           // Only the first edge at the vertex that lies on the restricted plane's
                           // first face is examined.
                           break;
                        }
                     }
                  }
                  else
                  {
                     // Same search for an edge whose end vertex, rather than its start, meets the
                     // segment start.
                     if (edge.GetEndPoint().DistanceToSquared(foundIntersection.Item2.StartPoint) < Tolerance.SnapSquared)
                     {
                        foreach (Edge e in edge.End.Edges)
                        {
                           if (!ReferenceEquals(e, edge) && restrictedPlane.Faces[0].Edges.Contains(e))
                           {
                              adjacentSegmentOnEdge =
                                 e.GetCurveSegmentsOnEdge(out _, out _).FirstOrDefault(s => !ReferenceEquals(s, foundIntersection.Item2) &&(s.StartPoint.DistanceToSquared(edge.GetEndPoint()) < Tolerance.SnapSquared
                                                                                                                                             || s.EndPoint.DistanceToSquared(edge.GetEndPoint()) < Tolerance.SnapSquared)
                                                                      );

                              if (adjacentSegmentOnEdge == null)
                                 break;

                              if (adjacentSegmentOnEdge.IsSegmentStraight(true) && e.NumberOfFaces > 1)
                                 adjacentSegmentOnEdge = null;

                              break;
                           }
                        }
                     }
                  }
               }
            }
            else if (foundIntersection.Item2.EndPoint.DistanceToSquared(foundIntersection.Item1) < toleranceSquared)
            {
               // Mirrors the start-point search for points near the segment end.
               signDirection = 1;
               foreach (Edge edge in segmentsWithEdges[foundIntersection.Item2])
               {
                  if (edge.GetStartPoint().DistanceToSquared(foundIntersection.Item2.EndPoint) < Tolerance.SnapSquared)
                  {
                     foreach (Edge e in edge.Start.Edges)
                     {
                        if (!ReferenceEquals(e, edge) && restrictedPlane.Faces[0].Edges.Contains(e))
                        {
                           adjacentSegmentOnEdge = e.GetCurveSegmentsOnEdge(out _, out _).FirstOrDefault(s => !ReferenceEquals(s, foundIntersection.Item2) &&
                               (s.StartPoint.DistanceToSquared(edge.GetStartPoint()) < Tolerance.SnapSquared || s.EndPoint.DistanceToSquared(edge.GetStartPoint()) < Tolerance.SnapSquared));

                           if (adjacentSegmentOnEdge == null)
                              break;

                           if (adjacentSegmentOnEdge.IsSegmentStraight(true) && e.NumberOfFaces > 1)
                              adjacentSegmentOnEdge = null;
                           break;
                        }
                     }
                  }
                  else if (edge.GetEndPoint().DistanceToSquared(foundIntersection.Item2.EndPoint) < Tolerance.SnapSquared)
                  {
                     foreach (Edge e in edge.End.Edges)
                     {
                        if (!ReferenceEquals(e, edge) && restrictedPlane.Faces[0].Edges.Contains(e))
                        {
                           adjacentSegmentOnEdge = e.GetCurveSegmentsOnEdge(out _, out _).FirstOrDefault(s => !ReferenceEquals(s, foundIntersection.Item2)
                                                                                                              && (s.StartPoint.DistanceToSquared(edge.GetEndPoint()) < Tolerance.SnapSquared
                                                                                                                  || s.EndPoint.DistanceToSquared(edge.GetEndPoint()) < Tolerance.SnapSquared));

                           if (adjacentSegmentOnEdge == null)
                              break;

                           if (adjacentSegmentOnEdge.IsSegmentStraight(true) && e.NumberOfFaces > 1)
                              adjacentSegmentOnEdge = null;
                           break;
                        }
                     }
                  }
               }
            }

            // With no usable neighbour, the computed point is kept only if it lies close enough to
            // its own segment.
            if (adjacentSegmentOnEdge == null)
            {
               if (EntryIntersectionPointIsCloseEnoughToSegment(foundIntersection.Item1, foundIntersection.Item2))
               {
                  pointsToReturn.AddIfValueNotExisting(foundIntersection.Item1);
               }
            }
            else
            {
               // With a neighbour, the point is snapped to the segment end it is near. A point
               // 0.001 from EndPoint with tolerance 0.01 (squared 0.000001 < 0.0001) is replaced
               // by EndPoint itself.
               if (signDirection == 0)
               {
                  pointsToReturn.AddIfValueNotExisting(foundIntersection.Item2.StartPoint);
               }
               else
               {
                  pointsToReturn.AddIfValueNotExisting(foundIntersection.Item2.EndPoint);
               }
            }
         }

         return pointsToReturn;
      }

      /// <summary>
      /// Inside the face's parameter box, the result is the signed squared plane distance of the
      /// surface point, or its signed square root when squareRoot is set. Outside the box it is a
      /// large penalty that grows with the parameter value.
      /// </summary>
      private double DiffSurfPlane(double u, double v, OBBEBEX.One.Geometry.Plane intersectionPlane, bool squareRoot = false)
      {
         double dist;
         // u is checked before v. With UMin 0 and UMax 1, u = 1.5 gives 400 * 1.5 = 600 and u =
         // -0.2 gives 400 * (1 + 0.2) = 480.
         if (u > UMax)
         {
            dist = 400 * u;
         }
         else if (u < UMin)
         {
            dist = 400 * (UMax + Math.Abs(u));
         }
         else if (v > VMax)
         {
            // The v penalties apply only once u is inside its range; with VMax 2, v = 2.5 gives
            // 1000.
            dist = 400 * v;
         }
         else if (v < VMin)
         {
            dist = 400 * (VMax + Math.Abs(v));
         }
         else
         {
            Point3D point3D = Face.Geometry.GetPoint3D(u, v);
            dist = PlaneObject.DistanceSquaredFromPlaneSigned(intersectionPlane, point3D);

            // The signed root keeps the side of the plane: -4 becomes -2, 9 becomes 3, and 0 stays
            // 0.
            if (squareRoot && dist > 0)
            {
               dist = Math.Sqrt(dist);
            }
            else if (squareRoot && dist < 0)
            {
               dist = -Math.Sqrt(Math.Abs(dist));
            }
         }
         return dist;
      }

      /// <summary>
      /// With edges given, the point must lie on at least one of the edges. Without edges, the
      /// point must lie in the plane within Snap and map onto the face.
      /// </summary>
      public bool IsPointOnIntersection(PlaneObject plane1, CurvePoint point, List<Edge> edgesOnIntersection)
      {
         // An empty list is treated like null and falls back to the plane-and-face test.
         if (edgesOnIntersection != null && edgesOnIntersection.Count > 0)
         {
            foreach (Edge edge in edgesOnIntersection)
            {
               // Each edge's curve is tested only between that edge's own start and end points.
               if (edge.CurveReference.Curve.IsCurvePointOnCurve(point, edge.GetStartPoint(), edge.GetEndPoint()))
                  return true;
            }
            return false;
         }
         else
         {
            if (plane1.IsPointInPlane(point, Tolerance.Snap))
            {
               double localU, localV, preciseTol; Point3D pointFound;
               // The result is whether GetUVAtPoint finds parameters within Snap; the parameters,
               // precision and projected point it returns are discarded.
               return Face.Geometry.GetUVAtPoint(point.Point3D, Tolerance.Snap, out localU, out localV, out preciseTol, out pointFound);
            }
         }
         return false;
      }

      #region Private Properties


      /// <summary>
      /// UVMin and UVMax give the parameter bounds along the current _intersectDirection: U bounds
      /// for UDir and V bounds otherwise.
      /// </summary>
      private double UVMin => _intersectDirection == EnumIntersectDirection.UDir ? UMin : VMin;
      private double UVMax => _intersectDirection == EnumIntersectDirection.UDir ? UMax : VMax;
      /// <summary>
      /// Each access reads Face.Geometry anew, so the bounds follow the geometry the face holds at
      /// call time.
      /// </summary>
      private double UMin => Face.Geometry.UMin;
      private double UMax => Face.Geometry.UMax;
      private double VMin => Face.Geometry.VMin;
      private double VMax => Face.Geometry.VMax;
      #endregion

      #region French

      /// <summary>
      /// Leaves the intersection samples in found. Depending on the options, it ends after the grid
      /// sampling or after the refinement passes, and in both cases calls RemoveFoundNotToUse,
      /// except when fewer than two points were found.
      /// </summary>
      private void IntersectWithPlaneIterateAccuracy(PlaneObject planeObj, bool skipEdges, bool skipAlongEdges, double tolerance)
      {
         // Resets the shared state for this intersection; found itself is cleared at the start of
         // each sampling pass below.
         _multipleRootsPerGridLineFound = false;
         _listOfUvIntersectionRanges = new List<UVIntersectionRange>();
         int intersectIterations = 0;
         // With accuracy iteration the base sample count is 9; otherwise it is
         // NumberOfInternalFacePoints, plus 2 under skipEdges. For example, 5 internal points with
         // skipEdges give 7.
         int modulusOfUVEntry = _intersectionOptions.iterateCurveAccuracy ? 9 : (skipEdges ? _intersectionOptions.NumberOfInternalFacePoints + 2 : _intersectionOptions.NumberOfInternalFacePoints);
         double toleranceForValidIntersectionPoints = Tolerance.Snap;

         // Faces whose U and V spans are both under 1.1 accept points within Tolerance.Intersect
         // instead of Snap.
         if (UMax - UMin < 1.1 && VMax - VMin < 1.1)
         {
            toleranceForValidIntersectionPoints = Tolerance.Intersect;
         }

         // Up to three passes at growing density; a base of 9 samples at 9, 18 and then 27. Each
         // pass discards the previous pass's points and ranges.
         for (int repeatCounter = 1; repeatCounter < 4; repeatCounter++)
         {
            int internalNumberOfFacePoints = modulusOfUVEntry * repeatCounter;
            found.Clear();
            _listOfUvIntersectionRanges.Clear();
            InitializeUvEntriesLists(false, internalNumberOfFacePoints, out var uEntries, out var vEntries, out int fromIndex, out int toIndex);

            IntersectUvMeshFromEntriesList(false, planeObj, !_intersectionOptions.iterateCurveAccuracy, skipAlongEdges, uEntries, vEntries, fromIndex, toIndex, tolerance, toleranceForValidIntersectionPoints, true, true);

            // Sampling stops once at least the base count of points is found, or, without accuracy
            // iteration, at least NumberOfInternalFacePoints. With base 9 and accuracy iteration
            // on, a pass finding 4 points triggers the next, denser pass.
            if (found.Count >= modulusOfUVEntry ||
                (!_intersectionOptions.iterateCurveAccuracy && found.Count >= _intersectionOptions.NumberOfInternalFacePoints))
            {
               break;
            }
         }

         // Fewer than two points cannot form a curve, so found is left as it is, without trimming.
         if (found.Count < 2)
            return;

         // Without accuracy iteration, enough points finish the work here; if three passes found
         // too few, the refinement below runs instead.
         if (!_intersectionOptions.iterateCurveAccuracy && found.Count >= _intersectionOptions.NumberOfInternalFacePoints)
         {
            RemoveFoundNotToUse(skipEdges);
            return;
         }

         // Seeds UseInCurve on alternate entries, so the first curves pass through about half the
         // points and the rest serve as checks.
         InitializeUvEntriesForFirstCurveSegmentToCheck();

         // On pass 30 the guard inside skips every re-intersection, so the flag below stays true
         // and the method returns through RemoveFoundNotToUse by then at the latest.
         while (intersectIterations < 30)
         {
            intersectIterations++;
            List<Tuple<CurveSegment, int, int>> segmentsToCheck = BuildCurveSegmentsFromFoundUvEntries();

            List<Tuple<List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>, List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>>> intersectionsToReintersect = new List<Tuple<List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>, List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>>>();
            foreach (Tuple<CurveSegment, int, int> segmentToCheck in segmentsToCheck)
            {
               // Refreshes IsOnCurve for the segment's non-vertex entries before midpoints are
               // chosen.
               EvaluateFoundPointsIsOnSpline(segmentToCheck, tolerance);

               // Prepare for adding intermediate points

               List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> uEntries = new List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>();
               List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> vEntries = new List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>();

               // CreateNewUvEntriesIfNotAccurateEnough always runs and marks entries UseInCurve;
               // the limit of 1000 found entries only stops its midpoints from being queued. From
               // pass 4 on, it groups midpoints per merged range.
               if (CreateNewUvEntriesIfNotAccurateEnough(intersectIterations > 3, segmentToCheck.Item2, segmentToCheck.Item3 + 1, uEntries, vEntries) && found.Count <= 1000)
               {
                  intersectionsToReintersect.Add(new Tuple<List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>, List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>>(uEntries, vEntries));
               }
            }

            bool moreAccurateIntersectionPlacementNotNeeded = true;
            // From pass 4 on, the range count before re-intersecting is kept, so that growth in
            // ranges can trigger another merge.
            int numberOfUvRangesBeforeEvaluatingNewForTransitionMethod = intersectIterations > 3 ? _listOfUvIntersectionRanges.Count : 0;
            foreach (Tuple<List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>, List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>>> intersectionToReintersect in intersectionsToReintersect)
            {
               if (intersectIterations < 30)
               {
                  // Any re-intersection returning true keeps the loop going. The first argument
                  // switches on at pass 4, and the second-to-last is true on passes 1 and 2 or
                  // once multiple roots per grid line have been found.
                  if (IntersectUvMeshFromEntriesList(intersectIterations > 3, planeObj, true, skipAlongEdges, intersectionToReintersect.Item1, intersectionToReintersect.Item2, -1, -1, tolerance, toleranceForValidIntersectionPoints, intersectIterations < 3 || _multipleRootsPerGridLineFound, false))

                     moreAccurateIntersectionPlacementNotNeeded = false;
               }
            }

            // Ranges are merged once at pass 4, and after that whenever the pass added ranges.
            if (intersectIterations == 4 || (intersectIterations > 3 && _listOfUvIntersectionRanges.Count > numberOfUvRangesBeforeEvaluatingNewForTransitionMethod))
            {
               UpdateRangesOfDominantUvSequences();
            }

            // When no re-intersection returned true, including when none was queued, the points
            // are accepted and trimmed.
            if (moreAccurateIntersectionPlacementNotNeeded)
            {
               RemoveFoundNotToUse(skipEdges);
               return;
            }
         }
      }

      /// <summary>
      /// Covers found indices Item2 through Item3 inclusive and skips entries already used as curve
      /// vertices. An entry already on the curve is also skipped when the three entries before it
      /// and the three after it, all inside the range, are on the curve. For range 0..10, entry 5
      /// is skipped when entries 2 to 8 are on the curve, while entry 1 is always rechecked because
      /// it has only one predecessor in range.
      /// </summary>
      private void EvaluateFoundPointsIsOnSpline(Tuple<CurveSegment, int, int> segmentToCheck, double tolerance)
      {
         List<UVEntry> pointsToCheckInParallel = new List<UVEntry>();

         for (int f = segmentToCheck.Item2; f < segmentToCheck.Item3 + 1; f++)
         {
            UVEntry entry = found[f];

            if (entry.UseInCurve)
               continue;

            if (entry.IsOnCurve)
            {
               bool assumedOnCurvePath = (f + 1) <= segmentToCheck.Item3 && found[f + 1].IsOnCurve;
               if (assumedOnCurvePath && ((f + 2) > segmentToCheck.Item3 || !found[f + 2].IsOnCurve))
               {
                  assumedOnCurvePath = false;
               }

               if (assumedOnCurvePath && ((f + 3) > segmentToCheck.Item3 || !found[f + 3].IsOnCurve))
               {
                  assumedOnCurvePath = false;
               }

               if (assumedOnCurvePath)
               {
                  bool checkPrevious = (f - 1) >= segmentToCheck.Item2 && found[f - 1].IsOnCurve;

                  if (checkPrevious && ((f - 2) < segmentToCheck.Item2 || !found[f - 2].IsOnCurve))
                  {
                     checkPrevious = false;
                  }

                  if (checkPrevious && ((f - 3) < segmentToCheck.Item2 || !found[f - 3].IsOnCurve))
                  {
                     checkPrevious = false;
                  }

                  if (checkPrevious)
                  {
                     continue; // no need to evaluate, as it probably is OK, and could be a lot of outliers to the limited selection of intersecting surfaces.
                  }
               }
            }

            pointsToCheckInParallel.Add(entry);
         }

         // Each parallel body writes only its own entry's IsOnCurve, testing against the whole
         // segment parameter range from 0 to TLength with the given tolerance.
         Parallel.For(
                      0, pointsToCheckInParallel.Count, new SurfaceGeometryParallelOptions(), index =>
                                                                                              {
                                                                                                 CurvePoint point = new CurvePoint(pointsToCheckInParallel[index].Point3D);
                                                                                                 pointsToCheckInParallel[index].IsOnCurve = segmentToCheck.Item1.ICurvePointOnCurve(point, 0, segmentToCheck.Item1.TLength, out _, out _, tolerance, false);
                                                                                              }
                     );
      }

      /// <summary>
      /// Marks every even index, the last index when the count is even, and every entry flagged as
      /// a multiple root at a U or V boundary. Five entries mark 0, 2 and 4; four entries mark 0, 2
      /// and then 3, so both ends always become vertices. found must not be empty, which the caller
      /// ensures.
      /// </summary>
      private void InitializeUvEntriesForFirstCurveSegmentToCheck()
      {
         int g1 = 0;
         while (g1 < found.Count)
         {
            found[g1].UseInCurve = true;
            g1 += 2;
         }

         // After the loop, g1 is the first even index at or beyond Count, and it equals Count only
         // when Count is even.
         if (g1 == found.Count)
            found[found.Count - 1].UseInCurve = true;

         g1 = 0;
         while (g1 < found.Count)
         {
            if (found[g1].PartOfMultipleRootsUAtBoundary || found[g1].PartOfMultipleRootsVAtBoundary)
            {
               found[g1].UseInCurve = true;
            }

            g1++;
         }
      }

      /// <summary>
      /// lastRange absorbs each following range that TryMerge accepts; a failed merge closes it and
      /// starts a new one, so only neighbours in list order combine. For example, A, B, C where A
      /// absorbs B but not C yields A, C. Fewer than two ranges, or no successful merge, leave the
      /// list unchanged.
      /// </summary>
      private void UpdateRangesOfDominantUvSequences()
      {
         if (_listOfUvIntersectionRanges.Count < 2)
            return;

         List<UVIntersectionRange> listOfMergedRanges = new List<UVIntersectionRange>();
         UVIntersectionRange lastRange = _listOfUvIntersectionRanges[0];
         bool mergeSucceeded = false;

         for (int rangeInListIndex = 1; rangeInListIndex < _listOfUvIntersectionRanges.Count; rangeInListIndex++)
         {
            UVIntersectionRange rangeInList = _listOfUvIntersectionRanges[rangeInListIndex];
            bool mergeSucceededOnThisRange = lastRange.TryMerge(rangeInList);
            if (!mergeSucceededOnThisRange)
            {
               listOfMergedRanges.Add(lastRange);
               lastRange = rangeInList;
            }
            else
            {
               mergeSucceeded = true;
            }
         }

         if (!mergeSucceeded)
            return;

         // The final open range has not been added by the loop.
         if (!listOfMergedRanges.Contains(lastRange))
            listOfMergedRanges.Add(lastRange);

         _listOfUvIntersectionRanges.Clear();
         _listOfUvIntersectionRanges.AddRange(listOfMergedRanges);
      }

      /// <summary>
      /// Walks from index1 up to but excluding index2, which callers pass as the segment end plus
      /// one, and queues parameter midpoints between consecutive entries where the curve is not yet
      /// accurate. Returns true when any such gap exists; returns false when every entry fits, or
      /// when no range covered the indices.
      /// </summary>
      private bool CreateNewUvEntriesIfNotAccurateEnough(bool rangesAreMerged, int index1, int index2, List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> uEntries, List<Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>> vEntries)
      {
         bool preciseIntersectionCurveXEvaluated = true;
         // lastPoint starts at found[0] whatever index1 is.
         UVEntry lastPoint = found[0];
         bool lastPointIsOnIntersectTransition = true;
         UVIntersectionRange currentRange = null;

         // Both holders start with UDir; only in merged mode do new holders take their range's
         // direction.
         Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>> newUntersectionsForRangesU =
            new Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>(EnumIntersectDirection.UDir, new List<Tuple<double, List<UVEntry>>>());
         Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>> newUntersectionsForRangesV =
            new Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>(EnumIntersectDirection.UDir, new List<Tuple<double, List<UVEntry>>>());

         // Unmerged, a single U/V pair collects every midpoint. Merged, a new pair is added each
         // time i enters a different range.
         if (!rangesAreMerged)
         {
            uEntries.Add(newUntersectionsForRangesU);
            vEntries.Add(newUntersectionsForRangesV);
         }

         for (int i = index1; i < index2; i++)
         {
            if (rangesAreMerged)
            {
               foreach (UVIntersectionRange range in _listOfUvIntersectionRanges)
               {
                  // A range covers GlobalStartIndex inclusive up to GlobalEndIndex exclusive.
                  if (i >= range.GlobalStartIndex && i < range.GlobalEndIndex && !ReferenceEquals(range, currentRange))
                  {
                     currentRange = range;
                     newUntersectionsForRangesU =
                        new Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>(
                           range.Direction, new List<Tuple<double, List<UVEntry>>>());
                     newUntersectionsForRangesV =
                        new Tuple<EnumIntersectDirection, List<Tuple<double, List<UVEntry>>>>(
                           range.Direction, new List<Tuple<double, List<UVEntry>>>());
                     uEntries.Add(newUntersectionsForRangesU);
                     vEntries.Add(newUntersectionsForRangesV);
                  }
               }
            }

            // An entry that is not yet a vertex and lies off the curve becomes a vertex for the
            // next pass and gets a midpoint with the previous entry; if it lies on the curve, only
            // the transition state is recorded.
            if (!found[i].UseInCurve)
            {
               if (!found[i].IsOnCurve)
               {
                  preciseIntersectionCurveXEvaluated = false;
                  lastPointIsOnIntersectTransition = false;
                  found[i].UseInCurve= true;

                  // Each step adds one item to both the U and V lists, putting NaN with an invalid
                  // fixed-parameter entry on the side that did not change, so the two lists stay
                  // index-aligned. From (0.2, 0.4) to (0.4, 0.4), V gets NaN with entry (0, 0.4)
                  // and U gets 0.3. If neither parameter moves more than Tolerance.Default,
                  // nothing is added.
                  if (Math.Abs(found[i].V - lastPoint.V) > Tolerance.Default)
                  {
                     newUntersectionsForRangesV.Item2.Add(new Tuple<double, List<UVEntry>>((found[i].V + lastPoint.V) / 2.0, new List<UVEntry>()));
                     if (Math.Abs(found[i].U - lastPoint.U) > Tolerance.Default)
                        newUntersectionsForRangesU.Item2.Add(new Tuple<double, List<UVEntry>>((found[i].U + lastPoint.U) / 2.0, new List<UVEntry>()));
                     else
                     {
                        newUntersectionsForRangesU.Item2.Add(new Tuple<double, List<UVEntry>>(double.NaN,
                           new List<UVEntry> { new UVEntry(found[i].U, 0) { IsValid = false } }));
                     }
                  }
                  else if (Math.Abs(found[i].U - lastPoint.U) > Tolerance.Default)
                  {
                     newUntersectionsForRangesV.Item2.Add(new Tuple<double, List<UVEntry>>(double.NaN,
                        new List<UVEntry> { new UVEntry(0, found[i].V) { IsValid = false } }));
                     newUntersectionsForRangesU.Item2.Add(new Tuple<double, List<UVEntry>>((found[i].U + lastPoint.U) / 2.0, new List<UVEntry>()));
                  }
               }
               else
               {
                  lastPointIsOnIntersectTransition = true;
               }
            }
            else if (!lastPointIsOnIntersectTransition)
            {
               // A vertex that follows an entry not on the curve also gets a midpoint, so both
               // sides of a vertex are refined.
               preciseIntersectionCurveXEvaluated = false;
               if (Math.Abs(found[i].V - lastPoint.V) > Tolerance.Default)
               {
                  newUntersectionsForRangesV.Item2.Add(new Tuple<double, List<UVEntry>>((found[i].V + lastPoint.V) / 2.0, new List<UVEntry>()));
                  if (Math.Abs(found[i].U - lastPoint.U) > Tolerance.Default)
                     newUntersectionsForRangesU.Item2.Add(new Tuple<double, List<UVEntry>>((found[i].U + lastPoint.U) / 2.0, new List<UVEntry>()));
                  else
                  {
                     newUntersectionsForRangesU.Item2.Add(new Tuple<double, List<UVEntry>>(double.NaN,
                        new List<UVEntry> { new UVEntry(found[i].U, 0) { IsValid = false } }));
                  }
               }
               else if (Math.Abs(found[i].U - lastPoint.U) > Tolerance.Default)
               {
                  newUntersectionsForRangesV.Item2.Add(new Tuple<double, List<UVEntry>>(double.NaN,
                     new List<UVEntry> { new UVEntry(0, found[i].V) { IsValid = false } }));
                  newUntersectionsForRangesU.Item2.Add(new Tuple<double, List<UVEntry>>((found[i].U + lastPoint.U) / 2.0, new List<UVEntry>()));
               }
               lastPointIsOnIntersectTransition = found[i].IsOnCurve;
            }
            else
            {
               lastPointIsOnIntersectTransition = found[i].IsOnCurve;
            }

            lastPoint = found[i];
         }

         // Both lists stay empty only in merged mode when no range covered any index.
         if (uEntries.Count == 0 && vEntries.Count == 0)
            return false;
         return !preciseIntersectionCurveXEvaluated;
      }

      /// <summary>
      /// A curve starts at its first index, adds each IsOnBoundaryStart and UseInCurve entry, and
      /// closes at the next IsOnBoundaryEnd entry or at the list end; each closed curve yields its
      /// first segment with the index span it covers. Vertices at 0, 2 and 4 with an end flag at 5
      /// give one tuple (segment, 0, 5).
      /// </summary>
      private List<Tuple<CurveSegment, int, int>> BuildCurveSegmentsFromFoundUvEntries()
      {
         List<Tuple<CurveSegment, int, int>> output = new List<Tuple<CurveSegment, int, int>>();

         int index = 0;
         do
         {
            Curve curve = Curve.CreateIntersectionCurve();
            int fromIndex = index; int maxIndex = index; int lastOnCurveVertexIndex = index;

            for (; index < found.Count; index++)
            {
               UVEntry uvEntry = found[index];

               if (index == fromIndex || uvEntry.IsOnBoundaryStart)
               {
                  uvEntry.IsOnCurve = true;
                  CurvePoint curvePointFirst = new CurvePoint(uvEntry.Point3D);
                  curve.AddCurvePoint(curvePointFirst);
                  maxIndex = index; lastOnCurveVertexIndex = index;
               }
               else if (uvEntry.IsOnBoundaryEnd)
               {
                  if (curve.CurvePoints.Count > 0)
                  {
                     // If the previous entry was also a vertex, its IsOnCurve is cleared, so
                     // CreateNewUvEntriesIfNotAccurateEnough sees no transition there and queues a
                     // midpoint between the two adjacent vertices; in the example, entry 4 is
                     // cleared.
                     if (lastOnCurveVertexIndex == index - 1 && index > 0)
                     {
                        found[index - 1].IsOnCurve = false;
                     }

                     uvEntry.IsOnCurve = true;
                     CurvePoint curvePointLast = new CurvePoint(uvEntry.Point3D);
                     curve.AddCurvePoint(curvePointLast);
                     curve.CreateCurveSegments();
                     output.Add(new Tuple<CurveSegment, int, int>(curve.Segments[0], fromIndex, index));
                     // index moves past the end entry before the break, so the do-while starts the
                     // next curve after it.
                     index++;
                     break;
                  }

                  // Without curve points, the boundary end is passed over and the next curve is
                  // set to start just after it.
                  fromIndex = index < found.Count - 1 ? index + 1 : fromIndex;
                  maxIndex = index < found.Count - 1 ? fromIndex : index;
                  lastOnCurveVertexIndex = index;
               }
               else if (uvEntry.UseInCurve || index == found.Count - 1)
               {
                  // The last entry always becomes a vertex, so an open curve reaches the end of
                  // the list.
                  if (lastOnCurveVertexIndex == index - 1 && index > 0)
                  {
                     found[index - 1].IsOnCurve = false;
                  }

                  uvEntry.IsOnCurve = true;
                  CurvePoint curvePointLast = new CurvePoint(uvEntry.Point3D);
                  curve.AddCurvePoint(curvePointLast);
                  maxIndex = index;
                  lastOnCurveVertexIndex = index;
               }

               // A trailing curve is reported only with at least two points, and its span ends at
               // its last vertex.
               if (index == found.Count - 1 && curve.CurvePoints.Count > 1)
               {
                  curve.CreateCurveSegments();
                  output.Add(new Tuple<CurveSegment, int, int>(curve.Segments[0], fromIndex, maxIndex));
               }
            }
         } while (index < found.Count);

         return output;
      }

      /// <summary>
      /// Under skipEdges, boundary-flagged entries are removed, starting with the two ends. With
      /// accuracy iteration and more than 100 entries, entries that never became curve vertices are
      /// dropped as well. Fewer than two entries are left alone.
      /// </summary>
      private void RemoveFoundNotToUse(bool skipEdges)
      {
         if (found.Count < 2)
            return;

         if (skipEdges)
         {
            if (found[found.Count - 1].IsOnBoundaryEnd || found[found.Count - 1].IsOnBoundaryStart)
            {
               found.RemoveAt(found.Count - 1);
            }
            if (found[0].IsOnBoundaryStart || found[0].IsOnBoundaryEnd)
            {
               found.RemoveAt(0);
            }
         }

         bool tryToHelpMissingTransitions = _intersectionOptions.iterateCurveAccuracy && found.Count > 100;
         // Walking backwards keeps the indices of entries not yet visited valid while removing.
         for (int g = found.Count - 1; g >= 0; g--)
         {
            if ((tryToHelpMissingTransitions && !found[g].UseInCurve) || (skipEdges && (found[g].IsOnBoundaryStart || found[g].IsOnBoundaryEnd)))
            {
               found.RemoveAt(g);
            }
         }
      }

      #endregion
   }
}
