/*
 * Collects scantling surfaces from the current workspace, adds surface-to-surface intersection
 * curves to a topology, and carries face geometry from an old surface onto the faces of a re-split
 * one. Faces are matched either by a two-way vertex map or by edge curve names followed through a
 * rename map. Matched faces then take over the old patch, either as-is, as a copy, or as a copy
 * whose UV trim curves are rebuilt by projecting each new edge onto the patch; a UvProjectionCache
 * shared by the faces of one map call avoids repeated inversions. Trim sampling checks mesh chords
 * against the 3D edge spline and falls back to bounded recursive bisection, reporting counters to
 * SurfaceHelperTiming. Other helpers snap nearly intersecting curves onto each other, derive limit
 * restrictions from the side of a face an edge bounds, test faces and curves against limits, build
 * import-diagnostics graphics and rejoin split closed curves.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.RefGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.ComponentModel;

// ReSharper disable CompareOfFloatsByEqualityOperator

namespace GALDALOR.Commons.SurfaceGeometry.Helpers
{
    /// <summary>
    /// All members are static. The only mutable static state is DiminishingReturnsGuardEnabled,
    /// which is read on every refinement step, so setting it affects every caller, parallel ones
    /// included.
    /// </summary>
    public static class SurfaceHelper
    {
        /// <summary>
        /// Snap threshold for UV coordinates to their patch domain bounds, in parameter units.
        /// </summary>
        private const double UvDomainSnapTolerance = 1.0E-9;

        // When false, the diminishing-returns check in `RefineTrimCurveUvInterval` is skipped.
        public static bool DiminishingReturnsGuardEnabled = true;

        // A child is below the diminishing-returns threshold only when its squared mesh-chord deviation
        // is clearly smaller than the parent's.
        private const double DiminishingReturnsFactorSquared = 0.36; // (0.6^2)

        /// <summary>
        /// Largest distance a point may be moved along a curve to bring it into another curve's
        /// projection plane; TryFitToCurve1ProjectionPlane passes it to
        /// AdjustPointAlongCurveIntoOtherCurveProjection.
        /// </summary>
        private const double _maxDistToMovePoints = 0.2;

        private const double _tangentialWeldAngleInDegrees = 5d;

        /// <summary>
        /// A pole of a patch: the 3D point where a whole boundary row or column of control points
        /// collapses, tagged V for a collapsed row and U for a collapsed column. Edge ends within
        /// snap distance of Point are linked to it, so their UV can later be pushed onto the
        /// matching patch bound.
        /// </summary>
        private class DegeneratedPoint
        {
            public enum UV { U, V }

            public Point3D        Point { get; set; }
            public UV             UorV  { get; set; }
            private Point2D       UVPoint { get; set; }

            public void AddAndValidateUVPoint(Point2D point)
            {
                // keep the first UV point registered for this pole
                if (UVPoint == null)
                {
                    UVPoint = new Point2D(point.X, point.Y );
                }
            }
        }

        /// <summary>
        /// Caches 2D UV/parameter-space projection results for 3D points. Thread-safe (backing
        /// <c>ConcurrentDictionary</c>); can be shared by several <c>SetFaceGeometryFromMapFaceAddNewLimits</c> calls to avoid
        /// redundant UV inversions when trim segments sample the same 3D point.
        /// </summary>
        public sealed class UvProjectionCache
        {
            /// <summary>
            /// Keys are quantized coordinates rather than the Point3D itself, so points that differ
            /// only by floating noise share an entry. A later Add for the same key overwrites the
            /// stored UV.
            /// </summary>
            private readonly ConcurrentDictionary<(long X, long Y, long Z), Point2D> _uvByPoint = new();

            public bool TryGet(Point3D point, out Point2D uv)
            {
                var key = GetKey(point);
                return _uvByPoint.TryGetValue(key, out uv);
            }

            public void Add(Point3D point, Point2D uv)
            {
                var key = GetKey(point);
                _uvByPoint[key] = uv;
            }

            private static (long, long, long) GetKey(Point3D p)
            {
                // Snap-based quantization for stable cross-thread keys (avoids float drift).
                var inv = 1.0 / Tolerance.Snap;
                // Each coordinate is divided by Tolerance.Snap and rounded. With a snap of 1e-3,
                // the point (1.0004, 2.0, -0.0006) becomes the key (1000, 2000, -1). Two points
                // closer than the snap can still land in neighbouring cells when they straddle a
                // rounding boundary, and then they miss each other in the cache.
                return ((long)Math.Round(p.X * inv), (long)Math.Round(p.Y * inv), (long)Math.Round(p.Z * inv));
            }
        }

        internal static PluginWorkspace GetWorkspace()
        {
            var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // Returns null when the current workspace is not a PluginWorkspace, because of the
            // as-cast.
            return workspaceService.CurrentWorkspace as PluginWorkspace;
        }

        /// <summary>
        /// Groups surfaces by part. With a part given, only that part is read. With null, every
        /// IGeometryPart child of the current workspace is read, and an empty map comes back when
        /// there is no plugin workspace. A part gets a key only when it yields at least one
        /// Surface, because AddSurfaces creates the list inside its loop.
        /// </summary>
        private static Dictionary<IGeometryPart, List<Surface>> GetSurfacesForScantlings(IGeometryPart geometryPart)
        {
            var surfacesForScantlings = new Dictionary<IGeometryPart, List<Surface>>();

            if (geometryPart != null)
            {
                AddSurfaces(geometryPart, surfacesForScantlings);
            }
            else
            {
                var workspace = GetWorkspace();
                if (workspace != null)
                {
                    foreach (var part in workspace.GetChildren().OfType<IGeometryPart>())
                    {
                        AddSurfaces(part, surfacesForScantlings);
                    }
                }
            }

            return surfacesForScantlings;
        }

        private static void AddSurfaces(IGeometryPart part, IDictionary<IGeometryPart, List<Surface>> surfaces)
        {
            // OfType skips entries that are not Surface instances, nulls included.
            foreach (var surface in part.GetSurfacesForScantlings().OfType<Surface>())
            {
                if (!surfaces.ContainsKey(part))
                {
                    surfaces.Add(part, new List<Surface>());
                }

                surfaces[part].Add(surface);
            }
        }

        /// <summary>
        /// Reads all parts in the current workspace and returns their surfaces as one flat list.
        /// </summary>
        public static List<Surface> GetSurfacesForScantlingsToList()
        {
            return GetSurfacesForScantlingsToList(null);
        }

        private static List<Surface> GetSurfacesForScantlingsToList(IGeometryPart part)
        {
            var surfacesToReturn = new List<Surface>();

            foreach (var surfaceList in GetSurfacesForScantlings(part).Values.ToList())
            {
                surfacesToReturn.AddRange(surfaceList);
            }

            return surfacesToReturn;
        }

        /// <summary>
        /// Wrapper for a single surface that returns only the newly added intersection curves.
        /// Curves that already existed on the topology come back through equalExistingCurves,
        /// paired with the surface.
        /// </summary>
        public static List<Curve> AddSurfaceIntersectionCurveToTopology(RefTopology topology, Surface surface, out List<Tuple<Surface, Curve>> equalExistingCurves)
        {
            var intCurves = AddSurfaceIntersectionCurvesToTopology(topology, new List<Surface> { surface }, out equalExistingCurves);

            return intCurves.Select(x => x.Item2).ToList();
        }

        /// <summary>
        /// The surface is looked up by exact name among the part's scantling surfaces, or among all
        /// workspace parts when part is null, and the first match wins. When nothing matches, both
        /// the return value and equalExistingCurves are null, not empty.
        /// </summary>
        public static List<Curve> AddSurfaceIntersectionCurveToTopology(RefTopology topology, string surfaceName, IGeometryPart part, out List<Curve> equalExistingCurves)
        {
            var surface = GetSurfacesForScantlingsToList(part).FirstOrDefault(s => s.Name == surfaceName);

            if (surface != null)
            {
                var intCurves = AddSurfaceIntersectionCurveToTopology(topology, surface, out var equalSurfaceAndCurves);
                equalExistingCurves = equalSurfaceAndCurves.Select(c => c.Item2).ToList();
                return intCurves;
            }

            equalExistingCurves = null;
            return null;
        }

        /// <summary>
        /// Removes only the first occurrence of "Trimmed", anywhere in the name, with an ordinal
        /// and case-sensitive search. For example, "DeckTrimmed" gives "Deck" and
        /// "TrimmedA_Trimmed" gives "A_Trimmed".
        /// </summary>
        private static string GetCleanSurfaceName(Surface surface)
        {
            string surfaceName = surface.Name;
            var indexOf = surfaceName.IndexOf("Trimmed", System.StringComparison.Ordinal);
            if (indexOf >= 0)
            {
                return surfaceName.Remove(indexOf, "Trimmed".Length);
            }

            return surfaceName;
        }

        /// <summary>
        /// For every surface of the topology's part and every requested surface, collects their
        /// intersection curves. A curve equal to one the topology surface already references is
        /// reported in existingEqualCurves. Otherwise a copy tagged with the requesting surface's
        /// name as seam name is queued. All queued copies reach AddCurvesAndSplit in a single call
        /// at the end, so the split sees the whole set at once.
        /// </summary>
        private static List<Tuple<Surface, Curve>> AddSurfaceIntersectionCurvesToTopology(RefTopology topology, List<Surface> surfaces, out List<Tuple<Surface, Curve>> existingEqualCurves, bool cleanupSurfaceEdges = true)
        {
            var intCurvesToAdd = new List<Tuple<Surface, Curve>>();
            existingEqualCurves = new List<Tuple<Surface, Curve>>();

            foreach (var topologySurface in topology.GeometryPart.Surfaces)
            {
                // Surface objects are intersected through their owner surface, and trimmed surfaces
                // (name containing "Trimmed") through the scantling surface with the untrimmed name.
                var cleanTopoName = GetCleanSurfaceName(topologySurface);
                Surface topoSurf;
                if (topologySurface is SurfaceObject so)
                {
                    topoSurf = so.OwnerSurface;
                }
                else if (cleanTopoName != topologySurface.Name)
                {
                    // Re-reads the scantling surfaces of the whole workspace for each trimmed
                    // topology surface. FirstOrDefault leaves topoSurf null when no surface
                    // carries the cleaned name.
                    topoSurf = GetSurfacesForScantlingsToList().FirstOrDefault(s => s.Name == cleanTopoName);
                }
                else
                {
                    topoSurf = topologySurface;
                }

                foreach (var surfaceWithNewIntCurve in surfaces)
                {
                    foreach (var intCurve in surfaceWithNewIntCurve.GetIntersectionCurves(topoSurf, false))
                    {
                        // Duplicates are detected per topology surface, and only against that
                        // surface's own curve references.
                        var sameCurveExisting = topologySurface.CurveReferences.FirstOrDefault(cr => cr.Curve.IsEqualTo(intCurve));
                        if (sameCurveExisting == null)
                        {
                            var intCurveCopy = intCurve.CreateCopy();
                            intCurveCopy.SeamNames.Add(surfaceWithNewIntCurve.Name);
                            intCurvesToAdd.Add(new Tuple<Surface, Curve>(surfaceWithNewIntCurve, intCurveCopy));
                        } 
                        else 
                        {
                            existingEqualCurves.Add(new Tuple<Surface, Curve>(surfaceWithNewIntCurve, sameCurveExisting.Curve));
                            //register existing
                            if (!sameCurveExisting.Curve.HasSeamName() && !sameCurveExisting.Curve.HasLimitName())
                            {
                                // The existing curve is tagged only when it carries neither a seam
                                // name nor a limit name, so a curve already named by another seam
                                // or limit keeps its names.
                                sameCurveExisting.Curve.SeamNames.Add(surfaceWithNewIntCurve.Name);
                            }
                        }
                    }
                }
            }
            // cleanupSurfaceEdges is passed through unchanged; both overloads default it to true.
            topology.AddCurvesAndSplit(intCurvesToAdd.Select(c=>c.Item2).ToList(), cleanupSurfaceEdges);

            return intCurvesToAdd;
        }

        /// <summary>
        /// Overload that discards the list of curves that already existed.
        /// </summary>
        public static List<Tuple<Surface, Curve>> AddSurfaceIntersectionCurvesToTopology(RefTopology topology, List<Surface> surfaces, bool cleanupSurfaceEdges = true)
        {
            return AddSurfaceIntersectionCurvesToTopology(topology, surfaces, out _ , cleanupSurfaceEdges);
        }



        /// <summary>
        /// Set the geometry on the new faces from the corresponding matching face (by vertices) on the original (if such exists).
        /// Do a best-effort mapping of corresponding faces, favouring exact matches. If no direct match can be found we
        /// resort to trying a near match, where new trim curves are added to the copied geometry of the mapped face.
        /// </summary>
        /// <param name="newSurface">Surface whose faces receive geometry.</param>
        /// <param name="oldSurface">Surface whose faces provide the geometry.</param>
        public static void MapFacesGeometry(Surface newSurface, Surface oldSurface)
        {
            var mappedFaces = new HashSet<Face>();
            // The vertex map stores both directions, old to new and new to old, in one dictionary,
            // so later lookups work from either side.
            var vertexMap = CreateVertexMap(newSurface, oldSurface);

            var partiallyMatchedFaces = new List<Face>();
            var facesNotMapped = new List<Face>();

            // Stage 1 tries each new face against the old faces not yet claimed. An old face
            // matched exactly or partially leaves the pool for later new faces, and partially
            // matched ones are remembered for stage 2.
            foreach (var newFace in newSurface.Faces)
            {
                var result = TryMapFace(newFace, oldSurface.Faces.Where(f => !mappedFaces.Contains(f)), vertexMap, out var mappedOwnerFace);

                if (result == EnumGeometryObjectComparisonResults.Equal || result == EnumGeometryObjectComparisonResults.PartiallyEqual)
                {
                    mappedFaces.Add(mappedOwnerFace);
                    // The new face takes over the old face's error info list.
                    newFace.ErrorInfoList = mappedOwnerFace.ErrorInfoList;

                    if (result == EnumGeometryObjectComparisonResults.PartiallyEqual)
                    {
                        partiallyMatchedFaces.Add(mappedOwnerFace);
                    }
                }
                else
                {
                    facesNotMapped.Add(newFace);
                }
            }

            // Stage 2: try matching unmatched faces against the partially matched owner faces
            if (facesNotMapped.Count > 0)
            {
                var facesNotMapped2 = new List<Face>();
                var mappedFacesStage2 = new HashSet<Face>();
                foreach (var newFace in facesNotMapped)
                {
                    // Partially matched old faces are already in mappedFaces, so this stage is the
                    // only place where they can serve a further new face. mappedFacesStage2 still
                    // lets each of them serve at most one new face here.
                    var result = TryMapFace(newFace, partiallyMatchedFaces.Where(f => !mappedFacesStage2.Contains(f)), vertexMap, out var mappedOwnerFace);

                    if (result == EnumGeometryObjectComparisonResults.Equal || result == EnumGeometryObjectComparisonResults.PartiallyEqual)
                    {
                        mappedFacesStage2.Add(mappedOwnerFace);
                        mappedFaces.Add(mappedOwnerFace);
                        newFace.ErrorInfoList = mappedOwnerFace.ErrorInfoList;
                    }
                    else
                    {
                        facesNotMapped2.Add(newFace);
                    }
                }
            

                if (facesNotMapped2.Count > 0)
                {
                    // Stage 3 tries the remaining faces against old faces never mapped, with
                    // allowInternalPartiallyEqual. CompareIfEqualFaces then runs at level 2 and
                    // also accepts faces without edges on limit curves. Only a failure at this
                    // stage is logged.
                    foreach (var newFace in facesNotMapped2)
                    {
                        var result = TryMapFace(newFace, oldSurface.Faces.Where(f => !mappedFaces.Contains(f)), vertexMap, out var mappedOwnerFace, allowInternalPartiallyEqual: true);

                        if (result == EnumGeometryObjectComparisonResults.Equal || result == EnumGeometryObjectComparisonResults.PartiallyEqual)
                        {
                            mappedFaces.Add(mappedOwnerFace);
                            newFace.ErrorInfoList = mappedOwnerFace.ErrorInfoList;
                        }
                        else
                        {
                            LogService.Error("Failed to map face geometry on " + newFace.Name + " on " + newSurface.Name, false, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns Equal as soon as one candidate matches exactly, after giving the new face a copy
        /// of that face's geometry. Otherwise the partial candidates are narrowed and tried in
        /// order with SetFaceGeometryFromMapFaceAddNewLimits, and the first that succeeds wins.
        /// When NotEqual is returned, mappedOwnerFace stays null.
        /// </summary>
        private static EnumGeometryObjectComparisonResults TryMapFace(Face surfaceObjectFace, IEnumerable<Face> unMappedOwnerFaces, Dictionary<Vertex, Vertex> vertexMap, out Face mappedOwnerFace, bool allowInternalPartiallyEqual = false)
        {
            mappedOwnerFace = null;
            var partiallyEqualList = new List<Face>();
            foreach (var ownerFace in unMappedOwnerFaces)
            {
                // The tolerance level is 1 normally and 2 when internal partial matches are
                // allowed. Level 0 is used only for the narrowing step below.
                var compResult = CompareIfEqualFaces(surfaceObjectFace, ownerFace, vertexMap, allowInternalPartiallyEqual? 2 : 1);
                if (compResult == EnumGeometryObjectComparisonResults.Equal)
                {
                    SetFaceGeometryFromMapFace(surfaceObjectFace, ownerFace, true);
                    mappedOwnerFace = ownerFace;
                    return EnumGeometryObjectComparisonResults.Equal;
                }

                if (compResult == EnumGeometryObjectComparisonResults.PartiallyEqual)
                {
                    partiallyEqualList.Add(ownerFace);
                }
            }

            // We do have not exact match, but match on extra/missing vertices.
            // Filter partiallyEqualList to only those that have a certain match
            if (partiallyEqualList.Count > 1)
            {
                // Walks backwards and removes candidates that fail the strict level-0 comparison,
                // but never drops the last one. With [A, B, C] all failing, C and B go and A
                // stays, so a face with any partial match always gets one try.
                for(var i = partiallyEqualList.Count - 1; i >= 0; i--)
                {
                    var partiallyFace = partiallyEqualList[i];
                    if (CompareIfEqualFaces(surfaceObjectFace, partiallyFace, vertexMap, 0) == EnumGeometryObjectComparisonResults.NotEqual && partiallyEqualList.Count > 1)
                    {
                        partiallyEqualList.Remove(partiallyFace);
                    }
                }
            }

            foreach (var ownerFaceInternal in partiallyEqualList)
            {
                if (SetFaceGeometryFromMapFaceAddNewLimits(surfaceObjectFace, ownerFaceInternal))
                {
                    mappedOwnerFace = ownerFaceInternal;
                    return EnumGeometryObjectComparisonResults.PartiallyEqual;
                }
            }
            
            return EnumGeometryObjectComparisonResults.NotEqual;
        }

        /// <summary>
        /// Face-to-face mapping by shared surface-edge names with face grouping.
        /// Set the geometry on the new faces from the corresponding matching face (by edge names) on the original (if such exists).
        /// </summary>
        /// <param name="newSurface">New surface whose reference faces receive geometry.</param>
        /// <param name="oldFaces">Old faces, each old face may be mapped to more than one new face.</param>
        /// <param name="newCurveNamesMap">Map from old curve names to new curve names.</param>
        /// <param name="allowCreateGeometry">Create geometry on new reference faces when no geometry exists after the map.</param>
        /// <param name="refTopology">Topology of the new surface; a temporary one is created when not given.</param>
        internal static Dictionary<Face, List<Face>> MapFacesGeometryWithFaceGroups(Surface newSurface, IEnumerable<Face> oldFaces, Dictionary<string, List<string>> newCurveNamesMap, bool allowCreateGeometry = false, RefTopology refTopology = null)
        {
            var totalStart = SurfaceHelperTiming.Start();
            try
            {
                return MapFacesGeometryWithFaceGroupsCore(newSurface, oldFaces, newCurveNamesMap, allowCreateGeometry, refTopology);
            }
            finally
            {
                // The finally block records and reports the timing even when the core throws.
                SurfaceHelperTiming.AddMapFaces(totalStart);
                SurfaceHelperTiming.ReportAndReset();
            }
        }

        private static Dictionary<Face, List<Face>> MapFacesGeometryWithFaceGroupsCore(Surface newSurface, IEnumerable<Face> oldFaces, Dictionary<string, List<string>> newCurveNamesMap, bool allowCreateGeometry, RefTopology refTopology)
        {
            // When no topology is given, a temporary one is built from newSurface. Its faces are
            // the RefFace groups searched below.
            if (refTopology == null)
            {
                refTopology = new RefTopology();
                refTopology.CreateTemporarySurfaceTopology(newSurface);
            }

            var newlyMappedFaces = new Dictionary<Face, List<Face>>();
            // RefFaces already claimed by some old face. Geometry is transferred only to groups
            // not yet in this set.
            var attachedFaces = new HashSet<RefFace>();
            var curveDictionary = refTopology.GetCurveDictionary();

            var oldSurfaceFacesToHandle = new List<Face>(oldFaces);

            // Three passes with looser acceptance each time. Stage 0 takes an old face only when
            // exactly one unclaimed group is found. Stage 1 takes it when every unclaimed group's
            // first face lies within the old face's bounding box, using the gentle test with 1e-5.
            // Stage 2 accepts whatever is found. Old faces handled in one pass are removed, so
            // stricter matches claim groups first.
            for (var stage = 0; stage < 3; stage++)
            {
                // Iterates a snapshot because handled faces are removed from
                // oldSurfaceFacesToHandle inside the loop.
                var handlingFacesList = new List<Face>(oldSurfaceFacesToHandle);
                foreach (var oldFace in handlingFacesList)
                {
                    var oldSurfaceEdgeNames = new HashSet<string>(oldFace.Edges.Select(e => e.Curve.Name));
                    var newTopoCurveNames = new HashSet<string>();
                    if (newCurveNamesMap != null)
                    {
                        // Follow each old curve name through the rename chain before the topology lookup.
                        // An old curve may map to several new names, so all of them are collected.
                        foreach (var name in oldSurfaceEdgeNames)
                        {
                            if (TryGetNewMappedCurveNamesRecursive(newCurveNamesMap, name, out var newCurveNames))
                            {
                                newTopoCurveNames.UnionWith(newCurveNames);
                            }
                            else
                            {
                                newTopoCurveNames.Add(name);
                            }
                        }
                    }
                    else
                    {
                        newTopoCurveNames.UnionWith(oldSurfaceEdgeNames);
                    }

                    // Edges are looked up by the renamed curve names, limited to the old face's
                    // bounding box.
                    var edges = refTopology.GetEdgesFromNames(curveDictionary, newTopoCurveNames, oldFace.BoundingBox);
                    
                    var faceGroups = GetFaceGroupsHelper.GetFaceGroup_ByCurveName(edges.SelectMany(e => e.Faces).ToList(), attachedFaces, newTopoCurveNames, oldFace.BoundingBox);

                    if (faceGroups.Count > 0)
                    {
                        var newFaceGroups = faceGroups.Where(f => !attachedFaces.Contains(f)).ToList();
                        
                        if (newFaceGroups.Count > 0)
                        {
                            // && binds tighter than ||, so this reads as (stage 0 and one group)
                            // or (stage 1 and all groups inside the box) or stage 2.
                            if (stage == 0 && newFaceGroups.Count == 1 || stage == 1 && newFaceGroups.All(g => oldFace.BoundingBox.IncludesGentle(g.Faces[0].BoundingBox, 1e-5)) || stage == 2)
                            {
                                // Geometry is transferred only when the old face has a trimmed
                                // NURBS patch. Otherwise the old face is still recorded as mapped
                                // and its groups are claimed.
                                if (oldFace.Geometry is SurfaceTrimmedPatch)
                                {
                                    if (newFaceGroups.Count == 1)
                                    {
                                        // With a single target, the old patch object itself is
                                        // assigned, without a copy, and only when the new face has
                                        // no internal boundaries.
                                        var newFace = newFaceGroups[0].Faces[0];
                                        if (newFace.InternalBoundaries == null || newFace.InternalBoundaries.Count <= 0)
                                        {
                                            SetFaceGeometryFromMapFace(newFace, oldFace, false);
                                        }
                                    }
                                    else
                                    {
                                        // When one old face is split into several targets, each
                                        // target gets its own copy with rebuilt trim curves. All
                                        // targets share one UV cache, so edge points sampled by
                                        // neighbouring pieces are inverted only once.
                                        UvProjectionCache uvCache = new();
                                        foreach (var refFace in newFaceGroups)
                                        {
                                            var newFace = refFace.Faces.First();

                                            if (newFace.InternalBoundaries == null || newFace.InternalBoundaries.Count <= 0)
                                            {
                                                SetFaceGeometryFromMapFaceAddNewLimits(newFace, oldFace, uvCache);
                                            }
                                        }
                                    }
                                }
                            
                                // Dictionary.Add throws if oldFaces holds the same face twice. The
                                // recorded list covers all groups found, including ones claimed
                                // earlier by another old face.
                                newlyMappedFaces.Add(oldFace, faceGroups.Select(f => f.Faces[0]).ToList());
                                oldSurfaceFacesToHandle.Remove(oldFace);
                                foreach (var refFace in faceGroups)
                                {
                                    attachedFaces.Add(refFace);
                                }
                            }
                        }
                    }
                }
            }

            // Create geometry on faces that got none from the map, only when the caller opted in.
            if (allowCreateGeometry)
            {
                // Faces still without geometry are built in parallel with each surface's
                // PrepareOptions mesh sizes. This runs after all three stages, so it only reaches
                // faces no old face covered.
                Parallel.ForEach(refTopology.Faces.Where(f => f.Geometry == null), new SurfaceGeometryParallelOptions(), face =>
                {
                    var prepareOptions = face.Faces[0].Surface.PrepareOptions;
                    face.Faces[0].CreateGeometry(prepareOptions.MeshSizeU, prepareOptions.MeshSizeV);
                });
            }


            // create coEdges where missing
            var facesNotMatched = refTopology.Faces.Where(f => f.Geometry == null || f.Geometry is SurfaceTrimmedPatch);
            // Both faces without geometry and faces with trimmed patches get coedges built on
            // their first Face.
            foreach (var newFace in facesNotMatched)
            {
                var refFaceFirst = newFace.Faces.FirstOrDefault();
                if (refFaceFirst != null)
                {
                    refFaceFirst.CreateCoEdges();
                }
            }

            return newlyMappedFaces;
        }

        /// <summary>
        /// Breadth-first walk of the rename map starting at oldCurveName. A name with no entry is a
        /// final name, and so is a name that maps to itself when it is reached again. Examples:
        /// A→[B], B→[C, D] yields [C, D]; A→[B], B→[B] yields [B]; A→[A] yields nothing and returns
        /// false, so the caller keeps A. Visited names are never enqueued twice, which ends cycles.
        /// </summary>
        private static bool TryGetNewMappedCurveNamesRecursive(Dictionary<string, List<string>> newCurveNamesMap, string oldCurveName, out List<string> mappedNames)
        {
            mappedNames = new List<string>();

            var visited = new List<string>();
            var queue = new Queue<string>();
            queue.Enqueue(oldCurveName);

            while (queue.Any())
            {
                var name = queue.Dequeue();
                if (newCurveNamesMap.TryGetValue(name, out var mapped))
                {
                    foreach (var n in mapped)
                    {
                        if (!visited.Contains(n))
                        {
                            visited.Add(n);
                            queue.Enqueue(n);
                        }
                        else if (n == name && name != oldCurveName)
                        {
                            mappedNames.Add(name);
                        }
                    }
                }
                else if (name != oldCurveName)
                {
                    // It is unmapped...
                    mappedNames.Add(name);
                }
            }
            
            return mappedNames.Count > 0;
        }

        /// <summary>
        /// Pairs each old vertex that has edges with the new vertex found at the same point. For a
        /// TVertex without a direct match, its real vertices are tried in turn, and the new
        /// vertex's TolerantVertex is used when present. A new vertex that is already paired is
        /// skipped, so the first old vertex to claim it keeps it.
        /// </summary>
        private static Dictionary<Vertex, Vertex> CreateVertexMap(Surface newSurface, Surface oldSurface)
        {
            var vertexMap = new Dictionary<Vertex, Vertex>();
            foreach (var oldVertex in oldSurface.Vertices)
            {
                if (oldVertex.Edges.Count > 0 && !vertexMap.ContainsKey(oldVertex))
                {
                    var newVertex = newSurface.Vertices.FindVertex(oldVertex.Point);
                    
                    if (newVertex == null && oldVertex is TVertex tVertex)
                    {
                        foreach (var v in tVertex.GetRealVertices())
                        {
                            newVertex = newSurface.Vertices.FindVertex(v.Point);
                            if (newVertex != null)
                            {
                                if (newVertex.TolerantVertex != null)
                                {
                                    newVertex = newVertex.TolerantVertex;
                                }
                                
                                if (!vertexMap.ContainsKey(newVertex))
                                {
                                    vertexMap.Add(oldVertex, newVertex);
                                    vertexMap.Add(newVertex, oldVertex);
                                }
                                break;
                            }
                        }

                        // A TVertex never falls through to the direct pairing below, whether or
                        // not a real vertex matched.
                        continue;
                    }
                    if (newVertex != null && !vertexMap.ContainsKey(newVertex))
                    {
                        vertexMap.Add(oldVertex, newVertex);
                        vertexMap.Add(newVertex, oldVertex);
                    } 
                }
            }

            return vertexMap;
        }

        /// <summary>
        /// Equal needs the same edge count and, for every edge of the new face, an old edge whose
        /// mapped end vertices both lie on it. Otherwise only faces of a SurfaceObject can be
        /// PartiallyEqual: directly when both surfaces have a single face, or when each new-face
        /// vertex is mapped onto, lies almost on, or at least lies in the bounding box of the old
        /// face. Vertices found only by the box are then confirmed with IsPointOnFace on the first
        /// of them.
        /// </summary>
        private static EnumGeometryObjectComparisonResults CompareIfEqualFaces(Face surfaceObjectFace, Face ownerFace, IReadOnlyDictionary<Vertex,Vertex>vertexMap, int tolerantCheckLevel)
        {
            if (surfaceObjectFace.Edges.Count == ownerFace.Edges.Count)
            {
                if(surfaceObjectFace.Edges.All(soEdge => ownerFace.Edges.Any(ownerEdge => 
                           vertexMap.TryGetValue(ownerEdge.Start, out var newStart) && vertexMap.TryGetValue(ownerEdge.End, out var newEnd) && soEdge.IsVertexAtStartOrEnd(newStart) && soEdge.IsVertexAtStartOrEnd(newEnd))))
                {
                    return EnumGeometryObjectComparisonResults.Equal;
                }
            }
            
            var soSurface = surfaceObjectFace.Surface;
            if (!(soSurface is SurfaceObject so))
            {
                return EnumGeometryObjectComparisonResults.NotEqual;
            }

            if (so.Faces.Count == 1 && ownerFace.Surface.Faces.Count == 1)
            {
                return EnumGeometryObjectComparisonResults.PartiallyEqual;
            }
            
            // Edges whose curve is one of the SurfaceObject's limit curves, matched by name. Below
            // level 2, a face with none of these cannot match partially.
            var edgesOnLimits = new HashSet<Edge>(surfaceObjectFace.Edges.Where(edge => so.GetLimitCurvesAsCurveList().Any(c => c.Name == edge.CurveReference.CurveName)));
            
            if (edgesOnLimits.Count <= 0 && tolerantCheckLevel < 2)
            {
                return EnumGeometryObjectComparisonResults.NotEqual;
            }

            var soVertices = surfaceObjectFace.GetVertices();
            var vertexListToControl = new List<Vertex>();
            
            foreach (var soVertex in soVertices)
            {
                var soVertexFound = ownerFace.Edges.Any(ownerEdge => vertexMap.TryGetValue(soVertex, out var ownerVertex) && ownerEdge.IsVertexAtStartOrEnd(ownerVertex));
                if (!soVertexFound)
                {
                    soVertexFound = ownerFace.Edges.Any(ownerEdge => IsVertexAlmostOnEdge(soVertex, ownerEdge, surfaceObjectFace, edgesOnLimits, tolerantCheckLevel > 0));
                }

                if (!soVertexFound)
                {
                    // A single vertex outside the old face's bounding box, with snap tolerance,
                    // rules the face out at once.
                    if (!ownerFace.BoundingBox.Includes(soVertex.Point.Point3D, Tolerance.Snap))
                    {
                        return EnumGeometryObjectComparisonResults.NotEqual;
                    }

                    vertexListToControl.Add(soVertex);
                }
            }

            // Every vertex was accounted for by the mapping or by edge proximity, so the match is
            // partial without a point-in-face test.
            if (vertexListToControl.Count <= 0)
            {
                return EnumGeometryObjectComparisonResults.PartiallyEqual;
            }

            // check that the face points are within ownerface
            if (IsPointOnFace(vertexListToControl.First().Point.Point3D, ownerFace))
            {
                return EnumGeometryObjectComparisonResults.PartiallyEqual;
            }

            return EnumGeometryObjectComparisonResults.NotEqual;
        }

        /// <summary>
        /// A TVertex counts when any of its real vertices does. For other vertices, limit-curve
        /// edges of the new face are checked against intersection entries on the owner edge's
        /// surface: the vertex counts when it lies on the owner edge and that edge is among the
        /// entry's intersection edges, or when the entry's edge point at the vertex lists the owner
        /// edge as intersecting. Failing that, tolerant mode accepts a distance below 1e-3 and
        /// strict mode uses an on-edge test.
        /// </summary>
        private static bool IsVertexAlmostOnEdge(Vertex surfaceObjectVertex, Edge ownerEdge, Face surfaceObjectFace, HashSet<Edge> limitEdges, bool tolerantCheck)
        {
            if (surfaceObjectVertex is TVertex tVertex)
            {
                var realVertices = tVertex.GetRealVertices();
                foreach (var realVertex in realVertices)
                {
                    if(IsVertexAlmostOnEdge(realVertex, ownerEdge, surfaceObjectFace, limitEdges, tolerantCheck))
                    {
                        return true;
                    }
                }
                
                return false;
            }
            
            var foundPeak = false;
            foreach (var edge in surfaceObjectVertex.Edges.Where(e => e.Curve.IntersectionEntries != null && e.Curve.IntersectionEntries.Count > 0 && e.Faces.Contains(surfaceObjectFace) && limitEdges.Contains(e)))
            {
                if (edge.Curve.IntersectionEntries[0].Face.Surface == ownerEdge.CurveReference.Surface)
                {
                    foreach (var iee in edge.Curve.IntersectionEntries)
                    {
                        // EDGE CONTAINED IN INTERSECTION CURVE PATCH
                        if (iee.HasEdgesOnIntersection && iee.EdgesOnIntersection.Contains(ownerEdge))
                        {
                            if (ownerEdge.IsPointOnEdge(surfaceObjectVertex.Point.Point3D, Tolerance.Snap))
                            {
                                return true;
                            }
                        }
                        
                        // an in-plane edge on the owner edge marks a peak
                        if (iee.EdgePoints.Any(ep => ep.HasInPlaneEdgesInfo && ep.GetInPlaneEdgesInfo[0].Item2 && ep.GetInPlaneEdgesInfo[0].Item1 == ownerEdge))
                        {
                            foundPeak = true;
                        }

                        var edgepoint = iee.EdgePoints.FirstOrDefault(ep => ep.Point.SamePos(surfaceObjectVertex.Point, Tolerance.Snap));

                        if (edgepoint?.HasIntersectingEdges == true && edgepoint.GetIntersectingEdges.Contains(ownerEdge))
                        {
                            return true;
                        }
                    }

                    // Reached when the intersection data involves the owner edge's surface but
                    // neither test above matched. Without a peak, strict mode returns false here
                    // instead of falling back to the plain on-edge test.
                    if (!foundPeak && !tolerantCheck)
                    {
                        // NOT INTERSECTION CURVE IN PATCH
                        return false;
                    }
                }
            }

            if (tolerantCheck)
            {
                // check that we are within a small distance of the owner edge
                ownerEdge.NearestPointOnEdge(surfaceObjectVertex.Point.Point3D, Tolerance.Snap, out var distanceToEdge);
                // 1e-3 is an absolute distance, independent of Tolerance.Snap.
                return distanceToEdge < 1.0E-3;
            }

            return ownerEdge.IsPointOnEdge(surfaceObjectVertex.Point.Point3D, Tolerance.Snap);
        }

        public static bool IsPointOnFace(Point3D point, Face face)
        {
            return IsPointOnFace(point, face, out _);
        }

        /// <summary>
        /// Builds a throwaway surface from the face and its neighbours so the curve-loop test can
        /// resolve shared vertices. onBoundary is set by that test when the point lies on the loop.
        /// It stays null on early exit.
        /// </summary>
        /// <summary>True when the point lies on one of the faces.</summary>
        internal static bool IsPointOnFacesOnSurface(Point3D point, IEnumerable<Face> faces)
        {
            return faces.Any(face => IsPointOnFace(point, face));
        }

        /// <summary>
        /// Rejects quickly with the bounding box first. Otherwise it builds a throwaway Surface
        /// from the face, its neighbours, their edges and their end vertices, so
        /// IsPointWithinCurveLoop can resolve the face's edge curves against shared topology.
        /// onBoundary stays null when the box test rejects.
        /// </summary>
        public static bool IsPointOnFace(this Point3D point, Face face, out Point3D? onBoundary)
        {
            onBoundary = null;
            if (face == null || !face.BoundingBox.Includes(point))
            {
                return false;
            }
            
            // The loop tested is made only from this face's own edges; the neighbours only supply
            // surrounding topology.
            var curveList = face.Edges.Select(e => e.CreateCurveFromEdge()).ToList();
            var surf = new Surface();
            surf.Faces.Add(face);
            surf.Faces.AddRange(face.FindNeighbourFaces());
            surf.Edges.AddRange(surf.Faces.SelectMany(f => f.Edges));
            var vertices = new HashSet<Vertex>();
            foreach (var edge in surf.Edges)
            {
                if (edge.Start != null)
                {
                    vertices.Add(edge.Start);
                }

                if (edge.End != null)
                {
                    vertices.Add(edge.End);
                }
            }
            
            foreach (var v in vertices)
            {
                surf.Vertices.AddVertex(v);
            }
            
            return surf.IsPointWithinCurveLoop(point, curveList, false, out onBoundary);
        }

        /// <summary>
        /// With makeCopyOfOriginalGeometry set, the patch is copied onto a scratch Face and that
        /// copy is used. Without it, the original patch object is moved to the new face, and its
        /// Face back-reference then points at newFace instead of originalFace. Internal boundaries
        /// are read from the patch that was assigned.
        /// </summary>
        public static void SetFaceGeometryFromMapFace(Face newFace, Face originalFace, bool makeCopyOfOriginalGeometry)
        {
            SurfacePatch originalPatch;
            
            if (makeCopyOfOriginalGeometry)
            {
                var newFace2 = new Face();
                originalFace.Geometry.CreateCopy(newFace2, null, null);
                originalPatch = newFace2.Geometry;
            }
            else
            {
                originalPatch = originalFace.Geometry;
            }
            
            newFace.Geometry = originalPatch;
            newFace.Geometry.Face = newFace;        
            newFace.InternalBoundaries = newFace.Geometry.InternalBoundaries;
        }

        /// <summary>
        /// Returns false only for a null originalFace. The core returns true on every path,
        /// including the one where the new face ends up with no geometry.
        /// </summary>
        public static bool SetFaceGeometryFromMapFaceAddNewLimits(Face newFace_PartOfOriginal, Face originalFace, UvProjectionCache uvCache = null)
        {
            if (originalFace == null)
            {
                return false;
            }

            var totalStart = SurfaceHelperTiming.Start();
            try
            {
                return SetFaceGeometryFromMapFaceAddNewLimitsCore(newFace_PartOfOriginal, originalFace, uvCache);
            }
            finally
            {
                SurfaceHelperTiming.AddSetFaceGeometry(totalStart);
            }
        }

        private static bool SetFaceGeometryFromMapFaceAddNewLimitsCore(Face newFace_PartOfOriginal, Face originalFace, UvProjectionCache uvCache)
        {
            // The copy is made onto a scratch Face and then moved to the target. This gives the
            // target its own patch, whose trim curves are replaced below.
            var newFace = new Face();
            originalFace.Geometry.CreateCopy(newFace, null, null);

            newFace_PartOfOriginal.Geometry = newFace.Geometry;
            newFace_PartOfOriginal.Geometry.Face = newFace_PartOfOriginal;
            
            if (newFace_PartOfOriginal.Geometry is SurfaceTrimmedPatch nurbsPatch)
            {
                // The copied mesh is dropped because the trimmed region changes.
                newFace_PartOfOriginal.Geometry.Mesh = null;
                var degeneratedPoints = CheckNurbsPatchForDegeneratedPoints(nurbsPatch);

                // Counts as planar only when the original face is flat and the patch does not
                // report linear control points. Only then are straight edge segments without
                // sample points filled in.
                var isOriginalPlanar = originalFace.IsPlane && !nurbsPatch.HasLinearControlPoints;
                // Recorded before clearing. It decides below whether trim curves are rebuilt when
                // every edge lies on a patch bound.
                var nurbsTrimCurvesEmpty = nurbsPatch.TrimCurves.Count == 0;
                
                // Remove all original trimmed curves, they are generally incorrect, since we did split the surface
                nurbsPatch.TrimCurves.Clear();

                // tcEquals receives one UV polyline per edge segment, flagged true when it was
                // snapped onto a patch bound. tcToHandle holds the raw UV samples, each tagged
                // with the pole it starts or ends at, if any.
                var tcEquals = new List<Tuple<List<Point2D>, bool>>();
                var tcToHandle = new List<List<Tuple<Point2D, DegeneratedPoint>>>();

                foreach (var edge in newFace_PartOfOriginal.Edges)
                {
                    // Edge ends within snap distance of a pole get that pole attached. Every
                    // parameter along the collapsed side maps to the same 3D point, so the UV
                    // inverted there needs fixing later.
                    var degPointStart = degeneratedPoints.FirstOrDefault(p => p.Point.DistanceToSquared(edge.GetStartPoint().Point3D) < Tolerance.SnapSquared);
                    var degPointEnd = degeneratedPoints.FirstOrDefault(p => p.Point.DistanceToSquared(edge.GetEndPoint().Point3D) < Tolerance.SnapSquared);
                    // uOnEdgeStart and curveEnd are the parameters where the edge starts on its
                    // first segment and ends on its last. Inner segments span from 0 to their
                    // spline length.
                    var curveSegments = edge.GetCurveSegmentsOnEdge(out var uOnEdgeStart, out var curveEnd);

                    for (var i = 0; i < curveSegments.Count; i++)
                    {
                        var atStart = i == 0;
                        var atEnd = i == curveSegments.Count - 1;
                        var curveSeg = curveSegments[i];

                        var uvPoints = new List<Tuple<Point2D, DegeneratedPoint>>();
                        var TValueMin = atStart ? uOnEdgeStart : 0;
                        var TValueMax = atEnd ? curveEnd : curveSeg.Spline3D.Length;

                        var segmentPoints = curveSeg.GetCurvePointsOnSegment(TValueMin, TValueMax, false);
                        // No stored curve points fall in this span. For a straight segment on a
                        // planar patch, 29 points are added at steps of 1/30 between the ends;
                        // from (0,0,0) to (3,0,0) that gives x = 0.1, 0.2, … 2.9.
                        if (segmentPoints.Count == 0)
                        {
                            if (isOriginalPlanar && curveSeg.IsSegmentStraight())
                            {
                                var p1 = atStart ? edge.GetStartPoint().Point3D : curveSeg.StartPoint.Point3D;
                                var p2 = atEnd ? edge.GetEndPoint().Point3D : curveSeg.EndPoint.Point3D;

                                const int numberOfPointsOnLine = 30;
                                var dirX = (p2.X - p1.X) / numberOfPointsOnLine;
                                var dirY = (p2.Y - p1.Y) / numberOfPointsOnLine;
                                var dirZ = (p2.Z - p1.Z) / numberOfPointsOnLine;

                                for (var z = 1; z < numberOfPointsOnLine; z++)
                                {
                                    segmentPoints.Add(new Tuple<double, CurvePoint>(0, new CurvePoint(new Point3D(p1.X + z * dirX, p1.Y + z * dirY, p1.Z + z * dirZ))));
                                }
                            }
                            
                            // Edge ends carry the pole tag; joints between inner segments do not.
                            if (curveSegments.Count == 1 || i == 0)
                            {
                                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(edge.GetStartPoint().Point3D, nurbsPatch, uvCache), degPointStart));
                            }
                            else
                            {
                                 uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(curveSeg.StartPoint.Point3D, nurbsPatch, uvCache), null));
                            }

                            if (segmentPoints.Count > 0)
                            {
                                foreach (var curvePoint in segmentPoints)
                                {
                                    uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(curvePoint.Item2.Point3D, nurbsPatch, uvCache), null));
                                }
                            }
                            else
                            {
                                // With no samples at all, the validated fill checks the single
                                // chord between the two segment ends and falls back to adaptive
                                // bisection when that chord misses the spline.
                                AddTrimCurveUvPointsValidated(uvPoints, curveSeg, TValueMin, TValueMax, nurbsPatch, segmentPoints, uvCache);
                            }
                            
                            
                            if (curveSegments.Count == 1 || i == curveSegments.Count - 1)
                            {
                                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(edge.GetEndPoint().Point3D, nurbsPatch, uvCache), degPointEnd));
                            }
                            else
                            {
                                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(curveSeg.EndPoint.Point3D, nurbsPatch, uvCache), null));
                            }
                        }
                        else
                        {
                            if (i == 0)
                            {
                                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(edge.GetStartPoint().Point3D, nurbsPatch, uvCache), degPointStart));
                            }
                            else
                            {
                                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(curveSeg.StartPoint.Point3D, nurbsPatch, uvCache), null));
                            }
                            
                            AddTrimCurveUvPointsValidated(uvPoints, curveSeg, TValueMin, TValueMax, nurbsPatch, segmentPoints, uvCache);
                            
                            if (i == curveSegments.Count - 1)
                            {
                                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(edge.GetEndPoint().Point3D, nurbsPatch, uvCache), degPointEnd));
                            }
                            else
                            {
                                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(GetUVAtEdgePoint(curveSeg.EndPoint.Point3D, nurbsPatch, uvCache), null));
                            }
                        }

                        if (uvPoints.Count > 1)
                        {
                            tcToHandle.Add(uvPoints);
                        }
                    }
                }

                // Two passes over the sample lists. A list whose points all sit on one patch
                // bound, or are poles of that bound's direction, is snapped exactly onto the
                // bound. In pass 0 this happens only when more than one point is not such a pole,
                // and those lists are removed, as are all off-bound lists. Lists left over, on a
                // bound but backed mainly by pole points, are snapped without condition in pass 1.
                for (var attempt = 0; attempt < 2; attempt++)
                {
                    for (var t = tcToHandle.Count - 1; t >= 0; t--)
                    {
                        var tcuvp = tcToHandle[t];

                        // if any of the pts on one edge is Umin (or V) on a degenerated edge an entire edge must be v/umin (since we do chunk-wise processing above)
                        // We do this to make sure we are really at the seam point
                        if (tcuvp.All(p => (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.U) || Math.Abs(nurbsPatch.UMin - p.Item1.X) < Tolerance.Snap))
                        {
                            if (attempt > 0 || tcuvp.Count(p => p.Item2 == null || (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.V)) > 1)
                            {
                                var newPoints = new List<Point2D>(tcuvp.Count);
                                foreach (var p in tcuvp)
                                {
                                    // Only U changes and V keeps its inverted value. A pole on the
                                    // list records the snapped UV.
                                    var newUVpoint = new Point2D(nurbsPatch.UMin, p.Item1.Y);
                                    newPoints.Add(newUVpoint);
                                    p.Item2?.AddAndValidateUVPoint(newUVpoint);
                                }

                                tcEquals.Add(new Tuple<List<Point2D>, bool>(newPoints, true));

                                if (attempt == 0)
                                {
                                    tcToHandle.RemoveAt(t);
                                }
                            }
                        }
                        else if (tcuvp.All(p => (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.U) || Math.Abs(nurbsPatch.UMax - p.Item1.X) < Tolerance.Snap))
                        {
                            if (attempt > 0 || tcuvp.Count(p => p.Item2 == null || (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.V)) > 1)
                            {
                                var newPoints = new List<Point2D>(tcuvp.Count);

                                foreach (var p in tcuvp)
                                {
                                    var newUVpoint = new Point2D(nurbsPatch.UMax, p.Item1.Y);
                                    newPoints.Add(newUVpoint);
                                    p.Item2?.AddAndValidateUVPoint(newUVpoint);
                                }

                                tcEquals.Add(new Tuple<List<Point2D>, bool>(newPoints, true));

                                if (attempt == 0)
                                {
                                    tcToHandle.RemoveAt(t);
                                }
                            }
                        }
                        else if (tcuvp.All(p => (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.V) || Math.Abs(nurbsPatch.VMin - p.Item1.Y) < Tolerance.Snap))
                        {
                            if (attempt > 0 || tcuvp.Count(p => p.Item2 == null || (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.U)) > 1)
                            {
                                var newPoints = new List<Point2D>(tcuvp.Count);

                                foreach (var p in tcuvp)
                                {
                                    var newUVpoint = new Point2D(p.Item1.X, nurbsPatch.VMin);
                                    newPoints.Add(newUVpoint);
                                    p.Item2?.AddAndValidateUVPoint(newUVpoint);
                                }

                                tcEquals.Add(new Tuple<List<Point2D>, bool>(newPoints, true));

                                if (attempt == 0)
                                {
                                    tcToHandle.RemoveAt(t);
                                }
                            }
                        }
                        else if (tcuvp.All(p => (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.V) || Math.Abs(nurbsPatch.VMax - p.Item1.Y) < Tolerance.Snap))
                        {
                            if (attempt > 0 || tcuvp.Count(p => p.Item2 == null || (p.Item2 != null && p.Item2.UorV == DegeneratedPoint.UV.U)) > 1)
                            {
                                var newPoints = new List<Point2D>(tcuvp.Count);
                                foreach (var p in tcuvp)
                                {
                                    var newUVpoint = new Point2D(p.Item1.X, nurbsPatch.VMax);
                                    newPoints.Add(newUVpoint);
                                    p.Item2?.AddAndValidateUVPoint(newUVpoint);
                                }

                                tcEquals.Add(new Tuple<List<Point2D>, bool>(newPoints, true));

                                if (attempt == 0)
                                {
                                    tcToHandle.RemoveAt(t);
                                }
                            }
                        }
                        else
                        {
                            if (tcuvp.Any(p => p.Item2 != null) && tcuvp.Count > 2)
                            {
                                // Degenerated point at the ends of the segment: move it to the patch bound the neighbours point to
                                var fp = tcuvp[0];
                                var sp = tcuvp[1];
                                for (var j = 2; j < tcuvp.Count; j++)
                                {
                                    var tp = tcuvp[j];
                                    if (j == 2)
                                    {
                                        // First point

                                        if (fp.Item2 != null)
                                        {
                                            // A fresh Point2D replaces the tuple's point, so the
                                            // UV object, which may also be held by the UV cache,
                                            // is not changed in place.
                                            fp = new Tuple<Point2D, DegeneratedPoint>(new Point2D(fp.Item1.X, fp.Item1.Y), fp.Item2);
                                            tcuvp[0] = fp;
                                            if(fp.Item2.UorV == DegeneratedPoint.UV.U)
                                            {
                                                // For a U pole, the bound is chosen from how u moves
                                                // over the next two points. With u going 0.3 then
                                                // 0.5, the first point goes to UMin; with 0.5 then
                                                // 0.3, it goes to UMax. V poles work the same way
                                                // with v.
                                                fp.Item1.X = tp.Item1.X > sp.Item1.X ? nurbsPatch.UMin : nurbsPatch.UMax;
                                            }
                                            else
                                            {
                                                fp.Item1.Y = tp.Item1.Y > sp.Item1.Y ? nurbsPatch.VMin : nurbsPatch.VMax;
                                            }
                                            fp.Item2?.AddAndValidateUVPoint(fp.Item1);
                                        }
                                    }

                                    if (j == tcuvp.Count - 1 && tp.Item2 != null)
                                    {
                                        tp = new Tuple<Point2D, DegeneratedPoint>(new Point2D(tp.Item1.X, tp.Item1.Y), tp.Item2);
                                        tcuvp[j] = tp;
                                        if (tp.Item2.UorV == DegeneratedPoint.UV.U)
                                        {
                                            // The last point uses the two points before it in the
                                            // same way.
                                            tp.Item1.X = fp.Item1.X > sp.Item1.X ? nurbsPatch.UMin : nurbsPatch.UMax;
                                        }
                                        else
                                        {
                                            tp.Item1.Y = fp.Item1.Y > sp.Item1.Y ? nurbsPatch.VMin : nurbsPatch.VMax;
                                        }
                                        tp.Item2.AddAndValidateUVPoint(tp.Item1);
                                    }

                                    fp = sp;
                                    sp = tp;
                                }
                            }

                            // Off-bound lists are kept as they are, with flag false, so the face
                            // cannot count as equal to the reference face.
                            tcEquals.Add(new Tuple<List<Point2D>, bool>(tcuvp.Select(p => p.Item1).ToList(), false));

                            if (attempt == 0)
                            {
                                tcToHandle.RemoveAt(t);
                            }
                        }
                    }
                }


                // This ends true only when every list was snapped to a bound and all points of all
                // lists lie on the same single bound, for example all at u = UMin. The face is
                // then left without geometry and the call still reports success.
                var isEqualToRefFace = tcEquals.Count > 0 && tcEquals.All(tc => tc.Item2);

                if (isEqualToRefFace)
                {
                    var eqg = tcEquals.All(tc => tc.Item1.All(p => Math.Abs(p.X - nurbsPatch.UMin) < Tolerance.Snap));
                    var eqx = tcEquals.All(tc => tc.Item1.All(p => Math.Abs(p.X - nurbsPatch.UMax) < Tolerance.Snap));
                    var eqi = tcEquals.All(tc => tc.Item1.All(p => Math.Abs(p.Y - nurbsPatch.VMin) < Tolerance.Snap));
                    var eqk = tcEquals.All(tc => tc.Item1.All(p => Math.Abs(p.Y - nurbsPatch.VMax) < Tolerance.Snap));

                    isEqualToRefFace = eqg || eqx || eqi || eqk;
                }
                
                if (isEqualToRefFace)
                {
                    newFace_PartOfOriginal.Geometry = null;
                    return true;
                }

                // Trim curves are rebuilt when the original patch had trim curves or when any list
                // lies off the bounds. An originally untrimmed patch whose edges all lie on its
                // bounds keeps an empty trim list.
                if (!nurbsTrimCurvesEmpty || tcEquals.Any(c => c.Item2 == false))
                {
                    var centerTrimCurves = new List<Tuple<CurveUV, List<Point3D>>>();
                    foreach (var tc in tcEquals)
                    {
                        var curveUV = new CurveUV() { TrimType = EnumTrimType.Boundary };
                        var point3DList = new List<Point3D>();
                        foreach (var p in tc.Item1)
                        {
                            var tcx = p.X;
                            var tcy = p.Y;

                            // The UV is carried in X and Y with Z = 0, in the 3D point type the
                            // following calls take.
                            point3DList.Add(new Point3D(tcx, tcy, 0));
                        }

                        centerTrimCurves.Add(new Tuple<CurveUV, List<Point3D>>(curveUV, point3DList));
                    }


                    // Runs over all UV lists together before any polyline is built from them.
                    NurbsSurfaceHelper.HandleUVPointsOnClosedPatchEdges(centerTrimCurves.Select(tup => tup.Item2).ToList(), nurbsPatch);

                    foreach (var cuv in centerTrimCurves)
                    {
                        var curveUV = cuv.Item1;
                        var point3DList = cuv.Item2;
                        
                        curveUV.CreateNurbsPolyline(point3DList.ToArray());
                        nurbsPatch.TrimCurves.Add(curveUV);
                    }
                }
            }
            else
            {
                // Non-NURBS geometry is regenerated from the face itself, using the surface's mesh
                // sizes when it has PrepareOptions.
                var prepareOptions = newFace_PartOfOriginal.Surface?.PrepareOptions;
                if (prepareOptions != null)
                {
                    newFace_PartOfOriginal.CreateGeometry(prepareOptions.MeshSizeU, prepareOptions.MeshSizeV);
                }
                else
                {
                    newFace_PartOfOriginal.CreateGeometry();
                }
            }

            return true;
        }

        /// <summary>
        /// Reports only the first pole found, in the order first row, last row, first column, last
        /// column. When there is none, degeneratedPoint3D is a default point and isU is false.
        /// </summary>
        public static bool CheckDegeneratedPatch(SurfaceTrimmedPatch nurbsPatch, out Point3D degeneratedPoint3D, out bool isU)
        {
            var degeneratedPoints = CheckNurbsPatchForDegeneratedPoints(nurbsPatch);

            if (degeneratedPoints.Count > 0)
            {
                degeneratedPoint3D = degeneratedPoints[0].Point;
                isU = degeneratedPoints[0].UorV == DegeneratedPoint.UV.U;
                return true;
            }

            isU = false;
            degeneratedPoint3D = new Point3D();
            return false;
        }

        /// <summary>
        /// Rows are ControlPoints[i] and are tagged V; columns are element 0 or the last element of
        /// every row and are tagged U. Each of the four sides is compared with its first control
        /// point using squared snap tolerance, so up to four poles are returned, and a patch
        /// collapsed to one point reports all four. Patches with fewer than two rows or columns
        /// report none.
        /// </summary>
        private static List<DegeneratedPoint> CheckNurbsPatchForDegeneratedPoints(SurfaceTrimmedPatch nurbsPatch)
        {
            // A degenerated point is where a whole first/last row or column of control points collapses into one point (a pole).

            if (nurbsPatch.ControlPoints.Length < 2 || nurbsPatch.ControlPoints[0].Length < 2)
            {
                return new List<DegeneratedPoint>();
            }

            var degeneratedPoints = new List<DegeneratedPoint>();
            
            // V min

            var p1 = nurbsPatch.ControlPoints[0][0];
            if (nurbsPatch.ControlPoints[0].All(p => p.DistanceToSquared(p1) < Tolerance.SnapSquared))
            {
                degeneratedPoints.Add(new DegeneratedPoint(){Point = (Point3D)p1, UorV = DegeneratedPoint.UV.V});
            }

            // V max
            var p2 = nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1][0];
            if (nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1].All(p => p.DistanceToSquared(p2) < Tolerance.SnapSquared))
            {
                degeneratedPoints.Add(new DegeneratedPoint(){ Point = (Point3D)p2, UorV = DegeneratedPoint.UV.V});
            }
            
            var p3 = nurbsPatch.ControlPoints[0][0];
            if (nurbsPatch.ControlPoints.All(p => p[0].DistanceToSquared(p3) < Tolerance.SnapSquared))
            {
                degeneratedPoints.Add(new DegeneratedPoint(){Point = (Point3D)p3, UorV = DegeneratedPoint.UV.U});
            }
            
            var p4 = nurbsPatch.ControlPoints[0][nurbsPatch.ControlPoints[0].Length - 1];
            if (nurbsPatch.ControlPoints.All(p => p[nurbsPatch.ControlPoints[0].Length - 1].DistanceToSquared(p4) < Tolerance.SnapSquared))
            {
                degeneratedPoints.Add(new DegeneratedPoint(){Point = (Point3D)p4, UorV = DegeneratedPoint.UV.U});
            }
            
            return degeneratedPoints;
        }


        /// <summary>
        /// True when p1 and p2 each lie within tolerance of any of the four corner control points.
        /// The corners are checked independently for each point, so both points may match the same
        /// corner. Distances are compared squared against tolerance squared.
        /// </summary>
        public static bool IsAnyPatchCornerControlPointsAtDiagonalEnds(Point3D p1, Point3D p2, SurfaceTrimmedPatch nurbsPatch, double tolerance)
        {
            var tolSquared = tolerance * tolerance;
            
            //Start UVmin, VMin corner all ways
            var anyConistent = p1.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[0][0]) < tolSquared;
            if (!anyConistent && p1.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1][0]) < tolSquared) //Vmin->Vmax           
            {
                anyConistent = true;
            }

            if (!anyConistent && p1.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1][nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1].Length - 1]) < tolSquared)
            {
                anyConistent = true;
            }
            
            if (!anyConistent && p1.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[0][nurbsPatch.ControlPoints[0].Length - 1]) < tolSquared)
            {
                anyConistent = true;
            }

            if (!anyConistent)
            {
                return false;
            }
            
            anyConistent = p2.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[0][0]) < tolSquared;
            if (!anyConistent && p2.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1][0]) < tolSquared) //Vmin->Vmax           
            {
                anyConistent = true;
            }

            if (!anyConistent && p2.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1][nurbsPatch.ControlPoints[nurbsPatch.ControlPoints.Length - 1].Length - 1]) < tolSquared)
            {
                anyConistent = true;
            }
            
            if (!anyConistent && p2.DistanceToSquared((Point3D)nurbsPatch.ControlPoints[0][nurbsPatch.ControlPoints[0].Length - 1]) < tolSquared)
            {
                anyConistent = true;
            }

            return anyConistent;
        }

        /// <summary>
        /// Full UV inversion of a 3D point on the patch, snapped to the patch domain.
        /// Reuses a UV projection cache to avoid redundant inversions for sampled 3D points.
        /// </summary>
        private static Point2D GetUVAtEdgePoint(Point3D point, SurfaceTrimmedPatch nurbsPatch, UvProjectionCache uvCache = null)
        {
            // A cache hit skips the inversion and returns the stored UV, which is already snapped.
            if (uvCache != null && uvCache.TryGet(point, out var cachedUV))
            {
                SurfaceHelperTiming.CountUvCacheHit();
                return cachedUV;
            }

            var inversionStart = SurfaceHelperTiming.Start();
            nurbsPatch.GetUVAtPoint((Point3DS)point, out var u, out var v, out _, out _);
            SurfaceHelperTiming.AddUvInversion(inversionStart);
            
            // Only the snapped UV is cached, so later hits see the same exact bound values as this
            // call.
            var snapped = SnapUvToPatchDomain(u, v, nurbsPatch);
            uvCache?.Add(point, snapped);
            return snapped;
        }

        /// <summary>
        /// Snaps a UV result to the patch UV bounds when within <see cref="UvDomainSnapTolerance"/> of UMin/UMax/VMin/VMax.
        /// This keeps the later domain-bound comparisons stable.
        /// </summary>
        private static Point2D SnapUvToPatchDomain(double u, double v, SurfaceTrimmedPatch nurbsPatch)
        {
            // Each axis snaps to at most one bound, with the minimum tested first. With UMax = 1,
            // u = 0.9999999995 lies within 1e-9 and becomes exactly 1, while u = 0.999999 stays as
            // it is.
            if (Math.Abs(u - nurbsPatch.UMin) < UvDomainSnapTolerance)
            {
                u = nurbsPatch.UMin;
            }
            else if (Math.Abs(u - nurbsPatch.UMax) < UvDomainSnapTolerance)
            {
                u = nurbsPatch.UMax;
            }

            if (Math.Abs(v - nurbsPatch.VMin) < UvDomainSnapTolerance)
            {
                v = nurbsPatch.VMin;
            }
            else if (Math.Abs(v - nurbsPatch.VMax) < UvDomainSnapTolerance)
            {
                v = nurbsPatch.VMax;
            }

            return new Point2D(u, v);
        }

        /// <summary>
        /// Seeded UV inversion at a known 3D point. Reuses caller cache; falls back to full inversion when the seeded inversion fails.
        /// </summary>
        private static Point2D GetUVAtEdgePointSeeded(Point3D point, SurfaceTrimmedPatch nurbsPatch, double uSeed, double vSeed, UvProjectionCache uvCache = null)
        {
            if (uvCache != null && uvCache.TryGet(point, out var cachedUV))
            {
                SurfaceHelperTiming.CountUvCacheHit();
                return cachedUV;
            }

            var inversionStart = SurfaceHelperTiming.Start();
            // The seed is the average of the neighbouring UVs. When the seeded inversion fails,
            // the full inversion below computes the result and also caches it.
            if (nurbsPatch.TryGetUVAtPointSeeded((Point3DS)point, uSeed, vSeed, out var u, out var v))
            {
                SurfaceHelperTiming.AddUvInversion(inversionStart);
                var snapped = SnapUvToPatchDomain(u, v, nurbsPatch);
                uvCache?.Add(point, snapped);
                return snapped;
            }

            SurfaceHelperTiming.AddUvInversion(inversionStart);
            return GetUVAtEdgePoint(point, nurbsPatch, uvCache);
        }

        /// <summary>
        /// Strict seam validation: mesh chord points on the candidate UV polyline must match <see cref="CurveSegment.Spline3D"/>
        /// within <see cref="Tolerance.SnapPlateSeam"/> (squared compare). Falls back to adaptive sampling otherwise.
        /// </summary>
        private static void AddTrimCurveUvPointsValidated(List<Tuple<Point2D, DegeneratedPoint>> uvPoints, CurveSegment curveSegment, double tMin, double tMax, SurfaceTrimmedPatch nurbsPatch, List<Tuple<double, CurvePoint>> segmentPoints, UvProjectionCache uvCache = null)
        {
            // The candidate polyline is the segment's two end UVs around the given sample UVs.
            // Every leg of it is tested, but only the inner samples are appended, because the
            // caller adds the segment ends itself.
            var boundaryTolerance = Tolerance.SnapPlateSeam;

            var candidate = new List<Tuple<double, Point2D>>(segmentPoints.Count + 2);
            candidate.Add(new Tuple<double, Point2D>(tMin, GetUVAtEdgePoint(curveSegment.Spline3D.GetPoint3D(tMin), nurbsPatch, uvCache)));

            foreach (var tp in segmentPoints)
            {
                var uv = GetUVAtEdgePoint(tp.Item2.Point3D, nurbsPatch, uvCache);
                candidate.Add(new Tuple<double, Point2D>(tp.Item1, uv));
            }

            candidate.Add(new Tuple<double, Point2D>(tMax, GetUVAtEdgePoint(curveSegment.Spline3D.GetPoint3D(tMax), nurbsPatch, uvCache)));

            var chordStart = SurfaceHelperTiming.Start();
            var snapOk = IsMeshChordWithinTolerance(candidate, curveSegment, nurbsPatch, boundaryTolerance);
            SurfaceHelperTiming.AddChordValidation(chordStart);

            // On success, the samples are used as they are. On failure, they are all discarded and
            // the whole t-range is resampled adaptively.
            if (snapOk)
            {
                for (var k = 1; k < candidate.Count - 1; k++)
                {
                    uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(candidate[k].Item2, null));
                }

                return;
            }

            SurfaceHelperTiming.CountAdaptiveFallback();
            AddTrimCurveUvPointsAdaptive(uvPoints, curveSegment, tMin, tMax, nurbsPatch, uvCache);
        }

        /// <summary>
        /// Mesh-chord deviation against <see cref="CurveSegment.Spline3D"/> for consecutive candidate UV samples.
        /// </summary>
        private static bool IsMeshChordWithinTolerance(List<Tuple<double, Point2D>> candidate, CurveSegment curveSegment, SurfaceTrimmedPatch nurbsPatch, double boundaryTolerance)
        {
            // Checked at 0.25/0.5/0.75 of each mesh leg.
            var chordParameters = new[] { 0.25, 0.5, 0.75 };
            // n candidates give n-1 legs and 3n-3 patch evaluations. The first chord point that
            // strays more than boundaryTolerance from the spline point at the same fraction fails
            // the whole polyline.
            var snapSquared = boundaryTolerance * boundaryTolerance;

            for (var k = 0; k < candidate.Count - 1; k++)
            {
                var ta = candidate[k].Item1;
                var tb = candidate[k + 1].Item1;
                var nurbsA = candidate[k].Item2;
                var nurbsB = candidate[k + 1].Item2;

                foreach (var param in chordParameters)
                {
                    // The UV point and the spline parameter are interpolated with the same
                    // fraction. For example, param 0.25 between t = 2 and t = 6 compares the patch
                    // point a quarter along the UV leg with the spline at t = 3.
                    var uMid = nurbsA.X + param * (nurbsB.X - nurbsA.X);
                    var vMid = nurbsA.Y + param * (nurbsB.Y - nurbsA.Y);
                    var nurbsMid = nurbsPatch.GetPoint3D(uMid, vMid);
                    var tMid = ta + param * (tb - ta);
                    var splineMid = curveSegment.Spline3D.GetPoint3D(tMid);
                    var dx = nurbsMid.X - splineMid.X;
                    var dy = nurbsMid.Y - splineMid.Y;
                    var dz = nurbsMid.Z - splineMid.Z;
                    if (dx * dx + dy * dy + dz * dz > snapSquared)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Recursive adaptive UV sampling within a <see cref="CurveSegment"/>'s t-range.
        /// Bisects in t-space; uses <see cref="GetUVAtEdgePointSeeded"/> seeded with the parent UVs. Stops when the chord
        /// midpoint is within <see cref="Tolerance.SnapPlateSeam"/> in 3D of the spline, or when the depth limit is reached.
        /// </summary>
        private static void AddTrimCurveUvPointsAdaptive(List<Tuple<Point2D, DegeneratedPoint>> uvPoints, CurveSegment curveSegment, double tMin, double tMax, SurfaceTrimmedPatch nurbsPatch, UvProjectionCache uvCache = null)
        {
            var adaptiveStart = SurfaceHelperTiming.Start();
            // The end UVs come from full inversion or the cache and anchor the recursion. They are
            // not appended here, because the caller adds the segment ends.
            var uvStart = GetUVAtEdgePoint(curveSegment.Spline3D.GetPoint3D(tMin), nurbsPatch, uvCache);
            var uvEnd = GetUVAtEdgePoint(curveSegment.Spline3D.GetPoint3D(tMax), nurbsPatch, uvCache);

            var boundaryTolerance = Tolerance.SnapPlateSeam;
            // Bounded depth: 8 levels gives at most ~256 segments per trim curve.
            const int maxDepth = 8;
            // Intervals shorter than this stop the recursion. For a t-range of 10 it is 1e-3,
            // unless Tolerance.Default is larger.
            var minDeltaT = Math.Max((tMax - tMin) * 1e-4, Tolerance.Default);

            // Counted only for the timing statistics; tiny segments are still refined.
            if (Point3DExtensions.DistanceToSquared(curveSegment.Spline3D.GetPoint3D(tMin), curveSegment.Spline3D.GetPoint3D(tMax)) < 1e-6)
            {
                SurfaceHelperTiming.CountTinyEdgeSegment();
            }

            var nodesBefore = SurfaceHelperTiming.RefineNodeCount;
            var segmentMaxedOut = false;

            var refinedUvPoints = new List<Tuple<double, Point2D>>();
            // forcedLevels 2 makes the first two levels split without a deviation test, so at
            // least three midpoints are produced when depth and minDeltaT allow. The output comes
            // back ordered by t, because each level appends its left half, then its midpoint, then
            // its right half.
            RefineTrimCurveUvInterval(refinedUvPoints, curveSegment, nurbsPatch, tMin, uvStart, tMax, uvEnd, maxDepth, forcedLevels: 2, boundaryTolerance, minDeltaT, ref segmentMaxedOut, uvCache);

            SurfaceHelperTiming.ReportSegmentNodeCount(SurfaceHelperTiming.RefineNodeCount - nodesBefore);
            if (segmentMaxedOut)
            {
                SurfaceHelperTiming.CountAdaptiveSegmentMaxedOut();
            }

            foreach (var refinedPoint in refinedUvPoints)
            {
                uvPoints.Add(new Tuple<Point2D, DegeneratedPoint>(refinedPoint.Item2, null));
            }
            SurfaceHelperTiming.AddAdaptiveSampling(adaptiveStart);
        }

        /// <summary>
        /// Depth-first bisection that appends (t, UV) midpoints in ascending t. An interval stops
        /// when depth or minDeltaT runs out, or when, after the forced levels, its chord midpoint
        /// on the patch lies within tolerance of the spline at tMid, or when the
        /// diminishing-returns guard bails out. segmentMaxedOut is set whenever a limit or the
        /// guard, rather than the tolerance, ended an interval.
        /// </summary>
        private static void RefineTrimCurveUvInterval(List<Tuple<double, Point2D>> output, CurveSegment curveSegment, SurfaceTrimmedPatch nurbsPatch, double ta, Point2D uva, double tb, Point2D uvb, int depth, int forcedLevels, double boundaryTolerance, double minDeltaT, ref bool segmentMaxedOut, UvProjectionCache uvCache = null)
        {
            // An exhausted interval adds no point, leaving the chord between its two ends in the
            // result.
            if (depth <= 0 || tb - ta < minDeltaT)
            {
                if (depth <= 0) SurfaceHelperTiming.CountRefineDepthExhausted();
                else SurfaceHelperTiming.CountRefineDeltaTExhausted();
                segmentMaxedOut = true;
                return;
            }

            SurfaceHelperTiming.CountRefineNode();
            var boundaryToleranceSquared = boundaryTolerance * boundaryTolerance;
            var tMid = 0.5 * (ta + tb);
            var p3TrimCurveMid = curveSegment.Spline3D.GetPoint3D(tMid);

            // Parent mesh-chord deviation, used by the diminishing-returns guard. Children whose deviation does not
            // shrink meaningfully signal that further subdivision will not help.
            double parentDeviation = -1d;
            // parentDeviation stays -1 during the forced levels, which also keeps the guard below
            // from running there.
            if (forcedLevels <= 0)
            {
                parentDeviation = MeshChordDeviationSquared(nurbsPatch, uva, uvb, p3TrimCurveMid);
                if (parentDeviation <= boundaryToleranceSquared)
                {
                    return;
                }
            }

            var newUVpoint = GetUVAtEdgePointSeeded(p3TrimCurveMid, nurbsPatch, 0.5 * (uva.X + uvb.X), 0.5 * (uva.Y + uvb.Y), uvCache);

            if (DiminishingReturnsGuardEnabled && parentDeviation > 0)
            {
                // Probe the squared mesh-chord deviation each child would have. If either is not clearly below the
                // parent's deviation, keep the midpoint and stop instead of spending the remaining depth budget.
                var lhsPreview = MeshChordDeviationSquared(nurbsPatch, uva, newUVpoint, curveSegment.Spline3D.GetPoint3D(0.5 * (ta + tMid)));
                var rhsPreview = MeshChordDeviationSquared(nurbsPatch, newUVpoint, uvb, curveSegment.Spline3D.GetPoint3D(0.5 * (tMid + tb)));
                // Both children must drop to 0.36 of the parent's squared deviation, that is 0.6
                // of the distance, for refinement to go on. With a parent at 1e-4, children at
                // 3e-5 and 2e-5 recurse, while 5e-5 on either side keeps just this midpoint and
                // stops.
                if (Math.Max(lhsPreview, rhsPreview) > DiminishingReturnsFactorSquared * parentDeviation)
                {
                    output.Add(new Tuple<double, Point2D>(tMid, newUVpoint));
                    SurfaceHelperTiming.CountDiminishingReturnsBail();
                    segmentMaxedOut = true;
                    return;
                }
            }

            // Left half (ta -> tMid)
            RefineTrimCurveUvInterval(output, curveSegment, nurbsPatch, ta, uva, tMid, newUVpoint, depth - 1, forcedLevels - 1, boundaryTolerance, minDeltaT, ref segmentMaxedOut, uvCache);

            // The midpoint is appended between the two recursive calls, which keeps the output
            // sorted by t.
            output.Add(new Tuple<double, Point2D>(tMid, newUVpoint));

            // Right half (tMid -> tb)
            RefineTrimCurveUvInterval(output, curveSegment, nurbsPatch, tMid, newUVpoint, tb, uvb, depth - 1, forcedLevels - 1, boundaryTolerance, minDeltaT, ref segmentMaxedOut, uvCache);
        }

        /// <summary>
        /// Squared 3D distance between the middle of a candidate UV-space mesh chord (evaluated on the patch) and the trim curve's corresponding 3D point at the chord's t-mid.
        /// </summary>
        private static double MeshChordDeviationSquared(SurfaceTrimmedPatch nurbsPatch, Point2D uva, Point2D uvb, Point3D p3TrimCurveMid)
        {
            // Evaluates the patch at the UV average of the two ends. The caller supplies the
            // spline point, so it decides which t the comparison uses.
            var p3Mesh = nurbsPatch.GetPoint3D(0.5 * (uva.X + uvb.X), 0.5 * (uva.Y + uvb.Y));
            var dx = p3Mesh.X - p3TrimCurveMid.X;
            var dy = p3Mesh.Y - p3TrimCurveMid.Y;
            var dz = p3Mesh.Z - p3TrimCurveMid.Z;
            return dx * dx + dy * dy + dz * dz;
        }

        /// <summary>
        /// Each unordered pair is processed once, in index order; 4 curves give (0,1), (0,2),
        /// (0,3), (1,2), (1,3) and (2,3). Earlier pairs can modify a curve before later pairs see
        /// it.
        /// </summary>
        public static void FindImplicitCurveIntersectionsAndAdjustCurves(List<Curve> curves)
        {
            for (var i = 0; i < curves.Count; i++)
            {
                var curve1 = curves[i];
                
                for (var j = i + 1; j < curves.Count; j++)
                {
                    var curve2 = curves[j];
                    PostProcessImplicitCurveIntersectionsAddPoints(curve1, curve2, curves);
                }
            }
        }

        private static void PostProcessImplicitCurveIntersectionsAddPoints(Curve curve1, Curve curve2, List<Curve> allCurvesInSurface)
        {
            PostProcessImplicitCurveIntersectionsAddPoints(curve1, curve2, allCurvesInSurface, out _ , out _);
        }

        public static void PostProcessImplicitCurveIntersectionsAddPoints(Curve curve1, Curve curve2, List<Curve> allCurvesInSurface, out List<CurvePoint> exactIntersections, out List<CurvePoint> tolerantIntersections,
            double? toleranceEndToEndPointDistance = null, ModifyCurveOptions modifyCurve1Options = ModifyCurveOptions.ModifyIfPossible, ModifyCurveOptions modifyCurve2Options = ModifyCurveOptions.ModifyIfPossible, bool removeSolutionsCloseToCurvePoints = true, bool loopCurvePointsListsToFindCommonPoints = true)
        {
            // A null curve yields two empty lists and no changes.
            if (curve1 == null || curve2 == null)
            {
                exactIntersections = new List<CurvePoint>();
                tolerantIntersections = new List<CurvePoint>();
                return;
            }

            var curveToLoopOn = curve1;
            var curveToFindClosestPoint = curve2;
            var turnRate = 100;
            var iterations = 4;
            var tolerance = 1E-6;
            var tolerantDistance = 4E-2;
            // curve1 drives the search against curve2. Exact hits are the return value, and near
            // misses within tolerantDistance come back as two point lists that share their
            // indices.
            exactIntersections = curveToLoopOn.FindNearestPointsCurveCurve(curveToFindClosestPoint, turnRate, iterations, tolerance, tolerantDistance, 
                toleranceEndToEndPointDistance??Tolerance.Snap, out var nearestPoints, out var nearestPointsOtherCurve, out _,
                removeSolutionsCloseToCurvePoints, loopCurvePointsListsToFindCommonPoints);
            
            
            // Each exact hit is attached to an existing curve point of curve1 if there is one,
            // otherwise to one of curve2, otherwise it is stored as a free intersection reference
            // on both curves. An existing point that does not yet lie on the other curve within
            // snap is moved onto it; one that already lies on it is only marked as intersecting.
            foreach (var pointOnCurve1 in exactIntersections)
            {
                var pointOnCurve1IsInCurvePoints = curve1.IsPointInCurvePoints(pointOnCurve1.Point3D, out var pointInSelf, out _, out _, out _);
                var pointOnCurve1IsOnCurve2 = curve2.IsPointInCurvePoints(pointOnCurve1.Point3D, out var pointInOtherCurve, out _, out _, out _);

                if (pointOnCurve1IsInCurvePoints && !pointInSelf.IntersectionCurves.Contains(curve2))
                {
                    if (!curve2.ICurvePointOnCurve(pointInSelf, out _, out _, out _, Tolerance.Snap))
                    {
                        curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve1, pointInSelf);
                    }
                    else
                    {
                        pointInSelf.AddIntersectionCurve(curve2);
                    }
                }
                else if (pointOnCurve1IsOnCurve2 && !pointInOtherCurve.IntersectionCurves.Contains(curve1))
                {
                    if (!curve1.ICurvePointOnCurve(pointInOtherCurve, out _, out _, out _, Tolerance.Snap))
                    {
                        curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, pointInOtherCurve);
                    }
                    else
                    {
                        pointInOtherCurve.AddIntersectionCurve(curve1);
                    }                    
                }
                else
                {
                    curve1.IntersectionReferences.AddIfValueNotExisting(pointOnCurve1);
                    curve2.IntersectionReferences.AddIfValueNotExisting(pointOnCurve1);
                }
            }

            // Near misses are closed by moving points until the curves meet, and the points
            // created that way are returned as tolerant intersections.
            tolerantIntersections = new List<CurvePoint>();
            for (var i = 0; i < nearestPoints.Count; i++)
            {
                var curvePoint = nearestPoints[i];
                var curvePointOtherCurve = nearestPointsOtherCurve[i];
                tolerantIntersections.AddRange(MakeTwoCurvesIntersectingByNearestPoints(curve1, curve2, curvePoint, curvePointOtherCurve,
                    allCurvesInSurface, modifyCurve1Options, modifyCurve2Options));
            }
        }

        /// <summary>
        /// Like the pairwise version, but currentLimit.Key is a curve made of sub-curves, listed in
        /// Value as (first segment index, sub-curve). Every intersection is returned together with
        /// the sub-curve that owns the segment it falls on, and points that cannot be placed on a
        /// segment of the key curve are dropped.
        /// </summary>
        public static void PostProcessImplicitGroupedCurveIntersectionsAddPoints(KeyValuePair<Curve, List<Tuple<int, Curve>>> currentLimit, Curve curve2, List<Curve> allCurvesInSurface,
            out List<Tuple<CurvePoint, Curve>> exactIntersectionsMap, out List<Tuple<CurvePoint, Curve>> tolerantIntersectionsMap)
        {
            exactIntersectionsMap = new List<Tuple<CurvePoint, Curve>>();
            tolerantIntersectionsMap = new List<Tuple<CurvePoint, Curve>>();
            if (currentLimit.Key == null || curve2 == null)
            {
                return;
            }

            var curveToLoopOn = currentLimit.Key;
            var curveToFindClosestPoint = curve2;
            var turnRate = 100;
            var iterations = 4;
            var tolerance = 1E-6;
            var tolerantDistance = 1.5E-2;
            var exactIntersections = curveToLoopOn.FindNearestPointsCurveCurve(curveToFindClosestPoint, turnRate, iterations, tolerance, tolerantDistance, 
                Tolerance.Snap, out var nearestPoints, out var nearestPointsOtherCurve, out _,
                true, true);
            
            foreach (var exactIntersection in exactIntersections)
            {
                // The curve-point test uses a tenth of the snap tolerance. When it fails, an
                // on-curve test with full snap supplies the segment index.
                var pointOnCurve1IsInCurvePoints = curveToLoopOn.IsPointInCurvePoints(exactIntersection.Point3D, out var closestPointOnCurve, out _, out _, out var segmentIndex
                    , Tolerance.Snap / 10);
                
                if (pointOnCurve1IsInCurvePoints || curveToLoopOn.ICurvePointOnCurve(exactIntersection, out _, out segmentIndex, out _, Tolerance.Snap))
                {
                    Curve curveStart = null;
                    Curve curveEnd = null;
                    
                    // With Value in ascending index order, this picks the last entry whose index
                    // is not above segmentIndex. For [(0,A), (5,B), (9,C)], index 7 gives B, index
                    // 5 gives B and index 12 gives C.
                    foreach (var indexCurve in currentLimit.Value)
                    {
                        if (indexCurve.Item1 == segmentIndex)
                        {
                            curveStart = indexCurve.Item2;
                            break;
                        }
                        
                        if (indexCurve.Item1 > segmentIndex)
                        {
                            if (curveEnd != null)
                            {
                                curveStart = curveEnd;
                                break;
                            }
                        }
                        else if (indexCurve == currentLimit.Value[currentLimit.Value.Count - 1] && segmentIndex > indexCurve.Item1)
                        {
                            curveStart = indexCurve.Item2;
                        }

                        curveEnd = indexCurve.Item2;
                    }


                    if (curveStart != null)
                    {
                        exactIntersectionsMap.Add(new Tuple<CurvePoint, Curve>(exactIntersection, curveStart));

                        var pointOnCurve2IsOnCurve1 = curve2.IsPointInCurvePoints(exactIntersection.Point3D, out var curveOnOtherPoint, out _, out _, out _);
                        
                        // A hit at an existing key-curve point marks that point. Otherwise a hit
                        // at an existing curve2 point is marked with the owning sub-curve, and
                        // otherwise it becomes a free reference on the sub-curve and curve2.
                        // Unlike the pairwise version, no point is moved here.
                        if (pointOnCurve1IsInCurvePoints && !closestPointOnCurve.IntersectionCurves.Contains(curve2))
                        {
                            closestPointOnCurve.AddIntersectionCurve(curve2);
                        }
                        else if (pointOnCurve2IsOnCurve1 && !curveOnOtherPoint.IntersectionCurves.Contains(curveStart))
                        {
                            curveOnOtherPoint.AddIntersectionCurve(curveStart);
                        }
                        else
                        {
                            curveStart.IntersectionReferences.AddIfValueNotExisting(exactIntersection);
                            curve2.IntersectionReferences.AddIfValueNotExisting(exactIntersection);
                        }
                    }
                }
            }

            // Near misses are resolved against the owning sub-curve, not the key curve. The
            // nearestPointsOtherCurve entry at the same index is the partner point.
            for (var i = 0; i < nearestPoints.Count; i++)
            {
                var nearestPoint = nearestPoints[i];
                
                var pointOnOtherCurveOnCurve1IsInCurvePoints = currentLimit.Key.IsPointInCurvePoints(nearestPoint.Point3D,
                    out _, out _, out _, out var segmentIndex, Tolerance.Snap / 10);

                if (pointOnOtherCurveOnCurve1IsInCurvePoints || currentLimit.Key.ICurvePointOnCurve(nearestPoint, out _, out segmentIndex, out _, Tolerance.Snap))
                {
                    Curve curveStart = null;
                    Curve curveEnd = null;

                    foreach (var supportedCurve in currentLimit.Value)
                    {
                        if (supportedCurve.Item1 == segmentIndex)
                        {
                            curveStart = supportedCurve.Item2;
                            break;
                        }
                        
                        if (supportedCurve.Item1 > segmentIndex)
                        {
                            if (curveEnd != null)
                            {
                                curveStart = curveEnd;
                                break;
                            }
                        }
                        else if (supportedCurve == currentLimit.Value[currentLimit.Value.Count - 1] && segmentIndex > supportedCurve.Item1)
                        {
                            curveStart = supportedCurve.Item2;
                        }

                        curveEnd = supportedCurve.Item2;
                    }


                    if (curveStart != null)
                    {
                        var otherCurvePoint = nearestPointsOtherCurve[i];
                        
                        foreach (var p in MakeTwoCurvesIntersectingByNearestPoints(
                                     curveStart, curve2,
                                     nearestPoint, otherCurvePoint, allCurvesInSurface,
                                     ModifyCurveOptions.ModifyIfPossible, ModifyCurveOptions.ModifyIfPossible))
                        {
                            tolerantIntersectionsMap.Add(new Tuple<CurvePoint, Curve>(p, curveStart));
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Makes two curves meet at a near-miss pair by moving curve points. Nothing changes when
        /// both options are DoNotModify. When only one is, nothing changes for a pair farther apart
        /// than SnapTolerant at which the curves are tangential with angle argument 5. Otherwise
        /// each point is first pulled into the other curve's projection plane where possible, then
        /// one or both curves are updated. Curve segments are rebuilt only when a point was added.
        /// </summary>
        public static List<CurvePoint> MakeTwoCurvesIntersectingByNearestPoints(Curve curve1, Curve curve2, CurvePoint pointOnCurve1, CurvePoint pointOnCurve2, List<Curve> allCurvesInSurface
            , ModifyCurveOptions curve1ModificationOption, ModifyCurveOptions curve2ModificationOption)
        {
            var addedCurvePoints = new List<CurvePoint>();
            if(curve1ModificationOption == ModifyCurveOptions.DoNotModify && curve2ModificationOption == ModifyCurveOptions.DoNotModify)
            {
                return addedCurvePoints;
            }

            if(curve1ModificationOption == ModifyCurveOptions.DoNotModify || curve2ModificationOption == ModifyCurveOptions.DoNotModify)
            {
                var p = pointOnCurve1.Point3D;
                if (!(p.DistanceTo(pointOnCurve2.Point3D) <= Tolerance.SnapTolerant)
                    && curve1.AreCurvesTangentialAtPointPair(curve2, pointOnCurve1.Point3D, pointOnCurve2.Point3D, 5, Tolerance.SnapTolerant))
                {
                    return addedCurvePoints;
                }
            }
            // fit1ToProjection concerns curve1's plane and moves the point on curve2;
            // fit2ToProjection is the reverse. tp and tp1 tell whether curve1 and curve2 have a
            // valid projection plane.
            var fit1ToProjection = TryFitToCurve1ProjectionPlane(curve1, curve2, pointOnCurve2, out var pointOnCurve2Moved, out var tp);
            var fit2ToProjection = TryFitToCurve1ProjectionPlane(curve2, curve1, pointOnCurve1, out var pointOnCurve1Moved, out var tp1);

            CurvePoint pointInSelf;
            CurvePoint pointInOther;

            // A moved point is looked up as a range from its old to its new position, and then the
            // point itself is relocated.
            if (pointOnCurve1Moved != null)
            {
                curve1.IsPointRangeInCurvePoints(pointOnCurve1.Point3D, pointOnCurve1Moved.Value, out pointInSelf, out _);
                pointOnCurve1.Point3D = pointOnCurve1Moved.Value;
            }
            else
            {
                curve1.IsPointInCurvePoints(pointOnCurve1.Point3D, out pointInSelf, out _, out _, out _);
            }

            if (pointOnCurve2Moved != null)
            {
                curve2.IsPointRangeInCurvePoints(pointOnCurve2.Point3D, pointOnCurve2Moved.Value, out pointInOther, out _);
                pointOnCurve2.Point3D = pointOnCurve2Moved.Value;
            }
            else
            {
                curve2.IsPointInCurvePoints(pointOnCurve2.Point3D, out pointInOther, out _, out _, out _);
            }

            // Neither curve has a projection plane, so both fits succeed trivially and each curve
            // is updated from the other's point.
            if (!tp && !tp1 && fit1ToProjection && fit2ToProjection)
            {
                curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve2, pointInSelf, pointOnCurve1);
                curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, pointInOther, pointOnCurve2);
                addedCurvePoints.Add(pointOnCurve2);
            }
            else if (!fit1ToProjection)
            {
                // curve1 has a plane that curve2's point could not be moved into, so only curve2
                // is updated.
                curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, pointInOther, pointOnCurve2);
                addedCurvePoints.Add(pointOnCurve2);
            } 
            else if (!fit2ToProjection)
            {
                // curve2 has a plane that curve1's point could not be moved into, so only curve1
                // is updated.
                curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve2, pointInSelf, pointOnCurve1);
                addedCurvePoints.Add(pointOnCurve2);
            }
            else
            {
                // At least one curve has a plane and both points fitted. The curve needing the
                // smaller deviation takes the other's point, and the second curve is then updated
                // to those coordinates. curve1 moves when its deviation is smaller, unless only
                // curve1 has an existing matching point, and it also moves whenever only curve2
                // has one.
                var c1Deviation = curve1.DeviationToNewPoint(pointOnCurve2);
                
                var c2Deviation = curve2.DeviationToNewPoint(pointOnCurve1);

                if (c1Deviation < c2Deviation && (pointInOther != null ||  pointInSelf == null) || (pointInSelf == null && pointInOther != null))
                {
                    curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve2, pointInSelf, pointOnCurve1);
                    pointOnCurve1.Point3D = new Point3D(pointOnCurve2.X, pointOnCurve2.Y, pointOnCurve2.Z);
                    curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, pointInOther, pointOnCurve2);
                    addedCurvePoints.Add(pointOnCurve2);
                }
                else
                {
                    curve2.UpdatePointCoordinatesFromIntersectingCurve(curve1, pointOnCurve1, pointInOther, pointOnCurve2);
                    pointOnCurve2.Point3D = new Point3D(pointOnCurve1.X, pointOnCurve1.Y, pointOnCurve1.Z);
                    curve1.UpdatePointCoordinatesFromIntersectingCurve(curve2, pointOnCurve2, pointInSelf, pointOnCurve1);
                    addedCurvePoints.Add(pointOnCurve1);
                }
            }

            if (addedCurvePoints.Count > 0)
            {
                curve1.CreateCurveSegments();
                curve2.CreateCurveSegments();
            }
            
            return addedCurvePoints;
        }

	    /// <summary>
	    /// Tries to move a point on the other curve into this curve's projection plane, when this curve has a valid projection plane.
	    /// </summary>
	    /// <param name="curve">Curve whose projection plane is used.</param>
	    /// <param name="otherCurve">Curve the point lies on.</param>
	    /// <param name="pointOnOtherCurve">Point to move.</param>
	    /// <param name="movedPointOnOtherCurve">The moved point, or null.</param>
	    /// <param name="curveHasProjection">Whether <paramref name="curve"/> has a valid projection plane.</param>
	    /// <returns>False when the curve has a projection plane but the point could not be moved into it.</returns>
        private static bool TryFitToCurve1ProjectionPlane(Curve curve, Curve otherCurve, CurvePoint pointOnOtherCurve, out Point3D? movedPointOnOtherCurve, out bool curveHasProjection)
        {
            curveHasProjection = curve.IsProjectionPlaneValid();
            movedPointOnOtherCurve = null;
            // The assignment inside the condition runs only when the curve has a plane, and a null
            // result from it is the only way to return false.
            if(curveHasProjection && 
               (movedPointOnOtherCurve = otherCurve.AdjustPointAlongCurveIntoOtherCurveProjection(pointOnOtherCurve.Point3D, curve, _maxDistToMovePoints))==null)
                return false;
            return true;
        }

        /// <summary>
        /// For each limit with an undefined restriction, the first edge returned by the mapping
        /// decides the side. Surface-backed limits get Inside or Outside; otherwise, with an owner
        /// plane, a left or right restriction in that plane; otherwise coordinate-axis
        /// restrictions. Limits whose mapping returns null or no edges are skipped.
        /// </summary>
        public static void SetRestrictionOnUndefinedLimitsBasedOnFace(Face face, IEnumerable<ISurfaceLimit> limitSurfaces, Func<ISurfaceLimit, IEnumerable<Edge>> limitToEdgesMapping, EnumCoordinate ownerPlane = EnumCoordinate.Undefined)
        {
            foreach (var limit in limitSurfaces)
            {
                if (limit != null && limit.HasUndefinedRestriction())
                {
                    var edgeOnLimit = limitToEdgesMapping.Invoke(limit)?.FirstOrDefault();
                    if (edgeOnLimit != null)
                    {
                        var limitElementIsWithinSurfaceLimit = limit.HasSurface(out _);
                        if (limitElementIsWithinSurfaceLimit)
                        {
                            SetInsideOrOutsideLimitRestriction(limit, edgeOnLimit, face);
                        }
                        else if (ownerPlane != EnumCoordinate.Undefined)
                        {
                            SetCurveLimitRestriction(limit, edgeOnLimit, face, ownerPlane);
                        }
                        else
                        {
                            SetCoordinatePlaneLimitRestriction(limit, edgeOnLimit, face);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits the curve reference's edges, in order, into runs that belong to the face. A run
        /// breaks at an edge not on the face and between consecutive edges that share no vertex.
        /// For example, e0 and e1 on the face, e2 off it and e3 on it gives [[e0, e1], [e3]].
        /// </summary>
        internal static List<List<Edge>> GetEdgeIntervalsOnFace(CurveReference cRef, Face face)
        {
            var toReturn = new List<List<Edge>>();
            if (cRef == null || face == null)
            {
                return toReturn;
            }

            var startNextEdgeInterval = true;
            for (var i = 0; i < cRef.Edges.Count; i++)
            {
                var lastEdge =  i > 0 ? cRef.Edges[i - 1] : null;
                var edge = cRef.Edges[i];

                if (!startNextEdgeInterval && lastEdge != null && lastEdge.GetCommonVertex(edge) == null)
                {
                    startNextEdgeInterval = true;
                }

                var faceContainsEdge = edge.Faces.Contains(face);

                if (faceContainsEdge && startNextEdgeInterval)
                {
                    toReturn.Add(new List<Edge>() {edge});
                    startNextEdgeInterval = false;
                }
                else if(faceContainsEdge)
                {
                    toReturn.LastOrDefault()?.Add(edge);
                }
                else
                {
                    startNextEdgeInterval = true;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Collects runs for every intersection curve of the limit, reaching each curve reference
        /// through the face edge on that curve. Curves with no edge on the face contribute nothing.
        /// </summary>
        internal static List<List<Edge>> GetEdgeIntervalsOnFace(SurfaceLimit limit, Face face)
        {
            var toReturn = new List<List<Edge>>();
            if (limit == null || face == null)
            {
                return toReturn;
            }

            foreach (var limitCurve in limit.IntersectionCurves)
            {
                var cRef = face.Edges.FirstOrDefault(e => e.Curve == limitCurve)?.CurveReference;

                toReturn.AddRange(GetEdgeIntervalsOnFace(cRef, face));
            }

            return toReturn;
        }

        private static void SetCoordinatePlaneLimitRestriction(ILimit limit, Edge edge, Face face)
        {
            if (!CanSetRestrictionFromFace(limit, edge, face, out _, out var insideFaceDir))
            {
                return;
            }
            
            SetCoordinatePlaneLimitRestriction(limit, insideFaceDir);
        }

        private static void SetCoordinatePlaneLimitRestriction(ILimit limit, Vector3DS insideFaceDir)
        {
            // The closest axis sets the restriction and further axes are added as extra
            // restrictions. Each is GreaterThan when the inward direction points along the
            // positive axis, otherwise LessThan.
            var axesAndDirections = Vector3DHelper.GetAxesClosestToVector((Vector3D)insideFaceDir);

            if (axesAndDirections.Count > 0)
            {
                limit.SetRestriction(axesAndDirections[0].InPositiveDirection ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan, axesAndDirections[0].Axis);
                for (var i = 1; i < axesAndDirections.Count; i++)
                {
                    limit.AddAdditionalRestriction(axesAndDirections[i].InPositiveDirection ? GeometryRestrictions.GreaterThan : GeometryRestrictions.LessThan, axesAndDirections[i].Axis);
                }
            }
            
        }

        /// <summary>
        /// Without an owner plane, this falls back to axis restrictions. Otherwise the cross
        /// product of the edge direction at its midpoint and the inward face direction is read on
        /// the owner plane's axis: negative gives RightSide, zero or positive gives LeftSide.
        /// </summary>
        public static void SetCurveLimitRestriction(ILimit limit, Edge edge, Face face, EnumCoordinate ownerPlane = EnumCoordinate.Undefined)
        {
            if (ownerPlane == EnumCoordinate.Undefined)
            {
                SetCoordinatePlaneLimitRestriction(limit, edge, face);
                return;
            }

            if (!CanSetRestrictionFromFace(limit, edge, face, out var edgePoint, out var insideFaceDir))
            {
                return;
            }

            var directionCrossInside = Vector3D.CrossProduct(edge.GetDirection(new CurvePoint(edgePoint)),
                (Vector3D)insideFaceDir);
            
            if (Vector3DHelper.GetComponent(directionCrossInside, ownerPlane) < 0)
            {
                limit.SetRestriction(GeometryRestrictions.RightSide, ownerPlane);
            }
            else
            {
                limit.SetRestriction(GeometryRestrictions.LeftSide, ownerPlane);
            }
        }

        /// <summary>
        /// Side effect: a face without geometry gets geometry created with arguments 4 and 4, so
        /// the inward direction at the edge midpoint can be evaluated.
        /// </summary>
        private static bool CanSetRestrictionFromFace(ILimit limit, Edge edge, Face face, out Point3D edgePoint, out Vector3DS insideFaceDir)
        {
            if (limit == null || edge == null || face == null)
            {
                edgePoint = new Point3D();
                insideFaceDir = new Vector3DS();
                return false;
            }
            
            if (face.Geometry == null)
            {
                face.CreateGeometry(4, 4);
            }

            edgePoint = edge.GetMidPoint();

            face.GetFaceDirectionOnEdge(edgePoint, edge, out insideFaceDir);
            return true;
        }

        private static void SetInsideOrOutsideLimitRestriction(ISurfaceLimit limit, Edge edge, Face face)
        {
            if (!CanSetRestrictionFromFace(limit, edge, face, out var edgePoint, out var insideFaceDir))
            {
                return;
            }

            var limitIsWithinSurfaceLimit = limit.HasSurface(out _, out var surface);

            if (!limitIsWithinSurfaceLimit)
            {
                return;
            }
            
            // Compares the limit surface normal at the edge midpoint with the inward face
            // direction. A positive dot product gives Inside and a negative one Outside. A value
            // below Tolerance.Default in size, meaning the inward direction is nearly tangent to
            // the limit surface, falls back to axis restrictions.
            var normalOfLimitDotdirectionInside = Vector3D.DotProduct(surface.GetSurfaceNormal(edgePoint), (Vector3D)insideFaceDir);
            if (Math.Abs(normalOfLimitDotdirectionInside) < Tolerance.Default)
            {
                SetCoordinatePlaneLimitRestriction(limit, insideFaceDir);
            }
            else
            {
                limit.SetRestriction(normalOfLimitDotdirectionInside > 0 ? GeometryRestrictions.Inside : GeometryRestrictions.Outside);
            }
        }

        /// <summary>
        /// Null limits, a null face or a face without edges count as within. Otherwise every vertex
        /// of the face must be within or on every limit, so one vertex outside any limit fails the
        /// face.
        /// </summary>
        public static bool IsFaceWithinLimits(IEnumerable<SurfaceLimit> limits, Face face)
        { 
            if (limits == null || face == null || face.Edges.Count <= 0)
            {
                return true;
            }

            foreach (var limit in limits)
            {
                foreach (var vertex in face.GetVertices())
                {
                    if (!limit.IsPointWithinOrOnLimit(vertex?.Point))
                    {
                        return false;
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// A curve is out of a limit only when none of its curve points is within or on it, and any
        /// one such limit makes it out. Null input counts as not out.
        /// </summary>
        public static bool IsCurveOutOfLimits(IEnumerable<SurfaceLimit> limits, Curve curve)
        {
            if (limits == null || curve == null)
            {
                return false;
            }

            foreach (var limit in limits)
            {
                if (IsCurveOutOfLimit(limit, curve))
                {
                    return true;
                }
            }
            
            return false;
        }

        private static bool IsCurveOutOfLimit(SurfaceLimit limit, Curve curve)
        {
            if (limit == null || curve == null)
            {
                return false;
            }

            foreach (var cp in curve.CurvePoints)
            {
                if (limit.IsPointWithinOrOnLimit(cp))
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Returns the first face, in the given order, whose vertices satisfy every limit; a face
        /// without edges always qualifies. Returns null when no face qualifies or either input is
        /// null.
        /// </summary>
        public static Face GetFaceWithinLimits(IEnumerable<SurfaceLimit> limits, IEnumerable<Face> faces)
        {
            if (faces == null || limits == null)
            {
                return null;
            }
            
            return faces.FirstOrDefault(f => IsFaceWithinLimits(limits,f));
        }

        /// <summary>
        /// Attaches an import-diagnostics error to the first face of the surface. For a plane, a substitute surface is built from the
        /// intersection of the plane with lines around the bounding box and used as the error graphics; otherwise the surface itself
        /// is used when it is not included in the graphics.
        /// </summary>
        /// <param name="parentSurfaceConcept"></param>
        /// <param name="bb">Bounding box the substitute graphics is built around.</param>
        /// <param name="surface"></param>
        public static void CreateErrorSurfaceForImportResultsGraphics(ISurfaceConcept parentSurfaceConcept, BoundingBox bb, Surface surface)
        {
            // Nothing is attached when the surface has no faces.
            if (surface == null || surface.Faces.Count == 0)
            {
                return;
            }

            PlaneObject plane = null;
            if (surface is PlaneObject p)
            {
                plane = p;
            }
            else if (surface.IsPlane(out var poPlane))
            {
                plane = poPlane;
            }

            if (plane != null)
            {
                var errorInfo = new ErrorInfo("Additional surface graphics", "")
                {
                    ParentSurfaceConcept = parentSurfaceConcept,
                    ErrorType = ErrorInfoType.ImportDiagnostics
                };

                if (surface.Faces[0].ErrorInfoList == null)
                {
                    surface.Faces[0].ErrorInfoList = new List<ErrorInfo>();
                }
                
                surface.Faces[0].ErrorInfoList.Add(errorInfo);

                // The box is cut with lines parallel to the axis along which the plane normal is
                // largest, so each line crosses the plane.
                var maxDim = Vector3DHelper.GetBiggestComponent(plane.GetNormal());

                // Expand receives 2% of the largest box extent; for a 10 by 4 by 2 box that is
                // 0.2.
                var dx = Math.Max(bb.MaxPoint.Z - bb.MinPoint.Z, Math.Max(bb.MaxPoint.X - bb.MinPoint.X, bb.MaxPoint.Y - bb.MinPoint.Y));

                var bbExpand = bb.Expand(dx * 0.02);

                var gplane = plane.GetPlane();

                var bbLinesToIntersect = new List<Tuple<Point3D, Point3D>>();

                switch (maxDim)
                {
                    case EnumCoordinate.X:
                        CreateBBLinesToIntersectXPlane(bbLinesToIntersect, bb, bbExpand);
                        break;
                    case EnumCoordinate.Y:
                        CreateBBLinesToIntersectYPlane(bbLinesToIntersect, bb, bbExpand);
                        break;
                    case EnumCoordinate.Z:
                        CreateBBLinesToIntersectZPlane(bbLinesToIntersect, bb, bbExpand);
                        break;
                }

                var pts = new List<Point3D>();
                foreach (var l in bbLinesToIntersect)
                {
                    // Each line meets the plane in one point, and the resulting 41 points form the
                    // outline of the graphics surface.
                    pts.Add(gplane.LineIntersection(l.Item1, l.Item2));
                }

                // The points become one straight-segment curve, added as the only curve of a new
                // surface that is then prepared for drawing.
                var pts2 = Curve.CreateCurveStraightSegments(pts);

                var surfaceForGraphics = new Surface();
                surfaceForGraphics.Name = surface.Name;
                
                var limit1 = surfaceForGraphics.AddCurve(pts2);
                surfaceForGraphics.UpdateVertexReferences();
                limit1.CreateEdges();
                surfaceForGraphics.Prepare();

                errorInfo.ErrorSurfaceForGraphics = surfaceForGraphics;
                return;
            }

            // A surface that is not a plane gets an error entry only when it is not already
            // included in the graphics, and the surface itself then serves as the graphics.
            if (!surface.IncludeInGraphics)
            {
                var errorInfo = new ErrorInfo("Additional surface graphics", "")
                {
                    ParentSurfaceConcept = parentSurfaceConcept,
                    ErrorType = ErrorInfoType.ImportDiagnostics
                };

                if (surface.Faces[0].ErrorInfoList == null)
                {
                    surface.Faces[0].ErrorInfoList = new List<ErrorInfo>();
                }
                surface.Faces[0].ErrorInfoList.Add(errorInfo);
                errorInfo.ErrorSurfaceForGraphics = surface;
            }
        }

        /// <summary>
        /// Builds 41 lines parallel to X, each reaching 100 units past the box at both ends. After
        /// one line at the min corner, four loops of five steps walk around the box's Y–Z
        /// cross-section at tenths of its extent: along Y at min Z, up Z at max Y, back along Y at
        /// max Z, and down Z at min Y. Within a loop the lines alternate between the expanded box
        /// face and the original one.
        /// </summary>
        private static void CreateBBLinesToIntersectXPlane(List<Tuple<Point3D, Point3D>> bbLinesToIntersect, BoundingBox bb, BoundingBox bbm)
        {
            bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bb.MinPoint.Y, bb.MinPoint.Z), new Point3D(bb.MaxPoint.X + 100, bb.MinPoint.Y, bb.MinPoint.Z)));
            var t1 = 1;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bbm.MinPoint.Z), new Point3D(bb.MaxPoint.X + 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bbm.MinPoint.Z)));
                t1++;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MinPoint.Z), new Point3D(bb.MaxPoint.X + 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MinPoint.Z)));
                t1++;
            }

            t1 = 1;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bbm.MaxPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bb.MaxPoint.X + 100, bbm.MaxPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1++;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bb.MaxPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bb.MaxPoint.X + 100, bb.MaxPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1++;
            }

            t1 = 9;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bbm.MaxPoint.Z), new Point3D(bb.MaxPoint.X + 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bbm.MaxPoint.Z)));
                t1--;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MaxPoint.Z), new Point3D(bb.MaxPoint.X + 100, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MaxPoint.Z)));
                t1--;
            }

            t1 = 9;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bbm.MinPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bb.MaxPoint.X + 100, bbm.MinPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1--;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X - 100, bb.MinPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bb.MaxPoint.X + 100, bb.MinPoint.Y, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1--;
            }
        }

        /// <summary>
        /// Same 41-line pattern as the X case, with lines parallel to Y around the X–Z
        /// cross-section: along X at min Z, up Z at max X, back along X at max Z, and down Z at min
        /// X.
        /// </summary>
        private static void CreateBBLinesToIntersectYPlane(List<Tuple<Point3D, Point3D>> bbLinesToIntersect, BoundingBox bb, BoundingBox bbm)
        {
            bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X, bb.MinPoint.Y - 100, bb.MinPoint.Z), new Point3D(bb.MinPoint.X, bb.MaxPoint.Y + 100, bb.MinPoint.Z)));
            var t1 = 1;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MinPoint.Y - 100, bbm.MinPoint.Z), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MaxPoint.Y + 100, bbm.MinPoint.Z)));
                t1++;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MinPoint.Y - 100, bb.MinPoint.Z), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MaxPoint.Y + 100, bb.MinPoint.Z)));
                t1++;
            }

            t1 = 1;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bbm.MaxPoint.X, bb.MinPoint.Y - 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bbm.MaxPoint.X, bb.MaxPoint.Y + 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1++;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MaxPoint.X, bb.MinPoint.Y - 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bb.MaxPoint.X, bb.MaxPoint.Y + 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1++;
            }

            t1 = 9;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MinPoint.Y - 100, bbm.MaxPoint.Z), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MaxPoint.Y + 100, bbm.MaxPoint.Z)));
                t1--;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MinPoint.Y - 100, bb.MaxPoint.Z), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MaxPoint.Y + 100, bb.MaxPoint.Z)));
                t1--;
            }

            t1 = 9;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bbm.MinPoint.X, bb.MinPoint.Y - 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bbm.MinPoint.X, bb.MaxPoint.Y + 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1--;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X, bb.MinPoint.Y - 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10), new Point3D(bb.MinPoint.X, bb.MaxPoint.Y + 100, bb.MinPoint.Z + t1 * (bb.MaxPoint.Z - bb.MinPoint.Z) / 10)));
                t1--;
            }
        }

        /// <summary>
        /// Same 41-line pattern, with lines parallel to Z around the X–Y cross-section: along X at
        /// min Y, along Y at max X, back along X at max Y, and back along Y at min X.
        /// </summary>
        private static void CreateBBLinesToIntersectZPlane(List<Tuple<Point3D, Point3D>> bbLinesToIntersect, BoundingBox bb, BoundingBox bbm)
        {
            bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X, bb.MinPoint.Y, bb.MinPoint.Z - 100), new Point3D(bb.MinPoint.X, bb.MinPoint.Y, bb.MaxPoint.Z + 100)));
            var t1 = 1;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bbm.MinPoint.Y, bb.MinPoint.Z - 100), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bbm.MinPoint.Y, bb.MaxPoint.Z + 100)));
                t1++;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MinPoint.Y, bb.MinPoint.Z - 100), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MinPoint.Y, bb.MaxPoint.Z + 100)));
                t1++;
            }

            t1 = 1;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bbm.MaxPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MinPoint.Z - 100), new Point3D(bbm.MaxPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MaxPoint.Z + 100)));
                t1++;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MaxPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MinPoint.Z - 100), new Point3D(bb.MaxPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MaxPoint.Z + 100)));
                t1++;
            }

            t1 = 9;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bbm.MaxPoint.Y, bb.MinPoint.Z - 100), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bbm.MaxPoint.Y, bb.MaxPoint.Z + 100)));
                t1--;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MaxPoint.Y, bb.MinPoint.Z - 100), new Point3D(bb.MinPoint.X + t1 * (bb.MaxPoint.X - bb.MinPoint.X) / 10, bb.MaxPoint.Y, bb.MaxPoint.Z + 100)));
                t1--;
            }

            t1 = 9;
            for (var i = 0; i < 5; i++)
            {
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bbm.MinPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MinPoint.Z - 100), new Point3D(bbm.MinPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MaxPoint.Z + 100)));
                t1--;
                bbLinesToIntersect.Add(new Tuple<Point3D, Point3D>(new Point3D(bb.MinPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MinPoint.Z - 100), new Point3D(bb.MinPoint.X, bb.MinPoint.Y + t1 * (bb.MaxPoint.Y - bb.MinPoint.Y) / 10, bb.MaxPoint.Z + 100)));
                t1--;
            }
        }

        /// <summary>
        /// Works on a new Curve filled by CopyFrom. It keeps the part below each maximum coordinate
        /// and above each minimum, one axis bound at a time.
        /// </summary>
        public static Curve GetCurveTrimmedByBB(Curve curve, BoundingBox bb)
        {
            var curve2 = new Curve();
            curve2.CopyFrom(curve);
            curve2.Trim(EnumIntersectPlane.X, bb.MaxPoint.X, GeometryRestrictions.LessThan, false);
            curve2.Trim(EnumIntersectPlane.Y, bb.MaxPoint.Y, GeometryRestrictions.LessThan, false);
            curve2.Trim(EnumIntersectPlane.Z, bb.MaxPoint.Z, GeometryRestrictions.LessThan, false);
            curve2.Trim(EnumIntersectPlane.X, bb.MinPoint.X, GeometryRestrictions.GreaterThan, false);
            curve2.Trim(EnumIntersectPlane.Y, bb.MinPoint.Y, GeometryRestrictions.GreaterThan, false);
            curve2.Trim(EnumIntersectPlane.Z, bb.MinPoint.Z, GeometryRestrictions.GreaterThan, false);
            return curve2;
        }

        /// <summary>
        /// When a closed curve was split into at least three pieces, the two pieces touching the
        /// closed curve's first point are joined into one. Slave outgoing angle codes at those
        /// pieces' starts that carry a direction become VectorGiven. When fewer than two such
        /// pieces are found, or the original is not closed, the input list is returned unchanged.
        /// </summary>
        internal static List<Curve> MergeClosedCurveConnectedEndsAfterSplit(Curve originalClosedCurve, List<Curve> curves, double tol)
        {
            var toReturn = new List<Curve>();

            if (!originalClosedCurve.IsClosedCurve() || curves.Count < 3)
            {
                toReturn = curves;
                return toReturn;
            }

            foreach (var curve in curves)
            {
                curve.SetIsClosed();
            }

            var pairToBeMerged = GetClosedCurvePair(originalClosedCurve, curves, tol);

            if (pairToBeMerged.Count == 2)
            {
                toReturn.AddRange(curves.Where(x => !pairToBeMerged.Contains(x)).ToList());

                if (pairToBeMerged[0].CurvePoints[0].AngleOutCode == EnumAngleCode.Slave)
                {
                    if (pairToBeMerged[0].CurvePoints[0].DirectionOut != default(Vector3DS))
                    {
                        pairToBeMerged[0].CurvePoints[0].AngleOutCode = EnumAngleCode.VectorGiven;
                    }
                }

                if (pairToBeMerged[1].CurvePoints[0].AngleOutCode == EnumAngleCode.Slave)
                {
                    if (pairToBeMerged[1].CurvePoints[0].DirectionOut != default(Vector3DS))
                    {
                        pairToBeMerged[1].CurvePoints[0].AngleOutCode = EnumAngleCode.VectorGiven;
                    }
                }

                var curve1Start = pairToBeMerged[0].CurvePoints[0];
                var curve1End = pairToBeMerged[0].CurvePoints[pairToBeMerged[0].CurvePoints.Count - 1];

                var curve2Start = pairToBeMerged[1].CurvePoints[0];
                var curve2End = pairToBeMerged[1].CurvePoints[pairToBeMerged[1].CurvePoints.Count - 1];

                // Orients the pair so the first piece ends where the second starts. Start to start
                // reverses the first piece, start to end reverses both, end to end reverses the
                // second, and end to start needs nothing.
                if (curve1Start.DistanceTo(curve2Start) < tol)
                {
                    pairToBeMerged[0].Reverse(false);
                }
                else if (curve1Start.DistanceTo(curve2End) < tol)
                {
                    pairToBeMerged[0].Reverse(false);
                    pairToBeMerged[1].Reverse(false);
                }
                else if (curve1End.DistanceTo(curve2End) < tol)
                {
                    pairToBeMerged[1].Reverse(false);
                }

                var newPoints = new List<CurvePoint>();

                newPoints.AddRange( pairToBeMerged[0].CurvePoints);
                // The second piece's first point duplicates the first piece's last point and is
                // skipped.
                newPoints.AddRange(pairToBeMerged[1].CurvePoints.GetRange(1, pairToBeMerged[1].CurvePoints.Count -1));

                var newCurve = Curve.CreateCurveCurvedSegments(newPoints);
                newCurve.Name = pairToBeMerged[0].Name;

                // The merged curve keeps the first piece's name and is linked to the closed
                // original through its end points. It is then reversed when its split start is
                // less than its split end.
                newCurve.CreateUnsplitOriginal(originalClosedCurve, newCurve.CurvePoints[0], newCurve.CurvePoints.Last(), true);

                if (newCurve.GetUnsplitOriginal().SplitStart.LessThan(newCurve.GetUnsplitOriginal().SplitEnd, Tolerance.Default))
                {
                    newCurve.Reverse(true);
                }
                // The merged curve goes last, after the other pieces in their original order.
                toReturn.Add(newCurve);
            }
            else
            {
                toReturn = curves;
            }

            return toReturn;
        }

        /// <summary>
        /// Takes, in list order, the first two pieces whose start or end lies within tol of the
        /// closed curve's first point. Fewer than two found means no merge.
        /// </summary>
        private static List<Curve> GetClosedCurvePair(Curve originalClosedCurve, List<Curve> curves, double tol)
        {
            var pair = new List<Curve>();
            if (!originalClosedCurve.IsClosedCurve())
            {
                return pair;
            }

            foreach (var curve in curves)
            {
                if (pair.Count >= 2)
                {
                    continue;
                }

                var dToStart = curve.CurvePoints.First().DistanceTo(originalClosedCurve.CurvePoints.First());
                var dToEnd = curve.CurvePoints.Last().DistanceTo(originalClosedCurve.CurvePoints.First());

                if (dToStart < tol  || dToEnd < tol)
                {
                    pair.Add(curve);
                    if (pair.Count == 2)
                    {
                        return  pair;
                    }
                }
            }
            return pair;
        }
    }
}
