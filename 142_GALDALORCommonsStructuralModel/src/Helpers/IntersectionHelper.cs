/*
 * Finds points on the curves of a panel's reference topology and measures arc lengths along them.
 * It converts between raw arc length, counted from a curve's first stored point, and a modelling
 * direction set by a sort criterion and a Forward/Backward direction. The GetPointOnCurve entry
 * points dispatch on the distance reference (global axis, local axis or distance along the curve)
 * to private solvers, which return an IntersectionResult plus a point and surface normal. A
 * parallel FromCurveData family does the same against a panel's section table and returns UV data.
 * Other members choose the boundary curve at a panel's start or end by comparing bounding boxes,
 * join equally good candidates into one copied curve, and pass split data to a topology; apart
 * from one constant the class holds no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Services;
using EnumProjection = GALDALOR.Commons.SurfaceGeometry.EnumProjection;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class IntersectionHelper
    {
        /// <summary>
        /// Compared against 3D distances between a computed point and the curve's first and last
        /// stored points. With ignoreZero set, the along-curve solvers reject a point closer than
        /// this to either end with Error.
        /// </summary>
        private const double MinSizeDelta = 0.001; //mm
        /// <summary>
        /// An empty split list returns at once, so neither topology is touched. Otherwise the split
        /// data is first recorded on the optional second topology and then applied by Split. The
        /// recreate-and-mesh path runs only when the topology has a UV-to-3D transform and Split
        /// returned true; patch mesh generation follows the sheet-topology task so it sees the
        /// rebuilt topology. When that path is not taken, the patch mesh can still be generated,
        /// under the same DoCreatePlanePatchMesh and skip flags.
        /// </summary>
        public static void SplitPanel(Model.Panel panel, RefTopology topology, List<MultiSplitData> splitData, RefTopology topologyToAddSplitDataTo = null, SectionTable sectionTable = null, bool skipGeneratePatchMesh = false, IntersectionCurveSplitTypes splitType = IntersectionCurveSplitTypes.OptimizedPartialUpdate, bool recreateTopology = true)
        {

            // Zero split entries means nothing intersected, so the existing topology is left
            // exactly as it was for the caller's later recreate and generate steps.
            if (splitData.Count == 0)
            {
                //this happens when the curve don't totally intersect the topology, then we need to make sure recreate and generate rules are run correctly on the old topology.
                //Also to make sure the new intersection points is added, they will need to be added to topology before generate patch mesh
                return;
            }

            // The null-conditional makes this a no-op when no second topology is given; it runs
            // before Split so both topologies receive the same entries.
            topologyToAddSplitDataTo?.AddSplitData(splitData);
            // The boolean result gates the preprocess and sheet-topology step below; a false
            // result skips straight to the optional patch mesh.
            var counter = topology.Split(splitData, sectionTable, splitType, recreateTopology);

            if (topology.TranformFunctionUv3D != null && counter)
            {
                // Preprocessing has to come before the sheet-topology task, which works on the
                // preprocessed topology.
                topology.PreProcessAcisTopology();
                //originally the createtopology was a async task, but time constrainsts dictate that we need to do async when we have more than 100 stiffeners and not always and not with a threashold
                GeometryAsyncService.Service.AddAndAwaitCreateSheetTopologyTask(topology);
                if (topology.DoCreatePlanePatchMesh && !skipGeneratePatchMesh)
                    Utilities.GeneratePatchMesh(panel, topology);
            }
            else
            {
                // Same patch mesh rule as the other branch, so skipGeneratePatchMesh and
                // DoCreatePlanePatchMesh act the same whether or not the topology was rebuilt.
                if (topology.DoCreatePlanePatchMesh && !skipGeneratePatchMesh)
                    Utilities.GeneratePatchMesh(panel, topology);
            }
        }

	    /// <summary>
	    /// Like SplitPanel but calls InsertCurvesWithoutSplitting, so the panel keeps its faces; no
	    /// preprocessing, sheet-topology task or patch mesh follows.
	    /// </summary>
	    public static void InsertCurvesWithoutSplittingPanel(RefTopology topology, List<MultiSplitData> splitData, RefTopology topologyToAddSplitDataTo = null)
	    {
		    if (splitData.Count == 0)
		    {
			    //this happens when the curve don't totally intersect the topology, then we need to make sure recreate and generate rules are run correctly on the old topology.
			    //Also to make sure the new intersection points is added, they will need to be added to topology before generate patch mesh
			    return;
		    }

		    topologyToAddSplitDataTo?.AddSplitData(splitData);
		    topology.InsertCurvesWithoutSplitting(splitData);
	    }        

        /// <summary>
        /// Tries the position-specific cases in order before the generic solver. First, a
        /// panel-referenced DISTCURVE position with a millimetre distance above -Snap is solved
        /// directly as an arc length in modelling direction. Second, a StartOfPanel DISTCURVE
        /// position that is not a panel-panel intersection is solved the same way from
        /// DistanceValue in millimetres. Third, for panel-panel intersections with a global
        /// reference and a click point, the global solve rewrites the position as DISTCURVE before
        /// the generic overload runs.
        /// </summary>
        public static IntersectionResult GetPointOnCurve(RefTopology topology, Curve curve, double previousLength, EnumSortCriterion sortCriterion,
            Position position, bool ignoreExisting, bool ignoreZero, bool previousExists, out IntersectionPointData3D data3D, ClickPoint clickPoint = null)
        {
	        // The -Tolerance.Snap bound lets a distance that is slightly negative from rounding
	        // still count as a valid offset from the panel.
	        if (position.ReferenceObject.Value == DistanceReferenceObject.Panel
	            && position.DistanceFromPanelStartInMillimeter > -Tolerance.Snap
	            && position.DistanceReference.Value == EnumDistRef.DISTCURVE)
	        {
		        return GetPointAtArcLengthInModellingDirection(topology, curve,
			        position.DistanceFromPanelStartInMillimeter, position.DistanceReferenceDirectionValue, sortCriterion, out data3D);
	        }

	        // The panel-panel intersection types are excluded because they are handled by the
	        // global-axis branch below, which needs the click point.
	        if (position.ReferenceObject.Value ==  DistanceReferenceObject.StartOfPanel
	            && position.DistanceReference.Value == EnumDistRef.DISTCURVE
                && position.StructureReference.ReferenceType != StructureReferenceType.StartPanelPanelIntersection
                && position.StructureReference.ReferenceType != StructureReferenceType.EndPanelPanelIntersection
                )
	        {
		        return GetPointAtArcLengthInModellingDirection(topology, curve,
			        position.DistanceValue.ValueInMillimeter, position.DistanceReferenceDirectionValue, sortCriterion, out data3D);
	        }
            
            //get intersectionpoint for end intersect panel when there is global distRef
            if (position.StructureReference.ReferenceType == StructureReferenceType.StartPanelPanelIntersection ||
                position.StructureReference.ReferenceType == StructureReferenceType.EndPanelPanelIntersection)
            {
                // Without a click point, this case falls through unchanged to the generic overload
                // with its global reference.
                if (Utilities.IsGlobalDistRef(position.DistanceReference.Value) && clickPoint != null)
                {
                    var result = GetPointOnCurveGlobalAxis(topology, curve, sortCriterion,
                        position.DistanceReference.Value, position.DistanceReferenceDirection.Value, position.DistanceValue.ValueInMeter, previousLength, ignoreExisting, ignoreZero, previousExists,
                        out data3D, clickPoint);
                    // On success the position itself is changed, so the caller's Position object
                    // keeps the converted reference after this call returns.
                    if(data3D != null && result == IntersectionResult.Success)
                    {
                        position.DistanceReference.Value = EnumDistRef.DISTCURVE;
                        // Stores the hit as a curve distance relative to previousLength. For
                        // example, a hit at arc length 3.2 with previousLength 1.0 stores 2.2,
                        // which the call below then resolves as 1.0 + 2.2 along the curve.
                        position.DistanceValue.ValueInMeter = curve.GetArcLengthAtPoint(data3D.Point) - previousLength;
                    } 
                } 
            }

			// Runs for every case not returned above, including the rewritten one, and replaces
			// data3D from the global solve with its own result.
			return GetPointOnCurve(topology, curve, previousLength, sortCriterion,
	            position.DistanceReference.Value, position.DistanceReferenceDirection.Value, position.DistanceValue.ValueInMeter, ignoreExisting, ignoreZero, previousExists,
	            out data3D, clickPoint);
        }

	    /// <summary>
	    /// Wraps the internal solver and then snaps a successful point onto an existing curve point
	    /// that already carries intersection curves, if one lies within snap distance. For example,
	    /// a solved point 0.0001 from such a curve point is moved onto it, so repeated solves land
	    /// on the same coordinates as earlier intersections.
	    /// </summary>
	    public static IntersectionResult GetPointOnCurve(RefTopology topology, Curve curve, double previousLength, EnumSortCriterion sortCriterion,
		    EnumDistRef distRef, EnumDistRefDirection direction, double distValue, bool ignoreExisting, bool ignoreZero, bool previousExists,
		    out IntersectionPointData3D data3D, ClickPoint clickPoint = null)
	    {
		    var ret = GetPointOnCurveInternal(topology, curve, previousLength, sortCriterion,
			    distRef, 
			    direction,
			    distValue, ignoreExisting, ignoreZero, previousExists, out data3D, clickPoint);

            //adjust so that the point is closer to existing intersections (z-adjustment when the curve is bent, for example)
		    if (ret == IntersectionResult.Success && data3D != null)
		    {
			    var dataPoint = data3D.Point;
			    // Only curve points with at least one intersection curve are considered, and the
			    // first match in CurvePoints order is taken, not the nearest.
			    var match = curve.CurvePoints
				    .Where(cp => cp.IntersectionCurves.Count > 0)
				    .FirstOrDefault(cp => cp.DistanceToSquared(dataPoint) < Tolerance.SnapSquared);
			    // Only the point is replaced; the normal stays the one computed for the solved
			    // point.
			    if (match != null) data3D.Point = (Point3DS) match.Point3D;
            }
		    return ret;
	    }

        /// <summary>
        /// Clears data3D first so every early return leaves it null, then dispatches on the
        /// distance reference. Global references go to the plane solver, DISTCURVE to arc-length
        /// stepping, and local references to the offset-plane solver; any other value gives Error.
        /// </summary>
        private static IntersectionResult GetPointOnCurveInternal(RefTopology topology, Curve curve, double previousLength, EnumSortCriterion sortCriterion, 
            EnumDistRef distRef, EnumDistRefDirection direction, double distValue, bool ignoreExisting, bool ignoreZero, bool previousExists, out IntersectionPointData3D data3D, ClickPoint clickPoint = null)
        {
            data3D = null;
            // Runs before the topology null check. For example, with ignoreZero set, LOCALX
            // 0.00005 returns ErrorButLast. GLOBALX 0 passes, because global values are used as
            // plane coordinates rather than offsets.
            if (ignoreZero && !Utilities.IsGlobalDistRef(distRef) && Math.Abs(distValue) < 0.0001)
            {
                return IntersectionResult.ErrorButLast;
            }
            
            if(topology == null)
            {
                return IntersectionResult.Error;
            }
            //parse distRef and send to right method
            switch (distRef)
            {
                case EnumDistRef.GLOBALX:
                case EnumDistRef.GLOBALY:
                case EnumDistRef.GLOBALZ:
                    return GetPointOnCurveGlobalAxis(topology, curve, sortCriterion, distRef, direction, distValue, previousLength, ignoreExisting,  ignoreZero, previousExists, out data3D, clickPoint);
                case EnumDistRef.DISTCURVE:
                    return GetPointOnCurveAlongCurve(topology, curve, sortCriterion, distValue, direction, previousLength, ignoreZero, out data3D);
                case EnumDistRef.LOCALX:
                case EnumDistRef.LOCALY:
                case EnumDistRef.LOCALZ:
                    return GetPointOnCurveLocalAxis(topology, curve, sortCriterion, distRef, direction, distValue, previousLength, ignoreZero, previousExists, out data3D);
                default:
                    return IntersectionResult.Error;
            }
        }

	    

	    /// <summary>
	    /// Intersects the curve with the plane where the chosen global axis equals distValue and
	    /// picks one crossing. The order of preference is: the candidate nearest the click point; a
	    /// single candidate; then the nearest candidate strictly ahead of previousLength in
	    /// modelling direction. Near the curve ends, that last candidate is accepted, declined or
	    /// reported as ErrorButLast depending on previousExists and which end it touches.
	    /// </summary>
	    private static IntersectionResult GetPointOnCurveGlobalAxis(RefTopology topology, Curve curve,
		    EnumSortCriterion sortCriterion, EnumDistRef distRef, EnumDistRefDirection direction, double distValue,
		    double previousLength, bool ignoreExisting, bool ignoreZero, bool previousExists, out IntersectionPointData3D data,
		    ClickPoint clickPoint = null)
        {
            if (curve == null)
            {
                data = null;
                return IntersectionResult.Error;
            }

            // The zero point and normal are placeholders so the fields can be assigned below; each
            // failing path sets data back to null.
            data = new IntersectionPointData3D()
            {
                Point = (Point3DS)new Point3D(0, 0, 0),
                Normal = (Vector3DS) new Vector3D(0,0,0)
            };

	        // Checked after the placeholder is built, so a negative previous length also returns
	        // with data null.
	        if (previousLength < 0.0)
	        {
		        data = null;
		        return IntersectionResult.Error;
	        }

	        // Records whether modelling arc lengths run from the curve's end, which flips the
	        // start and end tests further down.
	        var previousOpposite = false;
            Point3D prevPoint;
            var curvelength = curve.GetArcLength();
            if (AreCriteriaOpposite(sortCriterion, curve))
            {
                // When the sort criterion opposes the stored order, a previous length of zero
                // means modelling has not advanced, so the reference point is the curve's last
                // stored point rather than arc length 0.
                prevPoint = previousLength > 0.0 ? curve.GetPointAtArcLength(previousLength) :
                  curve.CurvePoints.Last().Point3D;
                previousOpposite = true;
            }
            else
            {
                prevPoint = curve.GetPointAtArcLength(previousLength);
            }
		    double intersectValue;
		    // For GLOBALX/Y/Z the returned value equals distValue, so the plane position does not
		    // depend on prevPoint.
		    GetIntersectDistanceReferenceAndValue((Point3DS)prevPoint, distRef, distValue, out intersectValue);
            var axis = IntersectionUtilities.GetAxisBasedOnDistRef(distRef);
            // Candidates are all points where the curve meets that axis plane, projected as the
            // curve's projection instruction dictates for the axis.
            var solutions = curve.IntersectFindSolutionCandidates(curve.Segments,
                axis, intersectValue, Curve.GetProjectionInstruction(axis, curve));
            // A click point takes priority over ordering by previous length.
            if (GetPointClosestToClickData(solutions, clickPoint, out CurvePoint cpAtClickData))
			{
                // With ignoreExisting, the clicked candidate is taken even if it lies behind
                // previousLength.
                if (ignoreExisting)
                {
                    data.Point = (Point3DS)cpAtClickData.Point3D;
                    data.Normal = (Vector3DS)GetNormalVector(topology, curve, cpAtClickData.Point3D);

                    return IntersectionResult.Success;
                }

                // Compares raw arc length with previousLength, so a clicked crossing behind the
                // previous point is refused with Error.
                if (curve.GetArcLengthAtPoint(cpAtClickData.Point3D) < previousLength)
                {
                    data = null;
                    return IntersectionResult.Error;
                }

                data.Point = (Point3DS)cpAtClickData.Point3D;
                data.Normal = (Vector3DS)GetNormalVector(topology, curve, cpAtClickData.Point3D); 

                return IntersectionResult.Success;
            }

            // A single crossing is accepted without comparing it to previousLength or the curve
            // ends.
            if (solutions.Count == 1)
            {

                data.Point = (Point3DS)solutions[0].Point3D;
                data.Normal = (Vector3DS) GetNormalVector(topology, curve, solutions[0].Point3D); 

                return IntersectionResult.Success;
            }

            double point1ArcLength;
            // Several crossings and no click point: take the nearest one strictly ahead of the
            // previous length in modelling direction.
            var point1 = GetNextPointClosestToPrevious(curve, sortCriterion, direction,
                previousLength, solutions, out point1ArcLength);
            if (point1 != null)
            {
                // The candidate sits at the modelling start within snap: arc length near 0
                // normally, or near the full length when counting from the end.
                if ((previousOpposite && curvelength - point1ArcLength < Tolerance.Snap) ||
                    (!previousOpposite && point1ArcLength < Tolerance.Snap))
                {
                    // With no previous point, a crossing at the start is a valid first result;
                    // with one, it falls through to the end test and normal return.
                    if (!previousExists)
                    {
                        //all other planes is expected to intersect the panel so if this curve is at start/end of the panel, do not ignore the snapped point
                        //but since switching topologies different panel could not calculate this correctly then this is a workaround to get previousexist
                        data.Point = (Point3DS)point1.Point3D;
                        data.Normal = (Vector3DS)GetNormalVector(topology, curve, point1.Point3D);

                        return IntersectionResult.Success;
                    }

                    //in some orientations its possible to get sp/ep on this plane and that cause overlapping solution. 
                }

                // A candidate at the modelling end gives ErrorButLast, which tells the caller
                // apart from the plain Error returned when nothing lies ahead. For example, length
                // 10 with point1ArcLength 9.9999 and no flip is within snap of the end.
                if ((!previousOpposite && Math.Abs(curvelength - point1ArcLength) < Tolerance.Snap)
                    || (previousOpposite && point1ArcLength < Tolerance.Snap))
                {
                    data = null;
                    return IntersectionResult.ErrorButLast;
                }

                data.Point = (Point3DS)point1.Point3D;
                data.Normal = (Vector3DS)GetNormalVector(topology, curve, point1.Point3D);

                return IntersectionResult.Success;
            }

            data = null;
            // No candidate lies ahead; ignoreZero turns this into ErrorButLast rather than Error.
            if (ignoreZero)
            {
                return IntersectionResult.ErrorButLast;
            }
            return IntersectionResult.Error;
        }
        
        /// <summary>
        /// Converts the previous length and each candidate's arc length into modelling direction
        /// and keeps the smallest strictly positive step. For example, Forward with no flip and
        /// previousLength 2, raw candidates 1, 5 and 3.5 give steps -1, 3 and 1.5, so 3.5 is
        /// chosen. The out value is the raw arc length, not the converted one, and stays -1 when
        /// nothing qualifies.
        /// </summary>
        private static CurvePoint GetNextPointClosestToPrevious(Curve curve, EnumSortCriterion sortCriterion, EnumDistRefDirection direction, double previousLength,
            IEnumerable<CurvePoint> curvePoints, out double arcLengthAtClosestPoint)
        {
            CurvePoint nextPoint = null;
            arcLengthAtClosestPoint = -1;
            var lengthBetweenPoints = double.MaxValue;
            // A near-zero previous length stays 0 without conversion, even when conversion would
            // map it to the full curve length.
            var prevArcLength = (Math.Abs(previousLength) < Tolerance.Default) ? 0 :
                ConvertArcLengthToModellingDirection(previousLength, sortCriterion, direction, curve);
            foreach (var cp in curvePoints)
            {
                var arcLength = curve.GetArcLengthAtPoint(cp.Point3D);
	            // Points the curve reports with a negative arc length are skipped.
	            if (arcLength < 0.0) continue;

                var tmpArcLength = ConvertArcLengthToModellingDirection(arcLength, sortCriterion, direction, curve);
                var temp = tmpArcLength - prevArcLength;
                // The strict comparison excludes a candidate at exactly the previous position, so
                // solving never returns the point it started from.
                if (temp > 0 && temp < lengthBetweenPoints)
                {
                    lengthBetweenPoints = temp;
                    nextPoint = cp;
                    arcLengthAtClosestPoint = arcLength;
                }
            }

            return nextPoint;
        }

        /// <summary>
        /// Chooses the candidate nearest the click using only the Y and Z differences; X is set to
        /// 0 in the delta vector. Returns false when there is no click point or the candidate list
        /// is empty. On equal distances the earlier candidate is kept. For example, a click at Y 2,
        /// Z 1 prefers a candidate at Y 2.1, Z 1 (delta 0.1) over one at Y 1.5, Z 1 (delta 0.5).
        /// </summary>
        private static bool GetPointClosestToClickData(List<CurvePoint> candidates, ClickPoint point, out CurvePoint closest)
        {
            closest = null;

            if (point == null) return false;

            var closestDist = double.MaxValue;
            foreach (var candidatePoint in candidates)
            {
                var delta = new Vector3D(0, point.Y.ValueInMeter - candidatePoint.Y, point.Z.ValueInMeter - candidatePoint.Z).Length;
                if (delta >= closestDist) continue;

                closestDist = delta;
                closest = candidatePoint; 
            }
            return closest != null;
        }

        /// <summary>
        /// Tries one plane's candidate list for the local-axis solver. It returns false when no
        /// candidate lies ahead, so the caller can try the other plane. It also returns false in
        /// one start case: the candidate is at the modelling start, ignoreZero is off, and the
        /// previous length is at the start as well with previousExists set. Otherwise it writes
        /// point and normal into data3D and reports Success.
        /// </summary>
        private static bool GetPointOnCurveLocalAxis_CurvePointList(IEnumerable<CurvePoint> curvePoints, RefTopology topology, Curve curve, EnumSortCriterion sortCriterion, EnumDistRefDirection direction,
            double previousLength, bool ignoreZero, bool previousExists, out IntersectionResult result, ref IntersectionPointData3D data3D)
        {
            result = IntersectionResult.Error;
            double arcLengthAtClosestSolution;
            var closestSolution = GetNextPointClosestToPrevious(curve, sortCriterion, direction,
                previousLength, curvePoints, out arcLengthAtClosestSolution);
            if (closestSolution == null) return false;

	        if (IsArcLengthAtModellingStart(arcLengthAtClosestSolution, sortCriterion, curve, direction) 
                && !ignoreZero)
            {

		        // Declines a second start point when the previous one already sits at the
		        // modelling start, so the same point is not produced twice.
		        var ignoreResult = IsArcLengthAtModellingStart(previousLength, sortCriterion, curve, direction) && previousExists;
				if(ignoreResult) return false;

                data3D.Point = (Point3DS)closestSolution.Point3D;
                data3D.Normal = (Vector3DS)GetNormalVector(topology, curve, closestSolution.Point3D);
                result = IntersectionResult.Success;
                return true;
            }


            // Same output as the start branch; that branch differs only in that it can decline the
            // candidate.
            data3D.Point = (Point3DS)closestSolution.Point3D;
            data3D.Normal = (Vector3DS)GetNormalVector(topology, curve, closestSolution.Point3D);
            result = IntersectionResult.Success;
            return true;
        }
        
        /// <summary>
        /// Takes the point at the previous length and builds two planes along the local axis, at
        /// that coordinate plus and minus distValue. It looks for the next candidate ahead in
        /// modelling direction on the plus plane first, then on the minus plane. For example, with
        /// LOCALY, a reference point at Y 3.0 and distValue 0.5, the planes are Y 3.5 and then Y
        /// 2.5.
        /// </summary>
        private static IntersectionResult GetPointOnCurveLocalAxis(RefTopology topology, Curve curve, EnumSortCriterion sortCriterion,
            EnumDistRef distRef, EnumDistRefDirection direction, double distValue, double previousLength, bool ignoreZero, bool previousExists,
            out IntersectionPointData3D data3D)
        {
            data3D = null;
            if (curve == null)
            {
                return IntersectionResult.Error;
            }

            if (previousLength < 0.0)
            {
                return IntersectionResult.Error;
            }

            data3D = new IntersectionPointData3D()
            {
                Point = (Point3DS)new Point3D(0, 0, 0),
                Normal = (Vector3DS)new Vector3D(0, 0, 0)
            };

            //get the latest point on the curve (+-distRef)
            Point3D point;
	        // A previous length of zero resolves to the curve's last stored point in two cases:
	        // opposite order with Forward, and matching order with Backward. Every other case uses
	        // the point at previousLength along the curve.
	        if (AreCriteriaOpposite(sortCriterion, curve))
	        {
		        point = direction == EnumDistRefDirection.Forward ?
					        previousLength > 0.0
						        ? curve.GetPointAtArcLength(previousLength)
						        : curve.CurvePoints.Last().Point3D :
					        curve.GetPointAtArcLength(previousLength);
	        }
	        else
	        {
		        point = direction == EnumDistRefDirection.Forward
			        ? curve.GetPointAtArcLength(previousLength) : 
					        previousLength > 0.0 ? curve.GetPointAtArcLength(previousLength) : curve.CurvePoints.Last().Point3D;
	        }

		    double prevPlusValue;
            GetIntersectDistanceReferenceAndValueAdded(point, distRef, distValue, out prevPlusValue);
            double prevMinusValue;
            Point3DS point3DS;
            GetIntersectDistanceReferenceAndValueSubtracted(point, distRef, distValue, out prevMinusValue, out point3DS);

            var axis = IntersectionUtilities.GetAxisBasedOnDistRef(distRef);
            var solutionCurveForward = curve.IntersectFindSolutionCandidates(curve.Segments,
                axis, prevPlusValue, Curve.GetProjectionInstruction(axis, curve));
            // A success on the plus plane returns at once, so the minus plane's candidates are
            // only searched when the plus plane gives nothing ahead.
            if (GetPointOnCurveLocalAxis_CurvePointList(solutionCurveForward, topology, curve, sortCriterion, direction, previousLength, ignoreZero, previousExists, out var result, ref data3D))
            {
                return result;
            }
            var solutionCurveBackward = curve.IntersectFindSolutionCandidates(curve.Segments,
                axis, prevMinusValue, Curve.GetProjectionInstruction(axis, curve));
            if (GetPointOnCurveLocalAxis_CurvePointList(solutionCurveBackward, topology, curve, sortCriterion, direction, previousLength, ignoreZero, previousExists, out result, ref data3D))
            {
                return result;
            }

            // Both planes failed; data3D goes back to null and ignoreZero picks ErrorButLast over
            // Error.
            data3D = null;
            if (ignoreZero)
            {
                return IntersectionResult.ErrorButLast;
            }
            return IntersectionResult.Error;
        }

        /// <summary>
        /// Rejects a null curve or negative previous length, then picks the stepping routine from
        /// two flags. Opposite with Forward counts down from the end; opposite with Backward and
        /// matching with Forward count up from the start; matching with Backward counts down.
        /// </summary>
        private static IntersectionResult GetPointOnCurveAlongCurve(RefTopology topology, Curve curve, EnumSortCriterion sortCriterion, double distValue,
            EnumDistRefDirection direction, double previousLength, bool ignoreZero, out IntersectionPointData3D data3D)
        {
            if (curve == null)
            {
                data3D = null;
                return IntersectionResult.Error;
            }


            if (previousLength < 0.0)
            {
                data3D = null;
                return IntersectionResult.Error;
            }

	        if (AreCriteriaOpposite(sortCriterion, curve))
	        {
		        if (direction == EnumDistRefDirection.Forward)
		        {
			        return GetPointOnCurveOpposite(topology, curve, distValue, previousLength, ignoreZero, out data3D);
		        }
		        return GetPointOnCurve(topology, curve, distValue, previousLength, ignoreZero, out data3D);
	        }

	        if (direction == EnumDistRefDirection.Forward)
	        {
		        return GetPointOnCurve(topology, curve, distValue, previousLength, ignoreZero, out data3D);
	        }
	        return GetPointOnCurveReversed(topology, curve, distValue, previousLength, ignoreZero, out data3D);
        }

        /// <summary>
        /// Takes the first curve reference in the topology whose Curve equals the given curve and
        /// asks it for the surface normal at the point; without a match the result is the default
        /// (zero) vector.
        /// </summary>
        private static Vector3D GetNormalVector(RefTopology topology, Curve curve, Point3D cp)
        {
            var cr = topology.CurveReferences.FirstOrDefault(c => c.Curve == curve);
            return cr?.GetSurfaceNormal(cp) ?? default(Vector3D);
        }
        /// <summary>
        /// Compares the first and last stored points along the sort axis. It is true when the
        /// stored order runs against the criterion, for example IncreasingX with the first point at
        /// X 5 and the last at X 2. Equal coordinates, an empty point list, a null curve or an
        /// unhandled criterion all give false.
        /// </summary>
        private static bool AreCriteriaOpposite(EnumSortCriterion current, Curve curve)
        {
            if (curve == null)
            {
                return false;
            }

            var startPoint = curve.CurvePoints.FirstOrDefault();
            var endPoint = curve.CurvePoints.LastOrDefault();
            if (startPoint == null || endPoint == null)
            {
                return false;
            }

            switch (current)
            {
                case EnumSortCriterion.DecreasingX:
                    if (endPoint.X > startPoint.X)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.IncreasingX:
                    if (endPoint.X < startPoint.X)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.DecreasingY:
                    if (endPoint.Y > startPoint.Y)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.IncreasingY:
                    if (endPoint.Y < startPoint.Y)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.DecreasingZ:
                    if (endPoint.Z > startPoint.Z)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.IncreasingZ:
                    if (endPoint.Z < startPoint.Z)
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Flips the arc length to the other end when exactly one of "criterion opposite" and
        /// "Backward" holds. For length 10 and arc 3: matching and Forward gives 3, opposite and
        /// Forward gives 7, opposite and Backward gives 3, matching and Backward gives 7. With
        /// fewer than two points the value is returned unchanged.
        /// </summary>
        public static double ConvertArcLengthToModellingDirection(double arcLengthOnCurve, EnumSortCriterion sortBy, EnumDistRefDirection direction, Curve curve)
        {
            if (curve.CurvePoints.Count < 2)
            {
                return arcLengthOnCurve;
            }

            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return arcLengthOnCurve;
                }
                return (curve.GetArcLength() - arcLengthOnCurve);
            }
	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return (curve.GetArcLength() - arcLengthOnCurve);
			}
	        return arcLengthOnCurve;
        }
        /// <summary>
        /// Like the modelling-direction conversion but ignores Forward/Backward and flips only on
        /// the sort criterion. For example, length 10, arc 3, opposite gives 7.
        /// </summary>
        public static double ConvertArcLengthToPanelDirection(double arcLengthOnCurve,
	        EnumSortCriterion sortBy, Curve curve)
        {
	        if (curve.CurvePoints.Count < 2)
	        {
		        return arcLengthOnCurve;
	        }

	        if (AreCriteriaOpposite(sortBy, curve))
	        {
		        return curve.GetArcLength() - arcLengthOnCurve;
	        }

	        return arcLengthOnCurve;
        }

        /// <summary>
        /// Uses the same flip rule as the arc-length conversion: the last stored point when exactly
        /// one of opposite and Backward holds, otherwise the first. With fewer than two points it
        /// returns a default Point3D.
        /// </summary>
        public static Point3D GetModellingStartPointAtCurve(EnumSortCriterion sortBy, EnumDistRefDirection direction, Curve curve)
        {
            if (curve.CurvePoints.Count < 2)
            {
                return new Point3D();
            }

            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return curve.CurvePoints.First().Point3D;
                }

                return curve.CurvePoints.Last().Point3D;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return curve.CurvePoints.Last().Point3D;
	        }

	        return curve.CurvePoints.First().Point3D;
        }

        /// <summary>
        /// Mirror of the start-point lookup: returns the stored point at the other end of the
        /// curve.
        /// </summary>
        private static Point3D GetModellingEndPointAtCurve(EnumSortCriterion sortBy, EnumDistRefDirection direction, Curve curve)
        {
            if (curve.CurvePoints.Count < 2)
            {
                return new Point3D();
            }

            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return curve.CurvePoints.Last().Point3D;
                }

                return curve.CurvePoints.First().Point3D;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return curve.CurvePoints.First().Point3D;
	        }

	        return curve.CurvePoints.Last().Point3D;
        }
        /// <summary>
        /// Convenience overload that throws away the start point.
        /// </summary>
        public static double GetArcLengthAtStartPointInModellingDirection(EnumSortCriterion sortBy, EnumDistRefDirection direction, Curve curve)
        {
            return GetArcLengthAtStartPointInModellingDirection(sortBy, direction, curve, out Point3D? startPoint);
        }
        /// <summary>
        /// Returns 0 or the full arc length using the same flip rule, and reports the matching end
        /// point. The point is null for a null curve, or when the point list is empty and the
        /// null-conditional yields null. Unlike the converters there is no fewer-than-two-points
        /// check.
        /// </summary>
        public static double GetArcLengthAtStartPointInModellingDirection(EnumSortCriterion sortBy, EnumDistRefDirection direction, Curve curve, out Point3D? startPoint)
        {
            startPoint = null;
            if (curve == null)
            {
                return 0;
            }

            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    startPoint = curve.CurvePoints.FirstOrDefault()?.Point3D;
                    return 0;
                }

                startPoint = curve.CurvePoints.LastOrDefault()?.Point3D;
                return curve.GetArcLength();
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        startPoint = curve.CurvePoints.LastOrDefault()?.Point3D;
		        return curve.GetArcLength();
	        }


	        startPoint = curve.CurvePoints.FirstOrDefault()?.Point3D;
	        return 0;
        }

        /// <summary>
        /// Raw arc length of the point, flipped to the other end under the same rule. For example,
        /// length 10 and a point at raw arc 4 gives 6 when opposite with Forward.
        /// </summary>
        public static double GetLengthAtPointInModellingDirection(Point3D point, EnumSortCriterion sortBy, EnumDistRefDirection direction, Curve curve)
        {
            var dist = curve.GetArcLengthAtPoint(point);

            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return dist;
                }
                return curve.GetArcLength() - dist;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return (curve.GetArcLength() - dist);
			}

	        return dist;
        }

        /// <summary>
        /// Same result scaled by 1E3, matching the millimetre values that other methods here divide
        /// by 1000.0.
        /// </summary>
        public static double GetLengthAtPointInModellingDirectionInMillimeter(Point3D point, EnumSortCriterion sortBy, EnumDistRefDirection direction, Curve curve)
        {
            return GetLengthAtPointInModellingDirection(point, sortBy, direction, curve) * 1E3;
        }

        /// <summary>
        /// Signed difference in modelling direction: length1 - length2 normally, negated when
        /// exactly one of opposite and Backward holds. For example, 5 and 3 give 2 unflipped and -2
        /// flipped.
        /// </summary>
        public static double GetArcLengthDiff(double length1, double length2,
            EnumSortCriterion sortBy, Curve curve, EnumDistRefDirection direction)
        {
            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return length1 - length2;
                }
                return length2 - length1;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return length2 - length1;
			}

	        return length1 - length2;
        }

        /// <summary>
        /// True when length1 lies further along the modelling direction than length2, which means
        /// reversing the comparison under the flip rule.
        /// </summary>
        public static bool IsArcLengthGreaterThan(double length1, double length2, EnumSortCriterion sortBy, Curve curve, EnumDistRefDirection direction)
        {
            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return length1 > length2;
                }
                return length2 > length1;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return length2 > length1;
			}
	        return length1 > length2;
        }

        /// <summary>
        /// Inclusive form of the same comparison; FindLengthOnPanelIntersectPanel uses it to accept
        /// a candidate exactly at the start.
        /// </summary>
        private static bool IsArcLengthGreaterThanOrEqual(double length1, double length2, EnumSortCriterion sortBy, Curve curve, EnumDistRefDirection direction)
        {
            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return length1 >= length2;
                }
                return length2 >= length1;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return length2 >= length1;
			}

	        return length1 >= length2;
        }

        /// <summary>
        /// Tests whether the raw length sits within Snap1D of the modelling start: 0 when
        /// unflipped, the full arc length when flipped.
        /// </summary>
        public static bool IsArcLengthAtModellingStart(double length1, EnumSortCriterion sortBy, Curve curve, EnumDistRefDirection direction)
        {
            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return Math.Abs(length1) < Tolerance.Snap1D;
                }
                return Math.Abs(length1 - curve.GetArcLength()) < Tolerance.Snap1D;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return Math.Abs(length1 - curve.GetArcLength()) < Tolerance.Snap1D;
			}

	        return Math.Abs(length1) < Tolerance.Snap1D;
        }

        /// <summary>
        /// Mirror of the start test: within Snap1D of the full length when unflipped, or of 0 when
        /// flipped.
        /// </summary>
        public static bool IsArcLengthAtModellingEnd(double length1, EnumSortCriterion sortBy, Curve curve, EnumDistRefDirection direction)
        {
            if (AreCriteriaOpposite(sortBy, curve))
            {
                if (direction == EnumDistRefDirection.Backward)
                {
                    return Math.Abs(length1 - curve.GetArcLength()) < Tolerance.Snap1D;
                }
                return Math.Abs(length1) < Tolerance.Snap1D;
            }

	        if (direction == EnumDistRefDirection.Backward)
	        {
		        return Math.Abs(length1) < Tolerance.Snap1D;
			}
	        return Math.Abs(length1 - curve.GetArcLength()) < Tolerance.Snap1D;
        }

        /// <summary>
        /// Same axis comparison as AreCriteriaOpposite but on two given points, so callers can test
        /// endpoints they already hold.
        /// </summary>
        public static bool AreCriterionsOpposite(EnumSortCriterion current, CurvePoint startPoint, CurvePoint endPoint)
        {
            if (startPoint == null || endPoint == null)
            {
                return false;
            }

            switch (current)
            {
                case EnumSortCriterion.DecreasingX:
                    if (endPoint.X > startPoint.X)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.IncreasingX:
                    if (endPoint.X < startPoint.X)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.DecreasingY:
                    if (endPoint.Y > startPoint.Y)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.IncreasingY:
                    if (endPoint.Y < startPoint.Y)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.DecreasingZ:
                    if (endPoint.Z > startPoint.Z)
                    {
                        return true;
                    }
                    break;
                case EnumSortCriterion.IncreasingZ:
                    if (endPoint.Z < startPoint.Z)
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }
        /// <summary>
        /// Returns the arc length on the curve of the point where it meets the named intersecting
        /// curve. A missing curve or empty name gives 0.0, while a name that matches no point gives
        /// -1, so callers can tell "not found" from "at start".
        /// </summary>
        public static double GetArcLenghtOnCurveOnSeamEndPoint(CurveReference curveRef,
	        string seamEndName)
        {
	        if (curveRef?.Curve == null) return 0.0;

	        if (string.IsNullOrEmpty(seamEndName)) return 0.0;

	        var seamEndPoint = curveRef.FindPointAtIntersectingCurve(seamEndName);
	        if (seamEndPoint == null)
	        {
		        return -1;
			}


	        var arcLength = curveRef.Curve.GetArcLengthAtPoint(seamEndPoint.Point3D);
	        return arcLength;
        }

        /// <summary>
        /// Counts distValue backwards from the previous length, or from the full length when
        /// previousValue is within snap of zero. For length 10: previousValue 0 and distValue 2
        /// give arc 8; previousValue 6 and distValue 2 give 4.
        /// </summary>
        private static IntersectionResult GetPointOnCurveOpposite(RefTopology topology, Curve curve, double distValue,
            double previousValue, bool ignoreZero, out IntersectionPointData3D data3D)
        {

            // The arc length at the last stored point serves as the full curve length.
            var switchCountdist = curve.GetArcLengthAtPoint(curve.CurvePoints[curve.CurvePoints.Count - 1].Point3D);
            if (previousValue > switchCountdist)
            {
                data3D = null;
                return IntersectionResult.Error;
            }

            //Intersection in snap to expected point, do not continue
            if ((previousValue < Tolerance.Snap && (switchCountdist - distValue < 0
                || Math.Abs(switchCountdist - distValue) < Tolerance.Snap))
                || (previousValue > Tolerance.Snap && (previousValue - distValue < 0
                || Math.Abs(previousValue - distValue) < Tolerance.Snap)))
            {
                data3D = null;
                return ignoreZero ? IntersectionResult.ErrorButLast : IntersectionResult.Error;
            }

            data3D = new IntersectionPointData3D()
            {
                Point = (Point3DS)new Point3D(0, 0, 0),
                Normal = (Vector3DS)new Vector3D(0, 0, 0)
            };

            data3D.Point = (Point3DS)(previousValue < Tolerance.Snap
                ? curve.GetPointAtArcLength(switchCountdist - distValue)
                : curve.GetPointAtArcLength(previousValue - distValue));
            data3D.Normal = (Vector3DS)GetNormalVector(topology, curve, data3D.Point);

            // Even a valid step is refused when the point falls within MinSizeDelta of either
            // curve end, and this returns plain Error even with ignoreZero set.
            if (ignoreZero
                && (((data3D.Point - curve.CurvePoints.First().Point3D).Length < MinSizeDelta)
                || ((data3D.Point - curve.CurvePoints.Last().Point3D).Length < MinSizeDelta)))
            {
                data3D = null;
                return IntersectionResult.Error;
            }

            return IntersectionResult.Success;
        }

        /// <summary>
        /// Finds the panel's start or end boundary curve and returns the arc length of the vertex
        /// carrying the named seam, or the modelling start when no seam is named or found. Returns
        /// false with zero outputs when no curve is found.
        /// </summary>
        public static bool FindLengthOnPanelStartEndCurve(RefTopology topology,
            bool backwards, EnumIntersectPlane axis, EnumSortCriterion sortCriterion,
            bool useStartCurve, string curveNameToFind, out Curve curve, out double length)
        {
            var curveRef = GetCurve(topology, axis, sortCriterion, useStartCurve);

            if (curveRef?.Curve != null)
            {
                var direction = backwards ? EnumDistRefDirection.Backward : EnumDistRefDirection.Forward;
                length = GetPreviousLengthWithNameOnCurve(curveRef, curveNameToFind, sortCriterion, direction);
                curve = curveRef.Curve;
                return true;
            }

            length = 0;
            curve = null;
            return false;
        }

        /// <summary>
        /// Resolves the previous length where the referenced panel crosses the curve. It starts
        /// from the modelling start, finds the named panel and intersects its first surface with a
        /// plane at xPos along the axis. It then picks the crossing nearest the click point, else
        /// nearest the reference's stored point, else the nearest one at or ahead of the start. The
        /// false returns after the start value is set leave previousLength at that start value.
        /// </summary>
        public static bool FindLengthOnPanelIntersectPanel(Model.Panel panel, StructureReference reference,
            double xPos, Curve curve, ClickPoint clickPoint, out double previousLength, EnumIntersectPlane axis,
            EnumSortCriterion sortCriterion, EnumDistRefDirection direction)
        {
            previousLength = 0;
            if (curve == null)
            {
                return false;
            }

            previousLength = GetArcLengthAtStartPointInModellingDirection(sortCriterion,
                direction, curve);

            var found = Utilities.FindPanelWithName(panel.StructuralPart, reference.PanelName);
            if (found == null)
            {
                return false;
            }


            // Materialised once because the list is both tested for emptiness and scanned below.
            var intesectionPoints = GetIntersectionCurvePoints(found,
                xPos, curve, axis).ToList();


            if (!intesectionPoints.Any())
            {
                return false;
            }

            if (clickPoint != null)
            {
				GetPointClosestToClickData(intesectionPoints.ToList(), clickPoint, out var cpAtClickData);

                // The click path returns the raw arc length of the nearest crossing, with no check
                // on modelling direction.
                previousLength = curve.GetArcLengthAtPoint(cpAtClickData.Point3D);
                return true;
            }

            if (reference.IntersectionNearestPoint!= null)
            {
				GetPointClosestToClickData(intesectionPoints.ToList(), reference.IntersectionNearestPoint, out var cpAtClickData);
				previousLength = curve.GetArcLengthAtPoint(cpAtClickData.Point3D);
                return true;
            }

            // When no crossing lies at or ahead of the start, previousLength becomes -1 while the
            // method still returns true. For example, Forward and unflipped from start 0,
            // crossings at 4 and 2.5 give 2.5.
            var prevLength = -1.0;
            var lengthBetweenPoints = double.MaxValue;
            foreach (var cp in intesectionPoints)
            {
                var arcLength = curve.GetArcLengthAtPoint(cp.Point3D);
                if (IsArcLengthGreaterThanOrEqual(arcLength, previousLength, sortCriterion, curve, direction) &&
                    Math.Abs(arcLength - previousLength) < lengthBetweenPoints)
                {
                    lengthBetweenPoints = Math.Abs(arcLength - previousLength);
                    prevLength = arcLength;
                }
            }

            previousLength = prevLength;

            return true;
        }
        /// <summary>
        /// Reads the previous length from the position's reference node. If the curve lies in the
        /// node's parent panel plane, the node's own curve point is used. Otherwise each other node
        /// whose panel plane contains the curve is tried, and the last such match is kept, since
        /// the loop does not stop at the first.
        /// </summary>
        public static bool FindLengthOnPanelNode(Position position, Curve curve, out double previousLength, EnumIntersectPlane axis,
            EnumSortCriterion sortCriterion)
        {
            if (curve == null)
            {
                previousLength = 0;
                return false;
            }

            var selectedArcLength = -1.0;
            previousLength = -1;

            if (position.StructureReference.ReferenceNode.HasValue)
            {

	            if (position.StructureReference.ReferenceNode.Value.ParentPanel != null)
                {
	                var lp = position.StructureReference.ReferenceNode.Value.ParentPanel.LocationPlane;
	                var lpV = position.StructureReference.ReferenceNode.Value.ParentPanel.LocationPlaneValue;

	                if (curve.IsInPlane(lp, lpV.ValueInMeter))
	                {
		                selectedArcLength = curve.GetArcLengthAtPoint(position.StructureReference.ReferenceNode.Value.CurvePoint.Point3D);
	                }
	                else
	                {
		                if (position.StructureReference.ReferenceNode.Value.OtherNodes.Count > 0)
		                {
			                foreach (var node in position.StructureReference.ReferenceNode.Value.OtherNodes)
			                {
								if (curve.IsInPlane(node.ParentPanel.LocationPlane, node.ParentPanel.LocationPlaneValue.ValueInMeter))
								{
									selectedArcLength = curve.GetArcLengthAtPoint(node.CurvePoint.Point3D);
								}
							}

		                }
	                }
                }
            }
            
            // The -1 sentinel fails this test as long as Snap1D is below 1, so true means some
            // node's point was measured.
            if (selectedArcLength > -Tolerance.Snap1D)
            {
                previousLength = selectedArcLength;
                return true;
            }


            return false;
        }

        /// <summary>
        /// Cuts the found panel's first reference surface with the plane at the given coordinate,
        /// extends the cut polyline past both ends, and intersects it with the curve. Extending
        /// lets crossings just beyond the cut's ends still register. For example, end points
        /// (0,0,0) then (0,1,0) add a point at (0,20,0). The second extension does the same at the
        /// other end from points 0 and 1.
        /// </summary>
        private static IEnumerable<CurvePoint> GetIntersectionCurvePoints(Model.Panel found, double coordinate, 
            Curve curve, EnumIntersectPlane axis)
        {
            //set up a curve and an intersecting plane
            var plane = new PlaneObject(axis, coordinate);

            var intersectionCurve = new Curve
            {
                ProjectionPlane = EnumProjection.Undefined,
                CurvePlane = EnumProjection.Undefined,
                DoSortCurvePoints = false
            };

            found.RefSurfaces[0].Surface.IntersectPlane(intersectionCurve, plane, 0);

            // Extension needs two points to form a direction, so a cut with fewer gives an empty
            // result.
            if (intersectionCurve.CurvePoints.Count <= 1) return new List<CurvePoint>();

            var cp1 = intersectionCurve.CurvePoints[intersectionCurve.CurvePoints.Count - 2].Point3D;
            var cp0 = intersectionCurve.CurvePoints[intersectionCurve.CurvePoints.Count - 1].Point3D;
            intersectionCurve.AddCurvePoint(new CurvePoint(cp1 + 20 * (cp0 - cp1)));

            var cp2 = intersectionCurve.CurvePoints[1].Point3D;
            var cp3 = intersectionCurve.CurvePoints[0].Point3D;
            intersectionCurve.AddCurvePoint(new CurvePoint(cp3 - 20 * (cp2 - cp3)));

            // Segments are rebuilt after the two added points so the curve-curve intersection
            // below sees them.
            intersectionCurve.CreateCurveSegments();

            //find the value from the panel, side-side?
            var points = curve.IntersectCurveCurve(intersectionCurve, 4);
            return points;
        }

        /// <summary>
        /// Null-safe arc length at a point; a null curve gives 0.
        /// </summary>
        public static double GetLengthOnCurve(Curve curve, Point3D point)
        {
           if (curve == null)
            {
                return 0;
            }
            return curve.GetArcLengthAtPoint(point);
        }

        /// <summary>
        /// Flips to the other end only when the sort criterion opposes the stored order; a null
        /// curve gives 0.
        /// </summary>
        private static double GetLengthOnCurveInPanelDirection(Curve curve, double lengthInMeter, EnumSortCriterion sortCriterion)
        {
            if (curve == null)
            {
                return 0;
            }

            if (AreCriteriaOpposite(sortCriterion, curve))
            {
                return curve.GetArcLength() - lengthInMeter;
            }
            return lengthInMeter;
        }

        /// <summary>
        /// Same flip, scaled by 1E3 into millimetres.
        /// </summary>
        public static double GetLengthOnCurveInPanelDirectionInMillimeter(Curve curve, double lengthInMeter, EnumSortCriterion sortCriterion)
        {
            return GetLengthOnCurveInPanelDirection(curve, lengthInMeter, sortCriterion) * 1E3;
        }

        /// <summary>
        /// Convenience form that throws away the axis and sort criterion that were used.
        /// </summary>
        public static CurveReference GetPanelStartCurve(Model.Panel panel,
            RefTopology topology)
        {
            return GetCurve(panel, topology, findCurveAtPanelStart: true, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion);
        }

        public static CurveReference GetPanelEndCurve(Model.Panel panel,
            RefTopology topology)
        {
            return GetCurve(panel, topology, findCurveAtPanelStart: false, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion);
        }

        /// <summary>
        /// Also returns the axis and sort criterion used, which callers pass on to the
        /// modelling-direction helpers for the same curve.
        /// </summary>
        public static CurveReference GetPanelStartCurve(Model.Panel panel,
            RefTopology topology, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            return GetCurve(panel, topology, findCurveAtPanelStart: true, out axis, out sortCriterion);
        }

        public static CurveReference GetPanelEndCurve(Model.Panel panel,
            RefTopology topology, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            return GetCurve(panel, topology, findCurveAtPanelStart: false, out axis, out sortCriterion);
        }

        /// <summary>
        /// Derives axis and sort criterion for a longitudinal direction, not reversed against the
        /// panel set, passing the negated start flag to the helper. It then selects the boundary
        /// curve with them.
        /// </summary>
        private static CurveReference GetCurve(Model.Panel panel,
            RefTopology topology, bool findCurveAtPanelStart, out EnumIntersectPlane axis, out EnumSortCriterion sortCriterion)
        {
            var primaryDirection = EnumScantlingsDirection.Longitudinal;
            var doesPanelGoOppositeToPanelSetDirection = false;

            AxisAndSortCriterionHelper.GetPanelIntersectionAxisAndSortCriterion(panel, primaryDirection,
                doesPanelGoOppositeToPanelSetDirection, !findCurveAtPanelStart, out axis, out sortCriterion);

            return GetCurve(topology, axis, sortCriterion, findCurveAtPanelStart);
        }

        /// <summary>
        /// Returns the modelling end point, in Forward direction, of the start curve when the
        /// position is its path's start position, and of the end curve otherwise. Null when the
        /// position has no PathPositions parent or no curve is found.
        /// </summary>
        public static Point3D? GetModellingEndPointOnCurveAtPosition(Model.Panel panel, RefTopology topology,
            Position position)
        {
            if (!(position.GetParent() is PathPositions pathPositions))
            {
                return null;
            }

            EnumIntersectPlane axis;
            EnumSortCriterion sortCriterion;
            CurveReference curveRef;
            if (position == pathPositions.StartPosition)
            {
                curveRef = GetPanelStartCurve(panel, topology,
                    out axis, out sortCriterion);
            }
            else
            {
                curveRef = GetPanelEndCurve(panel, topology,
                    out axis, out sortCriterion);
            }

            if (curveRef == null)
            {
                return null;
            }
            return GetModellingEndPointAtCurve(sortCriterion, EnumDistRefDirection.Forward, curveRef.Curve);
        }

        /// <summary>
        /// Scans every curve reference of every surface and keeps boundary curves whose bounding
        /// box spans the sort axis. The first such curve becomes the current pick. For non-X axes,
        /// side, inner-side and bilge surfaces replace the pick by bounding-box minimum Y/Z rules
        /// that depend on start or end. All other surfaces go through IsCurveBetterCandidate. Null
        /// when nothing qualifies.
        /// </summary>
        public static CurveReference GetCurve(RefTopology topology, EnumIntersectPlane axis,
	        EnumSortCriterion sortCriterion, bool useStartCurve)
        {
	        CurveReference curveRef = null;
	        BoundingBox bb = null;
	        var index = true;

	        foreach (var surface in topology.GeometryPart.Surfaces)
	        {
		        foreach (var cr in surface.CurveReferences)
		        {
			        // Skips curves without edges or with an edge shared by more than one face, so
			        // only open boundary edges of the topology remain.
			        if (cr.Edges.Count == 0 || !IsBoundaryCurve(cr))
			        {
				        continue;
			        }


			        var crBb = cr.GetBoundingBox();
			        // Skips curves whose bounding box is flat along the sort axis, since they do
			        // not advance in the sorting direction.
			        if (!IsChangingInSortCriterion(crBb, sortCriterion))
			        {
				        continue;
			        }


			        if (index)
			        {
				        curveRef = cr;
				        bb = crBb;
				        index = false;
				        continue;
			        }

			        //opposite handling
			        if (axis != EnumIntersectPlane.X && surface.SubFunctionTypes.ContainsOuterShell() && surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE))
			        {
				        // Reached for non-X axes on a surface marked as outer shell and SIDE. A
				        // candidate that fails its rule here is skipped; it does not fall through
				        // to the generic comparison.
				        if (useStartCurve)
				        {
					        // For the start curve on an outer-shell side, both minimum Y and
					        // minimum Z must be no greater, within snap. For example, a current
					        // box at Y 2, Z 1 is replaced by a candidate at Y 1.5, Z 1. Ties pass
					        // the test, so a later equal curve replaces an earlier one.
					        if ((crBb.MinPoint.Y <= bb.MinPoint.Y || Math.Abs(crBb.MinPoint.Y - bb.MinPoint.Y) <= Tolerance.Snap)
					            && (crBb.MinPoint.Z <= bb.MinPoint.Z || Math.Abs(crBb.MinPoint.Z - bb.MinPoint.Z) <= Tolerance.Snap))
					        {
						        bb = crBb;
						        curveRef = cr;
						        continue;
					        }

				        }
				        else
				        {
					        // For the end curve, minimum Y must be no greater and minimum Z no
					        // smaller, within snap.
					        if ((crBb.MinPoint.Y <= bb.MinPoint.Y || Math.Abs(crBb.MinPoint.Y - bb.MinPoint.Y) <= Tolerance.Snap)
					            && (crBb.MinPoint.Z >= bb.MinPoint.Z || Math.Abs(crBb.MinPoint.Z - bb.MinPoint.Z) <= Tolerance.Snap))
					        {
						        bb = crBb;
						        curveRef = cr;
						        continue;
					        }
				        }
			        }
			        else if (axis != EnumIntersectPlane.X && surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.INNERSIDE) && surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.SIDE))
			        {
				        // Inner-side surfaces use the outer-shell start rule for the start curve;
				        // for the end curve the rule depends on IsAtStarBoardSide.
				        if (useStartCurve)
				        {
					        if ((crBb.MinPoint.Y <= bb.MinPoint.Y || Math.Abs(crBb.MinPoint.Y - bb.MinPoint.Y) <= Tolerance.Snap)
					            && (crBb.MinPoint.Z <= bb.MinPoint.Z || Math.Abs(crBb.MinPoint.Z - bb.MinPoint.Z) <= Tolerance.Snap))
					        {
						        bb = crBb;
						        curveRef = cr;
						        continue;
					        }
				        }
				        else if (surface.IsAtStarBoardSide())
				        {
					        // End curve on the side for which IsAtStarBoardSide is true: minimum Y
					        // no greater, minimum Z no smaller.
					        if ((crBb.MinPoint.Y <= bb.MinPoint.Y || Math.Abs(crBb.MinPoint.Y - bb.MinPoint.Y) <= Tolerance.Snap)
					            && (crBb.MinPoint.Z >= bb.MinPoint.Z || Math.Abs(crBb.MinPoint.Z - bb.MinPoint.Z) <= Tolerance.Snap))
					        {
						        bb = crBb;
						        curveRef = cr;
						        continue;
					        }
				        }
				        else
				        {
					        // End curve on the other side: both minimum Y and minimum Z no
					        // smaller, within snap.
					        if ((crBb.MinPoint.Y >= bb.MinPoint.Y || Math.Abs(crBb.MinPoint.Y - bb.MinPoint.Y) <= Tolerance.Snap)
					            && (crBb.MinPoint.Z >= bb.MinPoint.Z || Math.Abs(crBb.MinPoint.Z - bb.MinPoint.Z) <= Tolerance.Snap))
					        {
						        bb = crBb;
						        curveRef = cr;
						        continue;
					        }
				        }
			        }
			        else if (axis != EnumIntersectPlane.X && surface.SubFunctionTypes.Contains(EnumSurfaceFunctionType.BILGE))
			        {
				        // Bilge start curve: minimum Y no smaller and minimum Z no greater, within
				        // snap.
				        if (useStartCurve)
				        {
					        if ((crBb.MinPoint.Y >= bb.MinPoint.Y || Math.Abs(crBb.MinPoint.Y - bb.MinPoint.Y) <= Tolerance.Snap)
					            && (crBb.MinPoint.Z <= bb.MinPoint.Z || Math.Abs(crBb.MinPoint.Z - bb.MinPoint.Z) <= Tolerance.Snap))
					        {
						        bb = crBb;
						        curveRef = cr;
						        continue;
					        }
				        }
				        else
				        {
					        // Bilge end curve: minimum Y no greater and minimum Z no smaller,
					        // within snap.
					        if ((crBb.MinPoint.Y <= bb.MinPoint.Y || Math.Abs(crBb.MinPoint.Y - bb.MinPoint.Y) <= Tolerance.Snap)
					            && (crBb.MinPoint.Z >= bb.MinPoint.Z || Math.Abs(crBb.MinPoint.Z - bb.MinPoint.Z) <= Tolerance.Snap))
					        {
						        bb = crBb;
						        curveRef = cr;
						        continue;
					        }
				        }
			        }
			        else
			        {
				        // Generic rule: extents along the sort axis and bounds along the intersect
				        // axis feed IsCurveBetterCandidate, which compares the candidate with the
				        // current pick.
				        GetSortingDeltas(sortCriterion, bb, crBb,
					        out var currentSortingDelta, out var candidateSortingDelta);

				        GetMinPoints(axis, bb, crBb,
					        out var currentBoundingBoxMinValue, out var candidateBoundingBoxMinValue);

				        GetMaxPoints(axis, bb, crBb,
					        out var currentBoundingBoxMaxValue, out var candidateBoundingBoxMaxValue);

				        if (IsCurveBetterCandidate(curveRef.Curve, currentBoundingBoxMinValue, currentBoundingBoxMaxValue, currentSortingDelta,
					        cr.Curve, candidateBoundingBoxMinValue, candidateBoundingBoxMaxValue, candidateSortingDelta, useStartCurve))
				        {
					        bb = crBb;
					        curveRef = cr;
				        }
			        }
		        }
	        }

	        return curveRef;
        }



        /// <summary>
        /// Uses the same filtering as GetCurve, without the surface-type rules, and collects every
        /// curve tied for best. A strictly better candidate restarts the list with itself, while a
        /// tie on bounds and span appends to it. Returns an empty list when nothing qualifies.
        /// </summary>
        private static List<CurveReference> GetCurveReferences(RefTopology topology, EnumIntersectPlane axis, 
            EnumSortCriterion sortCriterion, bool useStartCurve)
        {
            var curveRefs = new List<CurveReference>();
            BoundingBox bb = null;
            var index = true;

            foreach (var surface in topology.GeometryPart.Surfaces)
            {
                foreach (var cr in surface.CurveReferences)
                {
                    if (cr.Edges.Count == 0 || !IsBoundaryCurve(cr))
                    {
                        continue;
                    }

                    var crBb = cr.GetBoundingBox();

                    //filter these that is switching direction in the correct plane
                    if (!IsChangingInSortCriterion(crBb, sortCriterion))
                    {
                        continue;
                    }


                    if (index)
                    {
                        bb = crBb;
                        curveRefs = new List<CurveReference>() { cr };
                        index = false;
                        continue;
                    }

                    GetMinPoints(axis, bb, crBb,
                        out var currentBoundingBoxMinValue, out var candidateBoundingBoxMinValue);

                    GetMaxPoints(axis, bb, crBb,
                        out var currentBoundingBoxMaxValue, out var candidateBoundingBoxMaxValue);

                    if (IsCurveBetterCandidate(currentBoundingBoxMinValue, 
                        currentBoundingBoxMaxValue, candidateBoundingBoxMinValue, candidateBoundingBoxMaxValue,
                        useStartCurve, out bool add))
                    {
                        bb = crBb;
                        curveRefs = new List<CurveReference>() { cr };
                    }
                    else if(add)
                    {
                        curveRefs.Add(cr);
                    }
                }
            }

            return curveRefs;
        }

        /// <summary>
        /// Builds one new curve from all equally good boundary pieces. It sorts them by
        /// bounding-box minimum along the sort axis (ascending for increasing and decreasing
        /// criteria alike), copies the first, appends the points of the rest and rebuilds segments.
        /// Null when no piece qualifies.
        /// </summary>
        public static Curve GetJoinedCopyOfCurve(RefTopology topology, EnumIntersectPlane axis,
            EnumSortCriterion sortCriterion, bool useStartCurve)
        {
            var curveRefs = GetCurveReferences(topology, axis, sortCriterion, useStartCurve);
            if (curveRefs.Count == 0)
            {
                return null;
            }

            // Sorting before joining matters: appending out of order would give the joined copy a
            // point sequence that jumps back and forth along the axis.
            curveRefs.Sort((e1, e2) => 
                CompareCurveReferences(sortCriterion, e1.BoundingBox, e2.BoundingBox));

            var jointCurve = curveRefs.FirstOrDefault()?.Curve.CreateCopy();
            for (var i = 1; i < curveRefs.Count; i++)
            {
                jointCurve?.AddCurvePointsFromCurve(curveRefs[i].Curve, false);
            }
            jointCurve?.CreateCurveSegments();
            return jointCurve;
        }
        /// <summary>
        /// Orders by bounding-box minimum on the sort criterion's axis, ascending; an unhandled
        /// criterion returns 0.
        /// </summary>
        private static int CompareCurveReferences(EnumSortCriterion sortCriterion, 
            BoundingBox current, BoundingBox candidate)
        {
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                case EnumSortCriterion.DecreasingX:
                    return current.MinPoint.X < candidate.MinPoint.X ? -1 : 1;
                case EnumSortCriterion.IncreasingY:
                case EnumSortCriterion.DecreasingY:
                    return current.MinPoint.Y < candidate.MinPoint.Y ? -1 : 1;
                case EnumSortCriterion.IncreasingZ:
                case EnumSortCriterion.DecreasingZ:
                    return current.MinPoint.Z < candidate.MinPoint.Z ? -1 : 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// An edge with exactly one face lies on the open boundary. All() is true on an empty edge
        /// list, but both callers first reject curves without edges.
        /// </summary>
        private static bool IsBoundaryCurve(CurveReference curveRef)
        {
            return curveRef.Edges.All(edge => edge.NumberOfFaces == 1);
        }

        /// <summary>
        /// True when the bounding box spans more than snap along the criterion's axis. For example,
        /// IncreasingY with box Y from 2.0 to 2.0 gives false.
        /// </summary>
        private static bool IsChangingInSortCriterion(BoundingBox bb, EnumSortCriterion sortCriterion)
        {
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                case EnumSortCriterion.DecreasingX:
                    return Math.Abs(bb.MinPoint.X - bb.MaxPoint.X) > Tolerance.Snap;
                case EnumSortCriterion.IncreasingY:
                case EnumSortCriterion.DecreasingY:
                    return Math.Abs(bb.MinPoint.Y - bb.MaxPoint.Y) > Tolerance.Snap;
                case EnumSortCriterion.IncreasingZ:
                case EnumSortCriterion.DecreasingZ:
                    return Math.Abs(bb.MinPoint.Z - bb.MaxPoint.Z) > Tolerance.Snap;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Both extents are measured along the sort criterion's axis; an unhandled criterion leaves
        /// both at 0.
        /// </summary>
        private static void GetSortingDeltas(EnumSortCriterion sortCriterion, BoundingBox current, BoundingBox candidate,
            out double currentSortingDelta, out double candidateSortingDelta)
        {
            currentSortingDelta = 0;
            candidateSortingDelta = 0;
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                case EnumSortCriterion.DecreasingX:
                    currentSortingDelta = current.MaxPoint.X - current.MinPoint.X;
                    candidateSortingDelta = candidate.MaxPoint.X - candidate.MinPoint.X;
                    return;
                case EnumSortCriterion.IncreasingY:
                case EnumSortCriterion.DecreasingY:
                    currentSortingDelta = current.MaxPoint.Y - current.MinPoint.Y;
                    candidateSortingDelta = candidate.MaxPoint.Y - candidate.MinPoint.Y;
                    return;
                case EnumSortCriterion.IncreasingZ:
                case EnumSortCriterion.DecreasingZ:
                    currentSortingDelta = current.MaxPoint.Z - current.MinPoint.Z;
                    candidateSortingDelta = candidate.MaxPoint.Z - candidate.MinPoint.Z;
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Minimum bounds along the intersect axis for the current and candidate boxes; any other
        /// axis gives 0 for both.
        /// </summary>
        private static void GetMinPoints(EnumIntersectPlane axis, BoundingBox current, BoundingBox candidate,
            out double minCurrent, out double minCandidate)
        {
            minCandidate = 0;
            minCurrent = 0;
            switch (axis)
            {
                case EnumIntersectPlane.X:
                    minCurrent = current.MinPoint.X;
                    minCandidate = candidate.MinPoint.X;
                    return;
                case EnumIntersectPlane.Y:
                    minCurrent = current.MinPoint.Y;
                    minCandidate = candidate.MinPoint.Y;
                    return;
                case EnumIntersectPlane.Z:
                    minCurrent = current.MinPoint.Z;
                    minCandidate = candidate.MinPoint.Z;
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Maximum bounds along the intersect axis; any other axis leaves both at 0.
        /// </summary>
        private static void GetMaxPoints(EnumIntersectPlane axis, BoundingBox current, BoundingBox candidate,
            out double maxCurrent, out double maxCandidate)
        {
            maxCurrent = 0;
            maxCandidate = 0;
            switch (axis)
            {
                case EnumIntersectPlane.X:
                    maxCurrent = current.MaxPoint.X;
                    maxCandidate = candidate.MaxPoint.X;
                    break;
                case EnumIntersectPlane.Y:
                    maxCurrent = current.MaxPoint.Y;
                    maxCandidate = candidate.MaxPoint.Y;
                    break;
                case EnumIntersectPlane.Z:
                    maxCurrent = current.MaxPoint.Z;
                    maxCandidate = candidate.MaxPoint.Z;
                    break;
            }
        }

        /// <summary>
        /// For the start curve the candidate wins in three ways. It wins with a lower minimum and a
        /// maximum that differs by more than snap. With equal minima, it wins with a shorter span.
        /// With equal spans too, it wins with a larger extent along the sort axis, and with equal
        /// extents, with at least as many intersection references. For example, current [2,8] loses
        /// to [1,5], and also to [2,6] since 4 &lt; 6. The end-curve rules mirror this on the
        /// maximum.
        /// </summary>
        private static bool IsCurveBetterCandidate(Curve current, double currentBoundingBoxMinValue, double currentBoundingBoxMaxValue, 
            double currentSortindDelta, Curve candidate, double candidateBoundingBoxMinValue, double candidateBoundingBoxMaxValue, double candidateSortingDelta, bool useStartCurve)
        {
            if (useStartCurve)
            {
                if (candidateBoundingBoxMinValue < currentBoundingBoxMinValue &&
                    Math.Abs(candidateBoundingBoxMaxValue - currentBoundingBoxMaxValue) > Tolerance.Snap)
                {
                    return true;
                }

                //first border is equal
                if (Math.Abs(candidateBoundingBoxMinValue - currentBoundingBoxMinValue) <= Tolerance.Snap)
                {
                    if (candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue < currentBoundingBoxMaxValue - currentBoundingBoxMinValue)
                    {
                        return true;
                    }
                    //second border has same delta
                    if (Math.Abs(candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue - (currentBoundingBoxMaxValue - currentBoundingBoxMinValue)) <= Tolerance.Snap)
                    {
                        if (candidateSortingDelta > currentSortindDelta)
                        {
                            return true;
                        }

                        //this helps look at the lines first closest to the topside if similating curves
                        if (Math.Abs(candidateSortingDelta - currentSortindDelta) <= Tolerance.Snap
                            && candidate.IntersectionReferences.Count >= current.IntersectionReferences.Count)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // End mode accepts an equal minimum here, unlike the strict lower minimum required
                // in start mode.
                if (candidateBoundingBoxMinValue >= currentBoundingBoxMinValue &&
                   Math.Abs(candidateBoundingBoxMaxValue - currentBoundingBoxMaxValue) > Tolerance.Snap)
                {
                    return true;
                }

                //second border is equal
                if (Math.Abs(candidateBoundingBoxMaxValue - currentBoundingBoxMaxValue) <= Tolerance.Snap)
                {
                    if (candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue < currentBoundingBoxMaxValue - currentBoundingBoxMinValue)
                    {
                        return true;
                    }
					//first  and second border has same delta
					if (Math.Abs(candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue - (currentBoundingBoxMaxValue - currentBoundingBoxMinValue)) <= Tolerance.Snap)
                    {
                        if (candidateSortingDelta > currentSortindDelta)
                        {
                            return true;
                        }

                        // Ties on intersection reference counts go to the candidate, so the later
                        // curve in scan order replaces the earlier one.
                        if (Math.Abs(candidateSortingDelta - currentSortindDelta) <= Tolerance.Snap
                            && candidate.IntersectionReferences.Count >= current.IntersectionReferences.Count)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same bound and span rules as the curve-aware overload but without sort-extent or
        /// reference-count tie-breaks. An exact tie on bounds and span sets add to true and returns
        /// false, which tells GetCurveReferences to keep both curves.
        /// </summary>
        private static bool IsCurveBetterCandidate(double currentBoundingBoxMinValue, double currentBoundingBoxMaxValue,
            double candidateBoundingBoxMinValue, double candidateBoundingBoxMaxValue, bool useStartCurve, out bool add)
        {
            add = false;
            if (useStartCurve)
            {
                if (candidateBoundingBoxMinValue < currentBoundingBoxMinValue &&
                    Math.Abs(candidateBoundingBoxMaxValue - currentBoundingBoxMaxValue) > Tolerance.Snap)
                {
                    return true;
                }

                //first border is equal
                if (Math.Abs(candidateBoundingBoxMinValue - currentBoundingBoxMinValue) <= Tolerance.Snap)
                {
                    if (candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue < currentBoundingBoxMaxValue - currentBoundingBoxMinValue)
                    {
                        return true;
                    }

                    //second border has same delta
                    if (Math.Abs(candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue - (currentBoundingBoxMaxValue - currentBoundingBoxMinValue)) <= Tolerance.Snap)
                    {
                        add = true;
                        return false;
                    }
                }
            }
            else
            {
                if (candidateBoundingBoxMinValue >= currentBoundingBoxMinValue &&
                   Math.Abs(candidateBoundingBoxMaxValue - currentBoundingBoxMaxValue) > Tolerance.Snap)
                {
                    return true;
                }

                //second border is equal
                if (Math.Abs(candidateBoundingBoxMaxValue - currentBoundingBoxMaxValue) <= Tolerance.Snap)
                {
                    if (candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue < currentBoundingBoxMaxValue - currentBoundingBoxMinValue)
                    {
                        return true;
                    }

                    //first  and second border has same delta
                    if (Math.Abs(candidateBoundingBoxMaxValue - candidateBoundingBoxMinValue - (currentBoundingBoxMaxValue - currentBoundingBoxMinValue)) <= Tolerance.Snap)
                    {
                        add = true;
                        return false;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks for a vertex of the curve reference whose edges carry the named seam and returns
        /// that vertex's raw arc length on the curve, taking the first match in vertex and edge
        /// order. With an empty name, or no match, it returns the modelling start length instead.
        /// </summary>
        private static double GetPreviousLengthWithNameOnCurve(CurveReference curveRef,
            string seamNameToFind, EnumSortCriterion sortBy, EnumDistRefDirection direction)
        {
            if (string.IsNullOrEmpty(seamNameToFind))
            {
                return GetArcLengthAtStartPointInModellingDirection(sortBy, direction, curveRef.Curve);
            }

            foreach (var vertexRef in curveRef.VertexReferences)
            {
                foreach (var edge in vertexRef.Vertex.Edges)
                {
	                // A null SeamNames makes the lifted comparison false, so edges with null or
	                // empty seam lists are both skipped.
	                if (!(edge.Curve.SeamNames?.Count > 0))
	                {
		                continue;
	                }
	                if (edge.Curve.SeamNames.Contains(seamNameToFind))
	                {
		                return curveRef.Curve.GetArcLengthAtPoint(vertexRef.Vertex.Point.Point3D);
	                }
                }
            }

            return GetArcLengthAtStartPointInModellingDirection(sortBy, direction, curveRef.Curve);
        }

        /// <summary>
        /// Looks in the panel's stiffener topology; ReferenceNode.Value throws if the nullable node
        /// has no value.
        /// </summary>
        public static CurveReference FindCurveAtNodePosition(Model.Panel panel, Position currentPosition)
        {
            var vr = FindVertexReferenceForPosition(panel.StiffenerTopology, currentPosition.StructureReference.ReferenceNode.Value);
            return vr?.CurveReference;
        }

        /// <summary>
        /// Finds a topology vertex within snap of the node's point. It returns the first of its
        /// vertex references whose curve does not lie in the node's parent panel plane, or the very
        /// first one when the node has no parent panel. Null when no vertex matches or every curve
        /// lies in that plane.
        /// </summary>
        public static VertexReference FindVertexReferenceForPosition(RefTopology topology, UVNode node)
        {
            foreach (var vertexReference in topology.Vertices)
            {
                if (vertexReference.Vertex.Point.DistanceToSquared(node.CurvePoint) < Tolerance.SnapSquared)
                {
                    foreach (var vcr in vertexReference.Vertex.GetVertexReferences())
                    {
                        if (node.ParentPanel == null || !vcr.CurveReference.Curve.IsInPlane(node.ParentPanel.LocationPlane, node.ParentPanel.LocationPlaneValue.ValueInMeter))
                        {
                            return vcr;
                        }
                    }
                }
            }
            return null;
        }

        public static CurveReference FindCurveWithSeamName(RefTopology topology, string seamName)
        {
            return topology.FindCurveWithSeamName(seamName);
        }

        /// <summary>
        /// Steps forward from the previous length: the point is at arc previousValue + distValue.
        /// For length 10, previous 3 and distance 4 give arc 7, while distance 8 would reach 11 and
        /// be rejected. With ignoreZero it also refuses results within SnapPlateSeam of the end or
        /// below zero.
        /// </summary>
        private static IntersectionResult GetPointOnCurve(RefTopology topology, Curve curve, 
            double distValue, double previousValue, bool ignoreZero, out IntersectionPointData3D data3D)
        {

	        var curveLength = curve.GetArcLength();
			// Failures here return ErrorButLast with ignoreZero and Error otherwise, unlike the
			// MinSizeDelta check below, which returns plain Error.
			if ((distValue + previousValue > curveLength + Tolerance.Default) ||
                ignoreZero && (curveLength - distValue - previousValue < Tolerance.SnapPlateSeam
                || distValue + previousValue < 0 - Tolerance.Default))
            {
                data3D = null;
                return ignoreZero ? IntersectionResult.ErrorButLast : IntersectionResult.Error;
            }

            data3D = new IntersectionPointData3D()
            {
                Point = (Point3DS)new Point3D(0, 0, 0),
                Normal = (Vector3DS)new Vector3D(0, 0, 0)
            };

            data3D.Point = (Point3DS)curve.GetPointAtArcLength(distValue + previousValue);
            data3D.Normal = (Vector3DS)GetNormalVector(topology, curve, data3D.Point);

            if (ignoreZero
                && (((data3D.Point - curve.CurvePoints.First().Point3D).Length < MinSizeDelta)
                || ((data3D.Point - curve.CurvePoints.Last().Point3D).Length < MinSizeDelta)))
            {
                data3D = null;
                return IntersectionResult.Error;
            }

            return IntersectionResult.Success;
        }

        /// <summary>
        /// Steps backward: the expression reduces to previousValue - distValue, with a non-positive
        /// previous value replaced by the full length. For length 10, previous 0 and distance 3
        /// give arc 7; previous 6 and distance 2 give 4.
        /// </summary>
        private static IntersectionResult GetPointOnCurveReversed(RefTopology topology, Curve curve, double distValue, double previousValue,
            bool ignoreZero, out IntersectionPointData3D data3D)
        {
            var switchCountDist = curve.GetArcLength();
	        // Fails when the distance exceeds the curve length. With ignoreZero it also fails
	        // within SnapPlateSeam of the length, and with a positive previous value it fails if
	        // the step passes zero or, under ignoreZero, lands within SnapPlateSeam of it.
	        if (distValue > switchCountDist + Tolerance.Default  || (ignoreZero && switchCountDist - distValue < Tolerance.SnapPlateSeam
				|| (previousValue > 0 && (previousValue - distValue < 0 - Tolerance.Default
									|| ignoreZero && previousValue > 0 && previousValue - distValue < Tolerance.SnapPlateSeam))))
			{
                data3D = null;
                return IntersectionResult.Error;
            }

            data3D = new IntersectionPointData3D()
            {
                Point = (Point3DS)new Point3D(0, 0, 0),
                Normal = (Vector3DS)new Vector3D(0, 0, 0)
            };

            // Counting from the end when there is no previous value keeps the formula below the
            // same for both cases.
            previousValue = (previousValue > 0) ? previousValue : switchCountDist;

            data3D.Point = (Point3DS)curve.GetPointAtArcLength(switchCountDist - ((switchCountDist - previousValue) + distValue));
            data3D.Normal = (Vector3DS)GetNormalVector(topology, curve, data3D.Point);

            if (ignoreZero
                && (((data3D.Point - curve.CurvePoints.First().Point3D).Length < MinSizeDelta)
                || ((data3D.Point - curve.CurvePoints.Last().Point3D).Length < MinSizeDelta)))
            {
                data3D = null;
                return IntersectionResult.Error;
            }
            return IntersectionResult.Success;
        }

        /// <summary>
        /// Turns a millimetre distance in modelling direction into a point and attaches the surface
        /// normal; a null curve leaves data3D null and returns Error.
        /// </summary>
        private static IntersectionResult GetPointAtArcLengthInModellingDirection(RefTopology topology, Curve curve,
            double curveLengthInMillimeter, EnumDistRefDirection direction, EnumSortCriterion sortCriterion, 
            out IntersectionPointData3D data3D)
        {
            data3D = null;
            var point = GetPointAtArcLengthInModellingDirection(curve, curveLengthInMillimeter, sortCriterion, direction);

            if (point != null)
            {
                data3D = new IntersectionPointData3D()
                {
                    Point = (Point3DS)point.Value,
                    Normal = (Vector3DS)GetNormalVector(topology, curve, point.Value)
                };

                return IntersectionResult.Success;
            }

            return IntersectionResult.Error;
        }

        /// <summary>
        /// Divides millimetres by 1000.0 to get curve arc length and measures from the end when
        /// exactly one of opposite and Backward holds. For a 10 m curve and 2500 mm: unflipped
        /// gives arc 2.5, flipped gives 7.5.
        /// </summary>
        internal static Point3D? GetPointAtArcLengthInModellingDirection(Curve curve,
            double curveLengthInMillimeter, EnumSortCriterion sortCriterion, EnumDistRefDirection direction = EnumDistRefDirection.Forward)
        {
			var dirOpp = direction == EnumDistRefDirection.Backward;

            if (curve == null)
            {
                return null; 
            }

            if (AreCriteriaOpposite(sortCriterion, curve) && !dirOpp)
            {
                return curve.GetPointAtArcLength(curve.GetArcLength() - curveLengthInMillimeter / 1000.0);
            }
            
            if (AreCriteriaOpposite(sortCriterion, curve) & dirOpp)
            {
                return curve.GetPointAtArcLength(curveLengthInMillimeter / 1000.0);
            }
            
            //not opposite of panel
            if (dirOpp)
            {
                return curve.GetPointAtArcLength(curve.GetArcLength() - curveLengthInMillimeter / 1000.0);
            }
            
            return curve.GetPointAtArcLength(curveLengthInMillimeter / 1000.0);
            
        }

        /// <summary>
        /// For GLOBALX/Y/Z the intersect value is distValue itself; any other reference gives 0.
        /// The local copy of the point is not returned.
        /// </summary>
        private static void GetIntersectDistanceReferenceAndValue(Point3DS point, EnumDistRef distRef, 
            double distValue, out double intersectValue)
        {
            var cp = new Point3DS(point.X, point.Y, point.Z);
            intersectValue = 0;

            switch (distRef)
            {
                default:
                    return;
                    
                case EnumDistRef.GLOBALX:
	                intersectValue = cp.X = distValue;
	                return;
                case EnumDistRef.GLOBALY:
	                intersectValue = cp.Y = distValue;
	                return;
                case EnumDistRef.GLOBALZ:
	                intersectValue = cp.Z = distValue;
	                return;
            }

        }

        /// <summary>
        /// For LOCALX/Y/Z the result is the point's coordinate on that axis plus distValue; any
        /// other reference gives 0.
        /// </summary>
        private static void GetIntersectDistanceReferenceAndValueAdded(Point3D point, EnumDistRef distRef,
            double distValue, out double intersectValueAdded)
        {
            var cp = new Point3DS(point.X, point.Y, point.Z);
            intersectValueAdded = 0;
            switch (distRef)
            {
                default:
                    return;

                case EnumDistRef.LOCALX:
                    intersectValueAdded = cp.X = point.X + distValue;
                    return;
                case EnumDistRef.LOCALY:
                    intersectValueAdded = cp.Y = point.Y + distValue;
                    return;
                case EnumDistRef.LOCALZ:
                    intersectValueAdded = cp.Z = point.Z + distValue;
                    return;
            }

        }

        /// <summary>
        /// Like the added variant but subtracts. It also returns a copy of the point with that
        /// coordinate replaced, which the curve-data solver uses for girth lookup.
        /// </summary>
        private static void GetIntersectDistanceReferenceAndValueSubtracted(Point3D point, EnumDistRef distRef,
            double distValue, out double intersectValueSubtracted, out Point3DS pointSubtracted)
        {
            pointSubtracted = new Point3DS(point.X, point.Y, point.Z);
            intersectValueSubtracted = 0;
            switch (distRef)
            {
                default:
                    return;

                case EnumDistRef.LOCALX:
                    intersectValueSubtracted = pointSubtracted.X = point.X - distValue;
                    return;
                case EnumDistRef.LOCALY:
                    intersectValueSubtracted = pointSubtracted.Y = point.Y - distValue;
                    return;
                case EnumDistRef.LOCALZ:
                    intersectValueSubtracted = pointSubtracted.Z = point.Z - distValue;
                    return;
            }

        }

        /// <summary>
        /// Curve-data counterpart of the internal dispatcher, with the same near-zero ignoreZero
        /// rule. It works on the panel's section table at curveData.ReferencePosition instead of a
        /// topology and returns UV point data.
        /// </summary>
        public static IntersectionResult GetPointOnCurveFromCurveData(Model.Panel panel, CurveData curveData,
             EnumDistRef distRef, EnumDistRefDirection direction, double distValue,
             bool ignoreExisting, bool ignoreZero, out IntersectionPointDataUV dataUv)
        {
            dataUv = null;
            if (ignoreZero && !Utilities.IsGlobalDistRef(distRef) && Math.Abs(distValue) < 0.0001)
            {
                return IntersectionResult.ErrorButLast;
            }

            switch (distRef)
            {
                case EnumDistRef.GLOBALX:
                case EnumDistRef.GLOBALY:
                case EnumDistRef.GLOBALZ:
                    return GetPointOnCurveGlobalAxisFromCurveData(panel, curveData, distRef, direction, distValue, out dataUv);

                case EnumDistRef.DISTCURVE:
                    return GetPointOnCurveFromCurveData(panel, curveData, distValue, direction, out dataUv);

                case EnumDistRef.LOCALX:
                case EnumDistRef.LOCALY:
                case EnumDistRef.LOCALZ:
                    return GetPointOnCurveLocalAxisFromCurveData(panel, curveData, distRef, direction, distValue,
                        ignoreExisting, out dataUv);
                default:
                    return IntersectionResult.Error;
            }
        }

        /// <summary>
        /// Finds the section-table point at the previous length and tries the plane offset by
        /// +distValue, then the plane offset by -distValue. It accepts the first solution that fits
        /// ignoreExisting or the requested direction. Solutions are taken in the order the section
        /// table returns them, not nearest first.
        /// </summary>
        private static IntersectionResult GetPointOnCurveLocalAxisFromCurveData(Model.Panel panel, CurveData curveData, EnumDistRef distRef, EnumDistRefDirection direction, 
            double distValue,
             bool ignoreExisting, out IntersectionPointDataUV dataUv)
        {
            dataUv = null;
            if (curveData == null)
            {
                return IntersectionResult.Error;
            }

            if (curveData.PreviousLength < 0.0)
            {
                return IntersectionResult.Error;
            }

            //get the latest point on the curve (+-distValue)
            var point = panel.SectionTable.GetPointAtLength(curveData.ReferencePosition, curveData.PreviousLength);
            
            double prevPlusValue;
            GetIntersectDistanceReferenceAndValueAdded(point, distRef, distValue, out prevPlusValue);

            var solutions = panel.SectionTable.GetPointsAndLengths(curveData.ReferencePosition, IntersectionUtilities.GetAxisBasedOnDistRef(distRef), prevPlusValue);

            if (solutions.Count == 0)
            {
                return IntersectionResult.Error;
            }

            foreach (var solution in solutions)
            {
                var arcLength = solution.Item1;

                // With ignoreExisting, the first solution with an arc length above -1 and within
                // the curve length plus Snap1D is taken regardless of direction.
                if (ignoreExisting && arcLength > -1 && arcLength < curveData.CurveLength + Tolerance.Snap1D)
                {
                    dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, solution.Item1);
                    return arcLength > curveData.CurveLength + Tolerance.Snap1D ? IntersectionResult.ErrorButLast : IntersectionResult.Success;
                }


		        // Forward needs an arc length beyond the previous length; Backward needs one
		        // before it and not below zero beyond Snap1D. A forward hit past the curve length
		        // still sets dataUv but returns ErrorButLast.
		        if ((direction == EnumDistRefDirection.Forward && arcLength > curveData.PreviousLength) ||
		            direction == EnumDistRefDirection.Backward && arcLength < curveData.PreviousLength &&
                    arcLength > -Tolerance.Snap1D)
		        {
			        dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, solution.Item1);
			        return arcLength > curveData.CurveLength + Tolerance.Snap1D ? IntersectionResult.ErrorButLast : IntersectionResult.Success;
		        }
            }



            //if we cant go forward from the previous point to the next point, backward?
            double prevMinusValue;
            Point3DS point3DS;
            GetIntersectDistanceReferenceAndValueSubtracted(point, distRef, distValue, out prevMinusValue, out point3DS);

            solutions = panel.SectionTable.GetPointsAndLengths(curveData.ReferencePosition, IntersectionUtilities.GetAxisBasedOnDistRef(distRef), prevMinusValue);
            if (solutions.Count == 0)
            {
                return IntersectionResult.Error;
            }

            foreach (var solution in solutions)
            {
                var arcLength = solution.Item1;
                // The girth length depends only on the shifted point, not on the solution, so
                // every solution in this loop is tested against the same value.
                var sectionTableArcLength = panel.SectionTable.GetGirthLength(point3DS.X, EnumHelper.ToEnumIntersectionPlane(distRef), point3DS);
                if (ignoreExisting && sectionTableArcLength > -1 && sectionTableArcLength >= -Tolerance.Snap1D)
                {
                    dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, solution.Item1);
                    return IntersectionResult.Success;
                }

		        // The minus plane is tried when the plus plane gave nothing usable. Its acceptance
		        // rests on the girth length at the shifted point lying beyond the previous length,
		        // within the curve length for Forward.
		        if (direction == EnumDistRefDirection.Forward && sectionTableArcLength > curveData.PreviousLength && sectionTableArcLength <
		            curveData.CurveLength + Tolerance.Snap1D || direction == EnumDistRefDirection.Backward &&
                    sectionTableArcLength > curveData.PreviousLength && arcLength > -Tolerance.Snap1D)
		        {
			        dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, solution.Item1);
			        return IntersectionResult.Success;
		        }
            }

            return IntersectionResult.Error;
        }

        /// <summary>
        /// Intersects the section at the reference position with the plane where the global axis
        /// equals distValue. It takes the first solution past the previous length for Forward, or
        /// before it and not below zero for Backward.
        /// </summary>
        private static IntersectionResult GetPointOnCurveGlobalAxisFromCurveData(Model.Panel panel, CurveData curveData,
            EnumDistRef distRef, EnumDistRefDirection direction, double distValue, out IntersectionPointDataUV dataUv)
        {
            dataUv = null;
            if (curveData == null)
            {
                return IntersectionResult.Error;
            }

            if (curveData.PreviousLength < 0.0)
            {
                return IntersectionResult.Error;
            }

            var solutions = panel.SectionTable.GetPointsAndLengths(curveData.ReferencePosition, IntersectionUtilities.GetAxisBasedOnDistRef(distRef), distValue);
            if (solutions.Count == 0)
            {
                return IntersectionResult.Error;
            }

            var previousLength = curveData.PreviousLength;
	        // When the curve runs against the panel direction, a previous length above Snap1D is
	        // mirrored. For example, CurveLength 12 and PreviousLength 4 become 8; a previous
	        // length near zero is left as is.
	        if (curveData.IsDirectionOppositeOfPanelDirection && curveData.PreviousLength > Tolerance.Snap1D)
	        {
		        previousLength = curveData.CurveLength - curveData.PreviousLength;
			}
            foreach (var solution in solutions)
            {
                var arcLength = solution.Item1;

		        if (direction == EnumDistRefDirection.Forward && arcLength > previousLength)
		        {
			        dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, arcLength);
			        return arcLength > curveData.CurveLength + Tolerance.Snap1D ? IntersectionResult.ErrorButLast : IntersectionResult.Success;
		        }

		        if (direction == EnumDistRefDirection.Backward && arcLength < previousLength && arcLength > -Tolerance.Snap1D)
		        {
			        dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, arcLength);
			        return IntersectionResult.Success;
		        }
            }

            return IntersectionResult.Error;
        }

        /// <summary>
        /// Steps distValue from the previous length along the section, mirrored as in the global
        /// variant. Forward past the curve length still fills dataUv but returns ErrorButLast; for
        /// example, previous 3 plus 8 on a length of 10 gives 11. Backward below zero returns Error
        /// with dataUv null.
        /// </summary>
        private static IntersectionResult GetPointOnCurveFromCurveData(Model.Panel panel, CurveData curveData,
             double distValue,  EnumDistRefDirection direction, out IntersectionPointDataUV dataUv)
        {
            dataUv = null;
            if (curveData == null)
            {
                return IntersectionResult.Error;
            }

            if (curveData.PreviousLength < 0.0)
            {
                return IntersectionResult.Error;
            }

            var previousLength = curveData.PreviousLength;
	        if (curveData.IsDirectionOppositeOfPanelDirection && curveData.PreviousLength > Tolerance.Snap1D)
	        {
		        previousLength = curveData.CurveLength - curveData.PreviousLength;
			}

	        Tuple<double, CurvePoint> solution;
	        if (direction == EnumDistRefDirection.Forward)
	        {
		        solution = panel.SectionTable.GetPointAndLength(curveData.ReferencePosition, previousLength + distValue);
		        dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, solution.Item1);
		        return previousLength + distValue > curveData.CurveLength ? IntersectionResult.ErrorButLast : IntersectionResult.Success;
	        }

	        if (previousLength - distValue < 0)
	        {
		        return IntersectionResult.Error;
			}

			solution = panel.SectionTable.GetPointAndLength(curveData.ReferencePosition, previousLength - distValue);
	        dataUv = new IntersectionPointDataUV(solution.Item2.Point3D, solution.Item2.PointUV, solution.Item1);
	        return IntersectionResult.Success;
        }
    }
}
