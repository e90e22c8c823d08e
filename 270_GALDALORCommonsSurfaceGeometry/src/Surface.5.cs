/*
 * Computes bounding boxes and area for a surface and intersects it with other surfaces or with
 * planes. A surface-surface intersection is routed to a plane intersection when one side is an
 * unbounded PlaneObject with no faces and the other is not. Otherwise each planar face of this
 * surface becomes a cutting plane, and the other surface's faces are cut by it in nested parallel
 * loops. The resulting entries are grouped into a ListListFaceIntersectEntry and turned into
 * curves. The many IntersectPlane overloads fill in defaults or a SurfaceIntersectionOptions and
 * funnel into an IntersectPlane call with two out flags. Most overloads log exceptions and return
 * an empty result instead of throwing.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public partial class Surface : ISurface
    {
        /// <summary>
        /// A combined surface with more than one part forwards the whole curve list to each part's
        /// ProducedSurface and returns, so nothing is added to this surface itself. A single
        /// surface adds the curves one by one.
        /// </summary>
        private void AddCurvesAndPrepare(List<Curve> curves)
        {
            if (SurfacesToCombine.Count > 1)
            {
                {
                    foreach (var surface in SurfacesToCombine)
                    {
                        surface.ProducedSurface.AddCurvesAndPrepare(curves);
                    }
                }

                return;
            }

            // PrepareSurfaceMesh runs at most once for the whole batch, after the loop, and only
            // if at least one curve reported wasFound as false. If every curve was found, or the
            // list is empty, no mesh preparation happens here.
            var allWasFound = true;
            foreach (var curve in curves)
            {
                bool wasFound;
                AddCurveAndPrepare(curve, out wasFound, false, false, true);
                if (!wasFound)
                {
                    allWasFound = false;
                }
            }

            if (!allWasFound)
            {
                PrepareSurfaceMesh();
            }
        }
        /// <summary>
        /// Picks the source of the box in order: curve points when there are no edges but curve
        /// references exist, then NURBS control points when there are no edges and every face is a
        /// SurfaceTrimmedPatch, and otherwise the union of the edge boxes. All() is true on an
        /// empty face list, so a surface with no edges, curves or faces gets the reset box from the
        /// NURBS path.
        /// </summary>
        public virtual BoundingBox
            GetBoundingBox()
        {
            if (Edges.Count == 0 && CurveReferences.Count > 0)
            {
                return GetBoundingBoxFromCurves();
            }

            if (Edges.Count <= 0)
            {
                if (Faces.All(f => f.Geometry is SurfaceTrimmedPatch))
                {
                    return GetBoundingBoxFromNurbsFaces();
                }
            }

            // Reached with no edges only when some face is not a SurfaceTrimmedPatch; the loop
            // then runs zero times and the box is returned just as Reset left it.
            var boundingBox = new BoundingBox();
            boundingBox.Reset();

            foreach (var edge in Edges)
            {
                boundingBox.Update(edge.GetBoundingBox());
            }

            return boundingBox;
        }

        private BoundingBox
            GetBoundingBoxWhenNoFacesAreCreated()
        {
            // With no edges this gives the same result as GetBoundingBoxFromCurves; with edges it
            // delegates to the edge collection's own box, passing false.
            if (Edges.Count == 0)
            {
                var boundingBox = new BoundingBox();
                boundingBox.Reset();
                foreach (var curveReference in CurveReferences)
                {
                    if (curveReference.Curve.IncludeInGraphics)
                    {
                        foreach (var curveReferenceCurvePoint in curveReference.Curve.CurvePoints)
                        {
                            // Each curve point is added as a degenerate box whose minimum and
                            // maximum corners are the same point.
                            boundingBox.Update(curveReferenceCurvePoint.X, curveReferenceCurvePoint.Y, curveReferenceCurvePoint.Z,
                                curveReferenceCurvePoint.X, curveReferenceCurvePoint.Y, curveReferenceCurvePoint.Z);
                        }
                    }
                }
                return boundingBox;
            }

            return Edges.GetBoundingBox(false);
        }

        /// <summary>
        /// The box is grown from each patch's control points, not from points evaluated on the
        /// patch. Faces whose geometry is not a SurfaceTrimmedPatch give null from the cast and are
        /// skipped by the null-conditional call.
        /// </summary>
        private BoundingBox
            GetBoundingBoxFromNurbsFaces()
        {
            var boundingBox = new BoundingBox();
            boundingBox.Reset();

            foreach (var face in Faces)
            {
                var surfaceTrimmedPatch = face.Geometry as SurfaceTrimmedPatch;
                surfaceTrimmedPatch?.UpdateBoundingBoxWithControlPoints(boundingBox);
            }
            return boundingBox;
        }
        
        /// <summary>
        /// Only curves flagged IncludeInGraphics contribute; if none are flagged, the box stays in
        /// its reset state.
        /// </summary>
        private BoundingBox
            GetBoundingBoxFromCurves()
        {
            var boundingBox = new BoundingBox();
            boundingBox.Reset();
            foreach (var curveReference in CurveReferences)
            {
                if (curveReference.Curve.IncludeInGraphics)
                {
                    foreach (var curveReferenceCurvePoint in curveReference.Curve.CurvePoints)
                    {
                        boundingBox.Update(curveReferenceCurvePoint.X, curveReferenceCurvePoint.Y, curveReferenceCurvePoint.Z,
                            curveReferenceCurvePoint.X, curveReferenceCurvePoint.Y, curveReferenceCurvePoint.Z);
                    }
                }
            }
            return boundingBox;
        }

        /// <summary>
        /// Only vertices that touch at least one edge with faces count. A vertex with no edges is
        /// also skipped, because All() on an empty edge list is true.
        /// </summary>
        private BoundingBox
            GetBoundingBoxFromVertices()
        {
            var boundingBox = new BoundingBox();
            boundingBox.Reset();
            foreach (var v in Vertices)
            {
                if (v.Edges.All(e => e.NumberOfFaces <= 0))
                {
                    continue;
                }

                var p = v.Point;

                // Vertices without a point are ignored instead of failing.
                if (p != null)
                {
                    boundingBox.Update(p.X, p.Y, p.Z, p.X, p.Y, p.Z);
                }
            }
            return boundingBox;
        }

        /// <summary>
        /// Sums the area of every face that is non-null, has geometry and is not a cut-out face.
        /// With no faces, or only excluded ones, the result is 0.0.
        /// </summary>
        public double GetArea()
        {
            var area = 0.0;
            foreach (var face in Faces)
            {
                if (face?.Geometry != null && !face.IsCutOutFace)
                {
                    area += face.Geometry.GetArea();
                }
            }
            return area;
        }

        /// <summary>
        /// Compares every curve reference of this surface with every curve reference of
        /// intersectionSurface, using Tolerance.Snap for both tolerances. Each overlapping pair
        /// adds one copy of this surface's curve, so a curve that overlaps two curves of the other
        /// surface yields two entries.
        /// </summary>
        internal List<Curve> FindOverlappingCurves(Surface intersectionSurface)
        {
            var scurves = new List<Curve>();
            foreach (var curveRef1 in CurveReferences)
            {
                foreach (var curveRef2 in intersectionSurface.CurveReferences)
                {
                    Point3D p1;
                    Point3D p2;
                    bool meetsOnlyInEndPoints;
                    double totalLength;
                    if (curveRef1.Curve.IsOverlapping(curveRef2.Curve, Tolerance.Snap, Tolerance.Snap, out p1, out p2, out meetsOnlyInEndPoints, out totalLength))
                    {
                        // The copy is what gets trimmed and annotated, so the curve held by
                        // curveRef1 is left unchanged.
                        var curve = curveRef1.Curve.CreateCopy();
                        if (!meetsOnlyInEndPoints)
                        {
                            // For a real overlap the copy is cut down to the span from p1 to p2
                            // found by IsOverlapping.
                            curve.Trim(new CurvePoint(p1), new CurvePoint(p2));

                            foreach (var vertexRef1 in curveRef1.VertexReferences)
                            {
                                // Only vertex points from either curve that lie on the trimmed
                                // copy within Tolerance.Snap become intersection references.
                                // Points already present skip the on-curve test.
                                if (!curve.IntersectionReferences.ContainsValue(vertexRef1.Point) && curve.IsCurvePointOnCurve(vertexRef1.Point, Tolerance.Snap))
                                {
                                    curve.IntersectionReferences.AddIfValueNotExisting(vertexRef1.Point);
                                }
                            }

                            foreach (var vertexRef2 in curveRef2.VertexReferences)
                            {
                                if (!curve.IntersectionReferences.ContainsValue(vertexRef2.Point) && curve.IsCurvePointOnCurve(vertexRef2.Point, Tolerance.Snap))
                                {
                                    curve.IntersectionReferences.AddIfValueNotExisting(vertexRef2.Point);
                                }
                            }
                        }
                        else
                        {
                            // When the curves meet only at end points, the copy stays untrimmed
                            // and every vertex point of both curves is added, with no on-curve
                            // test.
                            foreach (var vertexRef1 in curveRef1.VertexReferences)
                            {
                                curve.IntersectionReferences.AddIfValueNotExisting(vertexRef1.Point);
                            }

                            foreach (var vertexRef2 in curveRef2.VertexReferences)
                            {
                                curve.IntersectionReferences.AddIfValueNotExisting(vertexRef2.Point);
                            }
                        }

                        scurves.Add(curve);
                    }
                }
            }

            return scurves;
        }

        /// <summary>
        /// Intersect facets of given surface with this surface and made necessary output
        /// </summary>
        /// <param name="curveBaseName">the base name of any created curves</param>
        /// <param name="intersectSurface">the surface to intersect</param>
        /// <param name="intersectEntriesIfExisting">true to perform LineIntersection on any existing edges, can improve results if surface
        /// shape has been modified since surface creation</param>
        /// <param name="nInternalPoints">number of internal points to use when testing for internal face points</param>
        /// <param name="splitOnOverlap">if true, split on any entries that overlap an edge</param>
        /// <returns>List of list of face intersect entries</returns>
        public ListListFaceIntersectEntry IntersectFacetSurfaceSurface(string curveBaseName,
            Surface intersectSurface,
            EnumSortCriterion sortBy,
            bool intersectEntriesIfExisting = false,
            int nInternalPoints = -1,
            bool splitOnOverlap = false
            )
        {
            // The default argument -1, or any negative value, selects the helper's default number
            // of internal points.
            if (nInternalPoints < 0)
            {
                nInternalPoints = IntersectHelper.DefaultNumberOfInternalIntersectionPoints;
            }

            PlaneObject planeObj;
            // Case one: the other surface is an unbounded plane with no faces, and this surface is
            // not, so this surface is cut by that plane. If both or neither are such planes,
            // neither branch applies and the facet path below runs.
            if ((this.IsIntersectionPlaneWithNoGeometry(intersectSurface, out planeObj)) &&
                !this.IsIntersectionPlaneWithNoGeometry(this, out _))
            {
                var options = new SurfaceIntersectionOptions
                {
                    NumberOfInternalFacePoints = nInternalPoints,
                    SplitOnOverlap = splitOnOverlap,
                    IntersectEntriesIfExisting = intersectEntriesIfExisting,
                    SortBy = sortBy
                };
                // Options built here become the plane overload's only settings; curveStart and
                // curveEnd are passed as null.
                return IntersectPlane(curveBaseName, planeObj, options);
            }

            PlaneObject planeObjNew;
            // Case two, mirrored: this surface is the faceless unbounded plane, so the other
            // surface is intersected with it and that surface's result is returned.
            if (this.IsIntersectionPlaneWithNoGeometry(this, out planeObjNew) && !this.IsIntersectionPlaneWithNoGeometry(intersectSurface, out _))
            {
                var options = new SurfaceIntersectionOptions
                {
                    NumberOfInternalFacePoints = nInternalPoints,
                    SplitOnOverlap = splitOnOverlap,
                    IntersectEntriesIfExisting = intersectEntriesIfExisting,
                    SortBy = sortBy
                };
                return intersectSurface.IntersectPlane(curveBaseName, planeObjNew, options);
            }

            // Facet-based path. SplitOnOverlap is set on the flat list before it is wrapped, so
            // the list-of-lists sees it while building.
            var list = IntersectFacetSurfaceSurface(intersectSurface, nInternalPoints, intersectEntriesIfExisting);
            list.SplitOnOverlap = splitOnOverlap;

            var newListList = new ListListFaceIntersectEntry(list, curveBaseName);
            // Entry lists and curves are built only when there are entries; an empty result still
            // carries curveBaseName.
            if (list.Count > 0)
            {
                newListList.BuildEntryLists(sortBy);
                newListList.BuildIntersectionCurves(sortBy);
            }

            return newListList;
        }

        /// <summary>
        /// Intersect facets of given surface with this surface and made necessary output
        /// </summary>
        /// <param name="intersectSurface">the surface to intersect</param>
        /// <param name="nInternalPoints">number of internal points to use when testing for internal face points</param>
        /// <param name="intersectEntriesIfExisting">true to perform LineIntersection on any existing edges, can improve results if surface
        /// shape has been modified since surface creation</param>
        /// <returns>List of list of face intersect entries</returns>
        private ListFaceIntersectEntry IntersectFacetSurfaceSurface(Surface intersectSurface, int nInternalPoints, bool intersectEntriesIfExisting)
        {
            // Swaps roles so that the PlaneObject is always this. The recursive call cannot swap
            // again, and the plane then supplies itself as the single cutting plane.
            if (intersectSurface is PlaneObject && !(this is PlaneObject))
            {
                return intersectSurface.IntersectFacetSurfaceSurface(this, nInternalPoints, intersectEntriesIfExisting);
            }
            // A surface without faces on either side has nothing to intersect, so an empty list is
            // returned.
            if (this.Faces.Count <= 0 || intersectSurface.Faces.Count <= 0)
            {
                return new ListFaceIntersectEntry();
            }

            // Coarse early exit: boxes that neither overlap nor touch within 1.0 cannot produce
            // intersections.
            if (!(this.BoundingBox.IsOverlappingOrTouching(intersectSurface.BoundingBox, 1.0)))
            {
                return new ListFaceIntersectEntry();
            }

            // One slot per face of this surface. Non-planar faces give a null plane and are
            // skipped in the loop, so only planar faces of this surface produce intersections on
            // this path.
            var intersectionPlanesOnThis = CreateIntersectionPlanesFromFaces();

            // Each parallel iteration writes only to its own list at index i, so no locking is
            // needed, and merging in index order keeps the output order tied to face order.
            var faceIntersections = intersectionPlanesOnThis.Select(f => new ListFaceIntersectEntry()).ToList();

            Parallel.For(0, intersectionPlanesOnThis.Length, new SurfaceGeometryParallelOptions(), (i, state) =>
            {
                var planeObj = intersectionPlanesOnThis[i];
                if (planeObj == null)
                {
                    return;
                }

                // Only edges of the other surface that belong to at least one face are tested
                // against this plane.
                var edgeIntersectionHelper = new EdgeIntersectionHelper(
                    intersectSurface.Edges.Where(e => e.NumberOfFaces > 0), 
                    planeObj, 
                    intersectEntriesIfExisting);

                var edgeIntersectionInfo = edgeIntersectionHelper.IntersectEdgesWithPlane();
                if (edgeIntersectionInfo.HasPartiallyInPlaneEdges())
                {
                    // We need to investigate the possibility of edges beeing partially in the intersection plane. 
                    // This can only oncurr for adjacent faces of a face adjacent to the intersection surface.
                    // We only compute the midpoint of each edge an perform point in plane intersections. This works well 
                    // since it can never be a corner edge and there is at least one face containing the whole edge.

                    var partialEqualInfoGrossList = intersectSurface.Faces.Select(f => new Dictionary<Edge, List<Point3D>>()).ToList();
                    // Each face has its own dictionary slot written only by iteration j. Faces
                    // that the filter rejects keep an empty dictionary.
                    Parallel.For(0, intersectSurface.Faces.Count, new SurfaceGeometryParallelOptions(), (j, state2) =>
                    {
                        var intersectFace = intersectSurface.Faces[j];
                        if (!edgeIntersectionInfo.ShouldFaceBeEvaluatedForPartiallyEqualEdges(intersectFace))
                        {
                            return;
                        }
                        var partialInfo = intersectFace.EvaluateBeforeIntersectPlane(false, nInternalPoints, planeObj, intersectEntriesIfExisting, true, edgeIntersectionInfo);

                        partialEqualInfoGrossList[j] = partialInfo;
                    });
                    // The partial-edge results must be merged into edgeIntersectionInfo here,
                    // before the pass below, because that pass passes the same info object to
                    // ShouldFaceBeIntersected and IntersectPlane.
                    edgeIntersectionHelper.UpdateIntersectionInfoWithPartiallyEqualInfo(edgeIntersectionInfo, partialEqualInfoGrossList);
                }
                // Again one list per face of the other surface, so the inner parallel loop needs
                // no shared writes.
                var intersectionsGrossList = intersectSurface.Faces.Select(f => new ListFaceIntersectEntry()).ToList();

                Parallel.For(0, intersectSurface.Faces.Count, new SurfaceGeometryParallelOptions(), (j, state2) =>
                {
                    var intersectFace = intersectSurface.Faces[j];
                    if (!edgeIntersectionInfo.ShouldFaceBeIntersected(intersectFace))
                    {
                        return;
                    }
                    var intersections = intersectFace.IntersectPlane(false, nInternalPoints, planeObj, intersectEntriesIfExisting, true, edgeIntersectionInfo);

                    intersectionsGrossList[j].AddRange(intersections);
                });

                // Flattening follows face index order, not the order in which the parallel
                // iterations finished.
                var intersectionsNetList = intersectionsGrossList.SelectMany(x => x);

                foreach (var intex in intersectionsNetList)
                {
                    // Intersections is only created, i.e. return something != null, if actual intersection occoured
                    if (intex.Face != null)
                    {
                        // Only this iteration writes to faceIntersections[i], so adding here is
                        // race-free.
                        faceIntersections[i].Add(intex);
                    }
                }

            });
            var list = new ListFaceIntersectEntry(null);
            // Lists are concatenated in plane index order; empty ones are skipped.
            foreach (var fx in faceIntersections)
            {
                if (fx.Count > 0)
                {
                    list.AddRange(fx);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns true only for a PlaneObject that is unbounded and has no faces. plane is set
        /// whenever the cast succeeds, even when the result is false, so callers should read it
        /// only on true.
        /// </summary>
        protected bool IsIntersectionPlaneWithNoGeometry(Surface intersectionSurface, out PlaneObject plane)
        {
            plane = intersectionSurface as PlaneObject;
            return plane != null
                   && plane.IsUnboundedPlane()
                   && !(plane.Faces.Count > 0);
        }

        /// <summary>
        /// A PlaneObject returns itself as the only plane and ignores boundingBox. Otherwise the
        /// array has one slot per face, in face order, and a slot is null when the face box misses
        /// the optional boundingBox (within Tolerance.Snap) or the face is not planar.
        /// </summary>
        public PlaneObject[] CreateIntersectionPlanesFromFaces(IBoundingBox boundingBox = null)
        {
            // ReSharper disable once UseMethodIsInstanceOfType
            if (this is PlaneObject planeObj)
            {
                return new[] { planeObj };
            }

            var count = this.Faces.Count;
            var intersectionPlanesOnThis = new PlaneObject[count];

            Parallel.For(0, count, new SurfaceGeometryParallelOptions(), (j, state) =>
            {
                // Each iteration writes only its own index j, so the shared array needs no
                // locking.
                if (boundingBox != null && !boundingBox.IsOverlappingOrTouching(this.Faces[j].BoundingBox, Tolerance.Snap))
                {
                    intersectionPlanesOnThis[j] = null;
                }
                else
                {
                    var intersectionPlane = GetIntersectionPlaneFromFaceIndex(j);
                    intersectionPlanesOnThis[j] = intersectionPlane;
                }
            });
            
            return intersectionPlanesOnThis;
        }

        /// <summary>
        /// Returns a plane built from face i only when that face is planar; any other face gives
        /// null. The face-count guard covers an empty face list.
        /// </summary>
        private PlaneObject GetIntersectionPlaneFromFaceIndex(int i)
        {
            if (this.Faces.Count <= 0)
            {
                return null;
            }

            var faceToExamine = this.Faces[i];
            if (faceToExamine.IsPlane)
            {
                return faceToExamine.CreatePlane(true);
            }
            return null;
        }

        /// <summary>
        /// Shortest entry of a chain: it passes no start or end planes and an Undefined sort. The
        /// chain then adds updateVertexReferences false, then computeSurfaceNormals true, and
        /// finally builds a SurfaceIntersectionOptions.
        /// </summary>
        public ListFaceIntersectEntry IntersectPlane(
            Curve scurve,
            PlaneObject planeObj,
            int nInternalPoints)
        {
            return IntersectPlane(scurve, planeObj, null, null, EnumSortCriterion.Undefined, nInternalPoints);
        }

        /// <summary>
        /// Like the overload above, but keeps the caller's start and end planes; the sort stays
        /// Undefined.
        /// </summary>
        public ListFaceIntersectEntry IntersectPlane(Curve scurve,
            PlaneObject planeObj,
            PlaneObject planeObjStart,
            PlaneObject planeObjEnd,
            int nInternalPoints)
        {
            return IntersectPlane(scurve, planeObj, planeObjStart, planeObjEnd, EnumSortCriterion.Undefined, nInternalPoints);
        }

        public ListFaceIntersectEntry IntersectPlane(Curve scurve,
            PlaneObject planeObj,
            PlaneObject planeObjStart,
            PlaneObject planeObjEnd,
            EnumSortCriterion sortBy,
            int nInternalPoints)
        {
            return IntersectPlane(scurve, planeObj, planeObjStart, planeObjEnd, sortBy, false, nInternalPoints);
        }

        /// <summary>
        /// Only sortBy, computeSurfaceNormals and nInternalPoints go into the options.
        /// intersectEntriesIfExisting is passed only to curve building, and the start and end
        /// planes bound the built curves.
        /// </summary>
        public ListListFaceIntersectEntry IntersectPlane(
            string curveBaseName,
            PlaneObject planeObj,
            PlaneObject planeObjStart,
            PlaneObject planeObjEnd,
            EnumSortCriterion sortBy,
            bool updateVertexReferences,
            bool computeSurfaceNormals,
            int nInternalPoints,
            bool intersectEntriesIfExisting)
        {
            try
            {
                var options = new SurfaceIntersectionOptions
                {
                    SortBy = sortBy,
                    ComputeSurfaceNormals = computeSurfaceNormals,
                    NumberOfInternalFacePoints = nInternalPoints
                };
                // The first out flag, which reports whether some edges lie in the plane, is
                // forwarded to curve building; the second flag is discarded.
                var list = IntersectPlane(null, planeObj, options, out var someEdgesAreInPlane, out _);
                var newListList = new ListListFaceIntersectEntry(list, curveBaseName);
                // With no entries the wrapped empty list is returned without building entry lists
                // or curves.
                if (list.Count <= 0)
                {
                    return newListList;
                }

                newListList.BuildEntryLists(sortBy);
                newListList.BuildIntersectionCurves(
                                                    planeObj, 
                                                    planeObjStart, 
                                                    planeObjEnd, 
                                                    sortBy, 
                                                    someEdgesAreInPlane,
                                                    intersectEntriesIfExisting,
                                                    options.ReturnExistingCurvesIfPossible);
                return newListList;
            }
            catch (Exception e)
            {
                // Any exception is logged with the method name and turned into an empty result
                // that keeps curveBaseName, so callers do not see the throw.
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), e);
                return new ListListFaceIntersectEntry(new ListFaceIntersectEntry(), curveBaseName);
            }
        }

        public ListListFaceIntersectEntry IntersectPlane(
            string curveBaseName,
            PlaneObject planeObj,
            PlaneObject planeObjStart,
            PlaneObject planeObjEnd,
            EnumSortCriterion sortBy,
            bool updateVertexReferences,
            int nInternalPoints)
        {
            // Fills in computeSurfaceNormals as true and intersectEntriesIfExisting as false.
            return this.IntersectPlane(curveBaseName, planeObj, planeObjStart, planeObjEnd, sortBy, updateVertexReferences, true, nInternalPoints, false);
        }
        
        /// <summary>
        /// IntersectPlane needs "updateVertexReferences) which has no use for us
        /// by creating this overload we avoid changes in this interface and all its inherited interfaces
        /// </summary>
        /// <param name="curveBaseName"></param>
        /// <param name="planeObj"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public ListListFaceIntersectEntry IntersectPlane(
            string curveBaseName,
            PlaneObject planeObj,
            SurfaceIntersectionOptions options)
        {
            // Named arguments are needed: a bare null would match both the Curve-typed and the
            // PlaneObject-typed start and end overloads, and the names curveStart and curveEnd
            // select the Curve one.
            return IntersectPlane(curveBaseName, planeObj, curveStart: null, curveEnd: null, options: options);
        }

        /// <summary>
        /// IntersectPlane needs "updateVertexReferences) which has no use for us
        /// by creating this overload we avoid changes in this interface and all its inherited interfaces
        /// </summary>
        /// <param name="curveBaseName"></param>
        /// <param name="planeObj"></param>
        /// <param name="options"></param>
        /// <param name="hasPartiallyInPlaneEdges"></param>
        /// <returns></returns>
        public ListListFaceIntersectEntry IntersectPlane(
            string curveBaseName,
            PlaneObject planeObj,
            SurfaceIntersectionOptions options,
            out bool hasPartiallyInPlaneEdges)
        {
            // The names plus the out argument select the Curve-bounded overload that also reports
            // partially in-plane edges.
            return this.IntersectPlane(curveBaseName, planeObj, curveStart: null, curveEnd: null, options: options, hasPartiallyInPlaneEdges: out hasPartiallyInPlaneEdges);
        }

        public ListListFaceIntersectEntry IntersectPlane(
            string curveBaseName,
            PlaneObject planeObj,
            Curve curveStart,
            Curve curveEnd,
            SurfaceIntersectionOptions options)
        {
            try
            {
                // A null options is replaced by a default instance, so the property reads below
                // are safe.
                if (options == null)
                    options = new SurfaceIntersectionOptions();

                var list = this.IntersectPlane(null, planeObj, options, out var someEdgesAreInPlane, out _);
                list.SplitOnOverlap = options.SplitOnOverlap;

                var newListList = new ListListFaceIntersectEntry(list, curveBaseName);
                if (list.Count <= 0)
                {
                    return newListList;
                }
                newListList.BuildEntryLists(options.SortBy);
                // The curves are bounded by curveStart and curveEnd; false is passed literally in
                // the slot the plane-bounded overload fills with intersectEntriesIfExisting.
                newListList.BuildIntersectionCurves(planeObj, curveStart, curveEnd, options.SortBy, someEdgesAreInPlane,  false, options.ReturnExistingCurvesIfPossible);

                return newListList;
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), e);
                return new ListListFaceIntersectEntry(new ListFaceIntersectEntry(), curveBaseName);
            }

        }

        public ListListFaceIntersectEntry IntersectPlane(
            string curveBaseName,
            PlaneObject planeObj,
            Curve curveStart,
            Curve curveEnd,
            SurfaceIntersectionOptions options,
            out bool hasPartiallyInPlaneEdges)
        {
            // Assigned before the try so the out parameter is set on every return, including the
            // catch path when the inner call throws.
            hasPartiallyInPlaneEdges = false;
            try
            {
                if (options == null)
                    options = new SurfaceIntersectionOptions();

                // Same flow as the overload above, except the inner call's second flag is passed
                // back to the caller instead of being discarded.
                var list = this.IntersectPlane(null, planeObj, options, out var someEdgesAreInPlane, out hasPartiallyInPlaneEdges);
                list.SplitOnOverlap = options.SplitOnOverlap;
                
                var newListList = new ListListFaceIntersectEntry(list, curveBaseName);
                if (list.Count <= 0)
                {
                    return newListList;
                }

                newListList.BuildEntryLists(options.SortBy);
                newListList.BuildIntersectionCurves(planeObj, curveStart, curveEnd, options.SortBy, someEdgesAreInPlane, false, options.ReturnExistingCurvesIfPossible);

                return newListList;
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), e);
                return new ListListFaceIntersectEntry(new ListFaceIntersectEntry(), curveBaseName);
            }

        }

        public ListListFaceIntersectEntry IntersectPlane(
            string curveBaseName,
            PlaneObject planeObj,
            PlaneObject planeStart,
            PlaneObject planeEnd,
            SurfaceIntersectionOptions options)
        {
            try
            {
                // Unlike the Curve-bounded overloads, options is used as given.
                var list = IntersectPlane(null, planeObj, options,
                                          out var someEdgesAreInPlane,
                                          out _);

                list.SplitOnOverlap = options.SplitOnOverlap;

                var newListList = new ListListFaceIntersectEntry(list, curveBaseName);

                if (list.Count <= 0)
                {
                    return newListList;
                }

                newListList.BuildEntryLists(options.SortBy);
                newListList.BuildIntersectionCurves(planeObj, planeStart, planeEnd, options.SortBy, someEdgesAreInPlane, false, options.ReturnExistingCurvesIfPossible);

                // After building, entries whose curve has no points are dropped. Iterating
                // backwards keeps the indices still to be visited valid as items are removed.
                for (var i = newListList.Count - 1; i >= 0; i--)
                {
                    if (!newListList[i].Curve.CurvePoints.Any())
                    {
                        newListList.Remove(newListList[i]);
                    }
                }

                return newListList;
            }
            catch (Exception e)
            {
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), e);
                return new ListListFaceIntersectEntry(new ListFaceIntersectEntry(), curveBaseName);
            }
        }

        public ListFaceIntersectEntry IntersectPlane(Curve scurve, PlaneObject planeObj,
            PlaneObject planeObjStart, PlaneObject planeObjEnd, EnumSortCriterion sortBy,
            bool updateVertexReferences,
            int nInternalPoints)
        {
            // Fills in computeSurfaceNormals as true for the options-building overload below.
            return IntersectPlane(scurve, planeObj, planeObjStart, planeObjEnd, sortBy, updateVertexReferences, true, nInternalPoints);
        }

        /// <summary>
        /// OBSOLETE: Should use "SurfaceIntersectionOptions" overload instead. 
        /// This is to avoid to much refactoring in a late phase of development.
        /// </summary>
        /// <param name="scurve"></param>
        /// <param name="planeObj"></param>
        /// <param name="planeObjStart"></param>
        /// <param name="planeObjEnd"></param>
        /// <param name="sortBy"></param>
        /// <param name="updateVertexReferences"></param>
        /// <param name="computeSurfaceNormals"></param>
        /// <param name="nInternalPoints"></param>
        /// <returns></returns>
        public ListFaceIntersectEntry IntersectPlane(Curve scurve, PlaneObject planeObj,
            PlaneObject planeObjStart, PlaneObject planeObjEnd, EnumSortCriterion sortBy,
            bool updateVertexReferences, bool computeSurfaceNormals,
            int nInternalPoints)
        {
            // Only these three settings are taken from the arguments; every other option keeps its
            // default value. updateVertexReferences does not go into the options.
            var options = new SurfaceIntersectionOptions
            {
                SortBy = sortBy,
                ComputeSurfaceNormals = computeSurfaceNormals,
                NumberOfInternalFacePoints = nInternalPoints
            };

            return IntersectPlane(scurve, planeObj, planeObjStart, planeObjEnd, options);
        }
        
        /// <summary>
        /// Returns the flat entry list, not a list of lists. The curve is built on that list
        /// itself, bounded by the start and end planes, and scurve goes to the inner intersection
        /// call.
        /// </summary>
        public ListFaceIntersectEntry IntersectPlane(
            Curve scurve,
            PlaneObject planeObj,
            PlaneObject planeObjStart,
            PlaneObject planeObjEnd,
            SurfaceIntersectionOptions options)
        {
            try
            {
                if (options == null)
                    options = new SurfaceIntersectionOptions();

                var listList = IntersectPlane(scurve, planeObj, options, out var someEdgesAreInPlane, out _);
                // An empty result is returned as it is, without building a curve.
                if (listList.Count <= 0)
                {
                    return listList;
                }

                listList.BuildIntersectionCurve(options.SortBy, planeObjStart, 
                                                planeObjEnd, planeObj, someEdgesAreInPlane, 
                                                false, 
                                                false,
                                                options.ReturnExistingCurvesIfPossible);

                return listList;
            }
            catch (Exception e)
            {
                // On an exception the error is logged and an empty flat list is returned, with no
                // base name involved.
                LogService.ErrorFormat("Exception in:{0} => {1}", System.Reflection.MethodBase.GetCurrentMethod(), e);
                return new ListFaceIntersectEntry();
            }
        }
    }
}
