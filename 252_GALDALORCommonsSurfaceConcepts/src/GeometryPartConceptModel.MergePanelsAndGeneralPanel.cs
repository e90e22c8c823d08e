/*
 * Splits, orders, merges and finds the general panels that belong to a geometry part.
 * SplitEachSegmentGroupIndividually keeps a panel whole when a segment group covers all of its
 * segments, and otherwise regroups it through GroupSegmentsOnPanel with one shared CopyMapping.
 * SortSegments chains per-panel segment lists end to end by comparing node points, and SortPanels
 * checks the panels and maps the sorted lists back to their parent panels. MergePanels orients the
 * sorted panels, copies them into a new GeneralPanel3D, turns the joined node pairs into
 * master-slave links, builds the geometry and removes the input panels from Surfaces. The Find and
 * Create methods search descendant panels and create child panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;


namespace GALDALOR.Commons.SurfaceConcepts
{
    public abstract partial class GeometryPartConceptModel : CompositeConcept, IGeometryPartConcept
    {
        #region Public Methods

        /// <summary>
        /// Splits each segment group individually.
        /// Used to split a set of UV Segments that have been split into segment groups
        /// </summary>
        /// <param name="segGroups">segment groups to split</param>
        /// <param name="allNewPanels">all new panels</param>
        /// <returns>the split segments</returns>
        protected List<GeneralPanel3DBase> SplitEachSegmentGroupIndividually(List<List<UVSegment>> segGroups, out List<GeneralPanel3DBase> allNewPanels)
        {
            // Collects the panels used as they are, plus the panel returned for each partially
            // selected group.
            var panelsNoSplit = new List<GeneralPanel3DBase>();
            allNewPanels = new List<GeneralPanel3DBase>();

            // One mapping is shared by every GroupSegmentsOnPanel call below, so node entries for
            // the same parent panel build up across groups.
            var copyMapping = new CopyMapping();
            foreach (var segGroup in segGroups)
            {
                // A group with fewer segments than its parent's first general panel is a partial
                // selection. Only for those parents is every node registered with an empty target
                // list. segGroup[0] requires each group to be non-empty.
                if (segGroup.Count != segGroup[0].ParentPanel3D.GeneralPanels.First().UVSegments.Count)
                {
                    foreach (var node in segGroup[0].ParentPanel3D.GeneralPanels.SelectMany(gp => gp.UVNodes))
                    {
                        copyMapping.AddNewOneToManyMapping(node, new List<UVNode>());
                    }
                }
            }

            foreach (var segments in segGroups)
            {
                // Groups whose parent is not a GeneralPanel3D are skipped and add nothing to
                // either result.
                var panel = segments[0].ParentPanel3D as GeneralPanel3D;
                if (panel != null)
                {
                    // Only the count of this list is compared next. For example, a 4-segment panel
                    // with indices [1,2] selected is regrouped, while all four indices in any
                    // order keep it whole.
                    var segmentIndexInPanel = segments.Select(s => s.ParentPanel.UVSegments.IndexOf(s)).ToList();
                    if (segmentIndexInPanel.Count == panel.GeneralPanels[0].UVSegments.Count)
                    {
                        panelsNoSplit.Add(panel);
                    }
                    else
                    {
                        List<GeneralPanel3DBase> newParts;
                        // The returned panel joins the kept list, and any extra parts go into
                        // allNewPanels; either may be null.
                        var newPanel = GroupSegmentsOnPanel(panel, segmentIndexInPanel, copyMapping, out newParts);
                        if (newPanel != null)
                        {
                            panelsNoSplit.Add(newPanel);
                        }
                        if (newParts != null)
                        {
                            allNewPanels.AddRange(newParts);
                        }
                    }
                }
            }
            return panelsNoSplit;
        }

        /// <summary>
        /// Ensure that first UVNode of the first UVSegment should be connected second UVSegment
        /// if the first UVSegment list is is the right hand side.
        /// </summary>
        /// <param name="sortedPanels"></param>
        private static void ReversePanelsIfNeeded(List<GeneralPanel3DBase> sortedPanels)
        {
            // With fewer than two panels there is no neighbour to orient against.
            if (sortedPanels.Count <= 1)
            {
                return;
            }

            // swap segment binding
            if (sortedPanels[0].GeneralPanels.First().UVNodes.First().ArePointsEqual(sortedPanels[1].GeneralPanels.First().UVNodes.First()) ||
                sortedPanels[0].GeneralPanels.First().UVNodes.First().ArePointsEqual(sortedPanels[1].GeneralPanels.First().UVNodes.Last()))
            {
                // Switch
                sortedPanels[0].Reverse();
            }

            // Each panel is compared with its predecessor after any earlier reversal, so
            // orientation carries down the chain. For example, with A running p→q and B running
            // r→q, both end at q, so B is reversed to q→r.
            for (int index = 1; index < sortedPanels.Count; index++)
            {
                if (sortedPanels[index - 1].GeneralPanels.First().UVNodes.Last().ArePointsEqual(sortedPanels[index].GeneralPanels.First().UVNodes.Last()))
                {
                    sortedPanels[index].Reverse();
                }
            }
        }

        /// <summary>
        /// Applies the same two tests as ReversePanelsIfNeeded, but to segment lists and without
        /// changing anything. It returns false at the first list that would need reversing.
        /// </summary>
        private static bool AreAllSortedPanelsInSameDirection(List<List<UVSegment>> sortedSegments)
        {
            if (sortedSegments.Count <= 1)
            {
                return true;
            }

            // Make sure first Uv Segment is connected to the second UVSegment through begin or end node
            if (sortedSegments[0].First().StartNode.Value.ArePointsEqual(sortedSegments[1].First().StartNode.Value) ||
                sortedSegments[0].First().StartNode.Value.ArePointsEqual(sortedSegments[1].Last().EndNode.Value))
            {
                // The first list starts on a point the second list touches, so it runs away from
                // the chain.
                return false;
            }

            // check the other direction
            for (int index = 1; index < sortedSegments.Count; index++)
            {
                // Neighbours that end on the same point face each other.
                if (sortedSegments[index - 1].Last().EndNode.Value.ArePointsEqual(sortedSegments[index].Last().EndNode.Value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Merges the panels
        /// Used when making UVSurface
        /// </summary>
        /// <param name="oldPanels">general panels to merge</param>
        /// <param name="sortPanels">flag, if true sorts the panels</param>
        /// <param name="nodeMap">copy mapping to guide the merge</param>
        /// <param name="reversedPanels">output the panels that where</param>
        protected GeneralPanel3DBase MergePanels(List<GeneralPanel3DBase> oldPanels, bool sortPanels, ICopyMappings nodeMap, out List<GeneralPanel3DBase> reversedPanels)
        {
            reversedPanels = new List<GeneralPanel3DBase>();
            // With sortPanels false, oldPanels is taken in its given order and orientation is
            // checked only between neighbours.
            var panels = sortPanels ? SortPanels(oldPanels) : oldPanels;
            // A null result means SortPanels rejected the input, and a single panel leaves nothing
            // to merge. In both cases null is returned before the model changes.
            if (panels == null || panels.Count == 1)
            {
                return null;
            }

            GeneralPanel3D gp3d;
            var connectedNodes = new List<Tuple<UVNode, UVNode>>();
            using (new InitializationScope(false, false))
            {
                // Orientation must be fixed before copying, because each later panel's first node
                // is paired with the merged panel's current last node.
                ReversePanelsIfNeeded(panels);

                // The name uses the current surface count; with 5 surfaces it becomes the prefix
                // plus "GeneralPanel5".
                gp3d = CreateGeneralPanel("GeneralPanel" + Surfaces.Count);
                gp3d.Name = gp3d.ScriptableName;

                // The first panel is copied in full, including its first nodes.
                gp3d.CopyFrom(panels[0], nodeMap);

                for (int i = 1; i < panels.Count; i++)
                {
                    // Before the next panel is appended, stores the merged panel's last node for
                    // each general panel index j. These are the nodes that the next panel's first
                    // nodes join.
                    var slaveNodes = new Dictionary<int, UVNode>();
                    for (int j = 0; j < gp3d.GeneralPanels.Count; j++)
                    {
                        slaveNodes.Add(j, gp3d.GeneralPanels[j].UVNodes.Last());
                    }
                    var panel = panels[i];
                    // The start index of 1 matches the pairing below: node 0 of each source
                    // general panel is joined to the stored last node.
                    gp3d.CopyNodesAndSegmentsFrom(panels[i], null, 1, panel.GeneralPanels[0].UVNodes.Count, nodeMap);

                    // Each panel needs as many general panels as the merged panel has, or
                    // slaveNodes[j] fails. SortPanels checks equal counts when sorting is on.
                    for (int j = 0; j < panel.GeneralPanels.Count; j++)
                    {
                        var gp = panel.GeneralPanels[j];
                        // Each pair is (source first node, merged last node). Below, the source
                        // node becomes a master key in nodeMap and the merged node its slave.
                        connectedNodes.Add(new Tuple<UVNode, UVNode>(gp.UVNodes[0], slaveNodes[j]));
                    }
                }

                for (int i = 0; i < gp3d.GeneralPanels.Count; i++)
                {
                    // Sub-panels are renamed by index, so a scriptable name X gives X0, X1 and so
                    // on.
                    gp3d.GeneralPanels[i].Name = gp3d.ScriptableName + i;
                }
            }

            // The undo action is registered only after construction has left the initialization
            // scope.
            CreateAddSurfaceUndoAction(gp3d);

            // Connect Master-Slave Nodes
            using (var suspension = new SuspendDataFlowServiceScope(true, false))
            {
                // The joins are added to the same nodeMap that was passed to the copies, so the
                // loop below handles them together with its other entries.
                foreach (var connectedNode in connectedNodes)
                {
                    nodeMap.AddNewOneToManyMapping(connectedNode.Item1, connectedNode.Item2);
                }

                // For master M with slaves [S1,S2,S3], S1 is updated from M, and S2 and S3 take S1
                // as their master. Masters with empty slave lists, such as those pre-registered in
                // SplitEachSegmentGroupIndividually, are skipped.
                foreach (var mapping in nodeMap.GetOneToManyMappings<UVNode>())
                {
                    var master = mapping.Key;
                    var firstSlave = mapping.Value.FirstOrDefault();
                    if (firstSlave != null)
                    {
                        firstSlave.UpdateMasterSlaves(master, nodeMap, true);
                        for (int i = 1; i < mapping.Value.Count; i++)
                        {
                            // Make master connected to first slave instead of another master
                            mapping.Value[i].SetMasterNode(firstSlave);
                        }
                    }
                }
            }

            gp3d.BuildGeometry(GeometryAsyncService.Service);

            // Remove all the other panels
            foreach (var op in oldPanels)
            {
                // Every input panel is removed, whether or not sorting changed the order.
                Surfaces.Remove(op);
            }

            return gp3d;
        }

        /// <summary>
        /// Sort panels such that the first panel is connected to the second panel and so on.
        /// Only secondlevel general panel is allowed here.
        /// </summary>
        /// <param name="panels"></param>
        /// <returns></returns>
        private static List<GeneralPanel3DBase> SortPanels(List<GeneralPanel3DBase> panels)
        {
            // An empty input gives null, which MergePanels treats as nothing to merge.
            if (!panels.Any())
            {
                return null;
            }

            //Generallimitpanel is top level
            if (panels.OfType<GeneralLimitPanel3D>().Any() || panels.Any(op => op.GetAncestor<MultiGeneralPanel3D>() != null))
            {
                return null;
            }

            //un-sewn case are also not allowed.
            if (panels.Any(op => !op.GeneralPanels.Any()))
            {
                return null;
            }

            // MergePanels pairs general panels by index, so all panels must have the same count.
            var panelCount = panels[0].GeneralPanels.Count;
            if (panels.Any(op => op.GeneralPanels.Count != panelCount))
            {
                return null;
            }

            // Every general panel needs at least one segment, because SortSegments reads First and
            // Last.
            if (panels.SelectMany(p => p.GeneralPanels).Any(gp => !gp.UVSegments.Any()))
            {
                return null;
            }

            if (panels.Count == 1)
            {
                return panels;
            }

            // Only the first general panel's segments decide the order; the other general panels
            // follow their parent.
            var listOfSegmentLists = panels.Select(p => p.GeneralPanels[0].UVSegments.ToList()).ToList();
            var sortedSegmentLists = SortSegments(listOfSegmentLists);
            if (sortedSegmentLists == null)
            {
                return null;
            }
            // Each sorted list is mapped back to the panel that owns its first segment.
            return sortedSegmentLists.Where(s => s.Any()).Select(s => s[0].ParentPanel3D).ToList();
        }

        /// <summary>
        /// Builds one path by growing backward from the first list and then forward from the last
        /// list, matching node points. It returns null unless every list is placed. The input list
        /// is changed, because placed lists are removed from it.
        /// </summary>
        private static List<List<UVSegment>> SortSegments(List<List<UVSegment>> segmentListList)
        {
            if (segmentListList.Count == 1)
            {
                return segmentListList;
            }

            var sortedSegments = new List<List<UVSegment>> { segmentListList[0] };
            var count = segmentListList.Count;
            var currentSegmentList = segmentListList[0];
            segmentListList.Remove(currentSegmentList);
            for (int i = 0; i < count; i++)
            {
                // Backward step: prefer a list whose last segment ends at the current start.
                // Otherwise take one whose last segment starts there, which is a neighbour running
                // the other way.
                var candidate = segmentListList.FirstOrDefault(p => p != currentSegmentList &&
                            p.Any() && p.Last().EndNode.Value.ArePointsEqual(currentSegmentList.First().StartNode.Value));
                if (candidate == null)
                {
                    candidate = segmentListList.FirstOrDefault(p => p != currentSegmentList &&
                            p.Any() && p.Last().StartNode.Value.ArePointsEqual(currentSegmentList.First().StartNode.Value));
                }
                if (candidate == null)
                {
                    break;
                }
                // Backward finds go to the front, so the path keeps its order.
                sortedSegments.Insert(0, candidate);
                currentSegmentList = candidate;
                segmentListList.Remove(currentSegmentList);
            }

            // Sort forward
            currentSegmentList = sortedSegments.Last();
            // Forward step mirrors the backward one: match the current end against a list's first
            // start, or else its first end.
            for (int i = 0; i < count; i++)
            {
                var candidate = segmentListList.FirstOrDefault(p => p != currentSegmentList &&
                            p.Any() && p.First().StartNode.Value.ArePointsEqual(currentSegmentList.Last().EndNode.Value));
                if (candidate == null)
                {
                    candidate = segmentListList.FirstOrDefault(p => p != currentSegmentList &&
                            p.Any() && p.First().EndNode.Value.ArePointsEqual(currentSegmentList.Last().EndNode.Value));
                }

                if (candidate == null)
                {
                    break;
                }
                sortedSegments.Add(candidate);
                currentSegmentList = candidate;
                segmentListList.Remove(currentSegmentList);
            }

            // For example, with lists A, B and C where C touches neither of the others, only 2 of
            // 3 are placed and the result is null.
            if (sortedSegments.Count != count)
            {
                return null;
            }

            return sortedSegments;
        }

        private static List<List<UVSegment>> SortSegments(List<UVSegment> segments, out string errorMessage)
        {
            errorMessage = "";
            // Each group holds the selected segments of one parent panel.
            var groups = segments.GroupBy(s => s.ParentPanel3D).ToList();
            if (!groups.Any())
            {
                return null;
            }

            //Generallimitpanel is top level
            if (groups.Select(sg => sg.Key).OfType<GeneralLimitPanel3D>().Any() || groups.Any(sg => sg.Key.GetAncestor<MultiGeneralPanel3D>() != null))
            {
                return null;
            }

            //un-sewn case are also not allowed.
            if (groups.Any(sg => !sg.Any()))
            {
                return null;
            }

            var segmentListList = new List<List<UVSegment>>();
            foreach (var g in groups)
            {
                // Each panel's selection must form one continuous interval, or the method fails.
                var splitList = GroupInContinuousIntervals(g.ToList());
                if (splitList.Count != 1)
                {
                    // This is the only null return that sets the message; the others leave it as
                    // initialized.
                    errorMessage = "Cannot group discontinuous segment intervals";
                    return null;
                }
                // Order of uv segments within panel not kept? just copy
                var uvSegments = new List<UVSegment>();
                uvSegments.AddRange(splitList[0]);
                segmentListList.Add(uvSegments);
            }

            // note if segmentlist contain general panel, sort order may not unique.
            // e.g. it can be 1 + 2 + 3+ 4 or its reversed order. Because it matters
            // the order in the graph which might not need to be unique, we can not
            // assume that Sorting will guarantee to give the same order every time

            // return sorted list
            return SortSegments(segmentListList);
        }

        /// <summary>
        /// Find the general panel of the appropriate function type in the scope of this part
        /// </summary>
        /// <param name="type">flag for GeneralPanelBase type</param>
        /// <param name="type2">flag for GeneralPanelBase type2</param>
        public GeneralPanel3DBase FindGeneralPanel(EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 type2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED)
        {
            // Returns the first match in descendant order, or null. type2 defaults to UNDEFINED.
            return GetDescendantsOfTypeGeneralPanel3DBase().FirstOrDefault(x => x.IsSurfacePartlyOfType(type, type2));
        }

        /// <summary>
        /// Finds all general panel of the appropriate function type in the scope of this part
        /// </summary>
        /// <param name="type">flag for GeneralPanelBase type</param>
        /// <param name="type2">flag for GeneralPanelBase type2</param>
        /// <returns>the collection</returns>
        public List<GeneralPanel3DBase> FindAllGeneralPanels(EnumSurfaceFunctionType type, EnumSurfaceFunctionTypeLevel2 type2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED)
        {
            return GetDescendantsOfTypeGeneralPanel3DBase().Where(x => x.IsSurfacePartlyOfType(type, type2)).ToList();
        }

        public GeneralPanel3DBase FindGeneralPanelByScriptableName(string surfaceName)
        {
            // Matches by exact string equality on ScriptableName; FindGeneralPanelByName below
            // matches on Name instead.
            return GetDescendantsOfTypeGeneralPanel3DBase().FirstOrDefault(p => p.ScriptableName == surfaceName);
        }

        public GeneralPanel3DBase FindGeneralPanelByName(string name)
        {
            return GetDescendantsOfTypeGeneralPanel3DBase().FirstOrDefault(p => p.Name == name);
        }

        #endregion Public Methods

        #region General Panel

        public GeneralPanel3D CreateGeneralPanel()
        {
            // The name is the prefix plus "GeneralPanel" plus the surface count, so it changes as
            // surfaces are added or removed.
            return CreateChild<GeneralPanel3D>(GetScriptableNamePrefix() + "GeneralPanel" + Surfaces.Count, "Geometry", false);
        }

        public GeneralPanel3D CreateGeneralPanel(string name)
        {
            return CreateChild<GeneralPanel3D>(GetScriptableNamePrefix() + name, "Geometry", false);
        }

        public GeneralPanel3D CreateGeneralPanel(string scriptableName, string name)
        {
            // Unlike the other overloads, scriptableName is used exactly as given, without
            // GetScriptableNamePrefix.
            GeneralPanel3D newPanel = CreateChild<GeneralPanel3D>(scriptableName, "Geometry", false);
            newPanel.Name = name;
            return newPanel;
        }

        private T CreateGeneralPanelTransformed<T>(GeneralPanel3DBase origPanel, string newScriptableName, string newName, TransformationInfo transInfo, ICopyMappings mapping = null) where T : GeneralPanel3DBase
        {
            T newPanel = CreateChild<T>(newScriptableName, "Geometry", false);
            newPanel.Name = newName;
            newPanel.CopyFrom(origPanel, transInfo, mapping);

            // A reflection about the centre line also changes origPanel, setting its Symmetry to P
            // and the copy's to S.
            if (transInfo != null && transInfo.IsReflectionAboutCentreLine())
            {
                origPanel.Symmetry.Value = EnumSymmetry.P;
                newPanel.Symmetry.Value = EnumSymmetry.S;
            }
            return newPanel;
        }

        #endregion General Panel
    }
}
