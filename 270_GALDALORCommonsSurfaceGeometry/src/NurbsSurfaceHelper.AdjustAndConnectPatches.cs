/*
 * Repairs and reconnects the trimmed NURBS patches held in _surface, and splits trim curves and
 * patches at parameter values in UV space. AdjustCurveShapeOnTrimCurves reshapes the trim curves
 * that the face-to-curve dictionary assigns to each trimmed patch. AdjustAndConnectPatches runs a
 * fixed cleanup sequence that collects patches to drop in _patchesToRemove, uses _facesAndCurves,
 * then resets it and sets it to null, and builds _tolerantSurfaceCopy before moving topology back
 * to _surface. The two static helpers edit a patch's UV trim curves and keep the matching 3D curve
 * references in the surface and in the faces-and-curves dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Extensions;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
	public partial class NurbsSurfaceHelper
	{
		/// <summary>
		/// Check each edge on the surface, and try to improve shape along where there are curves with more than two control points.
		/// If a curve is along the border of a NURBS surface, that is cubic or sharp, the resulting curve from generation will not be
		/// well-formed, as the angles set sets up to non-straight line segments from the correct vertex.
		/// </summary>
		/// <param name="facesAndCurvesToAdjust">A dictionary containing a set of Faces, and their corresponding list of border CurveReferences</param>
		public void AdjustCurveShapeOnTrimCurves(Dictionary<Face, List<CurveReference>> facesAndCurvesToAdjust)
		{
			// The options are built with a maximum degree of parallelism of 1. Faces missing from
			// the dictionary are skipped.
			Parallel.ForEach(_surface.Faces, new SurfaceGeometryParallelOptions(maxDegreeOfParallelism: 1),
				face =>
				{
					if (facesAndCurvesToAdjust.ContainsKey(face))
					{
						foreach (CurveReference curveRef in facesAndCurvesToAdjust[face])
						{
							// The pattern match skips faces whose geometry is not a
							// SurfaceTrimmedPatch. TrimCurveNeedsExtraPoints decides for each
							// curve whether it is reshaped.
							if (face.Geometry is SurfaceTrimmedPatch patch && TrimCurveNeedsExtraPoints(curveRef.Curve, face.Geometry as SurfaceTrimmedPatch))
								patch.AdjustCurveShapeOnTrimCurve(curveRef);
						}
					}
				});
		}

		/// <summary>
		/// Adjusts and cleans up the NURBS surfaces to make it usable
		/// <param name="removeDuplicates">Finds and removes duplicate trimmed patches of the surface.</param>
		/// </summary>
		public void AdjustAndConnectPatches(bool removeDuplicates)
		{
			// Duplicate patches are only recorded in _patchesToRemove here. The invalid-cleanup
			// step below adds to the same set.
			if (removeDuplicates)
			{
				_patchesToRemove.UnionWith(RemoveDuplicatePatches());
			}
			
			CleanupInvalidCurvesAndFaces(_facesAndCurves, out var removedPatches);
			_patchesToRemove.UnionWith(removedPatches);
			
			// Gaps are closed before vertex references are pruned and sorted, so the pruning works
			// on the closed curves.
			CloseCurveGapsInFaces(_facesAndCurves);
			
			foreach (var curveReference in _surface.CurveReferences)
			{
				curveReference.RemoveUnnecessaryVertexReferences(true, 10);
			}
			
			// Pruning vertex references can leave vertices with no references, so those vertices
			// are swept here.
			_surface.Vertices.RemoveUnreferencedVertices();
			
			// Vertex lists are sorted before CreateEdges runs, so edges are built from ordered
			// vertices.
			Parallel.ForEach(_surface.CurveReferences, new SurfaceGeometryParallelOptions(), cRef => cRef.SortVertexes(true));
			
			CreateEdges();

			// This is the first of two collapsed-face passes. It uses _toleranceSurfaceGaps, and a
			// later pass uses _repairNurbsTolerance. The geometry of each affected face goes into
			// the removal set.
			HandleCollapsedFaces(out List<Face> facesToChange, _toleranceSurfaceGaps);//smaller tolerance to remove just enough collapsed faces
			
			_patchesToRemove.UnionWith(facesToChange.Select(f => f.Geometry).OfType<SurfaceTrimmedPatch>());
			_surface.Vertices.RemoveUnreferencedVertices();
			
			// Curves on _surface are replaced at gap tolerance and chained before the second
			// collapsed-face pass sees them.
			ReplaceCurvesWithAnExistingAndMoreAccurateCurve(_surface, _toleranceSurfaceGaps);
			ChainAndCleanupEdgesAndVertices(_surface);
			HandleCollapsedFaces(out facesToChange, _repairNurbsTolerance);//Larger tolerance to remove visually negligible faces
			
			_patchesToRemove.UnionWith(facesToChange.Select(f => f.Geometry).OfType<SurfaceTrimmedPatch>());
			_surface.Vertices.RemoveUnreferencedVertices();
			_facesAndCurves = new Dictionary<Face, List<CurveReference>>();
			_tolerantSurfaceCopy = new Surface { Name = "tolerantSurfaceCopy" };

			CollectVertexCandidates();
			CollectConnectedEdgesCandidates();
			ReplaceCurvesWithAnExistingAndMoreAccurateCurve(_tolerantSurfaceCopy, _repairNurbsTolerance);
			_facesAndCurves = null;

			//After copying the edges of the surface, we can adjust the vertices and we need store changes in these collections
			var curvesToUpdate = new HashSet<CurveReference>();
			// AdjustVerticesAndCurves fills curvesToUpdate and the edge elements, and both are
			// applied together right after.
			AdjustVerticesAndCurves(_tolerantSurfaceCopy, curvesToUpdate, out var edgeElementsToUpdate, _repairNurbsTolerance);
			UpdateAdjustedCurvesAndEdges(curvesToUpdate, edgeElementsToUpdate);

			// Topology goes back from the tolerant copy to _surface, and is then chained again on
			// _surface.
			TransferTopologyFromCopiedSurface();
			ChainAndCleanupEdgesAndVertices(_surface);
			
			_surface.EdgeCleanup();
			CleanUpTVertices();

			// The snapshot is needed because RemoveCurve changes _surface.CurveReferences inside
			// the loop.
			foreach (var cRef in _surface.CurveReferences.ToList())
			{
				// Only curve references with no edges are removed. Each of their vertex references
				// is detached from the tolerant vertex when one exists, and from the plain vertex
				// otherwise.
				if (cRef != null && cRef.Edges.Count == 0)
				{
					// The snapshot allows VertexReferences.Remove to run while looping.
					foreach (var vReference in cRef.VertexReferences.ToList())
					{
						cRef.VertexReferences.Remove(vReference);

						if (vReference.Vertex.TolerantVertex != null)
						{
							vReference.Vertex.TolerantVertex.DeleteVertexReferenceNoCurveUpdate(vReference);
						}
						else
						{
							vReference.Vertex.DeleteVertexReferenceNoCurveUpdate(vReference);
						}
					}
					_surface.RemoveCurve(cRef);
				}
				// OnBoundary is reset on every curve reference that was visited, including the
				// ones just removed.
				cRef.OnBoundary = false;
			}
			// The final sweep drops vertices left without references by the removals above.
			_surface.Vertices.RemoveUnreferencedVertices();
		}

		/// <summary>
		/// Splits a patch's trim curves that meet the min or max bound of dirUV at an interior
		/// control point. It rebuilds the patch's trim list from the pieces and may add straight
		/// iso trim curves along the bounds. It then splits the matching 3D curves.
		/// </summary>
		private static void SplitTrimCurvesCrossingClosedSurface(EnumUVCoordinate dirUV, Surface surface,
			SurfaceTrimmedPatch surfacePatch, Dictionary<Face, List<CurveReference>> facesAndCurves)
		{
			// Maps each UV trim curve of the face to its 3D Curve. If two references share one UV
			// curve, the last one wins.
			Dictionary<CurveUV, Curve> trimCurvesLUT = new Dictionary<CurveUV, Curve>();
			if (facesAndCurves.ContainsKey(surfacePatch.Face))
			{
				foreach (CurveReference c in facesAndCurves[surfacePatch.Face])
				{
					if (c.Curve.NurbsCurveUV != null)
					{
						if (trimCurvesLUT.ContainsKey(c.Curve.NurbsCurveUV))
						{
							trimCurvesLUT[c.Curve.NurbsCurveUV] = c.Curve;
						}
						else
						{
							trimCurvesLUT.Add(c.Curve.NurbsCurveUV, c.Curve);
						}
					}
				}
			}
			
			// This working copy is edited while surfacePatch.TrimCurves is being enumerated. It
			// becomes the list of curves that were not split.
			var trimCurveList = surfacePatch.TrimCurves.ToList();
			Dictionary<CurveUV, List<Tuple<CurveUV, int>>> curvesSplit = new Dictionary<CurveUV, List<Tuple<CurveUV, int>>>();
			foreach (var trimCurve in surfacePatch.TrimCurves)
			{
				// Curves with two or fewer control points are never split.
				if ( trimCurve.CtrlPts.Count > 2)
				{
					// skipping becomes true when an interior control point lies within
					// Tolerance.Default of a bound. U compares X with UMin/UMax, and V compares Y
					// with VMin/VMax. Only curves where it is true go on to be split.
					bool skipping = false;
					// do not go through first and last point 
					for ( int i = 1; i < trimCurve.CtrlPts.Count-1; i++)
					{
						Point3DS p = trimCurve.CtrlPts[i];
						if ( dirUV == EnumUVCoordinate.U
							? Math.Abs(p.X - surfacePatch.UMax) < Tolerance.Default || 
							  Math.Abs(p.X - surfacePatch.UMin) < Tolerance.Default
							: Math.Abs(p.Y - surfacePatch.VMax) < Tolerance.Default || 
							  Math.Abs(p.Y - surfacePatch.VMin) < Tolerance.Default ) 
						{
							skipping = true;
							break;
						}
					}
					
					if ( !skipping)
						continue;

					// Intersection parameters with both bounds are gathered into one list.
					List<double> splitPositions = new List<double>();
					if (dirUV == EnumUVCoordinate.U)
					{
						trimCurve.IntersectU(surfacePatch.UMin, Tolerance.Default, out var iUMin);
						trimCurve.IntersectU(surfacePatch.UMax, Tolerance.Default, out var iUMax);
						splitPositions.AddRange(iUMin);
						splitPositions.AddRange(iUMax);
					}
					else
					{
						trimCurve.IntersectV(surfacePatch.VMin, Tolerance.Default, out var iVMin);
						trimCurve.IntersectV(surfacePatch.VMax, Tolerance.Default, out var iVMax);
						splitPositions.AddRange(iVMin);
						splitPositions.AddRange(iVMax);
					}
					//remove duplicates
					trimCurve.GetSpanT( out var tStart, out var tEnd);
					// Parameters at the curve's own start or end are dropped. The rest are sorted,
					// and any value within Tolerance.Default of its predecessor is removed, so t
					// and t+ε leave only t. The loop walks backwards so RemoveAt never shifts
					// entries it has not yet visited.
					splitPositions.RemoveAll(t => Math.Abs(t-tStart) < Tolerance.Default || Math.Abs(t-tEnd) < Tolerance.Default);
					splitPositions.Sort();
					for ( int i = splitPositions.Count-1; i > 0; i--)
					{
						if ( Math.Abs(splitPositions[i]-splitPositions[i-1]) < Tolerance.Default )
						{
							splitPositions.RemoveAt(i);
						}
					}
					if ( splitPositions.Count > 0 )
					{
						List<CurveUV> splitCurveList = trimCurve.SplitAtParameters(splitPositions);

						if (splitCurveList.Count > 0)
						{
							List<Tuple<CurveUV, int>> splitList = new List<Tuple<CurveUV, int>>();
							for ( int i = 0; i < splitCurveList.Count; i++)
							{
								splitCurveList[i].CurveType = EnumUVCurveType.IsUVConverted;
								// Every piece except the last gets flag 1, and the last gets -1,
								// so three pieces give 1, 1, -1. The flag is later used as a
								// control point index and as the test for a split point.
								int dir = i < splitCurveList.Count-1 ? 1 : -1;
								splitList.Add( new Tuple<CurveUV, int>(splitCurveList[i], dir));
							}

							// The original curve leaves the kept list, and its 3D reference, found
							// by UV identity, is removed from the surface and the face list.
							trimCurveList.Remove(trimCurve);
							curvesSplit.Add(trimCurve, splitList);
							if (surfacePatch.Face != null && facesAndCurves.ContainsKey(surfacePatch.Face))
							{
								CurveReference cRefToRemove = facesAndCurves[surfacePatch.Face].Find(c => ReferenceEquals(c.Curve.NurbsCurveUV, trimCurve));
								if (cRefToRemove != null)
								{
									surface.RemoveCurve(cRefToRemove);
									facesAndCurves[surfacePatch.Face].Remove(cRefToRemove);
								}
							}
						}
					}
				}
				
			} // foreach (var trimCurve in surfacePatch.TrimCurves)
			
			if (curvesSplit.Count > 0)
			{
				// The control points of all pieces, flattened to Z = 0, are passed to
				// HandleUVPointsOnClosedPatchEdges.
				List<List<Point3D>> splitPointsByProps = curvesSplit.Values.SelectMany(list => list)
					.Select(tup => tup.Item1.CtrlPts.Select(p => new Point3D(p.X, p.Y, 0)).ToList()).ToList();

				HandleUVPointsOnClosedPatchEdges( splitPointsByProps, surfacePatch);

				// The trim list is rebuilt with unsplit curves first, then the pieces in split
				// order.
				surfacePatch.TrimCurves.Clear();

				foreach (CurveUV c in trimCurveList)
				{
					surfacePatch.TrimCurves.Add(c);
				}

				foreach (var kvp in curvesSplit)
				{
					foreach (var tup in kvp.Value)
					{
						surfacePatch.TrimCurves.Add(tup.Item1);
					}
				}
				
				// find intersection points at Min and Max positions only
				var trimCurveSegmentMin = new CurveUV();
				var trimCurveSegmentMax = new CurveUV();
				// These lists collect bound-touching control points, each at least SnapSquared
				// (squared distance) away from points already kept. A point is taken only from a
				// piece that has exactly one control point on that bound.
				var pointsBetweenSegmentsMin = new List<Point3DS>();
				var pointsBetweenSegmentsMax = new List<Point3DS>();

				if ( dirUV == EnumUVCoordinate.U)
				{
					foreach (var kvp in curvesSplit)
					{
						foreach (var tup in kvp.Value)
						{
							List<Point3DS> minPoints = tup.Item1.CtrlPts.FindAll(p => Math.Abs(p.X - surfacePatch.UMin) < Tolerance.Default);
							if (minPoints.Count == 1)
							{
								if ( pointsBetweenSegmentsMin.All(p => p.DistanceToSquared(minPoints[0]) > Tolerance.SnapSquared))
									pointsBetweenSegmentsMin.Add( minPoints[0]);
							}

							List<Point3DS> maxPoints = tup.Item1.CtrlPts.FindAll(p => Math.Abs(p.X - surfacePatch.UMax) < Tolerance.Default);
							if (maxPoints.Count == 1)
							{
								if ( pointsBetweenSegmentsMax.All(p => p.DistanceToSquared(maxPoints[0]) > Tolerance.SnapSquared))
									pointsBetweenSegmentsMax.Add( maxPoints[0]);
							}
						}
					}
				}
				else
				{
					foreach (var kvp in curvesSplit)
					{
						foreach (var tup in kvp.Value)
						{
							List<Point3DS> minPoints = tup.Item1.CtrlPts.FindAll(p => Math.Abs(p.Y - surfacePatch.VMin) < Tolerance.Default);
							if (minPoints.Count == 1)
							{
								if ( pointsBetweenSegmentsMin.All(p => p.DistanceToSquared(minPoints[0]) > Tolerance.SnapSquared))
									pointsBetweenSegmentsMin.Add( minPoints[0]);
							}

							List<Point3DS> maxPoints = tup.Item1.CtrlPts.FindAll(p => Math.Abs(p.Y - surfacePatch.VMax) < Tolerance.Default);
							if (maxPoints.Count == 1)
							{
								if ( pointsBetweenSegmentsMax.All(p => p.DistanceToSquared(maxPoints[0]) > Tolerance.SnapSquared))
									pointsBetweenSegmentsMax.Add( maxPoints[0]);
							}
						}
					}
				}
				
				// Only exactly two points give a straight UV polyline and a two-point 3D curve.
				// Its Free-angle points and normals are evaluated on the patch. With any other
				// count, nothing is added for this bound.
				if ( pointsBetweenSegmentsMin.Count == 2)
				{
					trimCurveSegmentMin.CreateNurbsPolyline( pointsBetweenSegmentsMin.Select( a => (Point3D)a).ToArray());
					surfacePatch.TrimCurves.Add( trimCurveSegmentMin);

					Point3D eval0     = surfacePatch.GetPoint3D( pointsBetweenSegmentsMin[0].X, pointsBetweenSegmentsMin[0].Y);
					Vector3D eval0Nrml = surfacePatch.GetNormal( pointsBetweenSegmentsMin[0].X, pointsBetweenSegmentsMin[0].Y, false);
					Point3D eval1     = surfacePatch.GetPoint3D( pointsBetweenSegmentsMin[1].X, pointsBetweenSegmentsMin[1].Y);
					Vector3D eval1Nrml = surfacePatch.GetNormal( pointsBetweenSegmentsMin[1].X, pointsBetweenSegmentsMin[1].Y, false);

					CurvePoint cp0 = new CurvePoint(new Point3D(eval0.X, eval0.Y, eval0.Z))
					{
						AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free,
						SurfaceNormalIn = (Vector3DS)eval0Nrml, SurfaceNormalOut = (Vector3DS)eval0Nrml
					};
					CurvePoint cp1 = new CurvePoint(new Point3D(eval1.X, eval1.Y, eval1.Z))
					{
						AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free,
						SurfaceNormalIn = (Vector3DS)eval1Nrml, SurfaceNormalOut = (Vector3DS)eval1Nrml
					};
					// The name is made from the face name, the bound tag and the surface name.
					string nameProp = dirUV == EnumUVCoordinate.U ? "MinU" : "MinV";
					var minIsoCurveV = new Curve
					{
						Name = surfacePatch.Face.Name + "_IsoCurve" + nameProp + "_" + surface.Name,
						ProjectionPlane = EnumProjection.XYZ,
						CurvePlane = EnumProjection.XYZ, SplineType = EnumSplineType.Cubic, IncludeInGraphics = true,
						NurbsCurveUV = trimCurveSegmentMin
					};
					minIsoCurveV.CurvePoints.Add(cp0);
					minIsoCurveV.CurvePoints.Add(cp1);
					minIsoCurveV.CreateCurveSegments();
					// The new curve is added to the surface and the face list only when the face
					// has an entry in the dictionary.
					if ( facesAndCurves.TryGetValue( surfacePatch.Face, out List<CurveReference> addedCurvesMin))
					{
						addedCurvesMin.Add( surface.AddCurve(minIsoCurveV, true));
					}
				}
				
				// Same as the min bound, but for the points collected on UMax or VMax.
				if ( pointsBetweenSegmentsMax.Count == 2)
				{
					trimCurveSegmentMax.CreateNurbsPolyline( pointsBetweenSegmentsMax.Select( a => (Point3D)a).ToArray());
					surfacePatch.TrimCurves.Add( trimCurveSegmentMax);

					Point3D eval0     = surfacePatch.GetPoint3D( pointsBetweenSegmentsMax[0].X, pointsBetweenSegmentsMax[0].Y);
					Vector3D eval0Nrml = surfacePatch.GetNormal( pointsBetweenSegmentsMax[0].X, pointsBetweenSegmentsMax[0].Y, false);
					Point3D eval1     = surfacePatch.GetPoint3D( pointsBetweenSegmentsMax[1].X, pointsBetweenSegmentsMax[1].Y);
					Vector3D eval1Nrml = surfacePatch.GetNormal( pointsBetweenSegmentsMax[1].X, pointsBetweenSegmentsMax[1].Y, false);

					CurvePoint cp0 = new CurvePoint(new Point3D(eval0.X, eval0.Y, eval0.Z))
					{
						AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free,
						SurfaceNormalIn = (Vector3DS)eval0Nrml, SurfaceNormalOut = (Vector3DS)eval0Nrml
					};
					CurvePoint cp1 = new CurvePoint(new Point3D(eval1.X, eval1.Y, eval1.Z))
					{
						AngleInCode = EnumAngleCode.Free, AngleOutCode = EnumAngleCode.Free,
						SurfaceNormalIn = (Vector3DS)eval1Nrml, SurfaceNormalOut = (Vector3DS)eval1Nrml
					};
					string nameProp = dirUV == EnumUVCoordinate.U ? "MaxU" : "MaxV";
					var maxIsoCurveV = new Curve
					{
						Name = surfacePatch.Face.Name + "_IsoCurve" + nameProp + "_" + surface.Name,
						ProjectionPlane = EnumProjection.XYZ,
						CurvePlane = EnumProjection.XYZ, SplineType = EnumSplineType.Cubic, IncludeInGraphics = true,
						NurbsCurveUV = trimCurveSegmentMax
					};
					maxIsoCurveV.CurvePoints.Add(cp0);
					maxIsoCurveV.CurvePoints.Add(cp1);
					maxIsoCurveV.CreateCurveSegments();
					if ( facesAndCurves.TryGetValue( surfacePatch.Face, out List<CurveReference> addedCurvesMax))
					{
						addedCurvesMax.Add( surface.AddCurve(maxIsoCurveV, true));
					}
				}

				foreach (var kvp in curvesSplit)
				{
					// The 3D curve is null when the original UV curve had no entry in the lookup.
					Curve oldCurve = trimCurvesLUT.ContainsKey(kvp.Key) ? trimCurvesLUT[kvp.Key] : null;
					CurveUV oldTrimCurve = kvp.Key;
					
					var splitMinIsoValues = new List<Tuple<double, List<CurveUV>>>();
					// add points for possible split bounds position
					var minPos = dirUV == EnumUVCoordinate.U ? surfacePatch.UMin : surfacePatch.VMin;
					var maxPos = dirUV == EnumUVCoordinate.U ? surfacePatch.UMax : surfacePatch.VMax;
					int i = 0;
					foreach (var tup in kvp.Value)
					{
						if ( tup.Item2 > 0)
						{
							// A piece with a positive flag is never the last one, so numPts is 2
							// in every call here. Each call sees the piece and the piece that
							// follows it.
							int numPts = i >= kvp.Value.Count-1 ? 1 : 2;
							var trimSplitIsoList = kvp.Value.GetRange(i, numPts).Select(a => a.Item1).ToList();

							// The split uses the piece's control point at index Item2, which is 1.
							// oldTrimCurve is passed by ref, so later pieces of the same original
							// curve work on what the previous call left in it.
							if ( surfacePatch.SplitTrimCuve3DByUVPoint( oldCurve,
								    ref oldTrimCurve,
								    (Point3D)tup.Item1.CtrlPts[tup.Item2],
								    dirUV, 
								    minPos, 
								    trimCurvesLUT,
								    trimSplitIsoList,
								    splitMinIsoValues,
								    kvp.Key,
								    new List<CurveUV>(),
								    maxPos))
							{
								// After a successful split, each piece that has a 3D curve in the
								// lookup is added to the surface and the face list.
								foreach (var trm in trimSplitIsoList)
								{
									if (facesAndCurves.TryGetValue(surfacePatch.Face, out List<CurveReference> addedCurves) &&
									    trimCurvesLUT.TryGetValue(trm, out Curve curve))
									{
										var cRef = surface.AddCurve(curve, true);
										addedCurves.Add(cRef);
									}
								}
							}
						}
						i++;
					}
				}
			}
		}

		/// <summary>
		/// Splits the patch in turn at each parameter. Each successful split keeps the first piece
		/// and splits the second piece further. The result pairs each piece with its 3D curves.
		/// </summary>
		private static List<Tuple<SurfaceTrimmedPatch, List<Curve>>> SplitPatchAlongIsoValues(Surface surface, EnumUVCoordinate direction,
			SurfaceTrimmedPatch patchToSplit, double[] splitParameters, bool splitTrimCurves, Dictionary<Face, List<CurveReference>> facesAndCurves)
		{
			var result = new List<Tuple<SurfaceTrimmedPatch, List<Curve>>>();
			
			// An empty parameter array returns an empty list and leaves the patch untouched.
			if (splitParameters.Length < 1) return result;

			Dictionary<CurveUV, Curve> trimCurvesLut = new Dictionary<CurveUV, Curve>();
			if (facesAndCurves.ContainsKey(patchToSplit.Face))
			{
				foreach (CurveReference c in facesAndCurves[patchToSplit.Face])
				{
					if (c.Curve.NurbsCurveUV != null)
					{
						if (trimCurvesLut.ContainsKey(c.Curve.NurbsCurveUV))
						{
							trimCurvesLut[c.Curve.NurbsCurveUV] = c.Curve;
						}
						else
						{
							trimCurvesLut.Add(c.Curve.NurbsCurveUV, c.Curve);
						}
					}
				}
			}
			
			for (var i = 0; i < splitParameters.Length; i++)
			{
				//always save trimCurveList between each split, since they change at each split iteration
				var trimCurveList = patchToSplit.TrimCurves.ToList();
				
				// curvesInFace falls back to an empty list when the face is null or has no entry.
				var curvesInFace = patchToSplit.Face != null && facesAndCurves.TryGetValue( patchToSplit.Face, out List<CurveReference> curveList) ? curveList : new List<CurveReference>();

				if ( direction == EnumUVCoordinate.U)
				{
					// A patch shorter than Snap1D in this direction is not split. A parameter is
					// skipped if it lies within Snap1D × length of either bound, so a length of 2
					// gives a margin of 2·Snap1D.
					var patchLengthU = Math.Abs(patchToSplit.UMax - patchToSplit.UMin);
					if (patchLengthU < Tolerance.Snap1D) continue;//the patch is too small to split.
					
					var minSplitThreshold = Tolerance.Snap1D * patchLengthU;//minimum allowed length between a split value and the bounding box coordinates
					if (Math.Abs(splitParameters[i] - patchToSplit.UMin) < minSplitThreshold) continue;
					if (Math.Abs(splitParameters[i] - patchToSplit.UMax) < minSplitThreshold) continue;
				}
				else
				{
					var patchLengthV = Math.Abs(patchToSplit.VMax - patchToSplit.VMin);
					if (patchLengthV < Tolerance.Snap1D) continue; //the patch is too small to split.
					
					var minSplitThreshold = Tolerance.Snap1D * patchLengthV; //minimum allowed length between a split value and the bounding box coordinates
					if (Math.Abs(splitParameters[i] - patchToSplit.VMin) < minSplitThreshold) continue;
					if (Math.Abs(splitParameters[i] - patchToSplit.VMax) < minSplitThreshold) continue;
				}
				
				var splits = patchToSplit.Split(direction, splitParameters[i], trimCurvesLut, splitTrimCurves);
				
				// No pieces means no curves are removed for this parameter.
				if (splits.Count == 0) continue;
					
				// With splitTrimCurves, only trim curves that the split dropped from the patch
				// lose their 3D references. Without it, every curve of the face is removed from
				// the surface.
				if (splitTrimCurves)
				{
					foreach (var trimCurve in trimCurveList)
					{
						if (!patchToSplit.TrimCurves.Contains(trimCurve) && patchToSplit.Face != null && facesAndCurves.ContainsKey(patchToSplit.Face))
						{
							var cRefToRemove = facesAndCurves[patchToSplit.Face].Find(c => ReferenceEquals(c.Curve.NurbsCurveUV, trimCurve));
							if (cRefToRemove != null)
							{
								surface.RemoveCurve(cRefToRemove);
								facesAndCurves[patchToSplit.Face].Remove(cRefToRemove);
							}
						}
					}
				}
				else
				{
					foreach ( var c in curvesInFace)
					{
						surface.RemoveCurve(c);
					}
				}

				// A single piece counts as a failure and is only logged, and patchToSplit stays
				// the same.
				if (splits.Count == 1) //Split failed
				{
					if (direction == EnumUVCoordinate.U)
						LogService.Warning(Constants.LogServiceModellingCategory, $"Error splitting NURBS surface at discontinuity U value {splitParameters[i]}");
					else
						LogService.Warning(Constants.LogServiceModellingCategory, $"Error splitting NURBS surface at discontinuity V value {splitParameters[i]}");
				}
				else if (splits.Count > 1)
				{
					// The first piece is dropped only when splitTrimCurves is set and the piece
					// has no trim curves left.
					if ( !splitTrimCurves || splits[0].Item1.TrimCurves.Count > 0)
						result.Add( new Tuple<SurfaceTrimmedPatch, List<Curve>>( splits[0].Item1, splits[0].Item2));
					// The second piece becomes the input for the next parameter.
					patchToSplit = splits[1].Item1;
				}

				// At the last parameter, the final element of splits is added. After a failed
				// split, that element is the single piece returned.
				if (i == splitParameters.Length - 1) //is this the last discontinuity that needs to be split?
				{
					if (!splitTrimCurves || patchToSplit.TrimCurves.Count > 0)
					{
						if (splits.Count > 0)
						{
							result.Add( new Tuple<SurfaceTrimmedPatch, List<Curve>>( splits[^1].Item1, splits[^1].Item2));
						}
					}
				}
			}
			
			// This appends the remaining patch when it is not already in the result. For example,
			// with parameters 0.5 and a value inside the UMax margin, the second iteration skips,
			// and the piece left over from the first split would otherwise be lost.
			if ( result.Count > 0 && result.All( a => !ReferenceEquals(a.Item1, patchToSplit)))
			{
				if ( !splitTrimCurves || patchToSplit.TrimCurves.Count > 0)
				{
					List<Curve> curveRefs = new List<Curve>();
					// The 3D curves come from the lookup, and trim curves without an entry are
					// left out.
					foreach (var trimCurve in patchToSplit.TrimCurves)
					{
						if (trimCurvesLut.ContainsKey(trimCurve))
						{
							curveRefs.Add( trimCurvesLut[trimCurve]);
						}
					}
					result.Add( new Tuple<SurfaceTrimmedPatch, List<Curve>>( patchToSplit, curveRefs));
				}
			}

			return result;	
		}
	}
}
