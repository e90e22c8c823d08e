/*
 * Keeps the scantlings (plate strakes, stiffeners and their references) when several general
 * panels are merged into one. The constructor pairs each input panel with its scantlings panel.
 * BeforeMergingPanels records segments with scantlings from those old panels. AfterMergingPanels
 * then copies each old scantlings panel onto the merged one in list order, repositions plate
 * strake seams and stiffener ends at the old panel boundaries, renames stiffeners and restores
 * transverse stiffener references to the renamed longitudinals. Last, it flips the panel side of
 * copied stiffeners whose surface normal changed, so the two hooks must be called in that order
 * around the merge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Helpers
{
    public class GeneralPanelsWithScantlingsMerger : IGeneralPanelMerger
    {
        /// <summary>
        /// Cross-section part passed on to SplitPanelHelper when segments are collected.
        /// </summary>
        private readonly CrossSectionPart part;
        /// <summary>
        /// Old general panels paired with their scantlings panels, in input order; the first and
        /// last entries mark the panels whose boundaries get no adjustment.
        /// </summary>
        private readonly List<Tuple<GeneralPanel3DBase, Panel>> oldPanels;
        /// <summary>
        /// Filled by BeforeMergingPanels and read by AfterMergingPanels, so it stays null until the
        /// first hook has run.
        /// </summary>
        private List<SegmentWithScantlings> segmentsWithScantlings;

        public GeneralPanelsWithScantlingsMerger(CrossSectionPart p, List<GeneralPanel3DBase> panels)
        {
            part = p;
            oldPanels = new List<Tuple<GeneralPanel3DBase, Panel>>();

            // Panels with no scantlings panel are dropped here, so an input with none leaves
            // oldPanels empty and later makes AfterMergingPanels stop after adjusting girders.
            foreach (var panel in panels)
            {
                var scantlingsPanel = panel.GetScantlingsPanel();
                if (scantlingsPanel != null)
                {
                    oldPanels.Add(new Tuple<GeneralPanel3DBase, Panel>(panel, scantlingsPanel));
                }
            }
        }

        public void BeforeMergingPanels()
        {
            segmentsWithScantlings = new List<SegmentWithScantlings>();
            foreach (var pair in oldPanels)
            {
                // Each old panel is scanned against the UV segments of the first general panel of
                // every old panel, so segments shared between neighbouring panels are seen from
                // both sides.
                segmentsWithScantlings.AddRange(SplitPanelHelper.GetAllSegmentsWithScantlingsOnPanel(pair.Item1 as GeneralPanel3D, pair.Item2, part, oldPanels.SelectMany(op =>
                {
                    return op.Item1.GeneralPanels[0].UVSegments;
                }).ToList()))
                ;
            }
        }

        public void AfterMergingPanels(GeneralPanel3DBase newPanel, List<GeneralPanel3DBase> reversedPanels, ICopyMappings mapping)
        {
            // Girders are adjusted before the early return below, so this runs even when the
            // merged panel has no scantlings.
            SplitPanelHelper.AdjustGirders(new List<GeneralPanel3DBase> { newPanel }, segmentsWithScantlings);

            var newScantlingsPanel = newPanel.GetScantlingsPanel();
            if (newScantlingsPanel == null || !oldPanels.Any())
            {
                return;
            }

            using (new InitializationScope(false, false))
            {
                //Get the mapping of the trv. stiffener with stiffener referance (if it
                //has any), but before panel merging
                var trvStiffenerReferencesBeforeMerging = GetTrvStiffenerReferencesBeforeMerging(oldPanels.Select(pair => pair.Item2));

                // Bending and shear efficiency come from the first old panel only.
                CopyPropertiesFromOldToNewPanel(newScantlingsPanel, oldPanels.Select(op => op.Item2).ToList());

                // Passed to CopyConceptsFrom as true until an old panel that is not covered by
                // plates has been copied; every later copy gets false.
                bool firstInvalidScantlings = true;
                foreach (var operation in oldPanels)
                {
                    newScantlingsPanel.CopyConceptsFrom(operation.Item2, firstInvalidScantlings, mapping, null);
                    if (!operation.Item2.IsCoveredByPlates())
                    {
                        firstInvalidScantlings = false;
                    }

                    // Every old panel except the last ends at an internal boundary, so the last
                    // plate strake on the new panel is cut off at that old panel's adjusted end
                    // positions instead of running to the panel end.
                    if (!ReferenceEquals(operation.Item1, oldPanels.Last().Item1))
                    {
                        var startPos = operation.Item2.GetAdjustedStartPositionOnLastPlateStrakeInMeter();
                        var endPos = operation.Item2.GetAdjustedEndPositionOnLastPlateStrakeInMeter();

                        AdjustPositionOnLastPlateStrake(newScantlingsPanel, startPos, endPos);
                    }

                    // Every old panel except the first starts at an internal boundary; its
                    // longitudinal stiffeners are re-anchored to the copy of its first UV node on
                    // the merged panel.
                    if (!ReferenceEquals(operation.Item1, oldPanels.First().Item1))
                    {
                        var oldRefNode = GetNode(mapping, operation.Item1.GeneralPanels.First().UVNodes.First(), newPanel);
                        if (oldRefNode != null)
                        {
                            AdjustLongitudinalStiffeners(operation.Item2, oldRefNode, mapping);
                        }
                    }
                }

                // Renaming clears all stiffener names, which is why the transverse references were
                // captured by object beforehand and are only rewritten with the new names on the
                // next line.
                AdjustScantlingsNames(newScantlingsPanel);
                AdjustTransverseStiffenerReferences(trvStiffenerReferencesBeforeMerging, mapping);

                newScantlingsPanel.UpdateRelations(false);
            }

            using (new SuspendDataFlowServiceScope(true, false))
            {
                // Runs after the initialization scope has closed, on the copies recorded in the
                // mapping.
                AdjustStiffenersPanelSide(oldPanels.Select(op => op.Item2), mapping);
            }
        }

        /// <summary>
        /// Writes the new names of the copied longitudinal stiffeners into the start and end
        /// structure references of each copied transverse stiffener; entries whose copy has no
        /// position-based path are left as they are.
        /// </summary>
        private static void AdjustTransverseStiffenerReferences(List<TrvStiffenerReferenceMapping> trvStiffenerReferencesBeforeMerging, ICopyMappings copyMap)
        {
            foreach (TrvStiffenerReferenceMapping mapping in trvStiffenerReferencesBeforeMerging)
            {
                var copiedTrvStiff = copyMap.GetCopy(mapping.TrvStiffener);

                var pathPositions = copiedTrvStiff.Path as PathPositions;
                if (pathPositions != null)
                {
                    if (mapping.StiffenerReferenceAtStart != null)
                    {
                        var newStiff = copyMap.GetCopy(mapping.StiffenerReferenceAtStart);
                        pathPositions.StartPosition.StructureReference.PanelObjectName = newStiff.Name;
                    }

                    if (mapping.StiffenerReferenceAtEnd != null)
                    {
                        var newStiff = copyMap.GetCopy(mapping.StiffenerReferenceAtEnd);
                        pathPositions.EndPosition.StructureReference.PanelObjectName = newStiff.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves each transverse stiffener's start and end PanelObjectName to a longitudinal
        /// stiffener of the same panel by name. A transverse stiffener is kept only when at least
        /// one end resolves; blank names and names with no match give null for that end.
        /// </summary>
        private static List<TrvStiffenerReferenceMapping> GetTrvStiffenerReferencesBeforeMerging(IEnumerable<Panel> oldPanels)
        {
            List<TrvStiffenerReferenceMapping> toReturn = new List<TrvStiffenerReferenceMapping>();

            foreach (var panel in oldPanels)
            {
                foreach (var trvStiff in panel.TransverseStiffeners)
                {
                    var path = trvStiff.Path;


                    var pathPos = path as PathPositions;
                    if (pathPos != null)
                    {
                        Stiffener refStiffAtStart = null;
                        Stiffener refStiffAtEnd = null;

                        if (!string.IsNullOrWhiteSpace(pathPos.StartPosition.StructureReference.PanelObjectName))
                        {
                            refStiffAtStart = panel.LongitudinalStiffeners.FirstOrDefault(s => s.Name == pathPos.StartPosition.StructureReference.PanelObjectName);
                        }

                        if (!string.IsNullOrWhiteSpace(pathPos.EndPosition.StructureReference.PanelObjectName))
                        {
                            refStiffAtEnd = panel.LongitudinalStiffeners.FirstOrDefault(s => s.Name == pathPos.EndPosition.StructureReference.PanelObjectName);
                        }

                        if (refStiffAtStart != null || refStiffAtEnd != null)
                        {
                            toReturn.Add(new TrvStiffenerReferenceMapping()
                            {
                                TrvStiffener = trvStiff,
                                StiffenerReferenceAtStart = refStiffAtStart,
                                StiffenerReferenceAtEnd = refStiffAtEnd,
                            });
                        }
                    }
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Does nothing for an empty list.
        /// </summary>
        private static void CopyPropertiesFromOldToNewPanel(Panel newPanel, List<Panel> oldPanels)
        {
            if (!oldPanels.Any())
            {
                return;
            }

            newPanel.BendingEfficiency = oldPanels[0].BendingEfficiency;
            newPanel.ShearEfficiency = oldPanels[0].ShearEfficiency;
        }

        /// <summary>
        /// An old node may have several copies; only the one whose parent panel is the merged panel
        /// is returned, or null when there is none.
        /// </summary>
        private static UVNode GetNode(ICopyMappings mapping, UVNode oldNode, GeneralPanel3DBase newPanel)
        {
            var copiedNodes = mapping.GetCopies(oldNode);
            if (copiedNodes == null)
            {
                return null;
            }

            return copiedNodes.FirstOrDefault(n => n.ParentPanel3D == newPanel);
        }

        /// <summary>
        /// Transverse stiffeners are skipped; a longitudinal stiffener with no copy or with a
        /// non-position path is left untouched.
        /// </summary>
        private static void AdjustLongitudinalStiffeners(Panel oldPanel, UVNode newRefNode, ICopyMappings mapping)
        {
            foreach (var scantlingsObject in oldPanel.GetAllStiffeners())
            {
                if (scantlingsObject.IsTransverse())
                {
                    continue;
                }

                var copy = mapping.GetCopy(scantlingsObject);
                var stiffPathPos = copy?.Path as PathPositions;
                if (stiffPathPos != null)
                {
                    foreach (var position in stiffPathPos.Positions)
                    {
                        // Only the start position is marked as the aft end, so for a two-position
                        // path the start becomes TrvStiffenerAtXAftEnd and the end
                        // TrvStiffenerAtXFfEnd.
                        AdjustLongitudinalStiffenerPosition(position, newRefNode, position == stiffPathPos.StartPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Positions measured from a global distance reference are kept. Positions on the
        /// XFFrameLine reference object are switched to XAEnd and tied to the given node, since
        /// that frame line would otherwise lie inside the merged panel.
        /// </summary>
        private static void AdjustLongitudinalStiffenerPosition(Position position, UVNode nodeAtOldPanelStart, bool atXAft)
        {
            if (Utilities.IsGlobalDistRef(position.DistanceReference.Value))
            {
                return;
            }
            if (position.ReferenceObject.Value == DistanceReferenceObject.XFFrameLine)
            {
                position.ReferenceObject.Value = DistanceReferenceObject.XAEnd;
                position.StructureReference.ReferenceNode = nodeAtOldPanelStart;
                position.StructureReference.ReferenceType = atXAft
                    ? StructureReferenceType.TrvStiffenerAtXAftEnd
                    : StructureReferenceType.TrvStiffenerAtXFfEnd;
            }
        }

        private static void AdjustScantlingsNames(Panel panel)
        {
            //plate strakes
            panel.UpdatePlateStrakeSeamNames();

            //stiffeners
            UpdateStiffenersNames(panel);
        }

        private static void UpdateStiffenersNames(Panel panel)
        {
            // The array is built once, so the three passes below see the same stiffeners in the
            // same order.
            var stiffeners = panel.StiffenerGroups.SelectMany(sg => sg.Stiffeners).ToArray();
            foreach(var stiffener in stiffeners)
            {
                // Clearing first means no old name survives on a stiffener that the helper later
                // names.
                stiffener.Name = "";
            }

            // The first longitudinal and the first transverse stiffener get fixed names; all
            // others are named by CreateStiffenerHelper.
            var firstLongitudinalStiffener = stiffeners.FirstOrDefault(s => s.IsLongitudinal);
            if (firstLongitudinalStiffener != null)
            {
                firstLongitudinalStiffener.Name = "LongStiff1";
            }

            var firstTrvStiff = stiffeners.FirstOrDefault(s => s.IsTransverse());
            if (firstTrvStiff != null)
            {
                firstTrvStiff.Name = "TrvStiff1";
            }

            foreach (var stiffener in stiffeners)
            {
                if (stiffener == firstLongitudinalStiffener || stiffener == firstTrvStiff)
                {
                    continue;
                }

                var stiffName = CreateStiffenerHelper.GetStiffenerName(panel, stiffener, false);
                stiffener.Name = stiffName;
            }
        }

        /// <summary>
        /// Each old stiffener is compared with its copy; stiffeners without a copy or with an empty
        /// wire on either side are skipped.
        /// </summary>
        private static void AdjustStiffenersPanelSide(IEnumerable<Panel> oldPanels, ICopyMappings mapping)
        {
            foreach (var scantlingsObject in oldPanels.SelectMany(op => op.GetAllStiffeners()))
            {
                var copy = mapping.GetCopy(scantlingsObject);
                if (copy != null
                    && scantlingsObject.Path.Wire.CoEdges.Count > 0
                    && copy.Path.Wire.CoEdges.Count > 0
                    && ShouldFlipStiffener(copy, scantlingsObject))
                {
                    FlipStiffener(copy);
                }
            }
        }

        /// <summary>
        /// Takes the first edge of the first co-edge of each path and gets an approximate outward
        /// surface normal from each curve reference, both at the start point of the new stiffener's
        /// edge. A flip is needed when the angle between the normals is more than 1; a missing edge
        /// gives false.
        /// </summary>
        private static bool ShouldFlipStiffener(Stiffener newStiffener, Stiffener oldStiffener)
        {
            var startEdgeNew = newStiffener.Path.Wire.CoEdges[0].Edge.Edges.FirstOrDefault();
            var startEdgeOld = oldStiffener.Path.Wire.CoEdges[0].Edge.Edges.FirstOrDefault();

            if (startEdgeNew == null || startEdgeOld == null)
            {
                return false;
            }

            Vector3D normalOld = startEdgeNew.CurveReference.GetApproximateSurfaceNormalOut(startEdgeNew.Start.Point.Point3D);
            Vector3D normalNew = startEdgeOld.CurveReference.GetApproximateSurfaceNormalOut(startEdgeNew.Start.Point.Point3D);

            return Vector3D.AngleBetween(normalOld, normalNew) > 1;
        }

        /// <summary>
        /// Swaps Port and Stbd; any other panel side value becomes Port.
        /// </summary>
        private static void FlipStiffener(Stiffener stiff)
        {
            stiff.PanelSideValue = stiff.PanelSideValue == PanelSides.Port ? PanelSides.Stbd : PanelSides.Port;
        }

        /// <summary>
        /// Does nothing when the panel has no plate strakes or the last strake's end seam is not a
        /// position path.
        /// </summary>
        private static void AdjustPositionOnLastPlateStrake(Panel panel, double distStart, double distEnd)
        {
            var plateStrakes = panel.GetAllPlateStrakes();
            if (!plateStrakes.Any())
            {
                return;
            }

            var lastPlateStrake = plateStrakes.Last();
            // The strake no longer reaches the panel end, so both seam end positions are then
            // given as distances in meters from the panel start.
            lastPlateStrake.IsAtPanelEnd = false;

            //cast to pathPositions since korrespanterede plates have only that type of paths
            //and plate position on stiff not adjusted otherwise
            var path = lastPlateStrake.SeamEnd as PathPositions;
            if (path == null)
            {
                return;
            }

            path.StartPosition.DistanceReference.Value = EnumDistRef.FROM_P_PanelStart;
            path.StartPosition.DistanceValue.ValueInMeter = distStart;
            path.EndPosition.DistanceReference.Value = EnumDistRef.FROM_P_PanelStart;
            path.EndPosition.DistanceValue.ValueInMeter = distEnd;
        }

        /// <summary>
        /// Holds a transverse stiffener together with the longitudinal stiffeners its start and end
        /// referred to by name before the merge; either reference may be null but not both.
        /// </summary>
        class TrvStiffenerReferenceMapping
        {
            internal Stiffener TrvStiffener { get; set; }
            internal Stiffener StiffenerReferenceAtStart { get; set; }
            internal Stiffener StiffenerReferenceAtEnd { get; set; }
        }
    }
}
