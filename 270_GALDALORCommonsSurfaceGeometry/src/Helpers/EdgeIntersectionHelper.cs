/*
 * Finds where a set of face edges meets a plane, recording for each edge whether it lies in the
 * plane, runs along it around some point, or crosses it at points. Edges are first filtered by
 * whether any of their faces can reach the plane. Each kept edge then gets an empty entry in the
 * shared result before the per-edge work runs, optionally in parallel. Intersections are computed
 * against a copy of the plane without its boundary. Afterwards, callers can turn partially equal
 * points into ordinary intersection points with UpdateIntersectionInfoWithPartiallyEqualInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
	public class EdgeIntersectionHelper
	{
		private readonly Edge[] _edges;

		private readonly bool _intersectEntriesIfExisting;

		private readonly PlaneObject _plane;

		private readonly PlaneObject _unrestrictedPlane;

		private readonly BoundingBox _planeBoundingBox;

		private readonly bool _keepPartiallyEqualPoints;

		private readonly bool _enableParallel;

		private readonly double _edgeInPlaneTolerance = Tolerance.Snap;

		public EdgeIntersectionHelper(IEnumerable<Edge> edges, PlaneObject plane, bool intersectEntriesIfExisting, bool keepPartiallyEqualPoints = false, bool enableParallel = true)
		{
			// A null edge sequence becomes an empty array, so later steps simply find no edges.
			this._edges = ((edges != null) ? edges.ToArray() : null) ?? new Edge[0];
			this._plane = plane;
			if (plane != null)
			{
				// Intersections use this copy without BoundaryCurve, so points are found on the
				// infinite plane; with a null plane both fields stay null and no face passes
				// ShouldFaceBeIntersected.
				this._unrestrictedPlane = (plane.IsUnboundedPlane() ? plane : new PlaneObject(plane)
				{
					BoundaryCurve = null
				});

				this._planeBoundingBox = plane.GetBoundingBox();
			}

			this._intersectEntriesIfExisting = intersectEntriesIfExisting;
			this._enableParallel = enableParallel;
			this._keepPartiallyEqualPoints = keepPartiallyEqualPoints;
		}

		public EdgePlaneIntersectionInfo IntersectEdgesWithPlane()
		{
			EdgePlaneIntersectionInfo edgeIntersectionInfo = new EdgePlaneIntersectionInfo();
			// Entries for all candidate edges are added here, before the loop, so workers only
			// read the dictionary and each fills in its own edge's PlaneIntersectionInfo.
			List<Edge> edgesToTryIntersect = this.GetEdgesToTryIntersect(edgeIntersectionInfo);
			if (this._enableParallel)
			{
				Parallel.ForEach(edgesToTryIntersect, new SurfaceGeometryParallelOptions(), edge => this.IntersectEdge(edge, edgeIntersectionInfo));
			}
			else
			{
				foreach (Edge edge in edgesToTryIntersect)
				{
					this.IntersectEdge(edge, edgeIntersectionInfo);
				}
			}

			// Only edges whose entry reports HasActiveIntersection are marked.
			EdgeIntersectionHelper.MarkEdgesAsIntersected(edgesToTryIntersect, edgeIntersectionInfo);
			return edgeIntersectionInfo;
		}

		public void UpdateIntersectionInfoWithPartiallyEqualInfo(EdgePlaneIntersectionInfo edgeIntersectionInfo, List<Dictionary<Edge, List<OBBEBEX.One.Geometry.Point3D>>> partialEqualInfoGrossList)
		{
			// For edges present in the result, every point listed in the supplied dictionaries is
			// first removed from their partially equal points.
			foreach (Dictionary<Edge, List<OBBEBEX.One.Geometry.Point3D>> dictionary in partialEqualInfoGrossList)
			{
				foreach (KeyValuePair<Edge, List<OBBEBEX.One.Geometry.Point3D>> keyValuePair in dictionary)
				{
					if (edgeIntersectionInfo.ContainsKey(keyValuePair.Key))
					{
						foreach (OBBEBEX.One.Geometry.Point3D point in keyValuePair.Value)
						{
							if (edgeIntersectionInfo[keyValuePair.Key].PartiallyEqualPoints.Contains(point))
							{
								edgeIntersectionInfo[keyValuePair.Key].PartiallyEqualPoints.Remove(point);
							}
						}
					}
				}
			}

			// Each PartiallyEqual entry then copies its remaining partially equal points into
			// IntersectionPoints and becomes NotEqual; the partially equal list is cleared only
			// when it held exactly one point.
			foreach (KeyValuePair<Edge, PlaneIntersectionInfo> keyValuePair in edgeIntersectionInfo)
			{
				if (keyValuePair.Value.InPlane == EnumGeometryObjectComparisonResults.PartiallyEqual)
				{
					keyValuePair.Value.IntersectionPoints.AddRange(keyValuePair.Value.PartiallyEqualPoints);
					if (keyValuePair.Value.PartiallyEqualPoints.Count == 1)
					{
						keyValuePair.Value.PartiallyEqualPoints.Clear();
					}

					keyValuePair.Value.InPlane = EnumGeometryObjectComparisonResults.NotEqual;
				}
			}
		}

		private List<Edge> GetEdgesToTryIntersect(EdgePlaneIntersectionInfo edgeIntersectionInfo)
		{
			List<Edge> edgeList = new List<Edge>();
			Dictionary<Face, bool> faces = new Dictionary<Face, bool>();
			// Each distinct face is tested once and the answer cached, since several edges can
			// share a face.
			IEnumerable<Face> source = this._edges.SelectMany(e => e.Faces);
			foreach (Face key in source)
			{
				if (!faces.ContainsKey(key))
				{
					faces.Add(key, this.ShouldFaceBeIntersected(key));
				}
			}

			foreach (Edge edge in this._edges)
			{
				// An edge is a candidate if any of its faces passes; edges already in the result,
				// including repeats in the input, are skipped.
				if (edge.Faces.Any(f =>
				    {
					    bool flag;
					    return faces.TryGetValue(f, out flag) && flag;
				    }) && !edgeIntersectionInfo.ContainsKey(edge))
				{
					edgeIntersectionInfo.Add(edge, new PlaneIntersectionInfo());
					edgeList.Add(edge);
				}
			}

			return edgeList;
		}

		private static void MarkEdgesAsIntersected(IEnumerable<Edge> edgesToIntersect, EdgePlaneIntersectionInfo edgeIntersectionInfo)
		{
			edgeIntersectionInfo.MarkEdgesAsIntersected(edgesToIntersect.Where(e =>
			{
				PlaneIntersectionInfo intersectionInfo;
				return edgeIntersectionInfo.TryGetValue(e, out intersectionInfo) && intersectionInfo.HasActiveIntersection;
			}));
		}

		private bool ShouldFaceBeIntersected(Face face)
		{
			if (face == null || this._plane == null || this._unrestrictedPlane == null)
			{
				return false;
			}

			// An unbounded plane needs the face to cross it; a bounded plane only needs the
			// bounding boxes to overlap or touch, both with tolerance 1.
			return this._plane.IsUnboundedPlane() ? face.IsCrossingPlane(this._plane, 1d) : face.GetBoundingBox().IsOverlappingOrTouching(this._planeBoundingBox, 1d);
		}

		private void IntersectEdge(Edge edge, EdgePlaneIntersectionInfo edgeIntersectionInfo)
		{
			PlaneIntersectionInfo intersectionInfo;
			if (!edgeIntersectionInfo.TryGetValue(edge, out intersectionInfo))
			{
				return;
			}

			// An edge lying in the plane is marked Equal and gets no intersection points.
			if (this.CurveLocationPlaneIsInIntersectionPlane(edge) || edge.IsCompletelyInPlane(this._plane, new double?(this._edgeInPlaneTolerance)))
			{
				intersectionInfo.InPlane = EnumGeometryObjectComparisonResults.Equal;
			}
			else
			{
				// A null result leaves the entry as it was.
				List<OBBEBEX.One.Geometry.Point3D> source = edge.Intersect(this._unrestrictedPlane, this._intersectEntriesIfExisting);
				if (source == null)
				{
					return;
				}

				foreach (OBBEBEX.One.Geometry.Point3D point3D in source)
				{
					// A point where the edge runs along the plane makes the whole edge
					// PartiallyEqual and is kept only when requested; other points are ordinary
					// crossings.
					if (edge.IsInPlaneAroundPoint(this._unrestrictedPlane, point3D, true, new double?(this._edgeInPlaneTolerance)))
					{
						intersectionInfo.InPlane = EnumGeometryObjectComparisonResults.PartiallyEqual;
						if (this._keepPartiallyEqualPoints)
						{
							intersectionInfo.PartiallyEqualPoints.Add(point3D);
						}
					}
					else
					{
						intersectionInfo.IntersectionPoints.Add(point3D);
					}
				}
			}
		}

		private bool CurveLocationPlaneIsInIntersectionPlane(Edge edge)
		{
			// True only for curves whose projection plane is not XYZ, Plane or the default and
			// whose plane through the first projection point matches the unbounded plane; it reads
			// ProjectionPoints[0], so such curves need at least one point.
			return edge.CurveReference.Curve.ProjectionPlane != EnumProjection.XYZ 
			       && edge.CurveReference.Curve.ProjectionPlane != EnumProjection.Plane 
			       && edge.CurveReference.Curve.ProjectionPlane != default(EnumProjection) && Face.IsSamePlane
				       (edge.CurveReference.Curve.ProjectionPlane, edge.CurveReference.Curve.ProjectionPoints[0], this._unrestrictedPlane);
		}
	}
}
