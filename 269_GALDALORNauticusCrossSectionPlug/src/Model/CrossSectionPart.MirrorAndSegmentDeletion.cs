/*
 * Keeps a cross-section part's structure consistent after mirroring and segment edits. Reference
 * surfaces are mirrored into separate lists, and the entries added are passed on to build one undo
 * action each. Removing segments at a panel's start or end happens in one undo scope: scantlings
 * inside the removed range are deleted, the UV nodes are removed and geometry is rebuilt, then
 * crossing plates and stiffeners are adjusted by the removed extent. Girder/stringer snap-segment
 * references are re-pointed when a segment is replaced, and the open and copy commands are enabled
 * only once the cached geometry is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Model.UndoRedo;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

using HmxEndConnection = GALDALOR.Nauticus.Hull.ExportImportHMX.EndConnection;
using HmxSlot = GALDALOR.Nauticus.Hull.ExportImportHMX.Slot;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model {
    public partial class CrossSectionPart : GALDALOR.Commons.StructuralModel.StructuralPartModel, IParametricWorkspaceItem, IWorkspaceItem, ICrossSectionPart, IGeometryPart, IModel3DFacade, IViewStateProvider {

        #region Mirror the Hull implementations

        /// <summary>
        /// For each list whose count differs from its source, every source reference is visited and
        /// its reflected surface is appended. A null panel means no filter; otherwise only
        /// references the panel snaps to by ScriptableName are taken. The appended entries also go
        /// into the caller's lists so undo actions can be built from them.
        /// </summary>
        private void MirrorReferenceSurfaces(List<Reference<SurfaceConceptBase>> addedBottomSideReferences, List<Reference<SurfaceConceptBase>> addedDeckReferences, GALDALOR.Commons.SurfaceConcepts.GeneralPanel3DBase panel = null)
        {
            // Equal counts are read as already mirrored and nothing is added; for example 3 bottom
            // references with 3 mirrored entries are skipped.
            if (BottomSideReferences.Count != BottomSideReferencesMirrored.Count)
            {
                foreach (var bottomRef in BottomSideReferences)
                {
                    if (panel == null || panel.IsPanelSnapping(bottomRef.Value.ScriptableName))
                    {
                        if (bottomRef.Value.FindReflectedSurface() is SurfaceConceptBase reflectedPanel)
                        {
                            BottomSideReferencesMirrored.Add(reflectedPanel);
                            // Taking the collection's last element passes on the entry as it is
                            // stored in the mirrored list, the same element IndexOf later looks
                            // up.
                            addedBottomSideReferences.Add(BottomSideReferencesMirrored.LastOrDefault());
                        }
                    }
                }
            }
            if (DeckReferences.Count != DeckReferencesMirrored.Count)
            {
                foreach (var deckRef in DeckReferences)
                {
                    if (panel == null || panel.IsPanelSnapping(deckRef.Value.ScriptableName))
                    {
                        if (deckRef.Value.FindReflectedSurface() is SurfaceConceptBase reflectedPanel)
                        {
                            DeckReferencesMirrored.Add(reflectedPanel);
                            addedDeckReferences.Add(DeckReferencesMirrored.LastOrDefault());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one Add action per added reference, each holding the item's index in its mirrored
        /// collection. Call this after MirrorReferenceSurfaces, while the items are still in the
        /// collections. Null or empty lists give no actions.
        /// </summary>
        private IEnumerable<UndoRedoActionBase> AddMirrorReferenceHullActions(List<Reference<SurfaceConceptBase>> addedBottomSideReferences, List<Reference<SurfaceConceptBase>> addedDeckReferences )
        {
            List<UndoRedoActionBase> result = new List<UndoRedoActionBase>();
            if (addedBottomSideReferences != null && addedBottomSideReferences.Count > 0 )
            {
                foreach (var item in addedBottomSideReferences)
                {
                    result.Add(new MirrorReferenceGeometryUndoRedoAction(this, BottomSideReferencesMirrored, NotifyCollectionChangedAction.Add,
                                new List<Reference<SurfaceConceptBase>>() { item }, null, BottomSideReferencesMirrored.IndexOf(item), -1));

                }
            }
            if (addedDeckReferences != null && addedDeckReferences.Count > 0 )
            {
                foreach (var item in addedDeckReferences)
                {
                    result.Add(new MirrorReferenceGeometryUndoRedoAction(this, DeckReferencesMirrored, NotifyCollectionChangedAction.Add,
                                new List<Reference<SurfaceConceptBase>>() { item }, null, DeckReferencesMirrored.IndexOf(item), -1));

                }
            }
            return result;
        }

        /// <summary>
        /// Registers each action with the undo/redo service one by one: bottom/side entries first,
        /// then deck entries.
        /// </summary>
        private void AddMirrorUndoRedoAction(List<Reference<SurfaceConceptBase>> addedBottomSideReferences, List<Reference<SurfaceConceptBase>> addedDeckReferences)
        {
            foreach (var action in AddMirrorReferenceHullActions(addedBottomSideReferences, addedDeckReferences))
            {
                this.GetUndoRedoService().AddUndoRedoAction(action);
            }
        }

        #endregion Mirror

        protected override bool ShouldDeleteSurfaceWhenDeletingStarboard(SurfaceConceptBase surface)
        {
            // surface may be the snap-panel of a girder/stringer, in which case we go up and get the girder/stringer.
            var potentialGirderOrStringer = (surface.GetParent() as GirderStringer3D)?.GetSnapPanel();

            // The decision is made on the girder/stringer's snap panel when the surface's parent
            // is one; if there is no such parent, or no snap panel, the surface itself is checked.
            return base.ShouldDeleteSurfaceWhenDeletingStarboard(potentialGirderOrStringer ?? surface);
        }

        #region 3DP integration support

        /// <summary>
        /// Create the undo/redo action that corresponds to this panel creation. We need this since we
        /// can't call StructuralGeneral.CreateGeneralPanel.
        /// </summary>
        /// <param name="panel"></param>
        /// <param name="commandOverride"></param>
        public void CreateNewInstanceUndoRedoAction(GeneralPanel3D panel, string commandOverride = null)
        {
            // Without an override, the script command is rebuilt from the panel's first
            // GeneralPanels entry, so at least one entry must exist; the flags are written as
            // True/False.
            string command = String.IsNullOrWhiteSpace(commandOverride) ?
                $"{panel.ScriptableName} = CreateGeneralPanel({ScriptableName}, \"{panel.Name}\", {panel.GeneralPanels[0].IsCurvedDefault.ToString()}, {panel.GeneralPanels[0].IsOuterShellDefault.ToString()});" :
                commandOverride;
            // The recorded index is Surfaces.Count - 1, the last surface. When no undo/redo
            // service is available, nothing is recorded.
            this.GetUndoRedoService()?.AddUndoRedoAction(new NewGeneralScantlingsPanel3DUndoRedoAction(this, StructuralObjects[0], panel, Surfaces.Count - 1, panel.ScriptableName, command, null));
        }

        #endregion

        
        #region Logic specific to segment deletion

        /// <summary>
        /// Expects a non-empty, ascending list with no gaps. Start case: the count equals the last
        /// index + 1, so [0,1,2] gives 3 == 3. End case: the first index + count - 1 is the last
        /// segment, so in a 5-segment panel [3,4] gives 3+2-1 == 4.
        /// </summary>
        protected override bool TryRemoveSegmentsAtStartOrEndOfPanel(GeneralPanel panel, List<int> segmentIndices)
        {
            bool removedFromTheStart = segmentIndices.Count == segmentIndices[segmentIndices.Count - 1] + 1;
            bool removedFromTheEnd = segmentIndices[0] + segmentIndices.Count - 1 == panel.UVSegments.Count - 1;

            // An interior range such as [1,2] of 5 segments matches neither case and returns false
            // without changing anything.
            if (!removedFromTheStart && !removedFromTheEnd)
            {
                return false;
            }

            // The undo entry is labelled with the equivalent DeleteSegments script call and is
            // committed only by Complete at the end.
            using (var _ = BeginUndoScope($"{ScriptableName}.DeleteSegments({panel.GeneralPanelContainer.ScriptableName}, [{string.Join(", ", segmentIndices)}]);"))
            {
                // With no scantlings panel, the scantling handling below is skipped and only nodes
                // are removed.
                var parentPanel = GetScantlingsPanel(panel.NodeSurface);
                double removedLength = 0.0;
                double removedHeight = 0.0;
                double removedWidth = 0.0;
                List<AdjustItem> adjustablePlates = new List<AdjustItem>();
                List<Stiffener> adjustableStiffeners = new List<Stiffener>();

                if (parentPanel != null)
                {
                    var parentPart = panel.ParentPart;
                    // Have a list of groups composed of all segments in continuous intervals.
                    var segmentIndicesList = GroupInContinuousIntervals(segmentIndices);

                    var firstSegment = panel.UVSegments[segmentIndices.First()];
                    var lastSegment = panel.UVSegments[segmentIndices.Last()];

                    // The removed extent runs from the first segment's start node to the last
                    // segment's end node: the arc-length difference along the curve, then the Y
                    // and Z differences, each scaled by 1000. These values later shift the
                    // remaining scantlings.
                    double deltaX = lastSegment.EndNode.Value.CurvePoint.Curve.GetArcLengthAtPoint(lastSegment.EndNode.Value.CurvePoint.Point3D) * 1000
                                - firstSegment.StartNode.Value.CurvePoint.Curve.GetArcLengthAtPoint(firstSegment.StartNode.Value.CurvePoint.Point3D) * 1000;
                    double deltaY = (lastSegment.EndNode.Value.CurvePoint.Y - firstSegment.StartNode.Value.CurvePoint.Y) * 1000;
                    double deltaZ = (lastSegment.EndNode.Value.CurvePoint.Z - firstSegment.StartNode.Value.CurvePoint.Z) * 1000;

                    removedLength = deltaX;
                    removedHeight = deltaY;
                    removedWidth = deltaZ;

                    // Plates crossing the removal groups are kept for adjustment, while those
                    // fully inside the removed segments are deleted below.
                    var allPlates = SplitPanelHelper.GetAllPlatesCrossingSegments(panel, parentPanel, segmentIndicesList);

                    // List of the segments we will remove
                    var toRemove = segmentIndices.Select(i => panel.UVSegments[i]).ToList();

                    adjustablePlates = allPlates;

                    // All lookups run before any deletion, while the segments and their geometry
                    // still exist.
                    List<PlateStrake> adjustedPlates = SplitPanelHelper.GetAllPlatesInsideSegments(parentPanel, toRemove);
                    List<Stiffener> adjustedLongStiffeners = SplitPanelHelper.GetAllLongStiffenersInsideSegments(parentPanel, toRemove);
                    adjustableStiffeners = adjustedLongStiffeners.ToList();
                    List<Stiffener> adjustedTrvStiffeners = SplitPanelHelper.GetAllTrvStiffenersInsideSegments(parentPanel, toRemove);

                    List<CutOut> adjustCutOuts = SplitPanelHelper.GetAllCutOutsOnSegment(parentPanel, toRemove);
                    List<GirderStringer3D> adjustedGirders = SplitPanelHelper.GetAllGirdersOnSegments(this, toRemove);

                    // Transverse stiffeners are deleted first, then longitudinal ones; the flag
                    // differs between the two calls.
                    DeleteStiffenerHelper.DeleteStiffeners(adjustedTrvStiffeners, false);
                    DeleteStiffenerHelper.DeleteStiffeners(adjustedLongStiffeners, true);

                    DeletePlatesHelper.DeleteStrakes(parentPanel, adjustedPlates);
                    DeleteCutOutHelper.DeleteCutouts(adjustCutOuts);

                    // Girders/stringers found on the removed segments are deleted through the
                    // panel's parent part.
                    foreach (var girder in adjustedGirders)
                    {
                        parentPart.DeleteMultiGeneralPanel(girder);
                    }
                }

                // Records the panel's first UV node for a start removal, or its last node
                // otherwise; its affected panels drive the geometry rebuild.
                var deletedNodes = removedFromTheStart ?
                    new DeletedNodes(new[] { panel.UVNodes.First() }) :
                    new DeletedNodes(new[] { panel.UVNodes.Last() });

                if (removedFromTheStart)
                {
                    // If we remove it from the start, fix the normals of the panel we will be deleting the panel from, otherwise normal calculation may fail.
                    Vector3D? panelNormal = panel.NodeSurface?.Surface.Faces[segmentIndices.Last() + 1].GetSurfaceNormal();
                    // Data flow is suspended while the nodes are deleted and the geometry is
                    // rebuilt, so the delete and rebuild run as one step.
                    using (new SuspendDataFlowServiceScope())
                    {
                        // Segment i starts at node i, so at the start the segment indices are also
                        // the node indices: [0,1] deletes nodes 0 and 1.
                        panel.PreserveOutsideDuringGeometryOperation(
                            () =>
                            {
                                // The last removed segment, aka the starting segment, is the one we need to delete vertices at.
                                panel.DeleteUVNodesAt(segmentIndices, updateModel: false);

                                BuildAllGeometry(deletedNodes.AffectedPanels.ToList(), GeometryAsyncService.Service);
                            }, panelNormal);
                    }
                }
                else
                {
                    // We deleted from the end, and the index is determined by whether we delete the start OR the end of the panel.
                    // Specifically, deleting the start vertex the index is index + 1, deleting the end it is just the index.
                    // We just altered the delete logic to handle this automatically now, but we still have to inform BuildAffectedGeometry about this,
                    // so it's done before the delete call.
                    var nodeIndices = segmentIndices.Select(i => i + 1).ToList();
                    // Segment i ends at node i + 1, so removing [3,4] from a 5-segment panel
                    // deletes nodes 4 and 5.
                    using (new SuspendDataFlowServiceScope())
                    {
                        panel.PreserveOutsideDuringGeometryOperation(
                            () =>
                            {
                                panel.DeleteUVNodesAt(nodeIndices, updateModel: false);
                                BuildAllGeometry(deletedNodes.AffectedPanels.ToList(), GeometryAsyncService.Service);
                            });
                    }
                }

                // Runs after the rebuild, so the crossing plates and the longitudinal stiffeners
                // gathered earlier are fitted to the shortened panel, using the direction and the
                // removed extent.
                using (new SuspendDataFlowServiceScope())
                {
                    if (parentPanel != null)
                    {
                        SplitPanelHelper.AdjustExistingScantlingsToPanel(panel, parentPanel, adjustablePlates, adjustableStiffeners, removedFromTheStart, removedLength, removedHeight, removedWidth);
                    }

                    // Passes the deleted-node record to the type-specific handler, still with data
                    // flow suspended.
                    OnNodesDeletedTypeSpecific(deletedNodes);
                }

                // Commits the undo scope; return true tells the caller the removal was handled
                // here.
                _.Complete();

                return true;

            }
        }

        #endregion
        
        /// <summary>
        /// Every girder/stringer is checked, but only those whose web panel snaps to oldSegment are
        /// changed.
        /// </summary>
        public override void UpdateSegmentReferences(UVSegment oldSegment, List<UVSegment> newSegments)
        {
            foreach (var ssg in GirderStringers)
            {
                UpdateSnapSegmentReference(oldSegment, newSegments, ssg);
            }
        }

        // Update segment references if needed.
        // e.g. when reloading segments from storage, we need to update the girders and stringers "SnapSegment" reference accordingly.
        private static void UpdateSnapSegmentReference(UVSegment oldSegment, List<UVSegment> newSegments, GirderStringer3D ssg)
        {
            // Find WebPanel matching snap segment on this deck
            if (ssg.WebPanel.SnapSegmentReference.Value == oldSegment)
            {
                // The first new segment whose bounding box contains the start node of any
                // web-panel general panel, within Tolerance.Snap, becomes the reference, and the
                // search stops there. If nothing matches, the old reference stays.
                foreach (var newSegment in newSegments)
                {
                    var seg = newSegment.BoundingBox;

                    foreach (var panel in ssg.WebPanel.GeneralPanels)
                    {
                        var start = panel.UVNodes[0].CurvePoint.Point3D;

                        if (seg.Includes(start, Tolerance.Snap))
                        {
                            ssg.WebPanel.SnapSegmentReference = newSegment;

                            return;
                        }
                    }
                }
            }
        }

        #region Open implementation

        /// <summary>
        /// Opening is allowed only once the cached state is GeometryBuilt.
        /// </summary>
        public virtual bool CanOpen()
        {
            if (EnumCacheState != EnumCacheState.GeometryBuilt)
            {
                return false;
            }

            return true;
        }

        public virtual bool Open()
        {
            using (new InitializationScope())
            {
                // The edit command runs inside an initialization scope, and its result is returned
                // as the open result.
                return CrossSectionCommands.EditCrossSection(this);
            }
        }

        #endregion

        #region CopyPaste implementation

        public bool CanCopy()
        {
            // The state is read through the ISupportLocalCache interface; copying, like opening,
            // needs built geometry.
            if (((ISupportLocalCache)this).EnumCacheState != EnumCacheState.GeometryBuilt)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Always false, so paste is never offered for this part.
        /// </summary>
        public bool CanPaste()
        {
            // The copy-paste command currently does not support CrossSection parts
            return false;
        }

        #endregion
    }
}
