/*
 * Adds curves to a surface and rebuilds its topology. TryAddCurveAndSplit skips curves already
 * referenced by name, reuses existing curves lying along the new one by copying its seam names
 * onto them, and otherwise passes the curve to AddCurveAndPrepare. CreateSplitCurve builds plane
 * intersection curves through IntersectHelper when several combined surfaces exist, else through
 * IntersectPlane. PrepareAfterEvaluatingSplits removes replaced curve references, moves old edges
 * onto ordered split curves while recording replacement edges in a split-edge map, then splits or
 * updates faces. HandleNewSplitEdges then meshes edges, rebuilds face geometry in parallel and
 * renames edges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using GALDALOR.Commons.SurfaceGeometryJson;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// General surface
    /// </summary>
    public partial class Surface : ISurface
    {
        #region Add curve to plane

        /// <summary>
        /// Add intersection curve to surface. The curve is split into all other intersecting curves.
        /// If there is an existing curve representing a part of the intersection curve, we just use that and do not add a new curve
        /// </summary>
        /// <param name="curveToAdd">Curve to add</param>
        /// <param name="curveNamesMap">Mapping of original curve name to new curve names</param>
        /// <param name="cutCurveOutsideOfExistingSurface">If the intersection curve is longer than the existing surface, cut the intersection curve first.</param>
        /// <returns>True if success, false otherwise. Please notice that we cannot trust whether the function succeeded by looking at the return value. We have experienced that there are changes to the surface even if the return value is false. </returns>
        public bool TryAddCurveAndSplit(Curve curveToAdd, out Dictionary<string, List<string>> curveNamesMap,
            bool cutCurveOutsideOfExistingSurface = false, bool prepareSurface = true, bool allowCurveOutsideOfExistingSurface = true)
        {
            // The out map is created empty and nothing in this method fills it, so callers receive
            // an empty dictionary.
            curveNamesMap = new Dictionary<string, List<string>>();
            
            // Curve names act as identity: a curve whose name is already referenced is rejected
            // with false before the surface is touched.
            if (CurveReferences.Any(curve => curve.Curve.Name == curveToAdd.Name))
                return false;

            // When existing curves already run along the new curve and it does not cut into the
            // surface, their seam names are extended and the call reports success without adding
            // geometry.
            if (HandleExistingCurvesAlongCurve(curveToAdd)) 
                return true; // Do not want adding curve to fail when there are existing curves along this curve
            
            // Reached when no coinciding curve was reused, or when the curve partly overlaps the
            // boundary but still enters the interior.
            return AddCurveAndPrepare(curveToAdd, out _, prepareSurface, cutCurveOutsideOfExistingSurface, allowCurveOutsideOfExistingSurface);
        }

        /// <summary>
        /// Convenience overload that discards the flag telling whether the curve cuts into the
        /// surface along its boundary.
        /// </summary>
        public bool HandleExistingCurvesAlongCurve(Curve curveToAdd)
        {
            return HandleExistingCurvesAlongCurve(curveToAdd, out _);
        }

        public bool HandleExistingCurvesAlongCurve(Curve curveToAdd, out bool cutsIntoSurfaceAlongBoundary)
        {
            // Set first so every return path leaves the flag defined; it becomes true only when
            // coinciding curves exist and the curve still passes through the interior.
            cutsIntoSurfaceAlongBoundary = false;
            
            // Check if the intersection curve already exists. If so, we do not need to split surfaces, since they already are.
            var existingCurves = FindExistingCurvesAlongCurve(curveToAdd, out _, false);
            
            // With no coinciding curves the method returns false, so the caller adds the curve
            // normally.
            if (existingCurves.Any())
            {
                // We need to check whether the intersection curve actually cuts the surface, 
                // meaning that the intersection curve partly coincides with an existing curve (on the boundary of the surface).
                if (CurveCutsIntoSurface(curveToAdd))
                {
                    // Returning false makes TryAddCurveAndSplit fall through to
                    // AddCurveAndPrepare, because a curve that only partly overlaps the boundary
                    // must still split faces.
                    cutsIntoSurfaceAlongBoundary = true;
                    return false;
                }

                // Each coinciding curve inherits the seam names of the new curve instead of a new
                // curve being added.
                foreach (var existingCurve in existingCurves)
                {
                    existingCurve.Curve.SeamNames.AddRange(curveToAdd.SeamNames);
                }
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether a curve enters the region bounded by the surface boundary: first by
        /// testing each curve point, then by testing the midpoint of each segment, which catches
        /// curves whose points all lie on the boundary while their segments cross the inside.
        /// </summary>
        private bool CurveCutsIntoSurface(Curve curveToAdd)
        {
            // A null curve, or one without points, cannot cut anything.
            if (curveToAdd?.CurvePoints == null || curveToAdd.CurvePoints.Count == 0)
                return false;
            
            // The loop is made of the boundary curves plus curves built from the edges reported by
            // GetBoundary, so parts of the boundary without a curve still close the loop.
            GetBoundary(out var existingCurves, out var edges);
            existingCurves.AddRange(edges.Select(e => e.CreateCurveFromEdge()));
            // Without any boundary there is no loop to be inside of, so the answer is false.
            if (existingCurves.Count == 0)
                return false;

            //check if any CurvePoint is within the existing surface
            foreach (var curvePoint in curveToAdd.CurvePoints)
            {
                // A single interior point is enough; the test returns on the first hit.
                if (IsPointWithinCurveLoop(curvePoint.Point3D, existingCurves))
                {
                    return true;
                }
            }

            //if the first and last CurvePoint are on the surfaces boundary. Check if a point in the middle of a segment is within the existing curve.
            foreach (var curveSegment in curveToAdd.Segments)
            {
                // Segments without a spline, or with parameter length within Tolerance.Snap, are
                // skipped; their midpoint would sit on end points already tested.
                if (curveSegment.Spline3D != null && !(curveSegment.TLength <= Tolerance.Snap))
                {
                    // The midpoint is taken at half the parameter length, e.g. TLength 2.0 gives t
                    // = 1.0.
                    Point3D midPoint = curveSegment.GetPointProjected(curveSegment.TLength * 0.5);
                    if (IsPointWithinCurveLoop(midPoint, existingCurves))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Add multiple intersecting curves to surface. The curves are split into all other intersecting curves.
        /// If some curves are already added to the surface they are not added again
        /// </summary>
        /// <param name="curvesToAdd">Curves to add</param>
        public void TryAddCurveAndSplit(IEnumerable<Curve> curvesToAdd)
        {
            // Batch variant: curves already referenced by name or already lying along existing
            // curves are filtered out and the rest go to AddCurvesAndPrepare in one call. Unlike
            // the single-curve overload, coinciding curves get no seam names copied and no
            // cut-into-surface check is made.
            List<Curve> newCurvesToAdd = new List<Curve>();
            foreach (Curve curveToAdd in curvesToAdd)
            {
                if (CurveReferences.Any(curve => curve.Curve.Name == curveToAdd.Name))
                    continue;
                // Uses the same existing-curve search and flag as HandleExistingCurvesAlongCurve,
                // so both paths detect coinciding curves alike.
                var alreadyExist = FindExistingCurvesAlongCurve(curveToAdd, out _, false).Any();
                if (!alreadyExist)
                    newCurvesToAdd.Add(curveToAdd);
            }

            AddCurvesAndPrepare(newCurvesToAdd);
        }

        #endregion

        #region Create split curves

        /// <summary>
        /// Cut intersection curve with other surface
        /// </summary>
        /// <param name="baseName">Base name for the new curve</param>
        /// <param name="plane">Plane to intersect surface with</param>
        /// <returns>Cutting intersect curve</returns>
        public virtual ListListFaceIntersectEntry CreateSplitCurve(string baseName, PlaneObject plane, EnumSortCriterion sortCurvePointsBy)
        {
            // The cast to PlaneObject selects the plane-bounded overload; a bare null would be
            // ambiguous between the PlaneObject and Curve overloads.
            return CreateSplitCurve(baseName, plane, (PlaneObject)null, null, new SurfaceIntersectionOptions() { SortBy = sortCurvePointsBy });
        }
        
        /// <summary>
        /// Cut intersection curve with other surface
        /// </summary>
        /// <param name="baseName">Base name for the new curve</param>
        /// <param name="plane">Plane to intersect surface with</param>
        /// <returns>Cutting intersect curve</returns>
        public virtual ListListFaceIntersectEntry CreateSplitCurve(string baseName, PlaneObject plane, Curve startCurve, Curve endCurve, SurfaceIntersectionOptions options)
        {
            ListListFaceIntersectEntry entryListList = null;
        
            // With more than one combined surface, the plane is intersected with each produced
            // surface through IntersectHelper using its default number of internal intersection
            // points; otherwise this surface intersects the plane itself.
            if (SurfacesToCombine.Count > 1)
            {
                IntersectHelper.IntersectPlaneSurfaces(baseName, plane, SurfacesToCombine.Select(x => x.ProducedSurface).ToList(), options.SortBy,startCurve, endCurve, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, out entryListList);
            }
            else
            {
                // Zero or one combined surface: this surface's own IntersectPlane is used, limited
                // by the start and end curves.
                entryListList = IntersectPlane(baseName, plane, startCurve, endCurve, options);
            }

            return entryListList;
        }

        /// <summary>
        /// Cut intersection curve with other surface
        /// </summary>
        /// <param name="baseName">Base name for the new curve</param>
        /// <param name="plane">Plane to intersect surface with</param>
        /// <param name="startPlane"></param>
        /// <param name="endPlane"></param>
        /// <param name="options"></param>
        /// <returns>Cutting intersect curve</returns>
        public virtual ListListFaceIntersectEntry CreateSplitCurve(string baseName, PlaneObject plane, PlaneObject startPlane, PlaneObject endPlane, SurfaceIntersectionOptions options)
        {
            ListListFaceIntersectEntry entryListList = null;

            // Same dispatch as the curve-bounded overload, but the intersection is limited by
            // start and end planes.
            if (SurfacesToCombine.Count > 1)
            {
                IntersectHelper.IntersectPlaneSurfaces(baseName, plane, SurfacesToCombine.Select(x => x.ProducedSurface).ToList(), options.SortBy, startPlane, endPlane, IntersectHelper.DefaultNumberOfInternalIntersectionPoints, out entryListList);
            }
            else
            {
                entryListList = IntersectPlane(baseName, plane, startPlane, endPlane, options);
            }

            return entryListList;
        }

        #endregion

        /// <summary>
        /// Evaluate split curves from surface cut (core plugin) and add all necessary data for generating all surface data
        /// </summary>
        /// <param name="entryListList"></param>
        /// <returns></returns>
        private List<Curve> EvaluateSplitAndPrepare(ListListFaceIntersectEntry entryListList)
        {
            // Only the curves of the intersection entries are evaluated; the added/removed record
            // from EvaluateSplit is discarded and the mesh is prepared after the split so it sees
            // the new topology.
            var curves = EvaluateSplit(entryListList.Select(e => e.Curve).ToList(), out _, null);
            PrepareSurfaceMesh();

            return curves;
        }

        /// <summary>
        /// Accepts a curve when each expected end point that is given matches some curve point
        /// within the snap tolerance, compared by squared distance; with neither given, any curve
        /// passes.
        /// </summary>
        private static bool IsIntersectionCurveValid(Point3D? expectedStart, Point3D? expectedEnd, Curve intCurve)
        {
            if (!expectedStart.HasValue && !expectedEnd.HasValue)
                return true;
            var startFound = false;
            var endFound = false;
            foreach (var curvePoint in intCurve.CurvePoints)
            {
                if (expectedStart.HasValue)
                {
                    if ((curvePoint.Point3D - expectedStart.Value).LengthSquared < Tolerance.SnapSquared)
                        startFound = true;
                }

                if (expectedEnd.HasValue)
                {
                    if ((curvePoint.Point3D - expectedEnd.Value).LengthSquared < Tolerance.SnapSquared)
                        endFound = true;
                }
            }

            // An expectation that was not given counts as met, e.g. expectedStart set and
            // expectedEnd null means only the start must be found.
            return (!expectedStart.HasValue || startFound) && (!expectedEnd.HasValue || endFound);
        }

        /// <summary>
        /// Wraps a curve as a one-element result, building its segments first when it has none so
        /// callers can use Segments directly.
        /// </summary>
        private static List<Curve> ReturnEvaluatedSplitCurve(Curve curve)
        {
            if (curve.Segments.Count == 0)
            {
                curve.CreateCurveSegments();
            }

            return new List<Curve>(){curve};
        }

        
        /// <summary>
        /// Update geometries after evaluating split curves. We compute the new geometry for new newly created edges. 
        /// Faces are also updated based on how edges are handled while evaluating split.
        /// </summary>
        /// <param name="curvesListList"></param>
        /// <param name="splitOldFaces">Split new faces based on new split curves</param>
        public virtual void PrepareAfterEvaluatingSplits(List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesListList, bool splitOldFaces = true)
        {
            // Surfaces built from combined surfaces use a separate path and skip all
            // single-surface logic below.
            if (SurfacesToCombine.Count > 0)
            {
                PrepareAfterEvaluatingSplitsCombined(curvesListList, splitOldFaces);
                return;
            }

            // _faces need to be updated based on start and endpoints
            var newFacesFromIntersectionCurve = new HashSet<Face>();
            // Maps each replaced old edge to the new edges that replace it; faces are split or
            // updated from this map.
            var splitEdgesDict = new Dictionary<Edge, List<Edge>>();
            // Curve references whose edges changed; HandleNewSplitEdges remeshes and renames them.
            var oldCurvesToUpdate = new HashSet<CurveReference>();
            // Edges created on new intersection curves; they join the list of new edges to mesh.
            var edgesOnIntersectionCurve = new HashSet<Edge>();

            // Curve references removed in this pass whose edges still have to be mapped onto their
            // split curves.
            var oldCurvesToSplit = new HashSet<CurveReference>();

            // First pass removes every replaced curve reference before any mapping;
            // CreateNewAndMapOldEdges_AfterSplittingExistingCurve returns early for references
            // still on the surface, so this removal has to come first.
            foreach (var curveListList in curvesListList)
            {
                foreach (var removedCurve in curveListList.GetAllRemovedCurves())
                {
                    var removedCurveRef = CurveReferences.FirstOrDefault(c => c.Curve == removedCurve);
                    if (removedCurveRef != null)
                    {
                        RemoveCurve(removedCurveRef);
                        oldCurvesToSplit.Add(removedCurveRef);
                    }
                }
            }

           

            // A removed curve that is also some record's manipulated curve is remapped by that
            // record's own call below, so it is dropped here to keep its edges from being mapped
            // twice.
            foreach (var curveListList in curvesListList)
            {
                if (curveListList.ManipulatedCurve != null && oldCurvesToSplit.Any(c => c.Curve == curveListList.ManipulatedCurve.Curve))
                {
                    oldCurvesToSplit.Remove(oldCurvesToSplit.First(c =>
                        c.Curve == curveListList.ManipulatedCurve.Curve));
                }
            }
            
            // Second pass creates edges for the new split curves of each record.
            foreach (var curveListList in curvesListList)
            {
                //Split all the new curves
                List<Curve> newCurvesToAdd = curveListList.GetAllNewSplitCurves().Select(c => c.Item1).ToList();

                //Do not add curves that have been removed
                foreach (var curve in curveListList.GetAllRemovedCurves())
                {
                    // A curve listed both as new and as removed in the same record is not added.
                    if (newCurvesToAdd.Contains(curve))
                    {
                        newCurvesToAdd.Remove(curve);
                    }
                }

                // A record without a manipulated curve comes from adding an intersection curve;
                // otherwise an existing curve was split into the new ones.
                if (curveListList.ManipulatedCurve == null)
                {
                    //We are adding an intersect curve, handle new curves and map old edges to the new curves
                    CreateNewAndMapOldEdges_AfterAddingIntersectionCurves(newCurvesToAdd,
                        newFacesFromIntersectionCurve, splitEdgesDict, oldCurvesToUpdate, edgesOnIntersectionCurve);
                }
                else if (curveListList.ManipulatedCurve != null)
                {
                    CreateNewAndMapOldEdges_AfterSplittingExistingCurve(curveListList.ManipulatedCurve, 
                        newCurvesToAdd, newFacesFromIntersectionCurve, splitEdgesDict, oldCurvesToUpdate, edgesOnIntersectionCurve);
                }
            }


            // Map edges from old to new
            var splittedEdges = new Dictionary<Edge, List<Edge>>();
            // Third pass handles removed curves that were not the manipulated curve of any record.
            foreach (var curveListList in curvesListList)
            {
                foreach (var removedCurve in curveListList.GetAllRemovedCurves())
                {
                    var removedCurveRef = oldCurvesToSplit.FirstOrDefault(c => c.Curve == removedCurve);
                    if (removedCurveRef != null)
                    {
                        var newSplitCurves = curveListList.GetNewSplitCurvesFromRemovedCurve(removedCurve);
                        // No split curves were found for this removed curve under the record's
                        // current manipulated curve.
                        if (newSplitCurves.Count == 0)
                        {
                            // Only removed curves whose edges border faces need their edges
                            // mapped.
                            if (removedCurveRef.Edges.Any(e => e.NumberOfFaces > 0))
                            {
                                // The manipulated curve is swapped for the removed reference so
                                // the lookup finds split curves for it, then restored so the
                                // record is unchanged for later iterations.
                                var oldManipulatedCurveRef = curveListList.ManipulatedCurve;
                                curveListList.ManipulatedCurve = removedCurveRef;
                                var curvesToSplit = curveListList.GetNewSplitCurvesFromRemovedCurve(removedCurve);
                                curveListList.ManipulatedCurve = oldManipulatedCurveRef;

                                // Only map edges to new split edges
                                foreach (var edge in removedCurveRef.Edges)
                                {
                                    foreach (var newSplitCurve in curvesToSplit)
                                    {
                                        var splitCurveRef = CurveReferences.FirstOrDefault(c => c.Curve == newSplitCurve);
                                        if (splitCurveRef != null)
                                        {
                                            foreach (var splitEdge in splitCurveRef.Edges)
                                            {
                                                // Builds a reverse map from each new split edge to
                                                // the old edges it stands for, without duplicates;
                                                // it is consumed only when faces are updated rather
                                                // than split.
                                                if (!splittedEdges.ContainsKey(splitEdge))
                                                {
                                                    splittedEdges.Add(splitEdge, new List<Edge>());
                                                }

                                                if (!splittedEdges[splitEdge].Contains(edge))
                                                {
                                                    splittedEdges[splitEdge].Add(edge);
                                                }
                                            }
                                        }
                                    }
                                }

                                // The removed reference is emptied after mapping so its vertices
                                // and edges no longer point into the topology.
                                removedCurveRef.DeleteVertexReferences();
                                removedCurveRef.Edges.Clear();
                            }
                        }
                        else
                        {
                            // Split curves are known, so the old edges are moved onto them the
                            // same way as for a manipulated curve.
                            CreateNewAndMapOldEdges_AfterSplittingExistingCurve(removedCurveRef, newSplitCurves.ToList(),
                                newFacesFromIntersectionCurve, splitEdgesDict, oldCurvesToUpdate,
                                edgesOnIntersectionCurve);
                        }
                    }
                }   
            }

            var newSplittedEdges = new List<Edge>();
            // Collects every replacement edge, then every edge on an intersection curve, into one
            // duplicate-free list in first-seen order.
            foreach (var splitEdge in splitEdgesDict.Values.SelectMany(e => e).ToList()) 
                if (!newSplittedEdges.Contains(splitEdge)) 
                    newSplittedEdges.Add(splitEdge);

            foreach (var edge in edgesOnIntersectionCurve)
                if (! newSplittedEdges.Contains(edge))
                    newSplittedEdges.Add(edge);
            
            if (splitOldFaces)
            {
                // Splitting rebuilds the affected faces and reports old curves that must be split
                // again against the new faces.
                var newFaces = SplitFacesAfterEvaluatingSplit(newFacesFromIntersectionCurve, splitEdgesDict, edgesOnIntersectionCurve, out var oldCurvesToSplit1);
                
                HandleNewSplitEdges(oldCurvesToUpdate.ToList(), newSplittedEdges, newFaces);
                
                if (oldCurvesToSplit1.Any())
                {
                    // Those curves are removed and re-added through the batch TryAddCurveAndSplit,
                    // which skips any that now lie along existing curves.
                    foreach (var oldCurveRef in oldCurvesToSplit1)
                    {
                        RemoveCurve(oldCurveRef);
                    }

                    TryAddCurveAndSplit(oldCurvesToSplit1.Select(c => c.Curve));
                }
            }
            else
            {
                // Without splitting, faces only get their edges swapped, and only when both
                // affected faces and changed curves exist.
                if (newFacesFromIntersectionCurve.Count > 0 && oldCurvesToUpdate.Count > 0)
                {
                    UpdateFacesAfterEvaluatingSplit(newFacesFromIntersectionCurve, splitEdgesDict, splittedEdges);
                    
                    HandleNewSplitEdges(oldCurvesToUpdate.ToList(), newSplittedEdges, newFacesFromIntersectionCurve);
                }
            }
        }

        /// <summary>
        /// Finishes a split in a fixed order: the changed curves and new edges are meshed first,
        /// then each new face gets sorted edges and new geometry, and finally the edges of each
        /// changed curve are renamed.
        /// </summary>
        private void HandleNewSplitEdges(List<CurveReference> curvesToUpdate, List<Edge> newEdges, IEnumerable<Face> newFaces)
        {
            //Handle the old curves and create new edges
            PreComputeEdgeMesh(8, 8, curvesToUpdate, newEdges);

            //Create new uv-patch + geometry for newly created faces
            if (newFaces != null)
            {
                // Faces are processed in parallel; each iteration rewrites only that face's edge
                // list and geometry.
                Parallel.ForEach(newFaces, new SurfaceGeometryParallelOptions(), newFace =>
                {
                    // Faces that already carry a trimmed patch keep both their geometry and their
                    // edge order.
                    if (newFace.Geometry is SurfaceTrimmedPatch)
                        return;
                    //Do the edge sort - try to improve stability above 1e-6.  
                    var edgesSorted = newFace.GetEdgesSorted();
                    // The sorted edges replace the contents of the existing list instead of
                    // assigning a new one.
                    newFace.Edges.Clear();
                    newFace.Edges.AddRange(edgesSorted);


                    // When NURBS mapping is enabled the face first tries to take geometry from the
                    // NURBS patch it was split from; CreateGeometry(8, 8) runs only when mapping
                    // is off or that attempt fails.
                    if (!_prepareOptions.MapNurbsSurfaces || !newFace.TrySetGeometryWhenFaceIsAResultOfSplittingANurbsPatch())
                    {
                        newFace.CreateGeometry(8, 8);
                    }
                });
            }

            if (curvesToUpdate != null)
            {
                //Update all edge names, since the edge index can have changed
                foreach (var curveRef in curvesToUpdate)
                {
                    for (int index = 0; index < curveRef.Edges.Count; index++)
                    {
                        var edge = curveRef.Edges[index];
                        // Names follow the edge's position in the curve's list, e.g. the third
                        // edge of curve C becomes C.Edge2, so names change whenever edges are
                        // inserted or reordered.
                        edge.Name = curveRef.CurveName + ".Edge" + index;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the edges of a removed curve reference onto the curves it was split into. The new
        /// curves are ordered to follow the old one from its first point; each old edge is then
        /// matched against the current new curve, either reusing the whole edge or creating new
        /// edges for the part on it and recording them in splitEdgesDict. Afterwards edges are
        /// created on every new curve, replaced edges are detached and their faces are queued for
        /// splitting.
        /// </summary>
        private void CreateNewAndMapOldEdges_AfterSplittingExistingCurve(CurveReference oldCurveRef,
            List<Curve> curves, HashSet<Face> intersectionFaces, 
            Dictionary<Edge, List<Edge>> splitEdgesDict, HashSet<CurveReference> curvesToUpdate, HashSet<Edge> edgesOnIntersection)
        {
            // A reference still registered on the surface has not been removed, so nothing is
            // remapped.
            if (CurveReferences.Contains(oldCurveRef))
            {
                return;
            }
            // Order the new curves to be in the same direction as the old one. 
            Curve firstInOrderedList = null;
            var curvesCopy = curves.ToList();
            // The chain starts at the new curve that contains the old curve's first point within
            // Tolerance.Snap.
            for (var i = 0; i < curvesCopy.Count; i++)
            {
                var curve = curvesCopy[i];
                if (curve.IsCurvePointOnCurve(oldCurveRef.Curve.CurvePoints.First(), Tolerance.Snap))
                {
                    firstInOrderedList = curve;
                    curvesCopy.RemoveAt(i);
                    break;
                }
            }

            // If no new curve touches the old start the chain cannot be built and nothing is
            // remapped.
            if (firstInOrderedList == null)
                return;

            var orderedList = new List<Curve>() { firstInOrderedList };
            Curve prevCurve = firstInOrderedList; 
            // Each step appends a remaining curve connected at either end to the previous one; the
            // loop ends when all curves are chained or none connects. Example: old A to D split
            // into B-C, A-B and C-D is ordered A-B, B-C, C-D.
            while (orderedList.Count != curves.Count && prevCurve != null)
            {
                Curve nextCurve = null;
                for (int i = 0; i < curvesCopy.Count; i++)
                {
                    var curve = curvesCopy[i];
                    if (curve.IsConnectedToAtStartOrEnd(prevCurve))
                    {
                        curvesCopy.RemoveAt(i);
                        orderedList.Add(curve);
                        nextCurve = curve;
                        break;
                    }
                }

                prevCurve = nextCurve;
            }

            var newCurveRefsList = new List<CurveReference>();

            foreach (var curve in orderedList)
            {
                // Curves without a reference on the surface are skipped, so newCurveRefsList can
                // be shorter than orderedList.
                var curveRef = CurveReferences.FirstOrDefault(cr => cr.Curve == curve);
                if (curveRef != null)
                {
                    newCurveRefsList.Add(curveRef);
                    curvesToUpdate.Add(curveRef);
                }
            }

            // Index of the new curve being matched; it only moves forward, so old edges and new
            // curves are consumed in the same direction.
            int splitCurveIndex = 0;
            var numNewCurves = newCurveRefsList.Count;
            foreach (var edge in oldCurveRef.Edges) 
            {
                // Caps the checks per old edge at twice the new-curve count times the old edge
                // count, e.g. 3 new curves and 2 old edges allow 12; the loop also stops once all
                // new curves are used.
                var numCheckToDoOnNewCurves = (2*numNewCurves) * oldCurveRef.Edges.Count;
                for (int k = 0; k < numCheckToDoOnNewCurves && splitCurveIndex < numNewCurves; k++)
                {
                    var newCurveRef = newCurveRefsList[splitCurveIndex];

                    // Direction decides whether a reused edge is flipped and which end of the new
                    // curve is the far end for newly created edges.
                    var isNewCurveOppositeDirectionOfOldCurve = IsNewCurveOppositeDirectionOfOldCurve(newCurveRef.Curve, oldCurveRef.Curve);
                    var isEdgeStartOnNewCurve = newCurveRef.Curve.IsCurvePointOnCurve(edge.GetStartPoint(), Tolerance.Snap);
                    var isEdgeEndOnNewCurve = newCurveRef.Curve.IsCurvePointOnCurve(edge.GetEndPoint(), Tolerance.Snap);
                    // True when the edge ends at an end point of the new curve, meaning that curve
                    // is fully covered and matching moves to the next one.
                    var edgeEndsAtNewCurveStartOrEnd = newCurveRef.Curve.IsPointOnCurveStartOrEnd(edge.GetEndPoint(), Tolerance.Snap);

                    
                    // The whole old edge lies on the new curve, so the edge itself is reused:
                    // vertices are attached, it is flipped if needed and re-pointed to the new
                    // curve.
                    if (isEdgeStartOnNewCurve && isEdgeEndOnNewCurve)
                    {
                        newCurveRef.UpdateVertexReference(edge.GetStartPoint(), edge.Start);
                        newCurveRef.UpdateVertexReference(edge.GetEndPoint(), edge.End);
                        if (isNewCurveOppositeDirectionOfOldCurve)
                        {
                            FlipDirectionOfEdge(edge);
                        }
                        edge.CurveReference = newCurveRef;

                        if (!newCurveRef.Edges.Contains(edge)) // Do not add the new edge if it already exists!
                            newCurveRef.Edges.Add(edge);
                        if (edgeEndsAtNewCurveStartOrEnd)
                        {
                            splitCurveIndex++;
                        }

                        break; // Move on to next edge
                    }

                    //Is first point within curve
                    if (isEdgeStartOnNewCurve)
                    {
                        //  oldCurveRef  edge                                     oldCurveRef  edge                      
                        //   *---------*---------*                               *---------*---------*                      
                        // True     newCurve      False                        False    newCurve    True                       

                        newCurveRef.UpdateVertexReference(edge.GetStartPoint(), edge.Start);

                        // The vertex reference at the new curve's far end, relative to the old
                        // direction, is cleared; its previous reference becomes the other end of a
                        // new edge from the old edge's start.
                        var oldConnectedVertex = isNewCurveOppositeDirectionOfOldCurve
                            ? newCurveRef.UpdateVertexReference(newCurveRef.Curve.CurvePoints[0], null)
                            : newCurveRef.UpdateVertexReference(newCurveRef.Curve.CurvePoints.Last(), null);

                        // Without a vertex at that end no partial edge is built and matching stays
                        // on the same new curve.
                        if (oldConnectedVertex != null)
                        {
                            var newEdge = CreateEdge();
                            // The new edge follows the new curve's direction: from the old edge's
                            // start to the far vertex, reversed when the new curve runs opposite
                            // to the old one.
                            if (isNewCurveOppositeDirectionOfOldCurve)
                            {
                                newEdge.SetStart(oldConnectedVertex.Vertex, null);
                                newEdge.SetEnd(edge.Start, newCurveRef);
                            }
                            else
                            {
                                newEdge.SetStart(edge.Start, newCurveRef);
                                newEdge.SetEnd(oldConnectedVertex.Vertex, null);
                            }
                            newCurveRef.Edges.Add(newEdge);
                            newEdge.CurveReference = newCurveRef;

                            //Add to splitEdges dictionary
                            if (splitEdgesDict.TryGetValue(edge, out var splitEdges))
                                splitEdges.Add(newEdge);
                            else
                                splitEdgesDict.Add(edge, new List<Edge> { newEdge });

                            // This new curve is done; with no break, the same old edge is checked
                            // against the next new curve.
                            splitCurveIndex++;
                        }
                    }
                    else
                    {
                        //Is second point within curve
                        if (isEdgeEndOnNewCurve)
                        {
                            //  oldCurveRef  edge                                     oldCurveRef  edge                      
                            //   *---------*---------*                               *---------*---------*                      
                            // False    newCurve       True                             True    newCurve      False            

                            var oldConnectedVertex = isNewCurveOppositeDirectionOfOldCurve
                                ? newCurveRef.UpdateVertexReference(newCurveRef.Curve.CurvePoints.Last(), null)
                                : newCurveRef.UpdateVertexReference(newCurveRef.Curve.CurvePoints[0], null);
                            // The old edge's end vertex is attached to the matching point of the
                            // new curve, after the near end's reference was cleared.
                            newCurveRef.UpdateVertexReference(edge.GetEndPoint(), edge.End);

                            if (oldConnectedVertex != null)
                            {
                                var firstNewEdge = CreateEdge();
                                if (isNewCurveOppositeDirectionOfOldCurve)
                                {
                                    firstNewEdge.SetStart(edge.End, newCurveRef);
                                    firstNewEdge.SetEnd(oldConnectedVertex.Vertex, null);
                                }
                                else
                                {
                                    firstNewEdge.SetStart(oldConnectedVertex.Vertex, null);
                                    firstNewEdge.SetEnd(edge.End, newCurveRef);
                                }
                                newCurveRef.Edges.Add(firstNewEdge);
                                firstNewEdge.CurveReference = newCurveRef;

                                //Add to splitEdges dictionary
                                if (splitEdgesDict.TryGetValue(edge, out var splitEdges))
                                    splitEdges.Add(firstNewEdge);
                                else
                                    splitEdgesDict.Add(edge, new List<Edge> { firstNewEdge });
                            }



                            // The curve is advanced only when the edge ends at one of its end
                            // points; the break moves on to the next old edge either way.
                            if (edgeEndsAtNewCurveStartOrEnd)
                            {
                                splitCurveIndex++;
                            }

                            break; // Move on to next edge
                        }
                        else
                        {
                            //Neither start nor end point within curve
                            var startVertex = newCurveRef.UpdateVertexReference(newCurveRef.Curve.CurvePoints.First(), null);
                            // Neither end of the old edge lies on this new curve, so the curve
                            // sits inside the edge; both its end references are cleared and their
                            // previous vertices are used below.
                            var endVertex = newCurveRef.UpdateVertexReference(newCurveRef.Curve.CurvePoints.Last(), null);

                            // Edges already on the new curve become replacements for this old
                            // edge; otherwise one edge spanning the curve's end vertices is
                            // created.
                            if (newCurveRef.Edges.Any())
                            {
                                if (!splitEdgesDict.ContainsKey(edge))
                                {
                                    splitEdgesDict.Add(edge, new List<Edge>());
                                }
                                splitEdgesDict[edge].AddRange(newCurveRef.Edges);
                            }
                            else
                            {
                                var newEdge = CreateEdge();
                                if (isNewCurveOppositeDirectionOfOldCurve)
                                {
                                    newEdge.SetStart(endVertex.Vertex, null);
                                    newEdge.SetEnd(startVertex.Vertex, null);
                                }
                                else
                                {
                                    newEdge.SetStart(startVertex.Vertex, null);
                                    newEdge.SetEnd(endVertex.Vertex, null);
                                }
                                newCurveRef.Edges.Add(newEdge);
                                newEdge.CurveReference = newCurveRef;
                                //Add to splitEdges dictionary
                                if (splitEdgesDict.TryGetValue(edge, out var splitEdges))
                                    splitEdges.Add(newEdge);
                                else
                                    splitEdgesDict.Add(edge, new List<Edge> { newEdge });
                            }
                        }

                        // The interior new curve is used up, so matching moves to the next curve
                        // for the same old edge.
                        splitCurveIndex++;
                    }
                }
            }

            //Set curve on new intersection curve
            foreach (var curve in curves)
            {
                // Edges are created on every new curve, including those that received edges above.
                CreateEdgesOnNewIntersectionCurve(curve, intersectionFaces, splitEdgesDict, curvesToUpdate, edgesOnIntersection);
            }

            // Delete old edges and related references
            foreach (var edge in splitEdgesDict.Keys)
            {
                // Handle faces connected to old edges
                foreach (var face in edge.Faces)
                {
                    // Faces bordering any replaced edge join the set of faces to split or update.
                    intersectionFaces.Add(face);
                }

                // Remove edge from surface
                Edges.Remove(edge);
                // Remove pointer to edge from connected vertices
                edge.Start.RemoveEdge(edge);
                // Each replaced edge is removed from the surface and from both end vertices.
                edge.End.RemoveEdge(edge);
            }

            // The old reference is emptied last, after all its edges have been read.
            oldCurveRef.DeleteVertexReferences();
            oldCurveRef.Edges.Clear();
        }


        /// <summary>
        /// Decides whether a new curve runs against the old one by locating end points of one curve
        /// on the other within Tolerance.Snap. If both new ends lie on the old curve, their
        /// positions along it are compared; if one does, the old start or end is looked up on the
        /// new curve; if neither does, both old ends are located on the new curve and their order
        /// compared. Curves with fewer than two points return false.
        /// </summary>
        private static bool IsNewCurveOppositeDirectionOfOldCurve(Curve newCurve, Curve oldCurve)
        {
            if (newCurve.CurvePoints.Count < 2 || oldCurve.CurvePoints.Count < 2)
                return false;

            var oldCurveStart = oldCurve.CurvePoints[0];
            var oldCurveEnd = oldCurve.CurvePoints[oldCurve.CurvePoints.Count-1];
            
            var newCurveStart = newCurve.CurvePoints[0];
            var newCurveEnd = newCurve.CurvePoints[newCurve.CurvePoints.Count-1];

            if (oldCurve.ICurvePointOnCurve(newCurveStart, out var oldTC1, out var i1, out var i2, Tolerance.Snap))
            {
                if (oldCurve.ICurvePointOnCurve(newCurveEnd, out var oldTC2, out var j1, out var j2, Tolerance.Snap))
                {
                    return !Curve.IsTIntervalInCurveDirection(i2, oldTC1, j2, oldTC2);
                }

                // The new start lies on the old curve away from the old start; the new curve is
                // taken as reversed when it contains the old start.
                if (oldCurveStart.DistanceToSquared(newCurveStart) > Tolerance.SnapSquared)
                {
                    return newCurve.ICurvePointOnCurve(oldCurveStart, out _, out _, out _, Tolerance.Snap);
                }

                if (oldCurveEnd.DistanceToSquared(newCurveStart) > Tolerance.SnapSquared)
                {
                    return !newCurve.ICurvePointOnCurve(oldCurveEnd, out _, out _, out _, Tolerance.Snap);
                }
                
            }
            else
            {
                // Only the new end lies on the old curve, so the checks mirror the branch above
                // using the new end.
                if (oldCurve.ICurvePointOnCurve(newCurveEnd, out _, out _, out _, Tolerance.Snap))
                {
                    if (oldCurveStart.DistanceToSquared(newCurveEnd) > Tolerance.SnapSquared)
                    {
                        return !newCurve.ICurvePointOnCurve(oldCurveStart, out _, out _, out _, Tolerance.Snap);
                    }

                    if (oldCurveEnd.DistanceToSquared(newCurveEnd) > Tolerance.SnapSquared)
                    {
                        return newCurve.ICurvePointOnCurve(oldCurveEnd, out _, out _, out _, Tolerance.Snap);
                    }
                    
                }
                else
                {
                    // Neither new end is on the old curve, so the new curve may span the whole old
                    // curve; both old ends are located on it and their order gives the direction.
                    if (newCurve.ICurvePointOnCurve(oldCurveStart, out var complexCurveT1, out _, out var complexCurveIndex1, Tolerance.Snap))
                    {
                        if (newCurve.ICurvePointOnCurve(oldCurveEnd, out var complexCurveT2, out _, out var complexCurveIndex2, Tolerance.Snap))
                        {
                            return !Curve.IsTIntervalInCurveDirection(complexCurveIndex1, complexCurveT1, complexCurveIndex2, complexCurveT2);
                        }
                    }
                }
            }

            // Any case not decided above counts as the same direction.
            return false;
        }

        private static void FlipDirectionOfEdge(Edge oldEdge)
        {
            oldEdge.FlipDirection();
        }

        /// <summary>
        /// Add everything necessary for new curve to be produced into surface
        /// </summary>
        /// <param name="curves"></param>
        /// <param name="intersectionFaces">Faces of intersection</param>
        /// <param name="splitEdgesDict"></param>
        private void CreateNewAndMapOldEdges_AfterAddingIntersectionCurves(List<Curve> curves,
            HashSet<Face> intersectionFaces, Dictionary<Edge, List<Edge>> splitEdgesDict, HashSet<CurveReference> curvesToUpdate, HashSet<Edge> edgesOnIntersection)
        {
            // No old curve is replaced in this case, so each new curve only gets edges created on
            // it while faces, split edges and curve references are collected into the shared sets.
            foreach (var curve in curves)
            {
                //Set curve on new intersection curve
                CreateEdgesOnNewIntersectionCurve(curve, intersectionFaces, splitEdgesDict, curvesToUpdate, edgesOnIntersection);
            }
        }
    }
}
