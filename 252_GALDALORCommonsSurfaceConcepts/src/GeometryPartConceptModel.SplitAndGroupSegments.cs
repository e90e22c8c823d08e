/*
 * Removes chosen segments from a panel, or gathers chosen segments into one panel, by cutting a
 * panel into new panels at segment boundaries. DeleteSegments handles the whole-panel,
 * combined-panel and end-trimming cases directly. Otherwise it turns the sorted indices into a
 * SplitPanelInfo, whose true entries mark the start of kept parts, and hands that to
 * SplitPanelAtIndexInternal. That method copies each kept range into a new panel, relinks nodes
 * shared between parts, builds geometry and deletes the original. GroupSegments checks the
 * selection with CanGroupSegments, splits each group out and merges the pieces. Both operations
 * run Before/After hooks around the split inside one geometry undo scope, then refresh the
 * bounding box and publish a model-changed message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using QuantityTypes;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;

#nullable enable

namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        /// <summary>
        /// Delete panel segments from the panel.
        /// </summary>
        /// <param name="oldPanel">Panel.</param>
        /// <param name="segmentIndices">List of segments to remove from the panel.</param>
        public List<GeneralPanel3DBase>? DeleteSegments(GeneralPanel oldPanel, List<int> segmentIndices)
        {
            // Maps each index to its segment. An index outside UVSegments throws here, before the
            // try block, so the exception reaches the caller.
            var uvSegments = segmentIndices.Select(index => oldPanel.UVSegments[index]).ToList().Where(s => oldPanel.UVSegments.Contains(s)).ToList();

            // An empty index list selects nothing, so the method returns an empty list and the
            // model is left unchanged.
            if (uvSegments.Count == 0)
            {
                Console.WriteLine("No selected segment were in the Segments collection");
                return new List<GeneralPanel3DBase>();
            }

            var mp3dConcept = oldPanel.GetAncestor<MultiGeneralPanel3D>();
            // When the enclosing combined panel does not allow removing parts, the whole combined
            // panel is deleted instead of the single segment.
            if (mp3dConcept is not null && !mp3dConcept.CanDeleteSubPanelsOrSegments)
            {
                DeleteMultiGeneralPanel(mp3dConcept);
                OnDeleted();
                return new List<GeneralPanel3DBase>();
            }

            // Selecting every segment deletes the panel's parent rather than leaving a panel with
            // no segments.
            if (uvSegments.Count == oldPanel.UVSegments.Count)
            {
                DeleteGeneralPanelParent(oldPanel);
                OnDeleted();
                return new List<GeneralPanel3DBase>();
            }

            // Only panels whose node surface is absent or a GeneralPanel3D get past this point. A
            // combined panel that does allow deletion is still turned away by the next check.
            if (oldPanel.NodeSurface is not null && oldPanel.NodeSurface is not GeneralPanel3D)
            {
                Console.WriteLine("Cannot delete segment. The panel is defined by limits. The operation is not supported yet.");
                return new List<GeneralPanel3DBase>();
            }

            if (oldPanel.GetAncestor<MultiGeneralPanel3D>() is not null)
            {
                Console.WriteLine("Cannot delete segment. The panel is part of a multi-panel. The operation is not supported yet.");
                return new List<GeneralPanel3DBase>();
            }

            // Sorts the caller's list in place. The interval grouping and CreateSplitPanelInfo
            // read each group's first and last entry as its bounds, so they need ascending order.
            segmentIndices.Sort();

            // Trimming segments off either end needs no split. This path reports success with an
            // empty list, because no new panels are made.
            if (TryRemoveSegmentsAtStartOrEndOfPanel(oldPanel, segmentIndices))
            {
                SetObjectAsSelected(this);

                if (oldPanel.NodeSurface is not null)//When panel is only defined by its segments one of the other methods will take care of calling OnGeometryChanged. It will however not be called if nodeSurfaces defines the panel
                {
                    OnGeometryChanged();
                }

                PluginWorkspace.PublishModelChangedMessage(this);

                return new List<GeneralPanel3DBase>();
            }

            // Interior deletion needs a node surface. From here that surface is known to be a
            // GeneralPanel3D, which makes the cast below valid.
            if (oldPanel.NodeSurface is null)
            {
                Console.WriteLine("Cannot delete segment. Deleting interior segments is only supported on panels.");
                return new List<GeneralPanel3DBase>();
            }

            try
            {
                var groupedIndices = GroupInContinuousIntervals(segmentIndices);
                List<GeneralPanel3DBase>? newPanels;
                var info = CreateSplitPanelInfo(oldPanel, segmentIndices, groupedIndices);

                // The undo entry records a script call of the form A.DeleteSegments(B, [2, 4]);
                // built from the sorted indices.
                using (GeometryUndoTransactionScope scope = BeginGeometryUndoScope(ScriptableName + ".DeleteSegments(" + oldPanel.ScriptableName + ", [" + string.Join(", ", segmentIndices) + "]);"))
                {
                    // The deleter's BeforeSplittingPanel runs before the split and
                    // AfterSplittingPanel runs after it. The mapping passed to AfterSplittingPanel
                    // is filled by SplitPanelAtIndexInternal, so the split must come first.
                    var segmentDeleter = CreateUVSegmentDeleter(oldPanel.NodeSurface, groupedIndices);
                    segmentDeleter?.BeforeSplittingPanel();
                    CopyMapping mapping = new();
                    newPanels = SplitPanelAtIndexInternal((GeneralPanel3D)oldPanel.NodeSurface, info, mapping);
                    OnAddedAndRemovedSurfaces(oldPanel.NodeSurface, newPanels);
                    segmentDeleter?.AfterSplittingPanel(newPanels, mapping);
                    scope.Complete();
                }

                SetObjectAsSelected(this);

                if (oldPanel.NodeSurface is not null)//When panel is only defined by its segments one of the other methods will take care of calling OnGeometryChanged. It will however not be called if nodeSurfaces defines the panel
                {
                    OnGeometryChanged();
                }

                PluginWorkspace.PublishModelChangedMessage(this);

                return newPanels;
            }
            catch (InvalidOperationException e)
            {
                // An InvalidOperationException returns null, while any other exception returns an
                // empty list, so callers can tell them apart. An exception thrown inside the using
                // block skips scope.Complete.
                Console.WriteLine(e.StackTrace);
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to delete segment", e, true, false, true);
                return null;
            }
            catch (Exception e)
            {
                LogService.Error(e, true, false);
                Console.WriteLine("Failed to delete segment");
                return new List<GeneralPanel3DBase>();
            }
        }

        /// <summary>
        /// Each removed interval adds (first index, false), which ends a kept part, and (last + 1,
        /// true), which starts the next kept part, unless the interval reaches the panel's last
        /// segment. With 6 segments and groups [1,2] and [4], the splits are (1,false), (3,true),
        /// (4,false), (5,true).
        /// </summary>
        private static SplitPanelInfo CreateSplitPanelInfo(GeneralPanel oldPanel, List<int> segmentIndices, List<List<int>> groupedIndices)
        {
            var splits = new List<KeyValuePair<int, bool>>();
            foreach (var group in groupedIndices)
            {
                splits.Add(new KeyValuePair<int, bool>(group[0], false));
                if (group.Last() < oldPanel.UVSegments.Count - 1)
                {
                    splits.Add(new KeyValuePair<int, bool>(group.Last() + 1, true));
                }
            }

            // The leading part is kept only when segment 0 is not being deleted.
            return new SplitPanelInfo(splits, !segmentIndices.Contains(0));
        }

        /// <summary>
        /// Builds one new panel per kept range of oldPanel, registers each with undo, relinks
        /// copied nodes into the caller's mapping, builds geometry and finally deletes oldPanel. It
        /// returns null only when oldPanel is null.
        /// </summary>
        protected List<GeneralPanel3DBase>? SplitPanelAtIndexInternal(GeneralPanel3DBase oldPanel, SplitPanelInfo splitInfo, ICopyMappings mapping)
        {
            // Collects every copy made from oldPanel across all parts, so nodes duplicated at part
            // boundaries can be relinked afterwards.
            CopyMapping localMapping = new();
            if (oldPanel is null)
            {
                return null;
            }

            var newPanels = new List<GeneralPanel3DBase>();
            int splitNumber = 1;
            // TrimStart with a char array strips any leading characters that occur in this
            // concept's ScriptableName, and then leading underscores. Parts are named from that
            // base with _Split1, _Split2 and so on, in creation order.
            string baseName = oldPanel.ScriptableName.TrimStart(ScriptableName.ToCharArray());
            baseName = baseName.TrimStart('_');

            if (splitInfo.KeepFirstPart)
            {
                GeneralPanel3D firstPanel;
                using (new InitializationScope(false, false))
                {
                    firstPanel = CreateGeneralPanel(baseName + "_Split" + splitNumber);
                    firstPanel.Name = oldPanel.Name + " Split" + splitNumber;
                    // The leading part gets start 0 and end Indices[0].Key + 1. For the first
                    // split at key 1, that passes 0 and 2.
                    firstPanel.CopyFrom(oldPanel, 0, splitInfo.Indices[0].Key + 1, localMapping);
                    firstPanel.AdjustOutsideAfterBeingCopiedAndCut(oldPanel, 0, splitInfo.Indices[0].Key);
                    // Sub-panel names are taken from oldPanel's GeneralPanels at the same index.
                    for (int i = 0; i < firstPanel.GeneralPanels.Count; i++)
                    {
                        firstPanel.GeneralPanels[i].Name = oldPanel.GeneralPanels[i].Name + " Split" + splitNumber;
                    }

                    newPanels.Add(firstPanel);
                }

                // The add-surface undo action is recorded after the initialization scope has
                // closed, once for each part.
                CreateAddSurfaceUndoAction(firstPanel);
                splitNumber++;
            }

            for (int splitIndex = 0; splitIndex < splitInfo.Indices.Count; splitIndex++)
            {
                var split = splitInfo.Indices[splitIndex];
                // False entries only end a part, so they create nothing.
                if (!split.Value)
                {
                    continue;
                }

                GeneralPanel3D newPanel;
                using (new InitializationScope(false, false))
                {
                    newPanel = CreateGeneralPanel(baseName + "_Split" + splitNumber);
                    newPanel.Name = oldPanel.Name + " Split" + splitNumber;

                    // A part ends one past the next split's key, or at the node count of the first
                    // general panel when it is the last split. For (3,true) followed by (4,false),
                    // CopyFrom gets 3 and 5.
                    int endIndex = splitIndex < splitInfo.Indices.Count - 1
                        ? splitInfo.Indices[splitIndex + 1].Key + 1
                        : oldPanel.GeneralPanels[0].UVNodes.Count;

                    newPanel.CopyFrom(oldPanel, split.Key, endIndex, localMapping);
                    // When the previous part directly adjoins this one, their common boundary node
                    // is switched to global coordinates in both panels.
                    if (ShouldSetGlobalCoordinateOnNodeAtSplit(splitInfo, splitIndex) && newPanels.Count > 0)
                    {
                        SetCoordinatesToGlobalOnNodeSharedBetweenPanels(newPanels.Last(), newPanel);
                    }

                    newPanel.AdjustOutsideAfterBeingCopiedAndCut(oldPanel, split.Key, endIndex - 1);
                    for (int i = 0; i < newPanel.GeneralPanels.Count; i++)
                    {
                        newPanel.GeneralPanels[i].Name = oldPanel.GeneralPanels[i].Name + " Split" + splitNumber;
                    }

                    newPanels.Add(newPanel);
                }

                CreateAddSurfaceUndoAction(newPanel);
                splitNumber++;
            }

            using (new SuspendDataFlowServiceScope(true, false))
            {
                // Only node mappings go to the caller's mapping. The first copy of each old node
                // becomes its master and inherits the old node's master/slave links, and every
                // further copy becomes its slave, so a node copied into two adjacent parts stays
                // tied.
                var nodeMappings = localMapping.GetOneToManyMappings<UVNode>();
                foreach (var nodeMapping in nodeMappings)
                {
                    mapping.AddNewOneToManyMapping(nodeMapping.Key, nodeMapping.Value);
                }

                foreach (var nodeMapping in nodeMappings)
                {
                    var masterNode = nodeMapping.Value.FirstOrDefault();
                    if (masterNode is null)
                    {
                        continue;
                    }

                    masterNode.UpdateMasterSlaves(nodeMapping.Key, localMapping, true);
                    for (int i = 1; i < nodeMapping.Value.Count; i++)
                    {
                        nodeMapping.Value[i].SetMasterNode(masterNode, true, true);
                    }
                }
            }

            // Geometry is built only after every part exists and its nodes are relinked. The old
            // panel is deleted last, after all copies have been read from it.
            using (new InitializationScope(false, false))
            {
                foreach (var panel in newPanels)
                {
                    panel.BuildGeometry(GeometryAsyncService.Service, null);
                }
            }

            var deleteHelper = new DeleteGeometryConceptHelper(this, new GeneralPanel3DBase[] { oldPanel });
            deleteHelper.DeleteConcepts(false, true);
            return newPanels;
        }

        /// <summary>
        /// Returns true when the part at iCurrent shares a node with the part before it. That holds
        /// at index 0 when a leading part was kept, and later when the previous split also started
        /// a kept part. After a false entry there is a deleted gap, so it returns false.
        /// </summary>
        private static bool ShouldSetGlobalCoordinateOnNodeAtSplit(SplitPanelInfo splitInfo, int iCurrent)
        {
            if (iCurrent == 0 && splitInfo.KeepFirstPart)
            {
                return true;
            }

            if (iCurrent > 0)
            {
                return splitInfo.Indices[iCurrent - 1].Value;
            }

            return false;
        }

        /// <summary>
        /// Converts the last node of each sub-panel in the earlier part and the first node of each
        /// sub-panel in the later part. Sub-panels with no nodes are skipped.
        /// </summary>
        private static void SetCoordinatesToGlobalOnNodeSharedBetweenPanels(GeneralPanel3DBase prevPanel, GeneralPanel3DBase currentPanel)
        {
            foreach (var panel in prevPanel.GeneralPanels)
            {
                if (panel.UVNodes.Count > 0)
                {
                    SetCoordinatesToGlobal(panel.UVNodes.LastOrDefault());
                }
            }

            foreach (var panel in currentPanel.GeneralPanels)
            {
                if (panel.UVNodes.Count > 0)
                {
                    SetCoordinatesToGlobal(panel.UVNodes[0]);
                }
            }
        }

        /// <summary>
        /// Each axis that is not already global is switched and given the coordinate of the node's
        /// current curve point along the parent panel's axis, so the position is kept while the
        /// coordinate type changes.
        /// </summary>
        private static void SetCoordinatesToGlobal(UVNode node)
        {
            if (node.CoordinateTypeU != EnumCoordinateType.Global)
            {
                node.CoordinateTypeU = EnumCoordinateType.Global;
                node.UPos.ValueInMeter = node.CurvePoint.GetCoordinate(node.ParentPanel.UAxis());
            }

            if (node.CoordinateTypeV != EnumCoordinateType.Global)
            {
                node.CoordinateTypeV = EnumCoordinateType.Global;
                node.VPos.ValueInMeter = node.CurvePoint.GetCoordinate(node.ParentPanel.VAxis());
            }
        }

        /// <summary>
        /// Cuts oldPanel so the segments from segmentIndices' first to last entry form their own
        /// part, and returns that part. Because KeepFirstPart is always true, the grouped part is
        /// the first part when it starts at segment 0 and the second part otherwise.
        /// </summary>
        protected GeneralPanel3DBase? GroupSegmentsOnPanel(GeneralPanel3DBase oldPanel, List<int> segmentIndices, ICopyMappings nodeMap, out List<GeneralPanel3DBase> newPanels)
        {
            newPanels = new List<GeneralPanel3DBase>();
            var splits = new List<KeyValuePair<int, bool>>();
            // With 6 segments and indices [2,3], the splits are (2,true) and (4,true), giving
            // parts that start at 0, 2 and 4, and the method returns the second. With [0,1] the
            // only split is (2,true), and it returns the first.
            if (segmentIndices[0] > 0)
            {
                splits.Add(new KeyValuePair<int, bool>(segmentIndices[0], true));
            }

            if (segmentIndices.Last() < oldPanel.GeneralPanels[0].UVSegments.Count - 1)
            {
                splits.Add(new KeyValuePair<int, bool>(segmentIndices.Last() + 1, true));
            }

            var info = new SplitPanelInfo(splits, true);

            var segmentGrouper = CreateUVSegmentGrouper(oldPanel, segmentIndices);
            segmentGrouper.BeforeSplittingPanel();
            // SplitPanelAtIndexInternal returns null only for a null panel, which makes the
            // null-forgiving operator hold here.
            newPanels = SplitPanelAtIndexInternal(oldPanel, info, nodeMap)!;
            OnAddedAndRemovedSurfaces(oldPanel, newPanels);
            segmentGrouper.AfterSplittingPanel(newPanels, nodeMap);

            return segmentIndices[0] == 0 ? newPanels[0] : newPanels[1];
        }

        public void GroupSegments(List<UVSegment> segments)
        {
            List<GeneralPanel3DBase> affectedPanels;
            GroupSegments(segments, out affectedPanels);
        }

        public GeneralPanel3DBase? GroupSegments(List<UVSegment> segments, out List<GeneralPanel3DBase> affectedPanels)
        {
            try
            {
                // The validation message is discarded. A rejected selection returns null with no
                // affected panels and changes nothing.
                if (!CanGroupSegments(segments, out var segGroups, out var errorMessage))
                {
                    affectedPanels = new List<GeneralPanel3DBase>();
                    return null;
                }

                GeneralPanel3DBase? groupedPanel;

                // The undo entry records GroupSegments(...) with the segments' scriptable names,
                // in selection order.
                using (GeometryUndoTransactionScope scope = BeginGeometryUndoScope("GroupSegments(" + UVSegmentsListToScript(segments) + ");", "Group segments into one panel"))
                {
                    var tempPanelsOfGroupedSegments = SplitEachSegmentGroupIndividually(segGroups, out affectedPanels);
                    // affectedPanels keeps only the split-off remainders, not the parts that hold
                    // grouped segments.
                    affectedPanels = affectedPanels.Where(p => !tempPanelsOfGroupedSegments.Contains(p)).ToList();

                    // Parts cut from several panels are merged into one, with the merger's hooks
                    // run before and after. A single part is used directly, and if the list is
                    // empty the indexer throws and the catch returns null.
                    if (tempPanelsOfGroupedSegments.Count > 1)
                    {
                        CopyMapping map = new();
                        var tempMerger = CreateGeneralPanelMerger(tempPanelsOfGroupedSegments);
                        tempMerger.BeforeMergingPanels();
                        groupedPanel = MergePanels(tempPanelsOfGroupedSegments, false, map, out var removedPoints);
                        OnAddedAndRemovedSurfaces(tempPanelsOfGroupedSegments, new List<GeneralPanel3DBase>() { groupedPanel });
                        tempMerger.AfterMergingPanels(groupedPanel, removedPoints, map);
                    }
                    else
                    {
                        groupedPanel = tempPanelsOfGroupedSegments[0];
                    }

                    scope.Complete();
                }

                // Selects the grouped panel, or this concept when merging produced none.
                if (groupedPanel is not null)
                {
                    SetObjectAsSelected(groupedPanel);
                }
                else
                {
                    SetObjectAsSelected(this);
                }

                OnGeometryChanged();

                PluginWorkspace.PublishModelChangedMessage(this);

                return groupedPanel;
            }
            catch (InvalidOperationException e)
            {
                // Both catch paths return null with an empty affectedPanels list.
                Console.WriteLine(e.StackTrace);
                affectedPanels = new List<GeneralPanel3DBase>();
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to delete segment", e, true, false, true);
                return null;
            }
            catch (Exception e)
            {
                affectedPanels = new List<GeneralPanel3DBase>();
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to delete segment", e, true, false, true);
                return null;
            }
        }

        /// <summary>
        /// Wraps the single panel as an added item in a collection-change undo action and registers
        /// each resulting action with the undo service.
        /// </summary>
        private void CreateAddSurfaceUndoAction(SurfaceConceptBase newPanel)
        {
            List<SurfaceConceptBase> newPanels = new();
            newPanels.Add(newPanel);
            var actions = GetCollectionChangedUndoRedoActions(null, newPanels, null, null, null);
            foreach (UndoRedoActionBase action in actions)
            {
                GetUndoRedoService().AddUndoRedoAction(action);
            }
        }

        /// <summary>
        /// Empty virtual hook. The base implementation ignores segment replacements.
        /// </summary>
        public virtual void UpdateSegmentReferences(UVSegment oldSegment, List<UVSegment> newSegments)
        {

        }

        /// <summary>
        /// Publish a CrossSectionChanged message if 'this' GeometryPartConcept is a cross-section, otherwise a WorkspaceChanged message.
        /// </summary>
        public void PublishMessageOnModelChanges()
        {
            // Cross-section parts publish a CrossSectionChanged message covering all modes, and
            // everything else falls back to the overridable workspace message.
            if (this is ICrossSectionPart part)
            {
                ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>().Publish(new CrossSectionChanged(CrossSectionChangeAction.Modified, CrossSectionChangeMode.All, part));
            }
            else
            {
                PublishWorkspaceChanged();
            }
        }

        /// <summary>
        /// Publish WorkspaceChanged message.
        /// </summary>
        protected virtual void PublishWorkspaceChanged()
        {
            ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>().Publish(new WorkspaceChanged(WorkspaceChangeAction.General, GetWorkspace()));
        }

        /// <summary>
        /// Function should be called when segment vertices, or surfaces are updated.
        /// </summary>
        /// <param name="addedSurfaces">the geometryparts surfaces that have been updated and may need new boundingbox. This is not necessary if all surfaces have been updated.</param>
        public void OnGeometryChanged(IEnumerable<SurfaceConceptBase>? addedSurfaces = null)//QUICK FIX: NODES MUST BE VALIDATED BEFORE THE BOUNDING BOX IS UPDATED.
        {
            ValidateNodes();

            if (addedSurfaces != null)//Update boundingbox using only the new panels if this does not require all surfaces to be updated
            {
                foreach (var surf in addedSurfaces)
                {
                    // A surface counts toward the box when the geometry part includes everything
                    // in graphics, or when the surface's own type-specific test passes.
                    if (geometryPart?.IncludeAllInGraphics == true || surf.Surface.IncludeInGraphicsTypeSpecific())
                    {
                        // Update only adds each surface's box to the current one. Callers whose
                        // surfaces were removed pass null, so the box is recomputed in full.
                        BoundingBox.Update(surf.GetBoundingBox());
                    }
                }
            }
            else
            {
                UpdateBoundingBox();
            }

            // Uses local time.
            LastModified = DateTime.Now;
        }

        /// <summary>
        /// Wraps the single old panel in a list and forwards to the list overload.
        /// </summary>
        protected void OnAddedAndRemovedSurfaces(SurfaceConceptBase oldPanel, List<SurfaceConceptBase> allNewPanels)
        {
            OnAddedAndRemovedSurfaces(new List<SurfaceConceptBase>() { oldPanel }, allNewPanels);
        }

        /// <summary>
        /// Empty virtual hook that receives the replaced and the replacing surfaces.
        /// </summary>
        protected virtual void OnAddedAndRemovedSurfaces(List<SurfaceConceptBase> oldPanels, List<SurfaceConceptBase> allNewPanels)
        {
        }

        protected void OnAddedAndRemovedSurfaces(GeneralPanel3DBase oldPanel, List<GeneralPanel3DBase> allNewPanels)
        {
            OnAddedAndRemovedSurfaces(new List<GeneralPanel3DBase>() { oldPanel }, allNewPanels);
        }

        /// <summary>
        /// Cast followed by ToList builds new lists, so overrides receive copies of the caller's
        /// lists.
        /// </summary>
        protected void OnAddedAndRemovedSurfaces(List<GeneralPanel3DBase> oldPanels, List<GeneralPanel3DBase> allNewPanels)
        {
            var oldSurfaces = oldPanels.Cast<SurfaceConceptBase>().ToList();
            var allNewSurfaces = allNewPanels.Cast<SurfaceConceptBase>().ToList();
            OnAddedAndRemovedSurfaces(oldSurfaces, allNewSurfaces);
        }

        /// <summary>
        /// Joins the segments' scriptable names with ", ", giving for example "a, b, c". An empty
        /// list yields an empty string.
        /// </summary>
        protected string UVSegmentsListToScript(List<UVSegment> segments)
        {
            string script = "";
            for (int i = 0, count = segments.Count; i < count; i++)
            {
                if (i == count - 1)
                {
                    script += segments[i].ScriptableName;
                }
                else
                {
                    script += segments[i].ScriptableName + ", ";
                }
            }
            return script;
        }

        /// <summary>
        /// Gets a dictionary coupling a int, the index of the removed panels and a SurfaceConceptBase, one of the removed panels.
        /// </summary>
        /// <param name="segGroups"></param>
        /// <returns></returns>
        protected Dictionary<int, SurfaceConceptBase> GetRemovedPanelsDictionary(List<List<UVSegment>> segGroups)
        {
            // Keys each group's parent panel by its index in Surfaces. Two groups on the same
            // panel, or two panels missing from Surfaces, which both give -1, would repeat a key
            // and make Add throw.
            var removedPanels = new Dictionary<int, SurfaceConceptBase>();
            foreach (var sg in segGroups)
            {
                removedPanels.Add(Surfaces.IndexOf(sg[0].ParentPanel3D), sg[0].ParentPanel3D);
            }

            return removedPanels;
        }


        /// <summary>
        /// Checks if the chosen segments belong to a continuous list of panels.
        /// </summary>
        /// <param name="segments">Segments we want to group.</param>
        /// <param name="errorMessage">Error message to display in the log if the segments cannot be grouped.</param>
        /// <returns>True, if we can group the segments.</returns>
        public bool CanGroupSegments(List<UVSegment> segments, out string errorMessage)
        {
            // Discards the sorted groups and keeps only the verdict and message.
            return CanGroupSegments(segments, out _, out errorMessage);
        }

        protected bool CanGroupSegments(List<UVSegment> segments, out List<List<UVSegment>>? segGroups, out string errorMessage)
        {
            segGroups = null;
            errorMessage = "";
            // Every segment must sit directly on a GeneralPanel3D outside any combined panel, and
            // the first failure sets the message and stops the check.
            foreach (var segment in segments)
            {
                if (segment.ParentPanel3D is not GeneralPanel3D)
                {
                    errorMessage = "Cannot group segments. The panel is defined by limits. The operation is not supported yet.";
                    return false;
                }

                if (segment.GetAncestor<MultiGeneralPanel3D>() is not null)
                {
                    errorMessage = "Cannot group segments. The panel is part of a combined panel. The operation is not supported yet.";
                    return false;
                }
            }

            // SortSegments supplies both the groups and the message. If it yields nothing, or a
            // group is empty, its message is what the caller receives.
            segGroups = SortSegments(segments, out errorMessage);

            if (segGroups is null || !segGroups.Any() || segGroups.Any(sg => !sg.Any()))
            {
                return false;
            }

            // A single group holding every segment of its panel would leave nothing to split.
            if (segGroups.Count == 1 && segGroups[0].Count == segGroups[0][0].ParentPanel.UVSegments.Count)
            {
                errorMessage = "The selected segments already defines a panel.";
                return false;
            }

            if (!AreAllSortedPanelsInSameDirection(segGroups))
            {
                errorMessage = "Segments are not in the same direction.";
                return false;
            }

            return true;
        }
    }
}
