using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.GeneralPanels;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using SurfaceGeometryConcepts;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Base class for all geometry part models.
    /// </summary>
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        #region create geometry concepts

        /// <summary>
        /// Create the surface concept.
        /// </summary>
        /// <param name="surf">The current SurfaceConceptBase object.</param>
        /// <param name="postfix"></param>
        /// <returns>The surface concept created.</returns>
        public SurfaceConcept CreateSurfaceConcept(SurfaceConceptBase surf, string postfix)
        {
            // The scriptable name is built from the source surface's scriptable name and the
            // display name from its display name, with the same postfix added to both.
            var surfaceConcept = CreateSurfaceChild<SurfaceConcept>($"{surf.ScriptableName}{postfix}");
            surfaceConcept.Name = $"{surf.Name}{postfix}";
            return surfaceConcept;
        }

        /// <summary>
        /// Create the nurbs surface concept.
        /// </summary>
        /// <returns>The surface concept created.</returns>
        public SurfaceNurbsConcept CreateSurfaceNurbsConcept(string name)
        {
            return CreateSurfaceChild<SurfaceNurbsConcept>(name);
        }

        /// <summary>
        /// Create the plane object concept.
        /// </summary>
        /// <returns>The surface concept created.</returns>
        public PlaneObjectConcept CreatePlaneObjectConcept(string name)
        {
            return CreateSurfaceChild<PlaneObjectConcept>(name);
        }

        /// <summary>
        /// Create the polygon surface concept.
        /// </summary>
        /// <returns>The surface concept created.</returns>
        public PolygonSurfaceConcept CreatePolygonSurfaceConcept(string name)
        {
            return CreateSurfaceChild<PolygonSurfaceConcept>(name);
        }

        /// <summary>
        /// Create the cylinder object concept.
        /// </summary>
        /// <returns>The surface concept created.</returns>
        public CylinderSurfaceConcept CreateCylinderSurfaceConcept(string name)
        {
            return CreateSurfaceChild<CylinderSurfaceConcept>(name);
        }
        
        /// <summary>
        /// Create the connection surface concept.
        /// </summary>
        /// <returns>The surface concept created.</returns>
        public ConnectionSurfaceConcept CreateConnectionSurfaceConcept(string name)
        {
            return CreateSurfaceChild<ConnectionSurfaceConcept>(name);
        }

        /// <summary>
        /// Create the facet surface concept
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public FacetSurfaceConcept CreateFacetSurfaceConcept(string name)
        {
            return CreateSurfaceChild<FacetSurfaceConcept>(name);
        }

        /// <summary>
        /// Create the surface concept
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public SurfaceObjectConcept CreateSurfaceObjectConcept(string name)
        {
            return CreateSurfaceChild<SurfaceObjectConcept>(name);
        }

        /// <summary>
        /// Create surface pre-generation geometry concept.
        /// </summary>
        /// <param name="name">Name of the surface wizard geometry.</param>
        /// <returns>The pre-generation surface wizard geometry concept.</returns>
        protected T CreateSurfaceWizardProperties<T>(string name) where T : SurfaceWizardProperties, new()
        {
            var concept = new T
            {
                Name = name
            };
            // The new properties object is registered on this part before it is returned.
            SurfaceWizardProperties.Add(concept);
            return concept;
        }

        /// <summary>
        /// Create the cell concept.
        /// </summary>
        /// <param name="name">Name of the cell concept to be created.</param>
        /// <returns>The cell concept created.</returns>
        public CellConcept CreateCellConcept(string name)
        {
            // The scriptable name carries the part prefix so it stays unique across parts, while
            // the display name stays unprefixed.
            var cellConcept = CreateChild<CellConcept>($"{GetScriptableNamePrefix()}{name}", "Geometry", false);
            cellConcept.Name = name;
            return cellConcept;
        }

        /// <summary>
        /// Create the compartment concept.
        /// </summary>
        /// <param name="name">Name of the compartment concept to be created.</param>
        /// <returns>The compartment concept created.</returns>
        public CompartmentConcept CreateCompartmentConcept(string name)
        {
            var compartmentConcept = CreateChild<CompartmentConcept>($"{GetScriptableNamePrefix()}{name}", "Geometry", false);
            compartmentConcept.Name = name;
            return compartmentConcept;
        }

        #endregion

        #region DataFlow

        /// <summary>
        /// This will make sure that events are fired when data flow only is
        /// used (which leaves the geometry part unbuilt)
        /// </summary>
        /// <param name="sourceArray"></param>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            // The geometry changed event is raised even though nothing is rebuilt, so listeners
            // still get notified when only the data flow runs.
            OnGeometryChanged(null);
        }

        #endregion

        #region GeometryPart

        /// <summary>
        /// A list of compartment concepts
        /// </summary>
        /// <returns></returns>
        public List<ICompartmentConcept> GetCompartmentConcepts()
        {
            return Compartments.Cast<ICompartmentConcept>().ToList();
        }

        /// <summary>
        /// A list of surface concepts
        /// </summary>
        /// <returns></returns>
        List<ISurfaceConcept> GetSurfaceConcepts()
        {
            return GetDescendantsOfTypeSurface().Cast<ISurfaceConcept>().ToList();
        }

        /// <summary>
        /// The bounding box of the geometry part.
        /// </summary>
        /// <returns>The bounding box.</returns>
        public BoundingBox BoundingBox
        {
            get
            {
                // The lock guards both the validity check and the rebuild. Two threads reading an
                // invalid box therefore rebuild once each in turn, rather than at the same time.
                lock (boundingBoxLock)
                {
                    if (boundingBox == null || !boundingBox.IsValid)
                    {
                        UpdateBoundingBox();
                    }
                    return boundingBox;
                }
            }
        }        

        /// <summary>
        /// Update the bounding box.
        /// </summary>
        /// New instance is created in order to avoid race conditions.
        protected virtual void UpdateBoundingBox()
        {
            lock (boundingBoxLock)
            {
                // A fresh instance is built on every update, so a box already returned to a caller
                // is not changed afterwards.
                boundingBox = new BoundingBox();
                boundingBox.Reset();
                // Getting the box rebuilds the geometry part, which can be costly. The result is
                // cached until boundingBox becomes invalid.
                boundingBox.Update(RebuildGeometryPart().BoundingBox);
            }
        }

        /// <summary>
        /// Gets a list of all slicing curves in the geometry part
        /// </summary>
        /// <returns></returns>
        public List<ICurve> GetAllCurves()
        {
            return Curves.Select(cur => cur.Curve).Cast<ICurve>().ToList();
        }

        /// <summary>
        /// Gets the geometry
        /// </summary>
        /// <returns></returns>
        public List<ISurface> GetAllSurfaces()
        {
            return GetAllSurfaces(false);
        }

        /// <summary>
        /// Gets the geometry
        /// </summary>
        protected List<ISurface> GetAllSurfaces(bool includedInGraphicsOnly)
        {
            var returnList = new List<ISurface>();
            foreach (var node in GetDescendantsOfTypeSurface())
            {
                if (!includedInGraphicsOnly || node.Surface.IncludeInGraphics)
                {
                    // A surface that has been split contributes its split pieces instead of
                    // itself, so the original and its pieces never both appear.
                    if (node.SplitSurfaces.Count > 0)
                    {
                        returnList.AddRange(node.SplitSurfaces);
                    }
                    else
                    {
                        returnList.Add(node.Surface);
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// A list of all surfaces to be included as part of the scantling creation
        /// </summary>
        /// <returns></returns>
        public virtual List<ISurface> GetSurfacesForScantlings()
        {
            return GetDescendantsOfTypeSurface().SelectMany(sur => sur.GetSurfacesForScantlings()).ToList().Cast<ISurface>()
                .ToList();
        }

        /// <summary>
        /// Find a curve concept based on the surface geometry curve name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ICurve FindCurve(string name)
        {
            return GetAllCurves().FirstOrDefault(curve =>
            {
                if (curve is Curve scantlingsLine)
                {
                    // Curves that are not of type Curve never match. Names are compared
                    // case-sensitively.
                    return scantlingsLine.Name.Equals(name);
                }

                return false;
            });
        }

        /// <summary>
        /// Find a surface based on the name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ISurface FindSurface(string name)
        {
            return GetAllSurfaces().FirstOrDefault(surf =>
            {
                if (surf is Surface scantlingsSurface)
                {
                    // Split pieces are searched as well, because GetAllSurfaces returns them in
                    // place of the parent surface.
                    return scantlingsSurface.Name.Equals(name);
                }

                return false;
            });
        }

        /// <summary>
        /// Find a all surface of a given type
        /// </summary>
        /// <param name="type"></param>
        /// <param name="type2"></param>
        /// <returns></returns>
        public virtual List<ISurfaceConcept> FindAllSurfacesOfType(EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 type2 = 0)
        {
            return GetDescendantsOfTypeSurface().Where(sur => sur.IsSurfacePartlyOfType(type, type2)).ToList().Cast<ISurfaceConcept>().ToList();
        }

        /// <summary>
        /// Finds a surface concept based on the scriptable name. Using extensible surface concepts which can be anything defined by a plugin.
        /// </summary>
        /// <param name="scriptableName"></param>
        /// <returns></returns>
        public virtual ISurfaceConcept FindSurfaceConcept(string scriptableName)
        {
            return GetDescendantsOfTypeSurface().FirstOrDefault(sur => sur.ScriptableName == scriptableName);
        }

        /// <summary>
        /// Finds a surface concept based on type. Return the first surface concept found that contains a surface definition with the type.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="type2"></param>
        /// <returns></returns>
        public virtual ISurfaceConcept FindSurfaceConcept(EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 type2 = 0)
        {
            return GetDescendantsOfTypeSurface().FirstOrDefault(x => x.IsSurfacePartlyOfType(type, type2));
        }

        #endregion

        /// <summary>
        /// Gets the descendants of type surface
        /// </summary>
        /// <returns></returns>
        public List<SurfaceConceptBase> GetDescendantsOfTypeSurface()
        {
            var returnList = new List<SurfaceConceptBase>();
            // Plain surfaces come first, followed by the panels of each combined panel in order.
            // FindSurfaceConcept and the other First-style lookups depend on this order.
            returnList.AddRange(Surfaces);
            foreach (var combinedPanel in CombinedPanels)
            {
                returnList.AddRange(combinedPanel.Panels);    
            }
            return returnList;
        }

        /// <summary>
        /// Gets the descendant of type generalpanel3D
        /// </summary>
        /// <returns></returns>
        public List<GeneralPanel3DBase> GetDescendantsOfTypeGeneralPanel3DBase()
        {
            var returnList = new List<GeneralPanel3DBase>();
            // Only surfaces that are GeneralPanel3DBase are included here, while combined panel
            // members are included as they are.
            returnList.AddRange(Surfaces.OfType<GeneralPanel3DBase>());
            foreach (var combinedPanel in CombinedPanels)
            {
                returnList.AddRange(combinedPanel.Panels);
            }
            return returnList;
        }

        /// <summary>
        /// Gets a list with all GeneralPanels that are connected to surfaces
        /// </summary>
        /// <returns>List of GeneralPanels</returns>
        public List<GeneralPanel> GetDescendantsOfTypeGeneralPanelConnectedToSurface()
        {
            var returnList = new List<GeneralPanel>();
            returnList.AddRange(Surfaces.OfType<GeneralPanel3DBase>().SelectMany(s => s.GeneralPanels));
            foreach (var combinedPanel in CombinedPanels)
            {
                returnList.AddRange(combinedPanel.Panels.SelectMany(s => s.GeneralPanels));
            }
            return returnList;
        }

        public List<UVNode> GetDescendantsOfTypeUVNode_OnDeserialized()
        {
            // The first call builds this list and caches it, and later calls return the same
            // cached list without rescanning the panels. The cache is not refreshed here, so
            // panels added after the first call are missing from the result.
            if (_nodesCacheDuringSerialization != null)
            {
                return _nodesCacheDuringSerialization;
            }

            _nodesCacheDuringSerialization = GetDescendantsOfTypeGeneralPanel().SelectMany(gp => gp.UVNodes).ToList();

            return _nodesCacheDuringSerialization;
        }

        /// <summary>
        /// Gets a list with all GeneralPanels
        /// </summary>
        /// <returns>List of GeneralPanels</returns>
        public virtual List<GeneralPanel> GetDescendantsOfTypeGeneralPanel()
        {
            return GetDescendantsOfTypeGeneralPanelConnectedToSurface();
        }

        /// <summary>
        /// Finds a surface concept based on the scriptable name, and then gets the transformed surface for that surface.
        /// </summary>
        /// <param name="scriptableName">The surface concept scriptable name that the transformed surface is found on.</param>
        /// <returns></returns>
        public ISurfaceConcept FindTransformedSurface(string scriptableName)
        {
            var surfaceConcept = FindSurfaceConcept(scriptableName) as SurfaceConceptBase;
            // When no concept has this scriptable name, the result is null rather than an
            // exception.
            if (surfaceConcept == null) return null;
            
            return FindTransformedSurface(surfaceConcept);
        }

        /// <summary>
        /// Splits all panels and returns the nodes sorted after given sortCriterion XYZ.
        /// </summary>
        /// <param name="value">Position of the new surface in x, y, or z coordinate.</param>
        /// <param name="axis">Specifies if the new surface is facing x, y, or z coordinate.</param>
        /// <param name="existingSurfaces">List with existing surfaces.</param>
        /// <param name="changedSurfaces">List with surfaces that are split due to the new surface.</param>
        /// <param name="sortCriterion">Specifies how the returned nodes should be sorted.</param>
        /// <param name="intersectStarboardSide">Decides if only the starboard side or the whole surface will be considered for phantom surfaces with origin at AP centerline</param>
        /// <param name="feasibleDomain">Panels beyond this bounding box will be ignored.</param>
        /// <returns>All existing nodes along the new surface.</returns>
        public List<UVNode> SplitPanelsAndGetNodesSorted(
            LengthParameter value, EnumCoordinate axis, List<GeneralPanel3DBase> existingSurfaces, 
            HashSet<GeneralPanel3DBase> changedSurfaces, EnumSortCriterion sortCriterion,
            bool intersectStarboardSide = false, BoundingBox feasibleDomain = null)
        {
            var nodes = new List<UVNode>();
            foreach (var existingSurface in existingSurfaces)
            {
                if (existingSurface == null) 
                    continue;

                // Only the first general panel of each surface is split. First() throws if a
                // surface has no general panels.
                var panel = existingSurface.GeneralPanels.First();
                // The segments are copied before the loop because inserting a node splits segments
                // and changes panel.UVSegments while it is being iterated.
                var segmentsToSplit = new List<UVSegment>(panel.UVSegments);
                foreach (var segment in segmentsToSplit)
                { 
                    UVNode nodeAtSplit = null;
                    bool changed = false;
                    Dictionary<GeneralPanel, UVSegmentIntersectionPoint> foundPoints;

                    switch (axis)
                    {
                        case EnumCoordinate.Y:
                            foundPoints = segment.FindSplitPointsU(value);
                            // A split is skipped when the intersection point on this panel has Y <
                            // 0, unless intersectStarboardSide is set. The point is also skipped
                            // when it falls outside feasibleDomain (widened by Tolerance.Snap).
                            // The indexer foundPoints[panel] throws if the dictionary is non-empty
                            // but has no entry for this panel.
                            if (foundPoints != null &&
                                foundPoints.Any() &&
                                (intersectStarboardSide || !(foundPoints[panel].Point.Y < 0)) &&
                                (feasibleDomain == null || feasibleDomain.Includes(foundPoints[panel].Point, Tolerance.Snap)))
                            {
                                // Each insertion gets its own undo scope. The scope is completed
                                // only when the panel actually changed, so a no-op insert never
                                // leaves an undo step.
                                using (var transaction = BeginUndoScope())
                                {
                                    changed = panel.InsertNodeAtU(segment, value, foundPoints, out nodeAtSplit);
                                    if (changed)
                                    {
                                        transaction.Complete();
                                    }
                                }
                            }
                            // The surface is recorded as changed only after its undo scope has
                            // been completed.
                            if (changed)
                            {
                                changedSurfaces.Add(existingSurface);
                            }
                            break;
                        case EnumCoordinate.Z:
                            foundPoints = segment.FindSplitPointsV(value);
                            if (foundPoints != null && 
                                foundPoints.Any() &&
                                (intersectStarboardSide || !(foundPoints[panel].Point.Y < 0)) &&
                                (feasibleDomain == null || feasibleDomain.Includes(foundPoints[panel].Point, Tolerance.Snap)))
                            {
                                using (var transaction = BeginUndoScope())
                                {
                                    changed = panel.InsertNodeAtV(segment, value, foundPoints, out nodeAtSplit);
                                    if (changed)
                                    {
                                        transaction.Complete();
                                    }
                                }
                            }
                            if (changed)
                            {
                                changedSurfaces.Add(existingSurface);
                            }
                            break;
                        default:
                            // Only x and z are handled. A y axis, or any other value, throws
                            // before any panel is touched for that segment, but earlier surfaces
                            // may already have been split and committed.
                            throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
                    }

                    // A split node is kept only if it lies more than Tolerance.Snap away from
                    // every node already collected. Neighbouring panels that share an edge each
                    // report the same split point, and this check keeps it once. The check is
                    // linear per node, so the whole collection is quadratic in the number of
                    // nodes.
                    if (nodeAtSplit != null && nodes.TrueForAll(n =>
                        n.CurvePoint.DistanceToSquared(nodeAtSplit.CurvePoint) > Tolerance.SnapSquared))
                    {
                        nodes.Add(nodeAtSplit);
                    }
                }
            }

            return GetSortedNodeList(nodes, sortCriterion);
        }

        /// <summary>
        /// Gets all existing segments along the new surface and returns intersection points sorted after given sortCriterion XYZ.
        /// </summary>
        /// <param name="value">Position of the new surface in x, y, or z coordinate.</param>
        /// <param name="axis">Specifies if the new surface is facing x, y, or z coordinate.</param>
        /// <param name="existingSurfaces">List with existing surfaces.</param>
        /// <param name="sortCriterion">Specifies how the returned nodes should be sorted.</param>
        /// <param name="feasibleDomain">Panels beyond this bounding box will be ignored.</param>
        /// <returns>All existing points where segments intersect with the new surface.</returns>
        public static List<Tuple<Point3D, UVSegment>> GetIntersectingPanelsSorted(
            LengthParameter value, EnumCoordinate axis, List<GeneralPanel3DBase> existingSurfaces, 
            EnumSortCriterion sortCriterion, BoundingBox feasibleDomain = null)
        {
            var panels = new List<Tuple<Point3D, UVSegment>>();
            foreach (var existingSurface in existingSurfaces)
            {
                if (existingSurface == null) 
                    continue;

                var panel = existingSurface.GeneralPanels.First();
                var segmentsToIterate = new List<UVSegment>(panel.UVSegments);
                foreach (var segment in segmentsToIterate)
                {
                    Point3D? point;

                    switch (axis)
                    {
                        case EnumCoordinate.Y:
                            // Here only intersection points are computed, so unlike the split
                            // method nothing is modified and no undo scope is needed.
                            point = segment.IntersectU(value);
                            break;
                        case EnumCoordinate.Z:
                            point = segment.IntersectV(value);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
                    }

                    // Duplicate rejection runs before the feasibleDomain check. A point outside
                    // the domain is not added, so it cannot block a later point near it.
                    if (point.HasValue && panels.TrueForAll(p => (p.Item1-point.Value).LengthSquared > Tolerance.SnapSquared))
                    {
                        if (feasibleDomain == null || feasibleDomain.Includes(point.Value, Tolerance.Snap))
                        {
                            panels.Add(new Tuple<Point3D, UVSegment>(point.Value, segment));
                        }
                    }
                }
            }

            return GetSortedSegmentIntersectionPointList(panels, sortCriterion);
        }

        /// <summary>
        /// Gets all nodes along a new segment and returns existing points along that segment.
        /// </summary>
        /// <param name="segment">Segment for analyses.</param>
        /// <param name="existingSurfaces">List with existing surfaces.</param>
        /// <param name="changedSurfaces">Surfaces that should be split.</param>
        ///<returns>All nodes along a new segment.</returns>
        public static List<UVNode> GetNodesAtNewSegmentSorted(
            UVSegment segment, List<GeneralPanel3DBase> existingSurfaces, HashSet<GeneralPanel3DBase> changedSurfaces)
        {
            // The segment is wrapped once and reused for every split, and it is also the curve the
            // result is sorted along.
            var newCurve = new TempUVSegment(segment, true);

            var nodes = new List<UVNode>();
            foreach (var existingSurface in existingSurfaces)
            {
                // Surfaces without general panels are skipped, as is the panel that owns the
                // segment itself, so a segment is never split against its own panel. A null entry
                // in existingSurfaces throws here, unlike the other two methods.
                if (existingSurface.GeneralPanels.Count <= 0 || 
                    existingSurface == segment.ParentPanel3D) 
                    continue;

                var segmentsToIterate = new List<UVSegment>(existingSurface.GeneralPanels[0].UVSegments);
                foreach (var iulsurSegment in segmentsToIterate)
                {
                    // A surface is added to changedSurfaces only when a split happened. A node
                    // returned without a split, such as an existing node at the crossing, is still
                    // collected.
                    if (iulsurSegment.SplitAtTempSegment(newCurve, out var nodeAtSplit))
                    {
                        changedSurfaces.Add(existingSurface);
                    }

                    if (nodeAtSplit != null && nodes.TrueForAll(n =>
                        n.CurvePoint.DistanceToSquared(nodeAtSplit.CurvePoint) > Tolerance.SnapSquared))
                    {
                        nodes.Add(nodeAtSplit);
                    }
                }
            }

            return GetNodeListSortedAlongSegment(nodes, newCurve);
        }

        /// <summary>
        /// Gets node list sorted after given sortCriterion XYZ.
        /// </summary>
        /// <param name="unsortedNodes">List with nodes.</param>
        /// <param name="sortCriterion">Specifies how the returned list should be sorted.</param>
        /// <returns>A sorted list of nodes.</returns>
        private static List<UVNode> GetSortedNodeList(List<UVNode> unsortedNodes, EnumSortCriterion sortCriterion)
        {
            switch (sortCriterion)
            {
                case EnumSortCriterion.IncreasingX:
                    // Lowercase criteria sort ascending by the node's curve point coordinate, and
                    // the uppercase ones (X, Y, Z) sort descending. For example, nodes at X = 5,
                    // 2, 9 come back as 2, 5, 9 for x and as 9, 5, 2 for X.
                    return unsortedNodes.OrderBy(n => n.CurvePoint.X).ToList();
                case EnumSortCriterion.IncreasingY:
                    return unsortedNodes.OrderBy(n => n.CurvePoint.Y).ToList();
                case EnumSortCriterion.IncreasingZ:
                    return unsortedNodes.OrderBy(n => n.CurvePoint.Z).ToList();
                case EnumSortCriterion.DecreasingX:
                    return unsortedNodes.OrderByDescending(n => n.CurvePoint.X).ToList();
                case EnumSortCriterion.DecreasingY:
                    return unsortedNodes.OrderByDescending(n => n.CurvePoint.Y).ToList();
                case EnumSortCriterion.DecreasingZ:
                    return unsortedNodes.OrderByDescending(n => n.CurvePoint.Z).ToList();
                default:
                    throw new ArgumentOutOfRangeException(nameof(sortCriterion), sortCriterion, null);
                // NONE returns an empty list rather than the nodes unsorted, so a caller of
                // SplitPanelsAndGetNodesSorted that passes NONE still splits the panels but gets
                // no nodes back. This case sits after default, but switch order does not matter in
                // C#, so NONE never throws.
                case EnumSortCriterion.Undefined:
                    return new List<UVNode>();
            }
        }

        /// <summary>
        /// Gets node list sorted along a given segment. 
        /// </summary>
        /// <param name="unsortedNodes">List with nodes.</param>
        /// <param name="segmentToSortAlong">Segment.</param>
        /// <returns>A sorted list of nodes.</returns>
        private static List<UVNode> GetNodeListSortedAlongSegment(List<UVNode> unsortedNodes, TempUVSegment segmentToSortAlong)
        {
            // Each node is keyed by a fresh VertexReference, so the dictionary maps the reordered
            // references back to their nodes. Duplicate points do not collide, because each
            // reference is a separate object.
            var vertexNodeDictionary = new Dictionary<VertexReference, UVNode>();
            var vertexReferenceList = new List<VertexReference>();
            foreach (var unsortedNode in unsortedNodes)
            {
                var vertexRef = new VertexReference {Point = unsortedNode.CurvePoint};
                vertexNodeDictionary.Add(vertexRef, unsortedNode);
                vertexReferenceList.Add(vertexRef);
            }

            // The reference list is sorted in place along the curve, and the nodes are then
            // rebuilt in that order.
            CurveReference.SortVertices(segmentToSortAlong.Curve, ref vertexReferenceList, true, null);

            var nodeList = new List<UVNode>();
            foreach (var vertexReference in vertexReferenceList)
            {
                nodeList.Add(vertexNodeDictionary[vertexReference]);
            }

            return nodeList;
        }
    }
}
