/*
 * Finds where this helper's face meets bounded planes. IntersectRestrictedPlane collects points
 * where a restricted plane's boundary crosses the face. It first cuts each boundary segment with
 * an auxiliary plane. When fewer than two usable points remain, it pairs face edges with the
 * restricted plane's edges, and as a last step it samples a UV mesh into a polyline and intersects
 * that with the boundary curve. IntersectTwoPlanes finds face points lying on two planes at once:
 * from given edges, by a 2D Newton search, or by a mesh-seeded 1D root search that sets the fields
 * _intersectPlane, _limitPlane and _uvLocked before calling FindRoot.
 * EntryIntersectionPointIsCloseEnoughToCurves tests whether a point lies near two curves, within
 * optional entry ranges.
 */
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
	/// <summary>
	/// Helper to be used during Intersection with Planes to find the pieces and points of intersection
	/// </summary>
	public partial class FaceIntersectHelper
	{
		#region IntersectRestrictedPlane

		/// <summary>
		/// Returns candidate points paired with a flag. The flag is true only for points added by
		/// the face-edge/plane-edge pairing pass. Points from the boundary-segment pass and from
		/// the mesh fallback carry false.
		/// </summary>
		private List<Tuple<CurvePoint, bool>> IntersectRestrictedPlane(PlaneObject restrictedPlane, bool computeSurfaceNormals,
			List<FaceIntersectionPoint> intersectionPointsOnBoundaryOfFace, List<FaceIntersectionPoint> intersectionPointsOutsideRestrictedPlaneToBeRemoved,
			double tolerancePlaneBoundaryCheck)
		{
			List<Tuple<Edge, List<CurvePoint>>> boundaryIntersections;

			var intPoints = new List<CurvePoint>();

			// Without a boundary curve, or with zero segments, there is nothing to clip against,
			// so an empty list is returned.
			if (restrictedPlane?.BoundaryCurve == null || restrictedPlane.BoundaryCurve.Segments.Count <= 0)
			{
				return new List<Tuple<CurvePoint, bool>>();
			}

			#region Find all restrictedPlane boundary CurveSegments and related corresponding edges 


			// Maps each boundary segment of the restricted plane to the edges of its first face
			// that lie on that segment.
			var restrictedPlaneBCSegmentsEdgesDic = new Dictionary<CurveSegment, List<Edge>>();

			if (restrictedPlane.Faces.Count > 0 && restrictedPlane.Faces[0].CoEdges.Count > 0)
			{
				// When the counts match, segment i is paired with co-edge i by index, so both
				// sequences must run in the same order. Otherwise each edge reports the segments
				// it covers, and a segment shared by several edges collects all of them.
				if (restrictedPlane.Faces[0].CoEdges.Count == restrictedPlane.BoundaryCurve.Segments.Count)
				{
					for (var i = 0; i < restrictedPlane.BoundaryCurve.Segments.Count; i++)
					{
						restrictedPlaneBCSegmentsEdgesDic.Add(restrictedPlane.BoundaryCurve.Segments[i],new List<Edge>{restrictedPlane.Faces[0].CoEdges[i].Edge});
					}
				}
				else
				{
					foreach (var edge in restrictedPlane.Faces[0].Edges)
					{
						foreach (var segment in edge.GetCurveSegmentsOnEdge(out _, out _))
						{
							if (restrictedPlaneBCSegmentsEdgesDic.TryGetValue(segment, out var cSegList))
							{
								cSegList.Add(edge);
							}
							else
							{
								restrictedPlaneBCSegmentsEdgesDic.Add(segment, new List<Edge> {edge});
							}
						}
					}
				}
			}
			else
			{
				// With no face or no co-edges, each segment still gets an empty edge list, so the
				// loop below visits every segment.
				for (var i = 0; i < restrictedPlane.BoundaryCurve.Segments.Count; i++)
				{
					restrictedPlaneBCSegmentsEdgesDic.Add(restrictedPlane.BoundaryCurve.Segments[i],new List<Edge>());
				}
			}

			#endregion

			var tupleList = new List<Tuple<CurvePoint, CurveSegment>>();

			#region Find complete restrictedPlane boundary. Some planes have some gaps.

			foreach (var (boundarySegment, _) in restrictedPlaneBCSegmentsEdgesDic.Select(kv => (kv.Key, kv.Value)))
			{
				// When IsInPlane returns true, the face is cut with the restricted plane and one
				// plane reported for the segment, preferring the segment's 2D plane. A reported
				// plane equal to the restricted plane is skipped, because coincident planes have
				// no single line of intersection.
				var isQuadCircArc = boundarySegment.IsInPlane(out var axisAlignedModelPlaneSegment2D, out var axisAlignedModelPlaneXY);
				List<CurvePoint> arcIntersections = null;
				if (isQuadCircArc && axisAlignedModelPlaneSegment2D != null && !axisAlignedModelPlaneSegment2D.IsSamePlaneAs(restrictedPlane))
				{
					arcIntersections = Face.IntersectPlanePlane(restrictedPlane, axisAlignedModelPlaneSegment2D,
						null, true, 2, Tolerance.Intersect, tolerancePlaneBoundaryCheck);
				}
				else if (isQuadCircArc && axisAlignedModelPlaneXY != null && !axisAlignedModelPlaneXY.IsSamePlaneAs(restrictedPlane))
				{
					arcIntersections = Face.IntersectPlanePlane(restrictedPlane, axisAlignedModelPlaneXY, null, true, 2, Tolerance.Intersect, tolerancePlaneBoundaryCheck);
				}
				else if (boundarySegment.IsSegmentStraight())
				{
					// For a straight segment, the auxiliary plane passes through its start point
					// with normal direction × plane normal, so it contains the segment and stands
					// perpendicular to the restricted plane. Example: direction (1,0,0) and normal
					// (0,0,1) give (0,-1,0), the plane y = start.y. A segment matching no branch
					// contributes no points.
					var directionVector = boundarySegment.EndPoint.Point3D - boundarySegment.StartPoint.Point3D;
					var restrictedNormal = restrictedPlane.GetNormal();
					var crossProduct = Vector3D.CrossProduct(directionVector, restrictedNormal);
					axisAlignedModelPlaneXY = new PlaneObject(boundarySegment.StartPoint, crossProduct);
					arcIntersections = Face.IntersectPlanePlane(restrictedPlane, axisAlignedModelPlaneXY, null, true, 2, Tolerance.Intersect, tolerancePlaneBoundaryCheck);
				}

				if (arcIntersections != null)
				{
					foreach (var item in arcIntersections)
					{
						tupleList.Add(new Tuple<CurvePoint, CurveSegment>(item, boundarySegment));
					}
				}
			}

			// The candidates, each tagged with its segment, are evaluated together with the
			// segment-to-edge map before being kept.
			intPoints.AddRange(EvaluateEntryIntersectionPointsOnRestrictedPlane(tupleList, restrictedPlaneBCSegmentsEdgesDic,
				restrictedPlane, tolerancePlaneBoundaryCheck));

			#endregion

			var resPoints = new List<Tuple<CurvePoint, bool>>();

			foreach (var pt in intPoints)
			{
				resPoints.Add(new Tuple<CurvePoint, bool>(pt, false));
			}

			if (Face.Geometry != null)
			{
				// Counts usable points: points found here plus known face-boundary points minus
				// those to be removed. Example: 1 + 1 − 1 = 1, which is below 2, so the further
				// searches run.
				if (intPoints.Count + intersectionPointsOnBoundaryOfFace.Count - intersectionPointsOutsideRestrictedPlaneToBeRemoved.Count < 2)
				{
					if (restrictedPlane.Faces.Count > 0)
					{
						boundaryIntersections = new List<Tuple<Edge, List<CurvePoint>>>();

						foreach (var edge in Face.Edges)
						{
							boundaryIntersections.Add(new Tuple<Edge, List<CurvePoint>>(edge, new List<CurvePoint>()));
						}

						// Each outer iteration writes only boundaryIntersections[i], and each
						// inner iteration writes only its own intersections[j] list, so no list is
						// filled from two iterations.
						Parallel.For(0, Face.Edges.Count, new SurfaceGeometryParallelOptions(), i =>
						{
							//For each boundary edge of the face find possible intersection points
							var boundaryEdgeCurve = Face.Edges[i].CreateCurveFromEdge();

							var intersections = new List<Tuple<Edge, List<CurvePoint>>>();

							foreach (var edge in restrictedPlane.Faces[0].Edges)
							{
								intersections.Add(new Tuple<Edge, List<CurvePoint>>(edge, new List<CurvePoint>()));
							}

							Parallel.For(0, intersections.Count, new SurfaceGeometryParallelOptions(), j =>
							{
								var cEdge = intersections[j].Item1;
								var cEdgeCurve = cEdge.CreateCurveFromEdge();

								// Projects each end of the restricted plane's edge onto the face
								// edge. An end within tolerance counts as a touch and then passes
								// the angle filter against the face. Squared distances are
								// compared to avoid a square root.
								var pt3D = cEdgeCurve.NewIntersectionCurvePoint(cEdgeCurve, boundaryEdgeCurve.NearestPointOnCurve(cEdgeCurve.CurvePoints[0].Point3D, tolerancePlaneBoundaryCheck));

								if (pt3D.DistanceToSquared(cEdgeCurve.CurvePoints[0].Point3D) < tolerancePlaneBoundaryCheck * tolerancePlaneBoundaryCheck)
								{
									intersections[j].Item2.Add(IntersectionOnFaceBoundaryHasAcceptableAngleToFace(Face, Face.Edges[i], cEdgeCurve, pt3D, cEdgeCurve.CurvePoints[0]));
								}

								pt3D = cEdgeCurve.NewIntersectionCurvePoint(cEdgeCurve, boundaryEdgeCurve.NearestPointOnCurve(cEdgeCurve.CurvePoints[cEdgeCurve.CurvePoints.Count - 1].Point3D, tolerancePlaneBoundaryCheck));

								if (pt3D.DistanceToSquared(cEdgeCurve.CurvePoints[cEdgeCurve.CurvePoints.Count - 1].Point3D) < tolerancePlaneBoundaryCheck * tolerancePlaneBoundaryCheck)
								{
									intersections[j].Item2.Add(IntersectionOnFaceBoundaryHasAcceptableAngleToFace(Face, Face.Edges[i], cEdgeCurve, pt3D, cEdgeCurve.CurvePoints[cEdgeCurve.CurvePoints.Count - 1]));
								}

								// The same endpoint test runs in the other direction: ends of the
								// face edge are projected onto the restricted plane's edge, the
								// angle is checked against the restricted face, and only the
								// projected point is kept.
								pt3D = boundaryEdgeCurve.NewIntersectionCurvePoint(boundaryEdgeCurve, cEdgeCurve.NearestPointOnCurve(boundaryEdgeCurve.CurvePoints[0].Point3D, tolerancePlaneBoundaryCheck));

								if (pt3D.DistanceToSquared(boundaryEdgeCurve.CurvePoints[0].Point3D) < tolerancePlaneBoundaryCheck * tolerancePlaneBoundaryCheck)
								{
									if (IntersectionOnFaceBoundaryHasAcceptableAngleToFace(restrictedPlane.Faces[0], cEdge, boundaryEdgeCurve, pt3D, boundaryEdgeCurve.CurvePoints[0]) != null)
									{
										intersections[j].Item2.Add(pt3D);
									}
								}

								pt3D = boundaryEdgeCurve.NewIntersectionCurvePoint(boundaryEdgeCurve, cEdgeCurve.NearestPointOnCurve(boundaryEdgeCurve.CurvePoints[boundaryEdgeCurve.CurvePoints.Count - 1].Point3D, tolerancePlaneBoundaryCheck));

								if (pt3D.DistanceToSquared(boundaryEdgeCurve.CurvePoints[boundaryEdgeCurve.CurvePoints.Count - 1].Point3D) < tolerancePlaneBoundaryCheck * tolerancePlaneBoundaryCheck)
								{
									if (IntersectionOnFaceBoundaryHasAcceptableAngleToFace(restrictedPlane.Faces[0], cEdge, boundaryEdgeCurve, pt3D, boundaryEdgeCurve.CurvePoints[boundaryEdgeCurve.CurvePoints.Count - 1]) != null)
									{
										intersections[j].Item2.Add(pt3D);
									}
								}

								#region Intersect edgeCurves

								// General crossings between the two edge curves. Each plain
								// crossing is filtered against both faces. The paired nearest
								// points edge1Pts[k] and edge2Pts[k] are tested against each face
								// in turn.
								var pts = boundaryEdgeCurve.FindNearestPointsCurveCurve(cEdgeCurve, 100, 4, 1E-6, Tolerance.Snap, tolerancePlaneBoundaryCheck,
									out var edge1Pts, out var edge2Pts, out _);

								foreach (var pt in pts)
								{
									intersections[j].Item2.Add(IntersectionOnFaceBoundaryHasAcceptableAngleToFace(Face, Face.Edges[i], cEdgeCurve, pt, pt));
									intersections[j].Item2.Add(IntersectionOnFaceBoundaryHasAcceptableAngleToFace(restrictedPlane.Faces[0], cEdge, boundaryEdgeCurve, pt, pt));
								}

								for (var k = 0; k < edge1Pts.Count; k++)
								{
									intersections[j].Item2.Add(IntersectionOnFaceBoundaryHasAcceptableAngleToFace(Face, Face.Edges[i], cEdgeCurve, edge1Pts[k], edge2Pts[k]));
									if (IntersectionOnFaceBoundaryHasAcceptableAngleToFace(restrictedPlane.Faces[0], cEdge, boundaryEdgeCurve, edge2Pts[k], edge1Pts[k]) != null)
									{
										intersections[j].Item2.Add(edge2Pts[k]);
									}
								}

								#endregion

							});

							// Flattens all per-plane-edge hits into the list for face edge i.
							boundaryIntersections[i].Item2.AddRange(from ints in intersections from int1 in ints.Item2 select int1);

						});

						foreach (var boundaryIntersection in boundaryIntersections)
						{
							foreach (var intPt in boundaryIntersection.Item2)
							{
								// AddIfValueNotExisting skips points within tolerance of an
								// existing one. Only newly added points, read back through Last,
								// are reported with the true flag.
								if (intPoints.AddIfValueNotExisting(intPt, tolerancePlaneBoundaryCheck))
								{
									resPoints.Add(new Tuple<CurvePoint, bool>(intPoints.Last(), true));
								}
							}
						}
					}

					// Still fewer than two usable points, so the face is sampled with a mesh
					// instead.
					if (intPoints.Count + intersectionPointsOnBoundaryOfFace.Count - intersectionPointsOutsideRestrictedPlaneToBeRemoved.Count < 2)
					{
						// cCount marks where this pass starts appending, so the loop at the end
						// reports only points added after it.
						var cCount = intPoints.Count;

						// A separate helper, so its found list is filled independently of this
						// instance's own.
						var faceHelper = new FaceIntersectHelper(Face, _intersectionOptions);

						faceHelper.IntersectUVMeshWithPlane(restrictedPlane, 50, !IsTrimmedNurbsPatch(), !IsTrimmedNurbsPatch(), false);

						// No mesh hit ends the search with an empty list, dropping any points
						// already gathered in resPoints.
						if (faceHelper.found.Count == 0)
						{
							return new List<Tuple<CurvePoint, bool>>();
						}

						CurvePoint extraStartPoint = null;
						CurvePoint extraEndPoint = null;

						if (!IsTrimmedNurbsPatch())
						{
							#region Check if some restrictedPlane boundary points should be included in the intersection curve

							// Matches the mesh ends to the known face-boundary ends. The first and
							// last boundary points are read, so this path needs at least one of
							// them. If the first mesh point is nearer the first boundary point and
							// the last mesh point nearer the last, they are added in that order;
							// the mirrored case swaps them; any other case adds neither.
							var refFacePt1 = Face.Geometry.GetPoint3D(faceHelper.found.First().U, faceHelper.found.First().V);
							var refFacePt2 = Face.Geometry.GetPoint3D(faceHelper.found.Last().U, faceHelper.found.Last().V);

							var refEdgeStartPt = intersectionPointsOnBoundaryOfFace.First().Point.Point3D;
							var refEdgeEndPt = intersectionPointsOnBoundaryOfFace.Last().Point.Point3D;

							if ((refFacePt1 - refEdgeStartPt).LengthSquared < (refFacePt1 - refEdgeEndPt).LengthSquared)
							{
								if ((refFacePt2 - refEdgeEndPt).LengthSquared < (refFacePt2 - refEdgeStartPt).LengthSquared)
								{
									extraStartPoint = intersectionPointsOnBoundaryOfFace.First().Point;
									extraEndPoint = intersectionPointsOnBoundaryOfFace.Last().Point;
								}
							}
							else if ((refFacePt1 - refEdgeEndPt).LengthSquared < (refFacePt1 - refEdgeStartPt).LengthSquared)
							{
								if ((refFacePt2 - refEdgeStartPt).LengthSquared < (refFacePt2 - refEdgeEndPt).LengthSquared)
								{
									extraStartPoint = intersectionPointsOnBoundaryOfFace.Last().Point;
									extraEndPoint = intersectionPointsOnBoundaryOfFace.First().Point;
								}
							}

							#endregion
						}

						var intersectionCurve = Curve.CreateIntersectionCurve();

						if (extraStartPoint != null)
						{
							intersectionCurve.AddCurvePoint(extraStartPoint);
						}

						// Each mesh hit is mapped from UV to 3D, and the inward and outward
						// normals share the surface normal.
						foreach (var fie in faceHelper.found)
						{
							var iPoint = new CurvePoint(Face.Geometry.GetPoint3D(fie.U, fie.V));
							intersectionCurve.AddCurvePoint(iPoint);
							if (computeSurfaceNormals)
							{
								iPoint.SurfaceNormalIn = (Vector3DS)Face.Geometry.GetNormal(fie.U, fie.V, false);
								iPoint.SurfaceNormalOut = iPoint.SurfaceNormalIn;
							}
						}

						if (extraEndPoint != null)
						{
							intersectionCurve.AddCurvePoint(extraEndPoint);
						}

						// Segments are built only after every point, including the extra ends, is
						// in place, since the curve intersection below uses them.
						intersectionCurve.CreateCurveSegments();

						#region Subtract boundary of restrictedPlane from computed intersectionCurve points

						// Adds the crossings of the sampled curve with the restricted plane's
						// boundary.
						intPoints.AddRange(intersectionCurve.IntersectCurveCurve(restrictedPlane.BoundaryCurve, 2, Tolerance.Intersect));

						if (intPoints.Count > 0)
						{
							//Get nominal start and end point 
							var faceRefPt1 = intersectionCurve.NearestPointOnCurve(intersectionPointsOnBoundaryOfFace.First().Point.Point3D, Tolerance.Snap, out var nominalStartPointParam);
							var faceRefPt2 = intersectionCurve.NearestPointOnCurve(intersectionPointsOnBoundaryOfFace.Last().Point.Point3D, Tolerance.Snap, out var nominalEndPointParam);

							// Runs backwards so removals leave the unvisited indices valid. A
							// point not found on the curve is kept. Example: start 0.2 and end
							// 0.8, or the reversed 0.8 and 0.2, both keep 0.5 and remove 0.9.
							for (var i = intPoints.Count - 1; i >= 0; i--)
							{
								var intP = intPoints[i];
								if (!intersectionCurve.ICurvePointOnCurve(intP, out var intParam, out _, out _, Tolerance.Snap))
								{
									continue;
								}

								if (nominalEndPointParam > nominalStartPointParam)
								{
									if (intParam > nominalEndPointParam || intParam < nominalStartPointParam)
										intPoints.Remove(intP);
								}
								else
								{
									if (intParam > nominalStartPointParam || intParam < nominalEndPointParam)
										intPoints.Remove(intP);
								}
							}
						}
						else
						{
							//If intPoints.Count < 1 find which edges of restrictedPlane that should be included to intersection curve

							foreach (var restrictedPlaneFace in restrictedPlane.Faces)
							{
								foreach (var restrictedPlaneEdge in restrictedPlaneFace.Edges)
								{
									// An edge with exactly one face lies on the open rim of the
									// restricted plane. If its whole curve coincides with the
									// sampled curve, its two end points are taken as limits.
									if (restrictedPlaneEdge.Faces.Count() == 1)
									{
										var reCurve = restrictedPlaneEdge.CreateCurveFromEdge();

										if (reCurve.IsEqualToOnInterval(intersectionCurve, reCurve.CurvePoints[0], reCurve.CurvePoints.Last(),
											out _, Tolerance.SnapPlateSeam))
										{
											intPoints.Add(new CurvePoint(restrictedPlaneEdge.GetStartPoint().Point3D));
											intPoints.Add(new CurvePoint(restrictedPlaneEdge.GetEndPoint().Point3D));
										}
									}
								}
							}
						}

						#endregion

						// Reports only the points appended by the mesh pass.
						for (var i = cCount; i < intPoints.Count; i++)
						{
							resPoints.Add(new Tuple<CurvePoint, bool>(intPoints[i], false));
						}
					}
				}
			}

			return resPoints;
		}

		/// <summary>
		/// Returns pointOnIntersectingCurve when |n·d| exceeds tolerance, otherwise null. Here n is
		/// the plane normal, or the surface normal at the boundary point, and d is the curve
		/// direction. A small dot product means the curve runs nearly tangent to the face. For unit
		/// vectors, the default 0.1 rejects crossings under about 5.7° to the face.
		/// </summary>
		private static CurvePoint IntersectionOnFaceBoundaryHasAcceptableAngleToFace(Face face, Edge boundaryEdge, Curve intersectionCurve, CurvePoint pointOnBoundary, CurvePoint pointOnIntersectingCurve, double tolerance = 0.1)
		{
			var elN = face.IsPlane ? face.GetPlaneNormal() : face.Geometry.GetNormal(pointOnBoundary.Point3D, boundaryEdge, true);
			var dV = intersectionCurve.GetDirectionVector(pointOnIntersectingCurve.Point3D);
			if (Math.Abs(Vector3D.DotProduct(elN, (Vector3D)dV)) > tolerance)
			{
				return pointOnIntersectingCurve;
			}
			return null;
		}


		#endregion

		#region IntersectRestrictedPlaneWithEdge

		/// <summary>
		/// Returns an empty list for a null edge. Otherwise the edge curve, filled by
		/// CreateCopyOld, is trimmed to the edge's own start and end, so only that part is
		/// intersected with the plane's boundary curve.
		/// </summary>
		public List<CurvePoint> IntersectRestrictedPlaneWithEdge(PlaneObject plane, Edge edgeOnIntersection)
		{
			if (edgeOnIntersection == null)
			{
				return new List<CurvePoint>();
			}

			var edgeCurve = new Curve();

			edgeOnIntersection.CurveReference.Curve.CreateCopyOld(ref edgeCurve);

			edgeCurve.Trim(edgeOnIntersection.GetStartPoint(), edgeOnIntersection.GetEndPoint(), false, true);

			return edgeCurve.IntersectCurveCurve(plane.BoundaryCurve, 2, 1e-5);
		}

		#endregion

		#region IntersectTwoPlanes


		/// <summary>
		/// Asks for at most one solution, uses Tolerance.Snap as the boundary tolerance, and
		/// returns the first point, or null when none is found.
		/// </summary>
		public CurvePoint IntersectTwoPlanes(PlaneObject plane1, PlaneObject plane2, List<Edge> edgesOnIntersection,
			double toleranceInSurfacePlaneIntersections, out double u, out double v, bool forceUseFTolerance = false, 
			bool returnNearestPointIfNoSolution = false)
		{
			return IntersectTwoPlanes(plane1, plane2, edgesOnIntersection, toleranceInSurfacePlaneIntersections, Tolerance.Snap, out u, out v, forceUseFTolerance:forceUseFTolerance, returnNearestPointIfNotSolution: returnNearestPointIfNoSolution, solMax: 1)
				.FirstOrDefault();
		}

		/// <summary>
		/// Tries three strategies: given edges when the list is non-empty, Newton unless the
		/// nearest-point option is set, and otherwise a mesh-seeded root search. The out values u
		/// and v stay 0 unless a later search sets them.
		/// </summary>
		internal List<CurvePoint> IntersectTwoPlanes(PlaneObject plane1, PlaneObject plane2, List<Edge> edgesOnIntersection,
			double toleranceInSurfacePlaneIntersections, double tolerancePlaneBoundaryCheck, out double u, out double v, int solMax,
			bool forceUseFTolerance = false, bool returnNearestPointIfNotSolution = false, bool acceptSolutionsOnEdge = true)
		{
			u = 0;
			v = 0;

			var pointsTotal = new List<CurvePoint>();

			// Each edge is intersected with plane2 only. Because duplicates may not be added, the
			// count is checked after each add, and the method returns as soon as solMax distinct
			// points exist.
			if (edgesOnIntersection != null && edgesOnIntersection.Count > 0)
			{
				foreach (var edge in edgesOnIntersection)
				{
					var pts = edge.Intersect(plane2, _intersectionOptions.IntersectEntriesIfExisting);
					foreach (var pt in pts)
					{
						// The point inherits the edge curve's SideCode, and both normals are taken
						// from the face at the edge.
						var iP = new CurvePoint(pt) {SideCode = edge.CurveReference.Curve.SideCode};
						iP.SurfaceNormalIn = (Vector3DS)Face.GetNormalOnEdge(pt, edge, false);
						iP.SurfaceNormalOut = iP.SurfaceNormalIn;
						// check if point is redundant
						pointsTotal.AddIfValueNotExisting(iP);
						if (pointsTotal.Count == solMax)
						{
							//Solution found lets leave the code
							return pointsTotal;
						}
					}
				}
				// When edges are given, their result is final even if empty; no other strategy is
				// tried.
				return pointsTotal;
			}

			if (!returnNearestPointIfNotSolution)
			{
				//No solutions found by aabb-bbox = an attempt to locate points using Newton iterations
				if (toleranceInSurfacePlaneIntersections >= Tolerance.Snap)
				{
					toleranceInSurfacePlaneIntersections = toleranceInSurfacePlaneIntersections / 100;
				}
				return IntersectTwoPlanesNewton(plane1, plane2, toleranceInSurfacePlaneIntersections, tolerancePlaneBoundaryCheck, out u, out v, solMax, acceptSolutionsOnEdge);
			}

			// A mesh at density 5 only seeds the interval for the 1D search; no hit means no
			// solution.
			IntersectUVMeshWithPlane(plane1, 5, false, false, false);
			if (found.Count == 0)
			{
				return new List<CurvePoint>();
			}

			// find roots
			_intersectPlane = plane1.GetPlane();
			_limitPlane = plane2.GetPlane();

			// The search interval spans the first and last mesh hits, in V for UDir and in U
			// otherwise.
			var uVStart = _intersectDirection == EnumIntersectDirection.UDir ? found[0].V : found[0].U;
			var uVEnd = _intersectDirection == EnumIntersectDirection.UDir
				? found[found.Count - 1].V
				: found[found.Count - 1].U;

			// tol is the squared tolerance, e.g. 1e-3 gives 1e-6.
			var tol = toleranceInSurfacePlaneIntersections * toleranceInSurfacePlaneIntersections;
			//used in localFunc
			var tolSquaredInnerFunction = tol;
			List<double> resultsF;
			bool isSuccess;
			// Several roots are sought only when solMax > 1. For a single root, FindRoot's result
			// is used without checking its return value, so isSuccess is forced true.
			if (solMax > 1)
			{
				isSuccess = IntersectHelper.FindRoots(
					t => DiffSurfPlanePlane(t, tolSquaredInnerFunction),
					uVStart,
					uVEnd, tol, out resultsF);
			}
			else
			{
				FindRoot(t => DiffSurfPlanePlane(t, tolSquaredInnerFunction, forceUseFTolerance), uVStart, uVEnd, tol, out var result, forceUseFTolerance, true);
				resultsF = new List<double> {result};
				isSuccess = true;
			}

			if (isSuccess)
			{
				foreach (var firstCoor in resultsF)
				{
					// _uvLocked fixes the first coordinate while FindRoot solves for the second
					// over UVMin..UVMax.
					_uvLocked = firstCoor;
					var success = FindRoot(DiffSurfPlane, UVMin, UVMax, tol, out var secondCoor, forceUseFTolerance, false);
					if (!success)
					{
						// no solution
						continue;
					}

					// In UDir the first coordinate is V, hence GetPoint3D(secondCoor, firstCoor).
					// u and v receive the last accepted point.
					if (_intersectDirection == EnumIntersectDirection.UDir)
					{
						var point3D = Face.Geometry.GetPoint3D(secondCoor, firstCoor);
						if (plane1.IsPointWithinBoundary(point3D, tolerancePlaneBoundaryCheck) && plane2.IsPointWithinBoundary(point3D, tolerancePlaneBoundaryCheck))
						{
							var iP = new CurvePoint(point3D);
							iP.SurfaceNormalIn = (Vector3DS)Face.Geometry.GetNormal(secondCoor, firstCoor, false);
							iP.SurfaceNormalOut = iP.SurfaceNormalIn;
							u = secondCoor;
							v = firstCoor;
							// check if point is redundant
							pointsTotal.AddIfValueNotExisting(iP);
						}
					}
					else
					{
						var point3D = Face.Geometry.GetPoint3D(firstCoor, secondCoor);
						if (plane1.IsPointWithinBoundary(point3D, tolerancePlaneBoundaryCheck) && plane2.IsPointWithinBoundary(point3D, tolerancePlaneBoundaryCheck))
						{
							var iP = new CurvePoint(point3D);
							iP.SurfaceNormalIn = (Vector3DS)Face.Geometry.GetNormal(firstCoor, secondCoor, false);
							iP.SurfaceNormalOut = iP.SurfaceNormalIn;
							u = firstCoor;
							v = secondCoor;
							// check if point is redundant
							pointsTotal.AddIfValueNotExisting(iP);
						}
					}

				}
			}

			return pointsTotal;
		}

		/// <summary>
		/// Solves both plane equations together in (u, v) over the face's parameter box.
		/// </summary>
		private List<CurvePoint> IntersectTwoPlanesNewton(PlaneObject plane1, PlaneObject plane2, double toleranceInSurfacePlaneIntersections,
			double tolerancePlaneBoundaryCheck, out double u, out double v, int solMax, bool acceptSolutionsOnEdge = true)
		{
			u = 0;
			v = 0;
			var pointsTotal = new List<CurvePoint>();

			// Without face geometry there is nothing to evaluate, so the empty list is returned
			// with u and v left at 0.
			if (Face.Geometry == null)
			{
				return pointsTotal;
			}

			var isSuccess = false;
			List<double> uSolutions = null;
			List<double> vSolutions = null;

			var simplePlane1 = plane1.GetPlane();
			var simplePlane2 = plane2.GetPlane();

			// FindRoots2D runs when several solutions are wanted or the surface is closed in U or
			// V. Otherwise one root is sought.
			if (solMax > 1 || Face.Geometry.IsClosed(EnumUVCoordinate.U) || Face.Geometry.IsClosed(EnumUVCoordinate.V))
			{
				isSuccess = IntersectHelper.FindRoots2D((uLocal, vLocal) => new Point2D(
						DiffSurfPlane(uLocal, vLocal, simplePlane1),
						DiffSurfPlane(uLocal, vLocal, simplePlane2)), UMin, UMax, VMin, VMax,
					toleranceInSurfacePlaneIntersections, out uSolutions, out vSolutions);
			}
			else
			{
				var success = IntersectHelper.FindRoot2D((uLocal, vLocal) => new Point2D(
						DiffSurfPlane(uLocal, vLocal, simplePlane1),
						DiffSurfPlane(uLocal, vLocal, simplePlane2)), UMin, UMax, VMin, VMax,
					toleranceInSurfacePlaneIntersections, out var uSol, out var vSol);
				if (success)
				{
					uSolutions = new List<double> {uSol};
					vSolutions = new List<double> {vSol};
				}

				isSuccess = success;
			}

			if (isSuccess)
			{
				for (var i = 0; i < uSolutions.Count; i++)
				{
					// u and v are set before the checks, so the out values hold the last solution
					// examined even if it was rejected.
					u = uSolutions[i];
					v = vSolutions[i];
					// With acceptSolutionsOnEdge false, a solution within Tolerance.Default of any
					// parameter bound is rejected.
					if (acceptSolutionsOnEdge ||
						(!(Math.Abs(u - UMin) < Tolerance.Default) &&
						 !(Math.Abs(u - UMax) < Tolerance.Default) &&
						 !(Math.Abs(v - VMin) < Tolerance.Default) &&
						 !(Math.Abs(v - VMax) < Tolerance.Default)))
					{
						//If c-shape surface as a solution we ignore...
						if (Face.Geometry is SurfaceTrimmedPatch trimmedPatch &&
							(!trimmedPatch.IsPointWithinTrimCurves(u, v, Tolerance.Intersect, out var parameterExistsInSpecifiedTrimmingCurve) ||
							 (!acceptSolutionsOnEdge & parameterExistsInSpecifiedTrimmingCurve)))
						{
							continue;
						}
						var point3D = Face.Geometry.GetPoint3D(u, v);
						if (!plane1.IsPointWithinBoundary(point3D, tolerancePlaneBoundaryCheck) ||
							!plane2.IsPointWithinBoundary(point3D, tolerancePlaneBoundaryCheck))
						{
							continue;
						}

						var iP = new CurvePoint(point3D);
						iP.SurfaceNormalIn = (Vector3DS)Face.Geometry.GetNormal(u, v, false);
						iP.SurfaceNormalOut = iP.SurfaceNormalIn;
						// check if point is redundant
						pointsTotal.AddIfValueNotExisting(iP);
					}
				}
			}

			return pointsTotal;
		}

		/// <summary>
		/// Returns false if any of the point or curves is null. True requires the point to be near
		/// both curves, curve 1 checked first.
		/// </summary>
		internal static bool EntryIntersectionPointIsCloseEnoughToCurves(CurvePoint intPoint, Curve intersectingCurve1, Curve intersectingCurve2, FaceIntersectEntry entry1, FaceIntersectEntry entry2)
		{
			if (intPoint == null || intersectingCurve1 == null || intersectingCurve2 == null)
			{
				return false;
			}
			// The limit is compared with a squared distance. With Snap = 0.01, two
			// piecewise-straight curves need a squared distance below 0.0002; otherwise it must be
			// below 0.02.
			var dist1 = intersectingCurve1.IsPiecewiseStraight() && intersectingCurve2.IsPiecewiseStraight() ? 2 * Tolerance.SnapSquared : 2 * Tolerance.Snap;
			
			var nearestPoint = intersectingCurve1.NearestPointOnCurve(intPoint.Point3D, Tolerance.Snap, out _);

			// When an entry is given, the nearest point must also lie between that entry's start
			// and end on the curve. This is checked before the distance.
			if (entry1 != null && !intersectingCurve1.IsCurvePointOnCurve(new CurvePoint(nearestPoint) , entry1.StartPoint.Point, entry1.EndPoint.Point))
			{
				return false;
			}

			if (intPoint.DistanceToSquared(nearestPoint) < dist1)
			{
				var nearestPoint2 = intersectingCurve2.NearestPointOnCurve(intPoint.Point3D, Tolerance.Snap, out _);
				if (entry2 != null && !intersectingCurve2.IsCurvePointOnCurve(new CurvePoint(nearestPoint2), entry2.StartPoint.Point, entry2.EndPoint.Point))
				{
					return false;
				}
				if (intPoint.DistanceToSquared(nearestPoint2) < dist1)
				{
					return true;
				}
			}

			return false;
		}

		#endregion
		

	}
}
