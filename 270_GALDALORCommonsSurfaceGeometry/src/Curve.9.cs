/*
 * Samples points, tangents and normals along a span of a segmented curve, answers tangent and
 * surface-normal queries at a point, and copies or trims the curve. Sampling walks the segments
 * from the start segment to the end segment, forward or backward. The distance left over from one
 * segment's last sample is carried into the next segment, so spacing stays even across segment
 * joints. Direction and normal queries first find where the point lies on the curve; at a joint
 * they read one value from each of the two adjoining segments. Copying runs properties first, then
 * points, then segments, because new segments take their start and end points by index from the
 * point lists already copied. Trimming removes segments and points outside an interval, resamples
 * the two end segments and then rebuilds every segment.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry.Collections;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
   public partial class Curve : IEditable2D, IIntersection2D, ICurve
   {
      /// <summary>
      /// Checks the step and both segment indices, then forwards to the private overload with no
      /// fixed point count, so spacing comes from tStep alone. Returns 0 and adds nothing when
      /// tStep is below the default tolerance or either index is negative.
      /// </summary>
      public double GetPointList3D(List<Point3D> pointList,
                                   List<Vector3D> directionVectors,
                                   List<Vector3D> normalVectors,
                                   int segIndexAtP1,
                                   double tP1,
                                   int segIndexAtP2,
                                   double tP2,
                                   double tStep,
                                   bool forcePointAtEnds)
      {
         if ((tStep < Tolerance.Default) || (segIndexAtP1 < 0) || (segIndexAtP2 < 0)) return 0;

         return GetPointList3D(pointList, directionVectors, normalVectors, segIndexAtP1, tP1, segIndexAtP2, tP2, tStep, null, forcePointAtEnds);
      }

      /// <summary>
      /// Appends samples to pointList, and to the vector lists when they are not null, between
      /// (segIndexAtP1, tP1) and (segIndexAtP2, tP2). Each t is measured along its own segment,
      /// from 0 to TLength. The return value is the distance covered since the last sample, taken
      /// from the segment calls and adjusted for skipped lengths. When numberOfPoints is given,
      /// tStep is replaced so that the whole span splits into numberOfPoints - 1 equal steps.
      /// </summary>
      private double GetPointList3D(List<Point3D> pointList,
                                    List<Vector3D> directionVectors,
                                    List<Vector3D> normalVectors,
                                    int segIndexAtP1,
                                    double tP1,
                                    int segIndexAtP2,
                                    double tP2,
                                    double tStep,
                                    int? numberOfPoints = null,
                                    bool forcePointAtEnds = false)
      {
         if (segIndexAtP1 < 0) return 0;
         CurveSegment segment1 = Segments[segIndexAtP1];

         if (segIndexAtP2 < 0) return 0;
         CurveSegment segment2 = Segments[segIndexAtP2];

         // This length is used only to derive the step from numberOfPoints. For example, a length
         // of 10 with 5 points gives tStep = 10 / 4 = 2.5.
         double length = GetLengthBetweenVertices(segIndexAtP1, tP1, segIndexAtP2, tP2);
         if (numberOfPoints != null) tStep = length / (((int)numberOfPoints) - 1);
         double accumulatedLength = 0;


         // Forward case: the end segment comes after the start segment, so t rises on every
         // segment walked.
         if (segIndexAtP2 > segIndexAtP1)
         {
            // When P1 sits at the very end of its segment, nothing is sampled there. Setting the
            // covered distance to a full step makes restDist 0, so the first sample falls at the
            // start of the next segment.
            if (tP1 > segment1.TLength - Tolerance.Default)
            {
               accumulatedLength = (double)tStep;
            }
            else
            {
               // Interior spans pass false as the last flag; only the calls on the end segment
               // pass forcePointAtEnds.
               accumulatedLength = segment1.GetPointList3D(pointList, directionVectors, normalVectors, true, tP1, segment1.TLength, tStep, false);
            }

            // restDist is the t in the next segment where the next sample falls. For example, with
            // tStep 2 and 0.5 covered past the last sample, the next sample lies at t = 1.5.
            var restDist = tStep - accumulatedLength;
            for (int i = segIndexAtP1 + 1; i < segIndexAtP2; i++)
            {
               var seg = Segments[i];
               // If the next sample lands inside this segment, sampling resumes at restDist.
               // Otherwise the whole segment is skipped. For example, restDist 1.5 on a segment of
               // TLength 1 leaves restDist 0.5 and adds 1 to the covered distance.
               if (restDist < seg.TLength + Tolerance.Default)
               {
                  accumulatedLength = seg.GetPointList3D(pointList, directionVectors, normalVectors, true, restDist, seg.TLength, tStep, false);
                  restDist = tStep - accumulatedLength;
               }
               else
               {
                  restDist -= seg.TLength;
                  accumulatedLength += seg.TLength;
               }
            }

            // With a fixed count and forced ends, the points still missing are spread evenly from
            // restDist to tP2. For example, 10 points requested with 7 made, restDist 0.2 and tP2
            // 1.4 give tStep = 1.2 / 2 = 0.6. That places samples at 0.2, 0.8 and 1.4.
            if (numberOfPoints != null && forcePointAtEnds && ((int)numberOfPoints) > pointList.Count)
            {
               tStep = (tP2 - restDist) / (((int)numberOfPoints) - pointList.Count - 1);
            }
                   
            // If the last sample fell exactly on the joint and P2 is at t 0 of the end segment, P2
            // is already in the list, so sampling stops.
            if (Math.Abs(accumulatedLength) < Tolerance.Default && Math.Abs(tP2) < Tolerance.Default)
            {
               return accumulatedLength;
            }
            // The next sample lies before tP2, so the end segment is sampled from restDist up to
            // tP2.
            if (tP2 > restDist)
            {
               accumulatedLength = segment2.GetPointList3D(pointList, directionVectors, normalVectors, true, restDist, tP2, tStep, forcePointAtEnds);
            }
            else if (forcePointAtEnds)
            {
               accumulatedLength = 0;
               var point = segment2.GetPointProjected(tP2);
               pointList.Add(point);
               directionVectors?.Add(segment2.GetDirectionVector(tP2, point, true));
               normalVectors?.Add(segment2.Spline3D.GetN(tP2));
            }
            else
            {
               // No sample fits, so the part of the end segment up to tP2 is added to the carried
               // distance.
               accumulatedLength += tP2;
            }
         }
         else if (segIndexAtP2 < segIndexAtP1)
         {
            // point on segment 1...
            if (tP1 < Tolerance.Default)
            {
               // When P1 is at t 0, nothing is sampled on the start segment. A full step as
               // covered distance makes the next restDist equal that segment's TLength, so
               // sampling starts at its end.
               accumulatedLength = (double)tStep;
            }
            else
            {
               accumulatedLength = segment1.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, tP1, 0, tStep, false);
            }

            // upper loop for parameter iterations from backward direction
            double restDist;
            for (int i = segIndexAtP1 - 1; i > segIndexAtP2; i--)
            {
               var seg = Segments[i];
               // restDist is the t, measured from the segment start, of the next backward sample.
               // For example, TLength 3, tStep 1 and 0.4 already covered give restDist 2.4.
               restDist = seg.TLength - tStep + accumulatedLength;

               // A negative restDist means the next sample lies before this segment, so its whole
               // length is added to the carried distance.
               if (restDist > 0 - Tolerance.Default)
               {
                  accumulatedLength = seg.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, restDist, 0, tStep, false);
               }
               else if (i > segIndexAtP2)
               {
                  accumulatedLength += seg.TLength;
               }
            }

            // The same backward carry, computed for the end segment.
            restDist = segment2.TLength - tStep + accumulatedLength;

            if (forcePointAtEnds && numberOfPoints != null && ((int)numberOfPoints) > pointList.Count)
            {
               // This mirrors the forward re-spread, but backward: the missing points are spread
               // evenly from restDist down to tP2.
               tStep = (restDist - tP2) / (((int)numberOfPoints) - pointList.Count - 1);
            }

            // processing the end line.
            if (!(Math.Abs(accumulatedLength) < Tolerance.Default && Math.Abs(tP2 - segment2.TLength) < Tolerance.Default))
            {
               if (tP2 < restDist)
               {
                  accumulatedLength = segment2.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, restDist, tP2, tStep, forcePointAtEnds);
               }
               else if (forcePointAtEnds)
               {
                  accumulatedLength = 0;
                  var point = segment2.GetPointProjected(tP2);
                  pointList.Add(point);
                  directionVectors?.Add(segment2.GetDirectionVector(tP2, point, true));
                  normalVectors?.Add(segment2.Spline3D.GetN(tP2));
               }
               else
               {
                  // No sample fits, so the distance from the segment end down to tP2 is carried.
                  accumulatedLength += (segment2.TLength - tP2);
               }
            }
         }
         else if (segIndexAtP1 == segIndexAtP2)
         {
            var segment = Segments[segIndexAtP1];
            if (tP2 > tP1)
            {
               accumulatedLength = segment.GetPointList3D(pointList, directionVectors, normalVectors, true, tP1, tP2, tStep, forcePointAtEnds);
            }
            else
            {
               accumulatedLength = segment.GetPointList3DBackward(pointList, directionVectors, normalVectors, true, tP1, tP2, tStep, forcePointAtEnds);
            }
         }
         return accumulatedLength;
      }

      /// <summary>
      /// Finds the point on the curve within Tolerance.Snap. Returns a zero vector when the point
      /// is not on the curve; otherwise returns the tangent of the segment found, at the t found.
      /// </summary>
      public Vector3DS GetDirectionVector(Point3D point)
      {
         var curvePoint = new CurvePoint(point);
         double t;
         int segmentIndexAtPoint;

         if (!ICurvePointOnCurve(curvePoint, out t, out _, out segmentIndexAtPoint, Tolerance.Snap))
         {
            return new Vector3DS(0, 0, 0);
         }

         Vector3DS sl = (Vector3DS)Segments[segmentIndexAtPoint].GetDirectionVector(t, point);

         return sl;
      }

      /// <summary>
      /// Returns the tangent at t 0 of the first segment, evaluated with the first curve point.
      /// Returns Vector3D.Null when the curve has no segments or no points.
      /// </summary>
      public Vector3D GetDirectionAtStartPoint()
      {
         if (Segments.Count < 1 || CurvePoints.Count < 1)
            return Vector3D.Null;

         return Segments[0].GetDirectionVector(0, CurvePoints[0].Point3D);
      }

      /// <summary>
      /// Returns the tangent at TLength of the last segment, evaluated with the last curve point.
      /// Returns Vector3D.Null for an empty curve.
      /// </summary>
      public Vector3D GetDirectionAtEndPoint()
      {
         if (Segments.Count < 1 || CurvePoints.Count < 1)
            return Vector3D.Null;

         var curveSegment = Segments[Segments.Count - 1];
         return curveSegment.GetDirectionVector(curveSegment.TLength, CurvePoints[CurvePoints.Count - 1].Point3D);
      }

      /// <summary>
      /// Returns the point's stored DirectionIn and DirectionOut when the point belongs to this
      /// curve and either direction is non-zero. Otherwise it collects the segments meeting at the
      /// point. One segment gives the same direction in and out. Two segments give the incoming
      /// direction from the first listed and the outgoing direction from the second, in the order
      /// GetSegmentsAtPoint returns them. With none, or more than two, both results are default
      /// vectors. Segments without a Spline3D are left out, so a joint where one side has no spline
      /// is treated like a point inside a single segment.
      /// </summary>
      public void GetDirectionVectors(CurvePoint curvePoint, out Vector3D directionIn, out Vector3D directionOut)
      {
         if (ReferenceEquals(curvePoint.Curve, this) && (curvePoint.DirectionIn.LengthSquared > 0 || curvePoint.DirectionOut.LengthSquared > 0))
         {
            directionIn = curvePoint.DirectionIn;
            directionOut = curvePoint.DirectionOut;
            return;
         }
         //To find IntersectionType we have to consider all segments connected to this point. If there are multiple 
         //segments connected to the point, there must be some intersections
         //and the tangent vector Should not be used.
         var segmentIndices = GetSegmentsAtPoint(new CurvePoint(curvePoint), out List<double> tValues);

         if (segmentIndices == null || segmentIndices.Count <= 0)
         {
            directionIn = default(Vector3D);
            directionOut = directionIn;
            return;
         }
         List<Tuple<CurveSegment, double>> connectedSegments = new List<Tuple<CurveSegment, double>>();
         for (int i = 0; i < segmentIndices.Count; i++)
         {
            CurveSegment segment = Segments[segmentIndices[i]];
            //if the curvepoint we are interested in is Not found on the segment, something has gone wrong and we should not continue
            if (segment.Spline3D != null)
            {
               // tValues is paired with segmentIndices by position, so tValues[i] is the parameter
               // on segment segmentIndices[i].
               connectedSegments.Add(new Tuple<CurveSegment, double>(segment, tValues[i]));
            }
         }

         if (connectedSegments.Count == 1)
         {
            var (segment, tValue) = connectedSegments[0];
            directionIn = segment.GetDirectionVector(tValue, curvePoint.Point3D);
            directionOut = directionIn;
            return;
         }

         if (connectedSegments.Count == 2)
         {
            var (segment1, tValue1) = connectedSegments[0];
            directionIn = segment1.GetDirectionVector(tValue1, curvePoint.Point3D);

            var (segment2, tValue2) = connectedSegments[1];
            directionOut = segment2.GetDirectionVector(tValue2, curvePoint.Point3D);
            return;
         }

         directionIn = default(Vector3D);
         directionOut = directionIn;
      }

      /// <summary>
      /// Works like the CurvePoint overload, but never uses stored directions and locates the
      /// segments with the caller's tolerance. Each tangent is passed through a Vector3DS cast.
      /// </summary>
      public void GetDirectionVectors(Point3D point, out Vector3D directionIn, out Vector3D directionOut, double tolerance)
      {
         //To find IntersectionType we have to consider all segments connected to this point. If there are multiple 
         //segments connected to the point, there must be some intersections
         //and the tangent vector Should not be used.
         var segmentIndices = GetSegmentsAtPoint(new CurvePoint(point), out List<double> tValues, tolerance);

         if (segmentIndices == null || segmentIndices.Count <= 0)
         {
            directionIn = default(Vector3D);
            directionOut = directionIn;
            return;
         }       
         List<Tuple<CurveSegment, double>> connectedSegments = new List<Tuple<CurveSegment, double>>();
         for (int i = 0; i < segmentIndices.Count; i++)
         {
            CurveSegment segment = Segments[segmentIndices[i]];
            //if the curvepoint we are interested in is Not found on the segment, something has gone wrong and we should not continue
            if (segment.Spline3D != null)
            {
               connectedSegments.Add(new Tuple<CurveSegment, double>(segment, tValues[i]));
            }
         }
         
         if (connectedSegments.Count == 1)
         {
            var (segment, tValue) = connectedSegments[0];
            directionIn = (Vector3DS)segment.GetDirectionVector(tValue, point);
            directionOut = directionIn;
         }
         else if (connectedSegments.Count == 2)
         {
            var (segment1, tValue1) = connectedSegments[0];
            directionIn = (Vector3DS)segment1.GetDirectionVector(tValue1, point);

            var (segment2, tValue2) = connectedSegments[1];
            directionOut = (Vector3DS)segment2.GetDirectionVector(tValue2, point);
         }
         else
         {
            directionIn = default(Vector3D);
            directionOut = directionIn;
         }
      }

      /// <summary>
      /// Finds the point within Tolerance.Snap and returns the unit normal of that segment's
      /// Spline3D at the t found. Returns a default vector when the point is off the curve or the
      /// segment has no spline.
      /// </summary>
      public Vector3D GetSurfaceNormal(Point3D point)
      {
         var curvePoint = new CurvePoint(point);
         bool pOnCurve = ICurvePointOnCurve(curvePoint, out double t, out int _, out int iSegment, Tolerance.Snap);
         if (!pOnCurve)
         {
            return default(Vector3D);
         }
         if (Segments[iSegment].Spline3D == null)
         {
            return default(Vector3D);
         }

         Vector3DS n = (Vector3DS)Segments[iSegment].Spline3D.GetN(t);
         n.Normalize();

         return n;
      }

      /// <summary>
      /// Gives unit normals with the same segment rules as GetDirectionVectors. One connected
      /// segment gives the same normal in and out. Two give one normal per side. Any other count
      /// gives default vectors.
      /// </summary>
      public void GetSurfaceNormal(Point3D point, out Vector3D normalIn, out Vector3D normalOut)
      {
         //To find IntersectionType we have to consider all segments connected to this point. If there are multiple 
         //segments connected to the point, there must be some intersections
         //and the tangent vector Should not be used.
         var segmentIndices = GetSegmentsAtPoint(new CurvePoint(point), out List<double> tValues);

         if (segmentIndices == null || segmentIndices.Count <= 0)
         {
            normalIn = default(Vector3D);
            normalOut = normalIn;
            return;
         }
         List<Tuple<CurveSegment, double>> connectedSegments = new List<Tuple<CurveSegment, double>>();
         for (int i = 0; i < segmentIndices.Count; i++)
         {
            CurveSegment segment = Segments[segmentIndices[i]];
            //if the curvepoint we are interested in is Not found on the segment, something has gone wrong and we should not continue
            if (segment.Spline3D != null)
            {
               connectedSegments.Add(new Tuple<CurveSegment, double>(segment, tValues[i]));
            }
         }

         if (connectedSegments.Count == 1)
         {
            var (segment, tValue) = connectedSegments[0];
            Vector3DS n = (Vector3DS)segment.Spline3D.GetN(tValue);
            n.Normalize();
            normalIn = n;
            normalOut = normalIn;
            return;
         }

         if (connectedSegments.Count == 2)
         {
            var (segment1, tValue1) = connectedSegments[0];
            Vector3DS n = (Vector3DS)segment1.Spline3D.GetN(tValue1);
            n.Normalize();
            normalIn = n;

            var (segment2, tValue2) = connectedSegments[1];
            Vector3DS n2 = (Vector3DS)segment2.Spline3D.GetN(tValue2);
            n2.Normalize();
            normalOut = n2;

            return;
         }

         normalIn = default(Vector3D);
         normalOut = normalIn;
      }

      /// <summary>
      /// Maps a curve point index to the segment whose StartPoint is that same point instance;
      /// reference equality is used, not position. Returns -1 when the index is out of range or no
      /// segment starts there. For example, the last point of an open curve starts no segment.
      /// </summary>
      public int GetSegmentIndexAt(int indexStartPoint)
      {
         if (indexStartPoint < 0 || indexStartPoint >= CurvePoints.Count ) return -1;

         var thePoint = CurvePoints[indexStartPoint];

         for (int i=0; i<Segments.Count; i++)
         {
            if (ReferenceEquals(Segments[i].StartPoint,thePoint))
            {
               return i;
            }
         }
         return -1;
      }

      /// <summary>
      /// Only projections onto the X, Y or Z plane are handled; any other projection returns null.
      /// The copy is moved with MoveTo to newValue along the axis that matches the projection.
      /// </summary>
      public Curve CreateParallelCurve(double newValue)
      {
         if (ProjectionPlane != EnumProjection.X && ProjectionPlane != EnumProjection.Y && ProjectionPlane != EnumProjection.Z) return null;

         return CreateCopy(new TransformationInfo()
         {
            Axis = SProjectionHelper.ToEnumIntersection(ProjectionPlane),
            Modification = EnumTransformationType.MoveTo,
            TransformationValue = newValue
         });
      }

      /// <summary>
      /// Copies properties and untransformed points into newCurve and clears all stored in and out
      /// directions. It then collapses each round-knuckle segment back to one reverted point.
      /// Segments are not rebuilt here; CreateCopyOld does that afterwards.
      /// </summary>
      public void CopyAndRevertRoundOld(Curve newCurve)
      {
         newCurve.CopyPropertiesFrom(this, null);
         newCurve.CopyPointsFrom(this, new TransformationInfo() {
            Axis = EnumIntersectPlane.Undefined,
            Modification = EnumTransformationType.Undefined
         });

         foreach (var point in newCurve.ProjectionPoints)
         {
            point.ResetDirectionInOut();
         }

         foreach (var point in newCurve.CurvePoints)
         {
            point.ResetDirectionInOut();
         }

         // curvePointsList is a snapshot used to find indices in newCurve. Dropping each handled
         // start point keeps the two lists aligned after newCurve loses a point. For example, with
         // points A,B,C,D and a round on B–C, newCurve becomes A,R,D and the snapshot becomes
         // A,C,D, so D is at index 2 in both.
         List<CurvePoint> curvePointsList = CurvePoints.ToList<CurvePoint>();
         foreach (var segment in Segments)
         {
            if (!(segment.IsSegmentBasedOnRoundKnuckle()))
            {
               continue;
            }

            newCurve.CurvePoints[curvePointsList.IndexOf(segment.StartPoint)] = Round.RevertRound(segment, false);
            newCurve.CurvePoints.RemoveAt(curvePointsList.IndexOf(segment.EndPoint));
            curvePointsList.Remove(segment.StartPoint);
         }

         // The same collapse is applied to the projection points, using their own snapshot.
         List<CurvePoint> projectionPointList = ProjectionPoints.ToList<CurvePoint>();
         foreach (var segment in ProjectionSegments)
         {
            if (!(segment.IsSegmentBasedOnRoundKnuckle()))
            {
               continue;
            }

            newCurve.ProjectionPoints[projectionPointList.IndexOf(segment.StartPoint)] = Round.RevertRound(segment, true);
            newCurve.ProjectionPoints.RemoveAt(projectionPointList.IndexOf(segment.EndPoint));
            projectionPointList.Remove(segment.StartPoint);
         }        
      }

      /// <summary>
      /// Clears both segment lists, then builds new segments that point at this curve's own point
      /// instances, taken by the source segment's StartIndex and EndIndex. CopyPointsFrom must
      /// therefore run first. Each segment is added before CopyFrom fills its geometry.
      /// </summary>
      private void CopySegmentsFrom(Curve curveToCopy, TransformationInfo transInfo)
      {
         ProjectionSegments.Clear();
         Segments.Clear();

         foreach (CurveSegment projectionSegment in curveToCopy.ProjectionSegments)
         {
            var newProjSegment = new CurveSegment
            {
               Curve = this,
               StartPoint = ProjectionPoints[projectionSegment.StartIndex],
               EndPoint = ProjectionPoints[projectionSegment.EndIndex],
               StartIndex = projectionSegment.StartIndex,
               EndIndex = projectionSegment.EndIndex
            };
            ProjectionSegments.Add(newProjSegment);
            newProjSegment.CopyFrom(projectionSegment, transInfo);
         }

         foreach (CurveSegment curveSegment in curveToCopy.Segments)
         {
            var newSegment = new CurveSegment
            {
               Curve = this,
               StartPoint = CurvePoints[curveSegment.StartIndex],
               EndPoint = CurvePoints[curveSegment.EndIndex],
               StartIndex = curveSegment.StartIndex,
               EndIndex = curveSegment.EndIndex
            };
            Segments.Add(newSegment);
            newSegment.CopyFrom(curveSegment, transInfo);
         }
      }

      /// <summary>
      /// Reverts rounds into the given curve, then rebuilds its projection segments and curve
      /// segments from the points.
      /// </summary>
      public void CreateCopyOld(ref Curve curve)
      {
         CopyAndRevertRoundOld(curve);
         curve.CreateProjectionSegments();
         curve.CreateCurveSegments();
      }

      public Curve CreateCopyOld()
      {
         Curve substituteCurve = new Curve();
         substituteCurve.Name = Name;
         CreateCopyOld(ref substituteCurve);
         return substituteCurve;
      }

      /// <summary>
      /// A given newName is written to the backing field name, while the default path goes through
      /// the Name property. The copy applies transInfo, which may be null.
      /// </summary>
      public Curve CreateCopy(TransformationInfo transInfo, string newName = null)
      {
         Curve substituteCurve = new Curve();
         if (newName != null)
         {
            substituteCurve.name = newName;
         }
         else
         {
            substituteCurve.Name = Name;
         }
         substituteCurve.CopyFrom(this, transInfo);
         return substituteCurve;
      }

      public Curve CreateCopy()
      {
         return CreateCopy(null, null);
      }

      public void CopyFrom(Curve curveToCopy)
      {
         CopyFrom(curveToCopy, null);
      }

      /// <summary>
      /// Properties go first because point and segment copying reads this curve's settings, such as
      /// SeamNames for the UV curve.
      /// </summary>
      public void CopyFrom(Curve curveToCopy, TransformationInfo transInfo)
      {
         CopyPropertiesFrom(curveToCopy, transInfo);
         CopyPointsAndSegmentsFrom(curveToCopy, transInfo);
      }

      /// <summary>
      /// Clears the cached bounding box after new geometry is copied. CurveUV is rebuilt only when
      /// the source has one. It is filled from the new points' PointUV and segments' SegmentUV,
      /// skipping nulls.
      /// </summary>
      private void CopyPointsAndSegmentsFrom(Curve curveToCopy, TransformationInfo transInfo)
      {
         CopyPointsFrom(curveToCopy, transInfo);
         CopySegmentsFrom(curveToCopy, transInfo);
         _boundingbox = null;

         if (curveToCopy.CurveUV == null)
            return;

         CurveUV = new Curve2DTransform();

         CurveUV.SeamNames.AddRange(SeamNames);
         foreach (var points in CurvePoints)
         {
            if (points.PointUV == null)
               continue;
            CurveUV.Points.Add(points.PointUV);
         }

         foreach (var segs in Segments)
         {
            if (segs.SegmentUV == null)
               continue;
            CurveUV.Segments.Add(segs.SegmentUV);
         }
      }

      /// <summary>
      /// For each point, sets the surface normals in and out from the reference. The in and out
      /// approximations are used when the reference has them; otherwise one normal is used for both
      /// sides. Each normal is transformed as a relative vector. transInfo is called without a null
      /// check, so callers pass an instance. Segments are rebuilt afterwards so they pick up the
      /// new normals.
      /// </summary>
      public void CopySurfaceNormalsFrom(CurveReference cRef, TransformationInfo transInfo)
      {
         foreach (CurvePoint curvePoint in CurvePoints)
         {
            if (cRef.HasSurfaceNormalVectors())
            {
               curvePoint.SurfaceNormalIn = (Vector3DS)transInfo.TransformRelativeVector(cRef.GetApproximateSurfaceNormalIn(curvePoint.Point3D));
               curvePoint.SurfaceNormalOut = (Vector3DS)transInfo.TransformRelativeVector(cRef.GetApproximateSurfaceNormalOut(curvePoint.Point3D));
            }
            else
            {
               var surfaceNormal = cRef.GetSurfaceNormal(curvePoint.Point3D);
               curvePoint.SurfaceNormalIn = (Vector3DS)transInfo.TransformRelativeVector(surfaceNormal);
               curvePoint.SurfaceNormalOut = (Vector3DS)transInfo.TransformRelativeVector(surfaceNormal);
            }
         }
         CreateCurveSegments();
      }

      /// <summary>
      /// Every copied point is built through the transforming CurvePoint constructor and owned by
      /// this curve. Intersection references keep the curve they already belonged to.
      /// </summary>
      private void CopyPointsFrom(Curve curveToCopy, TransformationInfo transInfo)
      {
         CurvePoints = new List<CurvePoint>(curveToCopy.CurvePoints.Count);
         ProjectionPoints.Clear();
         IntersectionEntries?.Clear();
         IntersectionReferences = new List<CurvePoint>(curveToCopy.IntersectionReferences.Count);

         foreach (CurvePoint curvePoint in curveToCopy.CurvePoints)
         {
            CurvePoints.Add(new CurvePoint(curvePoint, transInfo) { Curve = this });
         }

         foreach (CurvePoint curvePoint in curveToCopy.ProjectionPoints)
         {
            ProjectionPoints.Add(new CurvePoint(curvePoint, transInfo) { Curve = this });
         }

         // Intersection entries are copied only when no real transformation is applied. Otherwise
         // they stay cleared.
         if (curveToCopy.IntersectionEntries != null && transInfo.IsNullOrUndefined())
         {
            IntersectionEntries = new ListFaceIntersectEntry(this);
            IntersectionEntries.CopyFrom(curveToCopy.IntersectionEntries);
         }

         foreach (CurvePoint curvePoint in curveToCopy.IntersectionReferences)
         {
            IntersectionReferences.Add(new CurvePoint(curvePoint, transInfo) { Curve = curvePoint.Curve });
         }
      }

      /// <summary>
      /// The sort criterion is transformed together with the geometry when transInfo is given.
      /// </summary>
      private void CopyPropertiesFrom(Curve curveToCopy, TransformationInfo transInfo)
      {
         CurvePlane = curveToCopy.CurvePlane;
         DoSortCurvePoints = curveToCopy.DoSortCurvePoints;
         if (transInfo != null)
         {
            SortCriterion = transInfo.TransformSortCriterion(curveToCopy.SortCriterion);
         }
         else
         {
            SortCriterion = curveToCopy.SortCriterion;
         }
         DoSortProjectionPoints = curveToCopy.DoSortProjectionPoints;
         ProjectionPlane = curveToCopy.ProjectionPlane;

         if (curveToCopy.ProjectionPlane3Point != null)
         {
            ProjectionPlane3Point = curveToCopy.ProjectionPlane3Point.CreateCopy(null, "", transInfo) as PlaneObject;
         }

         SideCode = curveToCopy.SideCode;
         SideTangentAxis = curveToCopy.SideTangentAxis;
         SideTangentValue = curveToCopy.SideTangentValue;
         SplineType = curveToCopy.SplineType;
         TangentFunction = curveToCopy.TangentFunction;

         IsAutoGenerated = curveToCopy.IsAutoGenerated;
         IncludeInGraphics = curveToCopy.IncludeInGraphics;
         DoInsertVertexAtEachSegmentChange = curveToCopy.DoInsertVertexAtEachSegmentChange;

         SeamNames.Clear();
         SeamNames.AddRange(curveToCopy.SeamNames);
         LimitNames.Clear();
         LimitNames.AddRange(curveToCopy.LimitNames);
         _isClosedCurve = curveToCopy.IsClosedCurve();
         // A null transInfo also takes this copy branch, because the null-conditional yields null,
         // which differs from Undefined.
         if (transInfo?.Modification != EnumTransformationType.Undefined && curveToCopy.unSplitOriginal != null)
         {
            //Needs to transform unSplitOriginal to new axis if it is not undefined
            unSplitOriginal = curveToCopy.unSplitOriginal.CreateCopy(transInfo);
         }
         else
         {
            //If the transformation is undefined, it should be enough to just make assignment because the curveToCopy will not be changed
            unSplitOriginal = curveToCopy.unSplitOriginal;
         }
         ParentConceptScriptableName = curveToCopy.ParentConceptScriptableName;
      }

      /// <summary>
      /// Tolerance defaults to Tolerance.Snap. Returns false for a null point, or when the start
      /// and end of the interval cannot be placed on the curve. keepEndClosestToFailingPoint is
      /// passed through unchanged.
      /// </summary>
      bool TryMakeCurveInterval(CurvePoint cp1, CurvePoint cp2, out CurveInterval curveInterval, double? tolerancePointOnCurve = null, bool keepEndClosestToFailingPoint = false)
      {
         if (!tolerancePointOnCurve.HasValue)
         {
            tolerancePointOnCurve = Tolerance.Snap;
         }
         curveInterval = null;
         if (cp1 == null || cp2 == null) return false;

         if (!SetStartAndEndPointOfInterval(cp1, cp2, out int indexStartSegment, out int indexEndSegment, out double tStart, out double tEnd,
                                            out CurvePoint cpStart, out CurvePoint cpEnd, (double)tolerancePointOnCurve, keepEndClosestToFailingPoint))
         {
            return false;
         }
         curveInterval = new CurveInterval(indexStartSegment, indexEndSegment, tStart, tEnd, cpStart, cpEnd, this);
         return true;
      }

      public bool Trim(CurvePoint cp1, CurvePoint cp2, bool trimIntersectionEntries = false, bool addNewPoints = true)
      {
         if (!TryMakeCurveInterval(cp1, cp2, out CurveInterval curveInterval)) return false;
         return Trim(curveInterval, trimIntersectionEntries, addNewPoints);
      }

      /// <summary>
      /// Builds the interval with keepEndClosestToFailingPoint set, then trims without trimming
      /// intersection entries and with new points added.
      /// </summary>
      public bool Trim_KeepEndIfOnePointIsNotOnCurve(CurvePoint cp1, CurvePoint cp2)
      {
         if (!TryMakeCurveInterval(cp1, cp2, out CurveInterval curveInterval, keepEndClosestToFailingPoint: true)) return false;
         return Trim(curveInterval, false, true);
      }

      /// <summary>
      /// Keeps only the part of the curve inside trimInterval. In order, it drops outer segments
      /// and points, resamples the start and end segments, prunes intersection references outside
      /// the kept span, resets the free end directions and rebuilds every segment.
      /// </summary>
      internal bool Trim(CurveInterval trimInterval, bool trimIntersectionEntries = false, bool addNewPoints = true)
      {
         int indexStartSegment = trimInterval.Start.SegmentIndex;
         int indexEndSegment = trimInterval.End.SegmentIndex;
         double startT = trimInterval.Start.T;
         double endT = trimInterval.End.T;
         CurvePoint cpStart = trimInterval.Start.CurvePoint;
         CurvePoint cpEnd = trimInterval.End.CurvePoint;

         // These two points are captured before any deletion, for the end-direction checks further
         // down.
         CurvePoint oldCurveEndPoint = CurvePoints[0];
         CurvePoint oldCurveStartPoint = CurvePoints.Last();

         CurveSegment startSegment = Segments[indexStartSegment];
         CurveSegment endSegment = Segments[indexEndSegment];

         // A start at the very end of its segment is moved to t 0 of the next segment. Returns
         // false when no next segment exists.
         if (Math.Abs(startT - startSegment.TLength) < Tolerance.Default)
         {
            indexStartSegment++;
            startT = 0;
            if (indexStartSegment >= Segments.Count) return false;
            startSegment = Segments[indexStartSegment];
         }

         // Segments after the end segment go first, then those before the start segment. Positions
         // come from IndexOf because removal shifts indices.
         for (int j = Segments.Count - 1; j > Segments.IndexOf(endSegment); j--)
            Segments.RemoveAt(j);
         for (int j = Segments.IndexOf(startSegment) - 1; j >= 0; j--)
            Segments.RemoveAt(j);

         // Points are deleted from high index to low, so the indices still to visit stay valid.
         for (int j = CurvePoints.Count - 1; j > endSegment.EndIndex; j--)
            DeleteCurvePoint(CurvePoints[j]);
         for (int j = startSegment.StartIndex - 1; j >= 0; j--)
            DeleteCurvePoint(CurvePoints[j]);

         // Indices are recomputed from point identity, because the deletions above shifted them.
         startSegment.StartIndex = CurvePoints.IndexOf(startSegment.StartPoint);
         startSegment.EndIndex = CurvePoints.IndexOf(startSegment.EndPoint);
         startSegment.SplineType = SplineType;
         var allSavedTrimPoints = new List<CurvePoint>();
         List<CurvePoint> newPoints;
         double steplength;

         if (indexStartSegment == indexEndSegment)
         {
            // The step is a thirtieth of the kept t range. For example, startT 0.3 and endT 0.9
            // give 0.02.
            steplength = (endT - startT) / 30.0;
            newPoints = startSegment.TrimSegment(startT, endT, steplength, cpStart, cpEnd, allSavedTrimPoints, addNewPoints);
         }
         else
         {
            steplength = (startSegment.TLength - startT) / 30.0;
            newPoints = startSegment.TrimSegment(startT, startSegment.TLength, steplength, cpStart, startSegment.EndPoint, allSavedTrimPoints, addNewPoints);
         }
         // The start segment's old points are replaced by the resampled ones at the front, but
         // only when resampling yields more than one point.
         if (newPoints.Count > 1)
         {
            RemoveOldCurvePointsAfterTrimming(startSegment.StartIndex, startSegment.EndIndex - startSegment.StartIndex + 1, newPoints);
            InsertCurvePoints(0, newPoints);
         }

         if (indexStartSegment != indexEndSegment)
         {
            endSegment.StartIndex = CurvePoints.IndexOf(endSegment.StartPoint);
            endSegment.EndIndex = CurvePoints.IndexOf(endSegment.EndPoint);
            endSegment.SplineType = SplineType;
            steplength = endT / 30.0;
            newPoints = endSegment.TrimSegment(0, endT, steplength, endSegment.StartPoint, cpEnd, allSavedTrimPoints, addNewPoints);
            if (newPoints.Count > 1)
            {
               RemoveOldCurvePointsAfterTrimming(endSegment.StartIndex, endSegment.EndIndex - endSegment.StartIndex + 1, newPoints);
               AddCurvePoints(newPoints);
            }
            // Intersection references lying on any segment strictly between the start and end
            // segments are kept as well.
            foreach (CurvePoint item in IntersectionReferences)
            {
               if (allSavedTrimPoints.Contains(item)) continue;

               for (int i = Segments.IndexOf(startSegment) + 1; i < Segments.IndexOf(endSegment); i++)
               {
                  if (Segments[i].ICurvePointOnCurve(item, out double _, Tolerance.Snap, true))
                  {
                     allSavedTrimPoints.Add(item);
                  }
               }
            }
         }

         // Iterates over a copy, because references are removed from the list inside the loop.
         foreach (CurvePoint item in IntersectionReferences.ToList())
         {
            if (!allSavedTrimPoints.Contains(item))
            {
               IntersectionReferences.Remove(item);
            }
         }

         // The new first point gets no incoming direction. If it lies away from the saved point
         // and its outgoing angle was Slave with a stored direction, that direction becomes a
         // given vector.
         if (CurvePoints.Count > 0)
         {
            var cp = CurvePoints[0];
            cp.DirectionIn = default(Vector3DS);

            if (cp.DistanceToSquared(oldCurveEndPoint) > Tolerance.SnapSquared && cp.AngleInCode != EnumAngleCode.Slave && cp.AngleOutCode == EnumAngleCode.Slave && cp.DirectionOut.LengthSquared > Tolerance.SnapSquared)
            {
               cp.AngleOutCode = EnumAngleCode.VectorGiven;
            }
         }
         // The same reset is done at the last point, with the in and out roles swapped.
         if (CurvePoints.Count > 1)
         {
            var cp = CurvePoints[CurvePoints.Count - 1];
            cp.DirectionOut = default(Vector3DS);
            if (cp.DistanceToSquared(oldCurveStartPoint) > Tolerance.SnapSquared && cp.AngleOutCode != EnumAngleCode.Slave && cp.AngleInCode == EnumAngleCode.Slave && cp.DirectionIn.LengthSquared > Tolerance.SnapSquared)
            {
               cp.AngleInCode = EnumAngleCode.VectorGiven;
            }
         }

         CreateCurveSegments();

         if (trimIntersectionEntries)
            TrimIntersectionEntries();
         return true;
      }
   }
}
