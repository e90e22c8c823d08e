/*
 * Merges overlapping planar surface concepts, removes surfaces, owners and panels in bulk, flags
 * nodes that sit too close together, deletes invalid panels, and decides whether panel segments
 * may be deleted. ResolveOverlappingSurfaces groups the candidate surfaces by shared plane and
 * puts piecewise planar ones in one extra group. It joins each overlap group in parallel, removes
 * the originals through DeleteSurfaces_PerformanceOptimized and then builds new concepts from the
 * joined geometry. ValidateNodes first groups panels by location plane and then compares node
 * positions inside each group. Several virtual hooks here return null, false or true, and derived
 * classes override them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;


namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// A collection of aggregated surface concept, which can link to geometry and have metadata. 
    /// Primary container of concepts in the SmartDesign specification.
    /// </summary>
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        public void ResolveOverlappingSurfaces()
        {
            //
            // Find planar continuous surfaces
            //
            var
                surfaceGroups =
                    new List<Tuple<PlaneObject, List<SurfaceConceptBase>>>(); //Collection of planes => surfaces on plane
            // Pairs each planar surface with the plane found for it, so IsPlane runs only once per
            // surface.
            var planeSurfaceTupple = new List<Tuple<SurfaceConceptBase, PlaneObject>>();

            var piecewisePlaneSurfaces = new List<SurfaceConceptBase>();

            var newSurfaces = new List<Tuple<string, SurfaceGeometry.Surface>>();
            // A set gives DeleteSurfaces_PerformanceOptimized fast Contains checks while it scans
            // every surface and every owner's targets.
            var removeSurfaceConcepts = new HashSet<SurfaceConceptBase>();

            foreach (var surface in Surfaces)
            {
                // Unbounded planes, owner surfaces and reference surfaces are never merged, and a
                // surface that is neither planar nor piecewise planar is skipped as well.
                if (!surface.Surface.IsUnboundedPlane() && !surface.IsOwner && !surface.IsReferenceSurface)
                {
                    if (surface.Surface.IsPlane(out var plane))
                    {
                        planeSurfaceTupple.Add(new Tuple<SurfaceConceptBase, PlaneObject>(surface, plane));
                    }
                    else if (surface.Surface.IsPiecewisePlane())
                    {
                        piecewisePlaneSurfaces.Add(surface);
                    }
                }
            }

            // Grouping is first-match: each surface joins the first existing group whose plane
            // IsSamePlaneAs its own, or opens a new group keyed by its plane. For example,
            // surfaces A, B and C, with A and C on one plane, give the groups [A, C] and [B].
            foreach (var (surfaceConcept, surfacePlaneObj) in planeSurfaceTupple)
            {
                var currSurface = surfaceConcept;
                var currPlane = surfacePlaneObj;

                var addedToExistingPlane = false;
                foreach (var (plane, list) in surfaceGroups)
                {
                    var currSurfaceGroup = list;
                    if (currPlane.IsSamePlaneAs(plane))
                    {
                        addedToExistingPlane = true;
                        currSurfaceGroup.Add(currSurface);
                        break;
                    }
                }

                if (!addedToExistingPlane)
                {
                    surfaceGroups.Add(new Tuple<PlaneObject, List<SurfaceConceptBase>>(currPlane,
                        new List<SurfaceConceptBase> { currSurface }));
                }
            }

            //Add piecewise planes to the list. Just so they are processed as well. They will be added with no surfaceGeomertry::plane specified. To avoid calling IsPiecewisePlane multiple times on them, we add them while removing the others. 
            surfaceGroups.Add(new Tuple<PlaneObject, List<SurfaceConceptBase>>(null, piecewisePlaneSurfaces));

            // One result slot is allocated per group, so each parallel iteration writes only to
            // its own index and the outer list needs no locking.
            var joinedSurfaces = new List<Tuple<List<SurfaceGeometry.Surface>, List<SurfaceConceptBase>>>();
            for (int i = 0; i < surfaceGroups.Count; i++)
            {
                joinedSurfaces.Add(new Tuple<List<SurfaceGeometry.Surface>, List<SurfaceConceptBase>>(new List<SurfaceGeometry.Surface>(), new List<SurfaceConceptBase>()));
            }

            //
            // Resolve overlapping surfaces
            //
            Parallel.For(0, surfaceGroups.Count, new SurfaceGeometryParallelOptions(Environment.ProcessorCount), iGroup =>
                {
                    // The plane is not used in the body; only the surface list feeds the overlap
                    // search, so the piecewise group with its null plane is handled like the
                    // others.
                    var (plane, surfacesOnPlane) = surfaceGroups[iGroup];
                    // The piecewise group is always appended, even when it is empty, and this
                    // return skips it.
                    if (surfacesOnPlane.Count <= 0)
                    {
                        return;
                    }
                    try
                    {
                        var overlappingGroups = SurfaceConceptHelper.FindOverlappingSurfaces(surfacesOnPlane);
                        foreach (var overlappingGroup in overlappingGroups)
                        {
                            // A group with a single surface has no overlap, so there is nothing to
                            // join.
                            if (overlappingGroup.Count <= 1)
                            {
                                continue;
                            }

                            var joinedSurface = SurfaceGeometry.Surface.Join(overlappingGroup.Select(s => s.Surface));

                            // When Join returns null, the group's surfaces are not recorded, so
                            // they stay in the model unchanged.
                            if (joinedSurface != null)
                            {
                                joinedSurfaces[iGroup].Item1.Add(joinedSurface);
                                joinedSurfaces[iGroup].Item2.AddRange(overlappingGroup);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failure logs the names of every surface in the group and keeps the
                        // other groups running. Any joins already added to this slot before the
                        // exception remain in it and are still applied.
                        var sb = new StringBuilder();
                        foreach (var surfaceConceptBase in surfacesOnPlane)
                        {
                            sb.Append(surfaceConceptBase.Name);
                            sb.AppendLine();
                        }

                        LogService.Warning(Constants.LogServiceModellingCategory,
                            "Failed to resolve overlaps on surfaces: \r\n" + sb, exception);
                    }
                });

            // This runs sequentially after the parallel loop has finished, so the shared set and
            // list are filled without concurrent access.
            foreach (var (joinedSurface, surfacesToDelete) in joinedSurfaces)
            {
                if (joinedSurface.Count > 0 && surfacesToDelete.Count > 0)
                {
                    foreach (var s in surfacesToDelete)
                    {
                        removeSurfaceConcepts.Add(s);
                    }

                    // Every joined surface from one plane group takes the name of the first
                    // surface to delete. Overlap groups {A, B} and {C, D} on the same plane
                    // therefore give two new surfaces that are both named A.
                    newSurfaces.AddRange(joinedSurface.Select(newSurf => new Tuple<string, SurfaceGeometry.Surface>(surfacesToDelete.FirstOrDefault()?.Name, newSurf)));
                }


            }

            // The originals and their owners are removed before the new concepts are created from
            // the joined geometry.
            DeleteSurfaces_PerformanceOptimized(removeSurfaceConcepts);

            //All planar surfaces are now processed!

            var newSurfacesConcepts = new List<SurfaceConceptBase>();

            foreach (var (name, newSurf) in newSurfaces)
            {
                // Each new concept gets the captured name first and its geometry from the joined
                // surface afterwards.
                var newConcept = CreateSurfaceConcept(name);
                newSurfacesConcepts.Add(newConcept);
                newConcept.SetFromSurface(newSurf);
            }

            // new surfaces much contain graphics to be included in wire frame
            BuildAllGeometry(newSurfacesConcepts, GeometryAsyncService.Service);

            // Raise event that we have add and removed surfaces for this panel, why not.
            OnAddedAndRemovedSurfaces(new List<SurfaceConceptBase>(), newSurfacesConcepts);
        }

        // only used for performance optimization for when many children need to be removed at the same time
        private void DeleteSurfaces_PerformanceOptimized(ICollection<SurfaceConceptBase> surfacesToDelete)
        {
            // Remove things that are connected to a surface from model

            // remove unused owners
            var ownersToRemove = new HashSet<SurfaceConceptBase>();
            foreach (var s in Surfaces)
            {
                // An owner is removed when all of its targets are being deleted. All is true on an
                // empty sequence, so an owner with no targets is removed too.
                if (s.IsOwner && s.GetSurfaceTargets().All(surfacesToDelete.Contains))
                {
                    ownersToRemove.Add(s);
                }
            }
            // NOTE: Not very performant, would be better if relational lists had a RemoveRange method, which was optimized
            var remainingSurfaces = Surfaces.ToList();
            // The collection is copied, cleared and refilled with the survivors in their original
            // order, instead of removing items one by one.
            Surfaces.Clear();
            foreach (var s in remainingSurfaces)
            {
                if (!surfacesToDelete.Contains(s) && !ownersToRemove.Contains(s))
                {
                    Surfaces.Add(s);
                }
            }

            // Collects the ScantlingsPanel of each deleted surface, with duplicates removed by the
            // set; the owners removed above do not contribute panels.
            DeletePanels_PerformanceOptimized(new HashSet<IPanel>(surfacesToDelete.Select(s => s.ScantlingsPanel)));
        }

        /// <summary>
        /// Does nothing in this class; derived classes override it to remove the panels behind the
        /// deleted surfaces.
        /// </summary>
        protected virtual void DeletePanels_PerformanceOptimized(ICollection<IPanel> panelsToDelete) { }

        /// <summary>
        /// Gets list of panels this can reference i.e. panels connected to this panel must be specified by this method
        /// because the model does not know what kind of panel a surfaceconcept is.
        /// </summary>
        public virtual List<SurfaceConceptBase> GetReferenceablePanels(GeneralPanel3DBase panel)
        {
            List<SurfaceConceptBase> surfaces = GetDescendantsOfTypeSurface();
            // The panel itself filters all descendant surfaces down to the ones it may reference.
            return panel.GetReferenceableObjects(surfaces);
        }

        /// <summary>
        /// Splits the panel at the node spesified by index.
        /// </summary>
        public void SplitPanelAtNode(GeneralPanel3DBase oldPanel, int index)
        {
            // Only interior nodes can split. With N nodes, index must lie between 1 and N-2. For
            // example, N = 5 allows 1 to 3, and index 2 collects segments 2 and 3, the segments
            // from that node to the end, which are then passed to GroupSegments.
            if (index <= 0 || index >= oldPanel.GeneralPanels[0].UVNodes.Count - 1)
                return;

            var uvSegments = new List<UVSegment>();
            for (int i = index; i < oldPanel.GeneralPanels[0].UVNodes.Count - 1; i++)
            {
                uvSegments.Add(oldPanel.GeneralPanels[0].UVSegments[i]);
            }

            GroupSegments(uvSegments);
        }

        /// <summary>
        /// Will iterate through and created lists of GeneralPanel3DBaseS which have the same location plane
        /// </summary>
        private static List<List<GeneralPanel3DBase>> GroupGeneralPanel3DsByLocationPlanes(IEnumerable<GeneralPanel3DBase> gp3Ds)
        {
            var retList = new List<List<GeneralPanel3DBase>>();

            foreach (var gp3D in gp3Ds)
            {
                // Each new panel is compared only with the first panel of each group, and it joins
                // the first group that matches.
                var list = retList.FirstOrDefault(g => g.Count > 0 && g[0].AreGeneralPanelLocationsEqual(gp3D));
                if (list != null)
                {
                    list.Add(gp3D);
                }
                else
                {
                    retList.Add(new List<GeneralPanel3DBase> { gp3D });
                }
            }
            return retList;
        }

        /// <summary>
        /// Will make sure no two nodes are at the same position
        /// Or close enough that it is considered the same
        /// </summary>
        protected void ValidateNodes()
        {
            var groups = GroupGeneralPanel3DsByLocationPlanes(GetDescendantsOfTypeGeneralPanel3DBase());
            foreach (var group in groups)
            {
                ValidateNodes(group);
            }
        }

        /// <summary>
        /// Will make sure no two nodes are at the same position
        /// Or close enough that it is considered the same
        /// </summary>
        private void ValidateNodes(IEnumerable<GeneralPanel3DBase> generalPanel3Ds)
        {
            var nodes = new List<UVNode>();

            foreach (var gp3d in generalPanel3Ds)
            {
                var currNodes = gp3d.GetNodes();

                foreach (var n in currNodes)
                {
                    // Flags from an earlier run are cleared before recomputing. This also clears
                    // flags on T-internal panels, whose nodes are then not compared below.
                    if (n.Validity == EnumValidation.CloseToGeometryObject)
                        n.Validity = EnumValidation.Valid;
                }

                //we have to exclude central node on T-internals since they come with previously allocated coordinates
                if (gp3d.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.Internal_71_1_Tint)
                    nodes.AddRange(currNodes);
            }

            // Converts millimetres to metres, so a minimum of 50 mm becomes 0.05.
            var minSepDistance = DisplayOptions.MinScantlingsDistanceMm / 1000d;   //use meters while comparing
            // Every pair of collected nodes is compared once, so the cost grows with the square of
            // the node count.
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                var node1 = nodes[i];
                for (int j = i + 1; j < nodes.Count; j++)
                {
                    var node2 = nodes[j];
                    // Skips a node compared with itself and nodes already connected to each other;
                    // only unconnected nodes within the minimum distance go on.
                    if (node2 != node1 && !node1.IsConnectedTo(node2) && node1.CurvePoint.SamePos(node2.CurvePoint, minSepDistance))
                    {
                        // Nodes on different panels that lie within snap tolerance count as the
                        // same point and are left alone, while close nodes on the same panel are
                        // always flagged. Both nodes of a flagged pair are marked.
                        if ((node1.CurvePoint.DistanceToSquared(node2.CurvePoint) > Tolerance.SnapSquared) ||
                            node1.ParentPanel == node2.ParentPanel)
                        {
                            node1.Validity = EnumValidation.CloseToGeometryObject;
                            node2.Validity = EnumValidation.CloseToGeometryObject;
                        }
                    }
                }
            }
        }

        private void HealSurfaces()
        {
            foreach (var surface in Surfaces)
            {
                surface.Heal();
            }
        }

        public void DeleteInvalidPanels()
        {
            // OfType is lazy and is evaluated by the loop below.
            var gp3Ds = Surfaces.OfType<GeneralPanel3DBase>();
            var invalidGp3Ds = new List<GeneralPanel3DBase>();
            var invalidMgp3Ds = new List<MultiGeneralPanel3D>();
            foreach (var gp3D in gp3Ds)
            {
                if (!gp3D.IsValid())
                {
                    invalidGp3Ds.Add(gp3D);
                }
            }

            // An invalid multi-panel is deleted as a whole. For a valid one, only its invalid
            // sub-panels are queued.
            foreach (var mgp3D in CombinedPanels)
            {
                if (!mgp3D.IsValid())
                {
                    invalidMgp3Ds.Add(mgp3D);
                }
                else
                {
                    invalidGp3Ds.AddRange(mgp3D.Panels.Where(p => !p.IsValid()));
                }
            }

            // All deletions run inside one InitializationScope, which is disposed after the last
            // Delete; single panels are deleted before multi-panels.
            using (new InitializationScope(false, false))
            {
                foreach (var panel in invalidGp3Ds)
                {
                    Delete(panel, false, false);
                }

                foreach (var panel in invalidMgp3Ds)
                {
                    Delete(panel);
                }
            }
        }

        /// <summary>
        /// Splits a list into runs of consecutive ascending values without sorting it. For example,
        /// [2,3,4,7,8] gives [[2,3,4],[7,8]], [3,2] gives [[3],[2]], and an empty list gives an
        /// empty result.
        /// </summary>
        protected List<List<int>> GroupInContinuousIntervals(List<int> originalList)
        {
            var groupedIndices = new List<List<int>>();

            for (var i = 0; i < originalList.Count; i++)
            {
                var item = originalList[i];

                if (i == 0)
                {
                    groupedIndices.Add(new List<int> { item });
                }
                else if (item == originalList[i - 1] + 1)
                {
                    groupedIndices[groupedIndices.Count - 1].Add(item);
                }
                else
                {
                    groupedIndices.Add(new List<int> { item });
                }
            }

            return groupedIndices;
        }

        protected static List<List<UVSegment>> GroupInContinuousIntervals(List<UVSegment> originalList)
        {
            // Returns null rather than an empty list for empty input or for segments from more
            // than one panel, so callers must check for null.
            if (!originalList.Any())
                return null;

            var parentPanel = originalList[0].ParentPanel;

            if (originalList.Any(s => s.ParentPanel != parentPanel))
                return null;

            // Get indices of original list
            var indices = originalList.Select(s => s.ParentPanel.UVSegments.IndexOf(s)).ToList();
            // Sorting makes the input order irrelevant. A repeated segment yields an equal index,
            // which starts a new single-item run because it is not the previous index plus one.
            indices.Sort();

            var groupedIndices
                = new List<List<int>>();

            for (var i = 0; i < indices.Count; i++)
            {
                var thisSelection = indices[i];

                if (i == 0)
                {
                    groupedIndices.Add(new List<int> { thisSelection });
                }
                else if (thisSelection == indices[i - 1] + 1)
                {
                    groupedIndices[groupedIndices.Count - 1].Add(thisSelection);
                }
                else
                {
                    groupedIndices.Add(new List<int> { thisSelection });
                }
            }

            // Maps each run of indices back to the parent panel's segments.
            return groupedIndices
                .Select(i => i.Select(j => parentPanel.UVSegments[j]).ToList())
                .ToList();
        }

        /// <summary>
        /// This factory and the three below return null here; derived classes supply real
        /// splitters, deleters and mergers.
        /// </summary>
        protected virtual IGeneralPanelSplitter CreateUVSegmentDeleter(GeneralPanel3DBase panel, List<List<int>> groupedIndices)
        {
            return null;
        }

        protected virtual IGeneralPanelSplitter CreateUVSegmentGrouper(GeneralPanel3DBase oldPanel, List<int> segmentIndices)
        {
            return null;
        }

        protected virtual IGeneralPanelDeleter CreateGeneralPanelDeleter(GeneralPanel3DBase panel, List<UVSegment> segments)
        {
            return null;
        }

        protected virtual IGeneralPanelMerger CreateGeneralPanelMerger(List<GeneralPanel3DBase> panels)
        {
            return null;
        }

        protected virtual bool TryRemoveSegmentsAtStartOrEndOfPanel(GeneralPanel panel, List<int> segmentIndices)
        {
            // Implemented by derived classes
            return false;
        }

        public bool CanDeleteSegments(GeneralPanel oldPanel, List<int> segmentIndices, out string errorMessage)
        {
            var segments = new List<UVSegment>();
            foreach (var segmentIndex in segmentIndices)
            {
                segments.Add(oldPanel.UVSegments[segmentIndex]);
            }

            return CanDeleteSegments(oldPanel, segments, out errorMessage);
        }

        public bool CanDeleteSegments(GeneralPanel oldPanel, List<UVSegment> segments, out string errorMessage)
        {
            errorMessage = "";
            // Holds the selected segments that belong to oldPanel; segments from other panels are
            // ignored.
            var panelIndices = segments.Where(s => oldPanel.UVSegments.Contains(s)).ToList();

            if (panelIndices.Count == 0)
            {
                errorMessage = "Segments not located on selected parent panel";
                return false;
            }

            // If the enclosing multi-panel forbids deleting parts, the request becomes a check on
            // deleting the whole multi-panel.
            var stretch = oldPanel.GetAncestor<MultiGeneralPanel3D>();
            if (stretch != null && !stretch.CanDeleteSubPanelsOrSegments)
            {
                return CanDeletePanel(stretch, out errorMessage);
            }

            // Selecting every segment means deleting the whole panel, which is allowed outright
            // when there is no NodeSurface.
            if (panelIndices.Count == oldPanel.UVSegments.Count)
            {
                return oldPanel.NodeSurface == null || CanDeletePanel(oldPanel.NodeSurface, out errorMessage);
            }

            if (oldPanel.NodeSurface == null)
            {
                // Without a NodeSurface, only the first and last segments may go. For example,
                // with four segments, segments 0 and 3 pass, but segment 1 fails with the message
                // below.
                var allSNotExternalOrInternal =
                    panelIndices.All(s => s == oldPanel.UVSegments[0] || s == oldPanel.UVSegments[oldPanel.UVSegments.Count - 1]);
                if (!allSNotExternalOrInternal)
                {
                    errorMessage = "Deleting interior segments is supported for panels only.";
                }
                return allSNotExternalOrInternal;
            }

            // Any node surface other than GeneralPanel3D is refused, with an empty error message.
            if (!(oldPanel.NodeSurface is GeneralPanel3D))
            {
                return false;
            }

            // Reached only when the multi-panel permits part deletion, yet interior segments of a
            // panel in a multi-panel are still refused here, with no message.
            if (oldPanel.GetAncestor<MultiGeneralPanel3D>() != null)
            {
                //panel is part of a stretch
                return false;
            }

            return true;
        }

        /// <summary>
        /// The default permits deletion; derived classes override it to add rules and messages.
        /// </summary>
        public virtual bool CanDeletePanel(MultiGeneralPanel3D panel, out string errorMessage)
        {
            errorMessage = "";
            return true;
        }

        public virtual bool CanDeletePanel(GeneralPanel3DBase panel, out string errorMessage)
        {
            errorMessage = "";
            return true;
        }
    }
}
